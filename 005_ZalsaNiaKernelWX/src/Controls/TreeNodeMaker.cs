using System;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Implements a TreeView node maker.
	/// </summary>
	public abstract class TreeNodeMaker : ITreeNodeMaker
	{
		public TreeNodeMaker()
		{
		}

		/// <summary>
		/// Returns True if this TreeView node maker can build a TreeView node for this object, False if not.
		/// </summary>
		/// <param name="inTreeView">TreeView</param>
		/// <param name="inParentNode">Parent node</param>
		/// <param name="inObject">Object</param>
		/// <param name="outKnownType">Corresponding known Type</param>
		public abstract bool CanMakeTreeNode(TreeView inTreeView, TreeNode inParentNode, object inObject, out Type outKnownType);

		/// <summary>
		/// Makes a TreeView node representing this object.
		/// </summary>
		/// <param name="inTreeView">TreeView</param>
		/// <param name="inParentNode">Parent node</param>
		/// <param name="inObject">Object</param>
		public abstract TreeNode MakeTreeNode(TreeView inTreeView, TreeNode inParentNode, object inObject);
	}

	/// <summary>
	/// Manages tree node makers.
	/// </summary>
	public static class TreeNodeMakerStore
	{
		/// <summary>
		/// Adds inMaker.
		/// </summary>
		public static void AddTreeNodeMaker(ITreeNodeMaker inMaker)
		{
			storeTreeNodeMakers.Add(inMaker);
		}

		/// <summary>
		/// Makes a TreeView node representing this object, using a registered TreeView node maker.
		/// </summary>
		/// <param name="inTreeView">TreeView</param>
		/// <param name="inParentNode">Parent node</param>
		/// <param name="inObject">Object</param>
		public static TreeNode MakeTreeNode(TreeView inTreeView, TreeNode inParentNode, object inObject)
		{
			Type aTreeNodeMakerType = null;
			ITreeNodeMaker aMaker = null;

			// Among the makers that accept the object, the one whose known type derives from the
			// current best wins. Ties and unrelated types keep the first match, so registration
			// order matters.
			foreach (ITreeNodeMaker aKnownMaker in storeTreeNodeMakers)
			{
				Type aKnownType;

				if (aKnownMaker.CanMakeTreeNode(inTreeView, inParentNode, inObject, out aKnownType))
					if ((aTreeNodeMakerType == null) || aKnownType.IsSubclassOf(aTreeNodeMakerType))
					{
						aTreeNodeMakerType = aKnownType;
						aMaker = aKnownMaker;
					}
			}

			if (aMaker == null)
				throw new Exception(string.Format("Unable to make tree node representing this object: {0}", inObject != null ? inObject.GetType().FullName : "null"));

			return (aMaker.MakeTreeNode(inTreeView, inParentNode, inObject));
		}

		/// <summary>
		/// Shared by the whole process and never cleared.
		/// </summary>
		private static List<ITreeNodeMaker> storeTreeNodeMakers = new List<ITreeNodeMaker>();
	}
}
