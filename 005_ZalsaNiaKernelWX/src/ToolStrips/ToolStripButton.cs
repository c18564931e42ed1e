/*
 * Toolbar button that can be bound to a MenuCommand. Update copies the command's enabled, checked,
 * active and suspended flags onto the button, and a click invokes a clone of the command after
 * validating the active document window. Active buttons, and suspended buttons while the shared
 * blink is on, get a highlighted background painted under the normal content. Suspension hooks the
 * button to the shared blink timer so it repaints on every tick. GetRegion gives the owner the
 * button's outline: its bounds when checked outside a dialog tool strip, otherwise the opaque
 * pixels of its image.
 */
#pragma warning disable 1591

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	public  class ToolStripButton : System.Windows.Forms.ToolStripButton, ZalsaNia.Kernel.WX.ToolStrips.ICommandToolStripItem, ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem, ZalsaNia.Kernel.WX.ToolStrips.IUpdatableToolStripItem, ZalsaNia.Kernel.WX.ToolStrips.IBitmapToolStripItem
	{
		public  ToolStripButton() : base()
		{
			base.BackColor = ZalsaNia.Kernel.WX.Drawing.Colors.DialogBackColor;
			base.ForeColor = ZalsaNia.Kernel.WX.Drawing.Colors.DialogTextColor;
		}
		
		public  ToolStripButton(System.Drawing.Bitmap inBitmap, System.String inToolTipText) : this()
		{
			this.Image = inBitmap;
			if (inToolTipText != null)
			{
				this.ToolTipText = inToolTipText;
				// Setting an explicit tooltip turns AutoToolTip off, so the button shows this text
				// instead of one derived from Text; a null tooltip leaves the default in place.
				this.AutoToolTip = false;
			}
		}
		
		public  ToolStripButton(System.Drawing.Bitmap inBitmap, System.String inToolTipText, System.Object inTag) : this(inBitmap, inToolTipText)
		{
			this.Tag = inTag;
		}
		
		/// <summary>
		/// Image and tooltip come from the command at the requested size; inDisposeImage decides
		/// whether Dispose later disposes that bitmap.
		/// </summary>
		public  ToolStripButton(ZalsaNia.Kernel.WX.Commands.MenuCommand inCommand, System.Drawing.Size inDesiredSize, System.Boolean inDisposeImage) : this(inCommand.GetRealBitmap(inDesiredSize), inCommand.ToolTipText)
		{
			this.command = inCommand;
			this.disposesImage = inDisposeImage;
			if (this.Image == null)
			{
				this.Text = this.Command.Name;
			}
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
		
		public System.Boolean IsActive
		{
			get
			{
				return active;
			}
			set
			{
				if (this.active == value)
				{
					return;
				}
				this.active = value;
				this.Invalidate();
			}
		}
		
		public System.Boolean IsSuspended
		{
			get
			{
				return suspended;
			}
			set
			{
				// The equality check keeps the timer subscription single: setting true twice must
				// not add the handler twice, since each removal undoes only one.
				if (this.suspended == value)
				{
					return;
				}
				this.suspended = value;
				if (this.suspended)
				{
					// While suspended, each tick of the shared blink timer repaints the button,
					// and OnPaint alternates the highlight according to IsBlinkOn.
					ZalsaNia.Kernel.WX.ApplicationUpdater.BlinkTimer.Tick += new System.EventHandler(this.BlinkTimer_Tick);
				}
				else
				{
					ZalsaNia.Kernel.WX.ApplicationUpdater.BlinkTimer.Tick -= new System.EventHandler(this.BlinkTimer_Tick);
				}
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
		
		public override System.Drawing.Size GetPreferredSize(System.Drawing.Size inConstrainingSize)
		{
			System.Drawing.Size preferredSize = base.GetPreferredSize(inConstrainingSize);
			if (this.Owner != null)
			{
				// With 16-pixel image scaling on the owner the height is fixed at 23, so a base
				// preferred size of 22x22 becomes 22x23; other scalings keep the base size.
				if (this.Owner.ImageScalingSize.Height == 16)
				{
					preferredSize.Height = 23;
				}
			}
			return preferredSize;
		}
		
		protected override void OnClick(System.EventArgs e)
		{
			// While the application pumps messages under DoEventsAndLockUI with mouse messages
			// disallowed, a click is tolerated only if the main window consumes it as a
			// status-strip cancel at the recorded position; otherwise the stack is traced and an
			// exception names the message.
			if (ZalsaNia.Kernel.WX.Application.IsDoingEventsAndLockUI && (ZalsaNia.Kernel.WX.Application.AllowedMessagesInDoEventsAndLockUI & ZalsaNia.Kernel.SX.AllowedMessages.MouseMessages) == 0)
			{
				if (ZalsaNia.Kernel.WX.Application.Window == null || !ZalsaNia.Kernel.WX.Application.Window.ProcessMouseOnStatusStripCancel(ZalsaNia.Kernel.WX.Application.PositionOfMessageProcessedByDoEventsAndLockUI))
				{
					ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine((new  System.Diagnostics.StackTrace().ToString()));
					throw  new System.Exception((System.String.Format((System.String)"The mouse message {0} have been processed by DoEventsAndLockUI although this type of messages is not allowed. See callstack.", (System.Object)ZalsaNia.Kernel.WX.Application.MessageProcessedByDoEventsAndLockUI)));
				}
			}
			base.OnClick(e);
			// The clicking flag drops re-entrant clicks raised while the command is running, and
			// finally clears it even when the command throws.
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
					// Validate runs on the active document window first, so its pending validation
					// happens before the command acts.
					activeDocumentWindow.Validate();
				}
				ZalsaNia.Kernel.WX.Commands.MenuCommand menuCommand = this.Command.Clone() as ZalsaNia.Kernel.WX.Commands.MenuCommand;
				menuCommand.DoInvoke();
				ZalsaNia.Kernel.WX.ToolStrips.RegionedToolStrip regionedToolStrip = this.Owner as ZalsaNia.Kernel.WX.ToolStrips.RegionedToolStrip;
				if (regionedToolStrip != null)
				{
					// A RegionedToolStrip owner refreshes this button's bitmap once the command
					// has run.
					regionedToolStrip.UpdateToolStripButtonBitmap(this);
				}
			}
			finally
			{
				this.clicking = false;
			}
		}
		
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			if (this.Parent != null)
			{
				if (this.IsActive || (this.IsSuspended && ZalsaNia.Kernel.WX.ApplicationUpdater.IsBlinkOn))
				{
					System.Drawing.Rectangle backgroundRectangle;
					if (this.Parent.Orientation == System.Windows.Forms.Orientation.Vertical)
					{
						// Vertical strips inset the rectangle by 2 pixels on the left; a 24x24
						// item gives (2,0,21,22), versus (0,0,23,23) on a horizontal strip.
						backgroundRectangle = new System.Drawing.Rectangle(2, 0, this.Bounds.Width - 3, this.Bounds.Height - 2);
					}
					else
					{
						backgroundRectangle = new System.Drawing.Rectangle(0, 0, this.Bounds.Width - 1, this.Bounds.Height - 1);
					}
					ZalsaNia.Kernel.WX.Drawing.ItemState itemState = ZalsaNia.Kernel.WX.Drawing.ItemState.Selected;
					// Bounds are in the parent's coordinates, so the cursor is converted to the
					// parent's client space before testing for the hot state.
					System.Drawing.Point pt = this.Parent.PointToClient(System.Windows.Forms.Cursor.Position);
					if (this.Bounds.Contains(pt))
					{
						itemState |= ZalsaNia.Kernel.WX.Drawing.ItemState.Hot;
					}
					ZalsaNia.Kernel.WX.Drawing.Renderer.DrawActiveItemBackground(e.Graphics, backgroundRectangle, itemState);
				}
			}
			base.OnPaint(e);
		}
		
		private void BlinkTimer_Tick(System.Object sender, System.EventArgs e)
		{
			this.Invalidate();
		}
		
		protected override void Dispose(System.Boolean disposing)
		{
			if (disposing)
			{
				if (this.disposesImage)
				{
					if (this.Image != null)
					{
						this.Image.Dispose();
					}
				}
				if (ZalsaNia.Kernel.SX.GC.IsCheckingOn)
				{
					ZalsaNia.Kernel.SX.GC.CheckIfObjectIsCollected(this);
				}
			}
			base.Dispose(disposing);
		}
		
		public virtual void Update()
		{
			if (this.Command == null)
			{
				return;
			}
			System.Boolean flag = false;
			System.Boolean isEnabled = this.Command.IsEnabled;
			if (this.Enabled != isEnabled)
			{
				this.Enabled = isEnabled;
				flag = true;
			}
			System.Boolean isChecked = this.Command.IsChecked;
			if (this.Checked != isChecked)
			{
				this.Checked = isChecked;
				flag = true;
			}
			System.Boolean isActive = this.Command.IsActive;
			if (this.IsActive != isActive)
			{
				this.IsActive = isActive;
				flag = true;
			}
			System.Boolean isSuspendedInMenu = this.Command.IsSuspendedInMenu;
			if (this.IsSuspended != isSuspendedInMenu)
			{
				this.IsSuspended = isSuspendedInMenu;
				flag = true;
			}
			if (flag)
			{
				this.Invalidate();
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
			System.Drawing.Region region = null;
			// A checked button outside a DialogToolStrip contributes its whole bounds shrunk by
			// one pixel each way, so bounds (10,0,23,23) give the rectangle (10,0,22,22).
			if (this.Checked && !(this.Owner is ZalsaNia.Kernel.WX.Dialogs.DialogToolStrip))
			{
				System.Drawing.Rectangle bounds = this.Bounds;
				bounds.Width--;
				bounds.Height--;
				region = new System.Drawing.Region();
				region.MakeEmpty();
				region.Union(bounds);
			}
			else
			{
				// Otherwise the region is made of the image's pixels that pass GetBitmapRegion's
				// transparency threshold; with no image the result stays null.
				if (this.Image != null)
				{
					using (System.Drawing.Bitmap bm = new System.Drawing.Bitmap(this.Image))
					{
						region = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBitmapRegion(bm, inMimimumTransparency);
						// The region is moved to the content origin; on horizontal strips the
						// vertical offset is one pixel lower and passed through
						// DpiHelper.MultiplyByScaleFactor, while the horizontal offset is not
						// scaled.
						if (this.Parent != null && this.Parent.Orientation == global::System.Windows.Forms.Orientation.Horizontal)
						{
							region.Translate(this.Bounds.Left + this.ContentRectangle.Left, ZalsaNia.Kernel.SX.Drawing.DpiHelper.MultiplyByScaleFactor(this.Bounds.Top + this.ContentRectangle.Top + 1));
						}
						else
						{
							region.Translate(this.Bounds.Left + this.ContentRectangle.Left, this.Bounds.Top + this.ContentRectangle.Top);
						}
					}
				}
			}
			return region;
		}
		
		public virtual System.Drawing.Bitmap GetBitmap(System.Drawing.Size inDesiredSize)
		{
			if (this.command != null)
			{
				return this.command.GetRealBitmap(inDesiredSize);
			}
			return null;
		}
		
		private ZalsaNia.Kernel.WX.Commands.MenuCommand command;
		
		private System.Boolean disposesImage;
		
		private System.Boolean active;
		
		private System.Boolean suspended;
		
		private System.Boolean clicking;
		
		private ZalsaNia.Kernel.WX.Menus.MenuItem menuItem;
	}
}
