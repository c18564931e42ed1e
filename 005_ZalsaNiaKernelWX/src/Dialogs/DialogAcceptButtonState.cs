namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>Enumerates the possible states of the "Accept" button in a <see cref="Dialog"/> box.</summary>
	public enum DialogAcceptButtonState : byte
	{
		/// <summary>
		/// No state yet: the tool strip has not read the dialog's.
		/// </summary>
		Unrelevant = 0,

		/// <summary>Indicates the final state of the "Accept" button.</summary>
		OK = 1,

		/// <summary>Indicates the transitional state of the "Next" button.</summary>
		Next
	}
}
