using System.Collections.Generic;
using System.Linq;
using System.Text;

using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Rollback
{
  /// <summary>
  /// Mark on a rollback chain.
  /// </summary>
  public sealed class RollbackMark
  {
    /// <summary>
    /// Previous mark in the chain.
    /// </summary>
    private RollbackMark previous;

    /// <summary>
    /// Next marks in the chain.
    /// </summary>
    private RollbackMarkList nexts;

    /// <summary>
    /// Id of this mark (transactional identification).
    /// </summary>
    private int id;

    /// <summary>
    /// Ordered collection of deltas between this mark and the next (stricly than previous).
    /// </summary>
    private RollbackDeltaList deltas;

    /// <summary>
    /// True when this mark is the creation.
    /// </summary>
    private bool isCreation;

    /// <summary>
    /// True when this mark is temporary (auto delete).
    /// </summary>
    private bool isTemporary;

    #region Constructors & Copy & Write

    /// <summary>
    /// Create a mark.
    /// </summary>
    /// <param name="inPreviousMark">
    /// Previous mark in the chain.
    /// </param>
    /// <param name="inId">
    /// Id of this mark.
    /// </param>
    /// <param name="inDeltas">
    /// Changes between this mark and the previous one.
    /// </param>
    /// <param name="inIsCreation">
    /// True when this mark is the creation mark.
    /// </param>
    /// <param name="inIsTemporary">
    /// True when this mark is temporary.
    /// </param>
    internal RollbackMark(RollbackMark inPreviousMark, int inId, RollbackDeltaList inDeltas, bool inIsCreation, bool inIsTemporary)
    {
      previous = inPreviousMark;
      //next is set later
      id = inId;
      deltas = inDeltas;
      isCreation = inIsCreation;
      isTemporary = inIsTemporary;
    }

    /// <summary>
    /// Create a mark from a reader.
    /// </summary>
    internal RollbackMark(IReader inReader, object inPreviousMark)
    {
      previous = (RollbackMark)inPreviousMark;
      // Links are set while reading: each mark is added as the only child of the one read before
      // it.
      if (previous != null)
        previous.AddNextMark(this);

      //next is set later
      id = inReader.ReadInt32();
      // Flags are not stored; the manager sets the creation flag again on the first mark.
      deltas = RollbackDeltaList.ReadNull(inReader);
      isCreation = false;
      isTemporary = false;
    }

    /// <summary>
    /// Create a mark from its original (clone).
    /// Deltas are cloned.
    /// </summary>
    internal RollbackMark(RollbackMark inOriginal, RollbackMark inPreviousMark, RollbackMark inNextMark)
    {
      previous = inPreviousMark;
      id = inOriginal.id;
      if (inNextMark != null)
      {
        // A clone gets at most one child, the next mark on the copied path.
        nexts = new RollbackMarkList(1);
        nexts.Add(inNextMark);
      }

      if (inOriginal.deltas != null)
      {
        deltas = new RollbackDeltaList(inOriginal.deltas);
      }
      isCreation = inOriginal.isCreation;
      isTemporary = inOriginal.isTemporary;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Previous mark in the chain.
    /// </summary>
    public RollbackMark Previous
    {
      get
      {
        return previous;
      }
      internal set
      {
        previous = value;
      }
    }

    /// <summary>
    /// Next marks in the chain.
    /// </summary>
    public RollbackMarkList Nexts
    {
      get
      {
        return nexts;
      }
    }

    /// <summary>
    /// Id of this mark (temporary identification).
    /// </summary>
    public int Id
    {
      get
      {
        return id;
      }
    }

    /// <summary>
    /// Ordered collection of deltas between this mark and the next (stricly than previous).
    /// </summary>
    public RollbackDeltaList Deltas
    {
      get
      {
        return deltas;
      }
      internal set
      {
        deltas = value;
      }
    }

    /// <summary>
    /// True when this mark is the creation.
    /// </summary>
    public bool IsCreation
    {
      get
      {
        return isCreation;
      }
      internal set
      {
        isCreation = value;
      }
    }

    /// <summary>
    /// True when this mark is temporary (auto delete).
    /// </summary>
    public bool IsTemporary
    {
      get
      {
        return isTemporary;
      }
    }
    #endregion

    #region Mark management
    /// <summary>
    /// Search a mark among this mark descendants.
    /// </summary>
    internal RollbackMark SearchMark(int inMarkId)
    {
      // This is a depth-first search that checks children in list order. If an id appeared twice,
      // the first match found would be returned.
      if (Id == inMarkId)
      {
        // find itself
        return this;
      }
      if (nexts == null)
      {
        return null;
      }

      foreach (RollbackMark mark in nexts)
      {
        RollbackMark candidate = mark.SearchMark(inMarkId);
        if (candidate != null)
        {
          return candidate;
        }
      }

      return null;
    }

    /// <summary>
    /// Add a next mark.
    /// </summary>
    internal void AddNextMark(RollbackMark inMark)
    {
      if (nexts == null)
      {
        nexts = new RollbackMarkList();
      }
      nexts.Add(inMark);
    }
    #endregion

    #region Rollback
    /// <summary>
    /// Rollback deltas step-by-step.
    /// </summary>
    internal void Rollback(object inParent)
    {
      if (deltas != null)
      {
        deltas.Rollback(inParent);
      }
    }
    #endregion

    #region Roll forward
    /// <summary>
    /// Roll forward deltas step-by-step.
    /// </summary>
    internal void RollForward(object inParent)
    {
      if (deltas != null)
      {
        deltas.RollForward(inParent);
      }
    }
    #endregion

    #region Dispose
    /// <summary>
    /// Dispose resources bound to node deltas.
    /// </summary>
    internal void Dispose()
    {
      if (deltas != null)
      {
        deltas.Dispose();
      }
    }

    /// <summary>
    /// The subtree is released with its children first, then this mark's own deltas.
    /// </summary>
    internal void DisposeDeep()
    {
      if (nexts != null)
      {
        foreach (var next in nexts)
          next.DisposeDeep();
      }
      Dispose();
    }
    #endregion

    #region Write
    /// <summary>
    /// Write this mark to a writer stream.
    /// </summary>
    internal void Write(IWriter inWriter)
    {
      inWriter.Write(id);

      RollbackDeltaList.WriteNull(deltas, inWriter);
    }
    #endregion

    #region Print
    /// <summary>
    /// Displayed string value (id, with C for creation and T for temporary).
    /// </summary>
    public override string ToString()
    {
      StringBuilder text = new StringBuilder();
      text.Append(id.ToString());
      if (isCreation || isTemporary)
      {
        text.Append('-');
        if (isCreation)
          text.Append('C');
        if (isTemporary)
          text.Append('T');
      }
      return text.ToString();
    }

    /// <summary>
    /// Print this mark and its descendants as a tree.
    /// </summary>
    internal string PrintTreeNode()
    {
      StringBuilder text = new StringBuilder();
      // An explicit stack is used instead of recursion, so deep histories cannot overflow the call
      // stack. Children are pushed in reverse so they print in list order.
      var stack = new Stack<(RollbackMark Mark, string Indent, bool IsLast)>();
      stack.Push((this, string.Empty, true));
      while (stack.Count != 0)
      {
        var node = stack.Pop();
        RollbackMark mark = node.Mark;
        // Only the starting node has this id, so it is the only line printed without a connector
        // or a newline.
        if (mark.Id != Id)
        {
          text.AppendLine();
          text.Append(node.Indent);
          text.Append("|_");
        }
        text.Append(mark.ToString());
        text.Append(" - ");
        text.Append("DeltaCount " + (mark.Deltas?.Count.ToString() ?? "null"));

        if (mark.Nexts != null)
        {
          string childIndent = mark.Id != Id ? node.Indent + (node.IsLast ? "  " : "| ") : string.Empty;
          for (int i = mark.Nexts.Count - 1; i >= 0; --i)
          {
            stack.Push((mark.Nexts[i], childIndent, i == mark.Nexts.Count - 1));
          }
        }
      }
      return text.ToString();
    }
    #endregion
  }
}
