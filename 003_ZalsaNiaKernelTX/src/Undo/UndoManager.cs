using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.TX.Documents;
using GC = System.GC;

namespace ZalsaNia.Kernel.TX.Undo
{
    /// <summary>
    /// List of UndoSequence.
    /// </summary>
    public sealed class UndoSequenceList : List<UndoSequence>
    {
        public UndoSequenceList()
        {
        }
    }

    /// <summary>
    /// List of UndoManager.
    /// </summary>
    public sealed class UndoManagerList : List<UndoManager>
    {
        public UndoManagerList()
        {
        }
    }

    /// <summary>
    /// Undo sequence.
    /// </summary>
    public sealed class UndoOptionalSequence : IDisposable
    {
        private bool isNewSequenceStarted = false;
        private bool isTerminated = false;
        private bool acceptsUndoSequence = false;

        public UndoOptionalSequence(string inSequenceName, bool inIsGhost)
        {
            // A new sequence is started only at top level; a nested instance leaves acceptance or
            // rollback to the outer owner.
            if (UndoSequence.Current == null)
            {
                UndoSequence.Start(inSequenceName, inIsGhost);
                isNewSequenceStarted = true;
            }
            else
            {
                isNewSequenceStarted = false;
            }
        }

        public void Terminate(bool inAcceptsUndoSequence)
        {
            acceptsUndoSequence = inAcceptsUndoSequence;
            isTerminated = true;
        }

        public void Dispose()
        {
            if (isNewSequenceStarted)
            {
                if (isTerminated)
                {
                    if (acceptsUndoSequence)
                    {
                        UndoSequence.AcceptCurrent();
                    }
                    else
                    {
                        UndoSequence.End();
                    }
                }
                else
                {
                    // Disposal without Terminate undoes the current sequence, which acts as a
                    // rollback on exceptions.
                    UndoSequence.UndoCurrent();
                }
            }
        }
    }

    public class CallbackAction : UndoAction
    {
        public delegate void UndoCallback();
        public delegate void RedoCallback();

        private UndoCallback undoCallback = null;
        private RedoCallback redoCallback = null;

        // constructs a new instance of Action class
        public CallbackAction(UndoCallback inUndoCallback)
        {
            // With this constructor redo does nothing, because Redo is overridden and does not
            // fall back to Undo.
            undoCallback += inUndoCallback;
        }

        // constructs a new instance of Action class
        public CallbackAction(UndoCallback inUndoCallback, RedoCallback inRedoCallback)
        {
            undoCallback += inUndoCallback;
            redoCallback += inRedoCallback;
        }

        /// <summary>
        /// Undo the action.
        /// </summary>
        /// <param name="inParent"></param>
        public override void Undo(object inParent)
        {
            if (undoCallback != null)
            {
                undoCallback();
            }
        }

        /// <summary>
        /// Redo the action.
        /// </summary>
        /// <param name="inParent"></param>
        public override void Redo(object inParent)
        {
            if (redoCallback != null)
            {
                redoCallback();
            }
        }
    }

    /// <summary>
    /// Set a field value.
    /// </summary>
    public class SetFieldAction : UndoAction
    {
        public delegate void SetFieldDelegate(object inFieldValue);

        private object oldValue;
        private object newValue;
        private SetFieldDelegate setFieldDelegate;

        public SetFieldAction(object inOldValue, object inNewValue, SetFieldDelegate inFieldDelegate)
        {
            oldValue = inOldValue;
            newValue = inNewValue;
            setFieldDelegate = inFieldDelegate;
        }

        public override void Undo(object inParent)
        {
            setFieldDelegate(oldValue);
        }

        public override void Redo(object inParent)
        {
            setFieldDelegate(newValue);
        }

        public override long FindMemoryUsage()
        {
            // This is a fixed per-action estimate of 12 from the base, plus 48, before the size of
            // the old value; only the old value is measured, not the new one.
            long mem = base.FindMemoryUsage() + 16 + 32;
            if (oldValue is IUndoable)
                mem += ((IUndoable)oldValue).FindUndoMemoryUsage();
            else if (oldValue is IMemoryUsage)
                mem += ((IMemoryUsage)oldValue).FindMemoryUsage();
            return mem;
        }
    }

    /// <summary>
    /// Undoable action.
    /// </summary>
    public abstract class UndoAction : IMemoryUsage
    {
        public UndoAction()
        {
        }

