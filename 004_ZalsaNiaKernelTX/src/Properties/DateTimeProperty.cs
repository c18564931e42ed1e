using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using String = System.String;

namespace ZalsaNia.Kernel.TX.Properties
{
  /// <summary>
  /// Represents a date property.
  /// </summary>
  [Serializable]
  public class DateTimeProperty : Property
  {
    private DateTimeWithFormat valueWithFormat;

    /// <overloads>
    /// Initializes a new instance of the <see cref="DateTimeProperty" /> class.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="DateTimeProperty" /> class.
    /// </summary>
    public DateTimeProperty()
    {
      // Defaults to the current UTC time, shown as a date only.
      this.valueWithFormat.DateTime = DateTime.UtcNow;
      this.valueWithFormat.Format = new DateTimeFormat(DateTimeFormatFlags.Date);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DateTimeProperty" /> class.
    /// </summary>
    /// <param name="inValue">Value.</param>
    public DateTimeProperty(DateTimeWithFormat inValue)
    {
      this.valueWithFormat = inValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DateTimeProperty" /> class from an object that can be read.
    /// </summary>
    /// <param name="inReader"><see cref="IReader" /> object containing the date property to read.</param>
    public DateTimeProperty(IReader inReader)
      : base(inReader)
    {
      this.valueWithFormat = new DateTimeWithFormat(inReader);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DateTimeProperty" /> class as a copy from another instance.
    /// </summary>
    /// <param name="inOriginal">The <see cref="DateTimeProperty" /> to copy.</param>
    public DateTimeProperty(DateTimeProperty inOriginal)
      : base(inOriginal)
    {
      // The value is copied field by field, with no reference shared with the original.
      this.valueWithFormat = inOriginal.valueWithFormat;
    }

    #region Serialization
    /// <summary>
    /// internal constructor needed for serialization.
    /// </summary>
    /// <param name="info">Stores all the data needed to recreate an instance of class.</param>
    /// <param name="context">Describes the source and destination of a given serialized stream.</param>
    internal DateTimeProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info))
    {
    }
    #endregion

    internal DateTimeProperty(SerializationBinaryReader inReader)
      : base(inReader)
    {
      this.valueWithFormat = new DateTimeWithFormat(inReader);
    }

    public override object Clone()
    {
      return new DateTimeProperty(this);
    }

    /// <summary>
    /// Property value with format.
    /// </summary>
    public DateTimeWithFormat ValueWithFormat
    {
      get
      {
        return this.valueWithFormat;
      }
      set
      {
        this.valueWithFormat = value;
      }
    }

    /// <summary>
    /// Property format.
    /// </summary>
    public DateTimeFormat Format
    {
      get
      {
        return this.valueWithFormat.Format;
      }
      set
      {
        // Keeps the date and replaces only the format.
        this.valueWithFormat = new DateTimeWithFormat(this.Value, value);
      }
    }

    /// <summary>
    /// Property value.
    /// </summary>
    public DateTime Value
    {
      get
      {
        return this.valueWithFormat.DateTime;
      }
      set
      {
        // Keeps the format and replaces only the date.
        this.valueWithFormat = new DateTimeWithFormat(value, this.Format);
      }
    }

    /// <inheritdoc />
    public override PropertyTypeId TypeId
    {
      get
      {
        return PropertyTypeId.DateTime;
      }
    }

    #region Object overrides
    /// <summary>
    /// Returns the value property as a string.
    /// </summary>
    /// <returns>Returns a <see cref="String" />.</returns>
    public override String ToString()
    {
      return this.valueWithFormat.ToString();
    }

    /// <summary>
    /// Indicates whether this object equals another one.
    /// </summary>
    /// <param name="inObject">Object with the object to compare with the current object.</param>
    /// <returns>Returns true if the property is equal to the value, false otherwise.</returns>
    public override bool Equals(object inObject)
    {
      DateTimeProperty other = inObject as DateTimeProperty;
      if (other == null)
        return false;
      // Equality here covers the format as well as the date, while Equals(Property) compares the
      // date alone.
      return this.valueWithFormat == other.valueWithFormat;
    }

    /// <summary>
    /// Returns a hash integer code for the value of this instance.
    /// </summary>
    /// <returns>Returns a hash integer code for the value of this instance.</returns>
    public override int GetHashCode()
    {
      return this.valueWithFormat.GetHashCode();
    }
    #endregion

    /// <inheritdoc />
    public override void Parse(String inString, out int outErrIx)
    {
      // The error index is always zero; DateTime.Parse throws on text it cannot read and uses the
      // current culture. Only the date changes; the format is kept.
      outErrIx = 0;
      // Conversion de la chaîne en date.
      DateTime theDate = DateTime.Parse(inString);
      // Stockage de la valeur dans la propriété.
      this.valueWithFormat.DateTime = theDate;
    }

    /// <inheritdoc />
    public override bool Satisfies(PropertyOperator inOperator, Property inValue)
    {
      DateTimeProperty theProperty = inValue as DateTimeProperty;
      if (theProperty == null)
        return false;
      switch (inOperator)
      {
        case PropertyOperator.Equals:
          // Operators compare only the date and ignore the format.
          return this.Value == theProperty.Value;
        case PropertyOperator.Different:
          return this.Value != theProperty.Value;
        case PropertyOperator.LessThan:
          return this.Value < theProperty.Value;
        case PropertyOperator.LessThanOrEquals:
          return this.Value <= theProperty.Value;
        case PropertyOperator.GreaterThan:
          return this.Value > theProperty.Value;
        case PropertyOperator.GreaterThanOrEquals:
          return this.Value >= theProperty.Value;
        default:
          throw new NotImplementedException("Condition can't be evaluated");
      }
    }

    /// <inheritdoc />
    public override void Write(IWriter inWriter)
    {
      base.Write(inWriter);
      this.valueWithFormat.Write(inWriter);
    }

    #region IWritable Members
    internal override void Write(SerializationBinaryWriter inWriter)
    {
      base.Write(inWriter);
      this.valueWithFormat.Write(inWriter);
    }
    #endregion

    /// <inheritdoc />
    public override int CompareTo(Property inOther)
    {
      DateTimeProperty other = inOther as DateTimeProperty;
      if (other == null)
        return -1;
      else
        return this.valueWithFormat.DateTime.CompareTo(other.valueWithFormat.DateTime);
    }

    /// <inheritdoc />
    public override bool Equals(Property inOther)
    {
      return this.CompareTo(inOther) == 0;
    }
  }
}
