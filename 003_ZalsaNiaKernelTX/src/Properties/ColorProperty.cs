using System.Runtime.Serialization;

namespace ZalsaNia.Kernel.TX.Properties
{
  /// <summary>
    /// A ColorProperty can store a <see cref="SX.Drawing.Color"/> values
    /// </summary>
  [System.Serializable]
  public class ColorProperty : Property
  {
    /// <summary>
    /// Color.Empty means the color is undefined. IsEmpty and ToString rely on it.
    /// </summary>
    private SX.Drawing.Color val;

    /// <summary>
    /// Constructs a ColorProperty with an undefined color
    /// </summary>
    public ColorProperty()
    {
      this.val = SX.Drawing.Color.Empty;
    }

    /// <summary>
    /// Constructs a ColorProperty initialized with the given color
    /// </summary>
    public ColorProperty(SX.Drawing.Color inValue)
    {
      this.val = inValue;
    }

    public ColorProperty(System.Drawing.Color inValue)
    {
      // Alpha is dropped; only R, G and B are kept.
      this.val = new SX.Drawing.Color(inValue.R, inValue.G, inValue.B);
    }
    /// <summary>
    /// Constructs a ColorProperty by reading it from a flow
    /// </summary>
    public ColorProperty(SX.IO.IReader inReader)
      : base(inReader)
    {
      this.val = new SX.Drawing.Color(inReader);
    }

    /// <summary>
    /// Constructs a ColorProperty initialized with properties of, and including the color of  another ColorProperty
    /// </summary>
    public ColorProperty(ColorProperty inOriginal)
      : base(inOriginal)
    {
      this.val = inOriginal.val;
    }

    /// <summary>
    /// Runtime serialization goes through the PDM binary reader, so it reads the same layout as the
    /// internal Write overload.
    /// </summary>
    internal ColorProperty(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : this(new Pdm.SerializationBinaryReader(info))
    {
    }

    internal ColorProperty(Pdm.SerializationBinaryReader inReader)
      : base(inReader)
    {
      this.val = new SX.Drawing.Color(inReader);
    }

    public override object Clone()
    {
      return new ColorProperty(this);
    }

    public SX.Drawing.Color Value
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

    /// <summary>
    /// Gets the type of a property, which is <c>PropertyTypeId.ColorProperty</c>
    /// </summary>
    public override PropertyTypeId TypeId
    {
      get { return PropertyTypeId.ColorProperty; }
    }

    /// <summary>
    /// Returns <c>true</c> if color is empty
    /// </summary>
    public override bool IsEmpty
    {
      get
      {
        // Because of this, a property whose color is Empty counts as empty.
        return this.Value == SX.Drawing.Color.Empty;
      }
    }

    public override bool Equals(object inObject)
    {
      ColorProperty colorProp = inObject as ColorProperty;
      if (colorProp == null) return false;

      return this.val == colorProp.val;
    }

    public override int GetHashCode()
    {
      return this.val.GetHashCode();
    }

    /// <summary>
    /// Returns the string representation of the property which corresponds to its color
    /// </summary>
    public override string ToString()
    {
      // An empty color gives an empty string rather than a formatted value.
      return this.val.IsEmpty ? "" : val.Format();
    }

    public override bool Satisfies(PropertyOperator inOperator, Property inValue)
    {
      ColorProperty colorProp = inValue as ColorProperty;
      // A non-color operand never satisfies any operator. Only Equal and NotEqual are supported;
      // the other operators throw.
      if (colorProp == null) return false;
      else
        switch (inOperator)
        {
          case PropertyOperator.Equals:
            return this.val == colorProp.val;
          case PropertyOperator.Different:
            return this.val != colorProp.val;
          default:
            throw new System.NotImplementedException("Condition can't be evaluated");
        }
    }

    /// <summary>
    /// Returns a new ColorProperty from a string. The string contains the RGB values of the color separated by commas
    /// </summary>
    public static ColorProperty ParseIdentifyingString(string inString)
    {
      string remaining = inString;

      // Expects "R,G,B" with each part a byte, for example "255,0,12". A missing comma makes
      // Substring throw, and a value outside 0..255 makes Byte.Parse throw.
      int comaIndex = inString.IndexOf(',');
      string rString = inString.Substring(0, comaIndex);
      byte rValue = System.Byte.Parse(rString);
      remaining = remaining.Substring(comaIndex + 1);

      comaIndex = remaining.IndexOf(',');
      string gString = remaining.Substring(0, comaIndex);
      byte gValue = System.Byte.Parse(gString);
      remaining = remaining.Substring(comaIndex + 1);

      string bString = remaining;
      byte bValue = System.Byte.Parse(bString);

      return new ColorProperty(new SX.Drawing.Color(rValue, gValue, bValue));
    }

    /// <summary>
    /// Returns a string representing the properties RGB values separated by coma.
    /// </summary>
    public string GetIdentifyingString()
    {
      var color = this.Value;
      // The invariant culture keeps the output "R,G,B", so ParseIdentifyingString can read it
      // back.
      return string.Format(
        System.Globalization.CultureInfo.InvariantCulture,
        "{0},{1},{2}", color.R, color.G, color.B);
    }

    /// <summary>
    /// Writes the value into <paramref name="inWriter"/>.
    /// </summary>
    /// <param name="inWriter">Writer to write property to.</param>
    public override void Write(ZalsaNia.Kernel.SX.IO.IWriter inWriter)
    {
      base.Write(inWriter);
      // The base fields come first, then the color, matching the order of the reading
      // constructors.
      this.val.Write(inWriter);
    }

    internal override void Write(Pdm.SerializationBinaryWriter inWriter)
    {
      base.Write(inWriter);
      this.val.Write(inWriter);
    }

    public override int CompareTo(Property inOther)
    {
      ColorProperty otherProperty = inOther as ColorProperty;
      // Any non-color property sorts after this one.
      if (otherProperty == null) return -1;

      // Order is R, then G, then B, so (1,255,0) comes before (2,0,0).
      int compareResult = this.val.R.CompareTo(otherProperty.val.R);
      if (compareResult != 0) return compareResult;

      compareResult = this.val.G.CompareTo(otherProperty.val.G);
      if (compareResult != 0) return compareResult;

      return this.val.B.CompareTo(otherProperty.val.B);
    }

    public override bool Equals(Property inOther)
    {
      // Equality here is by RGB only, unlike Equals(object), which compares the whole color value.
      return this.CompareTo(inOther) == 0;
    }
  }
}
