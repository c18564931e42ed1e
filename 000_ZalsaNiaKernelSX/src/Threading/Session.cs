namespace ZalsaNia.Kernel.SX.Threading
{
	/// <summary>
	/// Starts the threading of the application.
	/// </summary>
	public static class Session
	{
		/// <summary>
		/// Number of processors parallel computations leave to the rest of the system.
		/// </summary>
		public static int UnusedProcessorCount { get; set; }

		/// <summary>
		/// Makes the calling thread the primary one and reads the configured number of unused processors.
		/// </summary>
		public static void Start()
		{
			Environment.PrimaryThread = System.Threading.Thread.CurrentThread;
			UnusedProcessorCount = Config.GetIntValue(typeof(Session), "UnusedProcessorCount", 0);
		}
	}
}
