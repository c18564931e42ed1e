namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// The range, page and position of a scroll bar, as <see cref="User32.GetScrollInfo"/> fills it.
	/// </summary>
	public struct SCROLLINFO
	{
		public uint cbSize;
		public uint fMask;
		public int nMin;
		public int nMax;
		public uint nPage;
		public int nPos;
		public int nTrackPos;
	}
}
