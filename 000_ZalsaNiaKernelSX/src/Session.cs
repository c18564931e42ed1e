namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Starts the kernel: the sessions of its namespaces.
	/// </summary>
	public static class Session
	{
		public static void Start()
		{
			Diagnostics.Session.Start();
			Threading.Session.Start();
			IO.Session.Start();
			Drawing.Session.Start();
		}
	}
}
