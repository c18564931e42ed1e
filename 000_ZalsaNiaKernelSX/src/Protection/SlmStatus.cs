namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// State of the floating licence service of this computer, as the licence runtime reports it.
	/// </summary>
	public enum SlmStatus
	{
		/// <summary>
		/// The licence runtime is not installed.
		/// </summary>
		SlmDisabled = 0,

		/// <summary>
		/// Installed, but not started: no licence server can be reached.
		/// </summary>
		SlmEnabled = 1,

		/// <summary>
		/// Started: the declared licence servers can be asked.
		/// </summary>
		SlmStarted = 2
	}
}
