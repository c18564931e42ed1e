namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// A rectangle given by its edges.
	/// </summary>
	public struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}
}
