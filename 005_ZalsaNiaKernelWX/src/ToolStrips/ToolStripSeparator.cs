/*
 * Separator for kernel tool strips that uses the dialog background and a theme separator colour.
 * On a kernel ToolStrip its preferred size is derived from ToolStrip.DefaultImageSize according to
 * orientation and style. GetRegion contributes a one-pixel-wide vertical line to the owner's
 * outline. FillsRemainingSpace and SeparatorStyle are only stored here, and the internal
 * constructor sets both.
 */
#pragma warning disable 1591

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[System.ComponentModel.ToolboxItemAttribute(false)]
	public sealed class ToolStripSeparator : System.Windows.Forms.ToolStripSeparator, ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem
	{
		public  ToolStripSeparator() : base()
		{
			base.BackColor = ZalsaNia.Kernel.WX.Drawing.Colors.DialogBackColor;
			// The fore colour is the theme's global_separator colour, with the colour constructed
			// here as the fallback.
			base.ForeColor = ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_separator", new ZalsaNia.Kernel.SX.Drawing.Color((System.Byte)0, (System.Byte)0, (System.Byte)0));
		}
		
		internal  ToolStripSeparator(System.Boolean inFillsReminingSpace, ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparatorStyle inSeparatorStyle) : this()
		{
			this.fillsRemainingSpace = inFillsReminingSpace;
			this.separatorStyle = inSeparatorStyle;
		}
		
		[System.ComponentModel.BrowsableAttribute(false)]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override System.Drawing.Color BackColor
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
		
		[System.ComponentModel.BrowsableAttribute(false)]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override System.Drawing.Color ForeColor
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
		
		internal System.Boolean FillsRemainingSpace
		{
			get
			{
				return fillsRemainingSpace;
			}
			set
			{
				fillsRemainingSpace = value;
			}
		}
		
		public ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparatorStyle SeparatorStyle
		{
			get
			{
				return separatorStyle;
			}
			set
			{
				separatorStyle = value;
			}
		}
		
		public override System.Drawing.Size GetPreferredSize(System.Drawing.Size inConstrainingSize)
		{
			if (this.Owner is ZalsaNia.Kernel.WX.ToolStrips.ToolStrip)
			{
				if (this.Owner.Orientation == System.Windows.Forms.Orientation.Horizontal)
				{
					// Horizontal DoubleGradient strips get the full image size, other horizontal
					// strips half its width and vertical strips half its height; with a 16x16
					// default that is 16x16, 8x16 or 16x8.
					if (((ZalsaNia.Kernel.WX.ToolStrips.ToolStrip)this.Owner).Style == ZalsaNia.Kernel.WX.ToolStrips.ToolStripStyle.DoubleGradient)
					{
						return  new System.Drawing.Size(ZalsaNia.Kernel.WX.ToolStrips.ToolStrip.DefaultImageSize.Width, ZalsaNia.Kernel.WX.ToolStrips.ToolStrip.DefaultImageSize.Height);
					}
					return  new System.Drawing.Size(ZalsaNia.Kernel.WX.ToolStrips.ToolStrip.DefaultImageSize.Width / 2, ZalsaNia.Kernel.WX.ToolStrips.ToolStrip.DefaultImageSize.Height);
				}
				else
				{
					return  new System.Drawing.Size(ZalsaNia.Kernel.WX.ToolStrips.ToolStrip.DefaultImageSize.Width, ZalsaNia.Kernel.WX.ToolStrips.ToolStrip.DefaultImageSize.Height / 2);
				}
			}
			// Owners other than the kernel ToolStrip use the base size.
			return base.GetPreferredSize(inConstrainingSize);
		}
		
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);
		}
		
		ZalsaNia.Kernel.WX.Menus.MenuItem ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem.MenuItem
		{
			get
			{
				return menuItem;
			}
			set
			{
				menuItem = value;
			}
		}
		
		public  System.Drawing.Region GetRegion(System.Byte inMimimumTransparency)
		{
			System.Drawing.Region region = new System.Drawing.Region(new System.Drawing.Rectangle(3, 1, 1, this.Bounds.Height - 6));
			region.Translate(this.Bounds.Left + this.ContentRectangle.Left, this.Bounds.Top + this.ContentRectangle.Top);
			return region;
		}
		
		private System.Boolean fillsRemainingSpace;
		
		private ZalsaNia.Kernel.WX.Menus.MenuItem menuItem;
		
		private ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparatorStyle separatorStyle = ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparatorStyle.Simple;
	}
}