        /// <summary>
        /// Gets value indicating whether this undo action can be removed from pdm undo sequence.
        /// </summary>
        public virtual bool IsOptionalInPdmUndo
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Tells if this undo action can be undone.
        /// </summary>
        /// <param name="inParent"></param>
        /// <returns></returns>
        public virtual bool CanUndo(object inParent)
        {
            return true;
        }

        /// <summary>
        /// Undoes this action.
        /// </summary>
        /// <param name="inParent"></param>
        public virtual void Undo(object inParent)
        {
        }

        /// <summary>
        /// Tells if this undo action can be redone.
        /// </summary>
        /// <param name="inParent"></param>
        /// <returns></returns>
        public virtual bool CanRedo(object inParent)
        {
            return true;
        }

        /// <summary>
        /// Redoes this action.
        /// </summary>
        /// <param name="inParent"></param>
        public virtual void Redo(object inParent)
        {
            // By default redo repeats Undo, which suits toggle-style actions; any other action
            // must override Redo.
            Undo(inParent);
        }

        /// <summary>
        /// Accepts this action.
        /// </summary>
        /// <param name="inParent"></param>
        public virtual void Accept(object inParent)
        {
        }

        /// <summary>
        /// Accepts the undo of this action.
        /// </summary>
        /// <param name="inParent"></param>
        public virtual void AcceptUndo(object inParent)
        {
        }

        /// <summary>
        /// Finds the total memory estimation.
        /// </summary>
        /// <returns></returns>
        public virtual long FindMemoryUsage()
        {
            // This baseline of 8 + 4 = 12 bytes is added per action.
            return sizeof(long) + sizeof(int);
        }
    }

    /// <summary>
    /// List of undo actions.
    /// </summary>
    public sealed class UndoActionList : List<UndoAction>
    {
        public UndoActionList()
        {
        }

        /// <summary>
        /// Indicates whether the stored actions can be undone.
        /// </summary>
        /// <param name="inParent"></param>
        /// <returns></returns>
        public bool CanUndo(object inParent)
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                if (!this[i].CanUndo(inParent))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Undoes actions.
        /// </summary>
        /// <param name="inParent"></param>
        public void Undo(object inParent)
        {
            // Actions are undone last to first so that each one sees the state left by its
            // successors already reverted.
            for (int i = Count - 1; i >= 0; i--)
            {
                this[i].Undo(inParent);
            }
        }

        /// <summary>
        /// Indicates whether the stored actions can be redone.
        /// </summary>
        /// <param name="inParent"></param>
        /// <returns></returns>
        public bool CanRedo(object inParent)
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                if (!this[i].CanRedo(inParent))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Redoes actions.
        /// </summary>
        /// <param name="inParent"></param>
        public void Redo(object inParent)
        {
            // Redo replays the actions in recording order, the opposite of Undo.
            for (int i = 0; i < Count; i++)
            {
                this[i].Redo(inParent);
            }
        }

