using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// Binary heap of values by priority: <see cref="Pop"/> takes the value whose priority the comparer orders first.
	/// </summary>
	public class PriorityHeap<TPriority, TValue>
	{
		#region Fields

		private readonly IComparer<TPriority> mComparer;
		private readonly System.Collections.Generic.List<KeyValuePair<TPriority, TValue>> mItems = new System.Collections.Generic.List<KeyValuePair<TPriority, TValue>>();

		#endregion

		public PriorityHeap(IComparer<TPriority> inComparer)
		{
			mComparer = inComparer;
		}

		public int Count => mItems.Count;

		public void Push(TPriority inPriority, TValue inValue)
		{
			mItems.Add(new KeyValuePair<TPriority, TValue>(inPriority, inValue));
			int lIx = mItems.Count - 1;
			while (lIx > 0)
			{
				int lParent = (lIx - 1) / 2;
				if (mComparer.Compare(mItems[lParent].Key, mItems[lIx].Key) <= 0)
					break;
				Swap(lIx, lParent);
				lIx = lParent;
			}
		}

		/// <summary>
		/// Removes and returns the value of first priority; throws when the heap is empty.
		/// </summary>
		public TValue Pop()
		{
			if (mItems.Count == 0)
				throw new System.InvalidOperationException("The heap is empty.");
			TValue lValue = mItems[0].Value;
			int lLast = mItems.Count - 1;
			mItems[0] = mItems[lLast];
			mItems.RemoveAt(lLast);
			int lIx = 0;
			while (true)
			{
				int lChild = 2 * lIx + 1;
				if (lChild >= mItems.Count)
					break;
				if (lChild + 1 < mItems.Count && mComparer.Compare(mItems[lChild + 1].Key, mItems[lChild].Key) < 0)
					lChild++;
				if (mComparer.Compare(mItems[lIx].Key, mItems[lChild].Key) <= 0)
					break;
				Swap(lIx, lChild);
				lIx = lChild;
			}
			return lValue;
		}

		private void Swap(int inIx1, int inIx2)
		{
			KeyValuePair<TPriority, TValue> lItem = mItems[inIx1];
			mItems[inIx1] = mItems[inIx2];
			mItems[inIx2] = lItem;
		}
	}
}
