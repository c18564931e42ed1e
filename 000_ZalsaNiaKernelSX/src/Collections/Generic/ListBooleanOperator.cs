using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// Set operations done in place on lists.
	/// </summary>
	public static class ListBooleanOperator
	{
		/// <summary>
		/// Removes the repeats of each element, keeping its first occurrence.
		/// </summary>
		public static void RemoveMultiples<T>(IList<T> ioList)
		{
			HashSet<T> lSeen = new HashSet<T>();
			for (int i = 0; i < ioList.Count; )
			{
				if (lSeen.Add(ioList[i]))
					i++;
				else
					ioList.RemoveAt(i);
			}
		}

		/// <summary>
		/// Removes from a list sorted by inComparer each element equal to the one before it.
		/// </summary>
		public static void RemoveMultiplesSorted<T>(IList<T> ioList, IComparer<T> inComparer)
		{
			for (int i = ioList.Count - 1; i > 0; i--)
				if (inComparer.Compare(ioList[i - 1], ioList[i]) == 0)
					ioList.RemoveAt(i);
		}

		public static void RemoveMultiplesSorted<T>(IList<T> ioList)
		{
			RemoveMultiplesSorted(ioList, Comparer<T>.Default);
		}
	}
}
