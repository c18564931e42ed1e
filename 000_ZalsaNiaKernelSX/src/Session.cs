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

		/// <summary>
		/// Sets the user level of this session (command line /a): advanced or not.
		/// </summary>
		public static void SetUserLevel(bool inIsAdvanced)
		{
			UserLevel.IsAdvanced = inIsAdvanced;
		}

		/// <summary>
		/// Turns the developer checks of this session on or off (command line /d, /dd).
		/// </summary>
		public static void SetChecking(bool inIsOn)
		{
			Diagnostics.Checking.IsOn = inIsOn;
		}
	}
}
