namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Helpers on integers.
	/// </summary>
	public static class Int
	{
		public static bool IsPowerOf2(int inValue)
		{
			return inValue > 0 && (inValue & (inValue - 1)) == 0;
		}

		/// <summary>
		/// Reduces the fraction to lowest terms, with a positive denominator.
		/// </summary>
		public static void NormalizeFraction(ref int ioNumerator, ref int ioDenominator)
		{
			int lA = System.Math.Abs(ioNumerator);
			int lB = System.Math.Abs(ioDenominator);
			while (lB != 0)
			{
				int lRest = lA % lB;
				lA = lB;
				lB = lRest;
			}
			if (lA > 1)
			{
				ioNumerator /= lA;
				ioDenominator /= lA;
			}
			if (ioDenominator < 0)
			{
				ioNumerator = -ioNumerator;
				ioDenominator = -ioDenominator;
			}
		}
	}
}
