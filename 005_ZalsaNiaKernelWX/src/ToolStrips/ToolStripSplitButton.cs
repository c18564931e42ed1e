using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.MX;
using MenuItem = ZalsaNia.Kernel.WX.Menus.MenuItem;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	/// <summary>
	/// Split button of a tool strip, optionally bound to a command.
	/// </summary>
	[ToolboxItem(false)]
	public class ToolStripSplitButton : System.Windows.Forms.ToolStripSplitButton, ICommandToolStripItem, IToolStripItem, IUpdatableToolStripItem, IBitmapToolStripItem
	{
		///<summary>
		/// The command of the button.
		///</summary>
		private MenuCommand command;
		
		///<summary>
		/// Button has a dropdown menu with a current item.
		///</summary>
		private bool hasCurrentDropDownItem;
		
		/// <summary>
		/// Indicates whether the command of a button is checked or not.
		/// </summary>
		private bool buttonChecked;
		
		/// <summary>
		/// Indicates whether the command is active or not.
		/// </summary>
		private bool active;

		/// <summary>
		/// Indicates whether the command is suspended or not.
		/// </summary>
		private bool suspended;

		/// <summary>
		/// The enabled image is stored for subsequent restore.
		/// </summary>
		private Image enabledImage;

		/// <summary>
		/// The disabled image is preserved for subsequent restore.
		/// </summary>
		private Image disabledImage;

		/// <summary>
		/// Is the button currently being clicked?
		/// </summary>
		private bool clicking;
		
		/// <summary>
		/// Indicates whether the dropdown should be shown when the left button is clicked.
		/// </summary>
		private bool showDropDownOnLeftButtonClick;

		#region IToolStripItem Members

		/// <summary>
		/// The menu item.
		/// </summary>
		private MenuItem menuItem;

		#endregion

		/// <summary>
		/// Indicates whether the button is enabled or not.
		/// </summary>
		private bool buttonEnabled = true;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ToolStripSplitButton()
		{
			// Runs in every constructor that chains to this one; the bool constructor does not
			// chain here, so it keeps the default colours.
			ImageTransparentColor = ZalsaNia.Kernel.SX.Drawing.Color.ImageTransparentColor;
			BackColor = Colors.DialogBackColor;
			ForeColor = Colors.DialogTextColor;

			// The drop-down's regions are refreshed each time it opens.
			DropDownOpening += ToolStripSplitButton_DropDownOpening;
		}
		
		/// <summary>
		/// Constructor. Initialized with a given bitmap and tooltip text.
		/// </summary>
		/// <param name="inBitmap">The bitmap to be used on the button.</param>
		/// <param name="inToolTipText">The tooltip text to be displayed when mouse over the button.</param>
		public ToolStripSplitButton(Bitmap inBitmap, string inToolTipText)
			: this()
		{
			if (inBitmap != null)
			{
				// A bitmap of another size is scaled to the default tool strip size; a matching
				// one is used as given, without a copy.
				if (inBitmap.Size != ToolStrip.DefaultImageSize)
				{
					Image = new Bitmap(inBitmap, ToolStrip.DefaultImageSize);
				}
				else
				{
					Image = inBitmap;
				}
			}

			if (!String.IsNullOrEmpty(inToolTipText))
			{
				ToolTipText = inToolTipText;
				// Turned off so that the explicit tooltip is not replaced by one generated from
				// the item text.
				AutoToolTip = false;
			}
		}
		
		/// <summary>
		/// Constructor. Initialized with a given command.
		/// </summary>
		/// <param name="inCommand">The command.</param>
		public ToolStripSplitButton(MenuCommand inCommand)
			: this(inCommand.GetRealBitmap(ToolStrip.DefaultImageSize), inCommand.ToolTipText)
		{
			// Set after the chained constructors, so the image and tooltip come from the command
			// while it is not yet stored.
			command = inCommand;
		}		
		
		/// <summary>
		/// Constructor. Creates a <see cref="ZalsaNia.Kernel.WX.Commands.MenuCommand"/> instance from the provided Type.
		/// </summary>
		public ToolStripSplitButton(Type inCommandType)
			: this(MenuCommandStore.CreateCommand(inCommandType))
		{
		}

		/// <summary>
		/// Constructor. Creates a <see cref="ZalsaNia.Kernel.WX.Commands.MenuCommand"/> instance from the type string.
		/// </summary>
		public ToolStripSplitButton(string inCommandTypeString)
			: this(MenuCommandStore.CreateCommand(inCommandTypeString))
		{
		}

		/// <summary>
		/// Constructor for a button with a current dropdown item.
		/// </summary>
		public ToolStripSplitButton(bool inHasCurrentDropDownItem)
		{
			// Does not chain to the default constructor; the button, image and tooltip are taken
			// from the first drop-down item once it is added.
			hasCurrentDropDownItem = inHasCurrentDropDownItem;
			DropDown.ItemAdded += DropDown_FirstItemAdded;
			DropDownOpening += ToolStripSplitButton_DropDownOpening;
		}
		
		/// <summary>
		/// Gets the command.
		/// </summary>
		public MenuCommand Command
		{
			get { return command; }
			set { command = value; }
		}
		
		/// <summary>
		/// Corresponds to the availability of the command.
		/// </summary>
		public bool ButtonEnabled
		{
			get { return buttonEnabled; }
			set
			{
				// Returns early so that repeated updates do not swap the image or repaint.
				if (buttonEnabled == value) {return;}
			
				buttonEnabled = value;
				
				if (buttonEnabled)
				{
					// Both images are set only by UpdateButton; before any item has been taken
					// over, this can set Image to null.
					Image = enabledImage;
				}
				else
				{
					Image = disabledImage;
				}

				Invalidate();
			}
		}
		
		/// <summary>
		/// The check state of the button.
		/// </summary>
		public bool ButtonChecked
		{
			get { return buttonChecked; }
			set
			{
				if (buttonChecked == value) {return;}
			
				buttonChecked = value;
				
				Invalidate();

				// A checked button paints its whole bounds, so an owner that clips to a region has
				// to rebuild it.
				if (Owner is RegionedToolStrip)
				{
					RegionedToolStrip parent = (RegionedToolStrip)Owner;

					parent.IsRegionUpToDate = false;
					parent.UpdateRegion();
				}
			}
		}

		/// <summary>
		/// The state of the button (active or not).
		/// </summary>
		public bool IsActive
		{
			get { return active; }
			set
			{
				if (active == value) {return;}
			
				active = value;
				
				Invalidate();
			}
		}

		/// <summary>
		/// Indicates whether the command of a button is suspended or not.
		/// </summary>
		public bool IsSuspended
		{
			get { return suspended; }
			set
			{
				// Returns early so that the handler is never added to the shared blink timer
				// twice, or removed when it was never added.
				if (suspended == value) {return;}
				suspended = value;
				
				if (suspended)
				{
					// The shared timer keeps a reference to this button until IsSuspended is set
					// back to false.
					ApplicationUpdater.BlinkTimer.Tick += BlinkTimer_Tick;
				}
				else
				{
					ApplicationUpdater.BlinkTimer.Tick -= BlinkTimer_Tick;
				}
			}
		}
		
		/// <summary>
		/// Button has a dropdown menu with a current item.
		/// </summary>
		public bool HasCurrentDropDownItem
		{
			get { return hasCurrentDropDownItem; }
			set
			{
				hasCurrentDropDownItem = value;
				
				// Takes over the first item, not the one clicked last.
				if (HasDropDownItems)
				{
					UpdateButton(DropDownItems[0]);
				}
			}
		}
		
		/// <seealso cref="ToolStripDropDownItem.DropDownLocation"/>
		protected override Point DropDownLocation
		{
			get
			{
				Point location = base.DropDownLocation;
				
				// We need to fix a bug : The menu sometimes is shown outside the working area.
				if (SystemInformation.VirtualScreen.Width > SystemInformation.WorkingArea.Width)
				{
					// The problem only happens when there are 2 screens
					
					// We need to adjust location of the drop-down
					if (location.X >= SystemInformation.WorkingArea.Right - DropDown.Width)
					{
						// Only if the drop-down cannot fit horizontally in the 
						// working area
						
						if (location.X <= SystemInformation.WorkingArea.Right && 
							Owner != null)
						{
							// Only if the drop-down trespass the working area
							
							Point location2 = Owner.PointToScreen(Bounds.Location);
							
							// Move the drop-down horizontally to fit it in the 
							// working area
							location.X = Math.Min(location.X, location2.X - DropDown.Width);
						}
					}
				}
				
				return location;
			}
		}

		/// <summary>
		/// Indicates whether the dropdown should be shown when the left button is clicked.
		/// </summary>
		public bool ShowDropDownOnLeftButtonClick
		{
			get { return showDropDownOnLeftButtonClick; }
			set { showDropDownOnLeftButtonClick = value; }
		}
		
		/// <seealso cref="ToolStripDropDownItem.Dispose(bool)"/>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		
		/// <see cref="ToolStrip.CreateDefaultDropDown()"/>
		protected override System.Windows.Forms.ToolStripDropDown CreateDefaultDropDown()
		{
			return new ToolStripDropDownMenu();
		}
		
		/// <summary>
		/// Update the button with the provided item.
		/// </summary>
		/// <param name="inItem"></param>
		internal void UpdateButton(ToolStripItem inItem)
		{
			if (!HasCurrentDropDownItem)
			{
				// Only buttons that track a current drop-down item may take over an item.
				throw new NotSupportedException();
			}
			
			if (inItem is ICommandToolStripItem)
			{
				ICommandToolStripItem commandToolStripItem = (ICommandToolStripItem)inItem;
				
				// Overwritten even when the item's command is null, so clicking the button then
				// runs nothing.
				command = commandToolStripItem.Command;
				
				if (commandToolStripItem.Command != null)
				{
					ToolTipText = commandToolStripItem.Command.ToolTipText;
					Image = command.GetRealBitmap(ToolStrip.DefaultImageSize);
				}
			}
			else
			{
				ToolTipText = inItem.ToolTipText;
				Image = inItem.Image;
			}

			enabledImage = Image;
			// The disabled image is derived once here, so later ButtonEnabled changes only swap
			// cached images.
			disabledImage = (Image != null ? ToolStripRenderer.CreateDisabledImage(Image) : null);
			
			if (Owner is RegionedToolStrip)
			{
				RegionedToolStrip parent = (RegionedToolStrip)Owner;

				parent.IsRegionUpToDate = false;
				parent.UpdateRegion();
			}
		}
		
		/// <summary>
		/// Set bitmap, ... when the first item is added to the Dropdown.
		/// </summary>
		private void DropDown_FirstItemAdded(object sender, ToolStripItemEventArgs e)
		{
			// Detached on the first add, so later items never replace the current one
			// automatically.
			DropDown.ItemAdded -= DropDown_FirstItemAdded;
			if (hasCurrentDropDownItem)
			{
				UpdateButton(e.Item);
			}
		}
		
		/// <summary>
		/// Invoke the command of the button when the user clicks on the button.
		/// </summary>
		/// <seealso cref="ToolStripSplitButton.OnButtonClick"/>
		/// <param name="e">The <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnButtonClick(EventArgs e)
		{
			base.OnButtonClick(e);

			// Guards against re-entry while the command is running, for example when it pumps
			// messages.
			if (clicking) {return;}
			clicking = true;
			try
			{
				// Only if there is an enabled command, and it was not a click
				// used to open the drop-down
				if (Command != null && Command.IsEnabled && !showDropDownOnLeftButtonClick)
				{
					// A clone is invoked so that the command held by the button is not changed by
					// the run.
					MenuCommand command2 = Command.Clone() as MenuCommand;
					command2.DoInvoke();
				}
			}
			finally
			{
				clicking = false;
			}
		}
		
		/// <see cref="Control.OnMouseUp"/>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			
			// A right click always opens the drop-down; a left click does so only when
			// ShowDropDownOnLeftButtonClick is set.
			if (e.Button == MouseButtons.Right || (e.Button == MouseButtons.Left && showDropDownOnLeftButtonClick))
			{
				ShowDropDown();
			}
		}
		
		/// <summary>
		/// Update the icon of the command when the selected item changes.
		/// </summary>
		/// <seealso cref="ToolStripSplitButton.OnDropDownItemClicked"/>
		/// <param name="e">The <see cref="System.Windows.Forms.ToolStripItemClickedEventArgs"/> that contains the event data.</param>
		protected override void OnDropDownItemClicked(System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			base.OnDropDownItemClicked(e);

			if (hasCurrentDropDownItem)
			{
				UpdateButton(e.ClickedItem);
			}
		}

		/// <seealso cref="ToolStripDropDownItem.OnMouseEnter(EventArgs)"/>
		protected override void OnMouseEnter(EventArgs e)
		{
			// We work around a .Net bug (known as the VerticalBorder bug) that consists in a
			// bad visibility of the region of the def-menu item that is above the drop-down-menu when
			// this one is open
			if (!DesignMode && (HasDropDownItems))
			{
				ApplicationUpdater.UpdateToolStrip(DropDown);
			}

			base.OnMouseEnter(e);
		}

		/// <seealso cref="ToolStripDropDownItem.OnDropDownOpening"/>
		private void ToolStripSplitButton_DropDownOpening(object sender, EventArgs e)
		{
			// We work around a .Net bug (known as the VerticalBorder bug) that consists in a
			// bad visibility of the region of the def-menu item that is above the drop-down-menu when
			// this one is open
			if (!DesignMode && (HasDropDownItems))
			{
				ApplicationUpdater.UpdateToolStrip(DropDown);
			}
		}
		
		/// <see cref="Control.OnPaint"/>
		/// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Define Button bounds
			Rectangle buttonBounds;

			// The highlight is at least square, using the item height, when the button part is
			// narrower and shorter than the item.
			if (ButtonBounds.Width >= Height || ButtonBounds.Height >= Height)
			{
				buttonBounds = new Rectangle(ButtonBounds.X, ButtonBounds.Y, ButtonBounds.Width - 1, ButtonBounds.Height - 1);
			}
			else
			{
				buttonBounds = new Rectangle(ButtonBounds.X, ButtonBounds.Y, Height - 1, Height - 1);
			}
			
			// Draw Active state
			if (IsActive || (IsSuspended && ApplicationUpdater.IsBlinkOn))
			{
				ItemState itemState = ItemState.Selected;
				
				// Adds the hot state only while the cursor is over the item.
				Point point = Parent.PointToClient(Cursor.Position);
				if (Bounds.Contains(point))
				{
					itemState |= ItemState.Hot;
				}
				
				// The highlight is drawn before the base paint so that the image and text end up
				// on top of it.
				Renderer.DrawActiveItemBackground(e.Graphics, buttonBounds, itemState);
			}
			else if (ButtonChecked)
			{
				Renderer.DrawActiveItemBackground(e.Graphics, buttonBounds, ItemState.Hot);
			}
			
			base.OnPaint(e);
		}

		/// <summary>
		/// Force a redraw of the button periodically.
		/// </summary>
		private void BlinkTimer_Tick(object sender, EventArgs e)
		{
			Invalidate();
		}
		
		/// <see cref="ToolStripItem.OnFontChanged"/>
		protected override void OnFontChanged(EventArgs e)
		{
			if (DropDown != null)
			{
				if (DropDown.OwnerItem == null)
				{
					// Recent Documents and History need this so that
					// double clicks are processed all the way up to OnButtonClick
					DropDown.OwnerItem = this;
				}
			}

			// .NET bug workaround
			// ToolStrips assume that there is always an OwnerItem, but e.g Recent
			// Documents can create one with a null OwnerItem at Form initialization
			// time, causing OnFontChanged to crash with a Null Reference Exception
			try
			{
				// Only a NullReferenceException from the base is swallowed; any other exception
				// still propagates.
				base.OnFontChanged(e);
			}
			catch (NullReferenceException) {}
		}

		/// <see cref="ICommandToolStripItem.Update()"/>
		public virtual void Update()
		{
			if (Command == null)
			{
				return;
			}
			
			if (HasCurrentDropDownItem)
			{
				ButtonEnabled = Command.IsEnabled;
				ButtonChecked = Command.IsChecked;
				IsActive = Command.IsActive;
				IsSuspended = Command.IsSuspendedInMenu;
			}
			else
			{
				// Without a current item, the whole item, arrow included, follows the command's
				// enabled state.
				Enabled = Command.IsEnabled;
				IsActive = Command.IsActive;
				IsSuspended = Command.IsSuspendedInMenu;
			}
			
			ToolTipText = Command.ToolTipText;
		}
		
		#region IToolStripItem Members

		/// <seealso cref="IToolStripItem.MenuItem"/>
		MenuItem IToolStripItem.MenuItem
		{
			get { return menuItem; }
			set { menuItem = value; }
		}

		/// <seealso cref="IRegionedToolStripItem.GetRegion(byte)"/>
		public Region GetRegion(byte inMimimumTransparency)
		{
			Region region = null;
			
			// If the button is checked
			if (ButtonChecked)
			{
				// We create a region containing the whole shape
				Rectangle buttonBounds = ButtonBounds;
				// Moves the button bounds into owner coordinates; the width and height lose 1 to
				// match the painted highlight.
				buttonBounds.Location = Bounds.Location;
				buttonBounds.Width -= 1;
				buttonBounds.Height -= 1;
				
				region = new Region();
				region.MakeEmpty();
				region.Union(buttonBounds);
			}
			// if the button has an icon
			else if (Image != null)
			{
				// We create a region corresponding to the icon of the button
				using (Bitmap bitmap = new Bitmap(Image, ToolStrip.DefaultImageSize))
				{
					region = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBitmapRegion(bitmap, inMimimumTransparency);
				}
				// The icon region is built at the default image size, then moved to the item's
				// content position.
				region.Translate(Bounds.Left + ContentRectangle.Left,
								 Bounds.Top + ContentRectangle.Top);
			}
			else
			{
				region = new Region();
				region.MakeEmpty();
			}

			int iconWidth = ToolStrip.DefaultImageSize.Width;

			// We add the arrow to the region of the button
			region.Union(new Rectangle(Bounds.Left + iconWidth + 7,
									   Bounds.Top + iconWidth / 2,
									   5,
									   1));
			region.Union(new Rectangle(Bounds.Left + iconWidth + 8,
									   Bounds.Top + iconWidth / 2 + 1,
									   3,
									   1));
			region.Union(new Rectangle(Bounds.Left + iconWidth + 9,
									   Bounds.Top + iconWidth / 2 + 2,
									   1,
									   1));
			
			return region;
		}
		
		/// <summary>
		/// With a current item, this uses the cached images, which are null until an item has been
		/// taken over.
		/// </summary>
		public Bitmap GetBitmap(Size inDesiredSize)
		{
			if (HasCurrentDropDownItem)
			{
				if (ButtonEnabled)
				{
					return new Bitmap(enabledImage, inDesiredSize);
				}
				return new Bitmap(disabledImage, inDesiredSize);
			}
			
			return command.GetRealBitmap(inDesiredSize);
		}

		#endregion
	}
}
