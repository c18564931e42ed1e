/*
 * Orders tree nodes by their text using LogicalComparer, for both comparer interfaces. The generic
 * method forwards to the virtual object overload, so a subclass that overrides that overload
 * changes both.
 */
namespace ZalsaNia.Kernel.WX.Pdm.Tree
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using static ZalsaNia.Kernel.SX.String;

	public class TreeViewNodeSorter : IComparer, IComparer<TreeNode>
	{
		public static TreeViewNodeSorter CurrentPdmTreeNodeSorter;

		public virtual int Compare(System.Object x, System.Object y)
		{
			TreeNode aXNode = x as TreeNode;
			TreeNode aYNode = y as TreeNode;
			return LogicalComparer.Compare(aXNode.Text, aYNode.Text);
		}

		#region System.Collections.Generic.IComparer<TreeNode> Members

		int IComparer<TreeNode>.Compare(TreeNode x, TreeNode y)
		{
			return this.Compare(x, y);
		}

		#endregion
	}
}
