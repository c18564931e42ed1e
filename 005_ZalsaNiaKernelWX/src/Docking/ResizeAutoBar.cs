/*
 * A ResizeBar for auto-hide hosts that adds only its own edge painting. Docked Right or Bottom, it
 * draws a dark and a darker line on its last two pixels along that side. Docked Left or Top, it
 * draws one very light line one pixel in. Pens are created and disposed on every paint, with their
 * width taken from DpiHelper.
 */
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Drawing;
using Color = System.Drawing.Color;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// The resize bar used to resizing auto-hide panels.
	/// </summary>
	sealed internal class ResizeAutoBar : ResizeBar
	{
		/// <summary>
		/// Orientation and the IResizableControl that receives the resize calls are passed
		/// unchanged to ResizeBar.
		/// </summary>
		public ResizeAutoBar(Orientation inOrientation, IResizableControl resizeSource)
			: base(inOrientation, resizeSource)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Color color = BackColor;

			// Any other Dock value draws no lines, but Paint is still raised.
			switch(Dock)
			{
				case DockStyle.Right:
					using (Pen pen1 = new Pen(ControlPaint.Dark(color), DpiHelper.MultiplyByScaleFactor(1)))
					{
						using (Pen pen2 = new Pen(ControlPaint.DarkDark(color), DpiHelper.MultiplyByScaleFactor(1)))
						{
							e.Graphics.DrawLine(pen1, Width-2, 0, Width-2, Height);
							e.Graphics.DrawLine(pen2, Width-1, 0, Width-1, Height);
						}
					}
					break;
				case DockStyle.Left:
					using (Pen pen1 = new Pen(ControlPaint.LightLight(color), DpiHelper.MultiplyByScaleFactor(1)))
					{
						e.Graphics.DrawLine(pen1, 1, 0, 1, Height);
					}
					break;
				case DockStyle.Bottom:
					using (Pen pen1 = new Pen(ControlPaint.Dark(color), DpiHelper.MultiplyByScaleFactor(1)))
					{
						using (Pen pen2 = new Pen(ControlPaint.DarkDark(color), DpiHelper.MultiplyByScaleFactor(1)))
						{
							e.Graphics.DrawLine(pen1, 0, Height-2, Width, Height-2);
							e.Graphics.DrawLine(pen2, 0, Height-1, Width, Height-1);
						}
					}
					break;
				case DockStyle.Top:
					using (Pen pen1 = new Pen(ControlPaint.LightLight(color), DpiHelper.MultiplyByScaleFactor(1)))
					{
						e.Graphics.DrawLine(pen1, 0, 1, Width, 1);
					}
					break;
			}

			// Paint handlers run after the lines, so they draw on top of them.
			RaisePaintEvent(this, e);
		}
	}
}
