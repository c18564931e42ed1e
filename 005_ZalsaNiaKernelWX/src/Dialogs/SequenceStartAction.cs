using System;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.TX.Undo;

namespace ZalsaNia.Kernel.WX.Dialogs
{
    /// <summary>
    /// Represents a starting point in the UndoSequence, to be able to undo only a part of the UndoSequence, after cancel case, for example.
    /// </summary>
	internal sealed class SequenceStartAction : UndoAction
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="SequenceStartAction"/> class.
        /// </summary>
        public SequenceStartAction()
        {
            // Captures the current sequence and a snapshot of each group's action count, so Undo
            // can later roll back only what was added after this point.
            sequence = UndoSequence.Current;
            actionCounts = new IntList(UndoSequence.Current.GroupCount);
            foreach (UndoGroup group in UndoSequence.Current.Groups)
                actionCounts.Add(group.ActionCount);
        }
        #region Properties

        /// <summary>
        /// Gets a boolean value indicating whether the start of the sequence is a global UndoSequence start.
        /// </summary>
        /// <remarks>
        /// Used after a cancel case.
        /// </remarks>
        internal Boolean StartsGlobalUndoSequence
        {
            get
            {
                // A different current sequence means undo work was recorded elsewhere since this
                // point, so it cannot be a global start.
                if ((sequence != UndoSequence.Current))
                    return false;

                foreach (Int32 actionCount in actionCounts)
                    if (actionCount != 0)
                        return false;

                // True only when the sequence is unchanged and every group was empty when
                // captured, including when there were no groups.
                return true;
            }
        }
        #endregion
		
		#region Public methods
		public override void Undo(Object inParent)
		{
			// When another sequence became current, it is undone first and the captured one is
			// restored before its groups are trimmed.
			if (sequence != UndoSequence.Current)
			{
				UndoSequence.UndoCurrent();
				UndoSequence.Current = sequence;
			}
            // Groups are walked from last to first, undoing newest work before older work.
            for (Int32 i = UndoSequence.Current.GroupCount - 1; 0 <= i; --i)
            {
                UndoGroup undoGroup = UndoSequence.Current.GetGroup(i);
                // Groups created after the snapshot have no recorded count, so all of their
                // actions are undone and removed.
                if (i < actionCounts.Count)
                    undoGroup.UndoAndRemove(actionCounts[i]);
                else
                    undoGroup.UndoAndRemove(0);
            }
		}

		#endregion

		#region Private attributes
        /// <summary>
        /// The sequence that was current at construction; compared by reference with
        /// UndoSequence.Current.
        /// </summary>
        private UndoSequence sequence;

        /// <summary>
        /// Number of actions in all UndoGroup created until this starting point.
        /// </summary>
        private IntList actionCounts;
        #endregion
	}
}
