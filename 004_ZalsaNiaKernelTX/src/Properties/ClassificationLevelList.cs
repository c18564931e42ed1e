using System;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.TX.Properties
{
  /// <summary>
  /// Represents a list of classification levels.
  /// </summary>
  [Serializable]
  public class ClassificationLevelList : ListBase<ClassificationLevel>
  {
    #region Construction, initialization
    /// <overloads>
    /// Initializes a new instance of the <see cref="ClassificationLevelList" /> class.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationLevelList" /> class.
    /// </summary>
    public ClassificationLevelList()
    {
      // void
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationLevelList" /> class keeping the given capacity.
    /// </summary>
    /// <param name="inCapacity">Capacity.</param>
    public ClassificationLevelList(int inCapacity)
      : base(inCapacity)
    {
      // void
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationLevelList" /> class as a copy from another instance.
    /// </summary>
    /// <param name="inOriginal">The <see cref="global::ZalsaNia.Kernel.TX.Properties.ClassificationLevelList" /> to copy.</param>
    public ClassificationLevelList(ClassificationLevelList inOriginal)
      : base(inOriginal, false)
    {
      // void
    }
    #endregion
  }
}
