/*
 * A drop-down menu with the menu image size that sends keys to the application window first and is
 * moved to fit the screen when it opens. Its static helpers serve other menus too:
 * RelocateInCurrentScreen is also called by the context menu, and ProcessCtrlF1 opens help or
 * shows the command name for the item under the cursor.
 */
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.SX;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MenuItem = ZalsaNia.Kernel.WX.Menus.MenuItem;
using Math = System.Math;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[ToolboxItem(false)]
	public sealed partial class ToolStripDropDownMenu : System.Windows.Forms.ToolStripDropDownMenu, IToolStripItem
	{
		#region Global
		internal static void RelocateInCurrentScreen( System.Windows.Forms.ToolStripDropDownMenu inDropDownMenu )
		{
			if ( Application.Window == null )
			{
				return;
			}

			Rectangle screen = Screen.GetWorkingArea( Application.Window );

			// Correct the menu location, if it's out of the screen.
			if ( SystemInformation.VirtualScreen.Width > screen.Width )
			{
				if ( inDropDownMenu.Left <= screen.Right )
				{
					// Move the menu on the left when its too far on the right.
					inDropDownMenu.Left = Math.Min( inDropDownMenu.Left, screen.Right - inDropDownMenu.Width );
				}

				foreach ( ToolStripItem item in inDropDownMenu.Items )
				{
					var dropDownItem = item as ToolStripDropDownItem;
					if ( dropDownItem != null && dropDownItem.HasDropDownItems )
					{
						// A submenu that would pass the right edge when placed beside the menu
						// opens to the left instead.
						if ( inDropDownMenu.Left + inDropDownMenu.Width + dropDownItem.DropDown.Width
						     > screen.Right
						)
						{
							dropDownItem.DropDownDirection = ToolStripDropDownDirection.Left;
						}
					}
				}
			}
		}

		internal static bool ProcessCtrlF1( System.Windows.Forms.ToolStripDropDownMenu inDropDownMenu )
		{
			var menuItem = inDropDownMenu.GetItemAt( inDropDownMenu.PointToClient( Cursor.Position ) ) as ICommandToolStripItem;
			if ( menuItem != null && menuItem.Command != null )
			{
				// With Ctrl held, non-advanced users get false, so the key is left unhandled;
				// without Ctrl, help opens for the command's KeyForHelp.
				if ( ( Control.ModifierKeys & Keys.Control ) != 0 )
				{
					// Display command info box in advanced mode only
					if ( ! ZalsaNia.Kernel.SX.UserLevel.IsAdvanced )
						return false;

					// Ctrl+F1 : shows full name
					ZalsaNia.Kernel.SX.UI.Reporting.ReportInformation(menuItem.Command.GetType().FullName, "Command Full Name" );
				}
				else
				{
					Commands.HelpCommand helpCommand = new Commands.HelpCommand( menuItem.Command.KeyForHelp );
					helpCommand.DoInvoke();
				}

				return true;
			}

			return false;
		}
		#endregion

		#region Constructors
		public ToolStripDropDownMenu()
		{
			ImageScalingSize = MenuStrip.DefaultImageSize;
		}
		#endregion

		#region Methods
		protected override bool ProcessCmdKey( ref Message msg, Keys keyData )
		{
			if ( ApplicationWindow.ProcessKey( ref msg, false, false ) )
			{
				return true;
			}

			return base.ProcessCmdKey( ref msg, keyData );
		}

		protected override void OnOpened( EventArgs e )
		{
			RelocateInCurrentScreen( this );
			base.OnOpened( e );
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
