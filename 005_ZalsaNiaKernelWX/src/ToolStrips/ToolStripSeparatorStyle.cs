namespace ZalsaNia.Kernel.WX.ToolStrips
{
	/// <summary>
	/// How <see cref="ToolStripRenderer"/> paints a separator.
	/// </summary>
	public enum ToolStripSeparatorStyle
	{
		None,
		Simple,
		Double
	}
}
