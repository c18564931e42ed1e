using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Flat button showing one image of an image list, used for the close and pin buttons of the
	/// window captions. The image is drawn through <see cref="ImageAttributes"/> when set, so a
	/// caption can recolour it; the button is outlined while the mouse is over it.
	/// </summary>
	[ToolboxItem(false)]
	internal sealed class IconButton : Control
	{
		private ImageList imageList;
		private int imageIndexEnabled;
		private int imageIndexDisabled;
		private ImageAttributes imageAttributes;
		private string toolTipText;
		private ToolTip toolTip;
		private bool mouseOver;
		private bool mouseDown;

		public IconButton(ImageList inImageList, int inImageIndexEnabled, int inImageIndexDisabled)
		{
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
			BackColor = Color.Transparent;
			imageList = inImageList;
			imageIndexEnabled = inImageIndexEnabled;
			imageIndexDisabled = inImageIndexDisabled;
		}

		/// <summary>Index of the image shown while the button is enabled.</summary>
		public int ImageIndexEnabled
		{
			get { return imageIndexEnabled; }
			set
			{
				if (imageIndexEnabled == value)
					return;
				imageIndexEnabled = value;
				Invalidate();
			}
		}

		/// <summary>Colour remapping applied when the image is drawn.</summary>
		public ImageAttributes ImageAttributes
		{
			get { return imageAttributes; }
			set
			{
				imageAttributes = value;
				Invalidate();
			}
		}

		/// <summary>Tool tip shown over the button.</summary>
		public string ToolTipText
		{
			get { return toolTipText; }
			set
			{
				if (toolTipText == value)
					return;
				toolTipText = value;
				if (toolTip == null && !string.IsNullOrEmpty(value))
					toolTip = new ToolTip();
				if (toolTip != null)
					toolTip.SetToolTip(this, value);
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			mouseOver = true;
			Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			mouseOver = false;
			mouseDown = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				mouseDown = true;
				Invalidate();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			mouseDown = false;
			Invalidate();
			base.OnMouseUp(e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			Invalidate();
			base.OnEnabledChanged(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			int index = Enabled ? imageIndexEnabled : imageIndexDisabled;
			if (imageList != null && index >= 0 && index < imageList.Images.Count)
			{
				Image image = imageList.Images[index];
				// Pressed images move one pixel down and right, as flat buttons do.
				int offset = mouseDown ? 1 : 0;
				Rectangle destination = new Rectangle((Width - image.Width) / 2 + offset, (Height - image.Height) / 2 + offset, image.Width, image.Height);
				if (imageAttributes != null)
					e.Graphics.DrawImage(image, destination, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
				else
					e.Graphics.DrawImage(image, destination);
			}

			if (mouseOver && Enabled)
			{
				using (Pen pen = new Pen(ForeColor))
				{
					e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
				}
			}

			base.OnPaint(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && toolTip != null)
			{
				toolTip.Dispose();
				toolTip = null;
			}
			base.Dispose(disposing);
		}
	}
}
