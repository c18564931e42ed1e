namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// Drawing options given on the command line of the application.
	/// </summary>
	public static class CommandLineOptions
	{
		/// <summary>
		/// Makes the dark theme the default one.
		/// </summary>
		public static bool ForceDarkTheme { get; set; }

		public static bool IsInNDunesMaterialMode { get; set; }

		public static bool IsOpenCLDisabled { get; set; }

		public static bool IsOpenGLDisabled { get; set; }

		/// <summary>
		/// 0 outside automated UI tests.
		/// </summary>
		public static int TestCompleteMode { get; set; }
	}
}
