/*
 * Menu item that can be bound to a MenuCommand, built either from text, image and click handler or
 * from a command with its bitmap and shortcut. Update and UpdateEnableState pull shown, enabled
 * and checked state from the command, and a parent without a command hides itself when every
 * child's command is hidden. A click invokes a clone of the command flagged as a user action,
 * after validating the active document window. InsertCommands adds the items that commands create
 * for menu strips. Submenus use the kernel drop-down and are refreshed when the pointer enters.
 */
#pragma warning disable 1591

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[System.ComponentModel.ToolboxItemAttribute(false)]
	public  class ToolStripMenuItem : System.Windows.Forms.ToolStripMenuItem, ZalsaNia.Kernel.WX.ToolStrips.ICommandToolStripItem, ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem, ZalsaNia.Kernel.WX.ToolStrips.IUpdatableToolStripItem, ZalsaNia.Kernel.WX.ToolStrips.ICommandsProviderToolStripItem
	{
		public  ToolStripMenuItem() : base()
		{
			base.BackColor = ZalsaNia.Kernel.WX.Drawing.Colors.DialogBackColor;
			base.ForeColor = ZalsaNia.Kernel.WX.Drawing.Colors.DialogTextColor;
		}
		
		public  ToolStripMenuItem(System.String inText) : this()
		{
			this.Text = inText;
		}
		
		public  ToolStripMenuItem(System.String inText, System.Drawing.Image inImage) : this(inText)
		{
			this.Image = inImage;
		}
		
		public  ToolStripMenuItem(System.String inText, System.Object inTag) : this(inText)
		{
			this.Tag = inTag;
		}
		
		public  ToolStripMenuItem(System.String inText, System.EventHandler inOnClickEventHandler) : this(inText)
		{
			// A null handler is rejected here; the MenuItemClicked overload passes null on to this
			// check, so it throws too.
			if (inOnClickEventHandler == null)
			{
				throw  new System.ArgumentNullException("inOnClickEventHandler");
			}
			this.Click += inOnClickEventHandler;
		}
		
		public  ToolStripMenuItem(System.String @inText, System.Drawing.Image @inImage, System.EventHandler @inOnClickEventHandler) : this(inText, inOnClickEventHandler)
		{
			this.Image = @inImage;
		}
		
		/// <summary>
		/// The one-argument MenuItemClicked delegate is adapted to EventHandler by dropping the
		/// EventArgs.
		/// </summary>
		public  ToolStripMenuItem(System.String inText, System.Drawing.Image inImage, ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem.MenuItemClicked inOnClickHandler) : this(inText, inImage, inOnClickHandler != null ? (System.EventHandler) delegate(System.Object sender, System.EventArgs e) {inOnClickHandler.Invoke(sender);} : null)
		{
		}
		
		public  ToolStripMenuItem(ZalsaNia.Kernel.WX.Commands.MenuCommand inCommand, System.Drawing.Size inDesiredSize) : this()
		{
			command = inCommand;
			this.Text = inCommand.MenuText;
			this.Image = inCommand.GetRealBitmap(inDesiredSize);
			// With disposeImage false, the command's bitmap is not disposed with this item.
			disposeImage = false;
			// The shortcut is refreshed before RealShortcutKey is read; Keys.None means no
			// shortcut text is shown.
			inCommand.UpdateRealShortcutKey();
			if (inCommand.RealShortcutKey != System.Windows.Forms.Keys.None)
			{
				this.ShortcutKeyDisplayString = inCommand.GetRealShortcutKeyDisplayString();
			}
		}
		
		public  ToolStripMenuItem(ZalsaNia.Kernel.WX.Commands.MenuCommand inCommand) : this(inCommand, ZalsaNia.Kernel.WX.ToolStrips.MenuStrip.DefaultImageSize)
		{
		}
		
		/// <summary>
		/// Commands given by type are built through MenuCommandStore.CreateCommand.
		/// </summary>
		public  ToolStripMenuItem(System.Type inCommandType, System.Drawing.Size inDesiredSize) : this(ZalsaNia.Kernel.WX.Commands.MenuCommandStore.CreateCommand(inCommandType), inDesiredSize)
		{
		}
		
		public  ToolStripMenuItem(System.Type inCommandType) : this(ZalsaNia.Kernel.WX.Commands.MenuCommandStore.CreateCommand(inCommandType))
		{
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
		
		public  ZalsaNia.Kernel.WX.Commands.MenuCommand Command
		{
			get
			{
				return command;
			}
			set
			{
				command = value;
			}
		}
		
		/// <summary>
		/// CanSelect is false from a press of a non-left button until the next mouse up or move
		/// event whose button is not Left.
		/// </summary>
		public override System.Boolean CanSelect
		{
			get
			{
				return canSelect;
			}
		}
		
		protected override void OnClick(System.EventArgs e)
		{
			// Clicks arriving through DoEventsAndLockUI while mouse messages are disallowed throw,
			// unless the main window consumes them as a status-strip cancel.
			if (ZalsaNia.Kernel.WX.Application.IsDoingEventsAndLockUI && (ZalsaNia.Kernel.WX.Application.AllowedMessagesInDoEventsAndLockUI & ZalsaNia.Kernel.SX.AllowedMessages.MouseMessages) == 0)
			{
				if (ZalsaNia.Kernel.WX.Application.Window == null || !ZalsaNia.Kernel.WX.Application.Window.ProcessMouseOnStatusStripCancel(ZalsaNia.Kernel.WX.Application.PositionOfMessageProcessedByDoEventsAndLockUI))
				{
					ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine((new  System.Diagnostics.StackTrace().ToString()));
					throw  new System.Exception((System.String.Format((System.String)"The mouse message {0} have been processed by DoEventsAndLockUI although this type of messages is not allowed. See callstack.", (System.Object)ZalsaNia.Kernel.WX.Application.MessageProcessedByDoEventsAndLockUI)));
				}
			}
			base.OnClick(e);
			// The clicking flag blocks re-entrant invocation while the command runs.
			if (this.clicking)
			{
				return;
			}
			this.clicking = true;
			try
			{
				if (this.Command == null || !this.Command.IsEnabled)
				{
					return;
				}
				ZalsaNia.Kernel.WX.Documents.DocumentWindow activeDocumentWindow = ZalsaNia.Kernel.WX.Application.ActiveDocumentWindow;
				if (activeDocumentWindow != null)
				{
					activeDocumentWindow.Validate();
				}
				ZalsaNia.Kernel.WX.Commands.MenuCommand menuCommand = this.Command.Clone() as ZalsaNia.Kernel.WX.Commands.MenuCommand;
				// The clone is marked as coming from a user action before it is invoked.
				menuCommand.IsFromUserAction = true;
				menuCommand.DoInvoke();
			}
			catch (ZalsaNia.Kernel.SX.TerminateException ex)
			{
				this.clicking = false;
				// A TerminateException whose ReportsError is false is shown to the user, logging
				// stops and the process exits with code -1000; any other TerminateException is
				// rethrown.
				if (!ex.ReportsError)
				{
					ZalsaNia.Kernel.SX.UI.Reporting.ReportError((ex.Message));
					ZalsaNia.Kernel.SX.Diagnostics.Trace.DeactivateLog();
					System.Environment.Exit(-1000);
				}
				else
				{
					throw;
				}
			}
			finally
			{
				this.clicking = false;
			}
		}
		
		public  void UpdateEnableState(System.Boolean inRecursive)
		{
			if (this.Command != null)
			{
				this.Enabled = this.Command.IsEnabled;
			}
			if (!inRecursive)
			{
				return;
			}
			// Only kernel ToolStripMenuItem children are visited; separators and other items keep
			// their state.
			foreach (System.Windows.Forms.ToolStripItem toolStripItem in this.DropDownItems)
			{
				ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem toolStripMenuItem = toolStripItem as ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.UpdateEnableState(true);
				}
			}
		}
		
		public  void InsertCommands(System.Int32 inIndex, ZalsaNia.Kernel.SX.Collections.Generic.List<ZalsaNia.Kernel.WX.Commands.MenuCommand> inCommands)
		{
			// num advances only when an item is created, so skipped commands leave no gaps: index
			// 2 with three commands, the second yielding null, fills positions 2 and 3.
			System.Int32 num = inIndex;
			foreach (ZalsaNia.Kernel.WX.Commands.MenuCommand inCommand in inCommands)
			{
				System.Windows.Forms.ToolStripItem toolStripItem = inCommand.CreateItemForMenuStrip(ZalsaNia.Kernel.WX.ToolStrips.MenuStrip.DefaultImageSize);
				if (toolStripItem != null)
				{
					this.DropDownItems.Insert(num++, toolStripItem);
				}
			}
		}
		
		protected override System.Windows.Forms.ToolStripDropDown CreateDefaultDropDown()
		{
			// Drop-downs of this item use the kernel ToolStripDropDownMenu.
			return  new ZalsaNia.Kernel.WX.ToolStrips.ToolStripDropDownMenu();
		}
		
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button != System.Windows.Forms.MouseButtons.Left)
			{
				this.canSelect = false;
			}
			base.OnMouseDown(e);
		}
		
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button != System.Windows.Forms.MouseButtons.Left)
			{
				this.canSelect = true;
			}
			base.OnMouseUp(e);
		}
		
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button != System.Windows.Forms.MouseButtons.Left)
			{
				this.canSelect = true;
			}
			base.OnMouseMove(e);
		}
		
		protected override void OnMouseEnter(System.EventArgs e)
		{
			// When the pointer enters an item with a submenu, the drop-down's image size is reset
			// to the menu default and its items are updated through ApplicationUpdater before the
			// base handling runs.
			if (!this.DesignMode && this.HasDropDownItems)
			{
				this.DropDown.ImageScalingSize = ZalsaNia.Kernel.WX.ToolStrips.MenuStrip.DefaultImageSize;
				ZalsaNia.Kernel.WX.ApplicationUpdater.UpdateToolStrip(this.DropDown);
			}
			base.OnMouseEnter(e);
		}
		
		protected override void OnFontChanged(System.EventArgs e)
		{
			// A drop-down without an owner item is attached to this item before the base font
			// change handling runs.
			if (this.DropDown != null && this.DropDown.OwnerItem == null)
			{
				this.DropDown.OwnerItem = this;
			}
			try
			{
				base.OnFontChanged(e);
			}
			catch (System.NullReferenceException)
			{
			}
			
		}
		
		protected override void Dispose(System.Boolean disposing)
		{
			// The image is disposed only when disposeImage is set; the command constructor clears
			// it because the bitmap comes from the command.
			if (disposing && this.disposeImage && this.Image != null)
			{
				this.Image.Dispose();
			}
			base.Dispose(disposing);
		}
		
		public virtual void Update()
		{
			// A bound command drives visibility, enabled and checked state directly.
			if (this.Command != null)
			{
				this.Visible = this.Command.IsShown;
				this.Enabled = this.Command.IsEnabled;
				this.Checked = this.Command.IsChecked;
				return;
			}
			// Without a command, a parent stays visible if any child is not command-bound, has no
			// command, or has a shown command. Two children whose commands are both hidden make it
			// invisible, and with no children Visible is left unchanged.
			if (this.DropDownItems.Count > 0)
			{
				System.Boolean flag = false;
				foreach (System.Windows.Forms.ToolStripItem toolStripItem in this.DropDownItems)
				{
					ZalsaNia.Kernel.WX.ToolStrips.ICommandToolStripItem commandToolStripItem = toolStripItem as ZalsaNia.Kernel.WX.ToolStrips.ICommandToolStripItem;
					if (commandToolStripItem == null || commandToolStripItem.Command == null || commandToolStripItem.Command.IsShown)
					{
						flag = true;
						break;
					}
				}
				this.Visible = flag;
			}
		}
		
		public  ZalsaNia.Kernel.WX.Menus.CommandsProviderMenuItem CommandsProviderMenuItem
		{
			get
			{
				return commandsProviderMenuItem;
			}
			set
			{
				commandsProviderMenuItem = value;
			}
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
		
		public delegate void MenuItemClicked(System.Object inSender);
		
		private ZalsaNia.Kernel.WX.Commands.MenuCommand command;
		
		private System.Boolean disposeImage;
		
		private ZalsaNia.Kernel.WX.Menus.CommandsProviderMenuItem commandsProviderMenuItem;
		
		private System.Boolean clicking;
		
		private ZalsaNia.Kernel.WX.Menus.MenuItem menuItem;
		
		private System.Boolean canSelect = true;
	}
}
