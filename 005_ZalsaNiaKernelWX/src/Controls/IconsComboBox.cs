using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Color = System.Drawing.Color;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A <c>ComboBox</c> that display its items as an <c>IconsBar</c>.
	/// </summary>
	[ToolboxItem(true)]
	public class IconsComboBox : DropDownComboBox<int>
	{
		#region Fields
		
		//The icons bar used as control drop down control.
		private IconsBar iconsBar;

		#endregion

		#region Events

		//The SelectedIndexChanged event can't be shared as a DropDownComboBox because
		//if inherits from ToolStripItem. To share it, it should inherits from Control.
		/// <summary>
		/// Event fired when the SelectedIndex property is changed.
		/// </summary>
		[Category("ZalsaNia"), Description("This event is raised when the SelectedIndex property has changed.")]
		public event EventHandler SelectedIndexChanged;

		#endregion
		
		#region Constructor
		
		/// <summary>
		/// Creates a IconsBarComboBox.
		/// </summary>
		public IconsComboBox()
			: base(/*inAutoCloseDropDown*/false)
		{
			iconsBar = new IconsBar();
			// The bar takes the combo font so the item size, and through Recalculate the combo
			// size, follow it.
			iconsBar.Font = this.Font;
			iconsBar.LayoutStyle = IconsBarLayoutStyle.Table;
			iconsBar.Click += new EventHandler(iconsBar_Click);
			iconsBar.Recalculated += new EventHandler(iconsBar_Recalculated);
			iconsBar.SelectedIndexChanged += new EventHandler(iconsBar_SelectedIndexChanged);
			// The combo is sized from the bar's item size right away, before any item exists.
			Recalculate();
		}
		
		#endregion

		#region Properties

		#region ToolStripItemTextContainer Members

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

		#endregion

		/// <summary>
		/// Gets the enumeration of items contained in the IconsBarComboBox.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public IconsBarItemList Items
		{
			get
			{
				return iconsBar.Items;
			}
		}

		/// <summary>
		/// Gets or sets the index of the selected item.
		/// </summary>
		[Category("ZalsaNia"), Description("Gets or sets the index of the selected item.")]
		[DefaultValue((int)-1)]
		public int SelectedIndex
		{
			get
			{
				return iconsBar.SelectedIndex;
			}
			set
			{
				iconsBar.SelectedIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the selected item.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public IconsBarItem SelectedItem
		{
			get
			{
				return iconsBar.SelectedItem;
			}
			set
			{
				iconsBar.SelectedItem = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the bitmap size.
		/// </summary>
		/// <value></value>
		[Category("ZalsaNia"), Description("Gets or sets the bitmap size.")]
		[DefaultValue(BitmapSize.Size48)]
		public virtual BitmapSize BitmapSize
		{
			get
			{
				return iconsBar.BitmapSize;
			}
			set
			{
				iconsBar.BitmapSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the bitmaps margin (in pixel).
		/// </summary>
		/// <value></value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int BitmapsMargin
		{
			get
			{
				return iconsBar.BitmapsMargin;
			}
			set
			{
				iconsBar.BitmapsMargin = value;
			}
		}
		
		/// <summary>
		/// Tells or sets whether the IconsBarItem.Text is displayed at the bottom of each items.
		/// </summary>
		/// <value></value>
		[Category("ZalsaNia"), Description("Tells or sets whether the IconsBarItem.Text is displayed at the bottom of each items.")]
		[DefaultValue(false)]
		public bool ShowsText
		{
			get
			{
				return iconsBar.ShowsText;
			}
			set
			{
				iconsBar.ShowsText = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the control's value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override int Value
		{
			get
			{
				return this.SelectedIndex;
			}

			set
			{
				this.SelectedIndex = value;
			}
		}

		#endregion
		
		#region Methods
		
		/// <summary>
		/// Creates the <c>Control</c> that will be displayed in the <c>ToolStripDropDown</c>
		/// when the user clicks on the IconsBarComboBox.
		/// </summary> 
		/// <returns>Returns the control created to be displayed in the <c>ToolStripDropDown</c>.</returns>
		protected override Control CreateDropDownControl()
		{
			return iconsBar; 
		}
		
		/// <summary>
		/// Draws this <see cref="ZalsaNia.Kernel.WX.Controls.IconsComboBox"/>.
		/// </summary>
		/// <param name="inGraphics"></param>
		/// <param name="inOnlyDropDownButton"></param>
		protected override void DrawComboBox(Graphics inGraphics, bool inOnlyDropDownButton)
		{
			Rectangle selectedItemRectangle = new Rectangle(new Point(0, 0), iconsBar.GetItemSize());
			// 11 pixels past the item leave room for the arrow: it is centred 4 pixels right of
			// the item and spans 4 pixels either side, ending at 8. Recalculate uses the same 11,
			// and the two must stay equal.
			Rectangle comboBoxRectangle = new Rectangle(selectedItemRectangle.Left, selectedItemRectangle.Top,
				selectedItemRectangle.Width + 11, selectedItemRectangle.Height);
			
			switch (ComboBoxState)
			{
				case ComboBoxState.Hot:
					Renderer.DrawActiveItemBackground(inGraphics, comboBoxRectangle, ItemState.Hot);
					break;
					
				case ComboBoxState.Pressed:
					Renderer.DrawActiveItemBackground(inGraphics, comboBoxRectangle, ItemState.Pressed);
					break;
			}
			
			IconsBarItem selectedItem = SelectedItem;
			
			// With no selection (SelectedIndex -1) only the background and arrow are drawn.
			if(selectedItem != null)
				selectedItem.Draw(inGraphics, selectedItemRectangle,
				                  this.Enabled ? ItemState.Selected : ItemState.Disabled);
			
			int x = selectedItemRectangle.Right + 4;
			int y = this.Height / 2;
			using(SolidBrush arrowBrush = new SolidBrush(this.Enabled ? Color.FromArgb(40, 40, 40) : Color.FromArgb(140, 140, 140)))
			{
				// The triangle points down; the extra line redraws its top edge so it is crisp.
				inGraphics.FillPolygon(arrowBrush, new Point[]{new Point(x, y + 2), new Point(x - 4, y - 3), new Point(x + 4, y - 3), new Point(x, y + 2)});
				
				using(Pen arrowPen = new Pen(arrowBrush))
					inGraphics.DrawLine(arrowPen, new Point(x - 4, y - 3), new Point(x + 4, y - 3));
			}
		}
		
		/// <summary>
		/// Actually does nothing.
		/// </summary>
		/// <param name="factor"></param>
		/// <param name="specified"></param>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
		}
		
		/// <summary>
		/// Raises the <see cref="IconsComboBox.SelectedIndexChanged"/> event and the
		/// <c>ValueChanged</c> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if(this.SelectedIndexChanged != null)
				this.SelectedIndexChanged(this, e);
			// ValueChanged follows SelectedIndexChanged because Value is the selected index.
			OnValueChanged(e);
		}
		
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.FontChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// OnFontChanged can run from the base constructor before iconsBar exists, hence the
			// null check.
			if (iconsBar != null)
			{
				iconsBar.Font = Font;
			}
			// Recalculate reads iconsBar without a null check, so this relies on it existing
			// whenever the font changes after construction.
			Recalculate();
		}

		#endregion
		
		#region Event Handlers
		
		private void iconsBar_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnSelectedIndexChanged(e);
		}
		
		private void iconsBar_Click(object sender, EventArgs e)
		{
			CloseDropDown();
		}

		private void iconsBar_Recalculated(object sender, EventArgs e)
		{
			Recalculate();
		}

		private void Recalculate()
		{
			Size itemSize = iconsBar.GetItemSize();
			this.Size = new Size(itemSize.Width + 11, itemSize.Height);
		}
		#endregion
	}
}
