/*
 * Standard tool-strip text box that only sets the shared image transparent colour when
 * constructed.
 */
using System.ComponentModel;
using System.Security.Permissions;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[ToolboxItem(false)]
	public sealed class ToolStripTextBox : System.Windows.Forms.ToolStripTextBox
	{
		public ToolStripTextBox()
		{
			this.ImageTransparentColor = ZalsaNia.Kernel.SX.Drawing.Color.ImageTransparentColor;
		}
	}
}
