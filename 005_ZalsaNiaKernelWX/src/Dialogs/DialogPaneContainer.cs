using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.Win32;

namespace ZalsaNia.Kernel.WX.Dialogs
{
	using Cursors = System.Windows.Forms.Cursors;

	/// <summary>
	/// A DialogPaneContainer hosts a DialogPane.
	/// </summary>
	[ToolboxItem(false), Obfuscation(Exclude=true)]
	internal sealed class DialogPaneContainer : ContainerControl
	{
		#region Fields

		/// <summary>
		/// Created lazily when the pane is taller than the space below the toolbar, and set back to
		/// null when removed, so null means no scrolling.
		/// </summary>
		private VScrollBar vScrollBar;
		private Timer scrollingTimer;
		private bool updatingScrollBar;
		/// <summary>
		/// The widths are scaled once per instance from the display scale factor, so 190 becomes
		/// 285 at a factor of 1.5.
		/// </summary>
		private int DefaultWidth = DpiHelper.MultiplyByScaleFactor(190);
		private int MinimalWidth = DpiHelper.MultiplyByScaleFactor(130);
		private int ResizeZoneWidth = DpiHelper.MultiplyByScaleFactor(10);
		private DialogPane dialogPane;
		private DialogToolStrip dialogToolStrip;
		private bool canResizeWidth;
		private enum ResizingState : ushort
		{
			None = 0,
			Waiting = 1,
			Dragging = 2
		}
		private ResizingState resizingState;
		/// <summary>
		/// Tick is hooked to DynamicResize only while a drag is in progress, from MouseDown to
		/// MouseUp.
		/// </summary>
		private Timer resizingTimer = new Timer();

		private SizeF scaleFactor = new SizeF(1, 1);
		private bool isUpdatingRegion;

		#endregion Fields

		#region Constructors

		public DialogPaneContainer(bool inCanResizeWidth)
		{
			this.canResizeWidth = inCanResizeWidth;
			// AutoScaleMode must stay None because AutoScale throws otherwise and does its own
			// scaling.
			this.ClientSize = new Size(189, 522);
			this.AutoScaleMode = AutoScaleMode.None;
			this.Name = "DialogPaneContainer";

			this.dialogToolStrip = new DialogToolStrip(true);
			this.dialogToolStrip.Location = new Point(DialogPane.InternalLeftMargin, 0);
			this.dialogToolStrip.Name = "dialogToolStrip";
			this.dialogToolStrip.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.dialogToolStrip.AutoSize = false;
			// A toolbar with a non-rectangular shape changes the container's visible region, so
			// the region is rebuilt.
			this.dialogToolStrip.RegionChanged += new EventHandler(dialogToolStrip_RegionChanged);
			this.Controls.Add(this.dialogToolStrip);

			this.scrollingTimer = new Timer();
			// Scroll events only start this timer, so a burst of scroll events moves the pane once
			// per 25 ms tick.
			this.scrollingTimer.Interval = 25;
			this.scrollingTimer.Tick += new EventHandler(scrollingTimer_Tick);
		}

		#endregion Constructors

		#region Properties

		/// <summary>Gets the docked pane associated to this container.</summary>
		public DialogPane DialogPane
		{
			get { return this.dialogPane; }
		}

		internal DialogToolStrip DialogToolStrip
		{
			get { return this.dialogToolStrip; }
		}

		private int PaneTopOffset
		{
			// The pane sits just below the toolbar icons, plus a 4 pixel scaled gap; the same
			// offset is used as scroll value 0.
			get { return this.dialogToolStrip.ImageScalingSize.Height + DpiHelper.MultiplyByScaleFactor(4); }
		}

		private int PaneBottomOffset
		{
			get { return this.dialogPane.BottomOffset; }
		}

