namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// The buttons of a message box; same values as System.Windows.Forms.MessageBoxButtons.
	/// </summary>
	public enum MessageBoxButtons
	{
		OK = 0,
		OKCancel = 1,
		AbortRetryIgnore = 2,
		YesNoCancel = 3,
		YesNo = 4,
		RetryCancel = 5
	}
}
