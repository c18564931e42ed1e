using System;
using System.IO;
using ZalsaNia.Kernel.SX.Diagnostics;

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
			try
			{
				if (process != null && !process.HasExited)
				{
					return;
				}
				string lPath = FindKeyboard();
				if (lPath == null)
				{
					return;
				}
				process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(lPath) { UseShellExecute = true });
			}
			catch (Exception lException)
			{
				Trace.WriteTimeAndLine("VirtualKeyboard.Show: " + lException.Message);
				process = null;
			}
		}

		/// <summary>
		/// Closes the keyboard this class started, if it still runs.
		/// </summary>
		public static void Hide()
		{
			try
			{
				if (process != null && !process.HasExited)
				{
					process.CloseMainWindow();
				}
			}
			catch (Exception lException)
			{
				Trace.WriteTimeAndLine("VirtualKeyboard.Hide: " + lException.Message);
			}
			finally
			{
				process = null;
			}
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
