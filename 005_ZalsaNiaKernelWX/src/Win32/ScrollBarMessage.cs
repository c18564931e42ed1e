namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// Page steps of a WM_VSCROLL/WM_HSCROLL message.
	/// </summary>
	public enum ScrollBarMessage
	{
		SB_PAGEUP = 2,
		SB_PAGEDOWN = 3
	}
}
