using System;
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// The operating system the application runs on.
	/// </summary>
	public sealed class OperatingSystemVersion
	{
		[DllImport("dwmapi.dll")]
		private static extern int DwmIsCompositionEnabled(out bool outEnabled);

		private readonly OperatingSystem system = System.Environment.OSVersion;

		public System.Version Version => system.Version;

		/// <summary>
		/// Whether the system is Windows (NT); else Unix or macOS under Mono.
		/// </summary>
		internal bool IsWindows => system.Platform == PlatformID.Win32NT;

		/// <summary>
		/// Whether the system is Windows Vista (6.0) or later, or not Windows.
		/// </summary>
		public bool IsAtLeastVista => !IsWindows || system.Version.Major >= 6;

		/// <summary>
		/// Whether Windows draws the windows with desktop composition (Aero).
		/// </summary>
		public bool IsAeroActivated
		{
			get
			{
				if (!IsWindows || system.Version.Major < 6)
					return false;
				return DwmIsCompositionEnabled(out bool lEnabled) == 0 && lEnabled;
			}
		}

		/// <summary>
		/// Name and version of the system, with its service pack when asked.
		/// </summary>
		public string GetReadableName(bool inWithServicePack)
		{
			string lName = (IsWindows ? "Windows" : system.Platform.ToString()) + " " + system.Version;
			return inWithServicePack && !string.IsNullOrEmpty(system.ServicePack) ? lName + " " + system.ServicePack : lName;
		}
	}
}
