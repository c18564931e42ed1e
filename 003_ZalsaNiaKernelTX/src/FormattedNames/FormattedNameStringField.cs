namespace ZalsaNia.Kernel.TX.FormattedNames
{
  /// <summary>
  /// A fixed text in a formatted name.
  /// </summary>
  public class FormattedNameStringField : FormattedNameField
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FormattedNameStringField"/> class.
    /// </summary>
    /// <param name="inValue">The fixed text.</param>
    public FormattedNameStringField(string inValue)
    {
      Value = inValue;
    }

    /// <summary>
    /// Gets or sets the fixed text.
    /// </summary>
    public string Value { get; set; }

    /// <summary>
    /// Gets the type of the field.
    /// </summary>
    public override FormattedNameFieldType FieldType
    {
      get { return FormattedNameFieldType.StringConstruction; }
    }

    /// <summary>
    /// Returns the text that tells the user what kind of field it is.
    /// </summary>
    public override string GetFieldDescription()
    {
      return Resources.Manager.GetString("Text");
    }

    /// <summary>
    /// Returns the fixed text.
    /// </summary>
    public override string GetExampleString()
    {
      return Value ?? string.Empty;
    }
  }
}
