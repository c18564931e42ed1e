namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// The icon of a message box; same values as System.Windows.Forms.MessageBoxIcon.
	/// </summary>
	public enum MessageBoxIcon
	{
		None = 0,
		Hand = 0x10,
		Error = Hand,
		Stop = Hand,
		Question = 0x20,
		Exclamation = 0x30,
		Warning = Exclamation,
		Asterisk = 0x40,
		Information = Asterisk
	}
}
