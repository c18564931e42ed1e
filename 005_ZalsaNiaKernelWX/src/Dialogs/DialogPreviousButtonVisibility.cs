namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>Represents the visibility of the "Previous" button in a wizard dialog box.</summary>
	public enum DialogPreviousButtonVisibility : byte
	{
		/// <summary>Indicates that the "Previous" button is never visible.</summary>
		Never = 1,

		/// <summary>Indicates that the "Previous" button is not visible if there is only one dialog visited up to now.</summary>
		IfRequired,

		/// <summary>Indicates that the "Previous" button is always visible.</summary>
		Always
	}
}
