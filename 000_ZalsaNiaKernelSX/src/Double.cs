namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Helpers on doubles: comparisons with a tolerance.
	/// </summary>
	public static class Double
	{
		/// <summary>
		/// Relative precision of a double (the gap between 1 and the next double).
		/// </summary>
		public const double Epsilon = 2.220446049250313e-16;

		/// <summary>
		/// Tolerance of <see cref="Equals(double, double)"/>, relative to the values above 1.
		/// </summary>
		private const double DefaultTolerance = 1e-12;

		public static readonly double InvSqrt2 = 1.0 / System.Math.Sqrt(2.0);

		/// <summary>
		/// 10 to the power of the index, from 10^0 to 10^308.
		/// </summary>
		public static readonly double[] Powers10 = MakePowers10();

		/// <summary>
		/// Whether the values differ by at most <see cref="DefaultTolerance"/>, relative to the greater of them above 1.
		/// </summary>
		public static bool Equals(double inFirst, double inSecond)
		{
			return EqualsMixed(inFirst, inSecond, DefaultTolerance);
		}

		/// <summary>
		/// Whether the values differ by at most <paramref name="inTolerance"/>.
		/// </summary>
		public static bool Equals(double inFirst, double inSecond, double inTolerance)
		{
			return System.Math.Abs(inFirst - inSecond) <= inTolerance;
		}

		/// <summary>
		/// Whether the values differ by at most <paramref name="inTolerance"/>, absolute below 1 and relative to the greater value above.
		/// </summary>
		public static bool EqualsMixed(double inFirst, double inSecond, double inTolerance)
		{
			double lScale = System.Math.Max(1.0, System.Math.Max(System.Math.Abs(inFirst), System.Math.Abs(inSecond)));
			return System.Math.Abs(inFirst - inSecond) <= inTolerance * lScale;
		}

		public static bool IsFinite(double inValue)
		{
			return !double.IsNaN(inValue) && !double.IsInfinity(inValue);
		}

		public static void Swap(ref double ioFirst, ref double ioSecond)
		{
			Object.Swap(ref ioFirst, ref ioSecond);
		}

		private static double[] MakePowers10()
		{
			double[] lPowers = new double[309];
			for (int i = 0; i < lPowers.Length; ++i)
				lPowers[i] = double.Parse("1e" + i, System.Globalization.CultureInfo.InvariantCulture);
			return lPowers;
		}
	}
}
