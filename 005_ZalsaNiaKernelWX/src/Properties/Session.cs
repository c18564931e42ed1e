namespace ZalsaNia.Kernel.WX.Properties
{
	/// <summary>
	/// Session of the property editors; both methods do nothing (the store finds the editing control managers itself).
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
