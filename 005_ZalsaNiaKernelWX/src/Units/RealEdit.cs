namespace ZalsaNia.Kernel.WX.Units {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Globalization;
  using System.Text;
  using System.Windows.Forms;
  using ZalsaNia.Kernel.SX;
  using ZalsaNia.Kernel.SX.UI;
  using ZalsaNia.Kernel.TX.Units;
  using ZalsaNia.Kernel.WX.Controls;
  using ZalsaNia.Kernel.WX.Drawing;
  using DataGridView = System.Windows.Forms.DataGridView;

  /// <summary>
  /// Provides a text box to edit <see cref="Real"/> values. Values may be displayed and should be
  /// entered using any <see cref="ZalsaNia.Kernel.TX.Units.UnitType"/>,
  /// with the same <see cref="UnitType"/>.
  /// </summary>
  [ToolboxItem(true)]
  public class RealEdit : DataGridViewFavoriteValuesPresettableComboBox<Real, DataGridViewEditingTextBoxCell, Real>, IUnitButtonContainer, IUnitFormatContainer, IDefaultValueProviderControl, IPresettableControl, IControl {
    #region Static members

    #region ShowsLengthUnit

    public const string ShowsLengthUnitName = "ShowsLengthUnit";
    public const bool DefaultShowsLengthUnit = true;

    /// <summary>
    /// Gets or sets a value indicating whether to display the length unit in <see cref="RealEdit"/>.
    /// </summary>
    public static bool ShowsLengthUnit {
      get {
        // The setting is read from configuration once and cached; later reads do not see outside
        // changes to the stored value.
        if (!showsLengthUnit.HasValue) {
          showsLengthUnit = Config.GetBoolValue(typeof(RealEdit),
                                                ShowsLengthUnitName,
                                                DefaultShowsLengthUnit);
        }
        return showsLengthUnit.Value;
      }
      set {
        // Unchanged values are not written back to configuration.
        if ((showsLengthUnit == value)) {
          return;
        }
        showsLengthUnit = value;
        Config.SetBoolValue(typeof(RealEdit), ShowsLengthUnitName, true, showsLengthUnit.Value);
      }
    }
    private static bool? showsLengthUnit = null;

    #endregion

    #endregion

    #region Constructors

    public RealEdit() {
      SelectsAllOnEnter = false;

      BackColor = Colors.ControlEditBackgroundColor;
      ForeColor = Colors.ControlEditForegroundColor;

      itemComparer = new RealItemComparer(this);
    }

    #endregion

    #region RealEdit members

    #region BackColor

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color BackColor {
      get {
        return base.BackColor;
      }
      set {
        base.BackColor = value;
      }
    }

    #endregion

    #region ForeColor

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color ForeColor {
      get {
        return base.ForeColor;
      }
      set {
        base.ForeColor = value;
      }
    }

    #endregion

    #region Value

    public override Real Value {
      get {
        return value;
      }
      set {
        // Equal values return early, so ValueChanged fires only on a real change.
        if ((this.value == value)) {
          return;
        }
        this.value = value;

        // Update the button.
        if (IsUnitButtonVisible) {
          // The button value.
          SetUnitFormatRaw(value.UnitFormat);
        } else {
          // There is no button, but update the unit type if necessary.
          if (value.UnitType != ZalsaNia.Kernel.TX.Units.UnitType.Null) {
            UnitType = value.UnitType;
          }
        }

        // Update text.
        if (!this.value.IsEmpty) {
          // Update display.
          Text = (string)FormatValue(this.value);
        } else {
          Text = string.Empty;
        }
        OnValueChanged(EventArgs.Empty);
      }
    }
    private Real value = ZalsaNia.Kernel.TX.Units.Real.Empty;

    #endregion

    #region DoubleValue

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double? DoubleValue {
      get {
        if (value.IsEmpty) {
          return null;
        } else {
          return value.Value;
        }
      }
    }

    #endregion

    #region UnitFormat

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual ZalsaNia.Kernel.TX.Units.UnitFormat UnitFormat {
      get {
        // The default format is resolved lazily on first read, because the application window that
        // supplies it may not exist yet during construction.
        if (unitFormat.IsEmpty && (UnitType != ZalsaNia.Kernel.TX.Units.UnitType.Null)) {
          ZalsaNia.Kernel.TX.Units.UnitFormat defaultUnitFormat = GetDefaultUnitFormat();

          // Set default unit format.
          SetUnitFormatRaw(defaultUnitFormat);
        }
        return unitFormat;
      }
      set {
        SetUnitFormat(value, true, false);
      }
    }
    private ZalsaNia.Kernel.TX.Units.UnitFormat unitFormat = ZalsaNia.Kernel.TX.Units.UnitFormat.Empty;

    #endregion

    #region UnitType

    [Category("ZalsaNia")]
    [Description("Gets or sets the unit type.")]
    [DefaultValue(ZalsaNia.Kernel.TX.Units.UnitType.Length)]
    public virtual ZalsaNia.Kernel.TX.Units.UnitType UnitType {
      get {
        return unitType;
      }
      set {
        if ((value == unitType)) {
          return;
        }
        unitType = value;


        // Update unit format.
        if ((UnitFormat.UnitType != UnitType)) {
          SetUnitFormatRaw(new ZalsaNia.Kernel.TX.Units.UnitFormat(value));
        }

        // In the designer there is no live text to check, so error updating is skipped.
        if (IsDesigned) {
          return;
        }

        // Update text according to error.
        UpdateCurrentError();
      }
    }
    private ZalsaNia.Kernel.TX.Units.UnitType unitType = ZalsaNia.Kernel.TX.Units.UnitType.Length;

    #endregion

    #region UnitIndex

    protected byte UnitIndex {
      get {
        return UnitFormat.UnitIndex;
      }
    }

    #endregion

    #region MinimumValue

    [Category("ZalsaNia")]
    [Description("Gets or sets the minimal value, in SI units.")]
    [DefaultValue(-1000.0)]
    public double MinimumValue {
      get {
        return minimumValue;
      }
      set {
        if (minimumValue == value) {
          return;
        }
        minimumValue = value;

        // Update text according to error.
        UpdateCurrentError();
      }
    }
    private double minimumValue = -1000.0;

    #endregion

    #region MaximumValue

    [Category("ZalsaNia")]
    [Description("Gets or sets the maximal value, in SI units.")]
    [DefaultValue(1000.0)]
    public double MaximumValue {
      get {
        return maximumValue;
      }
      set {
        if (maximumValue == value) {
          return;
        }
        maximumValue = value;

        // Update text according to error.
        UpdateCurrentError();
      }
    }
    private double maximumValue = 1000.0;

    #endregion

    #region ItemComparer

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected override IComparer<string> ItemComparer {
      get {
        return itemComparer;
      }
    }
    private RealItemComparer itemComparer;

    #endregion

    #region UnitButton

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal UnitButton UnitButton {
      get {
        return unitButton;
      }
      set {
        unitButton = value;
      }
    }
    private UnitButton unitButton = null;

    #endregion

    #region IsUnitButtonVisible

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsUnitButtonVisible {
      get {
        return isUnitButtonVisible;
      }
      set {
        isUnitButtonVisible = value;
        if ((UnitButton == null)) {
          return;
        }

        // The designer toggles real visibility so the button can be laid out; at run time IsShown
        // is used instead.
        if (IsDesigned) {
          UnitButton.Visible = value;
        } else {
          UnitButton.IsShown = value;
        }
      }
    }
    private bool isUnitButtonVisible = true;

    #endregion

    #region Events

    #region UnitFormatChanged

    [Category("ZalsaNia")]
    [Description("This event is raised when the UnitFormat has changed.")]
    public event EventHandler<UnitFormatChangedEventArgs> UnitFormatChanged;

    #endregion

    #endregion

    #region CreateComboBoxRaw()

    protected override void CreateComboBoxRaw() {
      base.CreateComboBoxRaw();

      ComboBox.ConvertsDecimalKeyToSeparatorKey = true;

      ComboBox.CompletionChecking += ComboBox_CompletionChecking;
    }

    private void ComboBox_CompletionChecking(object sender, CompletionCheckingEventArgs e) {
      var window = Application.Window;
      window?.CheckEditCompletion(this, e);
    }

    #endregion

    #region GetDefaultUnitFormat()

    /// <summary>
    /// Without an application window the default is the plain format for the current unit type.
    /// </summary>
    public virtual ZalsaNia.Kernel.TX.Units.UnitFormat GetDefaultUnitFormat() {
      var window = Application.Window;
      if(window != null) {
        return window.GetRealEditDefaultUnitFormat(this);
      } else {
        return new ZalsaNia.Kernel.TX.Units.UnitFormat(UnitType);
      }
    }

    #endregion

    #region Clear()

    public override void Clear() {
      Value = ZalsaNia.Kernel.TX.Units.Real.Empty;
    }

    #endregion

    #region MakeValue()

    /// <summary>
    /// A parse error is reported only when inShowError is true; either way the result is false.
    /// </summary>
    public bool MakeValue(string inText, out Real outValue, bool inShowError) {
      int errIx;
      string errMsg;
      if (!MakeValue(inText, out outValue, out errIx, out errMsg)) {
        if (inShowError) {
          Reporting.ReportError(errMsg);
        }
        return false;
      }
      return true;
    }

    /// <summary>
    /// The application window may override parsing; without a window the built-in implementation is
    /// used.
    /// </summary>
    protected virtual bool MakeValue(string inText, out Real outValue, out int outErrIx, out string outErrMsg) {
      var window = Application.Window;
      if(window != null) {
        return window.MakeRealEditValue(this, inText, out outValue, out outErrIx, out outErrMsg);
      } else {
        return ApplicationWindow.MakeRealEditValueImpl(this, inText, out outValue, out outErrIx, out outErrMsg);
      }
    }

    #endregion

    #region MakeText()

    /// <summary>
    /// Makes the value in the right unit system, with respect to the <see cref="UnitFormat"/>, and formats it.
    /// </summary>
    /// <param name="inReal">The value we want to format for display.
    /// In SI units if <paramref name="inOmitsEndSymbol"/> is <c>false</c>,
    /// in the actual unit format according to <see cref="UnitFormat"/> if <paramref name="inOmitsEndSymbol"/> is <c>true</c>.</param>
    /// <param name="inOmitsEndSymbol">If <c>true</c>, sets the value of the
    /// <see cref="ZalsaNia.Kernel.TX.Units.UnitFormat.OmitsEndSymbol"/> property in the current
    /// <see cref="UnitFormat"/>, and format the value considering it. If <c>false</c>, it only
    /// formats with the standard <see cref="UnitFormat"/>, with the appropriate length unit
    /// displayed.</param>
    /// <returns></returns>
    public string MakeText(double? inReal, bool inOmitsEndSymbol) {
      if (inReal.HasValue) {
        ZalsaNia.Kernel.TX.Units.UnitFormat unitFormat = UnitFormat;
        // UnitFormat is copied into a local first, so the control's own format keeps its
        // end-symbol setting.
        unitFormat.OmitsEndSymbol = inOmitsEndSymbol;
        return unitFormat.Format(inReal.Value);
      } else {
        return string.Empty;
      }
    }

    #endregion

    #region UpdateValue()

    public override void UpdateValue() {
      // Parse the text.
      if (!MakeValue(Text, out var editedValue, out _, out var error)) {
        // Errors are shown only while the enclosing container is loaded, since UpdateValue also
        // runs during leave handling after it has unloaded.
        if (!string.IsNullOrEmpty(error)) {
          var container = EnhancedContainers.EnhancedContainer.SearchEnhancedContainer(this);
          if (container != null && container.IsLoaded) {
            // There are cycles on OnLeave where the container is already not loaded.
            // In this case, not showing the error message is the best solution in my opinion.
            // We can't torn the Cancel property because as there is something on the OnLeave we
            // are obliged to put the canceling on it one way or another.
            Reporting.ReportError(error);
          }
        }
        return;
      }

      // Get the previous value.
      var oldValue = Value;

      // Determine if the global value will change (the logic is quite complex)
      var valueChanges = DoesValueChange(editedValue, oldValue);

      // Get the new value.
      if (valueChanges) {
        // The global value has changed.
        // this will force a control update which will update the combo box items and index.
        Value = editedValue;
      } else {
        // The global value has not changed, but update the combo box value on the displayed text needed to be updated.
        // i.e. The edited text has been adapted to the control (length of a decimal etc.).
        UpdateComboBoxValue();
      }
    }

    internal virtual void UpdateComboBoxValue() {
      // The combo box's value-changed handling is suppressed while the text is rewritten here, so
      // the normalized text is not parsed back as a new edit.
      IgnoresComboBoxValueChanged = true;

      // React to normalization.
      if (DropDownStyle == ComboBoxStyle.DropDownList) {
        UpdateComboBoxItems();

        string text = (string)FormatValue(Value);
        // In a drop-down list only listed items can be selected, so the formatted text is added
        // first when it is missing.
        if (!ComboBox.Items.Contains(text)) {
          ComboBox.Items.Add(text);
        }

        SelectedItem = text;
      } else {
        Text = (string)FormatValue(Value);
      }

      IgnoresComboBoxValueChanged = false;

    }

    private bool DoesValueChange(Real inFirst, Real inSecond) {
      // Equal values need no formatting work and never count as a change.
      if (inFirst == inSecond) {
        return false;
      }

      // Check differences in cultures.
      // Note! think of changing "0,5 in" to "0,5 mm" which can induce global process.
      string formatFirst = FormatValue(inFirst) as string;
      string formatSecond = FormatValue(inSecond) as string;
      // Equal numbers with different formatting still count as a change, because switching the
      // unit (for example inches to millimetres) changes what is stored even though the SI number
      // is the same.
      if (inFirst.Value != inSecond.Value || formatFirst != formatSecond) {
        // This can modify a database value.
        return true;
      }

      return false;
    }

    #endregion

    #region SetUnitFormat

    private bool SetUnitFormat(ZalsaNia.Kernel.TX.Units.UnitFormat inUnitFormat, bool inTriggerEvent, bool inIsFromUnitButton) {
      // Returns false and raises nothing when the format is unchanged.
      if (inUnitFormat == unitFormat) {
        return false;
      }

      var oldUnitFormat = unitFormat;
      SetUnitFormatRaw(inUnitFormat);

      // The event fires before Value is rebuilt, so handlers see the new unit format while Value
      // still carries the old one.
      if (inTriggerEvent && UnitFormatChanged != null) {
        UnitFormatChanged(this, new UnitFormatChangedEventArgs(oldUnitFormat, inUnitFormat, inIsFromUnitButton));
      }

      // Update value with unit.
      if (!value.IsEmpty) {
        // The stored SI number is kept and only re-tagged with the new format, which also
        // refreshes the text through the Value setter.
        Value = new Real(value.Value, inUnitFormat);
      }

      return true;
    }

    private void SetUnitFormatRaw(ZalsaNia.Kernel.TX.Units.UnitFormat inUnitFormat) {
      unitFormat = inUnitFormat;

      // The backing field is written directly so the UnitType setter does not run again and
      // re-enter the unit-format update.
      if (UnitType != UnitFormat.UnitType) {
        unitType = UnitFormat.UnitType;
      }

      // Length and integer values never show a unit button; once hidden here it stays hidden until
      // set visible again.
      if ((unitFormat.UnitType == ZalsaNia.Kernel.TX.Units.UnitType.Length) ||
          (unitFormat.UnitType == ZalsaNia.Kernel.TX.Units.UnitType.Integer)) {
        // We are not interested in displaying the unit for this type.
        if (IsUnitButtonVisible) {
          IsUnitButtonVisible = false;
          UpdateControls();
        }
      }

      if ((UnitButton != null)) {
        UnitButton.UnitFormat = inUnitFormat;
      }
    }

    #endregion

    #region OnCreateControl()

    protected override void OnCreateControl() {
      ZalsaNia.Kernel.TX.Units.UnitFormat unitFormat = UnitFormat;

      if (IsUnitButtonVisible && (UnitButton != null)) {
        UnitButton.UnitFormat = unitFormat;
      }

      base.OnCreateControl();
    }

    #endregion

    #region UpdateControlsRaw()

    protected override void UpdateControlsRaw() {
      // The height is reset on every layout, so it cannot be changed from outside.
      Height = DefaultHeight;
      if (IsEdited) {
        int unitButtonWidth = 0;
        if (IsUnitButtonVisible) {
          // The unit button is created lazily on the first edited layout that needs it.
          if ((UnitButton == null)) {
            CreateUnitButton();
          }
          UnitButton.UpdateWidth();
          unitButtonWidth = UnitButton.Width;
          // The button sits flush right at full height and the combo box takes the remaining
          // width, so the widths always add up to Width.
          UnitButton.SetBounds(Width - unitButtonWidth, 0, unitButtonWidth, Height);
          UnitButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
        }
        ComboBox.SetBounds(0, 0, Width - unitButtonWidth, Height);
        ComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      } else {
        base.UpdateControlsRaw();

        // Place unit button just right to me.
        if ((UnitButton != null)) {
          // When not edited, the button is moved just outside this control's right edge.
          UnitButton.Left = Right;
        }
      }
    }

    #endregion

    #region CreateUnitButton()

    internal void CreateUnitButton() {
      this.UnitButton = new UnitButton(this);
      this.UnitButton.UnitFormat = UnitFormat;
      Controls.Add(this.UnitButton);
    }

    #endregion

    #region GetTextSelection()

    protected override void GetTextSelection(out int outStart, out int outLength) {
      outStart = -1;
      outLength = -1;

      // An empty value yields -1 for start and length.
      if (Value.IsEmpty) {
        return;
      }

      Tools.GetTextSelection(ComboBox, Text, Value.UnitFormat, out outStart, out outLength);
    }

    #endregion

    #region Dispose()

    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (IsComboBoxCreated) {
          ComboBox.CompletionChecking -= ComboBox_CompletionChecking;
        }
      }
      base.Dispose(disposing);
    }

    #region IUnitButtonContainer Members

    void IUnitButtonContainer.UpdateControls() {
      UpdateControls();
    }

    void IUnitButtonContainer.SetUnitFormat(ZalsaNia.Kernel.TX.Units.UnitFormat inUnitFormat) {
      SetUnitFormat(inUnitFormat, true, true);
    }

    #endregion

    #endregion

    #region FormatValue()

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override object FormatValue(object inValue) {
      if (inValue == null) {
        return "";
      }

      var real = (Real)inValue;
      if (real.IsEmpty) {
        return "";
      }

      // A length is shown without its symbol only when the global setting hides it and the value
      // uses the default unit; any other unit keeps its symbol so it is not mistaken for the
      // default.
      if (!ShowsLengthUnit && real.UnitType == ZalsaNia.Kernel.TX.Units.UnitType.Length) {
        if (real.UnitFormat.UnitId == GetDefaultUnitFormat().UnitId) {
          // Format without unit.
          ZalsaNia.Kernel.TX.Units.UnitFormat unitFormat = real.UnitFormat;
          unitFormat.OmitsEndSymbol = true;
          return unitFormat.Format(real.Value);
        }
      }

      return real.ToString();
    }

    #endregion

    #region ParseValue()

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override object ParseValue(object inValue) {
      if (MakeValue((string)inValue, out Real outValue, false)) {
        return outValue;
      }
      return ZalsaNia.Kernel.TX.Units.Real.Empty;
    }

    #endregion

    #region InitializeFromTemplate()

    public override void InitializeFromTemplate(Control inTemplateControl) {
      if (!(inTemplateControl is RealEdit)) {
        throw new Exception("Template control must be a " + GetType().FullName);
      }
      var templ = (RealEdit)inTemplateControl;

      // UnitType is set before UnitFormat because setting UnitType may replace the unit format;
      // the limits follow, and Value comes after the base initialization so it is formatted with
      // the copied format.
      UnitType = templ.UnitType;
      UnitFormat = templ.UnitFormat;

      MaximumValue = templ.MaximumValue;
      MinimumValue = templ.MinimumValue;

      base.InitializeFromTemplate(inTemplateControl);

      Value = templ.Value;
    }

    #endregion

    #region EditingValue

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override object EditingValue {
      get {
        // The editing value is always re-parsed from the text, so text that does not parse gives
        // Real.Empty.
        return ParseValue(Text);
      }
      set {
        Value = (Real)value;
      }
    }

    #endregion

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override DataGridView EditingControlDataGridView { 
      get {
        return base.EditingControlDataGridView;
      }
      set {
        base.EditingControlDataGridView = value;

        // Inside a grid the control takes no tab stop, and the unit button is always hidden.
        if((value != null)) {
          TabStop = false;
        }

        IsUnitButtonVisible = false;
      }
    }

    #region SetDefaultValue

    public virtual void SetDefaultValue () {
      // The default preset follows the unit system of the current format; an empty default string
      // is rejected by SetPresetValue and changes nothing.
      var unit = UnitFormat.GetUnit();
      if (unit.IsImperial) {
        // Sets the imperial default dimension
        SetPresetValue(DefaultImperialValue);
      } else {
        // Sets the metric default dimension
        SetPresetValue(DefaultMetricValue);
      }
    }

    #endregion

    #region DefaultMetricValue

    /// <summary>
    /// Gets or sets the default metric value
    /// </summary>
    [Category("ZalsaNia")]
    [Description("Gets or sets the default metric value.")]
    [DefaultValue("")]
    public string DefaultMetricValue {
      get {
        return defaultMetricValue;
      }
      set {
        defaultMetricValue = value;
      }
    }
    private string defaultMetricValue = string.Empty;

    #endregion

    #region DefaultImperialValue

    /// <summary>
    /// Gets or sets the default imperial value.
    /// </summary>
    [Category("ZalsaNia")]
    [Description("Gets or sets the default imperial value.")]
    [DefaultValue("")]
    public string DefaultImperialValue {
      get {
        return defaultImperialValue;
      }
      set {
        defaultImperialValue = value;
      }
    }
    private string defaultImperialValue = string.Empty;

    #endregion

    #region PresetsRecentValues

    /// <summary>
    /// Whether the control shows a DropDown button and shows recent values to set.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override bool PresetsRecentValues {
      get {
        return base.PresetsRecentValues;
      }
      set {
        if (base.PresetsRecentValues == value) {
          return;
        }

        base.PresetsRecentValues = value;
        // Recent values need a drop-down list; without them the combo box becomes a plain simple
        // edit.
        DropDownStyle = PresetsRecentValues ? ComboBoxStyle.DropDownList : ComboBoxStyle.Simple;
      }
    }

    #endregion

    #region GetRecentPresetValues()

    public override ZalsaNia.Kernel.SX.Collections.Generic.List<object> GetRecentPresetValues() {
      var recentValues = new ZalsaNia.Kernel.SX.Collections.Generic.List<object>();

      foreach (string recentString in MostRecentStrings) {
        if (!MakeValue(recentString, out var recentValue, false)) {
          continue;
        }

        if (!recentValue.IsEmpty) {
          // Recent values are returned in invariant form so they can be saved and read back by
          // SetRecentPresetValuesRaw whatever the current culture is.
          string recentText = recentValue.ToString(CultureInfo.InvariantCulture);
          if (!string.IsNullOrEmpty(recentText)) {
            recentValues.Add(recentText);
          }
        }
      }

      // The current text is put first, but only when it parses and is not already in the list, so
      // the current value is never listed twice.
      if ((MakeValue(Text, out Real currentValue, false))) {
        string currentText = currentValue.ToString(CultureInfo.InvariantCulture);
        if (!string.IsNullOrEmpty(currentText) && !recentValues.Contains(currentText)) {
          recentValues.Insert(0, currentText);
        }
      }

      // Trimming runs after the insert, so the current value survives and the oldest entries are
      // the ones dropped.
      while ((recentValues.Count > MaximumItemsCount)) {
        recentValues.RemoveLast();
      }

      return recentValues;
    }

    protected override void SetRecentPresetValuesRaw(ZalsaNia.Kernel.SX.Collections.Generic.List<object> inRecentValues) {
      double value;
      string errorText;
      int ix = 0;

      MostRecentStrings.Clear();

      foreach (object recentValue in inRecentValues) {
        var recentText = recentValue as string;
        // Non-string and empty entries are skipped.
        if (string.IsNullOrEmpty(recentText)) {
          // Invalid.
          continue;
        }

        // Parse the text.
        ix = 0;
        var unitFormat = UnitFormat;
        // Recent strings are stored in the invariant culture and re-emitted with the current
        // culture's formatting, so the list can be shared across cultures.
        if (unitFormat.TryParse(CultureInfo.InvariantCulture, UnitType, UnitIndex, recentText, ref ix, out value, out errorText)) {
          // Make value and reformat.
          MostRecentStrings.Add(new Real(value, unitFormat).ToString());
        }
      }
    }

    internal override bool IsValueValid(string inValue) {
      bool isValid = MakeValue(inValue, out Real real, false);
      return isValid;
    }

    #endregion

    #region GetPresetValue()

    public override object GetPresetValue() {
      StringBuilder result = new StringBuilder();

      int errorIX = 0;
      var realValue = DoubleValue;
      // Returns null for an empty value, or for text that no longer parses.
      if (!realValue.HasValue) {
        return null;
      }
      var unitFormat = UnitFormat;
      double value;
      string errorMessage;
      // The text is parsed only to check that it is valid; the preset written out is the stored
      // value in invariant form.
      if (unitFormat.TryParse(UnitType, UnitIndex, Text, ref errorIX, out value, out errorMessage)) {
        unitFormat = UnitFormat;
        unitFormat.AppendFormat(CultureInfo.InvariantCulture, DoubleValue.Value, result);
        return result.ToString();
      }
      return null;
    }

    #endregion

    #region SetPresetValue()

    public override bool SetPresetValue(object inValue) {
      double value;
      string errorText;
      int ix = 0;
      var textValue = inValue as string;
      if (textValue == null || textValue == "") {
        return false;
      }

      var unitFormat = UnitFormat;
      if (unitFormat.TryParse(CultureInfo.InvariantCulture, UnitType, UnitIndex, textValue, ref ix, out value, out errorText)) {
        // The parse may adjust the local copy of the unit format, so it is written back before the
        // value is built from it.
        UnitFormat = unitFormat;
        Value = new Real(value, UnitFormat);
        return true;
      } else {
        // A text that fails to parse still reports success, so callers cannot tell an ignored
        // preset from an applied one.
        return true;
      }
    }

    #endregion

    protected override bool UpdateCurrentError(out string outError) {
      // Override to handle the unit button.
      outError = null;

      // Empty text counts as valid, and the button's format is left unchanged.
      if (string.IsNullOrEmpty(Text)) {
        return true;
      }

      // The parse result is ignored; a failed parse leaves outError set and an empty value, which
      // clears the button's format.
      MakeValue(Text, out Real realValue, out _, out outError);

      if (IsUnitButtonVisible && (UnitButton != null)) {
        if (realValue != ZalsaNia.Kernel.TX.Units.Real.Empty) {
          // Update the UnitFormat in button.
          UnitButton.UnitFormat = realValue.UnitFormat;
        } else {
          // Set the UnitFormat of the button to match the Control's Unit.
          UnitButton.UnitFormat = ZalsaNia.Kernel.TX.Units.UnitFormat.Empty;
        }
      }
      // Non-empty text is always reported as needing further checking, even when it parsed.
      return false;
    }

    protected override object FormatFavoriteValue(ZalsaNia.Kernel.TX.Units.Real inFavoriteValue) {
      // Favourites are written in invariant form so they read back the same in any culture.
      return inFavoriteValue.UnitFormat.Format(CultureInfo.InvariantCulture, inFavoriteValue.Value);
    }

    protected override string GetInvariantString(string inValue) {
      StringBuilder result = new StringBuilder();

      // Returns null without a unit format, and an empty string when the text does not parse.
      if (UnitFormat.IsEmpty) {
        return null;
      }

      int errorIX = 0;
      double value;
      string errorMessage;
      if (UnitFormat.TryParse(UnitType, UnitIndex, inValue, ref errorIX, out value, out errorMessage)) {
        UnitFormat.AppendFormat(CultureInfo.InvariantCulture, value, result);
      }

      return result.ToString();
    }

    #endregion
  }
}
