using System;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Names a bitmap of the image list of a tree view: the bitmap (by its Guid) and the state of the nodes it
	/// is drawn for. Two ids naming the same bitmap and state are equal, so a bitmap is added to the list once.
	/// </summary>
	public struct TreeNodeBitmapId : IEquatable<TreeNodeBitmapId>
	{
		internal readonly Guid id;
		internal readonly TreeNodeState state;

		public TreeNodeBitmapId(Guid inId, TreeNodeState inState)
		{
			id = inId;
			state = inState;
		}

		public bool Equals(TreeNodeBitmapId inOther)
		{
			return id == inOther.id && state == inOther.state;
		}

		public override bool Equals(object inObject)
		{
			return inObject is TreeNodeBitmapId && Equals((TreeNodeBitmapId)inObject);
		}

		public override int GetHashCode()
		{
			return id.GetHashCode() ^ (int)state;
		}
	}
}
