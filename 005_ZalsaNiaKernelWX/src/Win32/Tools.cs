using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// Helpers over the <see cref="User32"/> calls.
	/// </summary>
	public static class Tools
	{
		/// <summary>
		/// Gets the state of the 256 virtual keys (bit 0x80 down, bit 1 toggled), as ToAscii reads it, with
		/// the given key taken as down too (none for Keys.None).
		/// </summary>
		public static byte[] GetKeyState(Keys inKeyDown)
		{
			byte[] lState = new byte[256];
			for (int i = 1; i < 256; i++)
			{
				short lKeyState = User32.GetKeyState(i);
				lState[i] = (byte)((lKeyState < 0 ? 0x80 : 0) | (lKeyState & 1));
			}
			if (inKeyDown != Keys.None)
			{
				lState[(int)inKeyDown & 0xFF] |= 0x80;
			}
			return lState;
		}
	}
}
