/*
 * Wraps the Windows Forms radio button as a dialog control whose Checked state is the value
 * exchanged through the editing, preset and template interfaces, with Boolean as the reported
 * value type. The constructor applies dialog colors, a fixed height and literal text. Designer
 * properties are hidden, and visibility goes through IsShown, which drives base.Visible and raises
 * IsShownChanged. Inside a parent dialog, OnPaint repaints the text area itself. A lazily created
 * ToolTip is filled on mouse enter, cleared on mouse leave or text change, and disposed with the
 * context menu in Dispose. OnEnter suppresses AutoCheck unless exactly one arrow-key test passes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Win32;
using WK = System.Windows.Forms.Keys;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;

namespace ZalsaNia.Kernel.WX.Controls
{
    [ToolboxBitmap(typeof(System.Windows.Forms.RadioButton))]
    [ToolboxItem(true)]
    public sealed class RadioButton : System.Windows.Forms.RadioButton, IContextMenuControl, ITemplatableControl, IControl, IPresettableControl, IValueProviderEditingControl, IKeyForHelpControl
    {
        /// <summary>
        /// Sets up the dialog look; later code relies on these defaults, such as OnPaint using
        /// BackColor and ForeColor.
        /// </summary>
        public RadioButton()
        {
            this.AutoEllipsis = true;
            this.BackColor = Colors.DialogBackColor;
            this.ForeColor = Colors.DialogTextColor;
            this.FlatStyle = FlatStyle.Standard;
            // Writes through base because the public MinimumSize setter discards values; this
            // fixes the minimum height at DefaultSize.Height (18) while leaving width
            // unconstrained.
            base.MinimumSize = new Size(0, DefaultSize.Height);
            // With mnemonics off, an ampersand in Text is shown literally instead of marking an
            // access key.
            this.UseMnemonic = false;
            // isShown starts false, so this assignment goes through the setter's change branch and
            // sets base.Visible to true, unless IsDesigned already reports true.
            IsShown = true;
        }

        /// <summary>
        /// The setter ignores every assignment, so designer or layout code cannot change the
        /// minimum fixed in the constructor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Drawing.Size MinimumSize
        {
            get { return base.MinimumSize; }
            set { }
        }

        /// <summary>
        /// Width is 85 scaled by DpiHelper for the screen DPI, while height stays 18; the
        /// constructor copies this height into MinimumSize.
        /// </summary>
        protected override System.Drawing.Size DefaultSize
        {
            get { return new Size(DpiHelper.MultiplyByScaleFactor(85), 18); }
        }

        [Category("ZalsaNia")]
        [Description("Gets or sets the tool tip text.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string ToolTipText
        {
            // Starts as an empty string, which OnMouseEnter treats the same as no tooltip.
            get
            {
                return toolTipText;
            }
            set
            {
                // Any change clears the tooltip's registrations; the new text is only attached on
                // the next OnMouseEnter.
                if (toolTipText != value)
                {
                    toolTipText = value;

                    if (toolTip != null)
                    {
                        toolTip.RemoveAll();
                    }
                }
            }
        }

        #region keys

        /// <summary>
        /// Only stored here; ControlKeyForHelp is exposed for the help-key processing reached
        /// through ProcessCmdKey.
        /// </summary>
        private string controlKeyForHelp;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ControlKeyForHelp
        {
            get { return controlKeyForHelp; }
            set { controlKeyForHelp = value; }
        }

        #endregion

        #region this

        /// <summary>
        /// Re-declared only to set DefaultValue(true), matching the constructor, so the designer
        /// does not serialize the default.
        /// </summary>
        [DefaultValue(true)]
        public new bool AutoEllipsis
        {
            get { return base.AutoEllipsis; }
            set { base.AutoEllipsis = value; }
        }

        /// <summary>
        /// Properties in this region pass straight through to the base and are hidden from the
        /// property grid and from designer serialization, so forms keep the constructor defaults.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new FlatStyle FlatStyle
        {
            get { return base.FlatStyle; }
            set { base.FlatStyle = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Image Image
        {
            get { return base.Image; }
            set { base.Image = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ContentAlignment ImageAlign
        {
            get { return base.ImageAlign; }
            set { base.ImageAlign = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int ImageIndex
        {
            get { return base.ImageIndex; }
            set { base.ImageIndex = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string ImageKey
        {
            get { return base.ImageKey; }
            set { base.ImageKey = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ImageList ImageList
        {
            get { return base.ImageList; }
            set { base.ImageList = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new TextImageRelation TextImageRelation
        {
            get { return base.TextImageRelation; }
            set { base.TextImageRelation = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ContentAlignment TextAlign
        {
            get { return base.TextAlign; }
            set { base.TextAlign = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool UseVisualStyleBackColor
        {
            get { return base.UseVisualStyleBackColor; }
            set { base.UseVisualStyleBackColor = value; }
        }

        #endregion

        #region control

        /// <summary>
        /// Localizable(false) on these layout properties keeps their values out of localized
        /// resources.
        /// </summary>
        [Localizable(false)]
        public new int TabIndex
        {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }

        [Localizable(false)]
        public new Padding Margin
        {
            get { return base.Margin; }
            set { base.Margin = value; }
        }

        [Localizable(false)]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        [Localizable(false)]
        public new AnchorStyles Anchor
        {
            get { return base.Anchor; }
            set { base.Anchor = value; }
        }

        [Localizable(false)]
        public override DockStyle Dock
        {
            get { return base.Dock; }
            set { base.Dock = value; }
        }

        [Localizable(false)]
        public new bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        #endregion

        #region windows form

        /// <summary>
        /// Locked because ShowKeyboardCues uses User32.SystemParametersInfo
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected sealed override bool ShowKeyboardCues
        {
            // Always false, so underlines for access keys are never drawn whatever the system
            // setting.
            get { return false; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        /// <summary>
        /// Marked obsolete as an error, so code that reads or writes Visible does not compile;
        /// visibility goes through IsShown.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Visible property cannot be used, use IsShown.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("VisibleChanged event cannot be used, use IsShownChanged.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler VisibleChanged;

        /// <summary>
        /// Throws NotSupportedException if any handler has been attached to the hidden
        /// VisibleChanged event; otherwise behaves as the base method.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            if (VisibleChanged != null)
            {
                throw new NotSupportedException("VisibleChanged event cannot be used, use IsShownChanged.");
            }

            base.OnVisibleChanged(e);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string AccessibleDescription
        {
            get { return base.AccessibleDescription; }
            set { base.AccessibleDescription = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string AccessibleName
        {
            get { return base.AccessibleName; }
            set { base.AccessibleName = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new AccessibleRole AccessibleRole
        {
            get { return base.AccessibleRole; }
            set { base.AccessibleRole = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { base.BackgroundImageLayout = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool CausesValidation
        {
            get { return base.CausesValidation; }
            set { base.CausesValidation = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return base.ContextMenuStrip; }
            set { base.ContextMenuStrip = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Cursor Cursor
        {
            get { return base.Cursor; }
            set { base.Cursor = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override RightToLeft RightToLeft
        {
            get { return base.RightToLeft; }
            set { base.RightToLeft = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new object Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool UseWaitCursor
        {
            get { return base.UseWaitCursor; }
            set { base.UseWaitCursor = value; }
        }

        #endregion

        /// <summary>
        /// The dispose order matters: the context menu and tooltip are released before the base
        /// control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // ContextMenuStrip is not disposed by default
                if (ContextMenuStrip != null)
                {
                    // Also clears the reference, so later code that checks ContextMenuStrip for
                    // null skips the disposed menu.
                    ContextMenuStrip.Dispose();
                    ContextMenuStrip = null;
                }

                // Dispose ToolTip
                if (toolTip != null)
                {
                    // RemoveAll detaches the tooltip from this control before it is disposed; the
                    // field is then cleared so OnMouseEnter would create a new one.
                    toolTip.RemoveAll();
                    toolTip.Dispose();
                    toolTip = null;
                }

                // Only when SX.GC reports checking is on, the instance is handed to
                // SX.GC.CheckIfObjectIsCollected.
                if (SX.GC.IsCheckingOn)
                {
                    SX.GC.CheckIfObjectIsCollected(this);
                }
            }

            base.Dispose(disposing);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            bool isDesigned = IsDesigned;
        }

        /// <summary>
        /// Outside a dialog, or when AutoSize is on, the base paint is kept unchanged; inside a
        /// dialog the text area is overpainted.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Dialog == null || this.AutoSize)
            {
                base.OnPaint(e);
            }
            else
            {
                // The base paint draws the radio circle; the steps below cover its text by filling
                // the region to the right of the circle with BackColor.
                base.OnPaint(e);
                Rectangle r = this.ClientRectangle;
                // The text area starts after a 16-pixel glyph column scaled for DPI plus
                // Padding.Left; at scale 1 with no padding it starts at x = 16.
                r.X += (DpiHelper.MultiplyByScaleFactor(16) + this.Padding.Left);
                r.Width -= DpiHelper.MultiplyByScaleFactor(16);
                // Measuring against the full client width lets long text wrap, so the height used
                // for centering covers every line.
                Size s = e.Graphics.MeasureString(this.Text, this.Font, this.ClientRectangle.Width).ToSize();
                // Vertically centers the text; for example, a height of 18, text height 13 and no
                // padding give (18 - 13) / 2 = 2, and the text is drawn at y = 2.
                int correctedY = (r.Height - (s.Height + this.Padding.Top - this.Padding.Bottom)) / 2;
                // Text taller than the control gives a negative offset, which is clamped so
                // drawing starts at the top edge.
                if (correctedY < 0)
                {
                    correctedY = 0;
                }

                using (SolidBrush backgroundBrush = new SolidBrush(this.BackColor))
                {
                    e.Graphics.FillRectangle(backgroundBrush, r);
                }

                Color foreground = this.ForeColor;
                // A disabled control draws in the dialog's disabled text color instead of
                // ForeColor.
                if (!this.Enabled)
                {
                    foreground = Colors.DialogDisabledTextColor;
                }

                using (SolidBrush foregroundBrush = new SolidBrush(foreground))
                {
                    e.Graphics.DrawString(this.Text, this.Font, foregroundBrush, r.X, correctedY + Padding.Top);
                }
            }

            // The focus rectangle is drawn last, over whichever text rendering ran, and only while
            // the control has focus.
            if (this.Focused)
            {
                // Draw focus rectangle overlay
                Tools.DrawFocusRectangle(e.Graphics, this.Text, this.Font, this.ClientRectangle);
            }
        }

        /// <summary>
        /// The help-key handling in Tools gets the key first; a true result marks the key as
        /// handled, so the base never sees it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, System.Windows.Forms.Keys keyData)
        {
            if (Tools.ProcessCmdKeyForHelp(this, ref msg, keyData))
            {
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Repaints so OnPaint adds the focus rectangle for the new focus state.
        /// </summary>
        protected override void OnEnter(System.EventArgs e)
        {
            this.Invalidate();

            // Save autocheck value
            bool autoCheck;
            // The current AutoCheck value is saved because it may be switched off below and must
            // be restored after the base call.
            autoCheck = this.AutoCheck;

            // bool focus by arrow keys
            bool left = User32.GetKeyState(WK.Left) == 0;
            bool right = User32.GetKeyState(WK.Right) == 0;
            bool up = User32.GetKeyState(WK.Up) == 0;
            bool down = User32.GetKeyState(WK.Down) == 0;
            // True when at least two of the four flags are true.
            bool twoKeysPressed = (left && right) || (left && up) || (left && down) || (right && up) || (right && down) || (up && down);

            // focus by mouse or single focus
            if (!(left || right || up || down) || twoKeysPressed)
            {
                this.AutoCheck = false;
            }

            // The base enter runs between the switch and the restore, so any automatic check it
            // performs sees the temporary AutoCheck value.
            base.OnEnter(e);

            // Restore autocheck
            this.AutoCheck = autoCheck;
        }

        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);
            // Repaints after the base leave so the focus rectangle drawn by OnPaint disappears.
            this.Invalidate();
        }

        [Category("ZalsaNia")]
        [Description("This event is raised when the IsShown property has changed.")]
        public event System.EventHandler IsShownChanged;

        /// <summary>
        /// Raised from the IsShown setter, and only when the control is not being designed.
        /// </summary>
        private void OnIsShownChanged(System.EventArgs e)
        {
            if (this.IsShownChanged != null)
            {
                this.IsShownChanged(this, e);
            }
        }

        /// <summary>
        /// A change of Checked closes any context menu hosting this control and writes a timed
        /// trace line with the new state.
        /// </summary>
        protected override void OnCheckedChanged(System.EventArgs e)
        {
            base.OnCheckedChanged(e);

            Tools.CloseContextMenuControl(this);

            Trace.WriteTimeAndLine(Tools.GetNameForTrace(this) + " CheckedChanged: " + Checked);
        }

        #region ToolTip

        /// <summary>
        /// AutoEllipsis is switched off around the base call when a tooltip text is set, or, before
        /// Windows Vista, when the measured text plus 10 pixels fits the client width.
        /// </summary>
        protected override void OnMouseEnter(System.EventArgs eventargs)
        {
            bool autoEllipsis = false;
            if (!string.IsNullOrEmpty(ToolTipText) ||
                (!SX.Environment.OSVersion.IsAtLeastVista && TextRenderer.MeasureText(this.Text, this.Font).Width + 10 < this.ClientSize.Width))
            {
                autoEllipsis = AutoEllipsis;
                AutoEllipsis = false;
            }

            // The base call runs while AutoEllipsis is in the temporary state set above.
            base.OnMouseEnter(eventargs);

            if (!string.IsNullOrEmpty(ToolTipText))
            {
                // The ToolTip is created on first use and reused; OnMouseLeave only empties it,
                // and Dispose releases it.
                if (toolTip == null)
                {
                    toolTip = new System.Windows.Forms.ToolTip();
                }

                toolTip.SetToolTip(this, this.ToolTipText);
            }

            // Vista+ need it to work without OpenGL
            if (!SX.Environment.OSVersion.IsAtLeastVista)
            {
                AutoEllipsis = autoEllipsis;
            }
        }

        protected override void OnMouseLeave(System.EventArgs eventargs)
        {
            // Unregisters the text but keeps the ToolTip object, so the next OnMouseEnter reuses
            // it.
            base.OnMouseLeave(eventargs);

            // Dispose ToolTip
            if (toolTip != null)
            {
                toolTip.RemoveAll();
            }
        }

        #endregion

        #region this

        #region IContextMenuControl

        /// <summary>
        /// This property is used while creating dialog.
        /// Set it to true to get control shown in ContextMenu. It will not be shown inside dialog.
        /// </summary>
        [Category("ZalsaNia")]
        [DefaultValue(false)]
        [Description("Tells or sets whether the control will be shown in the current context menu.")]
        public bool IsInContextMenu
        {
            // Only stores the flag; nothing in this class reads it.
            get { return isInContextMenu; }
            set { isInContextMenu = value; }
        }

        /// <summary>
        /// This property tels if the control was the one selected from the current context menu.
        /// </summary>
        bool IContextMenuControl.IsShownInContextMenu
        {
            // Implemented explicitly, so it is reachable only through the IContextMenuControl
            // interface.
            get { return isShownInContextMenu; }
            set { isShownInContextMenu = value; }
        }
        #endregion

        #region ITemplatableControl

        /// <summary>
        /// Copies Text and Checked from a template and keeps a reference to it; the template is
        /// left unchanged.
        /// </summary>
        public void InitializeFromTemplate(System.Windows.Forms.Control inTemplateControl)
        {
            RadioButton templateRadioButton;

            // The cast targets this class, so a plain Windows Forms radio button or any other
            // control is rejected with a System.Exception.
            templateRadioButton = inTemplateControl as RadioButton;

            if (templateRadioButton == null)
            {
                throw new System.Exception(@"Template control must inherit from RadioButton.");
            }

            Text = templateRadioButton.Text;

            // After text
            Checked = templateRadioButton.Checked;

            // Stored only after both values were copied, so a rejected template never becomes
            // TemplateControl.
            this.templateControl = templateRadioButton;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.Control TemplateControl
        {
            get { return this.templateControl; }
        }

        #endregion

        #region IValueProviderEditingControl

        /// <summary>
        /// Gets the <see cref="System.Type"/> of the editing value.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type EditingValueType
        {
            get { return typeof(System.Boolean); }
        }

        /// <summary>
        /// <see cref="System.Boolean">Boolean</see> value used in the widget to generate its display.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object EditingValue
        {
            // Maps the editing value onto Checked, so reading and writing it behave as reading and
            // writing Checked.
            get
            {
                return Checked;
            }
            set
            {
                // Null and any non-Boolean value are ignored, leaving Checked unchanged without an
                // error.
                if (!(value is System.Boolean))
                {
                    return;
                }

                Checked = (System.Boolean)value;
            }
        }

        #endregion

        #region IPresettableControl

        [Category("ZalsaNia")]
        [Description("Tells or sets whether the value is automatically preset with the last edited value.")]
        [DefaultValue(true)]
        public bool PresetsValue
        {
            // Defaults to true through the field initializer, matching its DefaultValue attribute.
            get { return this.presetsValue; }
            set { this.presetsValue = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type PresetValueType
        {
            get { return typeof(System.Boolean); }
        }

        public object GetPresetValue()
        {
            return Checked;
        }

        /// <summary>
        /// Unlike the EditingValue setter, the unboxing cast throws for null or a non-Boolean
        /// argument; for any Boolean it assigns Checked and returns true.
        /// </summary>
        public bool SetPresetValue(object inValue)
        {
            Checked = (System.Boolean)inValue;
            return true;
        }

        #endregion

        private bool isShown;

        [Category("ZalsaNia")]
        [DefaultValue(true)]
        [Description("Tells or sets whether the control is displayed.")]
        public bool IsShown
        {
            get { return this.isShown; }
            // Setting the current value does nothing; a new value is always stored, but while
            // IsDesigned is true base.Visible and IsShownChanged are left untouched.
            set
            {
                if (this.isShown != value)
                {
                    this.isShown = value;

                    if (!this.IsDesigned)
                    {
                        base.Visible = value;
                        this.OnIsShownChanged(System.EventArgs.Empty);
                    }
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dialogs.Dialog Dialog
        {
            // Looked up again on each read; OnPaint reads it on every paint to choose its drawing
            // path.
            get { return Dialogs.Tools.SearchParentDialog(this); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDesigned
        {
            // DesignMode is checked first; Tools.IsDesigned is consulted only when it is false.
            get
            {
                if (this.DesignMode)
                {
                    return true;
                }

                return Tools.IsDesigned(this);
            }
        }

        /// <summary>
        /// Backing fields for the interface properties above; presetsValue starts true to match the
        /// PresetsValue default.
        /// </summary>
        private bool isInContextMenu;
        private bool presetsValue = true;
        private bool isShownInContextMenu;
        private PaneTitle paneTitle;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PaneTitle PaneTitle
        {
            // Only stored and returned here.
            get { return this.paneTitle; }
            set { this.paneTitle = value; }
        }

        private System.Windows.Forms.Control templateControl;
        private string toolTipText = "";
        /// <summary>
        /// Null until the first OnMouseEnter with a tooltip text, and null again after Dispose.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip;

        #endregion
    }
}
