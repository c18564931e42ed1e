namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Helpers on longs.
	/// </summary>
	public static class Long
	{
		private static readonly string[] unitSymbols = { "B", "KB", "MB", "GB", "TB" };

		/// <summary>
		/// The size in bytes shown in the unit with <paramref name="inDecimalCount"/> decimals, e.g. "1.50 MB".
		/// </summary>
		public static string GetReadableFileSize(long inSize, ByteUnit inUnit, int inDecimalCount)
		{
			double lSize = inSize / System.Math.Pow(1024, (int)inUnit);
			return lSize.ToString("F" + inDecimalCount) + " " + unitSymbols[(int)inUnit];
		}
	}
}
