namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>Represents the possible ways to close a dialog.</summary>
	internal enum DialogClosureType : byte
	{
		/// <summary>The dialog is being closed by accepting it.</summary>
		Accepted = 1,

		/// <summary>The dialog is being closed by canceling it.</summary>
		Canceled,

		/// <summary>The dialog is being closed by force closing it.</summary>
		Forced
	}
}
