/*
 * Supplies shared pens and brushes and drawing routines for title areas, active items, overflow
 * buttons and double-struck text. Pens and brushes are created once in the static constructor and
 * reused; each property getter first resets the object's colour from Colors, so a theme change
 * shows up without new GDI objects. Gradient colours are derived lazily from Colors.GrayBaseColor
 * unless assigned. The drawing methods create short-lived gradient brushes for each call and
 * return early on zero-sized rectangles, and the overflow arrow's region is loaded once and cloned
 * for each draw.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.WX.Drawing
{
	public static class Renderer
	{
		/// <summary>
		/// Empty means not yet set; the matching property then derives a value from
		/// Colors.GrayBaseColor and keeps it.
		/// </summary>
		static Color gradientTopColor;
		static Color gradientBottomColor;
		static Color darkGradientTopColor;
		static Color darkGradientBottomColor;

		/// <summary>
		/// Shared objects handed out by the properties below; callers must not dispose them,
		/// because every later read returns the same instance.
		/// </summary>
		static Pen titleBorderPen;
		static Pen titleTopPen;
		static Pen viewBorderPen;
		static SolidBrush dialogBackBrush;
		static SolidBrush dialogDisabledBackBrush;
		static SolidBrush dialogTextBrush;
		static SolidBrush dialogDisabledTextBrush;
		static SolidBrush dialogSelectedTextBrush;
		static SolidBrush dialogBorderBrush;
		static SolidBrush grayBaseBrush;
		static SolidBrush controlEditBackgroundBrush;
		static SolidBrush controlEditForegroundBrush;
		static Pen dialogBorderPen;
		static Pen dialogTextPen;
		static Pen dialogDisabledTextPen;
		static Pen dialogSelectedTextPen;
		static Pen grayBasePen;
		static Pen controlEditBackgroundPen;
		static Pen controlEditForegroundPen;
		static Blend titleBackgroundBlend;

		public static Pen TitleBorderPen
		{
			get
			{
				CheckGdiCrossThreading();
				// Recolouring on every read keeps the single pen in step with
				// Colors.TitleBorderColor.
				titleBorderPen.Color = Colors.TitleBorderColor;
				return titleBorderPen;
			}
		}

		public static Pen TitleTopPen
		{
			get
			{
				CheckGdiCrossThreading();
				titleTopPen.Color = Colors.TitleTopColor;
				return titleTopPen;
			}
		}

		public static Pen ViewBorderPen
		{
			get
			{
				CheckGdiCrossThreading();
				viewBorderPen.Color = Colors.ViewBorderColor;
				return viewBorderPen;
			}
		}

		/// <summary>
		/// The first read while the field is empty stores a colour derived from GrayBaseColor;
		/// assigning Color.Empty makes the next read derive it again.
		/// </summary>
		public static Color GradientTopColor
		{
			get
			{
				if (gradientTopColor.IsEmpty)
				{
					// Derived from GrayBaseColor
					gradientTopColor = SX.Drawing.Color.Lighten(Colors.GrayBaseColor, 20);
				}
				return gradientTopColor;
			}
			set
			{
				gradientTopColor = value;
			}
		}

		public static Color GradientBottomColor
		{
			get
			{
				if (gradientBottomColor.IsEmpty)
				{
					// Derived from GrayBaseColor
					gradientBottomColor = SX.Drawing.Color.Darken(Colors.GrayBaseColor, 20);
				}
				return gradientBottomColor;
			}
			set
			{
				gradientBottomColor = value;
			}
		}

		public static Color DarkGradientTopColor
		{
			get
			{
				if (darkGradientTopColor.IsEmpty)
				{
					// Derived from GrayBaseColor
					darkGradientTopColor = SX.Drawing.Color.Darken(Colors.GrayBaseColor, 40);
				}
				return darkGradientTopColor;
			}
			set
			{
				darkGradientTopColor = value;
			}
		}

		/// <summary>
		/// Same lazy pattern as GradientTopColor, with the largest darkening offset of the four.
		/// </summary>
		public static Color DarkGradientBottomColor
		{
			get
			{
				if (darkGradientBottomColor.IsEmpty)
				{
					// Derived from GrayBaseColor
					darkGradientBottomColor = SX.Drawing.Color.Darken(Colors.GrayBaseColor, 87);
				}
				return darkGradientBottomColor;
			}
			set
			{
				darkGradientBottomColor = value;
			}
		}

		/// <summary>
		/// Because the getter recolours one shared instance, a brush obtained earlier also changes
		/// colour whenever this property is read again.
		/// </summary>
		public static SolidBrush DialogBackBrush
		{
			get
			{
				CheckGdiCrossThreading();
				dialogBackBrush.Color = Colors.DialogBackColor;
				return dialogBackBrush;
			}
		}

		public static SolidBrush DialogDisabledBackBrush
		{
			get
			{
				CheckGdiCrossThreading();
				dialogDisabledBackBrush.Color = Colors.DialogDisabledBackColor;
				return dialogDisabledBackBrush;
			}
		}

		public static SolidBrush DialogTextBrush
		{
			get
			{
				CheckGdiCrossThreading();
				dialogTextBrush.Color = Colors.DialogTextColor;
				return dialogTextBrush;
			}
		}

		public static SolidBrush DialogDisabledTextBrush
		{
			get
			{
				CheckGdiCrossThreading();
				dialogDisabledTextBrush.Color = Colors.DialogDisabledTextColor;
				return dialogDisabledTextBrush;
			}
		}

		public static SolidBrush DialogSelectedTextBrush
		{
			get
			{
				CheckGdiCrossThreading();
				dialogSelectedTextBrush.Color = Colors.DialogSelectedTextColor;
				return dialogSelectedTextBrush;
			}
		}

		public static SolidBrush DialogBorderBrush
		{
			get
			{
				CheckGdiCrossThreading();
				dialogBorderBrush.Color = Colors.DialogBorderColor;
				return dialogBorderBrush;
			}
		}

		public static SolidBrush GrayBaseBrush
		{
			get
			{
				CheckGdiCrossThreading();
				grayBaseBrush.Color = Colors.GrayBaseColor;
				return grayBaseBrush;
			}
		}

		public static SolidBrush ControlEditBackgroundBrush
		{
			get
			{
				CheckGdiCrossThreading();
				controlEditBackgroundBrush.Color = Colors.ControlEditBackgroundColor;
				return controlEditBackgroundBrush;
			}
		}

		public static SolidBrush ControlEditForegroundBrush
		{
			get
			{
				CheckGdiCrossThreading();
				controlEditForegroundBrush.Color = Colors.ControlEditForegroundColor;
				return controlEditForegroundBrush;
			}
		}

		public static Pen DialogBorderPen
		{
			get
			{
				CheckGdiCrossThreading();
				dialogBorderPen.Color = Colors.DialogBorderColor;
				return dialogBorderPen;
			}
		}

		public static Pen DialogTextPen
		{
			get
			{
				CheckGdiCrossThreading();
				dialogTextPen.Color = Colors.DialogTextColor;
				return dialogTextPen;
			}
		}

		public static Pen DialogDisabledTextPen
		{
			get
			{
				CheckGdiCrossThreading();
				dialogDisabledTextPen.Color = Colors.DialogDisabledTextColor;
				return dialogDisabledTextPen;
			}
		}

		public static Pen DialogSelectedTextPen
		{
			get
			{
				CheckGdiCrossThreading();
				dialogSelectedTextPen.Color = Colors.DialogSelectedTextColor;
				return dialogSelectedTextPen;
			}
		}

		public static Pen GrayBasePen
		{
			get
			{
				CheckGdiCrossThreading();
				grayBasePen.Color = Colors.GrayBaseColor;
				return grayBasePen;
			}
		}

		public static Pen ControlEditBackgroundPen
		{
			get
			{
				CheckGdiCrossThreading();
				controlEditBackgroundPen.Color = Colors.ControlEditBackgroundColor;
				return controlEditBackgroundPen;
			}
		}

		public static Pen ControlEditForegroundPen
		{
			get
			{
				CheckGdiCrossThreading();
				controlEditForegroundPen.Color = Colors.ControlEditForegroundColor;
				return controlEditForegroundPen;
			}
		}

		/// <summary>
		/// Runs once before Renderer is first used, so every pooled object exists before any getter
		/// touches it; the colours given here are replaced on each getter call anyway.
		/// </summary>
		static Renderer()
		{
			/////////////////////////////////////////////////
			// Init of pen used in application
			/////////////////////////////////////////////////

			// For view
			viewBorderPen = new Pen(Colors.ViewBorderColor);

			// For dialog
			dialogBackBrush = new SolidBrush(Colors.DialogBackColor);
			dialogDisabledBackBrush = new SolidBrush(Colors.DialogDisabledBackColor);
			dialogTextBrush = new SolidBrush(Colors.DialogTextColor);
			dialogDisabledTextBrush = new SolidBrush(Colors.DialogDisabledTextColor);
			dialogSelectedTextBrush = new SolidBrush(Colors.DialogSelectedTextColor);
			dialogBorderBrush = new SolidBrush(Colors.DialogBorderColor);
			grayBaseBrush = new SolidBrush(Colors.GrayBaseColor);
			controlEditBackgroundBrush = new SolidBrush(Colors.ControlEditBackgroundColor);
			controlEditForegroundBrush = new SolidBrush(Colors.ControlEditForegroundColor);

			dialogBorderPen = new Pen(Colors.DialogBorderColor);
			dialogTextPen = new Pen(Colors.DialogTextColor);
			dialogDisabledTextPen = new Pen(Colors.DialogDisabledTextColor);
			dialogSelectedTextPen = new Pen(Colors.DialogSelectedTextColor);
			grayBasePen = new Pen(Colors.GrayBaseColor);
			controlEditBackgroundPen = new Pen(Colors.ControlEditBackgroundColor);
			controlEditForegroundPen = new Pen(Colors.ControlEditForegroundColor);

			// For title region
			titleBorderPen = new Pen(Colors.TitleBorderColor);
			titleTopPen = new Pen(Colors.TitleTopColor);

			// For title background gradient
			titleBackgroundBlend = new Blend(4);
			titleBackgroundBlend.Positions[0] = 0.00f;
			titleBackgroundBlend.Factors[0] = 0.00f;
			titleBackgroundBlend.Positions[1] = 0.44f;
			titleBackgroundBlend.Factors[1] = 0.40f;
			titleBackgroundBlend.Positions[2] = 0.45f;
			titleBackgroundBlend.Factors[2] = 0.75f;
			titleBackgroundBlend.Positions[3] = 1.00f;
			titleBackgroundBlend.Factors[3] = 1.00f;
		}

		/// <summary>
		/// Returns a new brush that the caller owns and must dispose; the gradient runs at 85
		/// degrees across the rectangle.
		/// </summary>
		public static Brush CreateRibbonTabHeaderBrush(Rectangle inRectangle)
		{
			return new LinearGradientBrush(inRectangle, Colors.RibbonContextTopColor, Colors.RibbonContextBottomColor, 85f);
		}

		internal static void FillTitleBackground(Graphics inGraphics, Rectangle inRectangle)
		{
			// To avoid dll fail error
			if (inRectangle.Width == 0 || inRectangle.Height == 0)
				return;

			using (LinearGradientBrush lgb =
				   new LinearGradientBrush(inRectangle, Colors.TitleTopColor, Colors.TitleBottomColor, LinearGradientMode.Vertical))
			{
				inGraphics.FillRectangle(lgb, inRectangle);
			}
		}

		/// <summary>
		/// Colours along the polygon follow the gradient laid over inRectangle's vertical extent,
		/// not the polygon's own bounds.
		/// </summary>
		internal static void FillTitleBackground(Graphics inGraphics, Rectangle inRectangle, Point[] inPoints)
		{
			// To avoid dll fail error
			if (inRectangle.Width == 0 || inRectangle.Height == 0)
				return;

			using (LinearGradientBrush lgb =
				   new LinearGradientBrush(inRectangle, Colors.TitleTopColor, Colors.TitleBottomColor, LinearGradientMode.Vertical))
			{
				inGraphics.FillPolygon(lgb, inPoints);
			}
		}

		/// <summary>
		/// Uses the Colors.ActiveTopColor and ActiveBottomColor pair with a gradient outer border.
		/// </summary>
		public static void DrawActiveItemBackground(Graphics inGraphics, Rectangle inRectangle, ItemState inState)
		{
			DrawActiveItemBackground(inGraphics, inRectangle, inState, false);
		}

		public static void DrawActiveItemBackground(Graphics inGraphics, Rectangle inRectangle, ItemState inState, bool inAlternateColor)
		{
			if (inAlternateColor)
			{
				DrawActiveItemBackground(inGraphics, inRectangle, inState, Colors.ActiveItemBackgroundTop, Colors.ActiveItemBackgroundBottom, Colors.ActiveItemBackgroundBorder);
			}
			else
			{
				DrawActiveItemBackground(inGraphics, inRectangle, inState, Colors.ActiveTopColor, Colors.ActiveBottomColor);
			}
		}

		public static void DrawActiveItemBackground(Graphics inGraphics, Rectangle inRectangle, ItemState inState, Color inTopColor, Color inBottomColor)
		{
			DrawActiveItemBackground(inGraphics, inRectangle, inState, inTopColor, inBottomColor, null);
		}

		/// <summary>
		/// Draws an outer and an inner one-pixel frame with corner pixels left out, then a gradient
		/// fill inside. Normal and Disabled states draw nothing; with Hot set, the border gradient
		/// is reversed and lightened unless the state is exactly Selected plus Hot.
		/// </summary>
		public static void DrawActiveItemBackground(Graphics inGraphics, Rectangle inRectangle, ItemState inState, Color inTopColor, Color inBottomColor, Color? inBorderColor)
		{
			// Do not show disabled, do not show normal
			if (inState == ItemState.Normal || inState == ItemState.Disabled)
				return;

			// Do not do anything if invisible
			if (inRectangle.Width == 0 || inRectangle.Height == 0)
				return;

			// Get parameters
			bool hot = (inState & ItemState.Hot) != 0;
			bool disabled = (inState == ItemState.Disabled);

			// Cached info
			Rectangle borderRectangle = new Rectangle(inRectangle.Left, inRectangle.Top, inRectangle.Width - 1, inRectangle.Height - 1);
			if (borderRectangle.Width == 0 || borderRectangle.Height == 0)
				return;

			Color borderTopColor;
			Color borderBottomColor;
			if (disabled)
			{
				borderTopColor = Color.White;
				borderBottomColor = Color.LightGray;
			}
			else
			{
				if (hot)
				{
					// Hot swaps the colours, so the border gradient runs from the bottom colour to
					// the top colour.
					borderTopColor = inBottomColor;
					borderBottomColor = inTopColor;
				}
				else
				{
					borderTopColor = inTopColor;
					borderBottomColor = inBottomColor;
				}
			}

			if ((inState & ItemState.Hot) != 0)
			{
				// This is an equality test, not a bit test: Selected and Hot combined with any
				// further flag still gets the 0.50 lightening.
				bool hotAndSelected = (inState == (ItemState.Selected | ItemState.Hot));
				borderTopColor = SX.Drawing.Color.Lighten(borderTopColor, hotAndSelected ? 0.00 : 0.50);
				borderBottomColor = SX.Drawing.Color.Lighten(borderBottomColor, hotAndSelected ? 0.00 : 0.50);
			}

			// Internal border
			using (Pen internalBorderPen = new Pen(new LinearGradientBrush(inRectangle, SX.Drawing.Color.Lighten(borderTopColor, 0.25), SX.Drawing.Color.Lighten(borderBottomColor, 0.20), LinearGradientMode.Vertical)))
			{
				// Inner lines sit one pixel inside the outer frame and stop two pixels short of
				// each corner.
				inGraphics.DrawLine(internalBorderPen, borderRectangle.Left + 2, borderRectangle.Top + 1, borderRectangle.Right - 2, borderRectangle.Top + 1);
				inGraphics.DrawLine(internalBorderPen, borderRectangle.Left + 2, borderRectangle.Bottom - 1, borderRectangle.Right - 2, borderRectangle.Bottom - 1);
				inGraphics.DrawLine(internalBorderPen, borderRectangle.Left + 1, borderRectangle.Top + 2, borderRectangle.Left + 1, borderRectangle.Bottom - 2);
				inGraphics.DrawLine(internalBorderPen, borderRectangle.Right - 1, borderRectangle.Top + 2, borderRectangle.Right - 1, borderRectangle.Bottom - 2);
			}

			// External border
			Pen externalBorderPen = inBorderColor != null ? new Pen(inBorderColor.Value) : new Pen(new LinearGradientBrush(inRectangle, SX.Drawing.Color.Darken(borderTopColor, 0.20), SX.Drawing.Color.Darken(borderBottomColor, 0.10), LinearGradientMode.Vertical));
			// An explicit inBorderColor gives a flat outer line; otherwise the line is a darkened
			// form of the border gradient. Each line skips its end pixels, so the four corners
			// stay undrawn.
			inGraphics.DrawLine(externalBorderPen, borderRectangle.Left + 1, borderRectangle.Top, borderRectangle.Right - 1, borderRectangle.Top);
			inGraphics.DrawLine(externalBorderPen, borderRectangle.Left + 1, borderRectangle.Bottom, borderRectangle.Right - 1, borderRectangle.Bottom);
			inGraphics.DrawLine(externalBorderPen, borderRectangle.Left, borderRectangle.Top + 1, borderRectangle.Left, borderRectangle.Bottom - 1);
			inGraphics.DrawLine(externalBorderPen, borderRectangle.Right, borderRectangle.Top + 1, borderRectangle.Right, borderRectangle.Bottom - 1);
			externalBorderPen.Dispose();

			// Internal fill
			borderRectangle.Offset(1, 1);
			// For the 20x10 example the fill rectangle becomes 1,1,18,8; an input two pixels wide
			// or high reaches zero size here and returns.
			borderRectangle.Width -= 1;
			borderRectangle.Height -= 1;

			// To avoid dll fail error
			if (borderRectangle.Width == 0 || borderRectangle.Height == 0)
				return;

			using (LinearGradientBrush lgb =
					new LinearGradientBrush(inRectangle, borderTopColor, borderBottomColor, LinearGradientMode.Vertical))
			{
				inGraphics.FillRectangle(lgb, borderRectangle);
			}
		}

		/// <summary>
		/// Draws the overflow button background, highlighted or plain, and then the arrow shape
		/// centred in the bounds.
		/// </summary>
		public static void DrawOverflowButton(Graphics inGraphics, Rectangle inBounds, bool inHighlighted)
		{
			// Draw background
			if (inHighlighted)
			{
				DrawActiveItemBackground(inGraphics, inBounds, ItemState.Hot);
			}
			else
			{
				// Plain state: a lightened title gradient inset one pixel on each side, framed by
				// TitleBorderPen lines that skip the corner pixels.
				Color backColorTop = SX.Drawing.Color.Lighten(Colors.TitleTopColor, 0.20);
				Color backColorBottom = SX.Drawing.Color.Lighten(Colors.TitleBottomColor, 0.20);
				inBounds.X += 1;
				inBounds.Y += 1;
				inBounds.Width -= 2;
				inBounds.Height -= 2;
				using (LinearGradientBrush lgb = new LinearGradientBrush(inBounds, backColorTop, backColorBottom, 90f))
				{
					inGraphics.FillRectangle(lgb, inBounds);
				}

				// Restoring only one pixel of width and height leaves Right and Bottom on the last
				// pixel: 16x16 bounds at 0,0 are filled at 1,1,14,14 and framed by lines at 0 and
				// 15. inBounds is a struct copy, so the caller's rectangle is unchanged.
				inBounds.X -= 1;
				inBounds.Y -= 1;
				inBounds.Width += 1;
				inBounds.Height += 1;
				inGraphics.DrawLine(TitleBorderPen, inBounds.Left + 1, inBounds.Top, inBounds.Right - 1, inBounds.Top);
				inGraphics.DrawLine(TitleBorderPen, inBounds.Left + 1, inBounds.Bottom, inBounds.Right - 1, inBounds.Bottom);
				inGraphics.DrawLine(TitleBorderPen, inBounds.Left, inBounds.Top + 1, inBounds.Left, inBounds.Bottom - 1);
				inGraphics.DrawLine(TitleBorderPen, inBounds.Right, inBounds.Top + 1, inBounds.Right, inBounds.Bottom - 1);
			}

			// Draw arrow
			if (arrowRegion == null)
			{
				// Built once from the embedded Arrow.bmp and cached in arrowRegion; the path
				// output is not kept.
				using (Bitmap bmp = SX.Drawing.Bitmap.GetBitmap(typeof(Renderer), "Arrow.bmp"))
				{
					GraphicsPath path;
					arrowRegion = SX.Drawing.Bitmap.GetBitmapRegion(bmp, Color.FromArgb(255, 255, 255, 255), out path);
				}
			}
			// Works on a clone because Translate moves a region in place and the cached one must
			// stay at the origin. For 16x16 bounds the offset is (15-7)/2 = 4 and (15-6)/2 = 4 in
			// the plain state, and (16-7)/2 = 4 and (16-6)/2 = 5 when highlighted.
			using (Region r = arrowRegion.Clone())
			{
				r.Translate(inBounds.Left + (inBounds.Width - 7) / 2, inBounds.Top + (inBounds.Height - 6) / 2);
				// Only the brush created here is disposed; Brushes.White is a shared system brush.
				Brush arrowBrush = inHighlighted ? (Brush)new SolidBrush(Colors.TitleBorderColor) : (Brush)Brushes.White;
				inGraphics.FillRegion(arrowBrush, r);
				if (inHighlighted) arrowBrush.Dispose();
			}
		}

		/// <summary>
		/// Cached arrow shape, created by the first DrawOverflowButton call.
		/// </summary>
		private static Region arrowRegion = null;

		/// <summary>
		/// Called first by every pooled pen and brush property; its body is empty.
		/// </summary>
		internal static void CheckGdiCrossThreading()
		{
		}

		/// <summary>
		/// Draws the text centred in inBounds, then two lines of the font's strikeout breadth, one
		/// breadth above and one below the strikeout position, across the measured text width. If
		/// the font's strikeout parameters cannot be read, only the text is drawn.
		/// </summary>
		public static void DrawDoubleStrikeoutText(Graphics inGraphics, string inText, Font inFont, Rectangle inBounds, Color inColor)
		{
			// Get overall extent and strikeout breadth and height in pixels
			int strikePos;
			int breadthInPixels;
			int strikeHeight;
			// Measured with no padding and no size limit, so the strike lines span the text
			// itself.
			Size whole = TextRenderer.MeasureText(inGraphics, inText, inFont, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding);

			// Draw the center text first
			TextRenderer.DrawText(inGraphics, inText, inFont, inBounds, inColor);

			// Draw the double strike
			if (SX.Drawing.Font.GetFontStrikeoutParameters(inFont, out strikePos, out breadthInPixels, out strikeHeight))
			{
				// A zero breadth falls back to a fifteenth of strikeHeight, never less than 1:
				// strikeHeight 14 gives 1, and 30 gives 2.
				if (breadthInPixels == 0)
				{
					breadthInPixels = strikeHeight / 15;
					if (breadthInPixels == 0)
						breadthInPixels = 1;
				}

				// Centres the measured box in inBounds: with bounds from 0 to 100 and text 40
				// wide, the left edge is (100+0-1)/2 - 41/2 = 49 - 20 = 29.
				Rectangle r = new Rectangle((inBounds.Right + inBounds.Left - 1) / 2 - (whole.Width + 1) / 2,
											(inBounds.Bottom + inBounds.Top) / 2 - whole.Height / 2,
											whole.Width,
											whole.Height);

				// Strike position is distance above character cell baseline. (cell height is font height)
				// top = r.Yreal - p.strikePos, bottom = top + p.breadth
				// drawText use top = r.Yreal, bottom = r.Yreal - fontHeight
				using (Pen strikePen = new Pen(inColor, breadthInPixels))
				{
					int left = r.Left;
					int right = r.Right;
					// Example: r.Top 10, strikeHeight 20, strikePos 6 and breadth 1 give pos 24
					// and lines at 23 and 25.
					int pos = r.Top + strikeHeight - strikePos;
					int posUp = pos - breadthInPixels;
					int posDown = pos + breadthInPixels;
					inGraphics.DrawLine(strikePen, left, posUp, right, posUp);
					inGraphics.DrawLine(strikePen, left, posDown, right, posDown);
				}
			}
		}
	}
}
