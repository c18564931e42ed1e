namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// Window message ids, and the flags telling which messages a locked message loop still
	/// dispatches (paint, mouse, keyboard).
	/// </summary>
	public enum Messages
	{
		#region Flags of a locked message loop

		PAINT = 0x1,
		MOUSE = 0x2,
		KEYBOARD = 0x4,
		/// <summary>
		/// Paints only.
		/// </summary>
		Default = PAINT,
		/// <summary>
		/// Everything but the raw mouse and keyboard input, i.e. paints.
		/// </summary>
		AllButRawHardware = PAINT,

		#endregion

		#region Window messages

		WM_SETFOCUS = 0x0007,
		WM_SETREDRAW = 0x000B,
		WM_PAINT = 0x000F,
		WM_KEYDOWN = 0x0100,
		WM_KEYUP = 0x0101,
		WM_KEYLAST = 0x0109,
		WM_TIMER = 0x0113,
		WM_VSCROLL = 0x0115,
		WM_LBUTTONDBLCLK = 0x0203,
		TVM_DELETEITEM = 0x1101,
		TVM_SETEXTENDEDSTYLE = 0x112C

		#endregion
	}
}
