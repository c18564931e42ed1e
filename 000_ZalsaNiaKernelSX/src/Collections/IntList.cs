using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX.Collections
{
	/// <summary>
	/// List of integers; <see cref="Generic.ListBase{T}.Array"/> is its live storage.
	/// </summary>
	[Serializable]
	public class IntList : Generic.List<int>
	{
		#region Constructors

		public IntList()
		{
		}

		public IntList(int inCapacity) : base(inCapacity)
		{
		}

		/// <summary>
		/// The integers from inFirst to inLast, both included.
		/// </summary>
		public IntList(int inFirst, int inLast) : base(System.Math.Max(0, inLast - inFirst + 1))
		{
			for (int i = inFirst; i <= inLast; i++)
				Add(i);
		}

		public IntList(IEnumerable<int> inItems) : base(inItems)
		{
		}

		public IntList(IntList inOriginal) : base((IEnumerable<int>)inOriginal)
		{
		}

		public IntList(IReader inReader) : base(inReader, null)
		{
		}

		#endregion
	}
}
