namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// The environment of the application.
	/// </summary>
	public static class Environment
	{
		public static readonly OperatingSystemVersion OSVersion = new OperatingSystemVersion();
	}
}
