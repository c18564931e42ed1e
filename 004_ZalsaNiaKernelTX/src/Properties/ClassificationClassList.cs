using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.TX.Properties
{
  /// <summary>
  /// Represents a list of classes used at the definition of a classification.
  /// </summary>
  [Serializable]
  public class ClassificationClassList : ListBase<ClassificationClass>
  {
    /// <summary>
    /// Records which order the list is in, so the lookups can use a binary search.
    /// </summary>
    private SortType sortType;

    #region Construction, initialization
    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationClassList" /> class.
    /// </summary>
    public ClassificationClassList()
    {
      this.sortType = SortType.NotSorted;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationClassList" /> class keeping the given capacity.
    /// </summary>
    /// <param name="inCapacity">Capacity.</param>
    public ClassificationClassList(int inCapacity)
      : base(inCapacity)
    {
      // void
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationClassList" /> class as a copy from another instance.
    /// </summary>
    /// <param name="inOriginal">The <see cref="global::ZalsaNia.Kernel.TX.Properties.ClassificationClassList" /> to copy.</param>
    public ClassificationClassList(ClassificationClassList inOriginal)
      : base(inOriginal, false)
    {
      // void
    }
    #endregion

    #region Overrides
    /// <inheritdoc />
    public override void Insert(int inIx, ClassificationClass inObject)
    {
      base.Insert(inIx, inObject);
      // Any insertion may break the current order, so later lookups fall back to a linear scan.
      this.sortType = SortType.NotSorted;
    }

    /// <inheritdoc />
    public override void ReplaceAt(int inIx, ClassificationClass inObject)
    {
      base.ReplaceAt(inIx, inObject);
      this.sortType = SortType.NotSorted;
    }
    #endregion

    /// <summary>
    /// Sorts the list alphabetically on classification class descriptions.
    /// </summary>
    public void SortAlphabetically()
    {
      // The sort state is set only after the sort completes, so the search mode always matches the
      // real order.
      base.Sort(AlphabeticSorter);
      this.sortType = SortType.Alphabetically;
    }

    /// <summary>
    /// Sorts the list on classification class identifiers.
    /// </summary>
    public void SortByValues()
    {
      base.Sort(ValueSorter);
      this.sortType = SortType.ByValues;
    }

    /// <summary>
    /// Searches for a classification class having the given id.
    /// </summary>
    /// <param name="inClassId">Classification class identifier.</param>
    /// <returns>Returns the index of the classification class having the given id.</returns>
    public int IndexOf(int inClassId)
    {
      // Binary search is valid only while the list stays sorted by identifier; the probe fills
      // only the identifier that the comparer reads.
      if (this.sortType == SortType.ByValues)
        return base.IndexOf(new ClassificationClass(inClassId, -1, -1, string.Empty, string.Empty, string.Empty), ValueSorter);
      for (int i = 0; i < this.Count; ++i)
      {
        if (this[i].ClassId == inClassId)
          return i;
      }
      return -1;
    }

    /// <summary>
    /// Searches for a classification class having the given description.
    /// </summary>
    /// <param name="inClassDescription">Classification class description.</param>
    /// <returns>Returns the index of the classification class having the given description.</returns>
    public int IndexOf(string inClassDescription)
    {
      // Binary search is valid only while the list stays sorted by description; the other fields
      // of the probe are ignored.
      if (this.sortType == SortType.Alphabetically)
        return base.IndexOf(new ClassificationClass(0, -1, -1, inClassDescription, string.Empty, string.Empty), AlphabeticSorter);
      for (int i = 0; i < this.Count; ++i)
      {
        if (inClassDescription == this[i].Description)
          return i;

      }
      return -1;
    }

    #region Sort class
    private class AlphabeticComparer : System.Collections.Generic.IComparer<ClassificationClass>
    {
      public int Compare(ClassificationClass x, ClassificationClass y)
      {
        // Both descriptions must be non-null, since this calls CompareTo on the first one.
        return x.Description.CompareTo(y.Description);
      }
    }

    private class ValueComparer : System.Collections.Generic.IComparer<ClassificationClass>
    {
      public int Compare(ClassificationClass x, ClassificationClass y)
      {
        return x.ClassId.CompareTo(y.ClassId);
      }
    }
    #endregion

    #region Sort types
    enum SortType
    {
      NotSorted, Alphabetically, ByValues
    }
    #endregion

    #region Static members
    static IComparer<ClassificationClass> AlphabeticSorter = new AlphabeticComparer();
    static IComparer<ClassificationClass> ValueSorter = new ValueComparer();
    #endregion
  }
}
