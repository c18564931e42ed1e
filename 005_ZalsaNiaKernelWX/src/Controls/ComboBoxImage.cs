using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Win32;
using ZalsaNia.Kernel.WX.Drawing;
using Color = System.Drawing.Color;
using Bitmap = System.Drawing.Bitmap;
using Font = System.Drawing.Font;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// ComboBoxImage is similar to ComboBox control but it shows an image
	///	to the left of each text item.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(ComboBox))]
	public class ComboBoxImage : ComboBox
	{
		/// <summary>
		/// handle of the drop down list window
		/// </summary>
		private IntPtr hwndDropDown = IntPtr.Zero;
		private bool usesTransparency;
		/// <summary>
		/// The gap added below each image is scaled with the screen DPI.
		/// </summary>
		private int imageMargin = DpiHelper.MultiplyByScaleFactor(2);


		/// <summary>
		/// contructor
		/// </summary>
		public ComboBoxImage()
		{
			// The variable mode makes OnMeasureItem run per item, so items with images of
			// different heights get their own heights.
			DrawMode = DrawMode.OwnerDrawVariable;
			DropDownStyle = ComboBoxStyle.DropDownList;

			UsesTransparency = false;
		}

		#region Properties
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ComboBoxStyle DropDownStyle
		{
			get { return base.DropDownStyle; }
			set { base.DropDownStyle = value; }
		}

		/// <summary>
		/// Tells or sets whether the fist pixel (0,0) is used to make transparent the
		/// Image.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether the fist pixel (0,0) is used to make transparent the Image.")]
		[DefaultValue(false)]
		public bool UsesTransparency
		{
			get { return usesTransparency; }

			set { usesTransparency = value; }
		}

		/// <summary>
		/// Tells whether items contains images
		/// </summary>
		[Browsable (false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public bool ContainsImages
		{
			get
			{
				// Only the first item is checked. Later items are assumed to be ComboBoxImageItem
				// objects with images, because the measuring and drop-down sizing code casts them
				// and reads Image.Height.
				if (Items.Count > 0 && Items [0].GetType() == typeof (ComboBoxImageItem)
					&& ((ComboBoxImageItem) Items [0]).Image != null)
					return true;

				return false;
			}
		}

		/// <summary>
		/// Gets the Type of the cell editors for use when this ComboBoxImage
		/// appears in a Grid.
		/// </summary>
		[Browsable (false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Type CellType
		{
			get
			{
				if (ContainsImages)
					return typeof (DataGridViewImageCell);

				return base.CellType;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Type EditingValueType
		{
			get
			{
				if (ContainsImages)
					return typeof (ComboBoxImageItem);

				return typeof (object);
			}
		}
		#endregion Properties

		#region Overrides
		/// <summary>
		/// Sets height of item
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			base.OnMeasureItem (e);

			int h = 0;

			if (ContainsImages && e.Index < Items.Count)
				h = ((ComboBoxImageItem) Items [e.Index]).Image.Height + imageMargin;

			// An item is never shorter than one line of text. For example, a 16 px image plus a 2
			// px margin against a 15 px font gives 18.
			e.ItemHeight = Math.Max (h, Font.Height);
		}

		/// <summary>
		/// At run time change ItemHeight = 0 for resetting items to default size
		/// </summary>
		public void ResetItemSize ()
		{
			if (ContainsImages)
			{
				int h = ((ComboBoxImageItem) Items [0]).Image.Height + imageMargin;

				// This keeps the border space between the control height and the item height, so
				// only the item part changes.
				int differenceToResetHeight = this.Size.Height - this.ItemHeight;

				this.ItemHeight = Math.Max (h, Font.Height);

				this.Size = new Size (this.Size.Width, differenceToResetHeight + this.ItemHeight);
			}
			else
			{
				this.Size = new Size (this.Size.Width, Font.Height);
			}
		}

		/// <summary>
		/// Called to render an item on the combo box
		/// </summary>
		protected override void OnDrawItem (DrawItemEventArgs inE)
		{
			inE.DrawBackground ();
			inE.DrawFocusRectangle ();

			// No item to draw: show the current text
			if (inE.Index < 0)
			{
				inE.Graphics.DrawString (this.Text, inE.Font, Renderer.DialogTextBrush, inE.Bounds.Left, inE.Bounds.Top + inE.Bounds.Height / 2 - Font.Height / 2);
				return;
			}

			// The ComboBox contains any other items than ComboBoxImageItem and, hence, will be treated
			// as a normal ComboBox
			if (this.Items [inE.Index].GetType () != typeof (ComboBoxImageItem))
			{
				inE.Graphics.DrawString (this.Items [inE.Index].ToString(), inE.Font,
					Renderer.DialogTextBrush, inE.Bounds.Left, inE.Bounds.Top + inE.Bounds.Height / 2 - Font.Height / 2);
				return;
			}


			// Otherwise, process the item as we should
			ComboBoxImageItem cbitem = (ComboBoxImageItem) this.Items [inE.Index];

			Image image = cbitem.Image;

			// A transparent ForeColor is the item's default and means "use the control's colour".
			Color col = cbitem.ForeColor != Color.FromKnownColor (KnownColor.Transparent) ? cbitem.ForeColor : inE.ForeColor;

			// Font will be bold if Mark is true
			Font font = cbitem.Mark ? new Font (inE.Font, FontStyle.Bold) : inE.Font;

			if (image != null)
			{
				// Draw image and text
				using (SolidBrush brush = new SolidBrush (col))
				{
					// With an image, the text is moved right by the image width, so it does not
					// overlap the image.
					inE.Graphics.DrawString (cbitem.Text, font, brush, inE.Bounds.Left + image.Width,
						inE.Bounds.Top + inE.Bounds.Height / 2 - font.Height / 2);
				}

				// Draw the image
				Bitmap bitmap = new Bitmap (image);

				if (usesTransparency)
				{
					// The colour is read at (1,1), and every pixel of that colour becomes
					// transparent.
					Color transparent = bitmap.GetPixel (1, 1);

					bitmap.MakeTransparent (transparent);
				}

				// Fix missing image when there's no text after it
				if (string.IsNullOrEmpty (cbitem.Text))
				{
					// Without text, the image is centred across the item width. The X value is not
					// offset by Bounds.Left.
					inE.Graphics.DrawImage (bitmap, (inE.Bounds.Right - inE.Bounds.Left - bitmap.Width) / 2,
						inE.Bounds.Top + (ItemHeight - bitmap.Height) / 2);
				}
				else
				{
					inE.Graphics.DrawImage (bitmap, inE.Bounds.Left, inE.Bounds.Top);
				}
			}
			else
			{
				// Draw only text
				using (SolidBrush brush = new SolidBrush (col))
				{
					inE.Graphics.DrawString (cbitem.Text, font, brush,
						inE.Bounds.Left, inE.Bounds.Top + inE.Bounds.Height / 2 - font.Height / 2);
				}
			}
		}

		/// <summary>
		/// Catches window messages
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// The message is handled only once per opening. The handle is reset in
			// OnDropDownClosed, so later messages while open do not resize the list again.
			if (m.Msg == 0x134 && hwndDropDown == IntPtr.Zero)
			{
				// Caught when the dropdown is about to be displayed.
				// Use this opportunity to alter the height of the drop-down list,
				// because it is sometimes too small
				RECT rect = new RECT ();
				int newHeight = 0;
				// The height covers only the first MaxDropDownItems items, using the same per-item
				// height rule as OnMeasureItem.
				int itemsToShow = Math.Min (Items.Count, MaxDropDownItems);
				int h = Font.Height;

				// store the new handle
				hwndDropDown = m.LParam;

				// get drop-down dimensions and position
				User32.GetWindowRect (hwndDropDown, ref rect);

				// calculate new height adjust business
				if (ContainsImages)
				{
					// Sum the heights of the visible items
					for (int i = 0; i < itemsToShow; i++)
					{
						ComboBoxImageItem item = (ComboBoxImageItem) Items [i];

						int itemH = Math.Max (item.Image.Height + imageMargin, h);

						newHeight += itemH;
					}
				}
				else
				{
					newHeight = itemsToShow * h;
				}

				// Two pixels are added to the summed item heights to allow for the list's border.
				int height = newHeight + 2;

				// update size (SWP_NOZORDER | SWP_NOACTIVATE | SWP_FRAMECHANGED | SWP_NOOWNERZORDER)
				User32.SetWindowPos (hwndDropDown, IntPtr.Zero, rect.left, rect.top, this.DropDownWidth, height,
					0x234u);
			}

			// let it pass through
			base.WndProc(ref m);
		}

		/// <summary>
		/// Called when the dropdown list is NOT visible anymore. Clean up/reset what it's necessary
		/// </summary>
		protected override void OnDropDownClosed (EventArgs e)
		{
			// Clearing the handle lets the next opening resize the list again.
			hwndDropDown = IntPtr.Zero;
			base.OnDropDownClosed (e);
		}
		#endregion Overrides

		#region IPresettable
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool PresetsValue
		{
			get { return false; }

			set
			{
				// Setting false is accepted and does nothing. Only turning presets on is refused.
				if (value)
					throw new NotSupportedException();
			}
		}
		#endregion IPresettable
	}

	/// <summary>
	/// Wrapper for custom items in combo box with images
	/// </summary>
	public sealed class ComboBoxImageItem
	{
		private bool mark;
		private object tag; // programmer defined object
		private string text;
		private Image image;
		/// <summary>
		/// Transparent is the marker for "no own colour", and OnDrawItem then uses the control's
		/// colour.
		/// </summary>
		private Color forecolor = Color.FromKnownColor (KnownColor.Transparent);

		#region Ctors
		public ComboBoxImageItem ()
		{

		}

		public ComboBoxImageItem (string inText)
		{
			text = inText;
		}

		public ComboBoxImageItem (string inText, Image inImage)
		{
			text = inText;
			image = inImage;
		}

		public ComboBoxImageItem (string inText, Image inImage, bool inMark)
		{
			text = inText;
			image = inImage;
			mark = inMark;
		}

		public ComboBoxImageItem (string inText, Image inImage, bool inMark, Color inForeColor)
		{
			text = inText;
			image = inImage;
			mark = inMark;
			forecolor = inForeColor;
		}

		public ComboBoxImageItem (string inText, Image inImage, bool inMark, Color inForeColor, object inTag)
		{
			text = inText;
			image = inImage;
			mark = inMark;
			forecolor = inForeColor;
			tag = inTag;
		}
		#endregion Ctors

		/// <summary>
		/// Gets and sets the display color of the text
		/// </summary>
		public Color ForeColor
		{
			get { return forecolor; }
			set { forecolor = value; }
		}
		/// <summary>
		/// Gets and sets the image object to show
		/// </summary>
		public Image Image
		{
			get { return image; }
			set { image = value; }
		}
		/// <summary>
		/// Gets and sets the mark property. Shows the text in bold
		/// font if this item is true. Useful for marking selected items
		/// </summary>
		public bool Mark
		{
			get { return mark; }
			set { mark = value; }
		}
		/// <summary>
		/// Gets and sets the programmer defined tag
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}
		/// <summary>
		/// Gets and sets the displayed text
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}
		public override string ToString()
		{
			// The text is what the ComboBox shows for the item and what its exact-match search
			// uses. With a null text, the item shows as empty.
			return text;
		}
	}
}
