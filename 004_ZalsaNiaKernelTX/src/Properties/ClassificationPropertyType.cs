using System;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Properties
{
  /// <summary>
  /// Represents a definition of the classification property.
  /// </summary>
  [Serializable]
  public class ClassificationPropertyType : PropertyType
  {
    string documentId;

    /// <overloads>
    /// Initializes a new instance of the <see cref="ClassificationPropertyType" /> class.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationPropertyType" /> class.
    /// </summary>
    public ClassificationPropertyType()
      : base(PropertyTypeId.Classification)
    {
      // Starts empty rather than null so Equals and GetHashCode can use it.
      this.documentId = string.Empty;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationPropertyType" /> class.
    /// </summary>
    /// <param name="inDocumentId">Classification document identifier.</param>
    public ClassificationPropertyType(string inDocumentId)
      : base(PropertyTypeId.Classification)
    {
      this.documentId = inDocumentId;
    }

    /// <summary>
    /// Classification document identifier.
    /// </summary>
    public string DocumentId
    {
      get
      {
        return this.documentId;
      }
    }

    /// <inheritdoc />
    public override Property MakeDefault()
    {
      return new ClassificationProperty(new IntList());
    }

    /// <inheritdoc />
    public override bool Equals(object o)
    {
      // Types are equal when they refer to the same classification document.
      if (o is ClassificationPropertyType == false)
        return false;
      ClassificationPropertyType other = (ClassificationPropertyType)o;
      return this.documentId == other.documentId;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
      return this.documentId.GetHashCode();
    }

    /// <inheritdoc />
    public override string ToString()
    {
      return this.documentId;
    }
  }
}
