namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// The answer a message box gives; same values as System.Windows.Forms.DialogResult, so the two cast into each other.
	/// </summary>
	public enum DialogResult
	{
		None = 0,
		OK = 1,
		Cancel = 2,
		Abort = 3,
		Retry = 4,
		Ignore = 5,
		Yes = 6,
		No = 7
	}
}
