namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// Window message ids of the mouse.
	/// </summary>
	public enum Msgs
	{
		WM_MOUSEACTIVATE = 0x0021,
		WM_MOUSEMOVE = 0x0200
	}
}
