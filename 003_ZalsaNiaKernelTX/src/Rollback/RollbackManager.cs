using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Rollback
{
  /// <summary>
  /// Rollback manager.
  /// </summary>
  public sealed class RollbackManager : IUndoable, IWritable
  {
    /// <summary>
    /// Identifier of last submit used as instance identifier.
    /// </summary>
    private static int LastUsedId;

    /// <summary>
    /// Identifier of this instance.
    /// </summary>
    private int id = Interlocked.Increment(ref LastUsedId);

    /// <summary>
    /// Rollback owner.
    /// </summary>
    private object owner;

    /// <summary>
    /// Last used rollback mark identifier.
    /// </summary>
    private int lastUsedMarkId;

    /// <summary>
    /// First rollback mark in tree.
    /// </summary>
    private RollbackMark firstMark;

    /// <summary>
    /// Current rollback mark (null when not active).
    /// </summary>
    private RollbackMark currentMark;

    /// <summary>
    /// Deltas after current mark (not yet marked with <see cref="AddMark"/>).
    /// </summary>
    private RollbackDeltaList deltas;

    #region Constructors & Copy & Write

    /// <summary>
    /// Create an empty rollback.
    /// </summary>
    public RollbackManager(object inOwner)
    {
      owner = inOwner;
    }

    /// <summary>
    /// Create a rollback from a reader.
    /// </summary>
    public RollbackManager(IReader inReader, object inOwner)
    {
      owner = inOwner;

      // The counter is restored so marks created after loading get ids that do not clash with the
      // ones read below.
      lastUsedMarkId = inReader.ReadInt32();

      // Marks are read as a single chain, oldest first; the reader links each one to the mark read
      // before it.
      RollbackMarkList markList = new RollbackMarkList(inReader);
      if (markList.Count > 0)
      {
        firstMark = markList[0];
        // Marks read from a stream never carry the creation flag, so the oldest mark is flagged
        // again here.
        firstMark.IsCreation = true;
        // The newest mark read becomes current, so a freshly loaded manager is active when
        // anything was stored.
        currentMark = markList[markList.Count - 1];
      }

      // no deltas read
    }

    /// <summary>
    /// Create a rollback from its original (clone).
    /// Marks are cloned and linked, deltas are cloned.
    /// </summary>
    public RollbackManager(RollbackManager inOriginal, object inOwner)
    {
      owner = inOwner;

      lastUsedMarkId = inOriginal.lastUsedMarkId;

      firstMark = null;
      currentMark = null;

      if (inOriginal.firstMark != null)
      {
        RollbackMarkList markList = new RollbackMarkList();
        // Only the path from the current mark back to the creation mark is copied; sibling
        // branches are not part of the clone.
        RollbackMark markLoop = inOriginal.currentMark;
        while (markLoop != null)
        {
          // A temporary mark on the path makes the whole clone fail rather than copying a state
          // that is meant to be dropped.
          if (markLoop.IsTemporary)
            throw new Exception(string.Format("[{0}] Unable to clone rollback, temporary mark encountered ({1}).", id, owner.ToString()));

          markList.Add(markLoop);

          if (markLoop.IsCreation)
            break;
          markLoop = markLoop.Previous;
        }
        // The list runs newest to oldest, so each copy is put in front of the previous one. The
        // first copy made is the newest mark, and it becomes current.
        foreach (var mark in markList)
        {
          var tmp = firstMark;
          firstMark = new RollbackMark(mark, null, firstMark);
          if (tmp != null)
            tmp.Previous = firstMark;
          else
            currentMark = firstMark;
        }
      }
      if (inOriginal.deltas != null)
      {
        // Pending deltas that were never closed by a mark are copied as well.
        deltas = new RollbackDeltaList(inOriginal.deltas);
      }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Rollback owner.
    /// </summary>
    public object Owner
    {
      get { return owner; }
    }

    /// <summary>
    /// Get if rollback already accepted the creation mark.
    /// </summary>
    public bool IsActive
    {
      get { return currentMark != null; }
    }

    /// <summary>
    /// Get if rollback is at creation mark (initial state).
    /// </summary>
    public bool IsAtCreationMark
    {
      get { return currentMark != null && currentMark.IsCreation; }
    }

    /// <summary>
    /// Rollback first mark.
    /// </summary>
    public RollbackMark FirstMark
    {
      get { return firstMark; }
    }

    /// <summary>
    /// Rollback current mark.
    /// </summary>
    public RollbackMark CurrentMark
    {
      get { return currentMark; }
    }

    /// <summary>
    /// Deltas after current mark (not yet marked with <see cref="AddMark"/>).
    /// </summary>
    public RollbackDeltaList Deltas
    {
      get { return deltas; }
    }

    /// <summary>
    /// Get if a mark is needed in order to rollback.
    /// </summary>
    public bool IsMarkNeeded
    {
      get { return deltas != null && deltas.Count > 0; }
    }

    /// <summary>
    /// Request a new identifier for a mark (private identification).
    /// </summary>
    /// <returns>
    /// New identifier for a mark.
    /// </returns>
    internal int NewMarkId()
    {
      ++lastUsedMarkId;

      return lastUsedMarkId;
    }
    #endregion

    #region Mark management
    /// <summary>
    /// Search a mark inside rollback tree.
    /// </summary>
    public RollbackMark SearchMark(int inMarkId)
    {
      // This throws when no mark has been added yet, because firstMark is still null.
      return firstMark.SearchMark(inMarkId);
    }

    /// <summary>
    /// Find a mark inside rollback tree.
    /// </summary>
    public RollbackMark FindMark(int inMarkId)
    {
      RollbackMark mark = SearchMark(inMarkId);
      if (mark == null)
      {
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Rollback mark not found: {1}", id, inMarkId), owner);
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(firstMark?.PrintTreeNode() ?? "firstMark null");

        throw new Exception(string.Format("[{0}] Rollback mark not found: {1}", id, inMarkId));
      }

      return mark;
    }

    /// <summary>
    /// Find the mark memory consumption.
    /// </summary>
    public long FindMarkMemoryUsage()
    {
      if (deltas == null)
      {
        return 0;
      }
      else
      {
        return deltas.FindMemoryUsage();
      }
    }

    /// <summary>
    /// Add a new rollback mark in current deltas.
    /// </summary>
    public int AddMark(bool inIsCreation, bool inIsTemporary, bool inIsRequired, out bool outIsMarkNew)
    {
      // The first mark must be a creation mark or a temporary one; any other first mark is
      // rejected.
      if (firstMark == null && !inIsCreation && !inIsTemporary)
        throw new Exception(string.Format("[{0}] Creation rollback mark is missing.", id));

      // Nothing to record: the caller does not force a new mark, there is a current mark and no
      // delta is pending. A request for a creation mark is folded in only when the current mark is
      // already a creation mark.
      if (!inIsRequired && currentMark != null && !IsMarkNeeded && (!inIsCreation || currentMark.IsCreation))
      {
        // last mark is the same
        outIsMarkNew = false;
        return currentMark.Id;
      }
      else
      {
        // new mark
        RollbackMark mark = new RollbackMark(currentMark, NewMarkId(), deltas, inIsCreation, inIsTemporary);
        deltas = null;
        if (firstMark == null)
        {
          firstMark = mark;
        }
        else
        {
          // A mark added after a rollback becomes another child of the current mark, which opens a
          // new branch instead of replacing the redo path.
          currentMark.AddNextMark(mark);
        }
        currentMark = mark;

        string markName = mark.ToString();
        string prevName = mark.Previous?.ToString() ?? "None";
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] AddMark({1}) PreviousMark({2})", id, markName, prevName), owner);

        outIsMarkNew = true;
        return mark.Id;
      }
    }

    /// <summary>
    /// Add one delta to current delta list.
    /// </summary>
    public void AddDelta(RollbackDelta inDelta)
    {
      // Deltas are accepted only after a first mark exists, since each delta must later belong to
      // a mark.
      if (!IsActive) throw new Exception(string.Format("[{0}] Rollback is not active.", id));

      if (deltas == null)
      {
        deltas = new RollbackDeltaList();
      }
      deltas.Add(inDelta);
    }
    #endregion

    #region Rollback
    /// <summary>
    /// Rollback current mark.
    /// </summary>
    public void Rollback()
    {
      string markName = currentMark?.ToString() ?? "None";
      string prevName = currentMark?.Previous?.ToString() ?? "None";
      ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Rollback({1} -> {2})", id, markName, prevName), owner);

      // Pending deltas must be closed by a mark first; otherwise they would be left out of the
      // undo. Each failure is reported instead of thrown, and the state is left as it was.
      if (IsMarkNeeded)
      {
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Unable to rollback, missing end mark.", id), owner);
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(firstMark?.PrintTreeNode() ?? "firstMark null");
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(PrintDeltas());
        ZalsaNia.Kernel.SX.UI.Reporting.ReportError(string.Format("[{0}] Unable to rollback, missing end mark.", id));
      }
      else if (currentMark == null)
      {
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Unable to rollback, no current mark.", id), owner);
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(firstMark?.PrintTreeNode() ?? "firstMark null");
        ZalsaNia.Kernel.SX.UI.Reporting.ReportError(string.Format("[{0}] Unable to rollback, no current mark.", id));
      }
      else if (currentMark.Previous == null)
      {
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Unable to rollback first mark.", id), owner);
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(firstMark?.PrintTreeNode() ?? "firstMark null");
        ZalsaNia.Kernel.SX.UI.Reporting.ReportError(string.Format("[{0}] Unable to rollback first mark.", id));
      }
      else
      {
        currentMark.Rollback(owner);
        // The mark's own deltas are undone, and current moves up to its parent. The mark stays in
        // the tree so it can be redone.
        currentMark = currentMark.Previous;
      }
    }
    #endregion

    #region Roll forward
    /// <summary>
    /// Test if rollback is able to roll forward to a given mark.
    /// </summary>
    public bool CanRollForward(int inMarkId, bool inNeedsLast)
    {
      if (IsMarkNeeded)
        return false;

      if (currentMark == null)
        return false;

      if (currentMark.Nexts == null)
        return false;

      if (currentMark.Nexts.Search(inMarkId) == null)
        return false;

      // When inNeedsLast is set, only the most recently added branch is accepted.
      if (inNeedsLast && currentMark.Nexts.GetLast().Id != inMarkId)
        return false;

      return true;
    }

    /// <summary>
    /// Roll forward to a given mark.
    /// </summary>
    public void RollForward(int inMarkId)
    {
      string markName = currentMark?.ToString() ?? "None";
      string nextName = "Id=" + inMarkId.ToString();
      ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] RollForward({1} -> {2})", id, markName, nextName), owner);

      if (IsMarkNeeded)
      {
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Unable to roll forward, missing end mark.", id), owner);
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(firstMark?.PrintTreeNode() ?? "firstMark null");
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(PrintDeltas());
        throw new Exception(string.Format("[{0}] Unable to roll forward, missing end mark.", id));
      }
      // The search runs only in the subtree under the current mark, so marks on other branches are
      // reported as not found.
      RollbackMark mark = currentMark.SearchMark(inMarkId);
      if (mark == null)
      {
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Unable to roll forward, mark not found.", id), owner);
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(firstMark?.PrintTreeNode() ?? "firstMark null");
        throw new Exception(string.Format("[{0}] Unable to roll forward, mark not found.", id));
      }
      if (mark.Previous == currentMark)
      {
        mark.RollForward(owner);
        currentMark = mark;
      }
      else
      {
        // The path is collected from the target up to the current mark, then replayed in reverse.
        // For example, with current A and target A to B to C, the list is [C, B] and B is replayed
        // before C.
        RollbackMarkList rollList = new RollbackMarkList();
        rollList.Add(mark);
        mark = mark.Previous;
        while (mark != currentMark)
        {
          rollList.Add(mark);
          mark = mark.Previous;
        }
        for (int i = rollList.Count - 1; i >= 0; --i)
        {
          rollList[i].RollForward(owner);
        }
        currentMark = rollList[0];
      }
    }
    #endregion

    #region Delete mark
    /// <summary>
    /// Delete a rollback mark by its id.
    /// </summary>
    public void DeleteMark(int inMarkId)
    {
      ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] DeleteMark(Id={1})", id, inMarkId), owner);

      RollbackMark mark = FindMark(inMarkId);

      // test if we are in an unmergable branching (multiple next)
      if (mark.Nexts != null && mark.Nexts.Count > 1)
      {
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Unable to delete a mark with several next marks ({1} | {2})", id, mark.ToString(), mark.Nexts.ToString()), owner);
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(firstMark?.PrintTreeNode() ?? "firstMark null");

        throw new Exception(string.Format("[{0}] Unable to delete a mark with several next marks: ", id) + mark.Nexts.ToString());
      }

      // update rollback data
      if (mark == firstMark)
      {
        if (mark == currentMark)
        {
          // unable to delete if we are exactly on the mark
          ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Unable to delete first mark because it is current: {1}", id, mark.ToString()), owner);
          ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(firstMark?.PrintTreeNode() ?? "firstMark null");

          throw new Exception(string.Format("[{0}] Unable to delete first mark because it is current: ", id) + mark.ToString());
        }
        // this one is going to be deleted and another is going to be current

        mark.Dispose();
        // The old first mark is dropped and its only child becomes the root. Its deltas are
        // cleared because no state before the root can be restored.
        firstMark = mark.Nexts[0];
        firstMark.Previous = null;
        firstMark.Deltas = null;
      }
      else if (mark == currentMark)
      {
        // current mark is going to be terminal
        if (mark.Nexts != null && !mark.Nexts.IsEmpty)
        {
          ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Unable to delete current mark because it is not terminal ({1} | {2})", id, mark.ToString(), mark.Nexts.ToString()), owner);
          ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(firstMark?.PrintTreeNode() ?? "firstMark null");

          throw new Exception(string.Format("[{0}] Unable to delete current mark because it is not terminal: ", id) + mark.ToString());
        }
        // this one is going to be deleted and its previous is going to become current

        if (deltas != null)
          mark.Deltas.AddRange(deltas);
        deltas = mark.Deltas;
        mark.Deltas = null;

        mark.Previous.Nexts.RemoveAt(mark.Previous.Nexts.IndexById(mark.Id));
        currentMark = mark.Previous;
      }
      else if (mark.Nexts != null && mark.Nexts.Count == 1)
      {
        // this one is going to be deleted

        //  Merge deltas from next to deleted mark, and change next mark
        if (mark.Deltas != null && !mark.Deltas.IsEmpty)
        {
          if (mark.Nexts[0].Deltas != null)
            mark.Deltas.AddRange(mark.Nexts[0].Deltas);
          mark.Nexts[0].Deltas = mark.Deltas;
          mark.Deltas = null;
        }

        // link directly deleted mark previous and next
        mark.Nexts[0].Previous = mark.Previous;

        // if mark is sibling (several nexts) better replace in previous tree
        mark.Previous.Nexts[mark.Previous.Nexts.IndexById(mark.Id)] = mark.Nexts[0];
      }
      else
      {
        // this one is going to be deleted

        mark.Dispose();

        // unlink deleted mark
        mark.Previous.Nexts.RemoveAt(mark.Previous.Nexts.IndexById(mark.Id));
      }
    }

    #endregion

    #region Accept mark
    /// <summary>
    /// Accept the changes done to a rollback mark.
    /// </summary>
    public void AcceptMark(int inMarkId)
    {
      ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] AcceptMark(Id={1})", id, inMarkId), owner);

      RollbackMark mark = SearchMark(inMarkId);
      if (mark == null) return;

      RollbackMark prev = mark.Previous;
      if (prev == null) return;

      RollbackMarkList nexts = prev.Nexts;

      // delete alternate marks
      while (nexts[0] != mark)
      {
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] DeleteMarkAlternateBranch({1})", id, nexts[0]), owner);
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(nexts[0].PrintTreeNode());

        nexts[0].DisposeDeep();
        nexts.RemoveAt(0);
      }

      // delete constructive / intermediate marks
      if (nexts.Count == 1)
      {
        // A temporary parent is removed once the accepted mark is its only child; its deltas move
        // into that child.
        if (prev.IsTemporary)
          DeleteMark(prev.Id);

        if (mark.IsCreation)
        {
          prev = mark.Previous;
          // For a creation mark, every ancestor with a single child is folded away. The loop reads
          // mark.Previous again each time because each deletion relinks it.
          while (prev != null && prev.Nexts.Count == 1)
          {
            DeleteMark(prev.Id);
            prev = mark.Previous;
          }
          // With its ancestors folded away, the creation mark becomes the starting state, so its
          // deltas are dropped.
          mark.Deltas = null;
        }
      }

    }
    #endregion

    #region Write
    /// <summary>
    /// Test if rollback is correctly setup in order to persist.
    /// </summary>
    public bool CanWrite(out string outWhyNot)
    {
      // An inactive manager has nothing to check and is always writable.
      if (!IsActive)
      {
        outWhyNot = null;
        return true;
      }

      // check consistency, all changes need to be recorded in a mark
      if (IsMarkNeeded)
      {
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Unable to save rollback, missing end mark ({1})", id, currentMark.ToString()), owner);
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(firstMark?.PrintTreeNode() ?? "firstMark null");
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(PrintDeltas());
        outWhyNot = string.Format("[{0}] Unable to save rollback, missing end mark ({1}).", id, owner.ToString());
        return false;
      }

      if (currentMark.IsTemporary)
      {
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Unable to save rollback, current mark is temporary ({1})", id, currentMark.ToString()), owner);
        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(firstMark?.PrintTreeNode() ?? "firstMark null");
        outWhyNot = string.Format("[{0}] Unable to save rollback, current mark is temporary ({1}).", id, owner.ToString());
        return false;
      }

      // Only the path from current back to the creation mark is checked, because only that path is
      // written.
      RollbackMark mark = currentMark;
      while (mark != null)
      {
        if (mark.IsTemporary)
        {
          ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Unable to save rollback, temporary mark encountered ({1})", id, mark.ToString()), owner);
          ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(firstMark?.PrintTreeNode() ?? "firstMark null");
          outWhyNot = string.Format("[{0}] Unable to save rollback, temporary mark encountered ({1}).", id, owner.ToString());
          return false;
        }

        if (mark.IsCreation)
        {
          break;
        }
        mark = mark.Previous;
      }

      outWhyNot = null;
      return true;
    }

    private string PrintDeltas()
    {
      StringBuilder inDeltas = new StringBuilder();
      if (deltas != null)
      {
        // Only the first 10 deltas are listed, so trace output stays short for long pending lists.
        int maxLoop = 10;
        int cnt = deltas.Count;
        inDeltas.Append(string.Format("DeltaCount {0}", cnt));
        for (int i = 0; i < cnt && i < maxLoop; ++i)
        {
          var del = deltas[i];
          inDeltas.AppendLine();
          inDeltas.Append(string.Format("{0} - {1}", i, del?.GetType().FullName ?? "null"));
        }
        if (cnt > maxLoop)
        {
          inDeltas.AppendLine();
          inDeltas.Append("...");
        }
      }
      return inDeltas.ToString();
    }

    /// <summary>
    /// Find the undo memory consumption.
    /// </summary>
    public long FindUndoMemoryUsage()
    {
      // This is a fixed size that does not depend on the size of the history.
      long rollbackStamp = 3 * sizeof(int);

      rollbackStamp += sizeof(long);

      rollbackStamp += sizeof(int);

      rollbackStamp += sizeof(long);

      rollbackStamp += sizeof(long);

      rollbackStamp += sizeof(long);

      return rollbackStamp;
    }

    /// <summary>
    /// Write rollback.
    /// </summary>
    public void Write(IWriter inWriter)
    {
      string error;
      if (!CanWrite(out error))
      {
        throw new Exception(error);
      }

      inWriter.Write(lastUsedMarkId);

      RollbackMarkList workingMarks = new RollbackMarkList();
      if (!IsActive)
      {
        workingMarks.Write(inWriter);
      }
      else
      {
        RollbackMark mark = currentMark;
        while (mark != null)
        {
          if (mark.IsTemporary)
          {
            ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("[{0}] Unable to save rollback, temporary mark encountered ({1})", id, mark.ToString()), owner);
            ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(firstMark?.PrintTreeNode() ?? "firstMark null");
            throw new Exception(string.Format("[{0}] Unable to save rollback, temporary mark encountered ({1}).", id, owner.ToString()));
          }

          workingMarks.Add(mark);
          if (mark.IsCreation)
            break;
          mark = mark.Previous;
        }

        if (workingMarks.IsEmpty)
        {
          throw new Exception(string.Format("[{0}] Unable to save rollback, no mark ({1}).", id, owner.ToString()));
        }

        // After reversing, the list runs oldest first, which matches what the reading constructor
        // expects.
        workingMarks.Reverse();
        // write without the deltas of the first written mark
        var savedDeltas = workingMarks[0].Deltas;
        workingMarks[0].Deltas = null;
        try
        {
          workingMarks.Write(inWriter);
        }
        finally
        {
          workingMarks[0].Deltas = savedDeltas;
        }
      }
    }
    #endregion
  }
}
