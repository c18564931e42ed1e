using System;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Math helpers System.Math lacks, and the System.Math functions code that imports this namespace inside its own calls.
	/// </summary>
	public static class Math
	{
		/// <summary>
		/// <paramref name="inValue"/> brought into [<paramref name="inMinimum"/>, <paramref name="inMaximum"/>].
		/// </summary>
		public static T Fit<T>(T inMinimum, T inMaximum, T inValue) where T : IComparable<T>
		{
			if (inValue.CompareTo(inMinimum) < 0)
				return inMinimum;
			return inValue.CompareTo(inMaximum) > 0 ? inMaximum : inValue;
		}

		public static double Abs(double inValue) => System.Math.Abs(inValue);

		public static double Floor(double inValue) => System.Math.Floor(inValue);

		public static double Round(double inValue) => System.Math.Round(inValue);

		public static double Max(double inFirst, double inSecond) => System.Math.Max(inFirst, inSecond);

		public static double Log(double inValue) => System.Math.Log(inValue);

		public static double Sqr(double inValue)
		{
			return inValue * inValue;
		}

		/// <summary>
		/// Swaps the values when needed so that <paramref name="ioFirst"/> is the smaller.
		/// </summary>
		public static void Sort<T>(ref T ioFirst, ref T ioSecond) where T : IComparable<T>
		{
			if (ioFirst.CompareTo(ioSecond) > 0)
				Object.Swap(ref ioFirst, ref ioSecond);
		}
	}
}
