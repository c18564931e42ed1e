/*
 * Holds a single comment string as an attribute that can be built from text, read back from a
 * reader or copied from another instance. Write emits the base attribute data and then the string,
 * the same order the reader constructor consumes them, so the two must change together.
 * Equivalence looks only at the comment text of another CommentAttribute.
 */
using System;
using System.Runtime.InteropServices;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Attributes
{
  /// <summary>
  /// Provides a comment attribute.
  /// </summary>
  [Guid("6C2BAE7A-1A91-4e2d-BEA1-67B00B0F78B2")]
  public class CommentAttribute : Attribute
  {
    #region Constructors

    public CommentAttribute(string inCommentValue)
    {
      value = inCommentValue;
    }

    public CommentAttribute(IReader inReader)
      : base(inReader)
    {
      value = inReader.ReadString();
    }

    public CommentAttribute(CommentAttribute inOriginal)
      : base(inOriginal)
    {
      value = inOriginal.value;
    }

    #endregion Constructors

    #region Queries

    public string Value
    {
      get
      {
        return value;
      }
      set
      {
        this.value = value;
      }
    }

    public override bool IsEmpty
    {
      // Only a zero-length comment counts as empty.
      get { return (value.Length == 0); }
    }
    #endregion Queries

    #region Commands

    public override Attribute Clone()
    {
      return new CommentAttribute(this);
    }

    public override bool IsEquivalentTo(Attribute inAttribute)
    {
      CommentAttribute otherAttribute = inAttribute as CommentAttribute;
      if (otherAttribute == null)
      {
        return false;
      }
      // String == compares content ordinally, so comments that differ only in case are not
      // equivalent.
      return value == otherAttribute.value;
    }

    public override long FindMemoryUsage()
    {
      // Adds this class's share to the base estimate: a fixed 8 plus what SX.String reports for
      // the comment text.
      return base.FindMemoryUsage() + 8 + ZalsaNia.Kernel.SX.String.FindMemoryUsage(value);
    }

    #endregion Commands

    #region IWritable Implementation

    public override void Write(IWriter inWriter)
    {
      base.Write(inWriter);
      // The text follows the base data, matching the read in the reader constructor.
      inWriter.Write(value);
    }

    #endregion

    #region Fields

    /// <summary>
    /// Stores the comment value.
    /// </summary>
    string value;

    #endregion
  }
}
