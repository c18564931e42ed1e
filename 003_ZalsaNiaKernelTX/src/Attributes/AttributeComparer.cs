using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Attributes
{
  /// <summary>
  /// Provides a comparer of Attribute objects.
  /// </summary>
  public sealed class AttributeComparer : IComparer<Attribute>, IEqualityComparer<Attribute>
  {
    #region Constructors

    public AttributeComparer()
    {
    }

    #endregion Constructors

    #region IComparer<Attribute> Implementation

    /// <summary>
    /// Returns the instance itself; it is not called within this class.
    /// </summary>
    IComparer<Attribute> GetComparer()
    {
      return this;
    }

    #endregion IComparer<Attribute> Implementation

    #region IEqualityComparer<Attribute> Implementation

    IEqualityComparer<Attribute> GetEqualityComparer()
    {
      return this;
    }

    #endregion IEqualityComparer<Attribute> Implementation

    #region IComparer<Attribute> Members

    /// <summary>
    /// Default comparer.
    /// </summary>
    public static readonly AttributeComparer Default = new AttributeComparer();

    /// <summary>
    /// Implements IComparer<Attribute>.Compare method.
    /// </summary>
    /// <remarks>
    /// Order is based on attribute type GUID order.
    /// Null attribute is lower than the others.
    /// </remarks>
    public int Compare(Attribute inFirstAttribute, Attribute inSecondAttribute)
    {
      // Also covers both arguments being null, which compare as equal.
      if (ReferenceEquals(inFirstAttribute, inSecondAttribute))
        return 0;

      // Null sorts before every non-null attribute.
      if (inFirstAttribute == null)
        return -1;

      if (inSecondAttribute == null)
        return 1;

      // Only the attribute type is compared, never its value, so two comments with different text
      // compare equal.
      Guid dummyFirstAttributeTypeGuid = inFirstAttribute.GetType().GUID;
      Guid dummySecondAttributeTypeGuid = inSecondAttribute.GetType().GUID;

      // Order follows Guid.CompareTo, which need not match the order of the GUID strings.
      return dummyFirstAttributeTypeGuid.CompareTo(dummySecondAttributeTypeGuid);
    }

    #endregion

    #region IEqualityComparer<Attribute> Members

    /// <summary>
    /// Implements IEqualityComparer<Attribute>.Equals method.
    /// </summary>
    /// <remarks>
    /// Based on attribute type GUID equality.
    /// </remarks>
    public bool Equals(Attribute inFirstAttribute, Attribute inSecondAttribute)
    {
      if (ReferenceEquals(inFirstAttribute, inSecondAttribute))
        return true;

      // A null attribute equals only another null attribute.
      if (inFirstAttribute == null || inSecondAttribute == null)
        return false;

      Guid dummyFirstAttributeTypeGuid = inFirstAttribute.GetType().GUID;
      Guid dummySecondAttributeTypeGuid = inSecondAttribute.GetType().GUID;

      // Agrees with Compare, which returns zero exactly when the type GUIDs are equal.
      return dummyFirstAttributeTypeGuid.Equals(dummySecondAttributeTypeGuid);
    }

    /// <summary>
    /// Implements IEqualityComparer<Attribute>.GetHashCode method.
    /// </summary>
    /// <remarks>
    /// Based on attribute type GUID hash code.
    /// </remarks>
    public int GetHashCode(Attribute inAttribute)
    {
      // Null hashes to zero, consistent with null equalling only null.
      if (inAttribute == null)
        return 0;

      Guid dummyAttributeTypeGuid = inAttribute.GetType().GUID;

      // Attributes of the same type give the same hash, matching Equals.
      return dummyAttributeTypeGuid.GetHashCode();
    }

    #endregion
  }
}
