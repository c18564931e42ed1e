/*
 * Keeps one ambient undo sequence in a static field and collects the undo groups of several undo
 * managers, so they can be ended, undone, accepted or reopened together. Start creates the ambient
 * sequence and throws while one is still open. Stop, End, UndoCurrent and AcceptCurrent act on it
 * and then clear it, while Restart and the Current setter install an existing sequence. AddGroup
 * attaches groups and keeps those owned by a Pdm.IPdmClient ahead of the rest. A separate stack of
 * Pdm sequences lets GetTopmostSequence prefer the newest stacked one over the ambient sequence.
 */
using System.Collections.Generic;

namespace ZalsaNia.Kernel.TX.Undo
{
	public class UndoSequence
	{
		public static UndoSequence Current
		{
			get
			{
				return current;
			}
			// Every group of the new sequence must already be its manager's current group. On the
			// first mismatch the setter traces the manager owner, both groups and the type names
			// of up to six leading actions of each, then throws without changing current.
			set
			{
				foreach(UndoGroup group in value.Groups)
				{
					if(group.Manager.CurrentGroup != group)
					{
						UndoGroup currentGroup = group.Manager.CurrentGroup;
						System.Diagnostics.Trace.WriteLine("UndoSequence.Current: group.Manager.Owner is " + (group.Manager.Owner != null ? group.Manager.Owner.ToString() : "null"));
						System.Diagnostics.Trace.WriteLine("UndoSequence.Current: currentGroup is " + (currentGroup != null ? currentGroup.ToString() : "null"));
						System.Diagnostics.Trace.WriteLine("UndoSequence.Current: group is " + (group != null ? group.ToString() : "null"));
						if(currentGroup != null)
						{
							for(int index = 0; index < 6 && index < currentGroup.ActionCount; index++)
							{
								UndoAction action = currentGroup.ActionsRaw[index];
								System.Diagnostics.Trace.WriteLine("UndoSequence.Current: currentGroup Action " + index.ToString() + " is " + (action != null ? action.GetType().FullName : "null"));
							}
						}
						if(group != null)
						{
							for(int index = 0; index < 6 && index < group.ActionCount; index++)
							{
								UndoAction action = group.ActionsRaw[index];
								System.Diagnostics.Trace.WriteLine("UndoSequence.Current: group Action " + index.ToString() + " is " + (action != null ? action.GetType().FullName : "null"));
							}
						}
						
						throw new System.Exception("Unable to set current sequence. See Trace or Log for details about CurrentGroup and group.");
					}
				}

				current = value;

				// Managers are reopened only after every group passed the check and current was
				// assigned.
				foreach(UndoGroup group in value.Groups)
				{
					group.Manager.IsOpen = true;
				}

				SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("UNDOSEQUENCE STARTED (with Set_Current): {0}", current != null && current.Name != null ? current.Name : "null"));
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public bool IsGhost
		{
			get
			{
				return isGhost;
			}
		}

		public bool NeedsAccepting
		{
			get
			{
				return needsAccepting;
			}
			set
			{
				// One-way latch: once true it cannot go back to false, while setting true again,
				// or false while still false, is allowed.
				if(needsAccepting && !value)
				{
					throw new System.Exception("NeedsAccepting cannot be reset to false.");
				}
				else
				{
					needsAccepting = value;
				}
			}
		}

		public int GroupCount
		{
			get
			{
				return groups.Count;
			}
		}

		public IEnumerable<UndoGroup> Groups
		{
			get
			{
				return groups;
			}
		}

		public UndoGroup FirstGroup
		{
			get
			{
				if(groups.IsEmpty)
				{
					return null;
				}
				else
				{
					return groups.GetFirst();
				}
			}
		}

		public UndoGroup LastGroup
		{
			get
			{
				if(groups.IsEmpty)
				{
					return null;
				}
				else
				{
					return groups.GetLast();
				}
			}
		}

		internal UndoSequence(string inName, bool inIsGhost)
		{
			name = inName;
			isGhost = inIsGhost;
			needsAccepting = false;
			groups = new UndoGroupList();
		}

		/// <summary>
		/// Takes over the groups of ioUndoSequence by moving the list itself and pointing each
		/// group at this sequence. The source then gets a fresh empty list, so no group is listed
		/// in two sequences.
		/// </summary>
		protected UndoSequence(string inName, bool inIsGhost, UndoSequence ioUndoSequence)
		{
			name = inName;
			isGhost = inIsGhost;
			needsAccepting = false;
			groups = ioUndoSequence.groups;
			foreach(UndoGroup unoGroupA in groups)
			{
				unoGroupA.Sequence = this;
			}
			
			ioUndoSequence.groups = new UndoGroupList();
		}

		public int IndexOfGroup(UndoGroup inGroup)
		{
			return groups.IndexOf(inGroup);
		}

		public UndoGroup GetGroup(int inIx)
		{
			return groups[inIx];
		}

		internal void AddGroup(UndoGroup inGroup)
		{
			if(inGroup == null)
			{
				throw new System.ArgumentNullException(nameof(inGroup));
			}
			
			// Groups whose manager owner is a Pdm.IPdmClient go in front of the first non-client
			// group. For example, with [P1, X1], adding P2 gives [P1, P2, X1], while adding X2
			// appends to give [P1, X1, X2].
			if(inGroup.Manager.Owner is Pdm.IPdmClient)
			{
				int index = 0;
				for(; index < groups.Count; ++index)
				{
					if(!(groups[index].Manager.Owner is Pdm.IPdmClient))
					{
						break;
					}
				}

				groups.Insert(index, inGroup);
			}
			else
			{
				groups.Add(inGroup);
			}
		}

		internal void RemoveGroupAt(int inIx)
		{
			groups.RemoveAt(inIx);
		}

		private static UndoSequence current = null;
		private string name;
		private bool isGhost;
		private bool needsAccepting;
		private UndoGroupList groups;
		/// <summary>
		/// Stack of Pdm sequences pushed by StackSequence and popped by UnstackSequence;
		/// GetTopmostSequence reads only its last entry.
		/// </summary>
		private static SX.Collections.Generic.List<Pdm.PdmUndoSequence> stackedSequences = new SX.Collections.Generic.List<Pdm.PdmUndoSequence>();

		public static void Start(string inName, bool inIsGhost)
		{
			// Sequences do not nest: a new one starts only after the previous one was stopped,
			// ended, undone or accepted. The exception carries a stack trace so the caller that
			// started the new one can be located.
			if(current != null)
			{
				throw new System.Exception(string.Format("Previous sequence not ended. Current: \"{0}\" (Ghost={1}) - New: \"{2}\" (Ghost={3}) StackTrace={4}", current.Name != null ? current.Name : "null", current.IsGhost ? "true" : "false", inName != null ? inName : "null", inIsGhost ? "true" : "false", new System.Diagnostics.StackTrace().ToString()));
			}

			current = new UndoSequence(inName, inIsGhost);

			SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("UNDOSEQUENCE STARTED: {0}", inName != null ? inName : "null"));
		}
		
