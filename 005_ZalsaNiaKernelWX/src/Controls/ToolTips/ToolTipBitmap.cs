/*
 * An owner-drawn tooltip that shows a bitmap. Start records the target window and point and arms a
 * timer for InitialDelay, at least 1 ms. The tick shows the tooltip at that point for
 * AutoPopDelay, if the window still has a handle. Popup sizes the tip to the bitmap, or to 100×100
 * without one, and Draw paints the bitmap with a black frame.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls.ToolTips
{
	public class ToolTipBitmap : ToolTip
	{
		public ToolTipBitmap()
		{
			OwnerDraw = true;
			Draw += ToolTipBitmapDraw;
			Popup += ToolTipBitmapPopup;
		}

		private Point DisplayPoint
		{
			get;
			set;
		}

		public Bitmap Bitmap
		{
			get;
			set;
		}

		private IWin32Window Window
		{
			get;
			set;
		}

		protected override void Dispose(bool disposing)
		{
			if(timer != null)
			{
				timer.Stop();
				timer.Tick -= TimerTick;
				timer.Dispose();
				timer = null;
			}

			base.Dispose(disposing);
		}

		private System.Windows.Forms.Timer	timer;

		public void	Start(IWin32Window inIWin32Window, Point inPoint)
		{
			Window	 = inIWin32Window;
			DisplayPoint	= inPoint;

			if(timer == null)
			{
				timer = new System.Windows.Forms.Timer();
				timer.Tick += TimerTick;
			}

			timer.Enabled = true;
			timer.Interval = Math.Max(InitialDelay, 1);
			timer.Start();
		}

		private void TimerTick(object inSender, EventArgs inE)
		{
			if(timer != null)
			{
				timer.Stop();
			}

			if(Window == null || Window.Handle == IntPtr.Zero)
			{
				return;
			}

			Show("Preview", Window, DisplayPoint, AutoPopDelay);
		}

		/// <summary>
		/// A single space is used because a tooltip is not shown for an empty text, while the
		/// visible content comes from the bitmap.
		/// </summary>
		public virtual void SetToolTip(Control inControl)
		{
			//Set the tool-tip of the control to string with a space
			SetToolTip(inControl, " ");
		}

		#region Event handlers

		protected virtual void ToolTipBitmapPopup(object sender, PopupEventArgs e)
		{
			e.ToolTipSize = (Bitmap == null) ? new Size(100, 100) : Bitmap.Size;
		}

		protected virtual void ToolTipBitmapDraw(object sender, DrawToolTipEventArgs e)
		{
			if (Bitmap != null)
			{
				e.Graphics.DrawImage(Bitmap, 0, 0);
			}

			// Width and height minus 1 keep the frame inside the bounds, because DrawRectangle
			// covers width + 1 pixels.
			e.Graphics.DrawRectangle(Drawing.Pens.Black, new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - 1, e.Bounds.Height - 1));
		}

		/// <summary>
		/// Hides the tip, ignoring any error from Hide, stops a pending timer, forgets the window,
		/// and then disposes the component.
		/// </summary>
		public void Stop()
		{
			try
			{
				if(Window != null && Window.Handle != IntPtr.Zero)
				{
					Hide(Window);
				}
			}
			catch(Exception)
			{
				//ignore
			}

			if(timer != null)
			{
				timer.Stop();
			}

			Window	= null;
			base.Dispose();
		}

		#endregion
	}
}
