/*
 * Installs InstallShield-packaged updates from the default server. It extracts the downloaded .exe
 * into a temp folder and then runs the extracted Setup.exe, silently when QuietMode is set; other
 * file types go to the base install logic. The constructors fix the major version at 6 unless one
 * is given. The overload that takes a product code marks the update as reinstalling, so the .exe
 * step reports success without running anything. A failed silent setup either fails outright when
 * the program runs silently or, after the user chooses Retry, is rerun interactively.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ZalsaNia.Deployment.TX;
using ZalsaNia.Deployment.TX.Updates;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.WX;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;
using Process = System.Diagnostics.Process;

namespace ZalsaNia.Deployment.Update.Updates
{
    //------------------------------------------------------------------------------------------------------------
	internal class ZalsaNiaInstallShieldUpdate : BaseUpdate
	{
		// Set when a product code is given: the .exe is not run
		private bool reinstalls;
		//---------------------------------------------------------------------
		public ZalsaNiaInstallShieldUpdate(string inUpdatePrefix, ZalsaNia.Deployment.TX.Platform inPlatform, int inMinor, UpdateType inUpdateType, params Executable[] inExecutables)
			: base(UpdateStore.DefaultFtpServer, inUpdatePrefix, inProductCode: null, inPlatform: inPlatform, inMajor: 6, inMinor: inMinor, inUpdateType: inUpdateType, inExecutables: inExecutables)
		{
		}
		//---------------------------------------------------------------------
		public ZalsaNiaInstallShieldUpdate(string inUpdatePrefix, ZalsaNia.Deployment.TX.Platform inPlatform, int inMajor, int inMinor, UpdateType inUpdateType, params Executable[] inExecutables)
			: base(UpdateStore.DefaultFtpServer, inUpdatePrefix, inProductCode: null, inPlatform: inPlatform, inMajor: inMajor, inMinor: inMinor, inUpdateType: inUpdateType, inExecutables: inExecutables)
		{
		}
		//---------------------------------------------------------------------
		public ZalsaNiaInstallShieldUpdate(string inUpdatePrefix, string inProductCode, ZalsaNia.Deployment.TX.Platform inPlatform, int inMinor, UpdateType inUpdateType, params Executable[] inExecutables)
			: base(UpdateStore.DefaultFtpServer, inUpdatePrefix, inProductCode: inProductCode, inPlatform: inPlatform, inMajor: 6, inMinor: inMinor, inUpdateType: inUpdateType, inExecutables: inExecutables)
		{
			reinstalls = true;
		}
		//---------------------------------------------------------------------
		protected override InstallResult InstallImpl(UpdateFile inUpdateFile)
		{
			if (inUpdateFile.FilePath.EndsWith(".exe"))
			{
				if (reinstalls)
					return InstallResult.Succeeded;

				// Extract InstallShield .exe to temp folder (instead of installing)
				string tempFolder = System.IO.Path.GetTempPath() + '\\' + inUpdateFile.Name;

				Trace.WriteTimeAndLine("ZalsaNiaInstallShieldUpdate.InstallImpl: TempFolder " + tempFolder);
				// The -extract_all switch unpacks the package instead of installing it. A non-zero
				// exit code or a failure to start the process fails the install with the log
				// shown.
				ProcessStartInfo processStartInfo = new
                    ProcessStartInfo(inUpdateFile.FilePath, "-extract_all:\"" + tempFolder + "\"");
				processStartInfo.UseShellExecute = false;
				Trace.WriteTimeAndLine("ZalsaNiaInstallShieldUpdate.InstallImpl: Extract " + processStartInfo.FileName + " " + processStartInfo.Arguments);
				try
				{
					Process process = Process.Start(processStartInfo);
					process.WaitForExit();
					Trace.WriteTimeAndLine("ZalsaNiaInstallShieldUpdate.InstallImpl: ExitCode " + process.ExitCode.ToString());
					if (process.ExitCode != 0)
					{
						return InstallResult.FailedShowLog;
					}
				}
				catch (Exception exception)
				{
					Trace.WriteTimeAndLine("ZalsaNiaInstallShieldUpdate.InstallImpl: Exception " + exception.ToString());
					return InstallResult.FailedShowLog;
				}

				// Install from setup.exe in temp folder
                string setup = tempFolder + "\\Disk1\\Setup.exe";
                // Extraction must have produced Disk1\Setup.exe under the temp folder; any other
                // layout fails here.
                if (!System.IO.File.Exists(setup))
                {
					Trace.WriteTimeAndLine("ZalsaNiaInstallShieldUpdate.InstallImpl: extracted file doesn't exist " + setup);
					return InstallResult.FailedShowLog;
                }
				// Loops until setup exits with 0. Each failure either ends the install or, on
				// Retry, reruns setup with QuietMode cleared, so later attempts show the installer
				// UI and the user is asked again after each failure.
				while (true)
				{
					processStartInfo = new ProcessStartInfo(setup, QuietMode ? "/s" : string.Empty);
					processStartInfo.UseShellExecute = false;
					Trace.WriteTimeAndLine("ZalsaNiaInstallShieldUpdate.InstallImpl: Setup " + processStartInfo.FileName + " " + processStartInfo.Arguments);
					Process process = Process.Start(processStartInfo);
					process.WaitForExit();
					Trace.WriteTimeAndLine("ZalsaNiaInstallShieldUpdate.InstallImpl: ExitCode " + process.ExitCode.ToString());
					if (process.ExitCode == 0)
						break;

					// When the program runs silently, no dialog is shown and the result is plain
					// Failed rather than FailedShowLog.
					if (Program.IsSilent)
						return InstallResult.Failed;

					if (ZalsaNia.Kernel.WX.MessageBox.Show(Resources.Manager.GetString("Installation has failed. In order to diagnose the problem, installation is going to be launched in non-silent mode. Click Retry, then click Next for each step."), "ZalsaNia'Update", MessageBoxButtons.RetryCancel, MessageBoxIcon.Asterisk) != DialogResult.Retry)
					{
						Trace.WriteTimeAndLine("ZalsaNiaInstallShieldUpdate.InstallImpl: Cancel");
						return InstallResult.FailedShowLog;
					}

					Trace.WriteTimeAndLine("ZalsaNiaInstallShieldUpdate.InstallImpl: Retry without QuietMode");
					// QuietMode stays false after this point, so the next pass starts setup
					// without /s.
					QuietMode = false;
				}

				return InstallResult.Succeeded;
			}
			else
				return base.InstallImpl(inUpdateFile);
		}
	}
}
