using System;
using System.IO;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// The on-screen keyboard of the system, shown while a text control is edited on a touchscreen (see
	/// <see cref="Application.ManagesVirtualKeyboard"/>): the touch keyboard (TabTip.exe) when the system
	/// has it, else the on-screen keyboard (osk.exe). Where neither exists nothing is shown.
	/// </summary>
	internal static class VirtualKeyboard
	{
		private static System.Diagnostics.Process process;

		/// <summary>
		/// Starts the keyboard unless the one started before still runs.
		/// </summary>
		public static void Show()
		{
			if (process != null && !process.HasExited)
			{
				return;
			}
			string lPath = FindKeyboard();
			process = lPath == null ? null : System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(lPath) { UseShellExecute = true });
		}

		/// <summary>
		/// Closes the keyboard this class started, if it still runs.
		/// </summary>
		public static void Hide()
		{
			if (process != null && !process.HasExited)
			{
				process.CloseMainWindow();
			}
			process = null;
		}

		private static string FindKeyboard()
		{
			string lTabTip = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles), "microsoft shared", "ink", "TabTip.exe");
			if (File.Exists(lTabTip))
			{
				return lTabTip;
			}
			string lOsk = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System), "osk.exe");
			return File.Exists(lOsk) ? lOsk : null;
		}
	}
}
