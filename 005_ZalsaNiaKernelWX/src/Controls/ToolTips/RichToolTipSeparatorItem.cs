using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls.ToolTips
{
	internal sealed class RichToolTipSeparatorItem : RichToolTipItem
	{
		#region Constructors

		public RichToolTipSeparatorItem()
		{
		}
		#endregion

		#region Public members and properties

		public override bool IsEmpty
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Protected members

		protected override Size ContentSize
		{
			get
			{
				return new Size(16, 6);
			}
		}

		protected override Point BorderLocation
		{
			get
			{
				Point lPoint = ContentLocation;
				lPoint.X -= 1;
				lPoint.Y -= 1;

				return lPoint;
			}
		}

		protected override Rectangle BorderRectangle
		{
			get
			{
				Rectangle lRect = ContentRectangle;
				lRect.X -= 1;
				lRect.Y -= 1;
				lRect.Width += 1;
				lRect.Height += 1;

				return lRect;
			}
		}

		protected override void DrawItemContent(Graphics inGfx)
		{
			Point lPoint1 = ContentLocation;
			Point lPoint2 = ContentLocation;

			lPoint1.X += 7;
			lPoint1.Y += 3;

			// The line length comes from the clip width unless the parent is a group, whose width
			// is used. With group width 200 and content X 10, the line runs from X 17 to X 202.
			int lPixelWidth	= (int)inGfx.VisibleClipBounds.Width;

			if(parent is RichToolTipGroupItem )
			{
				lPixelWidth = ((RichToolTipGroupItem)parent).Width;
			}
			else if(parent is RichToolTip )
			{
				lPixelWidth += ((RichToolTip)parent).Bounds.Width;
			}

			lPoint2.X += lPixelWidth - 8;
			lPoint2.Y += 3;

			inGfx.DrawLine(Drawing.Renderer.DialogBorderPen, lPoint1, lPoint2);
		}
		#endregion

		#region Internal members

		internal override void SealedInternal()
		{
		}
		#endregion
	}
}
