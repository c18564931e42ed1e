using System;
using System.Runtime.Serialization;
using System.Text;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Properties
{
  /// <summary>
  /// Represents a classification class as a property.
  /// </summary>
  [Serializable]
  public class ClassificationProperty : Property
  {
    IntList classIds;

    /// <overloads>
    /// Initializes a new instance of the <see cref="ClassificationProperty" /> class.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationProperty" /> class.
    /// </summary>
    /// <param name="inClassIds">Classification identifier.</param>
    public ClassificationProperty(IntList inClassIds)
    {
      // Goes through the setter so the stored list is a sorted copy, not the caller's list.
      this.Value = inClassIds;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationProperty" /> class from an object that can be read.
    /// </summary>
    /// <param name="inReader"><see cref="IReader" /> object containing the classification property to read.</param>
    public ClassificationProperty(IReader inReader)
      : base(inReader)
    {
      this.classIds = new IntList(inReader);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationProperty" /> class as a copy from another instance.
    /// </summary>
    /// <param name="inOriginal">The <see cref="global::ZalsaNia.Kernel.TX.Properties.ClassificationProperty" /> to copy.</param>
    public ClassificationProperty(ClassificationProperty inOriginal)
      : base(inOriginal)
    {
      // The copy gets its own list, so changing one instance never affects the other.
      this.classIds = new IntList(inOriginal.classIds);
    }

    #region Serialization
    /// <summary>
    /// internal constructor needed for serialization.
    /// </summary>
    /// <param name="info">Stores all the data needed to recreate an instance of class.</param>
    /// <param name="context">Describes the source and destination of a given serialized stream.</param>
    internal ClassificationProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info))
    {
    }
    #endregion

    internal ClassificationProperty(SerializationBinaryReader inReader)
      : base(inReader)
    {
      this.classIds = new IntList(inReader);
    }

    public override object Clone()
    {
      return new ClassificationProperty(this);
    }

    /// <inheritdoc />
    public override PropertyTypeId TypeId
    {
      get
      {
        return PropertyTypeId.Classification;
      }
    }

    /// <summary>
    /// Property value.
    /// </summary>
    public IntList Value
    {
      get
      {
        return this.classIds;
      }
      set
      {
        // A copy is taken and sorted, so comparisons by position work whatever order the caller
        // gave, for example 7,3 becomes 3,7.
        this.classIds = new IntList(value);
        this.classIds.Sort();
      }
    }

    /// <summary>
    /// Gets the localized value of this instance.
    /// </summary>
    /// <param name="inClassificationClasses">Available classification classes.</param>
    /// <returns>Localized value of the property.</returns>
    /// <remarks>An empty string should be returned if the value is empty.</remarks>
    public String GetLocalizedValue(ClassificationClassList inClassificationClasses)
    {
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < this.classIds.Count; ++i)
      {
        if (i != 0)
          sb.Append(',');
        int ixClass = this.classIds[i];
        // Identifiers that have no class in the list are shown as plain numbers.
        int ix = inClassificationClasses.IndexOf(ixClass);
        if (ix != -1)
          sb.Append(inClassificationClasses[ix].Description);
        else
          sb.Append(ixClass.ToString());
      }
      return sb.ToString();
    }

    /// <inheritdoc />
    /// <remarks>This methods returns a value only if the operand is of the same type as the current property.
    /// In all other cases, this method returns -1.</remarks>
    public override int LocalizedCompareTo(Property inOther)
    {
      // Compares the text of the identifier lists, not the localized descriptions.
      if (inOther as ClassificationProperty == null)
        return -1;
      else
        return this.ToString().CompareTo(inOther.ToString());
    }

    #region Object overrides
    /// <summary>
    /// Returns a string containing the classification identifier.
    /// </summary>
    /// <returns>Returns a string containing the classification identifier.</returns>
    public override String ToString()
    {
      return this.classIds.ToString();
    }

    /// <summary>
    /// Determines whether the specified <see cref="Object" /> is a <see cref="global::ZalsaNia.Kernel.TX.Properties.ClassificationProperty" />, and has the same value than this instance.
    /// </summary>
    /// <param name="inObject">The <see cref="Object" /> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="Object" /> has the same value; otherwise, <c>false</c>.</returns>
    public override bool Equals(object inObject)
    {
      ClassificationProperty other = inObject as ClassificationProperty;
      if (other == null)
        return false;
      return this.classIds == other.classIds;
    }

    /// <summary>
    /// Returns a hash integer code for the value of this instance.
    /// </summary>
    /// <returns>Returns a hash integer code for the value of this instance.</returns>
    public override int GetHashCode()
    {
      return this.classIds.GetHashCode();
    }
    #endregion

    /// <inheritdoc />
    public override void Parse(String inString, out int outErrIx)
    {
      outErrIx = 0;
      int startIx = 0;
      int theEndIx;
      int intVal;
      IntList list = new IntList();
      // Only values followed by a comma are read, so "3,7," gives 3 and 7, the format written by
      // GetIdentifyingString.
      while ((theEndIx = inString.IndexOf(',', startIx)) != -1)
      {
        intVal = int.Parse(inString.Substring(startIx, theEndIx - startIx));
        list.Add(intVal);
        startIx = theEndIx + 1;
      }
      // Stored through the setter, so the parsed identifiers end up sorted.
      this.Value = list;
    }

    #region Identifying string
    /// <summary>
    /// Gets the identifying string.
    /// </summary>
    /// <returns>Identifying string.</returns>
    public String GetIdentifyingString()
    {
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < this.classIds.Count; ++i)
      {
        sb.Append(this.classIds[i].ToString());
        // Every identifier, the last included, is followed by a comma, which Parse needs to read
        // it.
        sb.Append(',');
      }
      return sb.ToString();
    }

    /// <summary>
    /// Parses the identifying string into a property.
    /// </summary>
    /// <param name="inString">Identifying string.</param>
    /// <returns>Returns a classification property.</returns>
    new static public ClassificationProperty ParseIdentifyingString(string inString)
    {
      ClassificationProperty thePro = new ClassificationProperty(new IntList());
      int outErrIx;
      thePro.Parse(inString, out outErrIx);
      return thePro;
    }
    #endregion

    /// <inheritdoc />
    public override bool Satisfies(PropertyOperator inOperator, Property inValue)
    {
      ClassificationProperty other = inValue as ClassificationProperty;
      if (other == null)
        return false;
      switch (inOperator)
      {
        case PropertyOperator.Equals:
          return this.classIds == other.classIds;
        case PropertyOperator.Different:
          return this.classIds != other.classIds;
        default:
          throw new NotImplementedException("Condition can't be evaluated");
      }
    }

    /// <inheritdoc />
    public override void Write(IWriter inWriter)
    {
      base.Write(inWriter);
      this.classIds.Write(inWriter);
    }

    #region IWritable Members
    internal override void Write(SerializationBinaryWriter inWriter)
    {
      base.Write(inWriter);
      this.classIds.Write(inWriter);
    }

    #endregion

    /// <inheritdoc />
    public override int CompareTo(Property inOther)
    {
      ClassificationProperty other = inOther as ClassificationProperty;
      if (other == null)
        return -1;

      // Lists with fewer identifiers come first; lists of equal length compare identifiers in
      // sorted order.
      int r = this.classIds.Count.CompareTo(other.classIds.Count);
      if (r != 0)
        return r;

      for (int i = 0; i < this.classIds.Count; ++i)
      {
        r = this.classIds[i].CompareTo(other.classIds[i]);
        if (r != 0)
          return r;
      }

      return 0;
    }

    /// <inheritdoc />
    public override bool Equals(Property inOther)
    {
      return this.CompareTo(inOther) == 0;
    }
  }
}
