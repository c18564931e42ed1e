using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// Binary search in any sorted list.
	/// </summary>
	public static class BinarySearcher
	{
		/// <summary>
		/// Searches inList, sorted in the natural order of its elements: the index of an element equal to inObject,
		/// else the bitwise complement of the index where inObject would be inserted.
		/// </summary>
		public static int Search<T>(IList<T> inList, T inObject)
		{
			Comparer<T> lComparer = Comparer<T>.Default;
			int lLow = 0;
			int lHigh = inList.Count - 1;
			while (lLow <= lHigh)
			{
				int lMiddle = lLow + (lHigh - lLow) / 2;
				int lResult = lComparer.Compare(inList[lMiddle], inObject);
				if (lResult == 0)
					return lMiddle;
				if (lResult < 0)
					lLow = lMiddle + 1;
				else
					lHigh = lMiddle - 1;
			}
			return ~lLow;
		}
	}
}
