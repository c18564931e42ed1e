using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Design;
using System.Drawing;
using System.Collections.Generic;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.EnhancedContainers;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.SX.Drawing;
using Color = System.Drawing.Color;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Represents an enhanced tab.
	/// </summary>
	[Designer(typeof(System.Windows.Forms.Design.ParentControlDesigner))]
	public class TabPage : System.Windows.Forms.TabPage, IExplicitCurrentErrorControl, ICurrentErrorControl, IControl, IEnhancedContainer, IKeyForHelpControl, IPaneLayoutControl, ILayoutControl
	{
		#region Attributes

		// CurrentError
		private static Size defaultImageSize = Size.Empty;
		private string currentError = null;
		private bool managesCurrentError = true;


		// Current error.
		private string childCurrentError = null;


		// Text.
		private string text = null;


        // Checkbox on tabs
        private bool isCheckable = false;
        private bool isActivatedOnCheck;
		private bool isChecked = false;

		
		// KeyForHelp
		private string controlKeyForHelp = null;


		// Layouts
		private IEnhancedContainer parentEnhancedContainer = null;
		private List<IEnhancedContainer> childEnhancedContainers = new List<IEnhancedContainer>();
        private bool isLayoutUptodate = false;

		// Margins and spacings
		private const int topMargin = 0;
		private const int bottomMargin = 0;
		private const int leftMargin = 0;
		private const int rightMargin = 0;
		private const int shortVerticalSpacing = 0;
		private const int verticalSpacing = 4;
		private const int paneTitleLeftMargin = 0;
		private const int paneTitleRightMargin = 0;
		private const int indentWidth = 6;

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    public TabPage()
		{
			this.BackColor = ZalsaNia.Kernel.WX.Drawing.Colors.DialogBackColor;
			this.ForeColor = ZalsaNia.Kernel.WX.Drawing.Colors.DialogTextColor;
            DoubleBuffered = true;
		}

		#endregion

		#region Events

		/// <summary>
		/// This event is raised when the Checked property has changed.
		/// </summary>
		[Category("ZalsaNia"), Description("This event is raised when the Checked property has changed.")]
		public event System.EventHandler CheckedChanged;

		/// <summary>
		/// This event is raised when the IsShown property has changed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event System.EventHandler IsShownChanged;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the default image size according to current DPI.
		/// </summary>
		public static Size DefaultImageSize
		{
			get
			{
				// Lazy init: a 16x16 bitmap becomes 24x24 at 150% scaling.
				if (defaultImageSize.IsEmpty)
					defaultImageSize = DpiHelper.GetScaledBitmapSize(new Size(16, 16));

				return defaultImageSize;
			}
		}

		/// <summary>
		/// Gets this control's child controls.
		/// </summary>
		public new ZalsaNia.Kernel.WX.Controls.ControlCollection Controls
		{
			get
			{
				// This cast succeeds because CreateControlsInstance always returns this collection
				// type.
				return base.Controls as ZalsaNia.Kernel.WX.Controls.ControlCollection;
			}
		}

		/// <summary>
		/// Gets the dialog.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ZalsaNia.Kernel.WX.Dialogs.Dialog Dialog
		{
			get
			{
				return ZalsaNia.Kernel.WX.Dialogs.Tools.SearchParentDialog(this);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this control is being designed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDesigned
		{
			get
			{
				if (this.DesignMode)
					return true;

				return Tools.IsDesigned(this);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this control is shown (always true).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsShown
		{
			// Pages are always shown; the setter ignores values, so IsShownChanged is never raised
			// by this class.
			get { return true; }
			set { }
		}

		/// <summary>
		/// Gets or sets the pane title (none for a tab page).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PaneTitle PaneTitle
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// Gets the tab control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private TabControl TabControl
		{
			get
			{
				return this.Parent as TabControl;
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether this page is checkable.
        /// </summary>
        [Category("ZalsaNia"), Description("Tells or sets whether the page has a checkable title.")]
		[DefaultValue(false)]
		public bool IsCheckable
		{
			get { return isCheckable; }
			set
			{
                // Changing the checkbox changes the width left for the text, so every tab title is
                // re-fitted.
                if (isCheckable == value)
                    return;

				isCheckable = value;
				if (TabControl != null)
					TabControl.UpdateBaseTexts();
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether this page is activated if it is checked.
        /// </summary>
        [Category("ZalsaNia"), Description("Tells or sets whether the tab page is activated when it is being checked.")]
        [DefaultValue(false)]
        public bool IsActivatedOnCheck
        {
            get
            {
                return isActivatedOnCheck;
            }
            set
            {
                isActivatedOnCheck = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this page is checked.
        /// </summary>
        [Category("ZalsaNia"), Description("Tells or sets whether the page title is checked.")]
		[DefaultValue(false)]
		public bool Checked
		{
			get
			{
                return isChecked;
			}
			set
			{
                // No-op on an unchanged value, so CheckedChanged fires only on real transitions.
                if (isChecked == value)
                    return;

                isChecked = value;

                // Setting Checked makes the page checkable. That triggers UpdateBaseTexts, so the
                // title is re-fitted to leave room for the glyph.
                if (!IsCheckable)
                    IsCheckable = true;

                // The checkbox is repainted at once through a temporary Graphics, without a full
                // tab-control invalidate. This is skipped before the handle exists; the first
                // paint then draws the current state.
                if (TabControl != null && TabControl.Created && TabControl.IsHandleCreated)
                {
                    using (Graphics g = TabControl.CreateGraphics())
                    {
                        TabControl.DrawCheckBox(this, g);
                    }
                }

                // The event is raised after the state change and the repaint, so handlers see the
                // new value drawn.
                OnCheckedChanged(EventArgs.Empty);
			}
		}

        /// <summary>
        /// Gets or sets a value identifying the key to use for this control in a directory of help files (for instance, topic or theme).
        /// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string ControlKeyForHelp
		{
			get
			{
				return controlKeyForHelp;
			}

			set
			{
				controlKeyForHelp = value;
			}
		}

        /// <summary>
        /// Gets or sets the text to show in this tab.
        /// </summary>
        public new string Text
		{
			get
			{
				return text;
			}
			set
			{
				// The logical text is kept apart from base.Text, which holds the padded or trimmed
				// form shown in the header. Reading Text always returns the unmodified value.
				if (text == value)
					return;

                text = value;

				if (TabControl != null)
					TabControl.UpdateBaseTexts();
			}
		}

        /// <summary>
        /// Gets or sets the background color for this control.
        /// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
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

		/// <summary>
		/// Gets or sets the index to the image displayed on this tab.
		/// </summary>

		[Localizable(false),
			Editor("SWF.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor)),
			TypeConverter(typeof(System.Windows.Forms.ImageIndexConverter)),
			RefreshProperties(RefreshProperties.Repaint),
			Description("Gets or sets the index to the image displayed on this tab."),
			DefaultValue(-1)]
		public new int ImageIndex
		{
			get
			{
				return base.ImageIndex;
			}
			set
			{
                // The image takes header width, so titles are re-fitted whenever the index
                // changes.
                if (base.ImageIndex == value)
                    return;

                base.ImageIndex = value;

				if (TabControl != null)
					TabControl.UpdateBaseTexts();
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether scrollbars are displayed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoScroll
		{
			get
			{
				return base.AutoScroll;
			}
			set
			{
				base.AutoScroll = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a control and all its child controls are 
		/// drawn to an offscreen bitmap and then that bitmap is drawn to the screen.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override bool DoubleBuffered
		{
			get
			{
				return base.DoubleBuffered;
			}
			set
			{
				base.DoubleBuffered = value;
			}
		}

		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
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


		/// <summary>
		/// Gets or sets a value indiacting whether this control's layout is updated.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool IsLayoutUptodate
		{
			get { return isLayoutUptodate; }
			set { isLayoutUptodate = value; }
		}

		#endregion

		#region Methods

		// Dispose.
		/// <summary>
		/// Releases the unmanaged resources used by the System.Windows.Forms.Control
		/// and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources; 
		/// false to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The page owns its context menu and disposes of it with itself.
				if (ContextMenuStrip != null)
				{
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}

				// The page is unregistered from error tracking so the manager holds no reference
				// to a disposed control.
				CurrentErrorControlManager.UnregisterControls(this);

                // When checking is on, the object is watched after disposal to confirm it gets
                // collected.
                if (ZalsaNia.Kernel.SX.GC.IsCheckingOn)
                    ZalsaNia.Kernel.SX.GC.CheckIfObjectIsCollected(this);
			}

			base.Dispose(disposing);
		}
        #endregion

        #region Overridable method operational implementations

        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <param name="msg">
        /// A System.Windows.Forms.Message, passed by reference, that represents the Win32
        /// message to process.
        /// </param>
        /// <param name="keyData">One of the System.Windows.Forms.Keys values that represents the key to process.</param>
        /// <returns>
        /// true to indicate that the key was processed by this control and does not have
        /// to be processed further; otherwise, false.
        /// </returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Help keys get the first chance, before the standard command keys.
			if (Tools.ProcessCmdKeyForHelp(this, ref msg, keyData))
				return true;
		
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Paints the control.
		/// </summary>
		/// <param name="e">
		/// A PaintEventArgs that contains information about the control to paint.
		/// </param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The whole client area is filled here. OnPaintBackground is left empty to avoid
			// painting twice, which together with double buffering avoids flicker.
			e.Graphics.FillRectangle(Renderer.DialogBackBrush, this.ClientRectangle);

			// User Paint handlers run after the fill, so their drawing stays on top.
			RaisePaintEvent(this, e);
		}

		/// <summary>
		/// Paints the background of the control.
		/// </summary>
		/// <param name="e">
		/// A PaintEventArgs that contains information about the control to paint.
		/// </param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		/// <summary>
		/// Raises the CheckedChanged event.
		/// </summary>
		/// <param name="e">
		/// An EventArgs that contains the event data.
		/// </param>
		protected virtual void OnCheckedChanged(EventArgs e)
		{
			if (CheckedChanged != null)
				CheckedChanged(this, e);
		}

		/// <summary>
		/// Raises the IsShownChanged event.
		/// </summary>
		/// <param name="e">
		/// An EventArgs that contains the event data.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnIsShownChanged(EventArgs e)
		{
			if (IsShownChanged != null)
				IsShownChanged(this, e);
		}

		/// <summary>
		/// Raises the FontChanged event.
		/// </summary>
		/// <param name="e">
		/// An EventArgs that contains the event data.
		/// </param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			// The font change alters measured text widths; the title must be re-fitted.
			if (TabControl != null)
				TabControl.UpdateBaseTexts();
		}

		/// <summary>
		/// Raises the ParentChanged event.
		/// </summary>
		/// <param name="e">
		/// An EventArgs that contains the event data.
		/// </param>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			// Once the page is attached to a tab control, the title can be fitted for the first
			// time.
			if (TabControl != null)
				TabControl.UpdateBaseTexts();
		}

		/// <summary>
		/// Updates the base text if necessary.
		/// </summary>
		internal void UpdateBaseText()
		{
			// Measuring tab rectangles needs the tab control's handle, and GetTabAvailableWidth
			// throws without one. Until the handle exists the base text is left as it is;
			// UpdateBaseTexts on the tab control is expected to run again later.
			if (TabControl == null || !TabControl.IsHandleCreated)
				return;

			// Start by trying to display the text as it is.
			base.Text = text;

			// Get the available width for this tab.
			int width = GetTabAvailableWidth();
			// -1 means this page is not in its parent's TabPages. Zero or less means nothing fits
			// beside the image, checkbox and error icon, so the raw text is kept.
			if (width <= 0)
				return;

			// We need to at least display all the text, or some place for dots.
			StringBuilder sb = new StringBuilder(text);

			// pageTextWidth is measured once, from the unpadded text, plus 30 px of slack. It
			// stays the target for both loops below. For example, text measuring 70 px gives a
			// target of 100 px.
			using (Graphics g = CreateGraphics())
			{
				// Get the page text width.
				int pageTextWidth = g.MeasureString(sb.ToString(), this.Font).ToSize().Width + 30;

				// It may happen that the string is too long at the beggining (from the designer for instance).
				if (pageTextWidth >= this.TabControl.ItemSize.Width)
				{
					// Monitor the available size.
					int oldWidth = width;

					// Reduce the width till needed.
					while (sb.Length > 0 && pageTextWidth < width)
					{
						// Reduce by 1.
						sb.Remove(0, 1);
						// Each trimmed text is pushed to the base so the native tab resizes before
						// the width is read again. The loop stops as soon as the tab width stops
						// changing, so a fixed-width tab never loops through the whole string.
						base.Text = sb.ToString();

						// Get the new available width.
						width = GetTabAvailableWidth();

						// If the width did not change, don't go on.
						if (width == oldWidth)
							break;

						// Store the new width.
						oldWidth = width;
					}
				}

				// We need to increase the length so that all the text could be displayed.
				while (pageTextWidth > width)
				{
					// Add 1.
					sb.Append(" ");
					// Trailing spaces make the native tab wider while the visible text stays the
					// same. This repeats until the space beside the glyphs reaches the target.
					// With a target of 100 and 80 available, spaces are added until the width
					// reaches 100.
					base.Text = sb.ToString();

					int newWidth = GetTabAvailableWidth();
					// If one more space did not widen the tab (fixed item size, or a maximum
					// reached), padding stops here rather than looping forever.
					if (newWidth <= width)
						break;

					width = newWidth;
				}		
			}
		}

		/// <summary>
		/// Gets the tab available width.
		/// </summary>
		/// <returns>The available width.</returns>
		private int GetTabAvailableWidth()
		{
			// Callers must check IsHandleCreated on the tab control first; GetTabRect has no
			// meaning without a handle.
			if (!TabControl.IsHandleCreated)
				throw new Exception("GetTabAvailableWidth should not be called if TabControl handle is not created.");

			// Get this page index.
			int pageIndex = TabControl.TabPages.IndexOf(this);
			// The page may still be attached by Parent while being removed from TabPages. Callers
			// treat -1 as "no width".
			if (pageIndex == -1)
				return -1;

			// Get the real width available for this tab.
			int width = TabControl.GetTabRect(pageIndex).Width;

			// Consider the image if needed.
			if (ImageIndex != -1 && TabControl.ImageList != null)
				width -= TabControl.ImageList.ImageSize.Width;

			// Consider the checkbox if needed.
            if (IsCheckable)
            {
                // The glyph is measured with the unchecked state only. The same size is assumed
                // for the checked state, so checking does not change the layout.
                Size glyphSize = Size.Empty;
                using (Graphics g = CreateGraphics())
                {
                    glyphSize = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal);
                }

                // Every element drawn in the tab header (image, checkbox, error icon) takes its
                // width from what is left for text. These subtractions must match what the tab
                // control draws.
                width -= glyphSize.Width;
            }

            // Consider the error if needed.
            if (CurrentError != null)
				width -= CurrentErrorControlManager.ErrorIconWidth;

			// The result can be zero or negative when the header is narrower than its decorations.
			return width;
		}

		/// <summary>
		/// Gets the check box rectangle.
		/// </summary>
		internal Rectangle GetCheckBoxRect()
		{
			// Check.
			if (TabControl == null)
				return Rectangle.Empty;

			// Get the rectangle of this tab.
			Rectangle rect = TabControl.GetTabRect(TabControl.TabPages.IndexOf(this));

			// Get the rectangle of the glyph.
			Graphics g = CreateGraphics();
            // GetCheckBoxRect uses the same glyph measurement as GetTabAvailableWidth, so the
            // reserved width and the drawn box stay the same size.
            Size glyphSize = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal);
			g.Dispose();

			// Change position.
			rect.X += 3;
			// The glyph is centred vertically in the tab. For a 20 px tab and a 13 px glyph, it is
			// offset by 3 (integer division).
			rect.Y += (rect.Height - glyphSize.Height) / 2;
			rect.Width = glyphSize.Width;
			rect.Height = glyphSize.Height;

			// Consider the image if necessary.
			if (ImageIndex != -1 && TabControl.ImageList != null)
				rect.X = rect.X + TabControl.ImageList.ImageSize.Width;

			// X is 3 px inside the tab, then shifted right past the image when there is one, so
			// the checkbox is drawn after the image.
			return rect;
		}

		/// <summary>
		/// Raises the Layout event.
		/// </summary>
		/// <param name="levent">
		/// A LayoutEventArgs that contains the event data.
		/// </param>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Enables or disables this tab.
		/// </summary>
		/// <param name="inEnable">true to enable; false to disable.</param>
		public void EnableTab(bool inEnable)
		{
			this.Enabled = inEnable;

			// Child controls are set one by one as well as the page. Parent is then invalidated so
			// the tab header repaints in its enabled or disabled look.
			foreach (System.Windows.Forms.Control control in Controls)
				control.Enabled = inEnable;

		    Parent?.Invalidate();
		}

		#endregion

		#region Layout management

		/// <summary>
		/// Gets a value indicating whether this control manages current error controls.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(true)]
		public virtual bool ManagesCurrentErrorControls
		{
			get { return true; }
		}

		/// <summary>
		/// Gets the parent enhanced container.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		IEnhancedContainer IEnhancedContainer.ParentEnhancedContainer
		{
			get { return parentEnhancedContainer; }
			set { parentEnhancedContainer = value; }
		}

		/// <summary>
		/// Gets the child enhanced containers.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		List<IEnhancedContainer> IEnhancedContainer.ChildEnhancedContainers
		{
			get { return childEnhancedContainers; }
		}

		/// <summary>
		/// Gets or sets the child current error.
		/// </summary>
		string IEnhancedContainer.ChildCurrentError
		{
			get
			{
				return childCurrentError;
			}
			set
			{
				if (childCurrentError == value)
					return;

				childCurrentError = value;

				// A child error change travels up through the error manager, which then calls back
				// through the explicit interface.
				UpdateCurrentError();
			}
		}

        /// <summary>
        /// Gets a value indicating whether this control is in auto layout mode.
        /// </summary>
        private bool AutoLayout
		{
			// Auto layout follows the owning tab control. A page with no tab control never lays
			// itself out.
			get { return TabControl != null && TabControl.AutoLayout; }
		}

		/// <summary>
		/// Gets a value indicating whether this control manages its layout.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ManagesLayout
		{
			get
			{
                return AutoLayout;
            }
		}

		/// <summary>
		/// Gets the standard top margin for child controls.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int TopMargin
		{
			get { return topMargin; }
		}

		/// <summary>
		/// Gets the standard bottom margin for child controls.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int BottomMargin
		{
			get { return bottomMargin; }
		}

		/// <summary>
		/// Gets the standard left margin for child controls.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int LeftMargin
		{
			get { return leftMargin; }
		}

		/// <summary>
		/// Gets the standard right margin for child controls.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int RightMargin
		{
			get { return rightMargin; }
		}

		/// <summary>
		/// Gets the standard left margin for panes.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int PaneTitleLeftMargin
		{
			get { return paneTitleLeftMargin; }
		}

		/// <summary>
		/// Gets the standard right margin for panes.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int PaneTitleRightMargin
		{
			get { return paneTitleRightMargin; }
		}

		/// <summary>
		/// Gets the standard indent width when indentation is used.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int IndentWidth
		{
			get { return indentWidth; }
		}

		/// <summary>
		/// Gets the standard vertical spacing between child controls.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VerticalSpacing
		{
			get { return verticalSpacing; }
		}

		/// <summary>
		/// Gets the standard short vertical spacing between child controls.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ShortVerticalSpacing
		{
			get { return shortVerticalSpacing; }
		}

		/// <summary>
		/// Changes a child control position in the Z order.
		/// </summary>
		public void ChangeControlZOrder(System.Windows.Forms.Control inControl, int inNewZOrder)
		{
			// The change is applied later by UpdateControlsOrder.
			// Only the last operation is taken into account.
			controlToReorder = inControl;
			// The reorder is only recorded here. A later call replaces an earlier one, so only the
			// last request survives until UpdateControlsOrder.
			controlToReorderZOrder = inNewZOrder;
		}

		private System.Windows.Forms.Control controlToReorder = null;
		private int controlToReorderZOrder = -1;

		/// <summary>
		/// Updates the Z order of child controls if necessary.
		/// </summary>
		public void UpdateControlsOrder()
		{
			// Check.
			if (controlToReorder == null || controlToReorderZOrder == -1)
				return;

			// The recorded control may have been removed meanwhile. The request then stays pending
			// and is not cleared.
			if (!Controls.Contains(controlToReorder))
				return;

			// Set the new Z order.
			if (AutoLayout)
				this.Controls.SetChildIndex(controlToReorder, controlToReorderZOrder);

			// Reinit.
			controlToReorder = null;
			// The request is cleared even when auto layout is off, so it is not replayed later.
			controlToReorderZOrder = -1;
		}

		/// <summary>
		/// Gets a value indicating whether the control is a internal control.
		/// </summary>
		/// <param name="inControl">Control to test.</param>
		/// <returns>true if the control is an internal control; false otherwise.</returns>
		public virtual bool IsInternalControl(System.Windows.Forms.Control inControl)
		{
			return false;
		}

		/// <summary>
		/// Creates the control collection for this control.
		/// </summary>
		protected override System.Windows.Forms.Control.ControlCollection CreateControlsInstance()
		{
			// We shadow the default Controls property.
			// We need to track control addition and removal.
			return new ZalsaNia.Kernel.WX.Controls.ControlCollection(this);
		}

		/// <summary>
		/// Gets or sets a value indicating whether this control layout is being updated.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsUpdatingLayout
		{
			get { return isUpdatingLayout; }
			set { isUpdatingLayout = value; }
		}
		private bool isUpdatingLayout = false;

		/// <summary>
		/// Updates control's layout if necessary.
		/// </summary>
		public virtual void InvalidateLayout()
		{
			// Layout is deferred until the dialog has loaded and auto layout is on. Nested calls
			// during an update are ignored through IsUpdatingLayout.
			if (Dialog == null)
				return;

			if (!Dialog.IsLoaded)
				return;

			if (!AutoLayout)
				return;

			if (IsUpdatingLayout)
				return;

			// Get the top most layout control and update it.
			ILayoutControl topMostLayoutControl = Tools.SearchTopMostLayoutControl(this);
			// Only the top-most layout control does the work, so a change in a nested pane reflows
			// the whole tree once. A layout control that cannot be found at all is treated as an
			// error.
			if (topMostLayoutControl == this)
			{
				UpdateLayout();
				this.Invalidate();
				
			}
			else if (topMostLayoutControl != null)
			{
				topMostLayoutControl.InvalidateLayout();
			}
			else
			{
				throw new Exception("Unable to update the layout.");
			}
		}

        /// <summary>
        /// Updates the layout.
        /// </summary>
        protected virtual void UpdateLayout()
        {
            if (Dialog == null)
                return;
                      
            // Pane layout uses the margins and spacings of this page: all zero except a 4 px
            // vertical spacing and a 6 px indent.
            if (AutoLayout)
                UserPane.UpdatePaneLayout(this);
        }

		#endregion

		#region Current Error management

		/// <summary>
		/// Sets the CurrentError property.
		/// </summary>
		/// <param name="inError">Error to set.</param>
		void IExplicitCurrentErrorControl.SetCurrentError(string inError)
		{
			if (currentError == inError)
				return;

			// A new error adds or removes the error icon width in the header, so titles are
			// re-fitted.
			currentError = inError;

			if (TabControl != null)
				TabControl.UpdateBaseTexts();
		}

		/// <summary>
		/// Calls the UpdateCurrentError method.
		/// </summary>
		/// <param name="outError">Out parameter to get the error.</param>
		/// <returns>true is the current error has been updated; false otherwise.</returns>
		bool IExplicitCurrentErrorControl.NotifyUpdateCurrentError(out string outError)
		{
			return UpdateCurrentError(out outError);
		}

		/// <summary>
		/// Raises the CurrentErrorChanged event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		void IExplicitCurrentErrorControl.NotifyCurrentErrorChanged(EventArgs e)
		{
			OnCurrentErrorChanged(e);
		}

		/// <summary>
		/// Raises the UpdatingCurrentError event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		void IExplicitCurrentErrorControl.NotifyUpdatingCurrentError(UpdatingCurrentErrorEventArgs e)
		{
			OnUpdatingCurrentError(e);
		}


		/// <summary>
		/// This event is raised when the CurrentError property has changed.
		/// </summary>
		[Category("ZalsaNia"), Description("This event is raised when the CurrentError property has changed.")]
		public event System.EventHandler CurrentErrorChanged;


		/// <summary>
		/// This event is raised when the UpdateCurrentError method is called.
		/// </summary>
		[Category("ZalsaNia"), Description("This event is raised during UpdateCurrentError processing, if no CurrentError has been found.")]
		public event UpdatingCurrentErrorEventHandler UpdatingCurrentError;

		/// <summary>
		/// Gets the error to show in the Dialog's status bar if this control has the focus.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CurrentError
		{
			get
			{
				return currentError;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the management of the current error for this control is activated.
		/// </summary>
		[Category("ZalsaNia"), Description("Tells or sets whether the management of the current error is activated.")]
		[DefaultValue(true)]
		public bool ManagesCurrentError
		{
			get
			{
				return managesCurrentError;
			}

			set
			{
				managesCurrentError = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this control shows the error icon itself.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowsErrorIcon
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Updates the CurrentError property.
		/// </summary>
		public void UpdateCurrentError()
		{
			// The shared manager decides the final error, calling back NotifyUpdateCurrentError
			// and then SetCurrentError.
			CurrentErrorControl.UpdateCurrentError(this);
		}

		/// <summary>
		/// Updates the base CurrentError if necessary.
		/// To be overriden in derived classes to take into account the way rules are managed.
		/// If this method returns true, outError must be the new current error.
		/// </summary>
		/// <param name="outError">Out parameter to get the computed error.</param>
		/// <returns>true if this method could compute the new CurrentError according to managed rules; false otherwise.</returns>
		protected virtual bool UpdateCurrentError(out string outError)
		{
			// We manage the error of the child if any.
			outError = childCurrentError;
			// False tells the error manager this page has no rules of its own. The child's error
			// is only offered as the candidate value. Overrides that return true must set outError
			// to the final error.
			return false;
		}

		/// <summary>
		/// Raises the CurrentErrorChanged event.
		/// </summary>
		/// <param name="e">
		/// An System.EventArgs that contains the event data.
		/// </param>
		protected virtual void OnCurrentErrorChanged(EventArgs e)
		{
			if (CurrentErrorChanged != null)
				CurrentErrorChanged(this, e);
		}

		/// <summary>
		/// Raises the UpdatingCurrentError event.
		/// </summary>
		/// <param name="e">
		/// An System.EventArgs that contains the event data.
		/// </param>
		protected virtual void OnUpdatingCurrentError(UpdatingCurrentErrorEventArgs e)
		{
			if (UpdatingCurrentError != null)
				UpdatingCurrentError(this, e);
		}

		#endregion

		#region Explicit conversions

		#region bool

		bool IControl.Enabled
		{
			get
			{
				return Enabled;
			}

			set
			{
				Enabled = value;
			}
		}

		#endregion

		#endregion
	}
}
