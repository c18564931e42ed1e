using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace ZalsaNia.Kernel.SX.Diagnostics
{
	/// <summary>
	/// The current process and the starting of others.
	/// </summary>
	public static class Process
	{
		[DllImport("libc")]
		private static extern uint geteuid();

		/// <summary>
		/// Whether this process has administrator rights: on Unix, whether it runs as root.
		/// </summary>
		public static bool IsProcessElevated
		{
			get
			{
				if (!Environment.OSVersion.IsWindows)
					return geteuid() == 0;
				using (WindowsIdentity lIdentity = WindowsIdentity.GetCurrent())
					return new WindowsPrincipal(lIdentity).IsInRole(WindowsBuiltInRole.Administrator);
			}
		}

		/// <summary>
		/// Whether this is a 32-bit process on a 64-bit system.
		/// </summary>
		public static bool IsWow64 => System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess;

		/// <summary>
		/// The processor of the machine, as Linux describes it in /proc/cpuinfo.
		/// </summary>
		public static XK.CpuCaps.CpuInfo CpuInfo
		{
			get { return new XK.CpuCaps.CpuInfo(File.Exists("/proc/cpuinfo") ? File.ReadAllLines("/proc/cpuinfo") : new string[0]); }
		}

		/// <summary>
		/// Whether the shell can open <paramref name="inPath"/>: an existing file or folder, or a web address.
		/// </summary>
		public static bool CanStartWithShellExecute(string inPath)
		{
			return !string.IsNullOrEmpty(inPath) && (File.Exists(inPath) || Directory.Exists(inPath)
				|| (Uri.TryCreate(inPath, UriKind.Absolute, out Uri lUri) && !lUri.IsFile));
		}

		/// <summary>
		/// Opens <paramref name="inPath"/> (a program, document or address) with the shell.
		/// </summary>
		public static void StartWithShellExecute(string inPath)
		{
			StartWithShellExecute(inPath, string.Empty);
		}

		public static void StartWithShellExecute(string inPath, string inArguments)
		{
			// Mono's shell runs a document itself (access denied): there the desktop's opener opens documents and folders.
			if (Type.GetType("Mono.Runtime") != null && (Directory.Exists(inPath) || File.Exists(inPath) && !inPath.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)))
			{
				System.Diagnostics.Process.Start(new ProcessStartInfo("xdg-open", "\"" + inPath + "\"") { UseShellExecute = false });
				return;
			}
			System.Diagnostics.Process.Start(new ProcessStartInfo(inPath, inArguments) { UseShellExecute = true });
		}
	}
}
