namespace ZalsaNia.Kernel.WX.EnhancedContainers
{
	/// <summary>
	/// Error state of the controls under a pane title.
	/// </summary>
	public enum ErrorState : byte
	{
		/// <summary>No state is shown.</summary>
		None = 0,

		/// <summary>Every control holds a valid value.</summary>
		Valid,

		/// <summary>A required control is empty.</summary>
		Empty,

		/// <summary>A control holds a wrong value.</summary>
		Error
	}
}
