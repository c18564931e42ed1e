using System;

namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// A window message as <see cref="User32.PeekMessage"/> hands it out.
	/// </summary>
	public struct MSG
	{
		public IntPtr hwnd;
		public int message;
		public IntPtr wParam;
		public IntPtr lParam;
		public int time;
		public int pt_x;
		public int pt_y;
	}
}
