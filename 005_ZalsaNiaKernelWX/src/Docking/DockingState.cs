namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Defines the docking location option of a toolwindow.
	/// </summary>
	public enum DockingState : byte
	{
      /// <summary>Indicates that no docking state is defined.</summary>
		None = 0,

      /// <summary>Indicates that the pane is floating, that is not docked.</summary>
      Floating,

		/// <summary>Indicates that the pane is docked at the top of the document window.</summary>
		Top,

		/// <summary>Indicates that the pane is docked at the bottom of the document window.</summary>
		Bottom,

		/// <summary>Indicates that the pane is docked at the left of the document window.</summary>
		Left,

		/// <summary>Indicates that the pane is docked at the right of the document window.</summary>
		Right
	}
}
