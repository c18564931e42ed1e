using System;

namespace ZalsaNia.Kernel.TX.FormattedNames
{
  /// <summary>
  /// One part of a formatted name: its example text is put after the one of the previous field.
  /// </summary>
  public abstract class FormattedNameField : ICloneable
  {
    /// <summary>
    /// Gets the type of the field.
    /// </summary>
    public abstract FormattedNameFieldType FieldType { get; }

    /// <summary>
    /// Returns the text that tells the user what kind of field it is.
    /// </summary>
    public abstract string GetFieldDescription();

    /// <summary>
    /// Returns the text the field gives in an example name.
    /// </summary>
    public abstract string GetExampleString();

    /// <summary>
    /// Returns a copy of the field; fields hold only values, so a shallow copy is a full one.
    /// </summary>
    public virtual object Clone()
    {
      return MemberwiseClone();
    }
  }
}
