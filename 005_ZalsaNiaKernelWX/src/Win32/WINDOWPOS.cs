using System;
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// The place of a window that WM_WINDOWPOSCHANGING points to (its lParam); the window takes it as rewritten.
	/// Mono's WinForms sends the same layout.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct WINDOWPOS
	{
		public IntPtr hwnd;
		public IntPtr hwndInsertAfter;
		public int x;
		public int y;
		public int cx;
		public int cy;
		public uint flags;
	}
}
