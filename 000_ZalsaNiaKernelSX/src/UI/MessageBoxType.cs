namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// How a message box is shown: modal, or beside the application, returning at once or
	/// waiting until the box is closed.
	/// </summary>
	public enum MessageBoxType
	{
		Modal,
		Independent,
		IndependentWithWait
	}
}
