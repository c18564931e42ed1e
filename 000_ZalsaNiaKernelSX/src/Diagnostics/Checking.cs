namespace ZalsaNia.Kernel.SX.Diagnostics
{
	/// <summary>
	/// Whether the developer checks are on: in debug builds.
	/// </summary>
	public static class Checking
	{
#if DEBUG
		public static bool IsOn { get; internal set; } = true;
#else
		public static bool IsOn { get; internal set; }
#endif
	}
}