		private bool canBeDrawn;
		internal bool CanBeDrawn
		{
			get { return this.canBeDrawn; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SizeF ScaleFactor
		{
			get { return this.scaleFactor; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Scales the current pane once. IsScaled guards against scaling it again when system
		/// preferences change.
		/// </summary>
		private void AutoScale()
		{
			if ((this.DialogPane == null) || (this.DialogPane.IsScaled))
				return;

			if (this.AutoScaleMode != AutoScaleMode.None)
				throw new Exception("Automatic scaling requires AutoScaleMode to be set to None in control: " + this.GetType().FullName);

			const float MinimalScaleFactor = 1.3f; // Optimum font uses 21 pixels in height
			// The factor is never below 1.3, even on an unscaled display.
			float scaleFactor = System.Math.Max(MinimalScaleFactor, (float)DpiHelper.WindowsScaleFactor);

			if ((0.9f < scaleFactor) && (scaleFactor < 1.1f))
			{
				// Scaling not needed
				this.DialogPane.Font = Application.Font;
				return;
			}

			this.SuspendLayout();

			// Taken before the pane is scaled, so the non-resizable width leaves out the scroll
			// bar as it was.
			int scrollbarAdjust = this.Width;
			if (this.vScrollBar != null)
				scrollbarAdjust -= this.vScrollBar.Width;

			this.DialogPane.Font = Application.Font;

			// Kept in ScaleFactor for callers that must size their own content to match.
			this.scaleFactor = new SizeF(scaleFactor, scaleFactor);
			this.DialogPane.Scale(this.scaleFactor);

			this.DialogPane.IsScaled = true;

			// Anchored without Right while its bounds are set, so widening the container does not
			// stretch the pane as well.
			this.DialogPane.Anchor = AnchorStyles.Top | AnchorStyles.Left;

			if (this.canResizeWidth)
			{
				int defaultWidth;
				if (this.DialogPane.IsShownWithDefaultWidth)
					defaultWidth = this.DefaultWidth;
				else
					defaultWidth = this.DialogPane.Width;

				int width;
				// A width stored for this user wins over the default; reading it inside the User
				// scope keeps it per user.
				using (ConfigurationScopeSelector configurationScopeSelector = new ConfigurationScopeSelector(ConfigurationScope.User))
					if (Config.IsIntValue(this.DialogPane.GetType(), this.DialogPane.SerializationPrefix + "Width", out width))
						this.Width = width;
					else
						this.Width = defaultWidth;

				this.DialogPane.SetBounds(0, this.PaneTopOffset, this.Width, this.DialogPane.Height);
			}
			else
			{
				this.DialogPane.SetBounds(0, this.PaneTopOffset, scrollbarAdjust, this.DialogPane.Height);
				this.Width = scrollbarAdjust;
			}

			this.DialogPane.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			this.ResumeLayout(true);
			this.DialogPane.InvalidateLayout();
		}

		/// <summary>
		/// Window category changes can include a new display scale, so the pane is scaled again;
		/// AutoScale skips panes already scaled.
		/// </summary>
		private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
		{
			if (e.Category == UserPreferenceCategory.Window)
				this.AutoScale();
		}

		public new void BringToFront()
		{
			// Painting is allowed only once the container has been brought to the front.
			this.canBeDrawn = true;
			this.DialogToolStrip.UpdateStates(false);
			base.BringToFront();
		}

		/// <summary>Defines the docked pane associated to this container.</summary>
		internal void SetDialogPane(DialogPane inDialogPane)
		{
			// Unhooked first so that a pane can be swapped in without the handler being added
			// twice.
			SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(this.SystemEvents_UserPreferenceChanged);

			this.SuspendLayout();

			if (this.DialogPane != null)
			{
				if (this.canResizeWidth)
				{
					// The width saved leaves out the scroll bar, so it is the width the pane wants
					// without one.
					using (ConfigurationScopeSelector configurationScopeSelector = new ConfigurationScopeSelector(ConfigurationScope.User))
						Config.SetIntValue(this.DialogPane.GetType(), this.DialogPane.SerializationPrefix + "Width", this.DefaultWidth, this.Width - (this.vScrollBar != null ? this.vScrollBar.Width : 0));
				}

				this.dialogToolStrip.Dialog = null;
				this.dialogToolStrip.Hide();
				this.dialogToolStrip.SendToBack();

				if (this.canResizeWidth)
				{
					this.DialogPane.MouseEnter -= new EventHandler(this.dialogPane_MouseEnter);
					this.DialogPane.MouseLeave -= new EventHandler(this.dialogPane_MouseLeave);
					this.DialogPane.MouseMove -= new MouseEventHandler(this.dialogPane_MouseMove);
					this.DialogPane.MouseDown -= new MouseEventHandler(this.dialogPane_MouseDown);
					this.DialogPane.MouseUp -= new MouseEventHandler(this.dialogPane_MouseUp);
				}

				this.Controls.Remove(this.DialogPane);
				// Enabled again so a container disabled for the old pane does not keep the new one
				// disabled.
				if (!this.Enabled)
					this.Enabled = true;
			}

			this.dialogPane = inDialogPane;

			if (this.DialogPane != null)
			{
				SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(this.SystemEvents_UserPreferenceChanged);

				if (this.canResizeWidth)
				{
					// Default width is the current container width, or the pane's own width if it
					// is not shown at the default width.
					int defaultWidth = this.DialogPane.IsShownWithDefaultWidth ? this.Width : this.DialogPane.Width;
					using (ConfigurationScopeSelector configurationScopeSelector = new ConfigurationScopeSelector(ConfigurationScope.User))
						this.Width = Config.GetIntValue(this.DialogPane.GetType(), this.DialogPane.SerializationPrefix + "Width", defaultWidth);

					this.DialogPane.MouseEnter += new EventHandler(this.dialogPane_MouseEnter);
					this.DialogPane.MouseLeave +=new EventHandler(this.dialogPane_MouseLeave);
					this.DialogPane.MouseMove += new MouseEventHandler(this.dialogPane_MouseMove);
					this.DialogPane.MouseDown += new MouseEventHandler(this.dialogPane_MouseDown);
					this.DialogPane.MouseUp += new MouseEventHandler(this.dialogPane_MouseUp);
				}

				this.DialogPane.Enabled = true;
				this.DialogPane.Location = new Point(0, this.PaneTopOffset);
				this.DialogPane.Width = this.Width;
				this.DialogPane.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

				// Adding the pane to this container can change its inherited font, so the pane's
				// own font is put back after the add.
				Font font = this.DialogPane.Font;
				this.Controls.Add(this.DialogPane);
				this.DialogPane.Font = font;
				this.DialogPane.BringToFront();

				this.dialogToolStrip.Dialog = this.DialogPane;
				this.dialogToolStrip.Enabled = true;
				this.dialogToolStrip.Visible = true;
				this.dialogToolStrip.BringToFront();

				// Scaling runs after the pane and toolbar are in place, since it reads the toolbar
				// height and the container width.
				this.AutoScale();
			}

			this.UpdateScrollBar();

			this.ResumeLayout(false);
		}

		public void SetUnderlyingControls(List<Control> inUnderlyingControls)
		{
			if (this.dialogToolStrip != null)
				this.dialogToolStrip.UnderlyingControls = inUnderlyingControls;
			else if (inUnderlyingControls != null)
				throw new Exception("No DialogToolStrip to assign underlying controls.");
		}

		/// <summary>Updates the DockedPane position.</summary>
		private void UpdateDialogPanePosition()
		{
			if (this.vScrollBar == null)
				return;

			// Example: offset 20 and scroll value 100 put the pane top at -80, so its upper part
			// is above the visible area.
			int top = this.PaneTopOffset - this.vScrollBar.Value;

			if (this.DialogPane.Top != top)
			{
				// Redraw is switched off while the pane moves so it does not paint at each step,
				// then everything is invalidated once.
				User32.SendMessage(this.Handle, User32.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
				this.DialogPane.Top = top;
				User32.SendMessage(this.Handle, User32.WM_SETREDRAW, (IntPtr)1, IntPtr.Zero);

				this.UpdateRegion(top);

				this.Invalidate(true);
			}
		}

		internal void UpdateRegion()
		{
			if (this.DialogPane == null)
			{
				this.Region = null;
				return;
			}

			this.UpdateRegion(this.DialogPane.Top);
		}

		private void dialogToolStrip_RegionChanged(object sender, EventArgs e)
		{
			this.UpdateRegion();
		}

		private bool canUpdateRegion;

		/// <summary>
		/// Builds the visible shape as the union of toolbar, pane and scroll bar. It does nothing
		/// before the handle exists and does not run again while already running, because setting a
		/// child Region can raise RegionChanged.
		/// </summary>
		private void UpdateRegion(int inDialogPaneTop)
		{
			if (!this.canUpdateRegion || this.isUpdatingRegion)
				return;

			this.isUpdatingRegion = true;

			Region region = new Region();
			region.MakeEmpty();

			if (this.dialogToolStrip != null)
			{
				if (this.dialogToolStrip.Region == null)
					region.Union(this.dialogToolStrip.Bounds);
				else
				{
					Region dialogToolStripRegion = this.dialogToolStrip.Region.Clone();
					dialogToolStripRegion.Translate(this.dialogToolStrip.Left, this.dialogToolStrip.Top);
					region.Union(dialogToolStripRegion);
				}
			}

			if (this.DialogPane != null)
			{
				if (this.DialogPane.Region == null)
					region.Union(this.DialogPane.Bounds);
				else
				{
					Region dialogPaneRegion = this.DialogPane.Region.Clone();
					dialogPaneRegion.Translate(this.DialogPane.Left, inDialogPaneTop);
					// When the pane has scrolled up under the toolbar, its top strip is cut out so
					// clicks reach the toolbar; one pixel is kept on each side.
					if ((this.dialogToolStrip != null) && (inDialogPaneTop < this.PaneTopOffset))
						// Remove top part of the window, so that the dialog tool strip can
						// be accessed
						dialogPaneRegion.Exclude(new Rectangle(this.DialogPane.Left + 1, this.dialogToolStrip.Top, this.DialogPane.Width - 2, this.PaneTopOffset));
					region.Union(dialogPaneRegion);
				}
			}

			if (this.vScrollBar != null)
			{
				if (this.vScrollBar.Region == null)
				{
					Rectangle bounds = this.vScrollBar.Bounds;
					// Shrunk by one pixel on each side so the container's own border stays visible
					// around the scroll bar.
					bounds.Inflate(-1, -1);
					region.Union(bounds);
				}
				else
				{
					Region vScrollBarRegion = this.vScrollBar.Region.Clone();
					vScrollBarRegion.Translate(this.vScrollBar.Left, this.vScrollBar.Top);
					region.Union(vScrollBarRegion);
				}
			}

			DocumentWindow documentWindow = this.Parent as DocumentWindow;
			// On a document window, the band at the bottom of the window, PaneBottomOffset plus 4
			// scaled pixels high, is left out.
			if (documentWindow != null)
				region.Exclude(new Rectangle(0, documentWindow.Height - DpiHelper.MultiplyByScaleFactor(4) - this.PaneBottomOffset, this.dialogPane.Width, this.PaneBottomOffset + DpiHelper.MultiplyByScaleFactor(4)));

			this.Region = region;

			this.isUpdatingRegion = false;
		}

		/// <summary>Updates the vertical scroll bar.</summary>
		internal void UpdateScrollBar()
		{
			// Changing Width or Height here raises OnSizeChanged, which would call this method
			// again; the flag stops that.
			if (this.updatingScrollBar)
				return;

			this.updatingScrollBar = true;

			if (this.DialogPane == null)
				this.RemoveScrollBar();
			else
			{
				if (!this.DialogPane.AutoScrolls)
				{
					this.updatingScrollBar = false;
					return;
				}

				// Shown on its own, the pane gets narrower to make room for the bar. Shown on a
				// document, the container gets wider instead.
				if (!this.DialogPane.IsShownOnDocument)
				{
					this.SuspendLayout();

					// When scrolled down and space is left below the pane, it moves down to fill
					// that space, but never lower than PaneTopOffset.
					if ((this.DialogPane.Top < PaneTopOffset) && (this.DialogPane.Bottom < this.Height))
						this.DialogPane.Top = System.Math.Min(PaneTopOffset, this.DialogPane.Top + this.Height - this.DialogPane.Bottom);

					if (this.DialogPane.Height > this.Height - PaneTopOffset)
					{
						if (this.vScrollBar == null)
						{
							this.vScrollBar = new VScrollBar();
							this.vScrollBar.Left = this.DialogPane.Right - this.vScrollBar.Width - 1;
							this.vScrollBar.Top = System.Math.Max(PaneTopOffset, this.DialogPane.Top);
							// With no anchors during the width change, and anchors set again after
							// it, the right-edge anchor is measured from the new width.
							this.DialogPane.Anchor = AnchorStyles.None; // Hide dynamic resizing
							this.DialogPane.Width = this.Width - this.vScrollBar.Width;
							this.DialogPane.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right; // Show dynamic resizing
							this.Controls.Add(this.vScrollBar);
							this.vScrollBar.Scroll += new ScrollEventHandler(vScrollBar_Scroll);
						}

						this.vScrollBar.Height = System.Math.Max(this.Height - this.PaneTopOffset - this.Top, 0);
						this.vScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Right;

						this.vScrollBar.Minimum = 0;
						// Maximum is the pane height and LargeChange the bar height, so the bar's
						// range covers the part of the pane that is out of view.
						this.vScrollBar.Maximum = this.DialogPane.Height;
						this.vScrollBar.LargeChange = this.vScrollBar.Height;
						// One step is a twentieth of the pane, so 600 pixels gives 30.
						this.vScrollBar.SmallChange = this.DialogPane.Height / 20;
						// Value counts how far the pane has moved up; offset 20 and pane top -80
						// give 100, kept within Minimum and Maximum.
						this.vScrollBar.Value = SX.Math.Fit(this.vScrollBar.Minimum, this.vScrollBar.Maximum, this.PaneTopOffset - this.DialogPane.Top);
					}
					else if (this.vScrollBar != null)
					{
						this.DialogPane.Anchor = AnchorStyles.None; // Hide dynamic resizing
						this.DialogPane.Width = this.Width;
						this.DialogPane.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right; // Show dynamic resizing
						this.RemoveScrollBar();
					}

					this.ResumeLayout(false);
				}
				else if (this.Parent is DocumentWindow)
				{
					this.SuspendLayout();

					if ((this.DialogPane.Top < PaneTopOffset) && (this.DialogPane.Bottom < this.Parent.Height))
					{
						this.DialogPane.Top = System.Math.Min(PaneTopOffset, this.DialogPane.Top + this.Parent.Height - this.DialogPane.Bottom);
						this.Height = this.DialogPane.Bottom;
					}

					if (this.Bottom + PaneBottomOffset > Parent.Height)
					{
						if (this.vScrollBar == null)
						{
							this.vScrollBar = new VScrollBar();
							this.vScrollBar.Left = this.DialogPane.Right;
							this.vScrollBar.Top = System.Math.Max(PaneTopOffset, this.DialogPane.Top);
							this.DialogPane.Anchor = AnchorStyles.None; // Hide dynamic resizing
							this.Width = this.vScrollBar.Right;
							this.DialogPane.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right; // Show dynamic resizing
							this.Controls.Add(this.vScrollBar);
							this.vScrollBar.Scroll += new ScrollEventHandler(vScrollBar_Scroll);
						}

						// One pixel less than the space left above the document window's bottom
						// band.
						this.vScrollBar.Height = System.Math.Max(Parent.Height - PaneTopOffset - this.Top - 1 - PaneBottomOffset, 0);
						this.vScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Right;

						this.vScrollBar.Minimum = 0;
						this.vScrollBar.Maximum = this.DialogPane.Height;
						this.vScrollBar.LargeChange = this.vScrollBar.Height;
						this.vScrollBar.SmallChange = this.DialogPane.Height / 20;
						this.vScrollBar.Value = SX.Math.Fit(this.vScrollBar.Minimum, this.vScrollBar.Maximum, this.PaneTopOffset - this.DialogPane.Top);
					}
					else if (this.vScrollBar != null)
					{
						this.DialogPane.Anchor = AnchorStyles.None; // Hide dynamic resizing
						this.Width = this.DialogPane.Width;
						this.DialogPane.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right; // Show dynamic resizing
						this.RemoveScrollBar();
					}

					this.ResumeLayout(false);
				}
			}

			this.updatingScrollBar = false;
		}

		private void RemoveScrollBar()
		{
			if (this.vScrollBar == null)
				return;

			this.Controls.Remove(this.vScrollBar);
			this.vScrollBar.Scroll -= new ScrollEventHandler(this.vScrollBar_Scroll);
			this.vScrollBar = null;
		}

		private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			this.scrollingTimer.Enabled = true;
		}

		private void scrollingTimer_Tick(object sender, EventArgs e)
		{
			this.UpdateDialogPanePosition();
			this.scrollingTimer.Enabled = false;
		}

		/// <summary>Defines the vertical scrolling to see a vertical area.</summary>
		internal void EnsureAreaIsVisible(int inTop, int inBottom)
		{
			// inTop and inBottom are pane coordinates, the same scale as the scroll value.
			if (this.vScrollBar == null)
				return;

			int valueTop = SX.Math.Fit(this.vScrollBar.Minimum, this.vScrollBar.Maximum, inTop);
			int valueBottom = SX.Math.Fit(this.vScrollBar.Minimum, this.vScrollBar.Maximum, inBottom);

			int valueMin = this.vScrollBar.Value;
			int valueMax = this.vScrollBar.Value + this.vScrollBar.LargeChange;

			if (valueTop < valueMin)
				this.vScrollBar.Value = valueTop;
			else if (valueBottom > valueMax)
			{
				// When the area is taller than the view, its top is shown. Example: view 100..300,
				// area 250..500; overflow 200 exceeds 150, so the value becomes 250.
				if ((valueBottom - valueMax) > (valueTop - valueMin))
					this.vScrollBar.Value = valueTop;
				else
					this.vScrollBar.Value = SX.Math.Fit(this.vScrollBar.Minimum, this.vScrollBar.Maximum, this.vScrollBar.Value + valueBottom - valueMax);
			}

			this.UpdateDialogPanePosition();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Forwards ctrl-key shortcut to application main menu
			if (ApplicationWindow.ProcessKey(ref msg, false, false))
				return true;

			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Enter and Escape go to accept and cancel only when a pane is hosted; without one,
			// normal dialog key handling applies.
			if (this.DialogPane != null)
				switch (keyData)
				{
					case Keys.Enter:
						this.DialogPane.NotifyAccept();
						return true;
					case Keys.Escape:
						this.DialogPane.NotifyCancel();
						return true;
					default:
						break;
				}

			return base.ProcessDialogKey(keyData);
		}

		/// <summary>Raises the Created event</summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			if (this.DialogToolStrip != null)
				this.DialogToolStrip.UpdateStates(true);

			// Region updates are allowed only from here, once the control and its children exist.
			this.canUpdateRegion = true;
			this.UpdateRegion();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			this.RaisePaintEvent(this, e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// On a document, the document shows through and nothing is painted.
			if ((this.DialogPane != null) && this.DialogPane.IsShownOnDocument)
				return;

			// This control is resized sometimes to null size.
			// This crash was found for HORIZONTAL_SLIDER parameter dialog setup.
			if ((this.DisplayRectangle.Width == 0) || (this.DisplayRectangle.Height == 0))
				return;

			Color backColor = (Color)ApplicationColors.DocumentBackgroundTopColor;
			Color backColorBottom = (Color)ApplicationColors.DocumentBackgroundBottomColor;
			using (LinearGradientBrush brush = new LinearGradientBrush(this.DisplayRectangle, backColor, backColorBottom, LinearGradientMode.Vertical))
				e.Graphics.FillRectangle(brush, this.DisplayRectangle);

			// Display border
			Rectangle rectangle = this.ClientRectangle;
			rectangle.Width -= 1;
			rectangle.Height -= 1;
			e.Graphics.DrawRectangle(Drawing.Pens.Gray, rectangle);
		}

		/// <summary>Raises the SizeChanged event.</summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			if (this.DialogToolStrip != null)
				this.DialogToolStrip.Width = this.Width;

			// The scroll bar is rebuilt only when the height changes; width-only changes such as a
			// drag resize skip it.
			if (this.lastHeight != this.Height)
			{
				this.UpdateScrollBar();
				this.lastHeight = this.Height;
			}

			this.Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.dialogToolStrip != null)
					this.dialogToolStrip.Dispose();

				if (this.scrollingTimer != null)
				{
					// The resize timer's Tick handler is removed as well, since it may still be
					// hooked if the drag never ended.
					this.scrollingTimer.Tick -= new EventHandler(this.scrollingTimer_Tick);
					this.scrollingTimer.Dispose();
					this.scrollingTimer = null;
				}

				if (this.resizingTimer != null)
				{
					this.resizingTimer.Tick -= new EventHandler(this.DynamicResize);
					this.resizingTimer.Dispose();
					this.resizingTimer = null;
				}
			}

			base.Dispose(disposing);
		}

		private int lastHeight;

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			if ((e.Button == MouseButtons.Right) && (this.DialogPane != null))
				this.DialogPane.ShowContextMenuStrip();
		}
		#endregion Methods

