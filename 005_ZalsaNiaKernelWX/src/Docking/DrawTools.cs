/*
 * Draws yellow docking drag feedback onto a transparent popup window laid over the desktop or the
 * application window. StartDrag and EndDrag reference-count nested drags in dragCount. The first
 * StartDrag creates the overlay and hooks Application.Idle; the overlay is destroyed when the
 * count returns to zero, or when Idle sees the left button released after the overlay window
 * exists. DrawDragRectangles XOR-combines rectangle borders and optional arrow shapes into one GDI
 * region and fills it through the overlay's device context with a cached pattern brush. The
 * helpers convert screen coordinates against overlayControl's handle, so they must run while the
 * overlay is alive.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX.Drawing;

namespace ZalsaNia.Kernel.WX.Docking
{
	internal static class DrawTools
	{
		/// <summary>
		/// Borderless popup that only hosts the device context the drag feedback is drawn into; its
		/// paint handlers draw nothing except the scaled screen copy in OnPaintBackground.
		/// </summary>
		private class OverlayControl : System.Windows.Forms.Control
		{
			/// <summary>
			/// Allocated only in virtual-screen mode, sized to the primary screen; it stays null in
			/// application-bounds mode, where OnPaintBackground returns before using it.
			/// </summary>
			private System.Drawing.BufferedGraphics graphicsBuffer;
			private bool useApplicationBounds;

			public OverlayControl(bool inUseApplicationBounds)
			{
				// Built-in double buffering is turned off because OnPaintBackground composes into
				// its own graphicsBuffer and renders that in one step.
				SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.ResizeRedraw, false);
				SetStyle(ControlStyles.SupportsTransparentBackColor, true);
				UpdateStyles();

				this.useApplicationBounds = inUseApplicationBounds;

				this.BackColor = System.Drawing.Color.Transparent;
				this.Dock = DockStyle.None;

				if (!this.useApplicationBounds)
				{
					using (System.Drawing.Graphics tmpGraphicsVirtual = CreateGraphics())
					{
						this.graphicsBuffer = BufferedGraphicsManager.Current.Allocate(tmpGraphicsVirtual, new System.Drawing.Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height));
						this.graphicsBuffer.Graphics.SmoothingMode = SmoothingMode.HighQuality;
						this.graphicsBuffer.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
						this.graphicsBuffer.Graphics.CompositingMode = CompositingMode.SourceCopy;
					}
				}
			}

			protected override CreateParams CreateParams
			{
				get
				{
					CreateParams result = base.CreateParams;

					// Adjust ClassStyle (remove CS_OWNDC, CS_CLASSDC and CS_PARENTDC, then add CS_OWNDC).
					result.ClassStyle &= ~(0x00000020 | 0x00000040 | 0x00000080);
					result.ClassStyle |= 0x00000020;

					// WS_POPUP | WS_VISIBLE | WS_DISABLED.
					result.Style = -1744830464;

					// WS_EX_NOACTIVATE | WS_EX_TRANSPARENT.
					result.ExStyle = 0x08000000 | 0x00000020;

					return result;
				}
			}

			/// <summary>
			/// Acts only when the display scale is not 1, in virtual-screen mode, and with the
			/// mouse off the primary screen. It captures the application window, if the mouse is
			/// over it, or else the monitor under the mouse, at size divided by the scale. It then
			/// stretches that capture back to full size in the buffer. Example: scale 1.5 on a
			/// 3000x1500 monitor gives a 2000x1000 bitmap drawn at 3000x1500.
			/// </summary>
			protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
			{
				if (DpiHelper.WindowsScaleFactor == 1 || this.useApplicationBounds)
					return;

				if (Screen.PrimaryScreen.Bounds.Contains(Control.MousePosition))
					return;

				bool tmpIsOnApplicationWindow = Application.Window.Bounds.Contains(Control.MousePosition);
				Screen tmpScreen = Screen.PrimaryScreen;

				// Falls back to the primary screen if no screen contains the mouse position.
				foreach (Screen screen in Screen.AllScreens)
				{
					if (screen.Bounds.Contains(Control.MousePosition))
					{
						tmpScreen = screen;
						break;
					}
				}

				int x = tmpIsOnApplicationWindow ? Application.Window.Left : tmpScreen.Bounds.Left;
				int y = tmpIsOnApplicationWindow ? Application.Window.Top : tmpScreen.Bounds.Top;
				int width = tmpIsOnApplicationWindow ? Application.Window.Width : tmpScreen.Bounds.Width;
				int height = tmpIsOnApplicationWindow ? Application.Window.Height : tmpScreen.Bounds.Height;

				using (System.Drawing.Bitmap tmpBitmap = new System.Drawing.Bitmap((int)(width / DpiHelper.WindowsScaleFactor), (int)(height / DpiHelper.WindowsScaleFactor)))
				{
					using (Graphics screenGraphics = Graphics.FromImage(tmpBitmap))
					{
						// The 6-pixel inset is added after scaling, so it is not itself divided by
						// the scale factor.
						int left = (int)(x / DpiHelper.WindowsScaleFactor) + (tmpIsOnApplicationWindow ? 6 : 0);
						int top = (int)(y / DpiHelper.WindowsScaleFactor) + (tmpIsOnApplicationWindow ? 6 : 0);

						screenGraphics.CopyFromScreen(left, top, 0, 0, tmpBitmap.Size);
					}

					this.graphicsBuffer.Graphics.DrawImage(tmpBitmap, 0, 0, width, height);
					this.graphicsBuffer.Render(e.Graphics);
				}
			}

			/// <summary>
			/// Left empty so nothing is painted over the background; the drag shapes are drawn
			/// directly through GetDC in DrawDragRectangles.
			/// </summary>
			protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
			{
			}

			/// <summary>
			/// Reparents the window to the desktop and sizes it to the application window or the
			/// whole virtual screen, matching the mode chosen in the constructor.
			/// </summary>
			protected override void OnCreateControl()
			{
				base.OnCreateControl();

				nint tmpHandle = Win32.User32.GetDesktopWindow();

				Win32.User32.SetParent(this.Handle, tmpHandle);

				// Application_Idle will not tear down the overlay before this flag is set.
				DrawTools.overlayControlCreated = true;

				if (this.useApplicationBounds)
					Win32.User32.SetWindowPos(this.Handle, new System.IntPtr(-1), Application.Window.DesktopBounds.X, Application.Window.DesktopBounds.Y, Application.Window.DesktopBounds.Width, Application.Window.DesktopBounds.Height, 0x0008);
				else
				{
					System.Drawing.Rectangle tmpVirtualScreen = System.Windows.Forms.SystemInformation.VirtualScreen;
					Win32.User32.SetWindowPos(this.Handle, new System.IntPtr(-1), tmpVirtualScreen.X, tmpVirtualScreen.Y, tmpVirtualScreen.Width, tmpVirtualScreen.Height, 0x0008);
				}
			}
		}

		/// <summary>
		/// GDI pattern brush created on first use by Brush and reused for every later drawing call.
		/// </summary>
		private static nint brush = System.IntPtr.Zero;
		private static OverlayControl overlayControl = null;
		private static bool overlayControlCreated = false;

		/// <summary>
		/// Nesting depth of StartDrag calls; the overlay exists while it is above zero.
		/// </summary>
		private static int dragCount = 0;
		/// <summary>
		/// Taken from the first StartDrag of a nested sequence; arguments of later nested calls are
		/// ignored.
		/// </summary>
		private static bool dragIntoApplication = false;

		/// <summary>
		/// On first access, fills a 10x10 ARGB bitmap with yellow, converts it to an HBITMAP and
		/// builds a BS_PATTERN brush from it.
		/// </summary>
		private static nint Brush
		{
			get
			{
				if (DrawTools.brush == System.IntPtr.Zero)
				{
					System.Drawing.Bitmap tmpBitmap = new System.Drawing.Bitmap(10, 10, PixelFormat.Format32bppArgb);
					System.Drawing.Color tmpColor = System.Drawing.Color.FromArgb(255, 255, 0);

					for (int x = 0; x < tmpBitmap.Width; x++)
					{
						for (int y = 0; y < tmpBitmap.Height; y++)
						{
							tmpBitmap.SetPixel(x, y, tmpColor);
						}
					}

					nint tmpHandle = tmpBitmap.GetHbitmap();

					ZalsaNia.Kernel.WX.Win32.LOGBRUSH tmpLogBrush = new ZalsaNia.Kernel.WX.Win32.LOGBRUSH();
					tmpLogBrush.lbStyle = 3; //BS_PATTERN.
					tmpLogBrush.lbHatch = tmpHandle;

					DrawTools.brush = ZalsaNia.Kernel.WX.Win32.Gdi32.CreateBrushIndirect(ref tmpLogBrush);
				}

				return DrawTools.brush;
			}
		}

		/// <summary>
		/// Only the call that raises the count from 0 creates the overlay and subscribes to Idle.
		/// Example: two StartDrag calls give a count of 2, and after one EndDrag the overlay is
		/// still kept.
		/// </summary>
		public static void StartDrag(bool inDragIntoApplication = false)
		{
			if (DrawTools.dragCount == 0)
			{
				DrawTools.dragIntoApplication = inDragIntoApplication;

				DrawTools.overlayControl = new OverlayControl(DrawTools.dragIntoApplication);
				System.Windows.Forms.Application.Idle += new System.EventHandler(Application_Idle);
			}

			DrawTools.dragCount++;
		}

		/// <summary>
		/// Ends the drag when the left button is up even if EndDrag was not called, once the
		/// overlay window has been created.
		/// </summary>
		private static void Application_Idle(object sender, System.EventArgs e)
		{
			if ((System.Windows.Forms.Control.MouseButtons & System.Windows.Forms.MouseButtons.Left) == 0 && DrawTools.overlayControlCreated)
			{
				// Removing through a new delegate works because delegate equality compares target
				// and method.
				System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle);

				if (DrawTools.overlayControl != null && !DrawTools.overlayControl.IsDisposed)
				{
					DrawTools.DestroyOverlayControl();
				}
				else
				{
					// The overlay is already gone, so only the shared state is reset.
					DrawTools.overlayControlCreated = false;
					DrawTools.dragCount = 0;
				}
			}
		}

		/// <summary>
		/// Extra calls at count zero are ignored, so unmatched EndDrag calls are harmless.
		/// </summary>
		public static void EndDrag()
		{
			if (DrawTools.dragCount == 0)
				return;

			DrawTools.dragCount--;

			if (DrawTools.dragCount == 0)
			{
				DrawTools.DestroyOverlayControl();
			}
		}

		/// <summary>
		/// Callers reach this only with a live overlay: Idle checks it first, and EndDrag returns
		/// early once Idle has reset dragCount. Resetting the count to 0 turns any outstanding
		/// nested EndDrag calls into no-ops.
		/// </summary>
		private static void DestroyOverlayControl()
		{
			DrawTools.overlayControl.Dispose();
			DrawTools.overlayControl = null;

			overlayControlCreated = false;
			DrawTools.dragCount = 0;
		}

		/// <summary>
		/// Edge.None with an empty arrow rectangle means no arrow is drawn.
		/// </summary>
		public static void DrawDragRectangle(System.Drawing.Rectangle inRectangle, int inWidth)
		{
			DrawTools.DrawDragRectangle(inRectangle, inWidth, Edge.None, System.Drawing.Rectangle.Empty);
		}

		public static void DrawDragRectangle(System.Drawing.Rectangle inRectangle, int inWidth, Edge inArrowEdge, System.Drawing.Rectangle inArrowRectangle)
		{
			DrawTools.DrawDragRectangles(new System.Drawing.Rectangle[] { inRectangle }, inWidth, inArrowEdge, inArrowRectangle);
		}

		public static void DrawDragRectangles(System.Drawing.Rectangle[] inRectangles, int inWidth)
		{
			DrawTools.DrawDragRectangles(inRectangles, inWidth, Edge.None, System.Drawing.Rectangle.Empty);
		}

		public static void DrawDragRectangles(System.Drawing.Rectangle[] inRectangles, int inWidth, Edge inArrowEdge, System.Drawing.Rectangle inArrowRectangle)
		{
			// Return if OverlayControl has been disposed or no rectangles are specified.
			if (DrawTools.overlayControl == null || inRectangles.Length == 0)
				return;

			// First rectangle.
			System.Drawing.Rectangle tmpRectangle = inRectangles[0];

			// First region.
			nint tmpRegion = CreateRectangleBorderRegion(tmpRectangle, inWidth);

			// Arrow edge and arrow rectangle (outside visible rectangles).
			if (inArrowEdge != Edge.None)
			{
				// Shifts the arrow so that its reach of 44 pixels from the arrow rectangle's
				// centre does not start inside the border. Example: rectangle Left 100 with width
				// 4, and arrow rectangle Left 90 with width 20, give a centre of 100. That makes
				// tmpArrowLeft 56 and the delta 104 − 56 = 48, so X moves to 138.
				if ((inArrowEdge & Edge.Left) == Edge.Left)
				{
					int tmpArrowLeft = inArrowRectangle.Left + inArrowRectangle.Width / 2 - 44;
					int tmpPositivDelta = (tmpRectangle.Left + inWidth) - tmpArrowLeft;

					if (tmpPositivDelta > 0)
						inArrowRectangle.X += tmpPositivDelta;
				}

				// The Right, Top and Bottom cases mirror the Left case, each pushing the arrow
				// back inward on its own axis.
				if ((inArrowEdge & Edge.Right) == Edge.Right)
				{
					int tmpArrowRight = inArrowRectangle.Left + inArrowRectangle.Width / 2 + 44;
					int tmpPositivDelta = tmpArrowRight - (tmpRectangle.Right - inWidth);

					if (tmpPositivDelta > 0)
						inArrowRectangle.X -= tmpPositivDelta;
				}

				if ((inArrowEdge & Edge.Top) == Edge.Top)
				{
					int tmpArrowTop = inArrowRectangle.Top + inArrowRectangle.Height / 2 - 44;
					int tmpPositivDelta = (tmpRectangle.Top + inWidth) - tmpArrowTop;

					if (tmpPositivDelta > 0)
						inArrowRectangle.Y += tmpPositivDelta;
				}

				if ((inArrowEdge & Edge.Bottom) == Edge.Bottom)
				{
					int tmpArrowBottom = inArrowRectangle.Top + inArrowRectangle.Height / 2 + 44;
					int tmpPositivDelta = tmpArrowBottom - (tmpRectangle.Bottom - inWidth);

					if (tmpPositivDelta > 0)
						inArrowRectangle.Y -= tmpPositivDelta;
				}

				// Arrow region.
				if ((inArrowEdge & Edge.Left) == Edge.Left)
				{
					// The arrow bitmap's location is offset from the adjusted arrow-rectangle
					// centre, here by −32 horizontally and −12 vertically.
					nint tmpARegion = CreateArrowRegion(Edge.Left, new System.Drawing.Point(inArrowRectangle.Left + inArrowRectangle.Width / 2 - 32, inArrowRectangle.Top + inArrowRectangle.Height / 2 - 12));
					// XOR cuts the arrow out where it overlaps the border and adds it where it
					// does not.
					Win32.Gdi32.CombineRgn(tmpRegion, tmpRegion, tmpARegion, 3); // RGN_XOR.
					Win32.Gdi32.DeleteObject(tmpARegion);
				}

				if ((inArrowEdge & Edge.Right) == Edge.Right)
				{
					nint tmpARegion = CreateArrowRegion(Edge.Right, new System.Drawing.Point(inArrowRectangle.Left + inArrowRectangle.Width / 2 + 8, inArrowRectangle.Top + inArrowRectangle.Height / 2 - 12));
					Win32.Gdi32.CombineRgn(tmpRegion, tmpRegion, tmpARegion, 3); // RGN_XOR.
					Win32.Gdi32.DeleteObject(tmpARegion);
				}

				if ((inArrowEdge & Edge.Top) == Edge.Top)
				{
					nint tmpARegion = CreateArrowRegion(Edge.Top, new System.Drawing.Point(inArrowRectangle.Left + inArrowRectangle.Width / 2 - 12, inArrowRectangle.Top + inArrowRectangle.Height / 2 - 32));
					Win32.Gdi32.CombineRgn(tmpRegion, tmpRegion, tmpARegion, 3); // RGN_XOR.
					Win32.Gdi32.DeleteObject(tmpARegion);
				}

				if ((inArrowEdge & Edge.Bottom) == Edge.Bottom)
				{
					nint tmpARegion = CreateArrowRegion(Edge.Bottom, new System.Drawing.Point(inArrowRectangle.Left + inArrowRectangle.Width / 2 - 12, inArrowRectangle.Top + inArrowRectangle.Height / 2 + 8));
					Win32.Gdi32.CombineRgn(tmpRegion, tmpRegion, tmpARegion, 3); // RGN_XOR.
					Win32.Gdi32.DeleteObject(tmpARegion);
				}
			}

			// All other regions.
			for (int index = 1; index < inRectangles.Length; index++)
			{
				// Each further border is XORed in, so areas where two borders overlap cancel out
				// and stay unpainted.
				nint tmpRegionOther = CreateRectangleBorderRegion(inRectangles[index], inWidth);
				Win32.Gdi32.CombineRgn(tmpRegion, tmpRegion, tmpRegionOther, 3); // RGN_XOR.
				Win32.Gdi32.DeleteObject(tmpRegionOther);
			}

			// Clipped device context.

			nint tmpHDC = Win32.User32.GetDC(DrawTools.overlayControl.Handle);

			// Clipping to the region confines the PatBlt below to the border and arrow shapes.
			Win32.Gdi32.SelectClipRgn(tmpHDC, tmpRegion);

			// Draw yellow region.
			Win32.RECT tmpRectangleClip = new Win32.RECT();
			// The clip box bounds the region; PatBlt covers that box but only the clipped pixels
			// change.
			Win32.Gdi32.GetClipBox(tmpHDC, ref tmpRectangleClip);
			nint tmpSelectBrushHDC = Win32.Gdi32.SelectObject(tmpHDC, DrawTools.Brush);
			Win32.Gdi32.PatBlt(tmpHDC, tmpRectangleClip.left, tmpRectangleClip.top, tmpRectangleClip.right - tmpRectangleClip.left, tmpRectangleClip.bottom - tmpRectangleClip.top, 5898313); // DSPDxax ROP Code.
			// Restores the previous brush before the DC is released, so the cached brush does not
			// stay selected in it.
			Win32.Gdi32.SelectObject(tmpHDC, tmpSelectBrushHDC);

			Win32.Gdi32.SelectClipRgn(tmpHDC, IntPtr.Zero); // ClipRGN = null.
			// The region can be deleted once the clip is cleared because SelectClipRgn works on a
			// copy.
			Win32.Gdi32.DeleteObject(tmpRegion);

			Win32.User32.ReleaseDC(DrawTools.overlayControl.Handle, tmpHDC);
		}

		/// <summary>
		/// Returns a new region that the caller must delete. Example: a 100x50 rectangle with width
		/// 4 gives the 100x50 outer area minus the 92x42 inner area.
		/// </summary>
		private static nint CreateRectangleBorderRegion(System.Drawing.Rectangle inRectangle, int inWidth)
		{
			// Convert rectangle from screen to client coordinates.
			Win32.POINT tmpPointP0 = new Win32.POINT(inRectangle.X, inRectangle.Y);
			Win32.User32.ScreenToClient(DrawTools.overlayControl.Handle, ref tmpPointP0);

			// Create outer region.
			Win32.RECT tmpRect = new Win32.RECT();
			tmpRect.left = tmpPointP0.x;
			tmpRect.top = tmpPointP0.y;
			tmpRect.right = tmpPointP0.x + inRectangle.Width;
			tmpRect.bottom = tmpPointP0.y + inRectangle.Height;
			nint tmpRegionOuter = Win32.Gdi32.CreateRectRgnIndirect(ref tmpRect);


			// If drag rectangle is equal or smaller than border width -> return entire drag rectangle region.
			if (inWidth <= 0 || inRectangle.Width <= inWidth || inRectangle.Height <= inWidth)
				return tmpRegionOuter;

			// Create inner region.
			tmpRect.left += inWidth;
			tmpRect.top += inWidth;
			tmpRect.right -= inWidth;
			tmpRect.bottom -= inWidth;
			nint tmpRegionInner = Win32.Gdi32.CreateRectRgnIndirect(ref tmpRect);

			// Combine rectangle. Create border region.
			Win32.RECT tmpRectBorder = new Win32.RECT();
			tmpRectBorder.left = 0;
			tmpRectBorder.top = 0;
			tmpRectBorder.right = 0;
			tmpRectBorder.bottom = 0;
			// Empty region that serves only as the destination handle for CombineRgn.
			nint tmpRegionBorder = Win32.Gdi32.CreateRectRgnIndirect(ref tmpRectBorder);
			Win32.Gdi32.CombineRgn(tmpRegionBorder, tmpRegionOuter, tmpRegionInner, 3); // RGN_XOR.

			// Dispose regions.
			Win32.Gdi32.DeleteObject(tmpRegionOuter);
			Win32.Gdi32.DeleteObject(tmpRegionInner);

			return tmpRegionBorder;
		}

		/// <summary>
		/// Loads the arrow bitmap, orients it for the edge, turns it into a region, and moves it
		/// from screen to overlay client coordinates; the caller owns the returned handle.
		/// </summary>
		internal static nint CreateArrowRegion(Edge inEdge, System.Drawing.Point inLocation)
		{
			System.Drawing.Bitmap tmpBitmap = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBitmap(typeof(DrawTools), "Arrow.bmp");

			switch (inEdge)
			{
				case Edge.Top:
					tmpBitmap.RotateFlip(RotateFlipType.Rotate270FlipX);
					break;
				case Edge.Bottom:
					tmpBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
					break;
				case Edge.Left:
					tmpBitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
					break;
				// Edge.Right: No changes needed.
			}

			// The colour of pixel (0,0) is passed as the key colour for building the region from
			// the bitmap.
			System.Drawing.Region tmpRegion = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetFilledBitmapRegion(tmpBitmap, tmpBitmap.GetPixel(0, 0));

			// Throws rather than returning an empty handle, so callers never XOR with an invalid
			// region.
			if (tmpRegion == null)
				throw new Exception("Unable to get region.");

			Win32.POINT tmpPointP0 = new Win32.POINT(inLocation.X, inLocation.Y);
			Win32.User32.ScreenToClient(DrawTools.overlayControl.Handle, ref tmpPointP0);
			tmpRegion.Translate(tmpPointP0.x, tmpPointP0.y);

			nint tmpHandle = Win32.User32.GetDC(DrawTools.overlayControl.Handle);

			nint tmpResult;

			// The region joins the managed GDI's table (no screen device context under Mono).
			tmpResult = Win32.Gdi32.CreateRgn(tmpRegion);

			Win32.User32.ReleaseDC(DrawTools.overlayControl.Handle, tmpHandle);

			return tmpResult;
		}
	}
}
