using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.Win32;
using Object = System.Object;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Command for launching update process.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public sealed class CheckForUpdatesCommand : MenuCommand
	{
		#region Champs

		/// <summary>
		/// When true, messages that only inform the user are suppressed, so a background check at
		/// launch stays silent.
		/// </summary>
		private bool startup;

		#endregion

		#region Methodes statiques

		/// <summary>
		/// Gets ZalsaNia'Update install directory.
		/// </summary>
		private static RegistryKey GetZalsaNiaUpdateKey(out string outInstallDir)
		{
			RegistryKey registryKey = null;
			string regKey = @"SOFTWARE\ZALSANIA\ZalsaNia'Update";

			// Init
			outInstallDir = null;

			// Check wow6432node
			if (Kernel.SX.Diagnostics.Process.IsWow64)
			{
				// Try 64 bit
				try
				{
					// A WOW64 process first reads the 64-bit registry view, because a 32-bit
					// process would otherwise be redirected to Wow6432Node.
					registryKey = Advapi32.OpenSubKey(Registry.LocalMachine, regKey, false,
						Win32.Advapi32.RegWow64Options.KEY_WOW64_64KEY);
					if (registryKey != null)
					{
						outInstallDir = registryKey.GetValue("INSTALLDIR") as string;
					}
				}
				catch
				{ }

				// If it fails, try 32 bit (nightly build, dev versions...)
				if (outInstallDir == null)
				{
					try
					{
						registryKey = Advapi32.OpenSubKey(Registry.LocalMachine, regKey, false,
							Win32.Advapi32.RegWow64Options.KEY_WOW64_32KEY);
						if (registryKey == null)
							return null;
						outInstallDir = registryKey.GetValue("INSTALLDIR") as string;
					}
					catch
					{
						return null;
					}
				}

			}
			// No wow6432node
			else
			{
				try
				{
					registryKey = Registry.LocalMachine.OpenSubKey(regKey);
					if (registryKey == null)
						return null;
					outInstallDir = registryKey.GetValue("INSTALLDIR") as string;
				}
				catch
				{
					return null;
				}
			}

			// Return
			return registryKey;
		}

		/// <summary>
		/// Get ZalsaNia'Update executable path.
		/// </summary>
		private static string GetZalsaNiaUpdatePath()
		{
			string installDir;
			RegistryKey registryKey = GetZalsaNiaUpdateKey(out installDir);
			if (registryKey == null)
				return null;

			// Close reg key
			registryKey.Close();

			// Check
			if (string.IsNullOrEmpty(installDir))
				return null;

			// Make path
			return installDir + @"bin/ZalsaNia.Update.exe";
		}

		private static bool DoesZalsaNiaUpdateChecksAtStartup()
		{
			// Get reg key
			string installDir;
			RegistryKey registryKey = GetZalsaNiaUpdateKey(out installDir);
			if (registryKey == null)
				return false;

			// Get "ChecksAtStartup"
			Object value = registryKey.GetValue("ChecksAtStartup");
			registryKey.Close();

			// Check
			return value == null || (string)value == "True";
		}

		/// <summary>
		/// Starts ZalsaNia'Update executable, if not running and checks for updates.
		/// </summary>
		public static void StartCheckForUpdates()
		{
			// Development builds never launch the updater at startup.
			if (ZalsaNia.Kernel.SX.Version.IsCurrentDevelopment)
				return;

			// Check if ZalsaNia'Update is set to check updates
			if (!DoesZalsaNiaUpdateChecksAtStartup())
				return;

			// Start checking with startup parameter
			CheckForUpdatesCommand checkForUpdatesCommand = new CheckForUpdatesCommand(true);
			checkForUpdatesCommand.DoInvoke();
		}

		#endregion

		#region Constructors

		public CheckForUpdatesCommand()
			: base()
		{
			// Only the parameterless constructor sets the Stackable mode; the startup constructor
			// keeps the default.
			InvokingMode = CommandInvokingMode.Stackable;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inStartup">Specifies if it is at ZalsaNiaHost startup.</param>
		public CheckForUpdatesCommand(bool inStartup)
			: base()
		{
			startup = inStartup;
		}

		#endregion

		#region Proprietes
		protected override bool NeedsCurrentDocument => false;

		protected override bool ModifiesCurrentDocument => false;

		protected override bool SupportsPdmExplorerMode => true;
		#endregion

		#region Methodes surchargees

		/// <summary>
		/// Executes the command.
		/// </summary>
		protected override void Invoke()
		{
			// Check process is already running
			Process[] processes;
			try
			{
				processes = Process.GetProcessesByName("ZalsaNia.Update");
			}
			catch (Exception ex)
			{
				Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(ex.ToString());
				return;
			}

			// Only one updater instance is allowed. A manual request tells the user, while a
			// startup check exits silently.
			if (processes.Length != 0)
			{
				if (!startup)
					Reporting.ReportInformation(Resources.Manager.GetString("ZalsaNia'Update is already running."));
				return;
			}

			// Try to get ZalsaNia'Update path and check it
			string path = GetZalsaNiaUpdatePath();
			if (path == null || !File.Exists(path))
			{
				if (!startup)
					Reporting.ReportInformation(Resources.Manager.GetString("Unable to start ZalsaNia'Update. Please check ZalsaNia'Update installation."));
				return;
			}

			// Build Process Info
			ProcessStartInfo processStartInfo = new ProcessStartInfo(path) { UseShellExecute = true };
			if (startup)
				processStartInfo.Arguments = "/startup /version " + Kernel.SX.Version.Current.GetMajorMinorString();
			else
			{
				// Elevation is requested only on a manual run, so the startup check never shows an
				// elevation prompt.
				if (Kernel.SX.Environment.OSVersion.IsAtLeastVista) // Vista or later
					processStartInfo.Verb = "runas"; // launch ZalsaNiaUpdate with administrator elevation to perform synchronization and updating ZalsaNia
				processStartInfo.Arguments = "/version " + Kernel.SX.Version.Current.GetMajorMinorString();
			}

			// Start Process
			Application.LockMessages();
			try
			{
				Process.Start(processStartInfo);
				Application.UnlockMessages();
			}
			catch (Exception ex)
			{
				Application.UnlockMessages();
				Kernel.SX.Diagnostics.Trace.WriteTimeAndLine("CheckForUpdatesCommand.Invoke: " + ex.ToString());
				Reporting.ReportError(ex.Message);
			}
		}

		#endregion
	}
}
