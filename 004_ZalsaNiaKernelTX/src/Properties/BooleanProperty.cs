using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Properties
{
  /// <summary>
  /// Represents a boolean property.
  /// </summary>
  [Serializable]
  public class BooleanProperty : Property
  {
    /// <summary>
    /// Defaults to false when built without a value.
    /// </summary>
    private bool val;

    /// <overloads>
    /// Initializes a new instance of the <see cref="BooleanProperty" /> class.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanProperty" /> class.
    /// </summary>
    public BooleanProperty()
    {
      val = false;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanProperty" /> class.
    /// </summary>
    /// <param name="inValue">Value.</param>
    public BooleanProperty(bool inValue)
    {
      this.val = inValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanProperty" /> class from an object that can be read.
    /// </summary>
    /// <param name="inReader"><see cref="IReader" /> object containing the boolean property to read.</param>
    public BooleanProperty(IReader inReader)
      : base(inReader)
    {
      // Reads a single boolean after the base data, the same layout Write produces.
      this.val = inReader.ReadBoolean();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanProperty" /> class as a copy from another instance.
    /// </summary>
    /// <param name="inOriginal">The <see cref="global::ZalsaNia.Kernel.TX.Properties.BooleanProperty" /> to copy.</param>
    public BooleanProperty(BooleanProperty inOriginal)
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
    internal BooleanProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info))
    {
    }
    #endregion

    internal BooleanProperty(SerializationBinaryReader inReader)
      : base(inReader)
    {
      this.val = inReader.ReadBoolean();
    }

    public override object Clone()
    {
      return new BooleanProperty(this);
    }

    /// <summary>
    /// Property value.
    /// </summary>
    public bool Value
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
        return PropertyTypeId.Boolean;
      }
    }

    #region Object overrides
    /// <summary>
    /// Returns the value property as a string.
    /// </summary>
    /// <returns>Returns a <see cref="String" />.</returns>
    public override String ToString()
    {
      // The value's text, "True" or "False", is used as a resource key, so the resources must
      // define both keys.
      return Resources.Manager.GetString(this.val.ToString());
    }

    /// <summary>
    /// Same lookup as ToString, but resolved for the given culture.
    /// </summary>
    public override string ToString(System.Globalization.CultureInfo inCultureInfo)
    {
      return Resources.Manager.GetString(this.val.ToString(), inCultureInfo);
    }

    /// <summary>
    /// Indicates whether this object equals another one.
    /// </summary>
    /// <param name="inObject">Object with the object to compare with the current object.</param>
    /// <returns>Returns true if the property is equal to the value, false otherwise.</returns>
    public override bool Equals(object inObject)
    {
      BooleanProperty other = inObject as BooleanProperty;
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
      // The error index is always zero; bool.Parse throws on text it cannot read instead of
      // reporting a position.
      outErrIx = 0;
      // On convertit la chaîne en un bouléen.
      bool boolVal = bool.Parse(inString);
      // On le stocke dans la valeur du property.
      this.val = boolVal;
    }

    #region Identifying string
    /// <summary>
    /// Gets the identifying string.
    /// </summary>
    /// <returns>Identifying string.</returns>
    public String GetIdentifyingString()
    {
      // Unlike ToString, this text is not localized, so ParseIdentifyingString can read it back.
      return this.val.ToString();
    }

    /// <summary>
    /// Parses the identifying string into a property.
    /// </summary>
    /// <param name="inString">Identifying string.</param>
    /// <returns>Returns a boolean property.</returns>
    static public BooleanProperty ParseIdentifyingString(string inString)
    {
      return new BooleanProperty(bool.Parse(inString));
    }
    #endregion

    /// <inheritdoc />
    public override bool Satisfies(PropertyOperator inOperator, Property inValue)
    {
      BooleanProperty other = inValue as BooleanProperty;
      if (other == null)
        return false;
      // Only Equals and Different are supported for booleans; any ordering operator throws.
      switch (inOperator)
      {
        case PropertyOperator.Equals:
          return this.val == other.val;
        case PropertyOperator.Different:
          return this.val != other.val;
        default:
          throw new NotImplementedException($"Condition can't be evaluated: {inOperator}");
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
      // Any operand that is not a BooleanProperty, including null, sorts after this instance;
      // false sorts before true.
      BooleanProperty other = inOther as BooleanProperty;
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
