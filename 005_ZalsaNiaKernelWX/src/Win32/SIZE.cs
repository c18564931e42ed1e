namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// A width and a height.
	/// </summary>
	public struct SIZE
	{
		public int cx;
		public int cy;

		public SIZE(int inWidth, int inHeight)
		{
			cx = inWidth;
			cy = inHeight;
		}
	}
}
