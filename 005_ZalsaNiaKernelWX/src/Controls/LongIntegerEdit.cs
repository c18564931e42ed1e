using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using String = System.String;

namespace ZalsaNia.Kernel.WX.Controls
{
  /// <summary>
  /// Custom comparer for an integer combo box. It makes sure 'less than' relationship matches
  /// exactly 'less than' integer operator. It's a significant improvement over the standard string
  /// comparer, for numbers between 0 and 9.
  /// </summary>
  sealed class IntegerItemComparer : IComparer<string>
  {
    /// <summary>
    /// Parsed results are cached per string, so each distinct item text is parsed once however
    /// often the sort compares it. The cache is never cleared, so it grows with every distinct
    /// string ever compared.
    /// </summary>
    private Dictionary<object, int> parsedInts;
    private Dictionary<object, bool> parsedExprs;

    public IntegerItemComparer()
    {
      parsedInts = new Dictionary<object, int>();
      parsedExprs = new Dictionary<object, bool>();
    }

    public int Compare(string xStr, string yStr)
    {
      int x = 0;
      int y = 0;
      bool isxExpr = false;
      bool isyExpr = false;

      // A cached integer or a cached expression flag skips parsing. On a cache hit for an
      // expression, isxExpr comes back true from the second dictionary.
      if (!parsedInts.TryGetValue(xStr, out x) && !parsedExprs.TryGetValue(xStr, out isxExpr))
      {
        if (int.TryParse(xStr, out x))
        {
          parsedInts.Add(xStr, x);
        }
        else
        {
          isxExpr = true;
          parsedExprs.Add(xStr, isxExpr);
        }
      }
      if (!parsedInts.TryGetValue(yStr, out y) && !parsedExprs.TryGetValue(yStr, out isyExpr))
      {
        if (int.TryParse(yStr, out y))
        {
          parsedInts.Add(yStr, y);
        }
        else
        {
          isyExpr = true;
          parsedExprs.Add(yStr, isyExpr);
        }
      }
      // Integers always sort before non-integer texts, so "2", "10", "abc" come out in that order,
      // where a plain string sort gives "10", "2", "abc".
      if (isxExpr && isyExpr)
      {
        //Both are expressions, use string comparison.
        return xStr.CompareTo(yStr);
      }
      else if (isxExpr)
      {
        //X is expression, Y int.
        return 1;
      }
      else if (isyExpr)
      {
        //X is int, Y is expression.
        return -1;
      }
      else
      {
        //Both are int, use int comparison.
        return x.CompareTo(y);
      }
    }
  }
  /// <summary>
  /// Class to edit a long integer in a DataGridView.
  /// </summary>
  [ToolboxItem(true)]
  public class LongIntegerEdit :
    DataGridViewFavoriteValuesPresettableComboBox
    <
      long?,
      DataGridViewEditingTextBoxCell,
      long
    >,
    IDefaultValueProviderControl,
    IPresettableControl,
    IControl
  {
    #region Fields

    private long? value;
    private LongIntegerItemComparer itemComparer;

    //Default values.
    private long minimumValue = -1000;
    private long maximumValue = +1000;

    /// <summary>
    /// Set default value when it is not already defined.
    /// </summary>
    private string defaultValue = "";

    #endregion

    #region Methods

    /// <summary>
    /// Constructor.
    /// </summary>
    public LongIntegerEdit()
    {
      itemComparer = new LongIntegerItemComparer();
    }

    #endregion

    /// <summary>
    /// Gets or sets the control's value.
    /// </summary>
    /// <remarks>
    /// When setting the Value to a new value, it fires a ValueChanged event.
    /// </remarks>
    public override long? Value
    {
      get
      {
        return value;
      }

      set
      {
        // Setting the same value returns early, so neither Text nor ValueChanged is touched and no
        // event is raised.
        if (this.value == value)
        {
          return;
        }
        this.value = value;
        if (this.value.HasValue)
        {
          // Text is rewritten from the value, so "007" typed by the user comes back as "7".
          this.Text = (string)FormatValue(this.value);
        }
        else
        {
          this.Text = "";
          // Clearing the value also clears the combo selection; otherwise a previously picked list
          // item would stay selected with an empty text.
          this.ComboBox.SelectedValue = null;
        }
        OnValueChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Gets or sets the minimum value.
    /// </summary>
    [Category("ZalsaNia"), Description("Gets or sets the minimal value.")]
    [DefaultValue(-1000L)]
    public long MinimumValue
    {
      get
      {
        return minimumValue;
      }

      set
      {
        if (minimumValue == value)
        {
          return;
        }
        minimumValue = value;
        // A new bound can make the current text invalid or valid again, so the error state is
        // recomputed at once.
        UpdateCurrentError();
      }
    }

    /// <summary>
    /// Gets or sets the maximal value.
    /// </summary>
    [Category("ZalsaNia"), Description("Gets or sets the maximal value.")]
    [DefaultValue(1000L)]
    public long MaximumValue
    {
      get
      {
        return maximumValue;
      }

      set
      {
        if (maximumValue == value)
        {
          return;
        }
        maximumValue = value;
        UpdateCurrentError();
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    protected override IComparer<string> ItemComparer { get { return itemComparer; } }

    /// <summary>
    /// Makes the control's value from a text.
    /// </summary>
    protected virtual bool MakeValue(string inText, out long? outValue, out int outErrIx, out string outErrMsg)
    {
      outValue = null;
      outErrIx = 0;
      outErrMsg = null;
      // Empty or null text is valid and yields a null value, so the field can be left blank
      // whatever the bounds are.
      if (inText == null || inText == "")
      {
        return true;
      }

      long v;
      // long.TryParse uses the current culture and rejects decimals and expressions, so "1.5" or
      // "2*3" report "Value isn't an integer."
      if (long.TryParse(inText, out v))
      {
        // Bounds are inclusive: with the defaults -1000 and +1000 both ends are accepted and 1001
        // is refused.
        if (v < minimumValue)
        {
          outErrMsg = string.Format(Kernel.WX.Resources.Manager.GetString("The value should be greater than or equal to {0}."), minimumValue);
          return false;
        }
        if (v > maximumValue)
        {
          outErrMsg = string.Format(Kernel.WX.Resources.Manager.GetString("The value should be less than or equal to {0}."), maximumValue);
          return false;
        }
        outValue = v;
        return true;
      }
      outErrMsg = Kernel.WX.Resources.Manager.GetString("Value isn't an integer.");
      return false;
    }

    /// <summary>
    /// Changes the value from the text.
    /// </summary>
    public override void UpdateValue()
    {
      long? newValue;
      int errIx;
      string errMsg;
      if (!MakeValue(Text, out newValue, out errIx, out errMsg))
      {
        // The whole text is selected before the error is reported so the user can retype over it
        // directly.
        ComboBox.Select(0, Text.Length);
        Reporting.ReportError(errMsg);
      }
      else
      {
        this.Value = newValue;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override object FormatValue(object inValue)
    {
      if (inValue == null)
        return "";
      else
        return ((long)inValue).ToString();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override object ParseValue(object inValue)
    {
      long? newValue;
      int errIx;
      string errMsg;
      if (MakeValue((string)inValue, out newValue, out errIx, out errMsg))
      {
        return newValue;
      }
      else
      {
        // Invalid text parses to null, the same result as empty text, so callers cannot tell the
        // two apart here.
        return null;
      }
    }

    /// <summary>
    /// Common initialising for the grid controls.
    /// </summary>
    /// <param name="inTemplateControl"></param>
    public override void InitializeFromTemplate(Control inTemplateControl)
    {
      base.InitializeFromTemplate(inTemplateControl);
      LongIntegerEdit template = inTemplateControl as LongIntegerEdit;
      if (template == null)
      {
        throw new Exception("Template control must inherit from LongIntegerEdit.");
      }
      // Bounds are copied from the template after the base initialisation. Each setter re-runs the
      // error check, so the order of the two assignments can briefly flag an error against a
      // half-applied range.
      MaximumValue = template.MaximumValue;
      MinimumValue = template.MinimumValue;
    }

    #region IPresettableControl Members

    /// <summary>
    /// Gets or sets the value being edited.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override object EditingValue
    {
      get
      {
        // The editing value is re-parsed from the text on every read, so out-of-range text reads
        // as null.
        return ParseValue(Text);
      }
      set
      {
        Value = (long?)value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override System.Windows.Forms.DataGridView EditingControlDataGridView
    {
      get
      {
        return base.EditingControlDataGridView;
      }
      set
      {
        base.EditingControlDataGridView = value;
        if (value != null)
        {
          //This control has no use for TAB. TAB must be used to change cell.
          this.TabStop = false;
        }
      }
    }

    #endregion

    #region IDefaultValueProviderControl Members

    /// <summary>
    /// Set default value when it exists.
    /// </summary>
    public void SetDefaultValue()
    {
      // An empty default means no preset is applied and the current value is left untouched.
      if(DefaultValue == null || DefaultValue == "")
      {
        return;
      }
      SetPresetValue(DefaultValue);
    }

    /// <summary>
    /// Get or set default value when it exists.
    /// </summary>
    [Category("ZalsaNia"), Description("Gets or sets the default value.")]
    [DefaultValue("")]
    public string DefaultValue
    {
      get
      {
        return defaultValue;
      }
      set
      {
        defaultValue = value;
      }
    }

    #endregion

    #region IPresettableControl Members

    /// <summary>
    /// Get a value indicating whether the value of this control is valid or not,
    /// for the preset procedure.
    /// </summary>
    /// <returns></returns>
    internal override bool IsValueValid(string inValue)
    {
      long? outValue;
      int outErrIx;
      string outErrMsg;
      return MakeValue(inValue, out outValue, out outErrIx, out outErrMsg);
    }

    /// <summary>
    /// A text that is considered equivalent to the current value. That text is used for 
    /// presetting the current value of this control to similar controls.
    /// </summary>
    /// <returns>A text equivalent to the current value, null when the
    /// current value is not valid.</returns>
    public override object GetPresetValue()
    {
      return Text;
    }

    /// <summary>
    /// A text that is considered equivalent to the current value. That text is used for 
    /// presetting the current value of this control to similar controls.
    /// Returns true if the new value is valid, else false then the value must not be applied.
    /// </summary>
    /// <param name="inValue">The current value to use for preset.</param>
    /// <returns>True if the new value is valid, else false.</returns>
    public override bool SetPresetValue(object inValue)
    {
      long lv;
      string str = inValue as string;
      // Only strings are accepted; any other object, even a boxed long, is refused. Bounds are not
      // checked here, so an out-of-range number is still assigned.
      if (str == null || str == "")
      {
        return false;
      }
      if (long.TryParse(str, out lv))
      {
        Value = lv;
        return true;
      }
      return false;
    }

    #endregion

    /// <summary>
    /// Makes a cause.
    /// </summary>
    protected override bool UpdateCurrentError(out string outError)
    {
      outError = null;
      // Empty text counts as no error and returns true. Any other text returns false, even when it
      // is valid, so outError must be checked to know whether there is an error.
      if (String.IsNullOrEmpty(Text))
      {
        return true;
      }
      long? temp;
      int temp2;
      MakeValue(Text, out temp, out temp2, out outError);
      return false;
    }

    #region DataGridViewFavoriteValuesComboBox Members

    protected override object FormatFavoriteValue(long inFavoriteValue)
    {
      return inFavoriteValue.ToString();
    }

    protected override string GetInvariantString(string inValue)
    {
      return inValue;
    }

    #endregion

    /// <summary>
    /// Custom comparer for a long integer combo box. It makes sure 'less than' relationship matches
    /// exactly 'less than' integer operator. It's a significant improvement over the standard string
    /// comparer, for numbers between 0 and 9.
    /// </summary>
    class LongIntegerItemComparer : IComparer<string>
    {
      /// <summary>
      /// Cache used by this comparer.
      /// </summary>
      private Dictionary<object, long> parsedLongs;

      /// <summary>
      /// Cache used by this comparer.
      /// </summary>
      private Dictionary<object, bool> parsedExprs;

      /// <summary>
      /// Constructor.
      /// </summary>
      public LongIntegerItemComparer()
      {
        parsedLongs = new Dictionary<object, long>();
        parsedExprs = new Dictionary<object, bool>();
      }

      /// <summary>
      /// Compares the two inputs.
      /// </summary>
      public int Compare(string xStr, string yStr)
      {
        long x = 0;
        long y = 0;
        bool isxExpr = false;
        bool isyExpr = false;

        // This is the same caching scheme as IntegerItemComparer but with 64-bit parsing, so
        // values above int range still sort numerically.
        if (!parsedLongs.TryGetValue(xStr, out x) && !parsedExprs.TryGetValue(xStr, out isxExpr))
        {
          if (long.TryParse(xStr, out x))
          {
            parsedLongs.Add(xStr, x);
          }
          else
          {
            isxExpr = true;
            parsedExprs.Add(xStr, isxExpr);
          }
        }
        if (!parsedLongs.TryGetValue(yStr, out y) && !parsedExprs.TryGetValue(yStr, out isyExpr))
        {
          if (long.TryParse(yStr, out y))
          {
            parsedLongs.Add(yStr, y);
          }
          else
          {
            isyExpr = true;
            parsedExprs.Add(yStr, isyExpr);
          }
        }
        if (isxExpr && isyExpr)
        {
          //Both are expressions, use string comparison.
          return xStr.CompareTo(yStr);
        }
        else if (isxExpr)
        {
          //X is expression, Y long.
          return 1;
        }
        else if (isyExpr)
        {
          //X is long, Y is expression.
          return -1;
        }
        else
        {
          //Both are long, use long comparison.
          return x.CompareTo(y);
        }
      }
    }
  }
}
