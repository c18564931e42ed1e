using System.Drawing;

namespace ZalsaNia.Kernel.WX.StartPage
{
	/// <summary>
	/// A link drawn on the start page: an image and a text, in the hot colour while the mouse is over it; a click
	/// invokes it.
	/// </summary>
	internal abstract class Link
	{
		protected Link(StartTabPage inOwner)
		{
			Owner = inOwner;
		}

		/// <summary>
		/// Gets the start page drawing the link.
		/// </summary>
		protected StartTabPage Owner { get; }

		/// <summary>
		/// Gets or sets the area of the link on the page.
		/// </summary>
		public Rectangle Bounds { get; set; }

		/// <summary>
		/// Gets or sets whether the link fits in its zone and is drawn.
		/// </summary>
		public bool IsShown { get; set; }

		public string Text { get; set; }

		public Image Image { get; set; }

		/// <summary>
		/// Does what the link stands for.
		/// </summary>
		public abstract void Invoke();

		/// <summary>
		/// Draws the image, then the text beside it, underlined while the mouse is over the link.
		/// </summary>
		public void Draw(Graphics inGraphics)
		{
			int lTextLeft = Bounds.Left;
			if (Image != null)
			{
				inGraphics.DrawImage(Image, Bounds.Left, Bounds.Top + (Bounds.Height - Image.Height) / 2, Image.Width, Image.Height);
				lTextLeft += Image.Width + 4;
			}

			bool lIsHot = Owner.HoveredLink == this;
			using (Font lFont = new Font(Owner.Font, lIsHot ? FontStyle.Underline : FontStyle.Regular))
			using (Brush lBrush = new SolidBrush(lIsHot ? Owner.LinkTextHotColor : Owner.LinkTextColor))
			using (StringFormat lFormat = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
			{
				inGraphics.DrawString(Text ?? string.Empty, lFont, lBrush, new RectangleF(lTextLeft, Bounds.Top, Bounds.Right - lTextLeft, Bounds.Height), lFormat);
			}
		}
	}
}
