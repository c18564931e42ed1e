using System.Text.RegularExpressions;

namespace ZalsaNia.Kernel.TX.FormattedNames
{
  /// <summary>
  /// A counter in a formatted name, padded on the left up to a minimum number of characters.
  /// </summary>
  public class FormattedNameCounterField : FormattedNameField
  {
    /// <summary>
    /// Initializes a new numeric counter starting at 1, one character long, padded with 0.
    /// </summary>
    public FormattedNameCounterField() :
      this(FormattedNameCounterType.Numeric, 1, "0", "1")
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FormattedNameCounterField"/> class.
    /// </summary>
    /// <param name="inType">The kind of counter.</param>
    /// <param name="inMinCharacters">The minimum number of characters.</param>
    /// <param name="inDefaultCharacter">The text put before the value up to the minimum.</param>
    /// <param name="inCurrentValue">The current value of the counter.</param>
    public FormattedNameCounterField(FormattedNameCounterType inType, int inMinCharacters, string inDefaultCharacter, string inCurrentValue)
    {
      Type = inType;
      MinCharacters = inMinCharacters;
      DefaultCharacter = inDefaultCharacter;
      CurrentValue = inCurrentValue;
    }

    /// <summary>
    /// Gets or sets the kind of counter.
    /// </summary>
    public FormattedNameCounterType Type { get; set; }

    /// <summary>
    /// Gets or sets the minimum number of characters.
    /// </summary>
    public int MinCharacters { get; set; }

    /// <summary>
    /// Gets or sets the text put before the value up to the minimum number of characters.
    /// </summary>
    public string DefaultCharacter { get; set; }

    /// <summary>
    /// Gets or sets the current value of the counter.
    /// </summary>
    public string CurrentValue { get; set; }

    /// <summary>
    /// Gets the type of the field.
    /// </summary>
    public override FormattedNameFieldType FieldType
    {
      get { return FormattedNameFieldType.CounterConstruction; }
    }

    /// <summary>
    /// Tells whether the text is a value a counter of the given kind can start from.
    /// </summary>
    public static bool IsValidStartString(string inValue, FormattedNameCounterType inType)
    {
      switch (inType)
      {
        case FormattedNameCounterType.Numeric:
          return Regex.IsMatch(inValue ?? string.Empty, "^[0-9]+$");
        case FormattedNameCounterType.AlphabeticLowerCase:
          return Regex.IsMatch(inValue ?? string.Empty, "^[a-z]+$");
        case FormattedNameCounterType.AlphabeticUpperCase:
          return Regex.IsMatch(inValue ?? string.Empty, "^[A-Z]+$");
        default:
          return false;
      }
    }

    /// <summary>
    /// Returns the text that tells the user what kind of field it is.
    /// </summary>
    public override string GetFieldDescription()
    {
      return Resources.Manager.GetString("Counter");
    }

    /// <summary>
    /// Returns the current value with the default text put before it up to the minimum number of
    /// characters.
    /// </summary>
    public override string GetExampleString()
    {
      string lValue = CurrentValue ?? string.Empty;
      if (string.IsNullOrEmpty(DefaultCharacter))
        return lValue;
      for (int lIx = lValue.Length; lIx < MinCharacters; lIx++)
        lValue = DefaultCharacter + lValue;
      return lValue;
    }
  }
}
