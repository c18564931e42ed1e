namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Level of the user: advanced users see the advanced commands.
	/// </summary>
	public static class UserLevel
	{
		public static bool IsAdvanced
		{
			get { return Config.GetBoolValue(typeof(UserLevel), "IsAdvanced", false); }
		}
	}
}
