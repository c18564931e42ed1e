namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>Enumerates the possible states of the "Pin" button in a <see cref="Dialog"/> box.</summary>
	public enum DialogPinButtonState : byte
	{
		/// <summary>Indicates that no button has to be shown.</summary>
		None = 0,

		/// <summary>Indicates the pinned state of the "Pin" button.</summary>
		Pinned = 1,

		/// <summary>Indicates the not pinned state of the "Pin" button.</summary>
		NotPinned = 2,

		/// <summary>
		/// The same as <see cref="None"/>: the dialog defines no pin state, so it has no pin button.
		/// </summary>
		Undefined = None
	}
}
