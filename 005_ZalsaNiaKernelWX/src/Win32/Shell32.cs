using System;

namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// The shell32 calls the product makes, done with managed means so that they also run where there is no
	/// shell32.
	/// </summary>
	public static class Shell32
	{
		/// <summary>
		/// The edges of the desktop an application bar can sit on.
		/// </summary>
		public enum DesktopEdge : uint
		{
			Left = 0,
			Top = 1,
			Right = 2,
			Bottom = 3
		}

		public struct APPBARDATA
		{
			public uint cbSize;
			public IntPtr hWnd;
			public uint uCallbackMessage;
			public uint uEdge;
			public RECT rc;
			public IntPtr lParam;
		}

		/// <summary>
		/// Answers application bar messages. Windows Forms registers no application bar, and knows of none
		/// on the desktop: ABM_GETAUTOHIDEBAR (7) finds none, so every message answers 0.
		/// </summary>
		public static IntPtr SHAppBarMessage(uint inMessage, ref APPBARDATA refData)
		{
			return IntPtr.Zero;
		}
	}
}
