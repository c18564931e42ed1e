namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// How <see cref="User32.UpdateLayeredWindow"/> blends a bitmap onto a window.
	/// </summary>
	public struct BLENDFUNCTION
	{
		public const byte AC_BLENDOP_SOURCE_OVER = 0x00;
		public const byte AC_BLENDFLAGS_NONE = 0x00;
		public const byte AC_SRC_ALPHA = 0x01;

		public byte BlendOp;
		public byte BlendFlags;
		public byte SourceConstantAlpha;
		public byte AlphaFormat;
	}
}
