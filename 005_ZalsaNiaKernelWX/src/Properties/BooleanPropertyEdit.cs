using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Formulas;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Controls;
using DataGridViewCellStyle = System.Windows.Forms.DataGridViewCellStyle;

namespace ZalsaNia.Kernel.WX.Properties
{
  /// <summary>
  /// Boolean property editor.
  /// </summary>
  [ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
  public sealed class BooleanPropertyEdit : Controls.CheckBox, IPropertyEditingControl
  {
    #region Fields

    private BooleanProperty property = null;
    private CultureInfo editingCulture = null;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the BooleanPropertyEdit class.
    /// </summary>
    public BooleanPropertyEdit()
    {
      InitializeComponent();

      editingCulture = CultureInfo.CurrentCulture;
    }

    /// <summary>
    /// Initializes a new instance of the BooleanPropertyEdit class.
    /// </summary>
    /// <param name="inEditingCulture">Editing culture.</param>
    public BooleanPropertyEdit(CultureInfo inEditingCulture)
    {
      InitializeComponent();

      editingCulture = inEditingCulture;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the edited property.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public BooleanProperty Property
    {
      get { return property; }
      set
      {
        if (value == property)
          return;

        property = value;
        // The early return compares references, so assigning the same instance again does not
        // re-sync Checked. Any other instance always overwrites the check state with its Value.
        Checked = value.Value;
      }
    }

    #endregion Properties

    #region Protected Methods

    /// <inheritdoc/>
    /// <param name="inValue">Value.</param>
    public override object ParseValue(object inValue)
    {
      String lValue = (String)inValue;

      if (lValue == "")
        return null;

      // An empty string gives null (no value). Any other string is true only when it equals the
      // control's Text, which MakeEditingControl sets to the field name. For example, with Text
      // "Visible", the input "Visible" gives true and "visible" gives false.
      return new BooleanProperty(lValue == Text);
    }

    protected override void OnValidated(EventArgs e)
    {
      // Runs after the base validation, so the current check state is committed to Property once
      // focus has left and validation has passed.
      base.OnValidated(e);
      ((IPropertyEditingControl)this).ValidateProperty();
    }

    #endregion Protected Methods

    #region IValueProviderEditingControl

    /// <inheritdoc/>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Type EditingValueType
    {
      get { return typeof(BooleanProperty); }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override object EditingValue
    {
      get { return ParseValue(Text); }
      // Stores a clone, so toggling the box never changes the caller's BooleanProperty instance.
      set { Property = (BooleanProperty)BooleanProperty.MakeClone((BooleanProperty)value); }
    }

    /// <inheritdoc/>
    public override object FormatValue(object inValue)
    {
      BooleanProperty lFormattedValue = inValue as BooleanProperty;

      if (lFormattedValue == null)
        return null;

      if (editingCulture == null)
        return lFormattedValue.ToString();

      return lFormattedValue.ToString(editingCulture);
    }

    #endregion IValueProviderEditingControl

    #region ITemplatableControl

    /// <inheritdoc/>
    /// <param name="inTemplateControl">Template control.</param>
    public override void InitializeFromTemplate(System.Windows.Forms.Control inTemplateControl)
    {
      base.InitializeFromTemplate(inTemplateControl);

      BooleanPropertyEdit lTemplateControl = inTemplateControl as BooleanPropertyEdit;
      if (lTemplateControl == null)
        throw new System.Exception("Template control must inherit from BooleanPropertyEdit.");
    }

    /// <inheritdoc/>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
    public override bool PresetsValue
    {
      // Always false, and the setter discards what it is given. The PresetsValue assignments in
      // InitializeEditingControl and MakeEditingControl therefore have no effect on this type.
      get { return false; }
      set { }
    }

    #endregion ITemplatableControl

    #region IPropertyEditingControl

    /// <inheritdoc/>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    Property IPropertyEditingControl.Property
    {
      get { return Property; }
      set { Property = value as BooleanProperty; }

    }

    /// <inheritdoc/>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    PropertyType IPropertyEditingControl.PropertyType
    {
      get { return PropertyType.Boolean; }
    }

    /// <inheritdoc/>
    void IPropertyEditingControl.ValidateProperty()
    {
      // Builds a new instance every time, so the reference check in the Property setter never
      // skips it. Checked is then reassigned the value it already holds.
      Property = new BooleanProperty(this.Checked);
    }

    /// <inheritdoc/>
    public Type ControlType
    {
      get { return typeof(BooleanPropertyEdit); }
    }

    /// <inheritdoc/>
    public Type ValueType
    {
      get { return typeof(BooleanProperty); }
    }

    /// <inheritdoc/>
    /// <param name="inPropertyType">Property type.</param>
    /// <returns>The value, indicating if this manager manages the specified property type.</returns>
    public bool ManagesPropertyType(PropertyType inPropertyType)
    {
      return inPropertyType.TypeId == PropertyTypeId.Boolean;
    }

    /// <inheritdoc/>
    /// <param name="inPropertyType">Property type.</param>
    /// <param name="inValue">Initial value.</param>
    /// <param name="ioEditingControl">Editing control.</param>
    public void InitializeEditingControl(PropertyType inPropertyType, object inValue, IPropertyEditingControl ioEditingControl)
    {
      BooleanPropertyEdit lEditingControl = (BooleanPropertyEdit)ioEditingControl;

      lEditingControl.PresetsValue = false;

      // With a non-null initial value, only the caption is cleared. The value itself is not
      // applied to the check state here.
      if (inValue != null)
        lEditingControl.Text = String.Empty;
    }

    /// <inheritdoc/>
    /// <param name="inPropertyType">Property type.</param>
    /// <param name="inFieldName">Field name.</param>
    /// <param name="inEditingCulture">Editing culture</param>
    /// <param name="inIsReadOnly">True if the parameter is read-only.</param>
    /// <returns>An editing control, or null.</returns>
    public IPropertyEditingControl MakeEditingControl(PropertyType inPropertyType, String inFieldName, CultureInfo inEditingCulture, bool inIsReadOnly)
    {
      BooleanPropertyEdit lControl = new BooleanPropertyEdit();

      lControl.PresetsValue = false;
      // The field name doubles as the caption and as the string that ParseValue treats as true.
      lControl.Text = inFieldName;

      // Read-only fields still get a control, but disabled, so the value shows and cannot be
      // toggled.
      if (inIsReadOnly)
        lControl.Enabled = false;

      return lControl;
    }

    #endregion IPropertyEditingControl

    #region Private Methods

    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.Name = "BooleanProperty";
      this.ResumeLayout(false);
    }

    #endregion Private Methods
  }

  /// <summary>
  /// Color property cell.
  /// </summary>
  public sealed class DataGridViewColorPropertyCell : Controls.DataGridViewCell
  {
    #region Fields

    private object defaultNewRowValue;

    #endregion Fields

    #region Constructors

    public DataGridViewColorPropertyCell()
      : base()
    {
    }

    #endregion Constructors

    #region Properties

    /// <inheritdoc/>
    public override Type ValueType
    {
      get { return typeof(ColorProperty); }
      // The value type is fixed. Any attempt to change it throws instead of being ignored.
      set { throw new ApplicationException("ValueType can only be ColorProperty."); }
    }

    /// <inheritdoc/>
    public override Type EditType
    {
      get { return typeof(ColorPropertyEdit); }
    }

    /// <inheritdoc/>
    public override object DefaultNewRowValue
    {
      get { return defaultNewRowValue; }
    }

    #endregion Properties

    #region Public Methods

    /// <inheritdoc/>
    /// <param name="rowIndex">Row index.</param>
    /// <param name="initialFormattedValue">Initial formatted value.</param>
    /// <param name="dataGridViewCellStyle">Cell style.</param>
    public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
    {
      base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

      ColorPropertyEdit lControl = DataGridView.EditingControl as ColorPropertyEdit;
      // Lets the editor accept an empty colour while editing inside the grid.
      lControl.RequiresValue = false;

      // A cell without a value starts the editor from the default set through
      // SetDefaultNewRowValue. That default may itself be null.
      if (this.Value == null)
        lControl.Property = this.DefaultNewRowValue as ColorProperty;
      else
        lControl.Property = this.Value as ColorProperty;

      // Called after Property is assigned, so the editor shows the value just loaded.
      lControl.UpdateControls();
    }

    /// <inheritdoc/>
    /// <param name="formattedValue">Formatted value.</param>
    /// <param name="cellStyle">Cell style.</param>
    /// <param name="formattedValueTypeConverter">Formatted type converter.</param>
    /// <param name="valueTypeConverter">Value type converter.</param>
    /// <returns>The parse value.</returns>
    public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
    {
      // Only string formatted values are handled. Anything else reaches Parse as null.
      return new ColorProperty(ZalsaNia.Kernel.SX.Drawing.Color.Parse(formattedValue as String));
    }

    #endregion Public Methods

    #region Protected Methods

    /// <inheritdoc/>
    /// <param name="rowIndex">Row index.</param>
    /// <returns>Value.</returns>
    protected override object GetValue(Int32 rowIndex)
    {
      // Row index -1 means a shared cell with no row of its own. A fresh default ColorProperty is
      // returned so painting always has a colour to cast.
      if (rowIndex == -1)
        return new ColorProperty();

      return base.GetValue(rowIndex);
    }

    /// <inheritdoc/>
    /// <param name="value">Value.</param>
    /// <param name="rowIndex">Row index.</param>
    /// <param name="cellStyle">Cell style.</param>
    /// <param name="valueTypeConverter">Value type converter.</param>
    /// <param name="formattedValueTypeConverter">Formatted value type converter.</param>
    /// <param name="context">Context.</param>
    protected override object GetFormattedValue(object value, Int32 rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
    {
      if (value == null)
        return String.Empty;

      return value.ToString();
    }

    /// <inheritdoc/>
    /// <param name="inGraphics">Graphics.</param>
    /// <param name="inClipBounds">Clip bounds.</param>
    /// <param name="inCellBounds">Cell bounds.</param>
    /// <param name="inRowIndex">Row index.</param>
    /// <param name="inCellState">Cell state.</param>
    /// <param name="inValue">Value.</param>
    /// <param name="inFormattedValue">Formatted value.</param>
    /// <param name="inErrorText">Error text.</param>
    /// <param name="inCellStyle">Cell style.</param>
    /// <param name="inAdvancedBorderStyle">Advanced border style.</param>
    /// <param name="inPaintParts">Paint parts.</param>
    protected override void Paint(Graphics inGraphics, Rectangle inClipBounds, Rectangle inCellBounds, Int32 inRowIndex, DataGridViewElementStates inCellState, object inValue, object inFormattedValue, String inErrorText, DataGridViewCellStyle inCellStyle, DataGridViewAdvancedBorderStyle inAdvancedBorderStyle, DataGridViewPaintParts inPaintParts)
    {
      // The background follows the selection state so selected rows keep the grid's selection
      // colour.
      using (SolidBrush lBackgroundBrush = new SolidBrush((inCellState & DataGridViewElementStates.Selected) == 0 ? inCellStyle.BackColor : inCellStyle.SelectionBackColor))
        inGraphics.FillRectangle(lBackgroundBrush, inCellBounds);

      // The border is painted before the swatch.
      PaintBorder(inGraphics, inClipBounds, inCellBounds, inCellStyle, inAdvancedBorderStyle);

      // The swatch fills the full cell bounds, so it covers both the background and the border
      // just painted.
      DrawControl(inGraphics, inCellBounds, inRowIndex);
    }

    #endregion Protected Methods

    #region Private Methods

    internal void DrawControl(Graphics inGraphics, Rectangle inCellBounds, Int32 inRowIndex)
    {
      // The value is read again through GetValue instead of using the painted value, so shared
      // rows get the default from the override above.
      ColorProperty lColor = (ColorProperty)GetValue(inRowIndex);

      using (SolidBrush lBrush = new SolidBrush((Color)lColor.Value))
        inGraphics.FillRectangle(lBrush, new Rectangle(inCellBounds.X, inCellBounds.Y, inCellBounds.Width, inCellBounds.Height));
    }

    #endregion Private Methods

    #region ICloneable info

    /// <inheritdoc/>
    public override object Clone()
    {
      DataGridViewColorPropertyCell lDataGridViewCell = base.Clone() as DataGridViewColorPropertyCell;
      // The base clone does not know about this field. Without this copy, cloned column templates
      // would lose their new-row default.
      lDataGridViewCell.defaultNewRowValue = this.defaultNewRowValue;
      return lDataGridViewCell;
    }

    #endregion ICloneable info

    #region IDisposable Support

    /// <inheritdoc/>
    /// <param name="disposing">Specifies whether we are disposing.</param>
    protected override void Dispose(Boolean disposing)
    {
      // The cell owns its context menu and disposes it only on an explicit dispose, not during
      // finalization.
      if (disposing && ContextMenuStrip != null)
      {
        ContextMenuStrip.Dispose();
        ContextMenuStrip = null;
      }

      base.Dispose(disposing);
    }

    #endregion IDisposable Support

    #region Internal Methods

    /// <inheritdoc/>
    /// <param name="rowIndex">Row index.</param>
    protected override void OnMouseEnter(Int32 rowIndex)
    {
      base.OnMouseEnter(rowIndex);

      // Forces a repaint on hover. The cell may be detached from any grid, hence the null check.
      if (DataGridView != null)
        DataGridView.InvalidateCell(this);
    }

    /// <inheritdoc/>
    /// <param name="rowIndex">Row index.</param>
    protected override void OnMouseLeave(Int32 rowIndex)
    {
      base.OnMouseLeave(rowIndex);

      if (DataGridView != null)
        DataGridView.InvalidateCell(this);
    }

    /// <summary>
    /// Sets default new row value.
    /// </summary>
    /// <param name="inDefaultNewRowValue">Default new row value.</param>
    public void SetDefaultNewRowValue(object inDefaultNewRowValue)
    {
      // The stored object is returned as-is by DefaultNewRowValue and is not copied.
      defaultNewRowValue = inDefaultNewRowValue;
    }

    #endregion Internal Methods
  }

  /// <summary>
  /// Property button cell.
  /// </summary>
  public class DataGridViewButtonPropertyCell : Controls.DataGridViewCell, IDataGridViewCheckableCell
  {
    #region Fields

    private Type valueType;
    private object defaultNewRowValue;
    private IPropertyEditingControl control;
    private bool isMouseHovering;

    #endregion Fields

    #region Constructors

    public DataGridViewButtonPropertyCell()
      : base()
    {
    }

    /// <summary>
    /// The value type is supplied by the caller, because this cell hosts properties of any type.
    /// </summary>
    public DataGridViewButtonPropertyCell(Type inValueType)
      : base()
    {
      valueType = inValueType;
    }


    #endregion Constructors

    #region Properties

    /// <inheritdoc/>
    public override Type ValueType
    {
      get { return valueType; }
      set { valueType = value; }
    }

    /// <inheritdoc/>
    public override object DefaultNewRowValue
    {
      get { return defaultNewRowValue; }
    }

    /// <summary>
    /// Gets the property editing control.
    /// </summary>
    public IPropertyEditingControl PropertyEditingControl
    {
      get { return control; }
      set { control = value; }
    }

    #endregion Properties

    #region Public Methods

    /// <summary>
    /// Hides the base property with the typed grid. The cast throws if the cell sits in a plain
    /// Windows Forms grid.
    /// </summary>
    public new Controls.DataGridView DataGridView
    {
      get { return (Controls.DataGridView)base.DataGridView; }
    }

    #endregion Public Methods

    #region Protected Methods

    /// <inheritdoc/>
    /// <param name="rowIndex">Row index.</param>
    /// <returns>Value.</returns>
    protected override object GetValue(Int32 rowIndex)
    {
      // A shared cell has no value, so it paints as a button without text.
      if (rowIndex == -1)
        return null;

      return base.GetValue(rowIndex);
    }

    /// <inheritdoc/>
    /// <param name="value">Value.</param>
    /// <param name="rowIndex">Row index.</param>
    /// <param name="cellStyle">Cell style.</param>
    /// <param name="valueTypeConverter">Value type converter.</param>
    /// <param name="formattedValueTypeConverter">Formatted value type converter.</param>
    /// <param name="context">Context.</param>
    protected override object GetFormattedValue(object value, Int32 rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
    {
      IPropertyButtonEditingControl lEditingControl = control as IPropertyButtonEditingControl;

      // A non-empty DefaultText from the editor takes priority over the value. Every row then
      // shows the same label, whatever it holds.
      if (lEditingControl != null && !string.IsNullOrEmpty(lEditingControl.DefaultText))
        return lEditingControl.DefaultText;

      if (value == null)
        return String.Empty;

      return value.ToString();
    }

    /// <inheritdoc/>
    /// <param name="inGraphics">Graphics.</param>
    /// <param name="inClipBounds">Clip bounds.</param>
    /// <param name="inCellBounds">Cell bounds.</param>
    /// <param name="inRowIndex">Row index.</param>
    /// <param name="inCellState">Cell state.</param>
    /// <param name="inValue">Value.</param>
    /// <param name="inFormattedValue">Formatted value.</param>
    /// <param name="inErrorText">Error text.</param>
    /// <param name="inCellStyle">Cell style.</param>
    /// <param name="inAdvancedBorderStyle">Advanced border style.</param>
    /// <param name="inPaintParts">Paint parts.</param>
    protected override void Paint(Graphics inGraphics, Rectangle inClipBounds, Rectangle inCellBounds, Int32 inRowIndex, DataGridViewElementStates inCellState, object inValue, object inFormattedValue, String inErrorText, DataGridViewCellStyle inCellStyle, DataGridViewAdvancedBorderStyle inAdvancedBorderStyle, DataGridViewPaintParts inPaintParts)
    {
      using (SolidBrush lBackgroundBrush = new SolidBrush((inCellState & DataGridViewElementStates.Selected) == 0 ? inCellStyle.BackColor : inCellStyle.SelectionBackColor))
        inGraphics.FillRectangle(lBackgroundBrush, inCellBounds);

      PaintBorder(inGraphics, inClipBounds, inCellBounds, inCellStyle, inAdvancedBorderStyle);

      DrawControl(inGraphics, inCellBounds, inValue);

      // The tooltip is updated only when the text differs, so repeated paints do not reassign it.
      // A null value keeps the previous tooltip.
      if (inValue != null && ToolTipText != inValue.ToString()) ToolTipText = inValue.ToString();
    }

    #endregion Protected Methods

    #region Private Methods

    internal void DrawControl(Graphics inGraphics, Rectangle inCellBounds, object inValue)
    {
      // The button is drawn in the hot state while the pointer is over the cell, as tracked by
      // OnMouseEnter and OnMouseLeave.
      ButtonRenderer.DrawButton(inGraphics, inCellBounds, isMouseHovering ? System.Windows.Forms.VisualStyles.PushButtonState.Hot : System.Windows.Forms.VisualStyles.PushButtonState.Normal);

      // A null value draws an empty button, even when the editor has DefaultText.
      if (inValue == null)
        return;
      
      string lValue;

      IPropertyButtonEditingControl lEditingControl = control as IPropertyButtonEditingControl;

      if (lEditingControl != null && !string.IsNullOrEmpty(lEditingControl.DefaultText))
        lValue = lEditingControl.DefaultText;
      else
        lValue = inValue.ToString();

      // The text is clipped with an ellipsis and always drawn in black with the application font,
      // whatever the cell style says.
      TextRenderer.DrawText(inGraphics, lValue, Application.Font, inCellBounds, Color.Black, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.LeftAndRightPadding);
    }

    #endregion Private Methods

    #region ICloneable Info

    /// <inheritdoc/>
    public override object Clone()
    {
      DataGridViewButtonPropertyCell lDataGridViewCell = base.Clone() as DataGridViewButtonPropertyCell;
      lDataGridViewCell.defaultNewRowValue = this.defaultNewRowValue;
      lDataGridViewCell.valueType = this.valueType;
      // Each clone gets its own editor copy, so cells never share editor state. The editor must
      // implement ICloneable, otherwise the cast throws.
      lDataGridViewCell.control = this.control == null ? null : ((ICloneable)this.control).Clone() as IPropertyEditingControl;
      return lDataGridViewCell;
    }

    #endregion ICloneable Info

    #region IDisposable Support

    /// <inheritdoc/>
    /// <param name="disposing">Specifies whether we are disposing.</param>
    protected override void Dispose(Boolean disposing)
    {
      if (disposing && ContextMenuStrip != null)
      {
        ContextMenuStrip.Dispose();
        ContextMenuStrip = null;
      }

      base.Dispose(disposing);
    }

    /// <inheritdoc/>
    /// <param name="rowIndex">Row index.</param>
    protected override void OnMouseEnter(Int32 rowIndex)
    {
      base.OnMouseEnter(rowIndex);
      isMouseHovering = true;

      if (DataGridView != null)
        DataGridView.InvalidateCell(this);
    }

    /// <inheritdoc/>
    /// <param name="rowIndex">Row index.</param>
    protected override void OnMouseLeave(Int32 rowIndex)
    {
      base.OnMouseLeave(rowIndex);
      isMouseHovering = false;

      if (DataGridView != null)
        DataGridView.InvalidateCell(this);
    }

    /// <inheritdoc/>
    /// <param name="e">Event args.</param>
    protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
    {
      base.OnMouseClick(e);

      // Clicks do nothing unless the editor is a button-style editing control.
      IPropertyButtonEditingControl lEditingControl = control as IPropertyButtonEditingControl;
      if (lEditingControl == null)
        return;

      // The editor is loaded with the current value first. A value that is not a Property arrives
      // as null.
      lEditingControl.Property = Value as Property;
      // Only an OK result writes back. Cancel or any other result leaves the cell value untouched.
      if (lEditingControl.DoClick(e) != DialogResult.OK)
        return;

      Value = lEditingControl.Property;
    }

    #endregion IDisposable Support

    #region Internal Methods

    /// <inheritdoc/>
    public bool Checked
    {
      // Button cells never report a checked state, and assignments are ignored.
      get { return false; }
      set { }
    }

    /// <summary>
    /// Sets default new row value.
    /// </summary>
    /// <param name="inDefaultNewRowValue">Default new row value.</param>
    public void SetDefaultNewRowValue(object inDefaultNewRowValue)
    {
      defaultNewRowValue = inDefaultNewRowValue;
    }
    #endregion Internal Methods
  }

  /// <summary>
  /// LongInteger property editor.
  /// </summary>
  [ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
  internal sealed class LongIntegerPropertyEdit : LongIntegerEdit, IPropertyEditingControl
  {
    #region Fields

    private LongIntegerProperty property = null;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the LongIntegerPropertyEdit class.
    /// </summary>
    public LongIntegerPropertyEdit()
    {
      // Simple style keeps the text box without a drop-down list.
      this.DropDownStyle = ComboBoxStyle.Simple;

      // Sets the base field directly, because this class's own PresetsValue override discards
      // assignments.
      base.PresetsValue = false;

      this.Name = "LongIntegerPropertyEdit";
    }

    #endregion Constructors

    #region Properties

    public bool IsEmpty
    {
      get
      {
        // With no property assigned, the control counts as empty even if text has been typed.
        if (property == null)
          return true;

        return base.IsEmpty;
      }
    }

    /// <summary>
    /// Gets or sets the edited property.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public LongIntegerProperty Property
    {
      get { return property; }
      set
      {
        // The early return compares references, so only a different instance (or null) refreshes
        // Text and raises the change event.
        if (value == property)
          return;

        property = value;
        // A null property clears the text instead of leaving the last number visible.
        if (property != null)
          Text = property.ToString();
        else
          Text = "";

        // Raised on every real change, including one caused by ValidateProperty.
        OnValueChanged(EventArgs.Empty);
      }
    }

    #endregion Properties

    #region Base Class LongIntegerEdit Overrides

    /// <summary>
    /// The base class calls this to commit. The text is parsed and pushed into Property.
    /// </summary>
    public override void UpdateValue()
    {
      ((IPropertyEditingControl)this).ValidateProperty();
    }

    #endregion Base Class LongIntegerEdit Overrides

    #region IValueProviderEditingControl

    /// <inheritdoc/>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Type EditingValueType
    {
      get { return typeof(LongIntegerProperty); }
    }

    /// <inheritdoc/>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override object EditingValue
    {
      get { return ParseValue(Text); }
      // Stores a clone, so edits never change the caller's instance.
      set { Property = (LongIntegerProperty)LongIntegerProperty.MakeClone((LongIntegerProperty)value); }
    }

    /// <inheritdoc/>
    public override object FormatValue(object inValue)
    {
      LongIntegerProperty lFormattedValue = inValue as LongIntegerProperty;

      if (lFormattedValue == null)
        return null;

      return lFormattedValue.ToString();
    }

    /// <inheritdoc/>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override object ParseValue(object inValue)
    {
      String lValue = (String)inValue;

      // Null is returned for empty, non-numeric or out-of-range text. For example, "12a" and
      // "9223372036854775808" both give null, while " -5 " gives -5 because the default integer
      // style allows surrounding white space and a sign. The current culture is used.
      if (!long.TryParse(lValue, out long lRealValue))
        return null;

      return new LongIntegerProperty(lRealValue);
    }

    #endregion IValueProviderEditingControl

    #region ITemplatableControl

    /// <inheritdoc/>
    /// <param name="inTemplateControl">Template control.</param>
    public override void InitializeFromTemplate(System.Windows.Forms.Control inTemplateControl)
    {
      base.InitializeFromTemplate(inTemplateControl);

      // Only templates of the same type are accepted. Other controls throw after the base
      // initialization has already run.
      LongIntegerPropertyEdit lTemplateControl = inTemplateControl as LongIntegerPropertyEdit;
      if (lTemplateControl == null)
        throw new System.Exception("Template control must inherit from IntegerPropertyEdit.");
    }

    /// <inheritdoc/>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
    public override bool PresetsValue
    {
      get { return false; }
      set { }
    }

    #endregion ITemplatableControl

    #region IPropertyEditingControl

    /// <inheritdoc/>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    Property IPropertyEditingControl.Property
    {
      get { return Property; }
      set { Property = value as LongIntegerProperty; }
    }

    /// <inheritdoc/>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    PropertyType IPropertyEditingControl.PropertyType
    {
      get { return PropertyType.LongInteger; }
    }

    /// <inheritdoc/>
    void IPropertyEditingControl.ValidateProperty()
    {
      // Text that cannot be parsed becomes a null property, and the setter then clears the text.
      // For example, typing "abc" and validating leaves the box empty.
      Property = (LongIntegerProperty)ParseValue(Text);
    }

    /// <inheritdoc/>
    public Type ControlType
    {
      get { return typeof(LongIntegerPropertyEdit); }
    }

    /// <inheritdoc/>
    public Type ValueType
    {
      get { return typeof(LongIntegerProperty); }
    }

    /// <inheritdoc/>
    /// <param name="inPropertyType">Property type.</param>
    /// <returns>The value, indicating if this manager manages the specified property type.</returns>
    public bool ManagesPropertyType(PropertyType inPropertyType)
    {
      return inPropertyType.TypeId == PropertyTypeId.LongInteger;
    }

    /// <inheritdoc/>
    /// <param name="inPropertyType">Property type.</param>
    /// <param name="inValue">Initial value.</param>
    /// <param name="ioEditingControl">Editing control.</param>
    public void InitializeEditingControl(PropertyType inPropertyType, object inValue, IPropertyEditingControl ioEditingControl)
    {
      LongIntegerPropertyEdit lEditingControl = (LongIntegerPropertyEdit)ioEditingControl;

      lEditingControl.PresetsValue = false;

      // A null initial value leaves whatever the control already holds.
      if (inValue != null)
        lEditingControl.Property = (LongIntegerProperty)inValue;
    }

    /// <inheritdoc/>
    /// <param name="inPropertyType">Property type.</param>
    /// <param name="inFieldName">Field name.</param>
    /// <param name="inEditingCulture">Editing culture</param>
    /// <param name="inIsReadOnly">True if the parameter is read-only.</param>
    /// <returns>An editing control, or null.</returns>
    public IPropertyEditingControl MakeEditingControl(PropertyType inPropertyType, String inFieldName, CultureInfo inEditingCulture, bool inIsReadOnly)
    {
      LongIntegerPropertyEdit lEditingControl = new LongIntegerPropertyEdit();

      lEditingControl.PresetsValue = false;

      if (inIsReadOnly)
        lEditingControl.Enabled = false;

      return lEditingControl;
    }

    #endregion IPropertyEditingControl
  }

  /// <summary>
  /// Boolean property cell.
  /// </summary>
  public sealed class DataGridViewBooleanPropertyCell : Controls.DataGridViewCell, IDataGridViewCheckableCell
  {
    #region Fields

    private object defaultNewRowValue;
    private bool isMouseHovering;

    #endregion Fields

    #region Constructors

    public DataGridViewBooleanPropertyCell()
      : base()
    {
    }

    #endregion Constructors

    #region Properties

    /// <inheritdoc/>
    public override Type ValueType
    {
      get { return typeof(BooleanProperty); }
      set { throw new ApplicationException("ValueType can only be BooleanProperty."); }
    }

    /// <inheritdoc/>
    public override object DefaultNewRowValue
    {
      get { return defaultNewRowValue; }
    }

    internal bool IsMouseHovering
    {
      get { return isMouseHovering; }
    }

    #endregion Properties

    #region Protected Methods

    /// <inheritdoc/>
    /// <param name="rowIndex">Row index.</param>
    /// <returns>Value.</returns>
    protected override object GetValue(Int32 rowIndex)
    {
      // A shared cell reports false so it paints as an unchecked box rather than the mixed state.
      if (rowIndex == -1)
        return new BooleanProperty(false);

      return base.GetValue(rowIndex);
    }

    /// <inheritdoc/>
    /// <param name="value">Value.</param>
    /// <param name="rowIndex">Row index.</param>
    /// <param name="cellStyle">Cell style.</param>
    /// <param name="valueTypeConverter">Value type converter.</param>
    /// <param name="formattedValueTypeConverter">Formatted value type converter.</param>
    /// <param name="context">Context.</param>
    protected override object GetFormattedValue(object value, Int32 rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
    {
      if (value == null)
        return String.Empty;

      return value.ToString();
    }

    /// <inheritdoc/>
    /// <param name="inGraphics">Graphics.</param>
    /// <param name="inClipBounds">Clip bounds.</param>
    /// <param name="inCellBounds">Cell bounds.</param>
    /// <param name="inRowIndex">Row index.</param>
    /// <param name="inCellState">Cell state.</param>
    /// <param name="inValue">Value.</param>
    /// <param name="inFormattedValue">Formatted value.</param>
    /// <param name="inErrorText">Error text.</param>
    /// <param name="inCellStyle">Cell style.</param>
    /// <param name="inAdvancedBorderStyle">Advanced border style.</param>
    /// <param name="inPaintParts">Paint parts.</param>
    protected override void Paint(Graphics inGraphics, Rectangle inClipBounds, Rectangle inCellBounds, Int32 inRowIndex, DataGridViewElementStates inCellState, object inValue, object inFormattedValue, String inErrorText, DataGridViewCellStyle inCellStyle, DataGridViewAdvancedBorderStyle inAdvancedBorderStyle, DataGridViewPaintParts inPaintParts)
    {
      using (SolidBrush lBackgroundBrush = new SolidBrush((inCellState & DataGridViewElementStates.Selected) == 0 ? inCellStyle.BackColor : inCellStyle.SelectionBackColor))
        inGraphics.FillRectangle(lBackgroundBrush, inCellBounds);

      PaintBorder(inGraphics, inClipBounds, inCellBounds, inCellStyle, inAdvancedBorderStyle);

      DrawControl(inGraphics, inCellBounds);
    }

    #endregion Protected Methods

    #region Private Methods

    internal void DrawControl(Graphics inGraphics, Rectangle inCellBounds)
    {
      System.Windows.Forms.VisualStyles.CheckBoxState lState;

      // Read through Checked, which looks the cell up through its owning row. A missing row or
      // column counts as unchecked.
      bool lChecked = Checked;

      if (lChecked)
      {
        // Read-only takes priority over hover, so disabled glyphs never light up.
        if (ReadOnly)
          lState = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled;
        else if (isMouseHovering)
          lState = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedHot;
        else
          lState = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal;
      }
      else
      {
        // An unchecked box with no value at all is shown in the mixed state, to tell "not set"
        // apart from false.
        if (Value == null)
        {
          if (ReadOnly)
            lState = System.Windows.Forms.VisualStyles.CheckBoxState.MixedDisabled;
          else if (isMouseHovering)
            lState = System.Windows.Forms.VisualStyles.CheckBoxState.MixedHot;
          else
            lState = System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal;
        }
        else
        {
          if (ReadOnly)
            lState = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled;
          else if (isMouseHovering)
            lState = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedHot;
          else
            lState = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
        }
      }

      Size lSize = CheckBoxRenderer.GetGlyphSize(inGraphics, lState);
      // Centres the glyph in the cell. For example, with a cell 100 wide and 20 high and a glyph
      // of 13 by 13, the offset is (43, 3). Odd remainders round down.
      Tools.DrawCheckBox(inGraphics, new Point(inCellBounds.Left + (inCellBounds.Width - lSize.Width) / 2, inCellBounds.Top + (inCellBounds.Height - lSize.Height) / 2), lState);
    }

    #endregion Private Methods

    #region ICloneable Info

    /// <inheritdoc/>
    public override object Clone()
    {
      DataGridViewBooleanPropertyCell lDataGridViewCell = base.Clone() as DataGridViewBooleanPropertyCell;
      lDataGridViewCell.defaultNewRowValue = this.defaultNewRowValue;
      return lDataGridViewCell;
    }

    #endregion ICloneable Info

    #region IDisposable Support

    /// <inheritdoc/>
    /// <param name="disposing">Specifies whether we are disposing.</param>
    protected override void Dispose(Boolean disposing)
    {
      if (disposing && ContextMenuStrip != null)
      {
        ContextMenuStrip.Dispose();
        ContextMenuStrip = null;
      }

      base.Dispose(disposing);
    }

    /// <inheritdoc/>
    /// <param name="rowIndex">Row index.</param>
    protected override void OnMouseEnter(Int32 rowIndex)
    {
      base.OnMouseEnter(rowIndex);
      isMouseHovering = true;

      if (DataGridView != null)
        DataGridView.InvalidateCell(this);
    }

    /// <inheritdoc/>
    /// <param name="rowIndex">Row index.</param>
    protected override void OnMouseLeave(Int32 rowIndex)
    {
      base.OnMouseLeave(rowIndex);
      isMouseHovering = false;

      if (DataGridView != null)
        DataGridView.InvalidateCell(this);
    }

    #endregion IDisposable Support

    #region IDataGridViewCheckableCell Members

    /// <inheritdoc/>
    public bool Checked
    {
      get
      {
        // The index comes from the owning row, not from RowIndex, and is -1 when the row is not in
        // this grid's collection.
        Int32 lRowIndex = DataGridView.Rows.IndexOf(OwningRow);
        if (lRowIndex == -1)
          return false;

        if (ColumnIndex == -1)
          return false;

        // The value is read from the grid's cell at that position, not from this instance
        // directly, and anything that is not a BooleanProperty counts as false.
        BooleanProperty lBooleanProperty = DataGridView.Rows[lRowIndex].Cells[ColumnIndex].Value as BooleanProperty;

        if (lBooleanProperty == null)
          return false;

        return lBooleanProperty.Value;
      }

      // Always stores a new instance, so setting Checked replaces the value object instead of
      // changing it.
      set { Value = new BooleanProperty(value); }
    }

    #endregion IDataGridViewCheckableCell Members

    #region Internal Methods

    /// <summary>
    /// Sets default new row value.
    /// </summary>
    /// <param name="inDefaultNewRowValue">Default new row value.</param>
    public void SetDefaultNewRowValue(object inDefaultNewRowValue)
    {
      defaultNewRowValue = inDefaultNewRowValue;
    }

    #endregion Internal Methods
  }
}
