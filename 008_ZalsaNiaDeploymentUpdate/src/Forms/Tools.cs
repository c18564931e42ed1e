/*
 * Paints a pale blue gradient selection with soft, rounded-looking corners. It draws an outer
 * border with its four corner pixels reset to the background colour, a lighter gradient outline
 * just inside, and a full-strength gradient fill inside that. The short overload passes fixed
 * default colours to the full one.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZalsaNia.Deployment.Update.Forms
{
	public static class Tools
	{
		internal static void DrawSelectedBackground(Graphics inGraphics, Rectangle inRectangle, Color inBackColor)
		{
			DrawSelectedBackground(inGraphics, inRectangle, Color.FromArgb(221, 235, 252), Color.FromArgb( 181, 207, 240 ), Color.FromArgb(125, 162, 206), inBackColor);
		}
		
		internal static void DrawSelectedBackground(Graphics inGraphics, Rectangle inRectangle, Color inUpColor, Color inDownColor, Color inBorderColor, Color inBackColor)
		{
			Rectangle bounds = inRectangle;
			// Width and height are shrunk by one so that Right and Bottom name the last pixel
			// drawn.
			bounds.Width --;
			bounds.Height --;
			
			Color upFillColor = ControlPaint.Light(inUpColor, 0.35F);
			Color downFillColor = ControlPaint.Light(inDownColor, 0.35F);
			
			Rectangle rect = bounds;
			rect.Inflate(-1, -1);
			
			using (LinearGradientBrush brush = new LinearGradientBrush(bounds, upFillColor, downFillColor, LinearGradientMode.Vertical))
			{
				using (Pen pen = new Pen(brush))
				{
					inGraphics.DrawRectangle(pen, rect);
				}
			}
			
			// For a 100x20 input, bounds is (0,0,99,19), the light outline covers (1,1,97,17) and
			// the fill (2,2,96,16).
			rect.Offset(1, 1);
			rect.Width --;
			rect.Height --;
			
			using (LinearGradientBrush brush = new LinearGradientBrush(bounds, inUpColor, inDownColor, LinearGradientMode.Vertical))
			{
				inGraphics.FillRectangle( brush, rect );
			}
			
			using (Pen pen = new Pen(new SolidBrush(inBorderColor)))
			{
				rect = bounds;
				
				inGraphics.DrawLine(pen, rect.Left + 1, rect.Top, rect.Right - 1, rect.Top);
				inGraphics.DrawLine(pen, rect.Left + 1, rect.Bottom, rect.Right - 1, rect.Bottom);
				
				inGraphics.DrawLine(pen, rect.Left, rect.Top + 1, rect.Left, rect.Bottom - 1);
				inGraphics.DrawLine(pen, rect.Right, rect.Top + 1, rect.Right, rect.Bottom - 1);
			}
			
			// Painting the four corner pixels in the back colour makes the border look rounded.
			using (SolidBrush brush = new SolidBrush(inBackColor))
			{
				inGraphics.FillRectangle(brush, rect.Left, rect.Top, 1, 1);
				inGraphics.FillRectangle(brush, rect.Right, rect.Top, 1, 1);
				inGraphics.FillRectangle(brush, rect.Left, rect.Bottom, 1, 1);
				inGraphics.FillRectangle(brush, rect.Right, rect.Bottom, 1, 1);
			}
		}
	}
}
