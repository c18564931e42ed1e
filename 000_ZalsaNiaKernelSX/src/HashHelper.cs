namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Hash codes made of others.
	/// </summary>
	public static class HashHelper
	{
		/// <summary>
		/// Hash code of the ordered pair: (a, b) and (b, a) get different ones.
		/// </summary>
		public static int GetOrderedHashCode(int inFirst, int inSecond)
		{
			unchecked
			{
				return inFirst * 397 ^ inSecond;
			}
		}
	}
}
