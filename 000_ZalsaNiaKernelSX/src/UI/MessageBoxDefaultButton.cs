namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// The button a message box focuses first; same values as System.Windows.Forms.MessageBoxDefaultButton.
	/// </summary>
	public enum MessageBoxDefaultButton
	{
		Button1 = 0,
		Button2 = 0x100,
		Button3 = 0x200
	}
}
