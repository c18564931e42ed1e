using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Properties
{
  /// <summary>
  /// Represents a byte property.
  /// </summary>
  [Serializable]
  public class ByteProperty : Property
  {
    private byte val;

    /// <overloads>
    /// Initializes a new instance of the <see cref="ByteProperty" /> class.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="ByteProperty" /> class.
    /// </summary>
    public ByteProperty()
    {
      val = 0;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteProperty" /> class.
    /// </summary>
    /// <param name="inValue">Value.</param>
    public ByteProperty(byte inValue)
    {
      this.val = inValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteProperty" /> class from an object that can be read.
    /// </summary>
    /// <param name="inReader"><see cref="IReader" /> object containing the byte property to read.</param>
    public ByteProperty(IReader inReader)
      : base(inReader)
    {
      // A single byte follows the base data, the same layout Write produces.
      this.val = inReader.ReadByte();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteProperty" /> class as a copy from another instance.
    /// </summary>
    /// <param name="inOriginal">The <see cref="global::ZalsaNia.Kernel.TX.Properties.ByteProperty" /> to copy.</param>
    public ByteProperty(ByteProperty inOriginal)
      : base(inOriginal)
    {
      this.val = inOriginal.val;
    }

    #region Serialization
    /// <summary>
    /// internal constructor needed for serialization.
    /// </summary>
    /// <param name="info">Stores all the data needed to recreate an instance of class.</param>
    /// <param name="context">Describes the source and destination of a given serialized stream.</param>
    internal ByteProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info))
    {
    }
    #endregion

    internal ByteProperty(SerializationBinaryReader inReader)
      : base(inReader)
    {
      this.val = inReader.ReadByte();
    }

    public override object Clone()
    {
      return new ByteProperty(this);
    }

    /// <summary>
    /// Property value.
    /// </summary>
    public byte Value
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
        return PropertyTypeId.Byte;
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
    /// Determines whether the specified <see cref="object" /> is a <see cref="global::ZalsaNia.Kernel.TX.Properties.ByteProperty" />, and has the same value than this instance.
    /// </summary>
    /// <param name="inObject">The <see cref="object" /> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="object" /> has the same value; otherwise, <c>false</c>.</returns>
    public override bool Equals(object inObject)
    {
      ByteProperty other = inObject as ByteProperty;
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
    public override void Parse(String inString, out int outErrIx)
    {
      // The error index is always zero; byte.Parse throws on text that is not a number from 0 to
      // 255.
      outErrIx = 0;
      byte theVal = byte.Parse(inString);
      this.val = theVal;
    }

    /// <inheritdoc />
    public override bool Satisfies(PropertyOperator inOperator, Property inValue)
    {
      // An operand of another property type never satisfies any operator, including Different.
      ByteProperty valueProp = inValue as ByteProperty;
      if (valueProp == null)
        return false;
      switch (inOperator)
      {
        case PropertyOperator.Equals:
          return this.val == valueProp.val;
        case PropertyOperator.Different:
          return this.val != valueProp.val;
        case PropertyOperator.LessThan:
          return this.val < valueProp.val;
        case PropertyOperator.LessThanOrEquals:
          return this.val <= valueProp.val;
        case PropertyOperator.GreaterThan:
          return this.val > valueProp.val;
        case PropertyOperator.GreaterThanOrEquals:
          return this.val >= valueProp.val;
        default:
          throw new NotImplementedException("Condition can't be evaluated");
      }
    }

    /// <inheritdoc />
    public override void Write(IWriter inWriter)
    {
      base.Write(inWriter);
      inWriter.Write(this.val);
    }

    #region IWritable Members
    internal override void Write(SerializationBinaryWriter inWriter)
    {
      base.Write(inWriter);
      inWriter.Write(this.val);
    }

    #endregion

    /// <inheritdoc />
    public override int CompareTo(Property inOther)
    {
      // Any operand that is not a ByteProperty sorts after this instance.
      ByteProperty other = inOther as ByteProperty;
      if (other == null)
        return -1;
      else
        return this.val.CompareTo(other.val);
    }

    /// <inheritdoc />
    public override bool Equals(Property inOther)
    {
      return this.CompareTo(inOther) == 0;
    }
  }
}
