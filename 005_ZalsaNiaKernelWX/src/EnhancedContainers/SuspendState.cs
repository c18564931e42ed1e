namespace ZalsaNia.Kernel.WX.EnhancedContainers
{
	/// <summary>
	/// Suspension state of an enhanced container (a dialog suspended by another one, a view).
	/// </summary>
	internal enum SuspendState : byte
	{
		/// <summary>The container runs normally.</summary>
		None = 0,

		/// <summary>Same as None, as the pane code names it.</summary>
		NotSuspended = None,

		/// <summary>Same as None, as the container code names it.</summary>
		Resumed = None,

		/// <summary>The container is suspended and stays visible.</summary>
		Default,

		/// <summary>The container is suspended and hidden.</summary>
		Hidden
	}
}
