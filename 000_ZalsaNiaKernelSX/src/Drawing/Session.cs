namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// Session of the drawing services.
	/// </summary>
	public static class Session
	{
		/// <summary>
		/// Reads the screen resolution the scaled sizes derive from.
		/// </summary>
		public static void Start()
		{
			DpiHelper.Initialize();
		}
	}
}
