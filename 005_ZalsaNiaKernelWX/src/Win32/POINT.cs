namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// A point in screen or client coordinates.
	/// </summary>
	public struct POINT
	{
		public int x;
		public int y;

		public POINT(int inX, int inY)
		{
			x = inX;
			y = inY;
		}
	}
}
