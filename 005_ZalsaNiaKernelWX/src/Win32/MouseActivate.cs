namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// Answers to WM_MOUSEACTIVATE.
	/// </summary>
	public enum MouseActivate
	{
		MA_ACTIVATE = 1,
		MA_ACTIVATEANDEAT = 2
	}
}
