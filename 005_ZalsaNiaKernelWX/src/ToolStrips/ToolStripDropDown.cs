/*
 * A drop-down that uses the toolbar image size, asks ApplicationUpdater to update its items each
 * time it becomes visible outside the designer, and stores the MenuItem assigned through
 * IToolStripItem.
 */
using ZalsaNia.Kernel.WX.Menus;
using System;
using System.ComponentModel;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[ToolboxItem(false)]
	internal sealed partial class ToolStripDropDown : System.Windows.Forms.ToolStripDropDown, IToolStripItem
	{
		public ToolStripDropDown()
		{
			ImageScalingSize = ToolStrip.DefaultImageSize;
		}

		protected override void OnVisibleChanged( EventArgs e )
		{
			if ( ! DesignMode && Visible )
			{
				// Ensure that the insertion index of this menu has been set correctly
				ApplicationUpdater.UpdateToolStrip( this );
			}

			base.OnVisibleChanged( e );
		}

		MenuItem IToolStripItem.MenuItem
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
		private MenuItem menuItem;
	}
}
