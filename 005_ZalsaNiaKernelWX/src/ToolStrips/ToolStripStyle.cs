namespace ZalsaNia.Kernel.WX.ToolStrips
{
	/// <summary>
	/// How <see cref="ToolStripRenderer"/> paints the background of a tool strip.
	/// </summary>
	public enum ToolStripStyle
	{
		Filled,
		Flat,
		Gradient,
		InvertedGradient,
		DoubleGradient,
		Hatched,
		Dialog,
		DialogGradient
	}
}
