using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.TX.Units;

namespace ZalsaNia.Kernel.WX.Units
{
	/// <summary>
	/// Sorts the items of a real edit by the values they read in the unit format of the edit; items that are not
	/// values come after, in text order.
	/// </summary>
	internal sealed class RealItemComparer : IComparer<string>
	{
		private readonly RealEdit edit;

		public RealItemComparer(RealEdit inEdit)
		{
			edit = inEdit;
		}

		public int Compare(string inLeft, string inRight)
		{
			bool lLeftIsValue = ApplicationWindow.MakeRealEditValueImpl(edit, inLeft, out Real lLeft, out int _, out string _);
			bool lRightIsValue = ApplicationWindow.MakeRealEditValueImpl(edit, inRight, out Real lRight, out int _, out string _);

			if (lLeftIsValue && lRightIsValue)
				return lLeft.CompareTo(lRight);
			if (lLeftIsValue != lRightIsValue)
				return lLeftIsValue ? -1 : 1;

			return string.CompareOrdinal(inLeft, inRight);
		}
	}
}
