using System.Linq;

using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Rollback
{
  /// <summary>
  /// Collection of rollback marks.
  /// </summary>
  public sealed class RollbackMarkList : List<RollbackMark>
  {
    #region Constructors & Copy & Write
    /// <summary>
    /// Create an empty list of rollback marks.
    /// </summary>
    public RollbackMarkList() : base()
    {
    }

    /// <summary>
    /// Create an empty list of rollback marks with a given capacity.
    /// </summary>
    public RollbackMarkList(int inCapacity) : base(inCapacity)
    {
    }

    /// <summary>
    /// Create a list of rollback marks from a stream.
    /// </summary>
    public RollbackMarkList(IReader inReader)
    {
      int count = inReader.ReadInt32();

      // Capacity is set from the stored count up front, so the list does not grow one step at a
      // time. A negative count throws here.
      Capacity = count;
      RollbackMark previous = null;
      while (count > 0)
      {
        // Each mark read becomes the child of the one read before it, so the stream holds a single
        // chain.
        previous = new RollbackMark(inReader, previous);
        Add(previous);
        --count;
      }
    }
    #endregion

    #region Mark search
    /// <summary>
    /// Get index by id.
    /// </summary>
    public int IndexById(int inId)
    {
      for (int i = 0; i < Count; ++i)
      {
        if (this[i].Id == inId)
          return i;
      }

      // Returns -1 when no mark has the id; callers that use the result as an index must avoid
      // that case.
      return -1;
    }

    /// <summary>
    /// Search by id.
    /// </summary>
    public RollbackMark Search(int inId)
    {
      foreach (var mark in this)
      {
        if (mark.Id == inId)
          return mark;
      }
      return null;
    }
    #endregion

    #region Write
    /// <summary>
    /// Write mark list to a writer stream.
    /// </summary>
    public override void Write(IWriter inWriter)
    {
      inWriter.Write(Count);

      foreach (RollbackMark mark in this)
      {
        mark.Write(inWriter);
      }
    }
    #endregion
  }
}
