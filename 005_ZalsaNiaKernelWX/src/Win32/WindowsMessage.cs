namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// Window message ids.
	/// </summary>
	public enum WindowsMessage
	{
		WM_TIMER = 0x0113,
		WM_VSCROLL = 0x0115
	}
}