		public static void Stop()
		{
			// The trace is written before current is cleared, so the log still shows the sequence
			// name.
			Stop(current);

			SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("UNDOSEQUENCE STOPPED: {0}", current != null && current.Name != null ? current.Name : "null"));

			current = null;
		}
		
		/// <summary>
		/// Only closes the managers: the groups stay listed in the sequence and nothing is
		/// accepted, unlike End.
		/// </summary>
		public static void Stop(UndoSequence ioSequence)
		{
			if(ioSequence == null)
			{
				throw new System.Exception("Sequence not started.");
			}

			foreach(UndoGroup group in ioSequence.groups)
			{
				group.Manager.Close();
			}
		}

		public static void Restart(UndoSequence inSequence)
		{
			if(current != null)
			{
				throw new System.Exception(string.Format("Previous sequence not ended. Current: \"{0}\" (Ghost = {1}) - New: \"{2}\" (Ghost = {3})", current.Name != null ? current.Name : "null", current.IsGhost ? "true" : "false", inSequence.Name != null ? inSequence.Name : "null", inSequence.IsGhost ? "true" : "false"));
			}

			foreach(UndoGroup group in inSequence.groups)
			{
				UndoManager manager = group.Manager;

				// A negative index means the manager no longer holds the group, so the manager
				// state and every group's flags are traced before throwing.
				int groupIndex = group.Index;
				if(groupIndex < 0)
				{
					System.Diagnostics.Trace.WriteLine("Group name: " + (group.Name == null ? "null" : "\"" + group.Name + "\""));
					System.Diagnostics.Trace.WriteLine("Undo manager: Owner = " + (manager.Owner == null ? "null" : "\"" + manager.Owner.ToString() + "\""));
					System.Diagnostics.Trace.WriteLine("Undo manager: IsDisposed = " + manager.IsDisposed.ToString());
					System.Diagnostics.Trace.WriteLine("Undo manager: OpensAuto = " + manager.OpensAuto.ToString());
					System.Diagnostics.Trace.WriteLine("Undo manager: AllowsRedo = " + manager.AllowsRedo.ToString());
					System.Diagnostics.Trace.WriteLine("Undo manager: MaximumNonGhostGroupCount = " + manager.MaximumNonGhostGroupCount.ToString());
					System.Diagnostics.Trace.WriteLine("Undo manager: CurrentGroupIndex = " + manager.CurrentGroupIndex.ToString());
					System.Diagnostics.Trace.WriteLine("Undo manager: IsOpen = " + manager.IsOpen.ToString());
					System.Diagnostics.Trace.WriteLine("Undo manager: IsUndoing = " + manager.IsUndoing.ToString());
					System.Diagnostics.Trace.WriteLine("Undo manager: IsRedoing = " + manager.IsRedoing.ToString());
					System.Diagnostics.Trace.WriteLine("Undo manager: IsActive = " + manager.IsActive.ToString());
					System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
					for(int index = 0; index < manager.GroupCount; index++)
					{
						UndoGroup managerGroup = manager.GetGroup(index);
						stringBuilder.Clear();
						stringBuilder.Append("Undo manager: Group[" + index.ToString() + "]: ");
						stringBuilder.Append("IsAcceptable = " + managerGroup.IsAcceptable.ToString());
						stringBuilder.Append(", IsUndone = " + managerGroup.IsUndone.ToString());
						stringBuilder.Append(", IsAccepted = " + managerGroup.IsAccepted.ToString());
						stringBuilder.Append(", Name = " + (managerGroup.Name == null ? "null" : "\"" + managerGroup.Name + "\""));
						System.Diagnostics.Trace.WriteLine(stringBuilder.ToString());
					}
					
					throw new System.Exception("Group not found in undo manager.");
				}

				// Deletes every group the manager holds after this one, newest first, and removes
				// each from whichever sequence lists it. For example, CurrentGroupIndex 5 with
				// groupIndex 3 deletes index 5, then index 4.
				for(int index = manager.CurrentGroupIndex; index > groupIndex; index--)
				{
					UndoGroup currentGroup = manager.CurrentGroup;
					currentGroup.Sequence.groups.Remove(currentGroup);
					manager.DeleteGroup(index);
				}

				// The manager is reopened for inSequence once this group is its newest again.
				manager.Reopen(inSequence);
			}

			current = inSequence;

			SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("UNDOSEQUENCE RESTARTED: {0}", inSequence.Name != null ? inSequence.Name : "null"));
		}

		public static void End()
		{
			End(current);

			SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("UNDOSEQUENCE ENDED: {0}", current != null && current.Name != null ? current.Name : "null"));

			current = null;
		}
		
		public static void End(UndoSequence ioSequence)
		{
			if(ioSequence == null)
			{
				throw new System.Exception("Sequence not started.");
			}
			
			// Splits the groups into new sequences, one per set of related managers. It works from
			// a copy, so ioSequence.groups still lists all groups for the close and accept loops
			// below.
			UndoGroupList srcUndoGroups = new UndoGroupList(ioSequence.groups);
			UndoSequenceList undoSequences = new UndoSequenceList();
			UndoManagerList undoManagers = new UndoManagerList();

			while(!srcUndoGroups.IsEmpty)
			{
				UndoSequence undoSequence = new UndoSequence(ioSequence.name, ioSequence.isGhost);
				undoSequences.Add(undoSequence);
				
				// Each new sequence is seeded with the last remaining group, and the owner of that
				// group's manager then fills undoManagers with its related managers.
				UndoGroup undoGroupH = srcUndoGroups.ExtractLast();
				undoSequence.groups.Add(undoGroupH);
				undoGroupH.Sequence = undoSequence;

				(undoSequence.GetGroup(0).Manager.Owner).GetRelatedUndoManagers(undoManagers);

				// Scans backwards so that RemoveAt does not shift entries not yet visited. For
				// example, groups [A(m1), B(m2), C(m1)] with C extracted first pull A into C's
				// sequence and leave B to seed the next one, provided m2 is not reported as
				// related.
				for(int index = srcUndoGroups.Count - 1; index >= 0; index--)
				{
					UndoGroup undoGroup = srcUndoGroups[index];
					if(undoManagers.Contains(undoGroup.Manager))
					{
						srcUndoGroups.RemoveAt(index);
						undoSequence.groups.Add(undoGroup);
						undoGroup.Sequence = undoSequence;
					}
				}
			}

			// All managers are closed before any AcceptExcess call. Accepting the whole sequence
			// comes last and happens only when NeedsAccepting was set.
			foreach(UndoGroup group in ioSequence.groups)
			{
				group.Manager.Close();
			}
			foreach(UndoGroup group in ioSequence.groups)
			{
				group.Manager.AcceptExcess();
			}
			if(ioSequence.needsAccepting)
			{
				Accept(ioSequence);
			}
		}

		public static void UndoCurrent()
		{
			Undo(current);

			SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("UNDOSEQUENCE UNDONE: {0}", current != null && current.Name != null ? current.Name : "null"));

			current = null;
		}

		public static void Undo(UndoSequence ioSequence)
		{
			if(ioSequence == null)
			{
				return;
			}
			
			// Every group must still be its manager's current group after closing, otherwise the
			// method throws before anything is undone.
			foreach(UndoGroup group in ioSequence.groups)
			{
				group.Manager.Close();
				if(group != group.Manager.CurrentGroup)
				{
					throw new System.Exception(string.Format("Current sequence group is not current. Group to undo={0} CurrentGroup={1} UndoManager.Owner={2}", group != null ? group.Name : "null", group.Manager.CurrentGroup != null ? group.Manager.CurrentGroup.Name : "null", group.Manager.Owner != null ? group.Manager.Owner.GetType().FullName : "null"));
				}
			}
			// Only the manager of the first group is asked to undo, and that undo is then accepted
			// unless the group was already accepted.
			if(!ioSequence.groups.IsEmpty)
			{
				UndoGroup group = ioSequence.groups[0];
				group.Manager.Undo(false);
				if(!group.IsAccepted)
				{
					group.Manager.AcceptUndo();
				}
			}
		}
		
		public static void AcceptCurrent()
		{
			Accept(current);

			SX.Diagnostics.Trace.WriteTimeAndLine(string.Format("UNDOSEQUENCE ACCEPTED: {0}", current != null && current.Name != null ? current.Name : "null"));

			current = null;
		}

		public static void Accept(UndoSequence ioSequence)
		{
			if(ioSequence == null)
			{
				return;
			}
			
			// Every manager is closed before any group is accepted.
			foreach(UndoGroup group in ioSequence.groups)
			{
				group.Manager.Close();
			}
			foreach(UndoGroup group in ioSequence.groups)
			{
				group.Manager.Accept(group);
			}
		}

		internal static void StackSequence(Pdm.PdmUndoSequence inSequence)
		{
			stackedSequences.Add(inSequence);
		}

		internal static void UnstackSequence()
		{
			if(stackedSequences.Count == 0)
			{
				throw new System.Exception("No PDM undo sequence to unstack.");
			}
			stackedSequences.RemoveLast();
		}

		public static UndoSequence GetTopmostSequence()
		{
			// The newest stacked Pdm sequence is returned when it is marked topmost or when no
			// ambient sequence exists. Otherwise Current is returned, which may be null.
			if(stackedSequences.Count != 0)
			{
				Pdm.PdmUndoSequence pdmUndoSequence = stackedSequences.GetLast();
				if(pdmUndoSequence.IsTopMostSequence || Current == null)
				{
					return pdmUndoSequence;
				}
			}
			return Current;
		}

		public override string ToString()
		{
			// Unnamed sequences fall back to the default object text.
			if(!string.IsNullOrEmpty(name))
			{
				return "UndoSequence (" + name + ")";
			}
			else
			{
				return base.ToString();
			}
		}
	}
}
