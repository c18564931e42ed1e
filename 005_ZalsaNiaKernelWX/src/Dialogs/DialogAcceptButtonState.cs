namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>Enumerates the possible states of the "Accept" button in a <see cref="Dialog"/> box.</summary>
	public enum DialogAcceptButtonState : byte
	{
		/// <summary>Indicates the final state of the "Accept" button.</summary>
		OK = 1,

		/// <summary>Indicates the transitional state of the "Next" button.</summary>
		Next
	}
}
