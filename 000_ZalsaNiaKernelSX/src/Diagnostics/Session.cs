namespace ZalsaNia.Kernel.SX.Diagnostics
{
	/// <summary>
	/// Starts the diagnostics of the process.
	/// </summary>
	public static class Session
	{
		/// <summary>
		/// Starts keeping the last lines of the log, for error reports.
		/// </summary>
		public static void Start()
		{
			Trace.StartLastEntriesTraceListener();
		}
	}
}
