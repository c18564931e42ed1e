using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Pdm.Resources
{
	/// <summary>
	/// The list of the resources of the folder selected in a resource explorer; commands offered in the context menu of
	/// the vault apply to it.
	/// </summary>
	public class PdmListView : ListView
	{
	}
}
