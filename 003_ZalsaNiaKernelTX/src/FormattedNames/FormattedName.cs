using System;
using System.Collections.Generic;
using System.Text;

namespace ZalsaNia.Kernel.TX.FormattedNames
{
  /// <summary>
  /// A name made of fields (fixed texts, a counter) put one after the other.
  /// </summary>
  public class FormattedName : ICloneable
  {
    private System.Collections.Generic.List<FormattedNameField> fields = new System.Collections.Generic.List<FormattedNameField>();

    /// <summary>
    /// Gets the fields, in the order they are put in the name.
    /// </summary>
    public IReadOnlyList<FormattedNameField> FormattedNameFields
    {
      get { return fields; }
    }

    /// <summary>
    /// Adds a field at the end of the name.
    /// </summary>
    public void AddField(FormattedNameField inField)
    {
      fields.Add(inField);
    }

    /// <summary>
    /// Removes a field from the name.
    /// </summary>
    public void RemoveField(FormattedNameField inField)
    {
      fields.Remove(inField);
    }

    /// <summary>
    /// Moves a field one place towards the start; the first field stays where it is.
    /// </summary>
    public void MoveUpField(FormattedNameField inField)
    {
      int lIx = fields.IndexOf(inField);
      if (lIx > 0)
        SwapFields(lIx - 1, lIx);
    }

    /// <summary>
    /// Moves a field one place towards the end; the last field stays where it is.
    /// </summary>
    public void MoveDownField(FormattedNameField inField)
    {
      int lIx = fields.IndexOf(inField);
      if (lIx >= 0 && lIx < fields.Count - 1)
        SwapFields(lIx, lIx + 1);
    }

    /// <summary>
    /// Returns an example of the name: the example texts of the fields put one after the other.
    /// </summary>
    public string GetExampleName()
    {
      StringBuilder lName = new StringBuilder();
      foreach (FormattedNameField lField in fields)
        lName.Append(lField.GetExampleString());
      return lName.ToString();
    }

    /// <summary>
    /// Returns a copy of the name with copies of its fields.
    /// </summary>
    public object Clone()
    {
      FormattedName lClone = new FormattedName();
      foreach (FormattedNameField lField in fields)
        lClone.fields.Add((FormattedNameField)lField.Clone());
      return lClone;
    }

    private void SwapFields(int inFirst, int inSecond)
    {
      FormattedNameField lField = fields[inFirst];
      fields[inFirst] = fields[inSecond];
      fields[inSecond] = lField;
    }
  }
}
