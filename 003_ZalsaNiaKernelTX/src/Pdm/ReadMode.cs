namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Enumerated values to implement the read mode of PDM.</summary>
	public enum ReadMode : byte
	{
		/// <summary>Open mode.</summary>
		Open,

		/// <summary>Consult mode.</summary>
		Consult,

		/// <summary>Analyze mode.</summary>
		Analyze,

		/// <summary>Explore mode.</summary>
		Explore,

		/// <summary>Explore mode Web providers.</summary>
		ExploreWeb,

		/// <summary>
		/// Modes of reading the application asks for.
		/// </summary>
		Default,
		Normal,
		Update
	}
}
