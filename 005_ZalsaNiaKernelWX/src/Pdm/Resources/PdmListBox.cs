using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Pdm.Resources
{
	/// <summary>
	/// A list of objects of the vault; only the commands offered in the context menu of the vault apply to it.
	/// </summary>
	public class PdmListBox : ListBox
	{
	}
}
