using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// Dictionary kept sorted on its keys in arrays, so that the entries of a key interval are found by a binary search.
	/// </summary>
	public class SortedDictionary<TKey, TValue> : SortedList<TKey, TValue>, ICloneable
	{
		#region Constructors

		public SortedDictionary()
		{
		}

		public SortedDictionary(int inCapacity) : base(inCapacity)
		{
		}

		public SortedDictionary(IComparer<TKey> inComparer) : base(inComparer)
		{
		}

		public SortedDictionary(int inCapacity, IComparer<TKey> inComparer) : base(inCapacity, inComparer)
		{
		}

		#endregion

		#region Properties

		public bool IsEmpty => Count == 0;

		#endregion

		#region Methods

		/// <summary>
		/// Gets the value of inKey into ioValue; when the key is missing, ioValue is left as it was and false is returned.
		/// </summary>
		public bool TryGetValue(TKey inKey, ref TValue ioValue)
		{
			int lIx = IndexOfKey(inKey);
			if (lIx < 0)
				return false;
			ioValue = Values[lIx];
			return true;
		}

		/// <summary>
		/// The entries whose keys are between inFirst and inLast, both included, in key order.
		/// </summary>
		public IEnumerable<KeyValuePair<TKey, TValue>> GetInInterval(TKey inFirst, TKey inLast)
		{
			IList<TKey> lKeys = Keys;
			IList<TValue> lValues = Values;
			int lLow = 0;
			int lHigh = lKeys.Count;
			while (lLow < lHigh)
			{
				int lMiddle = lLow + (lHigh - lLow) / 2;
				if (Comparer.Compare(lKeys[lMiddle], inFirst) < 0)
					lLow = lMiddle + 1;
				else
					lHigh = lMiddle;
			}
			for (int i = lLow; i < lKeys.Count && Comparer.Compare(lKeys[i], inLast) <= 0; i++)
				yield return new KeyValuePair<TKey, TValue>(lKeys[i], lValues[i]);
		}

		/// <summary>
		/// An empty dictionary of the same type and comparer; to be overriden by derived types.
		/// </summary>
		protected virtual SortedDictionary<TKey, TValue> CloneType()
		{
			return new SortedDictionary<TKey, TValue>(Count, Comparer);
		}

		/// <summary>
		/// A dictionary of the same type holding the same entries (values are shared).
		/// </summary>
		public object Clone()
		{
			SortedDictionary<TKey, TValue> lClone = CloneType();
			foreach (KeyValuePair<TKey, TValue> lEntry in this)
				lClone.Add(lEntry.Key, lEntry.Value);
			return lClone;
		}

		#endregion
	}
}
