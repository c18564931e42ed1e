using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX;

using ZalsaNia.Kernel.WX.Drawing;
using static ZalsaNia.Kernel.WX.Resources;
using ZalsaNia.Kernel.WX.Win32;
using ZalsaNia.Kernel.WX.Dialogs;

using Brushes = ZalsaNia.Kernel.WX.Drawing.Brushes;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// ZalsaNia'Kernel custom list view.
    /// </summary>
    public class ListView : System.Windows.Forms.ListView, IControl
    {
        private bool isShown;

        private PaneTitle paneTitle;

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        public ListView()
        {
            BackColor = Colors.DialogBackColor;
            ForeColor = Colors.DialogTextColor;

            // The header handler is attached here and attached again when gradient rows are turned
            // on, so it can run twice per header until they are turned off.
            DrawColumnHeader += LocalDrawColumnHeader;

            DoubleBuffered = true;

            // IsShown starts false, so this assignment makes the control visible and raises
            // IsShownChanged once.
            IsShown = true;
        }

        private bool hasGradientItems;

        /// <summary>
        /// Tells or sets whether items are drawn with a gradient background.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Tells or sets whether items are drawn with a gradient background.")]
        [DefaultValue(false)]
        public bool HasGradientItems
        {
            get { return hasGradientItems; }
            set
            {
                // The handlers are attached only when the value really changes, so the same
                // handler is never added twice for rows.
                if (hasGradientItems == value)
                    return;

                hasGradientItems = value;

                if (hasGradientItems)
                {
                    // The gradient top color becomes the background so that space without rows
                    // matches the row colors.
                    BackColor = Renderer.GradientTopColor;

                    // Owner drawing is needed for the item, sub-item and header handlers to be
                    // called at all.
                    OwnerDraw = true;

                    DrawItem += LocalDrawItem;
                    DrawSubItem += LocalDrawSubItem;
                    DrawColumnHeader += LocalDrawColumnHeader;
                    // Moving the mouse repaints the row under the pointer, so a hover state drawn
                    // by the system is painted over by the custom row colors.
                    MouseMove += LocalMouseMove;
                }
                else
                {
                    // Turning gradient rows off also detaches the header handler that the
                    // constructor attached, so only the overridden header drawing remains.
                    OwnerDraw = false;

                    DrawItem -= LocalDrawItem;
                    DrawSubItem -= LocalDrawSubItem;
                    DrawColumnHeader -= LocalDrawColumnHeader;
                    MouseMove -= LocalMouseMove;
                }
            }
        }

        private bool disableMouseWheel;

        /// <summary>
        /// Tells or sets whether mouse wheel is not handled.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisableMouseWheel
        {
            get { return disableMouseWheel; }
            set { disableMouseWheel = value; }
        }

        #region IControl + Browsable, DesignerSerializationVisibility, NotSupportedException

        /// <summary>
        /// Gets or sets a value indicating the order in which controls are visited when setting focus.
        /// </summary>
        [Localizable(false)]
        public new int TabIndex
        {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }

        /// <summary>
        /// Gets or sets the space, in pixels, external to a control.
        /// </summary>
        [Localizable(false)]
        public new Padding Margin
        {
            get { return base.Margin; }
            set { base.Margin = value; }
        }

        /// <summary>
        /// Gets or sets the space, in pixels, internal to a control.
        /// </summary>
        [Localizable(false)]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating how a control is anchored to its parent.
        /// </summary>
        [Localizable(false)]
        public new AnchorStyles Anchor
        {
            get { return base.Anchor; }
            set { base.Anchor = value; }
        }

        /// <summary>
        /// Gets or sets which control borders are docked to its parent control and determines how a control is resized with its parent.
        /// </summary>
        [Localizable(false)]
        public override DockStyle Dock
        {
            get { return base.Dock; }
            set { base.Dock = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is enabled.
        /// </summary>
        [Localizable(false)]
        public new bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the user interface is in the appropriate state to show or hide keyboard accelerators.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected sealed override bool ShowKeyboardCues { get { return false; } }

        /// <summary>
        /// Gets or sets the font of the text displayed by the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        /// <summary>
        /// This property is not supported.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Visible property cannot be used, use IsShown.", true)]
        public new bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        /// <summary>
        /// This event is not supported.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("VisibleChanged event cannot be used, use IsShownChanged.", true)]
        public new event EventHandler VisibleChanged;

        /// <summary>
        /// Raises the System.Windows.Forms.Control.VisibleChanged event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Any subscriber to the blocked event makes the control throw as soon as its
            // visibility changes.
            if (VisibleChanged != null)
                throw new NotSupportedException("VisibleChanged event cannot be used, use IsShownChanged.");

            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Gets or sets the description for the accessibility object that is reported to accessibility client applications.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string AccessibleDescription
        {
            get { return base.AccessibleDescription; }
            set { base.AccessibleDescription = value; }
        }

        /// <summary>
        /// Gets or sets the name of the control for use by accessibility client applications.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string AccessibleName
        {
            get { return base.AccessibleName; }
            set { base.AccessibleName = value; }
        }

        /// <summary>
        /// Gets or sets the accessible role of the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new AccessibleRole AccessibleRole
        {
            get { return base.AccessibleRole; }
            set { base.AccessibleRole = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control resizes based on its contents.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Gets or sets the background image displayed in the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }

        /// <summary>
        /// Gets or sets the background image layout as defined in the System.Windows.Forms.ImageLayout enumeration.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { base.BackgroundImageLayout = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control, or one of its child controls, when processing a mouse or keyboard event, requires validation.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool CausesValidation
        {
            get { return base.CausesValidation; }
            set { base.CausesValidation = value; }
        }

        /// <summary>
        /// Gets or sets the shortcut menu associated with the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return base.ContextMenuStrip; }
            set { base.ContextMenuStrip = value; }
        }

        /// <summary>
        /// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Cursor Cursor
        {
            get { return base.Cursor; }
            set { base.Cursor = value; }
        }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        /// <summary>
        /// Gets or sets the input method editor (IME) properties supported by the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ImeMode ImeMode
        {
            get { return base.ImeMode; }
            set { base.ImeMode = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control's elements are aligned to support locales using right-to-left fonts.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override RightToLeft RightToLeft
        {
            get { return base.RightToLeft; }
            set { base.RightToLeft = value; }
        }
        
        /// <summary>
        /// Gets or sets the object that contains data about the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new object Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control uses the wait cursor on operations that can be lengthy.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool UseWaitCursor
        {
            get { return base.UseWaitCursor; }
            set { base.UseWaitCursor = value; }
        }

        #endregion

        /// <summary>
        /// Performs the work of scaling the entire control and any child controls.
        /// </summary>
        /// <param name="factor">The factor by which the height and width of the control will be scaled.</param>
        /// <param name="specified">A System.Windows.Forms.BoundsSpecified value that specifies the bounds of the control to use when defining its scaling and position.</param>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // Column widths are not scaled by the base control, so in Details view each one is
            // scaled by the horizontal factor here; other views have no visible headers.
            base.ScaleControl(factor, specified);

            if (View == View.Details)
            {
                foreach (ColumnHeader columnHeader in Columns)
                    columnHeader.Width = (int)(columnHeader.Width * factor.Width);
            }
        }

        private void LocalDrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Selected rows get the border brush and a focus rectangle whatever their position.
            if ((e.State & ListViewItemStates.Selected) != 0)
            {
                e.Graphics.FillRectangle(Renderer.DialogBorderBrush, e.Bounds);
                e.DrawFocusRectangle();
            }
            else if (e.ItemIndex % 2 == 1)
            {
                if (HasGradientItems)
                {
                    using (System.Drawing.Brush brush = new LinearGradientBrush(e.Bounds, Renderer.GradientTopColor, Renderer.GradientBottomColor, LinearGradientMode.Horizontal))
                        e.Graphics.FillRectangle(brush, e.Bounds);
                }
                else
                {
                    using (System.Drawing.Brush brush = new SolidBrush(Renderer.GradientTopColor))
                        e.Graphics.FillRectangle(brush, e.Bounds);
                }
            }
            else if (HasGradientItems)
            {
                using (System.Drawing.Brush brush = new LinearGradientBrush(e.Bounds, Renderer.GradientBottomColor, Renderer.GradientTopColor, LinearGradientMode.Horizontal))
                    e.Graphics.FillRectangle(brush, e.Bounds);
            }
            else
            {
                using (System.Drawing.Brush brush = new SolidBrush(Renderer.GradientBottomColor))
                    e.Graphics.FillRectangle(brush, e.Bounds);
            }

            // In Details view the text is drawn by the sub-item handler, so drawing it here as
            // well would draw it twice.
            if (View != View.Details)
                e.DrawText();
        }

        private void LocalDrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Left alignment keeps the default flags; only right and centered columns change them.
            TextFormatFlags flags = TextFormatFlags.Default;
            
            using (StringFormat format = new StringFormat())
            {
                switch (e.Header.TextAlign)
                {
                    case HorizontalAlignment.Left:
                        {
                            break;
                        }
                    case HorizontalAlignment.Right:
                        {
                            flags = TextFormatFlags.Right;
                            break;
                        }
                    case HorizontalAlignment.Center:
                        {
                            flags = TextFormatFlags.HorizontalCenter;
                            break;
                        }
                }
                
                e.DrawText(flags);
            }
        }

        private void LocalDrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            using (StringFormat format = new StringFormat())
            {
                switch (e.Header.TextAlign)
                {
                    case HorizontalAlignment.Left:
                        {
                            break;
                        }
                    case HorizontalAlignment.Right:
                        {
                            format.Alignment = StringAlignment.Far;
                            break;
                        }
                    case HorizontalAlignment.Center:
                        {
                            format.Alignment = StringAlignment.Center;
                            break;
                        }
                }

                // The header is filled with the border brush and its text is drawn in white bold,
                // on top of what the overridden header drawing has painted.
                e.Graphics.FillRectangle(Renderer.DialogBorderBrush, e.Bounds);

                using (Font font = new Font("Helvetica", 10.0f, System.Drawing.FontStyle.Bold))
                    e.Graphics.DrawString(e.Header.Text, font, Brushes.White, e.Bounds, format);
            }
        }

        private void LocalMouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem item = GetItemAt(e.X, e.Y);

            if (item != null)
                Invalidate(item.Bounds);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.ListView.DrawColumnHeader event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // The base call runs the attached header handlers first; everything drawn below then
            // paints over their output.
            base.OnDrawColumnHeader(e);

            e.Graphics.FillRectangle(Renderer.DialogBackBrush, e.Bounds);

            Rectangle bounds = e.Bounds;

            // Width and height are reduced by one so that the rectangle outline fits inside the
            // header bounds.
            bounds.Width--; bounds.Height--;
            e.Graphics.DrawRectangle(Renderer.DialogBorderPen, bounds);

            // A second reduction draws an inner frame one pixel inside the outer one.
            bounds.Width--; bounds.Height--;
            e.Graphics.DrawLine(Renderer.DialogBorderPen, bounds.X, bounds.Y, bounds.Right, bounds.Y);
            e.Graphics.DrawLine(Renderer.DialogBorderPen, bounds.X, bounds.Y, bounds.X, bounds.Bottom);
            e.Graphics.DrawLine(Renderer.DialogBorderPen, bounds.X + 1, bounds.Bottom, bounds.Right, bounds.Bottom);
            e.Graphics.DrawLine(Renderer.DialogBorderPen, bounds.Right, bounds.Y + 1, bounds.Right, bounds.Bottom);

            TextFormatFlags textFormatFlags;
            if (e.Header.TextAlign == HorizontalAlignment.Center)
                textFormatFlags = TextFormatFlags.HorizontalCenter;
            else if (e.Header.TextAlign == HorizontalAlignment.Left)
                textFormatFlags = TextFormatFlags.Default;
            else
                textFormatFlags = TextFormatFlags.Right;
            // A long header is cut with an ellipsis at a word break rather than wrapping onto a
            // second line.
            textFormatFlags |= TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;

            string text = e.Header.Text;
            // The text is inset on both sides by the width of one space, so it does not touch the
            // border lines.
            int textOffset = TextRenderer.MeasureText(" ", e.Font).Width;
            Rectangle textBounds = Rectangle.Inflate(e.Bounds, -textOffset, 0);

            TextRenderer.DrawText(e.Graphics, text, e.Font, textBounds, Colors.DialogTextColor, textFormatFlags);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.PaintBackground event.
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            // The whole background is cleared to the dialog color after the base painting, so the
            // background color set on the control is not what shows here.
            pevent.Graphics.Clear(Colors.DialogBackColor);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.ListView.DrawItem event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            base.OnDrawItem(e);
            // The default item drawing is used after the handlers have run.
            e.DrawDefault = true;
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.Resize event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeFillerColumn();
        }

        /// <summary>
        /// Keeps the last column as a filler whose width is the control width minus the widths of
        /// the columns counted in the loop; nothing happens when there are no columns.
        /// </summary>
        private void ResizeFillerColumn()
        {
            if (Columns.Count == 0)
                return;
            int width = 0;
            // The loop stops at Count - 2, so it sums all columns except the last two. Example:
            // with widths 100, 80 and 50 on a 300 pixel control, width is 100 and the last column
            // becomes 200.
            for (int i = 0; i < Columns.Count - 2; i++)
                width += Columns[i].Width;
            // Setting a column width raises the column width events again, which call back into
            // this method; the flag stops that recursion.
            resizingFillerColumn = true;
            // The result can be zero or negative when the control is narrower than the summed
            // columns.
            Columns[Columns.Count - 1].Width = this.Width - width;
            resizingFillerColumn = false;
        }

        /// <summary>
        /// Raises the System.Windows.Forms.ListView.ColumnReordered event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnColumnReordered(ColumnReorderedEventArgs e)
        {
            base.OnColumnReordered(e);
            // The filler column must stay last, so any drag that starts from or ends at the last
            // display position is cancelled.
            int nonREorderableColumn = Columns.Count - 1;
            if (e.OldDisplayIndex == nonREorderableColumn)
                e.Cancel = true;
            if (e.NewDisplayIndex == nonREorderableColumn)
                e.Cancel = true;
        }

        /// <summary>
        /// True only while the filler column is being resized by this control, so the width events
        /// ignore the change they cause themselves.
        /// </summary>
        bool resizingFillerColumn = false;

        /// <summary>
        /// Raises the System.Windows.Forms.ListView.ColumnWidthChanged event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            if (resizingFillerColumn)
                return;
            ResizeFillerColumn();
        }

        /// <summary>
        /// Raises the System.Windows.Forms.ListView.ColumnWidthChanging event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
        {
            base.OnColumnWidthChanging(e);
            if (resizingFillerColumn)
                return;
            ResizeFillerColumn();
        }

        /// <summary>
        /// This event is raised when the IsShown property has changed.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("This event is raised when the IsShown property has changed.")]
        public event EventHandler IsShownChanged;
        
        /// <summary>
        /// Tells or sets whether the control is displayed.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Tells or sets whether the control is displayed.")]
        [DefaultValue(true)]
        public bool IsShown
        {
            get { return isShown; }
            set
            {
                // Setting the same value does nothing and raises no event.
                if (isShown == value)
                    return;

                // The flag is stored even in the designer, so design-time values are kept while
                // the control stays visible on the design surface.
                isShown = value;

                // In the designer the real visibility is left alone and no event is raised.
                if (IsDesigned)
                    return;

                // Visibility is changed only through this property; the Visible property is
                // blocked at compile time.
                base.Visible = value;
                OnIsShownChanged(EventArgs.Empty);
            }
        }

        /// <summary>Raises the IsShown event.</summary>
        /// <param name="e">An System.EventArgs object that contains the event data.</param>
        protected virtual void OnIsShownChanged(EventArgs e)
        {
            if (IsShownChanged != null)
                IsShownChanged(this, e);
        }

        /// <summary>
        /// Gets the dialog.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dialog Dialog
        {
            get { return ZalsaNia.Kernel.WX.Dialogs.Tools.SearchParentDialog(this); }
        }

        /// <summary>
        /// Gets a value indicating whether the control is being designed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDesigned
        {
            get
            {
                if (DesignMode)
                    return true;

                return Tools.IsDesigned(this);
            }
        }

        /// <summary>
        /// Gets or sets the pane title.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PaneTitle PaneTitle
        {
            get { return paneTitle; }
            set { paneTitle = value; }
        }

        const int WM_KEYDOWN = 0x100;
        const int WM_MOUSEWHEEL = 0x20a;

        /// <summary>Processes Windows messages.</summary>
        /// <param name="m">The Windows Message to process.</param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // When wheel forwarding is on, the wheel message goes to the parent and never reaches
            // the base list, so the list itself does not scroll; with no parent the message is
            // dropped.
            if (disableMouseWheel && m.Msg == WM_MOUSEWHEEL)
            {
                if (Parent != null)
                    User32.SendMessage(Parent.Handle, m.Msg, m.WParam, m.LParam);

                return;
            }
            
            // Ctrl+A is recognised only when Control is the sole modifier held and the list allows
            // multiple selection; 65 is the virtual key code of the A key.
            if (m.Msg == WM_KEYDOWN && MultiSelect && System.Windows.Forms.Form.ModifierKeys == Keys.Control && m.WParam == new IntPtr(65))
            {
                // Ctrl + A will select all items

                SuspendLayout();

                foreach (ListViewItem item in Items)
                    item.Selected = true;

                ResumeLayout();
            }
            
            // The key message still reaches the base list after the select-all, so the default key
            // handling runs as well.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the System.Windows.Forms.Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to releases only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The context menu is disposed together with the list, so one menu must not be
                // shared with other controls.
                if (ContextMenuStrip != null)
                {
                    ContextMenuStrip.Dispose();
                    ContextMenuStrip = null;
                }

                // Under the checking mode the disposed control is tracked to confirm that it gets
                // collected.
                if (ZalsaNia.Kernel.SX.GC.IsCheckingOn)
                    ZalsaNia.Kernel.SX.GC.CheckIfObjectIsCollected(this);
            }

            base.Dispose(disposing);
        }
    }
}
