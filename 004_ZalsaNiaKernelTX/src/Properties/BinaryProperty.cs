using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Properties
{
  /// <summary>
  /// Represents a binary property.
  /// </summary>
  [Serializable]
  public class BinaryProperty : Property
  {
    private byte[] val;

    /// <overloads>
    /// Initializes a new instance of the <see cref="BinaryProperty" /> class.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryProperty" /> class.
    /// </summary>
    public BinaryProperty()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryProperty" /> class.
    /// </summary>
    /// <param name="inValue">Value.</param>
    public BinaryProperty(byte[] inValue)
    {
      this.val = inValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryProperty" /> class from an object that can be read.
    /// </summary>
    /// <param name="inReader"><see cref="IReader" /> object containing the binary property to read.</param>
    public BinaryProperty(IReader inReader)
      : base(inReader)
    {
      // The value stays null unless the stream carries a leading true flag; a false flag means the
      // property was saved with no bytes at all.
      this.val = null;
      if (inReader.ReadBoolean())
      {
        // The length prefix precedes the bytes, matching the order Write emits them in.
        int length = inReader.ReadInt32();
        this.val = inReader.ReadBytes(length);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryProperty" /> class as a copy from another instance.
    /// </summary>
    /// <param name="inOriginal">The <see cref="global::ZalsaNia.Kernel.TX.Properties.BinaryProperty" /> to copy.</param>
    public BinaryProperty(BinaryProperty inOriginal)
      : base(inOriginal)
    {
      // The array reference is shared with the original, so changing bytes in one instance changes
      // them in the copy too.
      this.val = inOriginal.val;
    }

    #region Serialization
    /// <summary>
    /// internal constructor needed for serialization.
    /// </summary>
    /// <param name="info">Stores all the data needed to recreate an instance of class.</param>
    /// <param name="context">Describes the source and destination of a given serialized stream.</param>
    internal BinaryProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info))
    {
    }
    #endregion

    /// <summary>
    /// Reads the same layout as the IReader constructor: a presence flag, then a length and the
    /// bytes.
    /// </summary>
    internal BinaryProperty(SerializationBinaryReader inReader)
      : base(inReader)
    {
      this.val = null;
      if (inReader.ReadBoolean())
      {
        int length = inReader.ReadInt32();
        this.val = inReader.ReadBytes(length);
      }
    }

    public override object Clone()
    {
      return new BinaryProperty(this);
    }

    /// <summary>
    /// Property value.
    /// </summary>
    public Byte[] Value
    {
      get
      {
        return this.val;
      }
      set
      {
        this.val = value;
      }
    }

    /// <inheritdoc />
    public override PropertyTypeId TypeId
    {
      get
      {
        return PropertyTypeId.Binary;
      }
    }

    /// <summary>
    /// Indicates whether the property is empty.
    /// </summary>
    public override Boolean IsEmpty
    {
      get
      {
        // A null array and a zero-length array both count as empty.
        return this.val == null || this.val.Length == 0;
      }
    }

    #region Object overrides
    /// <summary>
    /// Returns the value property as a string.
    /// </summary>
    /// <returns>Returns a <see cref="String" />.</returns>
    public override String ToString()
    {
      return this.val.ToString();
    }

    /// <summary>
    /// Determines whether the specified <see cref="object" /> is a <see cref="global::ZalsaNia.Kernel.TX.Properties.BinaryProperty" />, and has the same value than this instance.
    /// </summary>
    /// <param name="inObject">The <see cref="object" /> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="object" /> has the same value; otherwise, <c>false</c>.</returns>
    public override bool Equals(object inObject)
    {
      BinaryProperty other = inObject as BinaryProperty;
      if (other == null)
        return false;
      return this.val == other.val;
    }

    /// <summary>
    /// Returns a hash integer code for the value of this instance.
    /// </summary>
    /// <returns>Returns a hash integer code for the value of this instance.</returns>
    public override int GetHashCode()
    {
      return this.val.GetHashCode();
    }
    #endregion

    /// <inheritdoc />
    public override bool Satisfies(PropertyOperator inOperator, Property inValue)
    {
      BinaryProperty other = inValue as BinaryProperty;
      if (other == null)
        return false;
      switch (inOperator)
      {
        case PropertyOperator.Equals:
          return this.val == other.val;
        case PropertyOperator.Different:
          return this.val != other.val;
        case PropertyOperator.LessThan:
          // Ordering compares the hex text produced by BitConverter, so bytes 0x0A and 0x0B give
          // "0A" and "0B" and compare as text.
          return BitConverter.ToString(this.val).CompareTo(BitConverter.ToString(other.val)) < 0;
        case PropertyOperator.LessThanOrEquals:
          return BitConverter.ToString(this.val).CompareTo(BitConverter.ToString(other.val)) <= 0;
        case PropertyOperator.GreaterThan:
          return BitConverter.ToString(this.val).CompareTo(BitConverter.ToString(other.val)) > 0;
        case PropertyOperator.GreaterThanOrEquals:
          return BitConverter.ToString(this.val).CompareTo(BitConverter.ToString(other.val)) >= 0;
        default:
          throw new NotImplementedException("Condition can't be evaluated");
      }
    }

    /// <inheritdoc />
    public override void Write(IWriter inWriter)
    {
      base.Write(inWriter);
      // A presence flag is written first so a null value can round-trip; the readers expect this
      // flag before the length.
      inWriter.Write(this.val != null);
      if (this.val != null)
      {
        inWriter.Write(this.val.Length);
        inWriter.Write(this.val);
      }
    }

    #region IWritable Members
    internal override void Write(SerializationBinaryWriter inWriter)
    {
      base.Write(inWriter);
      inWriter.Write(this.val != null);
      if (this.val != null)
      {
        inWriter.Write(this.val.Length);
        inWriter.Write(this.val);
      }
    }

    #endregion

    /// <inheritdoc />
    public override int CompareTo(Property inOther)
    {
      // Any operand that is not a BinaryProperty, including null, sorts after this instance.
      BinaryProperty other = inOther as BinaryProperty;
      if (other == null)
        return -1;
      else
        return BitConverter.ToString(this.val).CompareTo(BitConverter.ToString(other.val));
    }

    /// <inheritdoc />
    public override bool Equals(Property inOther)
    {
      // Equality here follows CompareTo, which compares contents through their hex text rather
      // than by reference.
      return this.CompareTo(inOther) == 0;
    }
  }
}