        /// <summary>
        /// Accepts actions.
        /// </summary>
        /// <param name="inParent"></param>
        public void Accept(object inParent)
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].Accept(inParent);
            }
        }

        /// <summary>
        /// Accepts the undo of actions.
        /// </summary>
        /// <param name="inParent"></param>
        public void AcceptUndo(object inParent)
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                this[i].AcceptUndo(inParent);
            }
        }

        /// <summary>
        /// Undoes and removes actions.
        /// </summary>
        /// <param name="inParent"></param>
        /// <param name="inIx"></param>
        public void UndoAndRemove(object inParent, int inIx)
        {
            // Undoes and drops every action from the end down to inIx inclusive; an inIx at or
            // beyond Count removes nothing.
            for (int i = Count - 1; i >= inIx; i--)
            {
                this[i].Undo(inParent);
                this[i].AcceptUndo(inParent);
                RemoveLast();
            }
        }
    }

    /// <summary>
    /// Manager of undoable operations.
    /// </summary>
    public sealed class UndoManager : IDisposable
    {
        // associated owner
        private IUndoManagerOwner owner = null;

        // disposal flag
        private bool isDisposed = false;

        // open at action
        private readonly bool opensAuto;

        // include redoable actions
        private readonly bool allowsRedo;

        // maximum group count
        private int maximumNonGhostGroupCount;

        // maximum memory usage
        private long maximumMemoryUsage;

        // list of groups
        private UndoGroupList groups;

        // current group
        private int currentGroupIndex;

        // current group is open
        private bool isOpen;

        // currently undoing
        private bool isUndoing;

        // currently redoing
        private bool isRedoing;

        /// <summary>
        /// Raised when action is started.
        /// </summary>
        public event EventHandler Undoing;

        /// <summary>
        /// Raised when action is ended.
        /// </summary>
        public event EventHandler Undone;

        /// <summary>
        /// Raised when action is started.
        /// </summary>
        public event EventHandler Redoing;

        /// <summary>
        /// Raised when action is ended.
        /// </summary>
        public event EventHandler Redone;

        private bool isActive = true;

        // constructs a new instance of UndoManager class
        public UndoManager(IUndoManagerOwner inOwner, bool inOpensAuto, bool inAllowsRedo)
        {
            owner = inOwner;
            isDisposed = false;
            opensAuto = inOpensAuto;
            allowsRedo = inAllowsRedo;
            maximumNonGhostGroupCount = Session.MaximumNonGhostGroupCountForNewUndoManagers;
            // Megabytes are converted with decimal millions, so the default 1000 gives
            // 1,000,000,000 bytes.
            maximumMemoryUsage = Session.MaximumMemoryMegabytesForNewUndoManagers * 1000000L;
            groups = new UndoGroupList();
            // The value -1 means there is no current group; groups after currentGroupIndex are
            // undone and can be redone.
            currentGroupIndex = -1;
            isOpen = false;
            isUndoing = false;
            isRedoing = false;
        }

        /// <summary>
        /// Associated owner.
        /// </summary>
        public IUndoManagerOwner Owner
        {
            get
            {
                return owner;
            }
        }

        /// <summary>
        /// Gets value indicating whether this instance has been disposed.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return isDisposed;
            }
        }

        /// <summary>
        /// Gets value indicating whether new undo groups are open when an action is added and this undo manager is not open.
        /// </summary>
        public bool OpensAuto
        {
            get
            {
                return opensAuto;
            }
        }

        /// <summary>
        /// Gets value indicating whether to include redoable actions.
        /// </summary>
        public bool AllowsRedo
        {
            get
            {
                return allowsRedo;
            }
        }

        /// <summary>
        /// Maximum count of non-ghost groups that this instance is sustaining.
        /// </summary>
        public int MaximumNonGhostGroupCount
        {
            get
            {
                return maximumNonGhostGroupCount;
            }
            set
            {
                maximumNonGhostGroupCount = value;
            }
        }

        /// <summary>
        /// Maximum memory usage that this instance is sustaining.
        /// </summary>
        public long MaximumMemoryUsage
        {
            get
            {
                return maximumMemoryUsage;
            }
            set
            {
                maximumMemoryUsage = value;
            }
        }

        /// <summary>
        /// Count of groups belonging to this instance.
        /// </summary>
        public int GroupCount
        {
            get
            {
                return groups.Count;
            }
        }

        /// <summary>
        /// Count of ghost groups belonging to this instance.
        /// </summary>
        public int GhostGroupCount
        {
            get
            {
                int c = 0;
                foreach (UndoGroup g in groups)
                {
                    if (g.IsGhost)
                        ++c;
                }
                return c;
            }
        }

        /// <summary>
        /// Count of non-ghost groups belonging to this instance.
        /// </summary>
        public int NonGhostGroupCount
        {
            get
            {
                int c = 0;
                foreach (UndoGroup g in groups)
                {
                    if (!g.IsGhost)
                        ++c;
                }
                return c;
            }
        }

        /// <summary>
        /// Gets the groups belonging to this instance.
        /// </summary>
        public System.Collections.Generic.IEnumerable<UndoGroup> Groups
        {
            get
            {
                return groups;
            }
        }

        /// <summary>
        /// Gets the groups belonging to this instance in reversed order.
        /// </summary>
        public System.Collections.Generic.IEnumerable<UndoGroup> ReversedGroups
        {
            get
            {
                return groups.ReversedItems;
            }
        }

        /// <summary>
        /// Index of the current group.
        /// </summary>
        public int CurrentGroupIndex
        {
            get
            {
                return currentGroupIndex;
            }
        }

        /// <summary>
        /// Gets the current group belonging to this instance.
        /// </summary>
        public UndoGroup CurrentGroup
        {
            get
            {
                if (currentGroupIndex == -1)
                    return null;
                return (UndoGroup)groups[currentGroupIndex];
            }
        }

        /// <summary>
        /// Gets the next group belonging to this instance.
        /// </summary>
        public UndoGroup NextGroup
        {
            get
            {
                if (currentGroupIndex + 1 >= groups.Count)
                    return null;
                return (UndoGroup)groups[currentGroupIndex + 1];
            }
        }

        /// <summary>
        /// Gets the first group belonging to this instance.
        /// </summary>
        public UndoGroup FirstGroup
        {
            get
            {
                if (groups.IsEmpty)
                    return null;
                return groups.GetFirst();
            }
        }

        /// <summary>
        /// Gets the last group belonging to this instance.
        /// </summary>
        public UndoGroup LastGroup
        {
            get
            {
                if (groups.IsEmpty)
                    return null;
                return groups.GetLast();
            }
        }

        /// <summary>
        /// Gets / sets value indicating whether this instance is open.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return isOpen;
            }
            internal set
            {
                isOpen = value;
            }
        }

        /// <summary>
        /// Indicates whether this instance is being undone.
        /// </summary>
        public bool IsUndoing
        {
            get
            {
                return isUndoing;
            }
        }

        /// <summary>
        /// Indicates whether this instance is being redone.
        /// </summary>
        public bool IsRedoing
        {
            get
            {
                return isRedoing;
            }
        }

        /// <summary>
        /// Tells if the first group is acceptable.
        /// </summary>
        public bool CanAcceptFirst
        {
            get
            {
                if (isOpen)
                    return false;
                if (currentGroupIndex < 0)
                    return false;
                // Acceptance is allowed only if, for every group in the first group's sequence,
                // all earlier groups of that group's manager are acceptable and no involved
                // manager is open.
                UndoGroup g = groups[0];
                foreach (UndoGroup g2 in g.Sequence.Groups)
                {
                    if (g2.Manager.IsOpen)
                        return false;
                    foreach (UndoGroup g3 in g2.Manager.groups)
                    {
                        if (!g3.IsAcceptable)
                            return false;
                        if (g3 == g2)
                            break;
                    }
                }
                return true;
            }
        }

        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                isActive = value;
            }
        }

        /// <summary>
        /// Gets the index of given group.
        /// </summary>
        /// <param name="inGroup"></param>
        /// <returns></returns>
        public int IndexOfGroup(UndoGroup inGroup)
        {
            return groups.IndexOf(inGroup);
        }

        /// <summary>
        /// Gets group at specified index.
        /// </summary>
        /// <param name="inIx"></param>
        /// <returns></returns>
        public UndoGroup GetGroup(int inIx)
        {
            return groups[inIx];
        }

        /// <summary>
        /// Opens this instance.
        /// </summary>
        /// <param name="inSequence"></param>
        public void Open(UndoSequence inSequence)
        {
            if (inSequence == null)
                throw new ArgumentNullException("inSequence");
            if (isOpen)
            {
                Trace.WriteTimeAndLine(new System.Diagnostics.StackTrace().ToString());
                throw new Exception(string.Format("Undo manager is not closed. CurrentGroup: \"{0}\" inSequence: \"{1}\"",
                    CurrentGroup != null ? CurrentGroup.ToString() : "null", inSequence.Name));
            }
            // A sequence may hold at most one group per manager, which is what lets Undo and Redo
            // walk a sequence's groups across managers.
            foreach (UndoGroup g in inSequence.Groups)
            {
                if (g.Manager == this)
                    throw new Exception(string.Format("Sequence has already a group of this manager: \"{0}\"", g.ToString()));
            }
            // Opening discards the redo tail first, so a new group always goes directly after the
            // current one.
            AcceptUndo(currentGroupIndex + 1);
            UndoGroup group = new UndoGroup(this, inSequence);
            inSequence.AddGroup(group);
            groups.Add(group);
            currentGroupIndex++;
            isOpen = true;
        }

        /// <summary>
        /// Reopens this instance.
        /// </summary>
        /// <param name="inSequence"></param>
        internal void Reopen(UndoSequence inSequence)
        {
            if (isOpen)
                throw new Exception("Undo manager is not closed.");
            if (inSequence == null)
                throw new Exception("No undo sequence.");
            // Reopen continues the current group only if it belongs to the given sequence.
            if (groups[currentGroupIndex].Sequence != inSequence)
                throw new Exception("Wrong undo sequence.");
            AcceptUndo(currentGroupIndex + 1);
            isOpen = true;
        }

        /// <summary>
        /// Opens new document action group.
        /// </summary>
        /// <param name="inSequenceName"></param>
        public void Open(string inSequenceName)
        {
            Open(new UndoSequence(inSequenceName, false));
        }

        public void Open(string inSequenceName, bool inIsGhost)
        {
            Open(new UndoSequence(inSequenceName, inIsGhost));
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            isOpen = false;
        }

        /// <summary>
        /// Adds an action at the current point.
        /// </summary>
        /// <param name="inAction"></param>
        public void AddAction(UndoAction inAction)
        {
            // An inactive manager silently drops actions, which is how the deactivation scopes
            // suppress recording.
            if (isActive == false) return;
            if (isOpen)
            {
                if (opensAuto)
                {
                    UndoSequence topmostSequence = UndoSequence.GetTopmostSequence();
                    UndoGroup topGroup = CurrentGroup;
                    // When a pdm sequence is topmost but this manager is still recording into
                    // another sequence, that other sequence is flagged for later acceptance.
                    if (topmostSequence != null && topmostSequence is ZalsaNia.Kernel.TX.Pdm.PdmUndoSequence && topGroup.Sequence != null && topGroup.Sequence != topmostSequence)
                        topGroup.Sequence.NeedsAccepting = true;
                }
            }
            else if (opensAuto)
            {
                UndoSequence topmostSequence = UndoSequence.GetTopmostSequence();
                // Auto-open joins the topmost active sequence, which may be null, in which case
                // Open throws.
                Open(topmostSequence);
            }
            else
            {
                throw new Exception("Undo manager is not open: " + this);
            }
            groups[currentGroupIndex].AddAction(inAction);
        }

        /// <summary>
        /// Tells if undo is feasible.
        /// </summary>
        /// <param name="inIgnoresGhosts"></param>
        /// <returns></returns>
        public bool CanUndo(bool inIgnoresGhosts)
        {
            if (isOpen)
                return false;
            if (inIgnoresGhosts)
            {
                // Ghost groups are skipped while walking back to the first non-ghost group; every
                // sequence passed must be undoable across all its managers.
                for (int i = currentGroupIndex; i >= 0; i--)
                {
                    foreach (UndoGroup g in groups[i].Sequence.Groups)
                    {
                        if (!g.CanUndo())
                            return false;
                    }
                    if (!groups[i].IsGhost)
                        return true;
                }
                return false;
            }
            else
            {
                if (currentGroupIndex < 0)
                    return false;
                foreach (UndoGroup g in groups[currentGroupIndex].Sequence.Groups)
                {
                    if (!g.CanUndo())
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Undoes this instance.
        /// </summary>
        /// <param name="inUndoesGhosts"></param>
        public void Undo(bool inUndoesGhosts)
        {
            if (CurrentGroup == null)
                throw new Exception("CurrentGroup is null");
            if (isDisposed)
                return;

            if (inUndoesGhosts)
            {
                // Leading ghost groups are undone first, and the method returns if the manager
                // runs out of groups.
                while (CurrentGroup.IsGhost)
                {
                    Undo(false);
                    if (CurrentGroup == null)
                        return;
                }
            }

            if (isOpen)
            {
                throw new Exception("Undo manager is not closed: " + (owner is IDocument ? ((IDocument)owner).PdmDocumentId : (owner != null ? owner.ToString() : "null")));
            }

            isUndoing = true;
            if (Undoing != null)
            {
                Undoing(this, null);
            }

            UndoSequence undoneSequence = CurrentGroup.Sequence;
            CurrentGroup.Undo();
            currentGroupIndex--;

            isUndoing = false;
            // Undoing one group cascades to every other manager in the same sequence, so a
            // sequence is always undone as a whole; the recursion stops once each group is marked
            // undone.
            foreach (UndoGroup g in undoneSequence.Groups)
            {
                while (!g.Manager.IsDisposed && !g.IsUndone)
                {
                    g.Manager.Undo(false);
                }
            }

            if (owner != null)
                owner.OnUndone();
            if (Undone != null)
            {
                Undone(this, null);
            }

            // Without redo support the undone group is discarded at once.
            if (!allowsRedo)
                AcceptUndo();
        }

        public bool CanRedo(bool inIgnoresGhosts)
        {
            if (isOpen)
                return false;

            if (inIgnoresGhosts)
            {
                for (int i = currentGroupIndex + 1; i < groups.Count; i++)
                {
                    foreach (UndoGroup g in groups[i].Sequence.Groups)
                    {
                        if (!g.CanRedo())
                            return false;
                    }
                    if (!groups[i].IsGhost)
                        return true;
                }
                return false;
            }
            else
            {
                if (currentGroupIndex == groups.Count - 1)
                    return false;
                foreach (UndoGroup g in groups[currentGroupIndex + 1].Sequence.Groups)
                {
                    if (!g.CanRedo())
                        return false;
                }
                return true;
            }
        }

        public void Redo(bool inRedoesGhosts)
        {
            if (isDisposed)
                return;

            if (inRedoesGhosts)
            {
                // NextGroup is read without a null check here, so callers must ensure a next group
                // exists.
                while (NextGroup.IsGhost)
                {
                    Redo(false);
                }
            }

            if (isOpen)
            {
                throw new Exception("Undo manager is not closed.");
            }

            isRedoing = true;
            if (Redoing != null)
            {
                Redoing(this, null);
            }

            UndoSequence redoneSequence = NextGroup.Sequence;
            NextGroup.Redo();
            currentGroupIndex++;

            isRedoing = false;
            // This is the mirror of the Undo cascade: every manager's group in the redone sequence
            // is redone.
            foreach (UndoGroup g in redoneSequence.Groups)
            {
                while (!g.Manager.IsDisposed && g.IsUndone)
                {
                    g.Manager.Redo(false);
                }
            }

            if (owner != null)
                owner.OnRedone();
            if (Redone != null)
            {
                Redone(this, null);
            }

            // Trailing ghost groups are also redone, so the position lands on the next non-ghost
            // group.
            if (inRedoesGhosts)
            {
                while (CanRedo(false) && NextGroup.IsGhost)
                {
                    Redo(false);
                }
            }
        }

        /// <summary>
        /// Accepts all the contents of this instance.
        /// </summary>
        public void AcceptAll()
        {
            if (isDisposed)
                return;
            Accept(currentGroupIndex);
        }

        public long FindMemoryUsage()
        {
            long mem = 0;
            // Only groups up to the current one count; redoable groups are excluded from the
            // limit.
            for (int i = 0; i <= currentGroupIndex; i++)
            {
                mem += groups[i].MemoryUsage;
            }
            return mem;
        }

        /// <summary>
        /// Accepts the excess according to maximum group count and maximum memory usage.
        /// </summary>
        public void AcceptExcess()
        {
            // The count limit is applied first; it stops entirely if the oldest group cannot be
            // accepted, which also skips the memory check.
            while (NonGhostGroupCount > maximumNonGhostGroupCount)
            {
                if (!CanAcceptFirst)
                    return;
                AcceptFirst();
            }
            long mem = FindMemoryUsage();
            while (mem > maximumMemoryUsage)
            {
                if (!CanAcceptFirst)
                    break;
                // The running total is reduced by the accepted group's size instead of being
                // recomputed.
                mem -= FirstGroup.MemoryUsage;
                AcceptFirst();
            }
        }

        /// <summary>
        /// Accepts the group sequence up to given group.
        /// </summary>
        /// <param name="inGroup"></param>
        public void Accept(UndoGroup inGroup)
        {
            Accept(IndexOfGroup(inGroup));
        }

        /// <summary>
        /// Accepts groups with index up to given index.
        /// </summary>
        /// <param name="inGroupIndex"></param>
        public void Accept(int inGroupIndex)
        {
            // Acceptance always removes group 0, so the loop counts inGroupIndex + 1 removals
            // rather than indexing into the list.
            for (int i = 0; i <= inGroupIndex; ++i)
            {
                if (!CanAcceptFirst)
                    break;
                AcceptFirst();
            }
        }

        /// <summary>
        /// Accepts the group sequence belonging to this instance.
        /// </summary>
        public void AcceptFirst()
        {
            if (isDisposed)
                return;
            if (isOpen)
                throw new Exception("Undo manager is not closed.");
            if (currentGroupIndex < 0)
                throw new Exception("Unable to accept groups after current undo group.");
            UndoGroup acceptableFirst = groups[0];
            acceptableFirst.Accept();
            groups.RemoveAt(0);
            currentGroupIndex--;
            if (acceptableFirst.Sequence.GroupCount < 2)
                return;
            // Each other manager's group is placed alone in a temporary sequence so that its
            // Accept does not recurse back into this manager, after which the original sequence is
            // restored.
            UndoSequence newds = new UndoSequence(acceptableFirst.Sequence.Name, acceptableFirst.Sequence.IsGhost);
            foreach (UndoGroup g in acceptableFirst.Sequence.Groups)
            {
                if (!g.Manager.IsDisposed) // for instance, unfolding document is closed
                {
                    if (!g.IsAccepted)
                    {
                        newds.AddGroup(g);
                        g.Sequence = newds;
                        g.Manager.Accept(g.Index);
                        newds.RemoveGroupAt(0);
                        g.Sequence = acceptableFirst.Sequence;
                    }
                }
            }
        }

        /// <summary>
        /// Accepts undo as of given index.
        /// </summary>
        /// <param name="inGroupIndex"></param>
        public void AcceptUndo(int inGroupIndex)
        {
            for (int i = groups.Count - 1; i >= inGroupIndex; --i)
            {
                AcceptUndo();
            }
        }

        /// <summary>
        /// Accepts the undoing of this instance.
        /// </summary>
        public void AcceptUndo()
        {
            if (isDisposed)
                return;
            if (isOpen)
            {
                throw new Exception(string.Format("Undo manager is not closed: Owner={0} Count={1}", this.Owner.GetType().Name, groups.Count));
            }
            // Nothing is discarded unless groups exist beyond the current one.
            if (groups.Count - 1 <= currentGroupIndex)
                return;
            UndoGroup lastGroup = groups[groups.Count - 1];
            lastGroup.AcceptUndo();
            groups.RemoveAt(groups.Count - 1);

            // Discarding a redoable group also discards the matching groups of the same sequence
            // in other managers.
            foreach (UndoGroup g in lastGroup.Sequence.Groups)
            {
                if (!g.Manager.IsDisposed) // for instance, unfolding document is closed
                {
                    if (!g.IsAccepted)
                    {
                        g.Manager.AcceptUndo(g.Index);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes group at specified index, merges with predecessor.
        /// </summary>
        /// <param name="inGroupIndex"></param>
        internal void DeleteGroup(int inGroupIndex)
        {
            if (isOpen)
                throw new Exception("Undo manager is not closed.");
            if (inGroupIndex > currentGroupIndex)
                throw new Exception("Unable to delete group after current undo group.");
            if (inGroupIndex == 0)
                throw new Exception("Unable to delete first undo group.");
            UndoGroup deletingGroup = groups[inGroupIndex];
            UndoGroup predecessor = groups[inGroupIndex - 1];
            // The actions are merged into the predecessor in order, so undoing the predecessor
            // reverts both groups; the first group has no predecessor and is refused.
            predecessor.ActionsRaw.AddRange(deletingGroup.ActionsRaw);
            deletingGroup.ActionsRaw.Clear();
            groups.RemoveAt(inGroupIndex);
            currentGroupIndex--;
        }

        public override string ToString()
        {
            if (owner != null)
                return "UndoManager (" + owner.ToString() + ")";
            return base.ToString();
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public void Dispose()
        {
            // After disposal, Undo, Redo and the accept methods return early, and cascades from
            // other managers skip this manager.
            isDisposed = true;
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Group of undoable actions.
    /// </summary>
    public sealed class UndoGroup
    {
        private readonly UndoManager manager;
        private UndoSequence sequence;
        private UndoActionList actions;
        private long memoryUsage;
        private int isAcceptableCount;
        private bool isUndone;
        private bool isAccepted;

        // constructs a new instance of UndoGroup class
        internal UndoGroup(UndoManager inManager, UndoSequence inSequence)
        {
            manager = inManager;
            if (manager == null)
                throw new ArgumentNullException("inManager");
            sequence = inSequence;
            if (sequence == null)
                throw new ArgumentNullException("inSequence");
            actions = new UndoActionList();
            memoryUsage = 0;
            isAcceptableCount = 0;
            isUndone = false;
            isAccepted = false;
        }

        /// <summary>
        /// Gets the associated undo manager.
        /// </summary>
        public UndoManager Manager
        {
            get
            {
                return manager;
            }
        }

        /// <summary>
        /// Gets the index of this instance.
        /// </summary>
        public int Index
        {
            get
            {
                // This is a linear search and returns -1 once the group has been removed from its
                // manager.
                return manager.IndexOfGroup(this);
            }
        }

        /// <summary>
        /// Gets or sets the undo sequence associated with this instance.
        /// </summary>
        public UndoSequence Sequence
        {
            get
            {
                return sequence;
            }
            internal set
            {
                sequence = value;
            }
        }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            get
            {
                return sequence.Name;
            }
        }

        /// <summary>
        /// Gets value indicating whether this instance is ghost.
        /// </summary>
        public bool IsGhost
        {
            get
            {
                return sequence.IsGhost;
            }
        }

        /// <summary>
        /// Count of actions belonging to this instance.
        /// </summary>
        public int ActionCount
        {
            get
            {
                return actions.Count;
            }
        }

        /// <summary>
        /// Gets the actions belonging to this instance.
        /// </summary>
        public System.Collections.Generic.IEnumerable<UndoAction> Actions
        {
            get
            {
                return actions;
            }
        }

        /// <summary>
        /// Gets the first action belonging to this instance.
        /// </summary>
        public UndoAction FirstAction
        {
            get
            {
                if (actions.IsEmpty)
                    return null;
                return actions.GetFirst();
            }
        }

        /// <summary>
        /// Gets the last action belonging to this instance.
        /// </summary>
        public UndoAction LastAction
        {
            get
            {
                if (actions.IsEmpty)
                    return null;
                return actions.GetLast();
            }
        }

        /// <summary>
        /// Gets the list of actions.
        /// </summary>
        internal UndoActionList ActionsRaw
        {
            get
            {
                return actions;
            }
        }

        /// <summary>
        /// Gets the memory usage of this instance.
        /// </summary>
        public long MemoryUsage
        {
            get
            {
                return memoryUsage;
            }
        }

        /// <summary>
        /// Indicates whether this instance the given object cannot be undone until this instance is undone.
        /// </summary>
        public int IsAcceptableCount
        {
            get
            {
                return isAcceptableCount;
            }
            set
            {
                // Negative assignments are ignored, so decrements beyond zero leave the count at
                // zero.
                if (value < 0)
                    return;
                isAcceptableCount = value;
            }
        }

        /// <summary>
        /// Tells if this instance is acceptable.
        /// </summary>
        public bool IsAcceptable
        {
            get
            {
                return isAcceptableCount == 0;
            }
        }

        /// <summary>
        /// Indicates whether this instance has been undone.
        /// </summary>
        public bool IsUndone
        {
            get
            {
                return isUndone;
            }
        }

        /// <summary>
        /// Indicates whether this instance has been accepted.
        /// </summary>
        public bool IsAccepted
        {
            get
            {
                return isAccepted;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this group is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return actions == null || actions.Count == 0;
            }
        }

        /// <summary>
        /// Adds an action.
        /// </summary>
        /// <param name="inAction"></param>
        public void AddAction(UndoAction inAction)
        {
            actions.Add(inAction);
            // The memory size is accumulated only when an action is added; removing actions later
            // does not reduce it.
            memoryUsage += inAction.FindMemoryUsage();
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Tells if undo is feasible.
        /// </summary>
        /// <returns></returns>
        internal bool CanUndo()
        {
            return actions.CanUndo(manager.Owner);
        }

        /// <summary>
        /// Undoes this instance.
        /// </summary>
        internal void Undo()
        {
            actions.Undo(manager.Owner);
            isUndone = true;
        }

        internal bool CanRedo()
        {
            return actions.CanRedo(manager.Owner);
        }

        internal void Redo()
        {
            actions.Redo(manager.Owner);
            isUndone = false;
        }

        /// <summary>
        /// Accepts this instance.
        /// </summary>
        internal void Accept()
        {
            actions.Accept(manager.Owner);
            isAccepted = true;
        }

        /// <summary>
        /// Accepts the undoing of this instance.
        /// </summary>
        internal void AcceptUndo()
        {
            // Only an undone group may have its undo accepted; otherwise this throws.
            if (!IsUndone)
                throw new Exception(string.Format("Group should be undone in order to accept undo: Name={0}", Name));
            actions.AcceptUndo(manager.Owner);
            isAccepted = true;
        }

        public void UndoAndRemove(int inIx)
        {
            actions.UndoAndRemove(manager.Owner, inIx);
        }

        /// <summary>
        /// Removes the undo actions that can be omitted from pdm undo sequences.
        /// </summary>
        internal void RemoveActionsOptionalInPdmUndo()
        {
            for (int i = 0; i < actions.Count; i++)
            {
                // The index is decremented after removal so that the element shifted into slot i
                // is not skipped.
                if (actions[i].IsOptionalInPdmUndo)
                    actions.RemoveAt(i--);
            }
        }
    }

    /// <summary>
    /// List of undo groups.
    /// </summary>
    public sealed class UndoGroupList : List<UndoGroup>
    {
        public UndoGroupList()
        {
        }

        /// <summary>
        /// The flag passed to the base constructor has a meaning defined by the base list.
        /// </summary>
        public UndoGroupList(UndoGroupList inOriginal) : base(inOriginal, false)
        {
        }
    }
}
