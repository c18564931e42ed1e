using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// Operations on any list (kernel lists, BCL lists, aligned lists).
	/// </summary>
	public static class ListEditor
	{
		/// <summary>
		/// Appends the elements of inSource to ioDestination.
		/// </summary>
		public static void AddRange<T>(IEnumerable<T> inSource, ICollection<T> ioDestination)
		{
			foreach (T lItem in inSource)
				ioDestination.Add(lItem);
		}

		/// <summary>
		/// Makes room in ioList for inCount more elements, where the list type has a capacity.
		/// </summary>
		public static void EnsureRoomFor<T>(int inCount, IList<T> ioList)
		{
			if (ioList is ListBase<T> lList)
				lList.EnsureRoomFor(inCount);
			else if (ioList is System.Collections.Generic.List<T> lBclList && lBclList.Capacity < lBclList.Count + inCount)
				lBclList.Capacity = lBclList.Count + inCount;
		}

		/// <summary>
		/// Index of the first largest value, -1 for an empty array.
		/// </summary>
		public static int ArgMax(double[] inValues)
		{
			int lIx = -1;
			for (int i = 0; i < inValues.Length; i++)
				if (lIx < 0 || inValues[i] > inValues[lIx])
					lIx = i;
			return lIx;
		}

		/// <summary>
		/// Whether both lists hold equal elements in the same order.
		/// </summary>
		public static bool HaveSameContent<T>(IList<T> inList1, IList<T> inList2)
		{
			if (inList1.Count != inList2.Count)
				return false;
			EqualityComparer<T> lComparer = EqualityComparer<T>.Default;
			for (int i = 0; i < inList1.Count; i++)
				if (!lComparer.Equals(inList1[i], inList2[i]))
					return false;
			return true;
		}

		/// <summary>
		/// Compares the lists element by element; a list that is the start of the other comes first.
		/// </summary>
		public static int CompareContent<T>(IList<T> inList1, IList<T> inList2)
		{
			Comparer<T> lComparer = Comparer<T>.Default;
			int lCount = System.Math.Min(inList1.Count, inList2.Count);
			for (int i = 0; i < lCount; i++)
			{
				int lResult = lComparer.Compare(inList1[i], inList2[i]);
				if (lResult != 0)
					return lResult;
			}
			return inList1.Count.CompareTo(inList2.Count);
		}

		/// <summary>
		/// Index at which inObject goes in inList sorted by inComparer (after the elements equal to it);
		/// outMatch tells whether an equal element is there.
		/// </summary>
		public static int SearchSortedInsertionIndex<T>(T inObject, IList<T> inList, IComparer<T> inComparer, out bool outMatch)
		{
			outMatch = false;
			int lLow = 0;
			int lHigh = inList.Count;
			while (lLow < lHigh)
			{
				int lMiddle = lLow + (lHigh - lLow) / 2;
				int lResult = inComparer.Compare(inList[lMiddle], inObject);
				if (lResult == 0)
					outMatch = true;
				if (lResult <= 0)
					lLow = lMiddle + 1;
				else
					lHigh = lMiddle;
			}
			return lLow;
		}
	}
}
