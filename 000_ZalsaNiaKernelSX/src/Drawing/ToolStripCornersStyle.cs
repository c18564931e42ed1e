using System;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// The corners of a tool strip drawn cut.
	/// </summary>
	[Flags]
	public enum ToolStripCornersStyle
	{
		None = 0,
		LeftTop = 1,
		RightTop = 2,
		LeftBottom = 4,
		RightBottom = 8
	}
}
