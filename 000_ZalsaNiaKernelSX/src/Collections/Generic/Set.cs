/*
 * Hashed set that adds an emptiness test and a range add; its constructors pass a capacity,
 * comparer or initial items straight to HashSet.
 */
using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// Set of distinct elements (hashed).
	/// </summary>
	public class Set<T> : HashSet<T>
	{
		#region Constructors

		public Set()
		{
		}

		public Set(int inCapacity) : base(inCapacity)
		{
		}

		public Set(IEqualityComparer<T> inComparer) : base(inComparer)
		{
		}

		public Set(IEnumerable<T> inItems) : base(inItems)
		{
		}

		#endregion

		#region Properties

		public bool IsEmpty => Count == 0;

		#endregion

		#region Methods

		public void AddRange(IEnumerable<T> inItems)
		{
			// Items already present, including repeats within inItems, are skipped without error.
			UnionWith(inItems);
		}

		#endregion
	}
}
