namespace ZalsaNia.Kernel.WX.EnhancedContainers
{
	/// <summary>
	/// Whether an enhanced container is suspended: a suspended container is not loaded, its events are not
	/// raised and its controls wait, hidden or not, to be resumed.
	/// </summary>
	public enum SuspendState
	{
		/// <summary>
		/// Not suspended.
		/// </summary>
		None,
		/// <summary>
		/// Suspended and left in place.
		/// </summary>
		Default,
		/// <summary>
		/// Suspended and hidden.
		/// </summary>
		Hidden,
		/// <summary>
		/// No longer suspended: shown again where it was.
		/// </summary>
		NotSuspended,
		/// <summary>
		/// Running again after a suspension: loaded, with the focus given back.
		/// </summary>
		Resumed
	}
}
