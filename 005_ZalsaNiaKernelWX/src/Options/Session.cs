using ZalsaNia.Kernel.SX.Drawing;

namespace ZalsaNia.Kernel.WX.Options
{
	/// <summary>
	/// Session of the options: a theme chosen for the user becomes current when the application ends, before it
	/// restarts.
	/// </summary>
	static class Session
	{
		/// <summary>
		/// Gets or sets the theme the user chose, applied at the end of the session.
		/// </summary>
		internal static Theme NewLocalTheme { get; set; }

		public static void Start()
		{
		}

		public static void End()
		{
			if (NewLocalTheme == null)
				return;

			ThemeManager.SetCurrentTheme(NewLocalTheme);
			NewLocalTheme = null;
		}
	}
}
