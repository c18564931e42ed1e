/*
 * A status bar label in the dialog colours that stores the MenuItem assigned through
 * IToolStripItem.
 */
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Menus;
using System.ComponentModel;


namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[ToolboxItem(false)]
	internal sealed partial class ToolStripStatusLabel : System.Windows.Forms.ToolStripStatusLabel, IToolStripItem
	{
		#region Constructors
		public ToolStripStatusLabel()
		{
			BackColor = Colors.DialogBackColor;
			ForeColor = Colors.DialogTextColor;
		}
		#endregion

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
