using System;

namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// What <see cref="Gdi32.CreateBrushIndirect"/> makes a brush of: a style (0 solid, 3 pattern), a
	/// color (0x00BBGGRR) and, for a pattern, the bitmap handle.
	/// </summary>
	public struct LOGBRUSH
	{
		public uint lbStyle;
		public uint lbColor;
		public IntPtr lbHatch;
	}
}
