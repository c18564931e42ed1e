/*
 * Shows a bitmap preview in an owner-drawn tooltip over one hover region of a single control,
 * after a short hover delay. ShowBitmapToolTip stores the bitmap, the hover bounds in screen
 * coordinates and the tooltip position, then starts a fresh 100 ms timer. When the timer ticks, it
 * checks that the cursor is still inside those bounds and creates a new ToolTip. That tooltip's
 * Popup handler sizes it to the bitmap, and its Draw handler paints the bitmap with a black
 * border. Nothing is shown unless ShowsBitmapToolTip is set to true first. RemoveBitmapToolTip and
 * Dispose unhook and release the tooltip and the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Provides a BitmapToolTip.
	/// </summary>
	public sealed class BitmapToolTipDisplayer : IDisposable
	{
		/// <summary>
		/// Hover bounds are converted to screen coordinates through this control, and the tooltip
		/// is shown on it.
		/// </summary>
		private Control control;

		/// <summary>
		/// False by default, so ShowBitmapToolTip does nothing until a caller turns this on.
		/// </summary>
		private bool showsBitmapToolTip;

		/// <summary>
		/// Read later by the Popup and Draw handlers; it stays set until the next ShowBitmapToolTip
		/// call that passes the ShowsBitmapToolTip check.
		/// </summary>
		private Bitmap toolTipBitmap;

		/// <summary>
		/// Screen-coordinate area that the cursor must still be inside when the timer ticks.
		/// </summary>
		private Rectangle boundsHoverForBitmapToolTip;

		private Point toolTipPosition;

		/// <summary>
		/// Replaced on every accepted ShowBitmapToolTip call, so only the most recent request can
		/// lead to a tooltip.
		/// </summary>
		private Timer bitmapToolTipTimer;

		private ToolTip bitmapToolTip;

		/// <summary>
		/// Instantiates a BitmapToolTipDisplayer.
		/// </summary>
		/// <param name="inControl"></param>
		public BitmapToolTipDisplayer(Control inControl)
		{
			this.control = inControl;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the bitmap tool tip event is enabled.
		/// </summary>
		public bool ShowsBitmapToolTip
		{
			get
			{
				return this.showsBitmapToolTip;
			}
			set
			{
				this.showsBitmapToolTip = value;
			}
		}

		/// <summary>
		/// Shows Bitmap tool tip.
		/// </summary>
		public void ShowBitmapToolTip(Bitmap inBitmap, Rectangle inBoundsHover, Point inPosition)
		{
			if (!this.showsBitmapToolTip)
				return;

			this.toolTipBitmap = inBitmap;
			Rectangle hoverScreenBounds;
			if (this.control is ComboBox)
			{
				ComboBox comboBox = (ComboBox)this.control;
				bool isInvert;
				Rectangle dropDownListBounds = comboBox.GetDropDownListBounds(out isInvert);
				// When the combo box's drop-down opens upward, the hover rectangle is stretched
				// upward by the list height plus the item height, and the position moves up by the
				// same amount; e.g. hover Y 20, height 16, list height 100 gives a rectangle at Y
				// -96 with height 116, and the position's Y drops by 116.
				if (isInvert)
				{
					Rectangle newBounds = new Rectangle(inBoundsHover.X, inBoundsHover.Y - dropDownListBounds.Height - inBoundsHover.Height, inBoundsHover.Width, inBoundsHover.Height + dropDownListBounds.Height);
					hoverScreenBounds = this.control.RectangleToScreen(newBounds);
					inPosition.Y -= dropDownListBounds.Height + inBoundsHover.Height;
				}
				else
					hoverScreenBounds = this.control.RectangleToScreen(inBoundsHover);
			}
			else
				hoverScreenBounds = this.control.RectangleToScreen(inBoundsHover);

			Rectangle inflateBounds = hoverScreenBounds;
			// The 5-pixel margin on every side lets a cursor slightly outside the area still start
			// the timer, but the tick tests the un-inflated bounds.
			inflateBounds.Inflate(5, 5);
			if (!inflateBounds.Contains(Cursor.Position))
				return;
			this.boundsHoverForBitmapToolTip = hoverScreenBounds;
			this.toolTipPosition = inPosition;
			// The previous timer is unhooked and disposed so that its pending tick cannot show a
			// tooltip for an older request.
			if (this.bitmapToolTipTimer != null)
			{
				this.bitmapToolTipTimer.Tick -= new EventHandler(this.bitmapToolTipTimer_Tick);
				this.bitmapToolTipTimer.Dispose();
			}
			this.bitmapToolTipTimer = new Timer();
			this.bitmapToolTipTimer.Interval = 100;
			this.bitmapToolTipTimer.Tick += new EventHandler(this.bitmapToolTipTimer_Tick);
			this.bitmapToolTipTimer.Start();
		}

		/// <summary>
		/// Remove bitmap tool tip.
		/// </summary>
		public void RemoveBitmapToolTip()
		{
			// No-op when no tooltip is currently shown.
			if (this.bitmapToolTip == null)
				return;
			this.bitmapToolTip.Draw -= new DrawToolTipEventHandler(this.bitmapToolTip_Draw);
			this.bitmapToolTip.Popup -= new PopupEventHandler(this.bitmapToolTip_Popup);
			this.bitmapToolTip.RemoveAll();
			this.bitmapToolTip.Dispose();
			this.bitmapToolTip = null;
		}

		private void bitmapToolTipTimer_Tick(object sender, EventArgs e)
		{
			// The timer acts once: its handler is detached and the timer is stopped on the first
			// tick, but the object lives on until the next show or Dispose.
			this.bitmapToolTipTimer.Tick -= new EventHandler(this.bitmapToolTipTimer_Tick);
			this.bitmapToolTipTimer.Stop();
			Point position = Cursor.Position;
			// If the cursor left the hover bounds during the 100 ms delay, no tooltip is shown.
			if (!this.boundsHoverForBitmapToolTip.Contains(position))
				return;
			if (this.bitmapToolTip != null)
				this.RemoveBitmapToolTip();
			this.bitmapToolTip = new ToolTip();
			// With OwnerDraw, the Popup handler sets the size and the Draw handler paints the
			// content, so the "Preview" text is not what gets rendered.
			this.bitmapToolTip.OwnerDraw = true;
			this.bitmapToolTip.Draw += new DrawToolTipEventHandler(this.bitmapToolTip_Draw);
			this.bitmapToolTip.Popup += new PopupEventHandler(this.bitmapToolTip_Popup);
			ToolTip toolTip = this.bitmapToolTip;
			Control control = this.control;
			Point bitmapToolTipPosition = this.toolTipPosition;
			int duration = 2000;
			toolTip.Show("Preview", (IWin32Window)control, bitmapToolTipPosition, duration);
		}

		private void bitmapToolTip_Popup(object sender, PopupEventArgs e)
		{
			if (this.toolTipBitmap == null)
			{
				// Fallback of 100 by 100 pixels when there is no bitmap; Draw then paints only the
				// border.
				e.ToolTipSize = new Size(100, 100);
			}
			else
			{
				Size bitmapSize = this.toolTipBitmap.Size;
				e.ToolTipSize = bitmapSize;
			}
		}

		private void bitmapToolTip_Draw(object sender, DrawToolTipEventArgs e)
		{
			if (this.toolTipBitmap != null)
				e.Graphics.DrawImage((Image)this.toolTipBitmap, 0, 0);
			// Width and height are reduced by one so the right and bottom border lines fall inside
			// the tooltip bounds.
			e.Graphics.DrawRectangle(ZalsaNia.Kernel.WX.Drawing.Pens.Black, new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - 1, e.Bounds.Height - 1));
		}

		/// <summary>
		/// Frees the resources.
		/// </summary>
		public void Dispose()
		{
			// The tooltip only ever exists after a tick of a timer, so a null timer means there is
			// nothing to release; a second Dispose call returns here.
			if (this.bitmapToolTipTimer == null)
				return;
			this.RemoveBitmapToolTip();
			this.bitmapToolTipTimer.Tick -= new EventHandler(this.bitmapToolTipTimer_Tick);
			this.bitmapToolTipTimer.Dispose();
			this.bitmapToolTipTimer = null;
		}
	}
}
