using System.ComponentModel;
using ZalsaNia.Kernel.WX.Designers;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A group of controls inside a pane, laid out as a pane lays out its controls: one under the other, the
	/// group as high as its controls.
	/// </summary>
	[ToolboxItem(true)]
	[Designer(typeof(GroupPaneDesigner))]
	public class GroupPane : UserPane
	{
	}
}
