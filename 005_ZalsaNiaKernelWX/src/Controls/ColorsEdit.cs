/*
 * A multi-select color swatch picker built on an embedded IconsBar. Assigning Colors rebuilds the
 * bar with one filled bitmap item per color, each tagged with its color. Checking or unchecking an
 * item adds that color to, or removes it from, an event-raising selection list. Any change to that
 * list, whether from item clicks or from callers editing SelectedColors, raises
 * SelectedColorsModified and then resets every item's check mark from the list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX.Collections.Generic;

using Color = ZalsaNia.Kernel.SX.Drawing.Color;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Provides a set of predefined colors.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.Button))]
	[ToolboxItem(true)]
	public sealed class ColorsEdit : UserControl
	{
		/// <summary>
		/// Occurs when the Colors editor has been modified.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the SelectedColors list has been modified.")]
		public event EventHandler SelectedColorsModified;

		/// <summary>
		/// Configured in the constructor for 48x48 swatches, table layout and multi-simple
		/// selection.
		/// </summary>
		private IconsBar iconsBar = new IconsBar();

		private List<Color> colors = new List<Color>();

		/// <summary>
		/// Its Modified event is the single point where item check marks are brought back in line
		/// with the selection.
		/// </summary>
		private ListWithEvents<Color> selectedColors = new ListWithEvents<Color>();

		/// <summary>
		/// Instantiates a ColorsEdit control.
		/// </summary>
		public ColorsEdit()
		{
			this.iconsBar.BitmapSize = ZalsaNia.Kernel.SX.Drawing.BitmapSize.Size48x48;
			this.iconsBar.LayoutStyle = IconsBarLayoutStyle.Table;
			this.iconsBar.SelectionMode = SelectionMode.MultiSimple;
			this.iconsBar.Name = "iconsBar";
			this.Controls.Add((Control)this.iconsBar);
			this.iconsBar.SizeChanged += new EventHandler(this.iconsBar_SizeChanged);
			// Because this handler is hooked to the list itself, edits made through SelectedColors
			// also update the item check marks.
			this.selectedColors.Modified += new EventHandler(this.selectedColors_Modified);
		}

		/// <summary>
		/// Gets or sets the available colors.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<Color> Colors
		{
			get
			{
				return this.colors;
			}
			set
			{
				// Assigning the same list reference does not rebuild the items, so in-place edits
				// to Colors do not appear until a different list is assigned.
				if (this.colors == value)
					return;
				this.colors = value;
				this.UpdateColors();
			}
		}

		/// <summary>
		/// Gets the selected colors.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Collections.Generic.IList<Color> SelectedColors
		{
			get
			{
				return (System.Collections.Generic.IList<Color>)this.selectedColors;
			}
		}

		/// <summary>
		/// Gets or sets the layout style.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the layout style.")]
		[DefaultValue(IconsBarLayoutStyle.Table)]
		public IconsBarLayoutStyle LayoutStyle
		{
			get
			{
				return this.iconsBar.LayoutStyle;
			}
			set
			{
				if (this.iconsBar.LayoutStyle == value)
					return;
				this.iconsBar.LayoutStyle = value;
			}
		}

		/// <summary>
		/// Select all.
		/// </summary>
		public void SelectAll()
		{
			// Appends the whole Colors list in one call; the Modified handler then checks every
			// item whose color is in the selection.
			this.selectedColors.AddRange((System.Collections.Generic.ICollection<Color>)this.colors);
		}

		private void UpdateColors()
		{
			this.iconsBar.Items.Clear();
			// Swatch pixel size follows the icon bar's BitmapSize setting.
			Size size = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetSize(this.iconsBar.BitmapSize);
			foreach (Color color in this.Colors)
			{
				// Each swatch is filled with its color and outlined in light gray, one pixel
				// inside the right and bottom edges.
				Bitmap bitmap = new Bitmap(size.Width, size.Height);
				using (Graphics graphics = Graphics.FromImage((Image)bitmap))
				{
					using (SolidBrush solidBrush = new SolidBrush((System.Drawing.Color)color))
					{
						graphics.FillRectangle((Brush)solidBrush, 0, 0, size.Width, size.Height);
						graphics.DrawRectangle(ZalsaNia.Kernel.WX.Drawing.Pens.LightGray, 0, 0, size.Width - 1, size.Height - 1);
					}
				}
				// The color is kept in Tag so the check and sync handlers can map an item back to
				// its color; the caption is empty.
				IconsBarItem iconsBarItem = new IconsBarItem(bitmap, "");
				iconsBarItem.Tag = (object)color;
				iconsBarItem.CheckedChanged += new EventHandler(this.item_CheckedChanged);
				this.iconsBar.Items.Add(iconsBarItem);
			}
		}

		private void item_CheckedChanged(object sender, EventArgs e)
		{
			IconsBarItem iconsBarItem = sender as IconsBarItem;
			if (iconsBarItem == null || iconsBarItem.Tag == null)
				return;
			Color color = (Color)iconsBarItem.Tag;
			if (iconsBarItem.Checked)
			{
				// The Contains check keeps at most one entry per color when an item becomes
				// checked.
				if (((ListBase<Color>)this.selectedColors).Contains(color))
					return;
				((ListBase<Color>)this.selectedColors).Add(color);
			}
			else
				((ListBase<Color>)this.selectedColors).Remove(color);
		}

		private void iconsBar_SizeChanged(object sender, EventArgs e)
		{
			// Height follows the icon bar only when this control is hosted in a DialogPane.
			if (!(this.Dialog is ZalsaNia.Kernel.WX.Dialogs.DialogPane))
				return;
			this.Height = this.iconsBar.Height;
		}

		private void selectedColors_Modified(object sender, EventArgs e)
		{
			// Subscribers are notified before the loop below runs, so item check marks may still
			// show the previous selection during their handlers.
			this.OnSelectedColorsModified(EventArgs.Empty);
			foreach (IconsBarItem iconsBarItem in (ListBase<IconsBarItem>)this.iconsBar.Items)
			{
				if (iconsBarItem.Tag != null)
				{
					Color inObject = (Color)iconsBarItem.Tag;
					iconsBarItem.Checked = this.SelectedColors.Contains(inObject);
				}
			}
		}

		private void OnSelectedColorsModified(EventArgs e)
		{
			// No-op when nobody subscribes.
			if (this.SelectedColorsModified == null)
				return;
			this.SelectedColorsModified((object)this, e);
		}
	}
}
