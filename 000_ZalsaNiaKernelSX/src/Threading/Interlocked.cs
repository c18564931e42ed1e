namespace ZalsaNia.Kernel.SX.Threading
{
	/// <summary>
	/// Atomic operations System.Threading.Interlocked lacks.
	/// </summary>
	public static class Interlocked
	{
		/// <summary>
		/// Sets <paramref name="ioLocation"/> to <paramref name="inValue"/> when it is greater, atomically.
		/// </summary>
		public static void Max(ref double ioLocation, double inValue)
		{
			double lCurrent = System.Threading.Volatile.Read(ref ioLocation);
			while (inValue > lCurrent)
			{
				double lFound = System.Threading.Interlocked.CompareExchange(ref ioLocation, inValue, lCurrent);
				if (lFound == lCurrent)
					return;
				lCurrent = lFound;
			}
		}
	}
}
