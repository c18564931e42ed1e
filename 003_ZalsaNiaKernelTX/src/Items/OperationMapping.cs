using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.TX.Items
{
  public class OperationMapping : SortedDictionary<int, ItemOperationKey>
  {
    #region Constructors & Copy & Write
    /// <summary>
    /// Construct an empty mapping.
    /// </summary>
    public OperationMapping()
      : base()
    {
    }

    /// <summary>
    /// Construct an empty mapping with a initial capacity.
    /// </summary>
    public OperationMapping(int inCapacity)
      : base(inCapacity)
    {
    }

    /// <summary>
    /// Construct an empty mapping with a given comparer.
    /// </summary>
    public OperationMapping(System.Collections.Generic.IComparer<int> inComp)
      : base(inComp)
    {
    }

    /// <summary>
    /// Construct an empty mapping with a initial capacity with a given comparer.
    /// </summary>
    public OperationMapping(int inCapacity, System.Collections.Generic.IComparer<int> inComp)
      : base(inCapacity, inComp)
    {
    }
    #endregion

    /// <summary>
    /// This returns an empty mapping of the same type and comparer. Count is passed only as a
    /// capacity.
    /// </summary>
    protected override SortedDictionary<int, ItemOperationKey> CloneType()
    {
      return new OperationMapping(Count, Comparer);
    }
  }
}