		#region Events

		private void hiddenAcceptButton_Click(object sender, EventArgs e)
		{
			if (this.DialogPane != null)
				this.DialogPane.NotifyAccept();
		}

		private void hiddenCancelButton_Click(object sender, EventArgs e)
		{
			if (this.DialogPane != null)
				this.DialogPane.NotifyCancel();
		}

		private void dialogPane_MouseEnter(object sender, EventArgs e)
		{
			switch (this.resizingState)
			{
				// Entering or leaving the pane ends hovering at the edge; a drag ends only if the
				// left button is no longer down.
				case ResizingState.Waiting:
					this.resizingState = ResizingState.None;
					this.Cursor = Cursors.Default;
					break;
				case ResizingState.Dragging:
					if (Control.MouseButtons != MouseButtons.Left)
					{
						this.resizingState = ResizingState.None;
						this.Cursor = Cursors.Default;
					}
					break;
				case ResizingState.None:
					break;
				default:
					throw new NotSupportedException();
			}
		}

		private void dialogPane_MouseLeave(object sender, EventArgs e)
		{
			switch (this.resizingState)
			{
				case ResizingState.Waiting:
					this.resizingState = ResizingState.None;
					this.Cursor = Cursors.Default;
					break;
				case ResizingState.Dragging:
					if (Control.MouseButtons != MouseButtons.Left)
					{
						this.resizingState = ResizingState.None;
						this.Cursor = Cursors.Default;
					}
					break;
				case ResizingState.None:
					break;
				default:
					throw new NotSupportedException();
			}
		}

