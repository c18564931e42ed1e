/*
 * Wraps a CString as a comparable, serializable level key, passing equality, hashing, printing,
 * writing and memory accounting straight to that text. New keys are made from existing ones,
 * either by bumping the trailing number to get the following key or by nesting two neighbours in
 * braces to get a key between them. ParseLevelKey reads a braced key back out of a larger string.
 */
using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Items
{
  public struct ItemLevelKey : IEquatable< ItemLevelKey >, IWritable, IMemoryUsage
  {
    public static readonly ItemLevelKey Empty = new ItemLevelKey();

    /// <summary>
    /// Unknown is the single character "?", which IsUnknown checks for directly rather than by
    /// comparing with this field.
    /// </summary>
    public static readonly ItemLevelKey Unknown = new ItemLevelKey(new CString("?"));

    private CString text;

    public ItemLevelKey(IReader inReader)
    {
      this.text = new CString(inReader);
    }

    private ItemLevelKey(CString inText)
    {
      this.text = inText;
    }

    public static bool operator ==(ItemLevelKey inKey1, ItemLevelKey inKey2)
    {
      return (inKey1.text == inKey2.text);
    }

    public static bool operator !=(ItemLevelKey inKey1, ItemLevelKey inKey2)
    {
      return (inKey1.text != inKey2.text);
    }

    public CString Text { get { return this.text; } }

    public bool IsEmpty { get { return this.text.IsEmpty; } }

    public bool IsUnknown { get { return this.text.Length == 1 && this.text[0] == '?'; } }

    /// <summary>
    /// An empty key yields "1"; any other key passes its text through
    /// CString.IncrementEndingNumber.
    /// </summary>
    public ItemLevelKey MakeNextLevelKey()
    {
      if (IsEmpty)
        return new ItemLevelKey(new CString("1"));
      else
        return new ItemLevelKey(CString.IncrementEndingNumber(this.text));
    }

    /// <summary>
    /// Builds "{this,next}1", so this "2" and next "3" give "{2,3}1"; an empty this gives
    /// "{0,...}1", as the comment below explains.
    /// </summary>
    public ItemLevelKey MakeInsertionLevelKey(ItemLevelKey inNext)
    {
      CStringBuilder lStringBuilder = new CStringBuilder();
      lStringBuilder.Add(CSChar.CurvyLeftBracket);
      if (IsEmpty)
        lStringBuilder.Add("0"); // Cas curieux : conflit classique d'insertion à Empty. On a besoin de "0" pour que cela marche par modification successive, mais normalement, l'insertion se fait avec "1"
      else
        lStringBuilder.Add(this.Text);
      lStringBuilder.Add(CSChar.Comma);
      lStringBuilder.Add(inNext.Text);
      lStringBuilder.Add(CSChar.CurvyRightBracket);
      lStringBuilder.Add("1");
      return new ItemLevelKey(lStringBuilder.ToCString());
    }

    /// <summary>
    /// Returns the index where reading should resume; when the character at inStart is not '{',
    /// nothing is consumed and outLevelKey stays Empty.
    /// </summary>
    internal static int ParseLevelKey(CString inString, int inStart, out ItemLevelKey outLevelKey)
    {
      outLevelKey = ItemLevelKey.Empty;
      if (inString.IsEmpty)
        return inStart;
      int lIndex = inStart;
      if (inString[lIndex] == CSChar.CurvyLeftBracket)
      {
        // key of the form {xxx}_num_num_ ...
        lIndex = inString.FindNestedEnd(lIndex, CSChar.CurvyRightBracket);
        // Takes the text strictly between the opening brace and the closing position found above,
        // so "{a}" read from inStart yields key "a" and returns inStart + 3.
        outLevelKey = new ItemLevelKey(new CString(inString, inStart + 1, lIndex - inStart - 1));
        lIndex++;
        return lIndex;
      }
      else return lIndex;
    }

    #region Object Members

    public override bool Equals(object o) { return (o is ItemLevelKey) && (this == (ItemLevelKey)o); }

    public override int GetHashCode() { return this.text.GetHashCode(); }

    public override string ToString() { return this.text.ToString(); }

    #endregion

    #region IEquatable<ItemLevelKey> Members

    public bool Equals(ItemLevelKey other)
    {
      return this == other;
    }

    #endregion

    #region IMemoryUsage Members

    public long FindMemoryUsage()
    {
      return this.text.FindMemoryUsage();
    }

    #endregion

    #region IWritable Members

    public void Write(IWriter inWriter)
    {
      this.text.Write(inWriter);
    }
    #endregion
  }

}
