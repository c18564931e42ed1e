/*
 * A context menu that takes the application's dialog colours, current renderer and menu image
 * size, and builds its items from MenuItemList entries, commands, command types or plain text.
 * Every Show overload converts its arguments to a screen point and ends in Show(Point), which lets
 * ApplicationUpdater prepare the strip before it opens and prune separators and sections
 * afterwards. When it opens it is moved to fit the current screen, keys go to the application
 * window first, and disposing it disposes all of its items.
 */
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MenuItem = ZalsaNia.Kernel.WX.Menus.MenuItem;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[ToolboxItem(false)]
	public class ContextMenuStrip : System.Windows.Forms.ContextMenuStrip
	{
		#region Constructors
		public ContextMenuStrip()
		{
			Initialize();
		}

		public ContextMenuStrip( IContainer inContainer )
		: base( inContainer )
		{
			Initialize();
		}

		/// <summary>
		/// Shared by both constructors, so the colours, renderer and image size are the same
		/// whichever container overload is used.
		/// </summary>
		private void Initialize()
		{
			BackColor = Colors.DialogBackColor;
			ForeColor = Colors.DialogTextColor;
			Renderer = ToolStripRenderer.CurrentRenderer;
			ImageScalingSize = MenuStrip.DefaultImageSize;
		}
		#endregion

		#region Methods
		public void AppendMenuItems( MenuItemList inMenuItems )
		{
			InsertMenuItems( Items.Count, inMenuItems );
		}

		/// <summary>
		/// Inserts the specified menu items to menu strip.
		/// </summary>
		/// <param name="inIndex">The menu insert index.</param>
		/// <param name="inMenuItems">The menu items.</param>
		public void InsertMenuItems( int inIndex, MenuItemList inMenuItems )
		{
			// Items are inserted at consecutive positions starting at inIndex, so they keep the
			// list's order, and an entry whose CreateItemForMenuStrip returns null is skipped
			// without using up an index; inserting three entries at 2 where the second yields null
			// places the other two at 2 and 3.
			var index = inIndex;
			foreach ( MenuItem item in inMenuItems )
			{
				var itemInMenu = item.CreateItemForMenuStrip( MenuStrip.DefaultImageSize );
				if ( itemInMenu != null )
				{
					Items.Insert( index++, itemInMenu );
				}
			}
		}

		public virtual void Clear()
		{
			// Disposing a ToolStripItem removes it from its owner's Items, so disposing index 0
			// again and again empties the menu; the items are destroyed, not just detached.
			while ( Items.Count > 0 )
			{
				Items[0].Dispose();
			}
		}

		protected override void OnOpened( EventArgs e )
		{
			// Runs before base.OnOpened, so Opened handlers see the corrected position.
			ToolStripDropDownMenu.RelocateInCurrentScreen( this );

			base.OnOpened( e );
		}

		public void Show( Point inScreenLocation )
		{
			// Ensure that the insertion index of this menu has been set correctly
			ApplicationUpdater.UpdateToolStrip( this );

			base.Show( inScreenLocation );

			// Pruning runs only after the menu has been shown, so it acts on the items as
			// UpdateToolStrip left them.
			ApplicationUpdater.RemoveUselessSeparators( this );
			ApplicationUpdater.RemoveUselessSections( this );
		}

		public void Show( int inX, int inY )
		{
			Show( new Point( inX, inY ) );
		}

		public void Show( Control inControl, Point inLocation )
		{
			// inLocation is relative to inControl's client area and is converted to screen
			// coordinates before it reaches Show(Point).
			inLocation = inControl.PointToScreen( inLocation );
			Show( inLocation );
		}

		public void Show( Control inControl, int inX, int inY )
		{
			var screenLocation = inControl.PointToScreen( new Point( inX, inY ) );
			Show( screenLocation );
		}

		public ToolStripMenuItem Add( string inText )
		{
			// A text of "-" or "--" adds a separator and returns null, so callers must check the
			// result before using it.
			if ( inText == "-" || inText == "--" )
			{
				Items.Add( new ToolStripSeparator() );
				return null;
			}
			else
			{
				var menuItem = new ToolStripMenuItem( inText );
				Items.Add( menuItem );
				return menuItem;
			}
		}

		public ToolStripMenuItem Add( MenuCommand inCommand )
		{
			var menuItem = new ToolStripMenuItem( inCommand );
			Items.Add( menuItem );
			return menuItem;
		}

		public ToolStripMenuItem Add( Type inCommandType )
		{
			var menuItem = new ToolStripMenuItem( inCommandType );
			Items.Add( menuItem );
			return menuItem;
		}

		public ToolStripMenuItem Add( ToolStripMenuItem inMenuItem )
		{
			if ( inMenuItem == null )
			{
				return null;
			}

			Items.Add( inMenuItem );
			return inMenuItem;
		}

		public ToolStripMenuItem Insert( int inIndex, MenuCommand inCommand )
		{
			var menuItem = new ToolStripMenuItem( inCommand );
			Items.Insert( inIndex, menuItem );
			return menuItem;
		}

		public ToolStripMenuItem AddMenuItem( string inText )
		{
			return AddMenuItem( inText, null, null );
		}

		public ToolStripMenuItem AddMenuItem( string inText, Image inImage )
		{
			return AddMenuItem( inText, inImage, null );
		}

		public ToolStripMenuItem AddMenuItem( string inText, Image inImage, object inTag )
		{
			// The cast to the handler type selects the four-argument overload instead of calling
			// this one again.
			var item = AddMenuItem( inText, inImage, (ToolStripMenuItem.MenuItemClicked)null );
			item.Tag = inTag;
			return item;
		}

		public ToolStripMenuItem AddMenuItem( string inText, Image inImage
		                                      , ToolStripMenuItem.MenuItemClicked inOnClickHandler )
		{
			if ( inText == "-" || inText == "--" )
			{
				Items.Add( new ToolStripSeparator() );
				return null;
			}

			ToolStripMenuItem menuItem;
			if ( inOnClickHandler != null )
			{
				menuItem = new ToolStripMenuItem( inText, inImage, inOnClickHandler );
			}
			else
			{
				menuItem = new ToolStripMenuItem( inText, inImage );
			}

			Items.Add( menuItem );
			return menuItem;
		}
		#endregion

		#region Events
		protected override bool ProcessCmdKey( ref Message msg, Keys keyData )
		{
			// The application window gets the first chance at the key; when it handles it, true is
			// returned and the base menu never sees it.
			if ( ApplicationWindow.ProcessKey( ref msg, false, false ) )
			{
				return true;
			}

			return base.ProcessCmdKey( ref msg, keyData );
		}

		protected override void Dispose( bool inDisposing )
		{
			if ( inDisposing )
			{
				// Items are disposed before the base strip is disposed.
				Clear();

				if ( ZalsaNia.Kernel.SX.GC.IsCheckingOn )
				{
					ZalsaNia.Kernel.SX.GC.CheckIfObjectIsCollected( this );
				}
			}
			base.Dispose( inDisposing );
		}
		#endregion

		protected override void OnVisibleChanged( EventArgs e )
		{
			base.OnVisibleChanged( e );
		}
	}
}
