namespace ZalsaNia.Kernel.WX.ToolStrips
{
	/// <summary>
	/// Window message ids and answers the tool strips test in their window procedures.
	/// </summary>
	internal static class SafeNativeMethods
	{
		public const int WmMouseActivate = 0x0021;
		public const int WmPaint = 0x000F;
		public const int MaActivate = 1;
	}
}
