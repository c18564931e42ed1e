namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// Line steps of a WM_VSCROLL/WM_HSCROLL message.
	/// </summary>
	public enum ScrollDirection
	{
		SB_LINEUP = 0,
		SB_LINEDOWN = 1
	}
}
