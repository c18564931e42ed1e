namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Level of the user: advanced users see the advanced commands.
	/// </summary>
	public static class UserLevel
	{
		private static bool? isAdvanced;

		/// <summary>
		/// Advanced as set for this session, else as configured.
		/// </summary>
		public static bool IsAdvanced
		{
			get { return isAdvanced ?? Config.GetBoolValue(typeof(UserLevel), "IsAdvanced", false); }
			internal set { isAdvanced = value; }
		}
	}
}
