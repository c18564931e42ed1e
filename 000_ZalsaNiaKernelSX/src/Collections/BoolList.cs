using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Collections
{
	/// <summary>
	/// List of booleans.
	/// </summary>
	[Serializable]
	public class BoolList : Generic.List<bool>
	{
		public BoolList()
		{
		}

		/// <summary>
		/// inCount times inValue.
		/// </summary>
		public BoolList(int inCount, bool inValue) : base(inCount, inValue)
		{
		}
	}
}
