using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Properties
{
  /// <summary>
  /// Represents a document property.
  /// </summary>
  [Guid("F76C1162-910B-4534-90FB-9D19B7AF2567")]
  public class DocumentProperty : Property
  {
    string pdmDocumentId;

    #region Static members
    /// <summary>
    /// The empty instance holds a null identifier, unlike the parameterless constructor, which uses
    /// an empty string.
    /// </summary>
    public static DocumentProperty Empty = new DocumentProperty((string)null);
    #endregion

    /// <overloads>
    /// Initializes a new instance of the <see cref="DocumentProperty" /> class.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentProperty" /> class.
    /// </summary>
    public DocumentProperty()
    {
      this.pdmDocumentId = string.Empty;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentProperty" /> class.
    /// </summary>
    /// <param name="inPdmDocumentId">PDM Document identifier.</param>
    public DocumentProperty(string inPdmDocumentId)
    {
      this.pdmDocumentId = inPdmDocumentId;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentProperty" /> class from an object that can be read.
    /// </summary>
    /// <param name="inReader"><see cref="IReader" /> object containing the document property to read.</param>
    public DocumentProperty(IReader inReader)
      : base(inReader)
    {
      this.pdmDocumentId = inReader.ReadString();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentProperty" /> class as a copy from another instance.
    /// </summary>
    /// <param name="inOriginal">The <see cref="global::ZalsaNia.Kernel.TX.Properties.DocumentProperty" /> to copy.</param>
    public DocumentProperty(DocumentProperty inOriginal)
      : base(inOriginal)
    {
      this.pdmDocumentId = inOriginal.pdmDocumentId;
    }

    #region Serialization
    /// <summary>
    /// internal constructor needed for serialization.
    /// </summary>
    /// <param name="info">Stores all the data needed to recreate an instance of class.</param>
    /// <param name="context">Describes the source and destination of a given serialized stream.</param>
    internal DocumentProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info))
    {
    }
    #endregion

    internal DocumentProperty(SerializationBinaryReader inReader)
      : base(inReader)
    {
      this.pdmDocumentId = inReader.ReadString();
    }

    public override object Clone()
    {
      return new DocumentProperty(this);
    }

    /// <summary>
    /// Property value.
    /// </summary>
    public string Value
    {
      get
      {
        return this.pdmDocumentId;
      }
      set
      {
        this.pdmDocumentId = value;
      }
    }

    /// <inheritdoc />
    public override PropertyTypeId TypeId
    {
      get
      {
        // This property reports the Unknown type identifier.
        return PropertyTypeId.Unknown;
      }
    }

    #region Object overrides
    /// <summary>
    /// Returns the value property as a string.
    /// </summary>
    /// <returns>Returns a <see cref="String" />.</returns>
    public override String ToString()
    {
      return this.pdmDocumentId;
    }

    /// <summary>
    /// Indicates whether this object equals another one.
    /// </summary>
    /// <param name="inObject">Object with the object to compare with the current object.</param>
    /// <returns>Returns true if the property is equal to the value, false otherwise.</returns>
    public override bool Equals(object inObject)
    {
      DocumentProperty other = inObject as DocumentProperty;
      if (other == null)
        return false;
      return this.pdmDocumentId == other.pdmDocumentId;
    }

    /// <summary>
    /// Returns a hash integer code for the value of this instance.
    /// </summary>
    /// <returns>Returns a hash integer code for the value of this instance.</returns>
    public override int GetHashCode()
    {
      return this.pdmDocumentId.GetHashCode();
    }
    #endregion

    /// <inheritdoc />
    public override void Parse(String inString, out int outErrIx)
    {
      // Any text is accepted as an identifier, so the error index is always zero.
      outErrIx = 0;
      // Stockage dans le string.
      this.pdmDocumentId = inString;
    }

    /// <inheritdoc />
    public override bool Satisfies(PropertyOperator inOperator, Property inValue)
    {
      DocumentProperty docProp = inValue as DocumentProperty;
      if (docProp == null)
        return false;
      switch (inOperator)
      {
        case PropertyOperator.Equals:
          // Ordering operators call CompareTo on this identifier, so they need it to be non-null.
          return this.pdmDocumentId == docProp.pdmDocumentId;
        case PropertyOperator.Different:
          return this.pdmDocumentId != docProp.pdmDocumentId;
        case PropertyOperator.LessThan:
          return this.pdmDocumentId.CompareTo(docProp.pdmDocumentId) < 0;
        case PropertyOperator.LessThanOrEquals:
          return this.pdmDocumentId.CompareTo(docProp.pdmDocumentId) <= 0;
        case PropertyOperator.GreaterThan:
          return this.pdmDocumentId.CompareTo(docProp.pdmDocumentId) > 0;
        case PropertyOperator.GreaterThanOrEquals:
          return this.pdmDocumentId.CompareTo(docProp.pdmDocumentId) >= 0;
        default:
          throw new NotImplementedException("Condition can't be evaluated");
      }
    }

    /// <inheritdoc />
    public override void Write(IWriter inWriter)
    {
      base.Write(inWriter);
      inWriter.Write(this.pdmDocumentId);
    }

    internal override void Write(SerializationBinaryWriter inWriter)
    {
      base.Write(inWriter);
      inWriter.Write(this.pdmDocumentId);
    }

    /// <inheritdoc />
    public override int CompareTo(Property inOther)
    {
      DocumentProperty other = inOther as DocumentProperty;
      if (other == null)
        return -1;
      else if (this.pdmDocumentId == null && other.pdmDocumentId == null)
        return 0;
      else if (this.pdmDocumentId == null)
        return -1;
      else if (other.pdmDocumentId == null)
        return 1;
      else
        return this.pdmDocumentId.CompareTo(other.pdmDocumentId);
    }

    /// <inheritdoc />
    public override bool Equals(Property inOther)
    {
      return this.CompareTo(inOther) == 0;
    }
  }
}
