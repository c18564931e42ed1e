/*
 * Shows a dialog button as a menu item that copies the button's text, image and enabled state when
 * the item is built. Choosing the item clicks the button, and the menu strip and tool strip forms
 * are built the same way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.ToolStrips;

using ToolStripMenuItem = ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// A context menu item standing for a button of a dialog: choosing it clicks the button.
	/// </summary>
	internal sealed class ButtonLikeMenuItem : MenuItem
	{
		private readonly System.Windows.Forms.Button button;

		public ButtonLikeMenuItem(System.Windows.Forms.Button inButton)
		{
			button = inButton;
		}

		public override string Text
		{
			// Every ampersand is removed, so "&Save" shows as "Save"; a doubled "&&" loses both of
			// its characters.
			get { return button.Text.Replace("&", string.Empty); }
		}

		protected internal override IToolStripItem CreateItemForMenuStripRaw(Size inDesiredSize)
		{
			ToolStripMenuItem lItem = new ToolStripMenuItem(Text, button.Image, Button_Click);
			lItem.Enabled = button.Enabled;
			return lItem;
		}

		protected internal override IToolStripItem CreateItemForToolStripRaw(Size inDesiredSize)
		{
			return CreateItemForMenuStripRaw(inDesiredSize);
		}

		private void Button_Click(object sender, EventArgs e)
		{
			// The button is checked again when the item is chosen, because it may have been
			// disabled or disposed after the item was built.
			if (button.Enabled && !button.IsDisposed)
				button.PerformClick();
		}
	}
}