		private void dialogPane_MouseMove(object sender, MouseEventArgs e)
		{
			int x = this.PointToClient(Cursor.Position).X;

			switch (this.resizingState)
			{
				case ResizingState.None:
					// Hovering with no button within ResizeZoneWidth of the pane's right edge
					// turns on the resize cursor.
					if ((e.Button == MouseButtons.None) && (x > this.DialogPane.Right - this.ResizeZoneWidth))
					{
						this.resizingState = ResizingState.Waiting;
						this.Cursor = Cursors.SizeWE;
					}
					break;
				case ResizingState.Waiting:
					if ((e.Button != MouseButtons.None) || (x < this.DialogPane.Right - this.ResizeZoneWidth))
					{
						this.resizingState = ResizingState.None;
						this.Cursor = Cursors.Default;
					}
					else
						this.Cursor = Cursors.SizeWE;
					break;
				case ResizingState.Dragging:
					// Each move while dragging only starts the timer; the width is applied on the
					// next tick.
					if (e.Button == MouseButtons.Left)
						this.resizingTimer.Enabled = true;
					else
					{
						this.resizingState = ResizingState.None;
						this.Cursor = Cursors.Default;
					}
					break;
				default:
					throw new NotSupportedException();
			}
		}

		private void DynamicResize(object sender, EventArgs e)
		{
			if ((this.resizingState != ResizingState.Dragging) || (this.DialogPane == null))
				return;

			// New width is the cursor x plus the pane's right margin, at least MinimalWidth, plus
			// the scroll bar. Example: x 150, margin 8 gives 158; x 100 gives the minimum.
			this.Width = System.Math.Max(this.PointToClient(Cursor.Position).X + this.DialogPane.RightMargin, this.MinimalWidth) + (this.vScrollBar != null ? this.vScrollBar.Width : 0);
			this.resizingTimer.Enabled = false;
		}

