namespace ZalsaNia.Kernel.WX.EnhancedContainers
{
	/// <summary>
	/// The state a pane title shows for the controls of its pane.
	/// </summary>
	public enum ErrorState
	{
		None,
		/// <summary>
		/// Every control has a valid value.
		/// </summary>
		Valid,
		/// <summary>
		/// A required value is missing.
		/// </summary>
		Empty,
		/// <summary>
		/// A value is in error.
		/// </summary>
		Error
	}
}
