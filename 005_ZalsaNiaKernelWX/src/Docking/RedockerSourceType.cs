namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// What a <see cref="Redocker"/> drags.
	/// </summary>
	internal enum RedockerSourceType : byte
	{
		/// <summary>A document page dragged out of a central tab control.</summary>
		CentralContent,

		/// <summary>One content dragged by its tab out of a content window.</summary>
		ContentInsideWindow,

		/// <summary>A whole content window dragged by its caption.</summary>
		ContentWindow,

		/// <summary>A floating form with every window it holds.</summary>
		FloatingForm
	}
}
