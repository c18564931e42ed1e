using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// The document groups: tab controls (leaves) arranged in nested sequences, starting with one
	/// leaf. Pages are dragged between leaves or into new leaves beside them.
	/// </summary>
	[ToolboxItem(false)]
	internal class TabbedGroups : ContainerControl
	{
		private TabGroupSequence rootSequence;
		private TabGroupLeaf activeLeaf;

		public TabbedGroups()
		{
			rootSequence = new TabGroupSequence(this, null, Orientation.Horizontal);
			rootSequence.GroupControl.Dock = DockStyle.Fill;
			Controls.Add(rootSequence.GroupControl);
			activeLeaf = new TabGroupLeaf(this, rootSequence);
			rootSequence.Insert(0, activeLeaf);
		}

		/// <summary>The leaf last entered, or that last received a page.</summary>
		public TabGroupLeaf ActiveLeaf
		{
			get { return activeLeaf; }
			set { activeLeaf = value; }
		}

		/// <summary>The first leaf, in order from the left and top.</summary>
		public TabGroupLeaf FirstLeaf()
		{
			return FirstLeaf(rootSequence);
		}

		/// <summary>The leaf after inLeaf; null after the last.</summary>
		public TabGroupLeaf NextLeaf(TabGroupLeaf inLeaf)
		{
			TabGroupBase current = inLeaf;
			while (current.Parent != null)
			{
				TabGroupSequence parent = current.Parent;
				int index = parent.IndexOf(current);
				for (int i = index + 1; i < parent.Count; i++)
				{
					TabGroupLeaf leaf = FirstLeaf(parent[i]);
					if (leaf != null)
						return leaf;
				}
				current = parent;
			}
			return null;
		}

		private static TabGroupLeaf FirstLeaf(TabGroupBase inGroup)
		{
			TabGroupLeaf leaf = inGroup as TabGroupLeaf;
			if (leaf != null)
				return leaf;
			TabGroupSequence sequence = (TabGroupSequence)inGroup;
			for (int i = 0; i < sequence.Count; i++)
			{
				leaf = FirstLeaf(sequence[i]);
				if (leaf != null)
					return leaf;
			}
			return null;
		}

		/// <summary>Gives the tab control of a new leaf its look.</summary>
		public virtual void OnTabControlCreated(TabControl tc)
		{
			tc.Dock = DockStyle.None;
			tc.ShowsCloseButton = true;
			tc.Font = Font;
		}

		/// <summary>
		/// Makes a new leaf before (inBefore) or after inLeaf along inOrientation: in the sequence of
		/// inLeaf when it runs that way, else in a new sequence taking the place of inLeaf.
		/// </summary>
		internal TabGroupLeaf InsertLeafBeside(TabGroupLeaf inLeaf, Orientation inOrientation, bool inBefore)
		{
			TabGroupSequence parent = inLeaf.Parent;
			if (parent.Count == 1)
			{
				// A sequence of one part may simply turn.
				parent.Orientation = inOrientation;
			}
			else if (parent.Orientation != inOrientation)
			{
				TabGroupSequence sequence = new TabGroupSequence(this, parent, inOrientation);
				parent.Replace(inLeaf, sequence);
				sequence.Insert(0, inLeaf);
				parent = sequence;
			}

			TabGroupLeaf newLeaf = new TabGroupLeaf(this, parent);
			int index = parent.IndexOf(inLeaf);
			parent.Insert(inBefore ? index : index + 1, newLeaf);
			return newLeaf;
		}

		/// <summary>Takes away a leaf left without pages, unless it is the last one; a sequence left with one part gives way to it.</summary>
		internal void RemoveEmptyLeaf(TabGroupLeaf inLeaf)
		{
			TabGroupSequence parent = inLeaf.Parent;
			if (parent == null || inLeaf.TabPages.Count > 0 || (parent == rootSequence && parent.Count == 1))
				return;

			parent.Remove(inLeaf);
			if (parent.Count == 1 && parent.Parent != null)
			{
				TabGroupBase remaining = parent[0];
				parent.Remove(remaining);
				parent.Parent.Replace(parent, remaining);
			}
			else if (parent.Count == 0 && parent.Parent != null)
			{
				parent.Parent.Remove(parent);
			}

			if (activeLeaf == inLeaf)
				activeLeaf = FirstLeaf();
		}
	}
}
