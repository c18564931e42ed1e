using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX.Collections
{
	/// <summary>
	/// List of doubles; <see cref="Generic.ListBase{T}.Array"/> is its live storage, used under fixed pointers by the numerics.
	/// </summary>
	[Serializable]
	public class DoubleList : Generic.List<double>
	{
		#region Constructors

		public DoubleList()
		{
		}

		public DoubleList(int inCapacity) : base(inCapacity)
		{
		}

		/// <summary>
		/// inCount times inValue, with room for inCapacity values.
		/// </summary>
		public DoubleList(int inCount, int inCapacity, double inValue) : base(System.Math.Max(inCount, inCapacity))
		{
			AddRange(inValue, inCount);
		}

		public DoubleList(IEnumerable<double> inItems) : base(inItems)
		{
		}

		public DoubleList(DoubleList inOriginal) : base((IEnumerable<double>)inOriginal)
		{
		}

		public DoubleList(IReader inReader) : base(inReader, null)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Appends inCount times inValue.
		/// </summary>
		public void AddRange(double inValue, int inCount)
		{
			int lCount = Count;
			Count = lCount + inCount;
			for (int i = lCount; i < lCount + inCount; i++)
				Array[i] = inValue;
		}

		/// <summary>
		/// Whether inOther has as many values, each within inPrecision of this one's.
		/// </summary>
		public bool Equals(DoubleList inOther, double inPrecision)
		{
			if (inOther.Count != Count)
				return false;
			for (int i = 0; i < Count; i++)
				if (System.Math.Abs(Array[i] - inOther.Array[i]) > inPrecision)
					return false;
			return true;
		}

		/// <summary>
		/// Largest absolute value, 0 for an empty list.
		/// </summary>
		public double FindMaxValueAbs()
		{
			double lMax = 0.0;
			for (int i = 0; i < Count; i++)
				lMax = System.Math.Max(lMax, System.Math.Abs(Array[i]));
			return lMax;
		}

		#endregion
	}
}
