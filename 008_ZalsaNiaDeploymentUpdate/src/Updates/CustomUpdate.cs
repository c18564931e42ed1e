/*
 * Installs an update by running its downloaded .exe with the command-line arguments stored at
 * construction, and judges success by a required exit code. Any other file type is handed to the
 * base install logic. The server, update prefix, platform, version and executables are passed to
 * the base constructor with no product code.
 */
using System;
using System.Diagnostics;
using ZalsaNia.Deployment.TX;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Deployment.TX.Updates;
using ZalsaNia.Kernel.SX.Diagnostics;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;
using Process = System.Diagnostics.Process;

namespace ZalsaNia.Deployment.Update.Updates
{
    //------------------------------------------------------------------------------------------------------------
	internal class CustomUpdate : BaseUpdate
	{
		private string				commandArguments;
		private int					requiredExitCode;
		//---------------------------------------------------------------------
		public CustomUpdate(FtpServer inFtpServer, string inUpdatePrefix, 
			ZalsaNia.Deployment.TX.Platform inPlatform, int inMajor, int inMinor, string inCommandArgs, int inRequiredExitCode, UpdateType inUpdateType, params Executable[] inExecutables)
			: base(inFtpServer, inUpdatePrefix, inProductCode: null, inPlatform: inPlatform, inMajor: inMajor, inMinor: inMinor, inUpdateType: inUpdateType, inExecutables: inExecutables)
		{
			FtpServer		= inFtpServer;
			commandArguments = inCommandArgs;
			requiredExitCode = inRequiredExitCode;
		}
		//---------------------------------------------------------------------
		protected override InstallResult InstallImpl(UpdateFile inUpdateFile)
		{
			// Only .exe files are run here. The process starts without the shell and is awaited
			// synchronously, so the install step blocks until it exits.
			if (inUpdateFile.FilePath.EndsWith(".exe"))
			{
				ProcessStartInfo processStartInfo = new ProcessStartInfo(inUpdateFile.FilePath, commandArguments);
				processStartInfo.UseShellExecute = false;
				Process process;
				try
				{
					process = Process.Start(processStartInfo);
				}
				catch (Exception exception)
				{
					Trace.WriteTimeAndLine("CustomUpdate.InstallImpl: Exception " + exception.Message);
					return InstallResult.FailedShowLog;
				}
				process.WaitForExit();
				Trace.WriteTimeAndLine("CustomUpdate.InstallImpl: ExitCode " + process.ExitCode.ToString());
				// Any exit code other than the configured one fails the install with the log
				// shown. UpdateStore sets the configured code to 0 when the registry value is
				// missing.
				if (process.ExitCode != requiredExitCode)
				{
					return InstallResult.FailedShowLog;
				}
				return InstallResult.Succeeded;
			}
			else
				return base.InstallImpl(inUpdateFile);
		}
	}
}
