/*
 * Presents the selection of a HierarchicalControl's DataGridTreeView as a collection of
 * HierarchicalNode, without storing anything of its own. Each member reads or changes the tree
 * view's SelectedNodes. Incoming nodes are mapped to their TreeNode, and outgoing tree nodes are
 * mapped back through their Tag. A null SelectedNodes reads as an empty collection.
 */
using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Controls
{
	public sealed class SelectedHierarchicalNodeCollection : ICollection<HierarchicalNode>
	{
		private HierarchicalControl control;

		internal SelectedHierarchicalNodeCollection(HierarchicalControl inControl)
		{
			this.control = inControl;
		}

		public HierarchicalNode this[int index]
		{
			get
			{
				// Yields null when the entry is not a DataGridTreeNode or its Tag is not a
				// HierarchicalNode.
				var frameworkElement = this.control.DataGridTreeView.SelectedNodes[index] as DataGridTreeNode;
				if (frameworkElement == null)
					return null;
				return frameworkElement.Tag as HierarchicalNode;
			}
		}

		public void Add(HierarchicalNode inItem)
		{
			// A node without a TreeNode cannot be selected and throws here, whereas Contains
			// simply answers false for it.
			DataGridTreeNode inNode = inItem.TreeNode;
			if (inNode == null)
			{
				throw new Exception("HierarchicalNode must belong to HierarchicalControl for being selected.");
			}
			this.control.DataGridTreeView.SelectedNodes.Add(inNode);
		}

		public void Clear()
		{
			if (this.control.DataGridTreeView.SelectedNodes != null)
				this.control.DataGridTreeView.SelectedNodes.Clear();
		}

		public bool Contains(HierarchicalNode inItem)
		{
			DataGridTreeNode inNode = inItem.TreeNode;
			if (inNode == null)
			{
				return false;
			}
			return this.control.DataGridTreeView.SelectedNodes.Contains(inNode);
		}

		public void CopyTo(HierarchicalNode[] array, int arrayIndex)
		{
			// Goes through the enumerator, so the array needs room for Count items starting at
			// arrayIndex.
			foreach (var node in this)
			{
				array[arrayIndex++] = node;
			}
		}

		public int Count
		{
			get
			{
				if (this.control.DataGridTreeView.SelectedNodes != null)
					return this.control.DataGridTreeView.SelectedNodes.Count;
				return 0;
			}
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(HierarchicalNode inItem)
		{
			// As with Add, a node without a TreeNode throws instead of returning false.
			DataGridTreeNode inNode = inItem.TreeNode;
			if (inNode == null)
			{
				throw new Exception("HierarchicalNode must belong to HierarchicalControl for being unselected.");
			}
			return this.control.DataGridTreeView.SelectedNodes.Remove(inNode);
		}

		public IEnumerator<HierarchicalNode> GetEnumerator()
		{
			if (this.control.DataGridTreeView.SelectedNodes == null)
				yield break;
			foreach (DataGridTreeNode item in this.control.DataGridTreeView.SelectedNodes)
			{
				// A tree node whose Tag is not a HierarchicalNode is yielded as null.
				yield return item.Tag as HierarchicalNode;
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
