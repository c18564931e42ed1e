using System.Windows.Forms.Design;

namespace ZalsaNia.Kernel.WX.Designers
{
	/// <summary>
	/// The root designer of the panes (<see cref="ZalsaNia.Kernel.WX.Controls.UserPane"/>, dialog panes):
	/// a pane is designed as a document, its controls dropped onto it.
	/// </summary>
	internal sealed class PaneDesigner : DocumentDesigner
	{
	}
}
