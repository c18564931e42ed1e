using System.Windows.Forms.Design;

namespace ZalsaNia.Kernel.WX.Designers
{
	/// <summary>
	/// The designer of <see cref="ZalsaNia.Kernel.WX.Controls.TabControl"/>: its tab pages take dropped controls.
	/// </summary>
	internal sealed class TabControlDesigner : ParentControlDesigner
	{
	}
}
