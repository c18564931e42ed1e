using System;

namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// The parts of a <see cref="SCROLLINFO"/> asked for.
	/// </summary>
	[Flags]
	public enum ScrollInfoMask : uint
	{
		SIF_RANGE = 0x1,
		SIF_PAGE = 0x2,
		SIF_POS = 0x4,
		SIF_DISABLENOSCROLL = 0x8,
		SIF_TRACKPOS = 0x10
	}
}
