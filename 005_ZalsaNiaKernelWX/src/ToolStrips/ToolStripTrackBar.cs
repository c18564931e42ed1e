/*
 * Hosts the library TrackBar in a tool strip with a white background and the width passed to the
 * constructor; TrackBar returns the hosted control, or null if it is another type.
 */
using System.ComponentModel;
using System.Drawing;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[ToolboxItem(false)]
	public sealed class ToolStripTrackBar : ToolStripControlHost
	{
		public ToolStripTrackBar( int inWidth ) : base( new ZalsaNia.Kernel.WX.Controls.TrackBar() )
		{
			TrackBar.BackColor = Color.White;
			TrackBar.Width = inWidth;
		}

		public ZalsaNia.Kernel.WX.Controls.TrackBar TrackBar
		{
			get
			{
				return Control as ZalsaNia.Kernel.WX.Controls.TrackBar;
			}
		}

	}
}
