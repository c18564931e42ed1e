/*
 * Adapts the masked text box for use as a DataGridView editing control that exchanges its Text as
 * a plain string. It also supports template initialisation, value presetting, a focus prompt and
 * the IsShown visibility scheme. Many inherited properties are re-declared only to hide them from
 * the designer or to mark them non-localizable. Visibility goes through IsShown, which writes
 * base.Visible, and the Visible property and VisibleChanged event are blocked. The IsEditedChanged
 * event is raised from OnEnter and OnLeave, because IsEdited simply reads ContainsFocus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.Controls
{
  [ToolboxBitmap(typeof(System.Windows.Forms.MaskedTextBox))]
  internal class MaskedTextBox : System.Windows.Forms.MaskedTextBox, IDataGridViewGenericEditingControl, IDataGridViewEditingControl, ITemplatableControl, IControl, IValueProviderEditingControl, IPresettableControl, IPromptControl, IVirtualKeyboardControl
  {
    public MaskedTextBox()
    {
      // The isShown field starts false, so this assignment passes the equality check in the
      // setter. Unless IsDesigned reports true, it then sets base.Visible and raises
      // IsShownChanged.
      IsShown = true;
      BorderStyle = BorderStyle.FixedSingle;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new BorderStyle BorderStyle { get { return BorderStyle.FixedSingle; } set { new Exception("BorderStyle property can't be changed: must be System.Windows.Forms.BorderStyle.FixedSingle."); } }

    /// <summary>
    /// Extra keys that IsInputKey accepts as input for this control. When this is null, only the
    /// base rules apply.
    /// </summary>
    private Keys[] regularInputKeys;
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Keys[] RegularInputKeys { get { return regularInputKeys; } set { regularInputKeys = value; } }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new HorizontalAlignment TextAlign
    {
      get { return base.TextAlign; }
      set { base.TextAlign = value; }
    }

    /// <summary>
    /// Localizable(false) keeps these layout properties out of localized resources, so every
    /// culture shares one tab order, spacing, anchoring, docking and enabled state.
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

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    protected sealed override bool ShowKeyboardCues { get { return false; } }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override System.Drawing.Font Font
    {
      get { return base.Font; }
      set { base.Font = value; }
    }

    /// <summary>
    /// Obsolete Visible property.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    [Obsolete("Visible property cannot be used, use IsShown.", true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new bool Visible
    {
      get { return base.Visible; }
      set { base.Visible = value; }
    }

    /// <summary>
    /// Do not use VisibleChanged event.
    /// User IsShownChanged event instead.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    [Obsolete("VisibleChanged event cannot be used, use IsShownChanged.", true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new event EventHandler VisibleChanged;
    /// <summary>
    /// Do not use VisibleChanged event.
    /// User IsShownChanged event instead.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
      // Handlers attached to this hiding event make the control throw NotSupportedException on
      // every visibility change. Handlers on the base event are still raised by
      // base.OnVisibleChanged.
      if (VisibleChanged != null) throw new NotSupportedException("VisibleChanged event cannot be used, use IsShownChanged.");
      base.OnVisibleChanged(e);
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new string AccessibleDescription
    {
      get { return base.AccessibleDescription; }
      set { base.AccessibleDescription = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new string AccessibleName
    {
      get { return base.AccessibleName; }
      set { base.AccessibleName = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new AccessibleRole AccessibleRole
    {
      get { return base.AccessibleRole; }
      set { base.AccessibleRole = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override bool AutoSize
    {
      get { return base.AutoSize; }
      set { base.AutoSize = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override Color BackColor
    {
      get { return base.BackColor; }
      set { base.BackColor = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override Image BackgroundImage
    {
      get { return base.BackgroundImage; }
      set { base.BackgroundImage = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override ImageLayout BackgroundImageLayout
    {
      get { return base.BackgroundImageLayout; }
      set { base.BackgroundImageLayout = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new bool CausesValidation
    {
      get { return base.CausesValidation; }
      set { base.CausesValidation = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override ContextMenuStrip ContextMenuStrip
    {
      get { return base.ContextMenuStrip; }
      set { base.ContextMenuStrip = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override Cursor Cursor
    {
      get { return base.Cursor; }
      set { base.Cursor = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new ImeMode ImeMode
    {
      get { return base.ImeMode; }
      set { base.ImeMode = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override RightToLeft RightToLeft
    {
      get { return base.RightToLeft; }
      set { base.RightToLeft = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new object Tag
    {
      get { return base.Tag; }
      set { base.Tag = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new bool UseWaitCursor
    {
      get { return base.UseWaitCursor; }
      set { base.UseWaitCursor = value; }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The context menu strip is disposed and then cleared, so the control drops its reference
        // to the disposed menu.
        if (ContextMenuStrip != null)
        {
          ContextMenuStrip.Dispose();
          ContextMenuStrip = null;
        }

        // When ZalsaNia.Kernel.SX.GC.IsCheckingOn is set, this instance is passed to
        // CheckIfObjectIsCollected during disposal.
        if (ZalsaNia.Kernel.SX.GC.IsCheckingOn) ZalsaNia.Kernel.SX.GC.CheckIfObjectIsCollected(this);
      }

      base.Dispose(disposing);
    }

    protected override bool IsInputKey(Keys inKey)
    {
      if (RegularInputKeys != null)
      {
        // Keys are compared by exact value, modifiers included. If the array holds Keys.Enter,
        // Enter is accepted here, but Shift+Enter does not match and falls through to
        // base.IsInputKey.
        foreach (Keys key in RegularInputKeys)
        {
          if (inKey == key)
          {
            return true;
          }
        }
      }

      return base.IsInputKey(inKey);
    }

    protected override void OnCreateControl()
    {
      base.OnCreateControl();
    }

    protected override void OnEnter(EventArgs e)
    {
      base.OnEnter(e);

      // IsEdited reads ContainsFocus and keeps no field, so entering and leaving are where its
      // value changes. Handlers are notified after base processing has run.
      OnIsEditedChanged(EventArgs.Empty);
    }

    protected override void OnLeave(EventArgs e)
    {
      base.OnLeave(e);

      OnIsEditedChanged(EventArgs.Empty);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
    }

    protected virtual void OnIsShownChanged(EventArgs e)
    {
      if (IsShownChanged != null)
        IsShownChanged(this, e);
    }

    #region IDataGridViewGenericEditingControl Members

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Type EditingValueType { get { return typeof(string); } }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public object EditingValue
    {
      get
      {
        return Text;
      }
      set
      {
        // Values that are not strings, null included, are ignored and Text stays unchanged.
        string inValue = value as string;
        if (inValue is null) return;
        Text = inValue;
      }
    }

    /// <summary>
    /// These tell the grid infrastructure which cell and column types go with this editing control.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Type CellType { get { return typeof(DataGridViewEditingTextBoxCell); } }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Type ColumnType { get { return typeof(DataGridViewEditingColumn); } }

    public virtual object FormatValue(object inValue)
    {
      // The cast lets null through as null and throws InvalidCastException for any non-string
      // value. ParseValue works the same way.
      return (string)inValue;
    }

    public virtual object ParseValue(object inValue)
    {
      return (string)inValue;
    }

    #endregion IDataGridViewGenericEditingControl Members

    #region ITemplatableControl Members

    public void InitializeFromTemplate(Control inTemplateControl)
    {
      // Only controls deriving from TextBox pass; any other template throws. From the template,
      // only BackColor and ForeColor are copied, and the template itself is kept for
      // TemplateControl.
      TextBox textBox = inTemplateControl as TextBox;
      if (textBox is null) throw new Exception("Template control must inherit from TextBox.");

      BackColor = textBox.BackColor;
      this.ForeColor = textBox.ForeColor;

      templateControl = inTemplateControl;
    }

    protected Control templateControl;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Control TemplateControl { get { return templateControl; } }

    #endregion ITemplatableControl Members

    #region IDataGridViewEditingControl Members

    private System.Windows.Forms.DataGridView dataGridView;
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public System.Windows.Forms.DataGridView EditingControlDataGridView
    {
      get { return dataGridView; }
      set { dataGridView = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public object EditingControlFormattedValue
    {
      // Reading goes through FormatValue(Text). Writing goes through ParseValue and then
      // EditingValue, so a null formatted value leaves Text unchanged.
      get
      {
        return FormatValue(EditingValue);
      }
      set
      {
        EditingValue = ParseValue(value);
      }
    }

    public virtual object GetEditingControlFormattedValue(DataGridViewDataErrorContexts inContext)
    {
      return EditingControlFormattedValue;
    }

    public virtual bool EditingControlWantsInputKey(Keys inKeyData, bool inDataGridViewWantsInputKey)
    {
      // Returns the inverse of the grid's own choice: keys the grid wants go to the grid, and
      // every other key stays with this control.
      return !inDataGridViewWantsInputKey;
    }

    public virtual void PrepareEditingControlForEdit(bool inSelectAll)
    {
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public virtual bool RepositionEditingControlOnValueChange { get { return false; } }

    private int rowIndex;
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int EditingControlRowIndex { get { return rowIndex; } set { rowIndex = value; } }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Cursor EditingPanelCursor { get { return Cursor; } }

    public virtual void ApplyCellStyleToEditingControl(System.Windows.Forms.DataGridViewCellStyle inDataGridViewCellStyle)
    {
    }

    private bool valueChanged;
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    bool IDataGridViewEditingControl.EditingControlValueChanged { get { return valueChanged; } set { valueChanged = value; } }

    #endregion IDataGridViewEditingControl Members

    /// <summary>
    /// Defaults to true, matching the DefaultValue attribute. The PresetsValue getter can still
    /// override it.
    /// </summary>
    private bool presetsValue = true;

    [Category(@"ZalsaNia")]
    [Description("Tells or sets whether the value is automatically preset with the last edited value.")]
    [DefaultValue(true)]
    public bool PresetsValue
    {
      get
      {
        // A password display always reports false, even when the field holds true.
        if (UseSystemPasswordChar || PasswordChar != '\0') return false;
        return presetsValue;
      }
      set
      {
        // Turning presetting on while a password character or the system password character is
        // active throws. Turning it off is always accepted.
        if (value)
        {
          if (UseSystemPasswordChar || PasswordChar != '\0') throw new Exception("MaskedTextBox showing a password value cannot be preset.");
        }
        presetsValue = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Type PresetValueType
    {
      get
      {
        return EditingValueType;
      }
    }

    public object GetPresetValue()
    {
      return EditingValue;
    }

    public bool SetPresetValue(object inValue)
    {
      // Returns true even when EditingValue ignores a non-string value and leaves Text unchanged.
      EditingValue = inValue;
      return true;
    }

    [Category(@"ZalsaNia")]
    [Description("This event is raised when the IsEdited property has changed.")]
    public event EventHandler IsEditedChanged;

    [Category(@"ZalsaNia")]
    [Description("This event is raised when the Prompt property has changed.")]
    public event EventHandler PromptChanged;

    [Browsable(false)]
    public bool IsEdited
    {
      get
      {
        return ContainsFocus;
      }
    }

    private string prompt;
    [Category(@"ZalsaNia")]
    [Description("Gets or sets the prompt displayed when control gets focus.")]
    [Localizable(true)]
    [DefaultValue(null)]
    public string Prompt
    {
      get
      {
        return prompt;
      }
      set
      {
        // String equality compares content, so assigning an equal prompt raises no PromptChanged.
        if (prompt == value) return;

        prompt = value;
        OnPromptChanged(EventArgs.Empty);
      }
    }

    protected virtual void OnIsEditedChanged(EventArgs e)
    {
      if (IsEditedChanged != null)
        IsEditedChanged(this, e);
    }

    protected virtual void OnPromptChanged(EventArgs e)
    {
      if (PromptChanged != null)
        PromptChanged(this, e);
    }

    #region IControl Members

    [Category(@"ZalsaNia")]
    [Description("This event is raised when the IsShown property has changed.")]
    public event EventHandler IsShownChanged;

    private bool isShown;
    [Category(@"ZalsaNia")]
    [Description("Tells or sets whether the control is displayed.")]
    [DefaultValue(true)]
    public bool IsShown
    {
      get { return isShown; }
      set
      {
        // The value is stored before the IsDesigned check. In design mode the property keeps its
        // value, but base.Visible is not touched and no event is raised.
        if (isShown == value) return;
        isShown = value;
        if (IsDesigned) return;
        base.Visible = value;
        OnIsShownChanged(EventArgs.Empty);
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Dialog Dialog { get { return Dialogs.Tools.SearchParentDialog(this); } }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool IsDesigned
    {
      get
      {
        // DesignMode is checked first, and Tools.IsDesigned(this) is consulted only when it is
        // false.
        if (DesignMode) return true;
        return Tools.IsDesigned(this);
      }
    }

    private PaneTitle paneTitle;
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public PaneTitle PaneTitle { get { return paneTitle; } set { paneTitle = value; } }

    #endregion IControl Members
  }
}
