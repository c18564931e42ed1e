namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Helpers on values of any type.
	/// </summary>
	public static class Object
	{
		public static void Swap<T>(ref T ioFirst, ref T ioSecond)
		{
			T lFirst = ioFirst;
			ioFirst = ioSecond;
			ioSecond = lFirst;
		}
	}
}
