using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Graph;
using static ZalsaNia.Kernel.WX.Controls.Tools;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Controls {

	/// <summary>
	/// Describes a <see cref="PropertyGrid"/>
	/// </summary>
	#pragma warning disable 618
	[ToolboxBitmap(typeof(System.Windows.Forms.PropertyGrid))]
	public sealed class PropertyGrid : System.Windows.Forms.PropertyGrid, IControl {

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyGrid"/> class.
		/// </summary>
		public PropertyGrid() {
			// The application colours are assigned in the constructor; the overrides below hide
			// BackColor and Font from the designer, so they are not serialized per dialog.
			BackColor = Colors.DialogBackColor;
			ForeColor = Colors.DialogTextColor;
			HelpBackColor = Colors.DialogBackColor;
			HelpForeColor = Colors.DialogTextColor;
			// Goes through the IsShown setter, so base.Visible is set and IsShownChanged is raised
			// unless the control is being designed.
			IsShown = true;
		}
		
		/// <summary>
		/// Invoked by the message filter on a mouse-up over the inner child control. Only the right
		/// button acts; the left button is passed in too and ignored.
		/// </summary>
		private void PropertyGrid_MouseUp(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Right) {

				// Dispose
				if (ContextMenuStrip != null) {
					// Disposing the previous menu before replacing it means each right-click
					// builds its menu from scratch, and menus from earlier clicks do not pile up.
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}
				
				// Create
				ContextMenuStrip = new ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip();

				// Fires ContextMenuStripShowing event
				if (ContextMenuStripShowing != null)
					ContextMenuStripShowing(this, new ContextMenuStripShowingEventArgs(this.ContextMenuStrip, null));
				
				// Show context menu
				this.ContextMenuStrip.Show(Cursor.Position);
			}
		}
		
		/// <summary>
		/// Overrides OnCreateControl
		/// </summary>
		protected override void OnCreateControl() {
			// Runs base.OnCreateControl first, so the child controls exist before GetChildAtPoint
			// looks one up.
			base.OnCreateControl();
			
			// The filter is application-wide and is never removed here. It captures the child
			// found at (40,40) when the control is created; if no child is there, the filter
			// receives null and ignores every message.
			Application.AddMessageFilter(
				new PropertyGridMessageFilter(
					this.GetChildAtPoint(new Point(40,40)),
					new MouseEventHandler(PropertyGrid_MouseUp)
				)
			);
		}
		
		/// <summary>
		/// Sees mouse-up messages sent to the inner child window before they are dispatched, and
		/// forwards them as MouseEventArgs to the given handler.
		/// </summary>
		private class PropertyGridMessageFilter : IMessageFilter {
			private Control control;	// The control to be filtered
			private MouseEventHandler mouseUp;	// The method to be called
			
			/// <summary>Initializes a new instance of the <see cref="PropertyGridMessageFilter"/> class.</summary>
			public PropertyGridMessageFilter(Control inControl, MouseEventHandler inMouseEventHandler) {
				control = inControl;
				mouseUp = inMouseEventHandler;
			}
			
			/// <summary>
			/// Filters out a message before it is dispatched.
			/// </summary>
			public bool PreFilterMessage(ref Message m) {
				// Only messages for the captured child's own window are handled. The IsDisposed
				// check prevents reading Handle after the child has been disposed, because the
				// filter outlives it.
				if (control != null && !control.IsDisposed && m.HWnd == control.Handle && mouseUp != null) {
					MouseButtons button = MouseButtons.None;
					switch (m.Msg) {
						case 514: button = MouseButtons.Left; break;
						case 517: button = MouseButtons.Right; break;
					}
					if (button != MouseButtons.None) {
						// LParam holds the client coordinates: the low 16 bits are x and the high
						// bits are y. For example, 0x00200010 gives x = 16 and y = 32.
						MouseEventArgs me = new MouseEventArgs(button, 1, m.LParam.ToInt32() & 0xFFFF, m.LParam.ToInt32() >> 16, 0);
						mouseUp(control, me);
					}
				}
				
				// Returning false lets the message continue to its window, so the grid still
				// handles the click itself.
				return false;
			}
		}

		#region IControl Members

		/// <summary>
		/// Occurs when the IsShown property has changed.
		/// </summary>
		[CategoryAttribute("ZalsaNia"), DescriptionAttribute("This event is raised when the IsShown property has changed.")]
		public event EventHandler IsShownChanged;
		
		/// <summary>
		/// Occurs when the context menu is about to be shown.
		/// </summary>
		[CategoryAttribute("ZalsaNia"), DescriptionAttribute("This event is raised when the context menu is about to be shown.")]
		public event ContextMenuStripShowingEventHandler ContextMenuStripShowing;

		/// <summary>
		/// Gets or sets the tab index of the <see cref="PropertyGrid"/>
		/// </summary>
		/// <value>The index.</value>
		[Localizable(false)]
		public new int TabIndex { get { return base.TabIndex; } set { base.TabIndex = value; } }
		
		/// <summary>
		/// Gets or sets the margin of the <see cref="PropertyGrid"/>, in pixels.
		/// </summary>
		/// <returns>A <see cref="T:System.Windows.Forms.Padding" /> that represents the margin, in pixels, around and outside the control. The default is Padding(3).</returns>
		[Localizable(false)]
		public new Padding Margin { get { return base.Margin; } set { base.Margin = value; } }

		/// <summary>
		/// Gets or sets the padding of the <see cref="PropertyGrid"/>, in pixels.
		/// </summary>
		/// <returns>A <see cref="T:System.Windows.Forms.Padding" /> that represents the padding, in pixels, within the control. The default is Padding(0).</returns>
		[Localizable(false)]
		public new Padding Padding { get { return base.Padding; } set { base.Padding = value; } }
		
		/// <summary>
		/// Gets or sets the anchor of the <see cref="PropertyGrid"/>.
		/// </summary>
		/// <value>The anchor.</value>
		[Localizable(false)]
		public new AnchorStyles Anchor { get { return base.Anchor; } set { base.Anchor = value; } }
	
		/// <summary>
		/// Gets or sets the dock.
		/// </summary>
		/// <value>The dock.</value>
		[Localizable(false)]
		public override DockStyle Dock { get { return base.Dock; } set { base.Dock = value; } }
		
		/// <summary>
		/// Gets or sets the enabled property.
		/// </summary>
		[Localizable(false)]
		public new bool Enabled { get { return base.Enabled; } set { base.Enabled = value; } }
		
		/// <summary>
		/// Gets a value indicating whether keyboard interface cues (access keys) are shown in the <see cref="PropertyGrid"/> control.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if the keyboard interface cues should be shown; otherwise, <c>false</c>. The default is <c>false</c>.
		/// </value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected sealed override bool ShowKeyboardCues { get { return false; } }

		/// <summary>
		/// Gets or sets the font of the text displayed by the control.
		/// </summary>
		/// <value>The font.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Font Font { get { return base.Font; } set { base.Font = value; } }
		
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="PropertyGrid"/> is displayed.
		/// </summary>
		/// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Visible property cannot be used, use IsShown.", true)]
		public new bool Visible { get { return base.Visible; } set { base.Visible = value; } }
		
		/// <summary>
		/// Forbidden because hides forms to froms in the system menu. Use <see cref="IsShownChanged"/> event.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("VisibleChanged event cannot be used, use IsShownChanged.", true)]
		public new event EventHandler VisibleChanged;
		/// <summary>
		/// Prevents VisibleChanged event raising
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e) {
			// Any subscriber to the hidden VisibleChanged event makes this throw; visibility
			// changes must be observed through IsShownChanged instead.
			if (VisibleChanged != null)
				throw new NotSupportedException("VisibleChanged event cannot be used, use IsShownChanged.");
			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// A string describing the accessible description of the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public new String AccessibleDescription { get { return base.AccessibleDescription; } set { base.AccessibleDescription = value; } }

		/// <summary>
		/// A string descibing the accessible name of the control.
		/// </summary>
		/// <returns>
		/// The string representing the accessible name of the control. The default is an empty string ("").
		/// </returns>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public new String AccessibleName { get { return base.AccessibleName; } set { base.AccessibleName = value; } }

		/// <summary>
		/// Gets or sets the text descriptions that can be used by accessibility client application.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public new AccessibleRole AccessibleRole { get { return base.AccessibleRole; } set { base.AccessibleRole = value; } }

		/// <summary>
		/// Gets or sets a value indicating whether the PropertyGrid automatically resizes to fit its contents.
		/// </summary>
		/// <returns>true if the PropertyGrid control is automatically resized to fit its contents; otherwise, false.The default is false.</returns>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize { get { return base.AutoSize; } set { base.AutoSize = value; } }
		
		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		/// <returns>A <see cref="T:System.Drawing.Color"/> that represents the background color of the control. The default is the value of the <see cref="P:System.Windows.Forms.Control.DefaultBackColor"/> property.</returns>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor { get { return base.BackColor; } set { base.BackColor = value; } }

		/// <summary>
		/// Gets or sets the background image displayed in the control.
		/// </summary>
		/// <returns>An <see cref="T:System.Drawing.Image"/> that represents the image to display in the background of the control.</returns>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage { get { return base.BackgroundImage; } set { base.BackgroundImage = value; } }
		
		/// <summary>
		/// Gets or sets the background image layout as defined in the <see cref="T:System.Windows.Forms.ImageLayout"/> enumeration.
		/// </summary>
		/// <returns>One of the <see cref="T:System.Windows.Forms.ImageLayout"/> values. The default is Tile.</returns>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout { get { return base.BackgroundImageLayout; } set { base.BackgroundImageLayout = value; } }

		/// <summary>
		/// Gets or sets a value indicating whether the control causes validation to be performed on any controls requiring validation, when it receives focus.
		/// </summary>
		/// <returns>true if the control causes validation on any controls requiring validation; otherwise, false. The default is true.</returns>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public bool CausesValidation { get { return base.CausesValidation; } set { base.CausesValidation = value; } }
		
		/// <summary>
		/// Gets or sets the shortcut menu associated with this control.
		/// </summary>
		/// <returns>The context menu strip that represents the pop-up menu associated with this control. The default is null.</returns>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public new ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip ContextMenuStrip { get { return base.ContextMenuStrip as ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip; } set { base.ContextMenuStrip = value; } }

		/// <summary>
		/// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
		/// </summary>
		/// <returns>A <see cref="T:System.Windows.Forms.Cursor"/> that represents the cursor to display when the mouse pointer is over the control.</returns>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public override Cursor Cursor { get { return base.Cursor; } set { base.Cursor = value; } }

		/// <summary>
		/// Gets or sets the Input Method Editor (IME) mode of the control.
		/// </summary>
		/// <returns>One of the <see cref="T:System.Windows.Forms.ImeMode"/> values. The default is <see cref="F:System.Windows.Forms.ImeMode.NoControl"/>.</returns>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public ImeMode ImeMode { get { return base.ImeMode; } set { base.ImeMode = value; } }

		/// <summary>
		/// Gets or sets a value indicating whether the text in the <see cref="PropertyGrid"/> is right-aligned.
		/// </summary>
		/// <returns>One of the <see cref="T:System.Windows.Forms.RightToLeft"/> values. The default is <see cref="F:System.Windows.Forms.RightToLeft.Inherit"/>.</returns>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public override RightToLeft RightToLeft { get { return base.RightToLeft; } set { base.RightToLeft = value; } }

		/// <summary>
		/// Gets or sets the object that contains data about the control.
		/// </summary>
		/// <returns>An optional argument of type <see cref="T:System.Object"/> that represents the data that you want to associate with the control. The default is null.</returns>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public new object Tag { get { return base.Tag; } set { base.Tag = value; } }

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="PropertyGrid"/> control displays the wait cursor.
		/// </summary>
		/// <returns>true to show the wait cursor; otherwise, false.</returns>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public new bool UseWaitCursor { get { return base.UseWaitCursor; } set { base.UseWaitCursor = value; } }

		/// <summary>
		/// Processes the Tab key in the forward or backward direction in this <see cref="PropertyGrid"/> control.
		/// </summary>
		/// <param name="inForward">If true, the key was processed in the forward direction; otherwise, false</param>
		/// <returns>
		/// If the key was successfully processed, then false; otherwise, true.
		/// </returns>
		protected override bool ProcessTabKey(bool inForward) {
			// Controls[2] is taken to be the internal grid view. Its private "allGridEntries"
			// field is read by reflection, so this depends on the framework's internal layout; if
			// the field is missing, allGridEntriesField is null and the next line throws.
			Control gridViewControl = Controls[2];
			FieldInfo allGridEntriesField = gridViewControl.GetType().GetField("allGridEntries", BindingFlags.NonPublic | BindingFlags.Instance);
			// Copies the entries into a list so the current position can be found with IndexOf.
			List<GridItem> gridItems = (allGridEntriesField.GetValue(gridViewControl) as System.Collections.IEnumerable).Cast<GridItem>().ToList();
			
			// Retrieve current index
			int indexOfActiveControl = gridItems.IndexOf(SelectedGridItem);
				
			// Select the next gridItem
			if (inForward) {
				// Tab wraps around: from the last entry it goes back to the first. If
				// SelectedGridItem is not in the list, IndexOf returns -1 and the first entry is
				// selected.
				if (indexOfActiveControl < gridItems.Count - 1) {
					GridItem gridItem = gridItems[indexOfActiveControl + 1];	// select the next control
					gridItem.Select();
				}
				else {
					GridItem gridItem = gridItems[0];	// select the first ocntrol
					gridItem.Select();
				}
				// Always returning true keeps Tab inside the grid, so focus never moves on to the
				// next control by this key.
				return true;	// The Tab key has been processed
			}
			else {
				// Shift+Tab wraps from the first entry to the last. An index of -1 also falls
				// through to the last entry.
				if (indexOfActiveControl > 0) {
					GridItem gridItem = gridItems[indexOfActiveControl - 1];	// select the previous control
					gridItem.Select();
				}
				else {
					// With an empty entry list, Count - 1 is -1 and this indexer throws.
					GridItem gridItem = gridItems[gridItems.Count - 1];	// select the last control
					gridItem.Select();
				}
				return true;	// The Tab key has been processed
			}
		}
	
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			// The menu created on right-click belongs to this control, so it is released together
			// with it.
			if (disposing) {
				if (ContextMenuStrip != null) {
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}
			}
			base.Dispose(disposing);
		}

		private void OnIsShownChanged(EventArgs e) {
			if (IsShownChanged != null)
				IsShownChanged(this, e);
		}
		
		/// <summary>
		/// Gets or set a value indicating whether the <see cref="PropertyGrid"/> is displayed.
		/// </summary>
		[CategoryAttribute("ZalsaNia"), DescriptionAttribute("Tells or sets whether the control is displayed."), DefaultValueAttribute(true)]
		
		public bool IsShown {
			get { return isShown; }
			set {
				// Setting the same value again does nothing and raises no event.
				if (isShown == value)
					return;

				isShown = value;
				// In design mode only the flag is stored; the real visibility stays unchanged and
				// no event is raised. Because the flag is already updated, setting the same value
				// again later will also be skipped.
				if (IsDesigned)
					return;

				base.Visible = value;
				OnIsShownChanged(EventArgs.Empty);
			}
		}
		private bool isShown;

		/// <summary>
		/// Gets the dialog that contains this control
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialog Dialog { get { return ZalsaNia.Kernel.WX.Dialogs.Tools.SearchParentDialog(this); } }

		/// <summary>
		/// Gets a value indicating whether the control managed by the current designer instance is sited on the design surface.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDesigned { get { return DesignMode || ZalsaNia.Kernel.WX.Controls.Tools.Tools.IsDesigned(this); } }
		
		/// <summary>
		/// Gets the PaneTitle located over this control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PaneTitle PaneTitle { get { return paneTitle; } set { paneTitle = value; } }
		private PaneTitle paneTitle;
		
		#endregion
	}

	#pragma warning restore 618
}
