/*
 * A tooltip item that draws a string. Its Font and Brush setters store clones and dispose the ones
 * they replace, so the item owns what it holds. The getters fall back to the menu font and a black
 * brush when nothing is stored. Content size is the measured text plus a small margin, and Dispose
 * releases the owned font and brush.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls.ToolTips
{
	internal sealed class RichToolTipTextItem : RichToolTipItem
	{
		#region Constructors

		public RichToolTipTextItem(string inText)
		{
			Text		= inText;
		}

		public RichToolTipTextItem(string inText, Font inFont)
		{
			Text		= inText;
			Font		= inFont;
		}

		public RichToolTipTextItem(string inText, Brush inBrush)
		{
			Text		= inText;
			Brush		= inBrush;
		}

		public RichToolTipTextItem(string inText, Brush inBrush, Font inFont)
		{
			// A null text is skipped, leaving the initial empty string, so IsEmpty can be true for
			// an item built this way.
			if(inText != null)
			Text	= inText;

			Brush	= inBrush;
			Font	= inFont;
		}
		#endregion

		#region Public members

		public override bool IsEmpty
		{
			get
			{
				return string.IsNullOrEmpty(text);
			}
		}

		public Font DefaultFont
		{
			get
			{
				return SystemInformation.MenuFont;
			}
		}

		public Brush DefaultBrush
		{
			get
			{
				return Drawing.Brushes.Black;
			}
		}

		public Font Font
		{
			get
			{
				return font ?? DefaultFont;
			}
			set
			{
				// Compares with the effective font, so assigning the default font stores nothing.
				// Storing a clone leaves the caller free to dispose its own font.
				if(ReferenceEquals(value, Font))
				{
					return;
				}

				if(font != null)
				{
					font.Dispose();
				}

				font = value != null ? (Font)value.Clone() : null;
			}
		}

		public FontStyle FontStyle
		{
			get
			{
				return Font.Style;
			}
			set
			{
				if(FontStyle == value)
				{
					return;
				}

				// Derives the new font from the effective one, which may be the default, and swaps
				// it in before the old owned font is released.
				Font lFont = new Font(Font, value);

				if(font != null)
				{
					font.Dispose();
				}

				font = lFont;
			}
		}

		public Brush Brush
		{
			get
			{
				return brush ?? DefaultBrush;
			}
			set
			{
				if(ReferenceEquals(value, Brush))
				{
					return;
				}

				if(brush != null)
				{
					brush.Dispose();
				}

				brush = value == null ? null : (Brush)value.Clone();
			}
		}

		public Color TextColor
		{
			get
			{
				// Empty when the effective brush is not a SolidBrush, such as a gradient.
				return !(Brush is SolidBrush) ? Color.Empty : ((SolidBrush)Brush).Color;
			}
			set
			{
				// Color.Empty is ignored. A missing or non-solid brush is replaced by a new
				// SolidBrush; an owned solid brush is recoloured in place.
				if(TextColor == value || value == Color.Empty)
				{
					return;
				}

				if(!(brush is SolidBrush))
				{
					if(brush != null)
					{
						brush.Dispose();
					}

					brush = new SolidBrush(value);
				}
				else
				{
					((SolidBrush)brush).Color = value;
				}
			}
		}

		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				// Null and empty are both refused, so only the constructor that skips a null text
				// can leave the item empty.
				if(string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("value", "Setting a null text is not allowed.");
				}

				text = value;
			}
		}

		#endregion

		#region Protected members

		protected override Size ContentSize
		{
			get
			{
				// The stored font is measured, not Font, so without one the system default font
				// measures the text rather than the default font used for drawing (Mono's
				// MeasureText refuses a null font, which Windows reads as the system default).
				SizeF size = (SizeF)TextRenderer.MeasureText(text, font ?? SystemFonts.DefaultFont, new Size(0, 0), TextFormatFlags.ExpandTabs);

				// Adds 6 px of width and 4 px of height around the measured text, so 50×13 becomes
				// 56×17.
				size.Width	+= 6;
				size.Height	+= 4;

				return new Size((int)size.Width, (int)size.Height);
			}
		}

		#endregion

		#region Private members

		private Font		font;
		private Brush		brush;
		private string		text = string.Empty;
		#endregion

		#region Unknown members

		protected override void DrawItemContent(Graphics inGfx)
		{
			inGfx.DrawString(text, Font, Brush, ContentLocation);
		}

		public override string ToString()
		{
			return string.Format("String: {0}", text);
		}
		#endregion

		#region Internal members

		internal override void SealedInternal()
		{
		}
		#endregion

		#region IDisposable Members

		public override void Dispose()
		{
			if(font != null)
			{
				font.Dispose();
				font = null;
			}

			if(brush == null)
			{
				return;
			}

			brush.Dispose();
			brush = null;
		}
		#endregion
	}
}
