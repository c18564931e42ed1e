namespace ZalsaNia.Kernel.WX.StartPage
{
	/// <summary>
	/// Session of the start page; both methods do nothing.
	/// </summary>
	static class Session
	{
		public static void Start()
		{
		}

		public static void End()
		{
		}
	}
}
