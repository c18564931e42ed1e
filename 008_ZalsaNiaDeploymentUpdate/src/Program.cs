/*
 * Runs an updater as a Windows Forms program with no main window. Main scans the raw arguments for
 * silent and elevated flags, relaunches itself elevated when needed, and checks registry
 * permissions and other running instances. It then parses the declared arguments into the shared
 * static start state, reads the access level from the registry, makes sure the download folder
 * exists and shows notifications. The message loop then starts, and Start runs once on the first
 * idle. Start either launches the self-update executable, shows the options, or repeats the check
 * and update forms while Restart is set, and every path ends with Application.Exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Security;
using System.Windows.Forms;

using Microsoft.Win32;

using ZalsaNia.Deployment.Update.Updates;
using ZalsaNia.Deployment.TX;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Extensibility;
using ZalsaNia.Kernel.SX.IO;

using ZalsaNia.Kernel.WX;

using ZalsaNia.Deployment.Update.Forms;
using System.Resources;
using System.Diagnostics.Eventing.Reader;

using Application = System.Windows.Forms.Application;
using MessageBox = ZalsaNia.Kernel.WX.MessageBox;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;
using Directory = System.IO.Directory;
using Path = System.IO.Path;
using String = System.String;
using Object = System.Object;
using Environment = System.Environment;

namespace ZalsaNia.Deployment.Update
{
	/// <summary>
	/// Fournit un point d'entrée pour l'application.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// Flag set: autoupdate, autoupdated and options assign a value and replace any earlier
		/// flags, while startup and scheduled are OR-ed in, so IsSilent can be true together with
		/// AutoUpdate.
		/// </summary>
		private static StartMode startMode = StartMode.Normal;
		private static string startVersion = null;
		private static bool restart = false;
		/// <summary>
		/// Rebuilt in Main from the raw arguments joined by single spaces, e.g. {"/version","7.9"}
		/// gives "/version 7.9". It is passed again when the process relaunches itself elevated.
		/// </summary>
		private static string argumentLine = String.Empty;
		private static bool showAllNotifications = false;

		/// <summary>
		/// Evaluated at most once, even across threads. It is true unless the current process
		/// already runs elevated.
		/// </summary>
		private static readonly Lazy<bool> elevationNeededHandle = new Lazy<bool>(()=>
		{
			if (ZalsaNia.Kernel.SX.Diagnostics.Process.IsProcessElevated)
			{
				return false;
			}
			return true;
		}, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

		/// <summary>
		/// Set only by the raw /elevated scan in Main. When it is true, IsElevationNeeded returns
		/// false without consulting the lazy check.
		/// </summary>
		private static bool isElevated = false;


		/// <summary>
		/// Gives the process an explicit application identity, which the Windows shell uses to
		/// identify this process.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("shell32.dll", SetLastError = true)]
		private static extern void SetCurrentProcessExplicitAppUserModelID([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] String AppID);


		/// <summary>
		/// Point d'entrée principal de l'application.
		/// </summary>
		[STAThread]
		private static void Main(String[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			ZalsaNia.Kernel.WX.Application.Initialize("ZALSANIA", "ZalsaNia'Update");

			// The identity is the company name and application name joined by a dot.
			SetCurrentProcessExplicitAppUserModelID(ZalsaNia.Kernel.SX.UI.Application.CompanyName + "." + ZalsaNia.Kernel.SX.UI.Application.Name);

			ZalsaNia.Kernel.SX.Diagnostics.Session.Start();
			ZalsaNia.Kernel.SX.Diagnostics.Trace.ActivateLog();

			#region Args

			// Silent and elevated flags are read here, before the full command-line parser runs,
			// because the elevation relaunch and the permission dialogs below depend on them.
			Boolean onStartup = false;
			StringBuilder argLineSB = new StringBuilder(argumentLine);

			isElevated = false;
			foreach (String s in args)
			{
				if (s == "/startup" || s == "/scheduled")
				{
					onStartup = true;
				}
				else if (s == "/elevated")
				{
					isElevated = true;
				}
				argLineSB.Append(s);
				argLineSB.Append(" ");
			}

			if (argLineSB.Length > 0)
			{
				// Drops the trailing space added after the last argument. With no arguments the
				// builder stays empty.
				argLineSB.Remove(argLineSB.Length - 1, 1);
			}
			argumentLine = argLineSB.ToString();

			#endregion

			#region Elevated Process

			// Silent runs are not relaunched here. Start relaunches them later, and only if
			// updates were found.
			if (!onStartup)
			{
				if (IsElevationNeeded)
				{
					try
					{
						// Uses the runas verb. Any failure to start, such as a refused elevation
						// prompt, is ignored, and this instance ends either way.
						StartElevatedProcess(Application.ExecutablePath, argumentLine);
					}
					catch
					{
					}
					return;
				}
			}

			#endregion

			// These sessions start only after the elevation decision, so an instance that merely
			// relaunches itself never starts them.
			Kernel.SX.Drawing.Session.Start();
			Kernel.SX.IO.Session.Start();
			Kernel.WX.Session.InitializeSXUI();

			#region Check UAC Permissions (online installation)

			Trace.WriteTimeAndLine("Program.Main: Checking permissions");

			Boolean programPermissions = true;
			try
			{
				// Opening HKCU\SOFTWARE\ZALSANIA for writing is a probe. A SecurityException means
				// the profile cannot write settings, and the program stops.
				RegistryKey software = Registry.CurrentUser.OpenSubKey("SOFTWARE");
				// If SOFTWARE cannot be opened, the probe is skipped and permissions count as
				// granted.
				if (software != null)
				{
					RegistryKey key = software.OpenSubKey("ZALSANIA", true);
					software.Dispose();
				}
			}
			catch (SecurityException)
			{
				Trace.WriteTimeAndLine("Program.Main: No registry permissions");
				programPermissions = false;
			}

			if (!programPermissions)
			{
				// Silent runs stop without any dialog.
				if (!onStartup)
				{
					ZalsaNia.Kernel.WX.MessageBox.Show(Resources.Manager.GetString("Your windows user profile doesn't have the required permissions for updating applications."), "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				return;
			}

			// A 32-bit process on a 64-bit system only gets a warning, and the run continues.
			if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
			{
				if (!onStartup)
				{
					MessageBox.Show(Resources.Manager.GetString("You have installed the 32-bit version of ZalsaNia'Update, it will allow you to update 32-bit programs only. It is recommended to install ZalsaNia'Update in 64 bit mode."), "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			#endregion

			#region Other Instances

			Trace.WriteTimeAndLine("Program.Main: Checking running instances");
			// The process id tells this process apart from other processes with the same name
			// (Mono lists the threads of a process without their ids).
			ProcessThreadCollection thisThreads = Process.GetCurrentProcess().Threads;
			if (thisThreads.Count > 0)
			{
				// Lists every process with this name, including the current one, which the Id
				// comparison below skips.
				Process[] procs = Process.GetProcessesByName("ZalsaNia.Update");
				foreach (Process proc in procs)
				{
					ProcessThreadCollection procThreads = proc.Threads;
					if (procThreads.Count != 0)
					{
						if (proc.Id != Process.GetCurrentProcess().Id)
						{
							// Another instance ends this one at once unless this run has arguments
							// and is elevated or starts with /autoupdate or /autoupdated. In that
							// case it waits up to 30 seconds for the other instance to exit and
							// ends only if it is still running.
							if ((args.Length < 1) || ((!(isElevated || (args[0].StartsWith("/autoupdated") || args[0].StartsWith("/autoupdate")))) || (!proc.WaitForExit(30000))))
							{
								Trace.WriteTimeAndLine(String.Format("Program.Main: Another instance of ZalsaNia'Update is already running. Process id: {0}", proc.Id));
								if (!onStartup)
								{
									ZalsaNia.Kernel.WX.MessageBox.Show(Resources.Manager.GetString("Another instance of ZalsaNia'Update is already running."), "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
								}
								return;
							}
						}
					}
				}
			}

			#endregion

			#region GUI Handle

			// The two handlers below declare and interpret each argument, filling startMode,
			// startVersion and UpdateManager settings. When the parse reports failure, the program
			// stops after tracing.
			if(!ZalsaNia.Kernel.WX.Application.ParseCommandLine(args,Application_DeclaringCommandLine, Application_ParsingCommandLine))
			{
				Trace.WriteTimeAndLine("Invalid arguments.");
				return;
			}

			UpdateManager.Start(out Boolean versionToShowChanged);

			#endregion

			#region Registry

			Trace.WriteTimeAndLine("Program.Main: Reading registry");
			// Read-only lookup. It returns null without creating the key or copying the legacy
			// key, and a null result leaves the access level as UpdateManager holds it.
			RegistryKey mainRegistryKey = GetZalsaNiaUpdateKey(false);
			Trace.WriteTimeAndLine("Program.Main: GetZalsaNiaUpdateKey: " + (mainRegistryKey == null ? "null" : mainRegistryKey.Name));
			if (mainRegistryKey != null)
			{
				Trace.WriteTimeAndLine(String.Format("Program.Main: Reading ZalsaNia'Update key"));
				string value = mainRegistryKey.GetValue("AccessLevel") as string;
				mainRegistryKey.Close();

				Trace.WriteTimeAndLine(String.Format("Program.Main: AccessLevel string is {0}", value == null ? "null" : value));
				// Any value other than the three recognised strings, including a missing value,
				// selects Normal. Both the effective and the user access level always get the same
				// value.
				if (value == "DevDay4MS")
				{
					UpdateManager.AccessLevel = AccessLevel.DevDay4MS;
					UpdateManager.UserAccessLevel = AccessLevel.DevDay4MS;
				}
				else if (value == "Dev4MS")
				{
					UpdateManager.AccessLevel = AccessLevel.Dev4MS;
					UpdateManager.UserAccessLevel = AccessLevel.Dev4MS;
				}
				else if (value == "Test")
				{
					UpdateManager.AccessLevel = AccessLevel.Test;
					UpdateManager.UserAccessLevel = AccessLevel.Test;
				}
				else
				{
					UpdateManager.AccessLevel = AccessLevel.Normal;
					UpdateManager.UserAccessLevel = AccessLevel.Normal;
				}
				Trace.WriteTimeAndLine(String.Format("Program.Main: AccessLevel={0}", Enum.GetName(typeof(AccessLevel), UpdateManager.AccessLevel)));
			}

			#endregion

			#region Download folder

			// Only applies when the mode is not Client.
			if ((UpdateManager.Mode != UpdateMode.Client) // If we are in server mode
				&& (!Directory.Exists(UpdateManager.DownloadFolder))) // The download folder does not exist
			{
				// We try to create it silently
				try
				{
					Directory.CreateDirectory(UpdateManager.DownloadFolder);
				}
				catch
				{
				}

				// It still does not exist, we ask for the new values
				if (!Directory.Exists(UpdateManager.DownloadFolder))
				{
					// The message ends with the folder path so the user can see which folder
					// failed.
					string message =Resources.Manager.GetString("Download folder is unavailable. Please ensure that this folder is available the click Retry, or click Ignore to specify a new folder:")
						+ Environment.NewLine + Environment.NewLine
						+ UpdateManager.DownloadFolder;
					Trace.WriteTimeAndLine(message);

					// In silent mode, we cannot use the message box to get the new download folder
					if (onStartup)
					{
						// Silent runs cannot ask for a new folder, so they end here.
						return;
					}

					DialogResult dr;
					// Retry and any other result just test the folder again. Ignore opens the
					// options so the folder can be changed. The loop ends only when the folder
					// exists or Abort returns.
					do
					{
						dr = ZalsaNia.Kernel.WX.MessageBox.Show(message, "ZalsaNia'Update", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2);
						switch (dr)
						{
							case System.Windows.Forms.DialogResult.Abort:
								return;
							case System.Windows.Forms.DialogResult.Ignore:
								OptionsForm optionsForm = new OptionsForm();
								optionsForm.ShowInTaskbar = true;
								optionsForm.ShowDialog();
								break;
						}
					}
					while (!Directory.Exists(UpdateManager.DownloadFolder));
				}
			}


			#endregion

			#region Notifications

			// Notifications are shown only by a process that needs no elevation, so an instance
			// that is about to relaunch elevated does not show them twice.
			if (!IsElevationNeeded)
			{
				if (NotificationsManager.IsNotificationsActive())
				{
					Notifications notifications = NotificationsManager.LoadNotifications("", "", UpdateManager.ProxyAccount, UpdateManager.ProxyPassword);
					if (notifications != null)
					{
						// Passes on the ShowAllNotifications argument recorded by the parser.
						ZalsaNia.Deployment.Update.NotificationsManager.ShowAll = showAllNotifications;
						ZalsaNia.Deployment.Update.NotificationsManager.ShowNotifications(notifications, UpdateManager.AccessLevel);
					}
				}
			}

			#endregion

			Trace.WriteTimeAndLine(String.Format("Program.Main: Running application"));
			// Start runs on the first idle after the message loop begins, and it detaches itself
			// so it runs only once.
			Application.Idle += Start;

			try
			{
				// Runs without a main form until Start calls Application.Exit. The finally block
				// closes the log even if the loop throws.
				Application.Run();
			}
			finally
			{
				Trace.WriteTimeAndLine("Program.Main: End");
				Trace.DeactivateLog();
			}
		}

		internal static StartMode StartMode
		{
			get
			{
				return Program.startMode;
			}
		}

		internal static String StartVersion
		{
			get
			{
				return Program.startVersion;
			}
		}

		internal static Boolean IsSilent
		{
			get
			{
				// True when either silent bit is set, e.g. AutoUpdate|Scheduled gives true and
				// Options gives false.
				return ((StartMode & StartMode.Scheduled) != 0) || ((StartMode & StartMode.Startup) != 0);
			}
		}

		internal static Boolean Restart
		{
			get
			{
				return Program.restart;
			}
			set
			{
				Program.restart = value;
			}
		}

		internal static Boolean IsElevationNeeded
		{
			get
			{
				if (isElevated)
				{
					return false;
				}
				return elevationNeededHandle.Value;
			}
		}

		/// <summary>
		/// UseShellExecute with the runas verb asks Windows to start the program with administrator
		/// rights. "/elevated" is appended only when this process is not already flagged, so the
		/// flag is never doubled. For example, "" becomes "/elevated" and "/scheduled" becomes
		/// "/scheduled /elevated".
		/// </summary>
		internal static Process StartElevatedProcess(String inPath, String inOptions)
		{
			ProcessStartInfo psi = new ProcessStartInfo();

			psi.UseShellExecute = true;
			psi.WorkingDirectory = Path.GetDirectoryName(inPath);
			psi.FileName = inPath;
			if (isElevated)
			{
				psi.Arguments = inOptions;
			}
			else
			{
				psi.Arguments = string.IsNullOrEmpty(inOptions) ? "/elevated" : inOptions + " /elevated";
			}
			psi.Verb = "runas";
			return Process.Start(psi);
		}

		private static void Application_DeclaringCommandLine(Object sender, DeclaringCommandLineEventArgs e)
		{
			e.DeclareArgument("autoupdate", false, "Auto-updates.");
			e.DeclareArgument("autoupdated", false, "Auto-updated.");
			e.DeclareArgument("options", false, "Shows the options.");
			e.DeclareArgument("elevated", false, "ZalsaNia'Update is declared as elevated.");
			e.DeclareArgument("ToastActivated", false, "ZalsaNia'Update started by toast notification action.");
			e.DeclareArgument("Embedding", false, "");
			e.DeclareArgument("ShowAllNotifications", false, "Show all notifications.");
			e.DeclareArgument("version", true, "Checks for updates only for one Major.Minor version: 7.8, 7.9, 7.10...");
			e.DeclareArgument("startup", true, "Checks for update as if run by a program at its startup.");
			e.DeclareArgument("scheduled", true, "Checks for updates in silent mode when run by a scheduled task.");
			e.DeclareArgument("installupdates", true, "Install updates when scheduled.");
		}

		/// <summary>
		/// Each case checks the number of options for its argument. Setting e.Succeeded to false
		/// rejects the argument.
		/// </summary>
		private static void Application_ParsingCommandLine(object sender, ParsingCommandLineEventArgs e)
		{
			switch (e.ArgumentName)
			{
				case "autoupdate":
					if (e.ArgumentOptions.Count == 0)
					{
						Program.startMode = StartMode.AutoUpdate;
					}
					else
					{
						e.Succeeded = false;
					}
					break;
				case "autoupdated":
					if (e.ArgumentOptions.Count == 0)
					{
						try
						{
							// After a self-update, removes the copy folder under the common
							// application data folder. A failure is only traced and does not stop
							// the run.
							string tempFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + "ZALSANIA\\ZalsaNia'Update\\copy";
							if (Directory.Exists(tempFolder))
							{
								Directory.Delete(tempFolder, true);
							}
						}
						catch (Exception ex)
						{
							Trace.WriteTimeAndLine("Program.Main: " + ex.ToString());
						}

						Program.startMode = StartMode.AutoUpdated;
					}
					else
					{
						e.Succeeded = false;
					}
					break;
				case "options":
					if (e.ArgumentOptions.Count == 0)
					{
						Program.startMode = StartMode.Options;
					}
					else
					{
						e.Succeeded = false;
					}
					break;
				case "elevated":
				{
					// Accepted with no effect here, because Main already set isElevated from the
					// raw arguments.
					e.Succeeded = true;
					break;
				}
				// Both are accepted whatever their options and act like /autoupdate.
				case "ToastActivated":
				case "Embedding":
					Program.startMode = StartMode.AutoUpdate;
					break;
				case "ShowAllNotifications":
					showAllNotifications = true;
					break;
				case "version":
					if (e.ArgumentOptions.Count == 1)
					{
						Program.startVersion = e.ArgumentOptions[0];
						UpdateManager.VersionToShow = new ZalsaNia.Kernel.SX.Version(Program.startVersion + ".0.0");
					}
					else
					{
						e.Succeeded = false;
					}
					break;
				case "startup":
					if (e.ArgumentOptions.Count == 0)
					{
						Program.startMode |= StartMode.Startup;
					}
					else
					{
						e.Succeeded = false;
					}
					break;
				case "scheduled":
					if (e.ArgumentOptions.Count == 0)
					{
						Program.startMode |= StartMode.Scheduled;
					}
					else
					{
						e.Succeeded = false;
					}
					break;
				case "installupdates":
					if (e.ArgumentOptions.Count == 0)
					{
						UpdateManager.InstallUpdates = true;
					}
					else
					{
						e.Succeeded = false;
					}
					break;
				// Any undeclared argument name is rejected.
				default:
					e.Succeeded = false;
					break;
			}
		}

		/// <summary>
		/// Start application.
		/// </summary>
		public static void Start(object sender, EventArgs e)
		{
			// Unsubscribes first so later idle events do not start the process again.
			Application.Idle -= Start;

			Trace.WriteTimeAndLine("Program.Start");

			if ((Program.startMode & StartMode.AutoUpdate) != 0)
			{
				Trace.WriteTimeAndLine("Program.Start: AutoUpdate");
				string parameters = String.Empty;
				// On success, the relaunch carries the silent flag and the version so the new
				// instance resumes the same kind of run. For example, AutoUpdate|Scheduled with
				// version "7.9" gives "/autoupdated /scheduled /version 7.9", then " /elevated"
				// unless this process is already flagged.
				if (UpdateManager.AutoUpdate())
				{
					parameters = "/autoupdated";
					// When both silent bits are set, only /startup is passed on.
					if ((Program.startMode & StartMode.Startup) != 0)
					{
						parameters += " /startup";
					}
					else if ((Program.startMode & StartMode.Scheduled) != 0)
					{
						parameters += " /scheduled";
					}
					if (Program.startVersion != null)
					{
						parameters += " /version " + Program.startVersion;
					}
				}
				else
				{
					if (!Program.IsSilent)
					{
						MessageBox.Show(Resources.Manager.GetString("Failed to update ZalsaNia'Update."), "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					Application.Exit();
					return;
				}
				try
				{
					StartElevatedProcess(AutoUpdate.ExecutablePath, parameters);
				}
				catch (Exception ex)
				{
					Trace.WriteTimeAndLine("Program.Start Process.Start: Exception " + ex.ToString());
					MessageBox.Show(Resources.Manager.GetString("Unable to start autoupdate:") + " \" " + AutoUpdate.ExecutablePath + " " + parameters + "\" " + ex.Message, "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				// This instance ends whether or not the launch succeeded.
				Application.Exit();
			}
			else
			{
				#region Startup

				if ((Program.StartMode & StartMode.Startup) != 0)
				{
					// A startup run ends early when checks at startup are turned off.
					if (!UpdateManager.ChecksAtStartup)
					{
						Trace.WriteTimeAndLine("Program.Start: No ChecksAtStartup");
						Application.Exit();
						return;
					}
				}

				#endregion

				#region Options

				// Exact equality, so Options combined with a silent bit falls through to the
				// update check.
				if (Program.StartMode == StartMode.Options)
				{
					Trace.WriteTimeAndLine("Program.Start: Options");
					OptionsForm optionsForm = new OptionsForm();
					optionsForm.ShowInTaskbar = true;
					optionsForm.ShowDialog();
					Application.Exit();
					return;
				}

				#endregion

				#region Check for updates

				Trace.WriteTimeAndLine("Program.Start: Check for updates");
				// The whole check repeats while a form sets Restart. Restart is cleared at the top
				// of each pass.
				while (true)
				{
					Trace.WriteTimeAndLine("Program.Start: while loop");
					Program.Restart = false;
					CheckForUpdatesForm form = new CheckForUpdatesForm();
					if (Program.IsSilent)
					{
						Trace.WriteTimeAndLine("Program.Start: Silent Check");
						// Silent runs check without showing the form.
						form.Check();
					}
					else
					{
						Trace.WriteTimeAndLine("Program.Start: Show CheckForUpdatesForm");
						form.StartPosition = FormStartPosition.CenterScreen;
						if (form.ShowDialog() == DialogResult.Abort)
						{
							Trace.WriteTimeAndLine("Program.Start: DialogResult.Abort");
							Application.Exit();
							return;
						}
					}

					Trace.WriteLine();
					if (form.HasUpdateToShow)
					{
						Trace.WriteTimeAndLine("Program.Start: HasUpdateToShow true - Updates Count " + form.Updates.Count.ToString());
					}
					else
					{
						Trace.WriteTimeAndLine("Program.Start: HasUpdateToShow false - Updates Count " + form.Updates.Count.ToString());
						if (!Program.IsSilent)
						{
							Trace.WriteTimeAndLine("Program.Start: NoUpdateForm Show");
							NoUpdateForm noUpdateForm = new NoUpdateForm();
							noUpdateForm.StartPosition = FormStartPosition.CenterScreen;
							noUpdateForm.ShowDialog();
						}

						if (Program.Restart)
						{
							Trace.WriteTimeAndLine("Program.Start: No Update Restart");
							continue;
						}
						else
						{
							Trace.WriteTimeAndLine("Program.Start: No Update Exit");
							Application.Exit();
							return;
						}
					}

					// A silent run that found updates but lacks elevation relaunches itself
					// elevated with its original arguments and exits. The elevated copy repeats
					// the check and can install.
					if (Program.IsSilent && Program.IsElevationNeeded)
					{
						Trace.WriteTimeAndLine("Program.Start Restart as Elevated");
						try
						{
							StartElevatedProcess(Application.ExecutablePath, argumentLine);
						}
						catch
						{
						}
						Application.Exit();
						return;
					}
					Trace.WriteTimeAndLine("Program.Start: UpdateForm Show");
					// Receives the updates found by the check form.
					UpdateForm updateForm = new UpdateForm(form.Updates);
					updateForm.StartPosition = FormStartPosition.CenterScreen;
					updateForm.Start();

					if (!Program.Restart)
					{
						break;
					}
					Trace.WriteTimeAndLine("Program.Start: Has Updates Restart");
				}
				#endregion Check for updates
			}

			Trace.WriteTimeAndLine("Program.Start End");
			Application.Exit();
		}

		public static RegistryKey GetZalsaNiaUpdateKey(Boolean inWritable)
		{
			// Settings are always read from HKEY_LOCAL_MACHINE.
			return GetZalsaNiaUpdateKeyImpl(Registry.LocalMachine, inWritable);
		}

		private static RegistryKey GetZalsaNiaUpdateKeyImpl(RegistryKey inRootKey, Boolean inWritable)
		{
			try
			{
				#region Access

				RegistryKey rkSoftware = inRootKey.OpenSubKey("SOFTWARE", inWritable);
				if (rkSoftware == null)
				{
					return UnableToAccessRegistryKeys();
				}

				RegistryKey rkZalsaNia = rkSoftware.OpenSubKey("ZALSANIA", inWritable);

				if (rkZalsaNia == null)
				{
					// A read-only request returns null silently when the company key is absent.
					// Only writable requests create it.
					if (!inWritable)
					{
						return null;
					}

					rkZalsaNia = rkSoftware.CreateSubKey("ZALSANIA");

					if (rkZalsaNia == null)
					{
						return UnableToAccessRegistryKeys();
					}
				}

				RegistryKey rkZalsaNiaUpdate = rkZalsaNia.OpenSubKey("ZalsaNia'Update", inWritable);

				Boolean recreateZalsaNiaUpdate = false;

				// An existing key without a string Mode value counts as incomplete and is filled
				// again from the legacy key if there is one.
				if (rkZalsaNiaUpdate != null &&
					!((rkZalsaNiaUpdate.GetValue("Mode")) is String))
				{
					recreateZalsaNiaUpdate = true;
				}

				if ((rkZalsaNiaUpdate == null) || recreateZalsaNiaUpdate)
				{
					// Settings under the older "Aldaria Software" key are copied over with
					// reg.exe. /s copies subkeys and /f overwrites without asking. A read-only
					// request returns null rather than copy.
					RegistryKey rkAldariaSoftware = rkSoftware.OpenSubKey("Aldaria Software", inWritable);
					if (rkAldariaSoftware != null)
					{
						if (!inWritable)
						{
							return null;
						}

						Process copyProcess = new Process();
						copyProcess.StartInfo.FileName = "reg.exe";
						copyProcess.StartInfo.Arguments = "COPY \"HKLM\\SOFTWARE\\Aldaria Software\\ZalsaNia'Update\" \"HKLM\\SOFTWARE\\ZALSANIA\\ZalsaNia'Update\" /s /f";
						copyProcess.StartInfo.RedirectStandardOutput = true;
						copyProcess.StartInfo.UseShellExecute = false;
						copyProcess.StartInfo.CreateNoWindow = true;
						copyProcess.Start();
						// Standard output is read to the end before WaitForExit, so a full output
						// pipe cannot block the child process.
						var result = copyProcess.StandardOutput.ReadToEnd() + Environment.NewLine;
						copyProcess.WaitForExit();

						// An incomplete key that already existed keeps its open handle. A newly
						// copied key is opened here.
						if (rkZalsaNiaUpdate == null)
						{
							rkZalsaNiaUpdate = rkZalsaNia.OpenSubKey("ZalsaNia'Update", inWritable);
						}
					}
					else
					{
						if (!inWritable)
						{
							return null;
						}
						// Without a legacy key, a missing key is created empty, while an
						// incomplete existing key is returned as it is.
						if (rkZalsaNiaUpdate == null)
						{
							rkZalsaNiaUpdate = rkZalsaNia.CreateSubKey("ZalsaNia'Update");

							if (rkZalsaNiaUpdate == null)
							{
								return UnableToAccessRegistryKeys();
							}
						}
					}
				}

				#endregion
			return rkZalsaNiaUpdate;
			}
			catch (Exception exc)
			{
				Trace.WriteTimeAndLine(exc.ToString());
				return UnableToAccessRegistryKeys();
			}

			// Traces and shows the same message, then returns null. Callers therefore get null
			// both for an absent key, with no message, and for a failure, with a message.
			RegistryKey UnableToAccessRegistryKeys()
			{
				String errorMessage = "Unable to access the registry keys.";
				Trace.WriteTimeAndLine(errorMessage);
				ZalsaNia.Kernel.WX.MessageBox.Show(errorMessage);

				return null;
			}
		}
	}
}
