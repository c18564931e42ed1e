using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Random
{
	/// <summary>
	/// Fills lists with random values.
	/// </summary>
	public static class RandomListGenerator
	{
		/// <summary>
		/// Adds to outValues inCount distinct values drawn uniformly from [0, inMaxValue) (Floyd's sampling: one draw
		/// a value, no retries).
		/// </summary>
		public static void GenerateRandomDistinctValues<T>(int inCount, int inMaxValue, ICollection<T> outValues, IRandomNumberGenerator inRng)
		{
			if (inCount < 0 || inCount > inMaxValue)
				throw new ArgumentOutOfRangeException(nameof(inCount));

			HashSet<int> lChosen = new HashSet<int>();
			for (int j = inMaxValue - inCount; j < inMaxValue; j++)
			{
				int lValue = inRng.Next(j + 1);
				if (!lChosen.Add(lValue))
				{
					lValue = j;
					lChosen.Add(j);
				}
				outValues.Add((T)Convert.ChangeType(lValue, typeof(T)));
			}
		}
	}
}