		private void dialogPane_MouseDown(object sender, MouseEventArgs e)
		{
			switch (this.resizingState)
			{
				case ResizingState.Waiting:
					if (e.Button == MouseButtons.Left)
					{
						this.resizingState = ResizingState.Dragging;
						// Width updates are spaced 250 ms apart so the pane is not laid out again
						// on every mouse move.
						this.resizingTimer.Interval = 250; // Resizing between hierarchy nodes can hurt a lot.
						this.resizingTimer.Tick += this.DynamicResize;
					}
					break;
				case ResizingState.Dragging:
					// If user clicked to fast, cancel resizing mode
					this.resizingState = ResizingState.None;
					this.Cursor = Cursors.Default;
					break;
				case ResizingState.None:
					break;
				default:
					throw new NotSupportedException();
			}
		}

		private void dialogPane_MouseUp(object sender, MouseEventArgs e)
		{
			switch (this.resizingState)
			{
				case ResizingState.None:
				case ResizingState.Waiting:
					break;
				case ResizingState.Dragging:
					if (e.Button == MouseButtons.Left)
					{
						this.resizingState = ResizingState.None;
						this.Cursor = Cursors.Default;
						this.resizingTimer.Enabled = false;
						// Unhooked here so the next MouseDown does not add the handler again.
						this.resizingTimer.Tick -= this.DynamicResize;
					}
					break;
				default:
					throw new NotSupportedException();
			}
		}
		#endregion Events
	}
}
