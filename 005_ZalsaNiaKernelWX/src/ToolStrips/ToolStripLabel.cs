/*
 * Text label for kernel tool strips that starts with the dialog back and text colours and the
 * kernel's image transparent colour. It takes part in the updatable tool strip item protocol
 * without doing anything: Update has no state to refresh, and GetRegion returns null, so the label
 * adds nothing to its owner's outline.
 */
#pragma warning disable 1591

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[System.ComponentModel.ToolboxItemAttribute(false)]
	public  class ToolStripLabel : System.Windows.Forms.ToolStripLabel, ZalsaNia.Kernel.WX.ToolStrips.IUpdatableToolStripItem, ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem
	{
		public  ToolStripLabel() : base()
		{
			this.ImageTransparentColor = ZalsaNia.Kernel.SX.Drawing.Color.ImageTransparentColor;
			base.BackColor = ZalsaNia.Kernel.WX.Drawing.Colors.DialogBackColor;
			base.ForeColor = ZalsaNia.Kernel.WX.Drawing.Colors.DialogTextColor;
		}
		
		public  ToolStripLabel(System.String inText) : this()
		{
			this.Text = inText;
		}
		
		public virtual void Update()
		{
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
			return null;
		}
		
		private ZalsaNia.Kernel.WX.Menus.MenuItem menuItem;
	}
}
