namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// Application-wide colors read from the current theme. Older versions kept them in the
	/// settings under this type.
	/// </summary>
	public static class ApplicationColors
	{
		public static Color DocumentBackgroundTopColor => ThemeManager.CurrentTheme.GetColor("systemcolors_documentbackgroundtop", new Color(74, 101, 151));

		public static Color DocumentBackgroundBottomColor => ThemeManager.CurrentTheme.GetColor("systemcolors_documentbackgroundbottom", new Color(231, 228, 228));
	}
}
