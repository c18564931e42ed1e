namespace ZalsaNia.Kernel.WX.Printing
{
	/// <summary>
	/// How the colours of a document are printed.
	/// </summary>
	public enum ColorMapping
	{
		/// <summary>In colour.</summary>
		Color,

		/// <summary>In grey levels.</summary>
		GreyLevels,

		/// <summary>In black and white only.</summary>
		BlackAndWhite
	}
}
