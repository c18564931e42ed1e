/*
 * Loads the updater's settings from the registry, groups the known updates by major version, minor
 * version and update type, and then finds, fetches and indexes update files. Start must run first:
 * it fills the mode, schedule, folder and group state that CheckForUpdates, ReadUpdateFiles and
 * the folder and retrieval properties read later. ReadUpdateFiles rebuilds four shared lists
 * (remote files, remote notes, downloaded files, downloaded notes). It fills them from the servers
 * in UpdateStore or from a shared remote folder, depending on Mode, and then checks them against
 * the download folder. That folder keeps a .txt index and a .dat marker file, which WriteTxtLines
 * and DeleteDownloadedUpdateFile always rewrite together. AutoUpdate combines these steps to fetch
 * and install the newest x64 self-update while driving an optional progress window.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using ZalsaNia.Deployment.TX;
using ZalsaNia.Deployment.TX.Updates;
using ZalsaNia.Deployment.Update.Forms;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Net;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX;
using MessageBox = ZalsaNia.Kernel.WX.MessageBox;
using Net = ZalsaNia.Kernel.SX.Net;
using Version = ZalsaNia.Kernel.SX.Version;
using Application = System.Windows.Forms.Application;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;


namespace ZalsaNia.Deployment.Update.Updates
{
	#region Class UpdateManager
	/// <summary>
	/// All state is static and shared by every caller in the process, and no member takes a lock,
	/// so callers must not run these methods concurrently.
	/// </summary>
	internal static class UpdateManager
	{
		/// <summary>
		/// Used as the attempt multiplier for silent server reads and as the number of 500 ms polls
		/// for remote-folder files, which comes to about five seconds.
		/// </summary>
		public const int RetryCount = 10;
		public const int RetryDelay = 5000;

		/// <summary>
		/// Maps each update group to whether the user allows updates for it. Start fills it from a
		/// registry value named by the group's GetKey() and defaults to true when that value is
		/// absent.
		/// </summary>
		static private SortedDictionary<UpdateGroup, bool> updatableGroups = new SortedDictionary<UpdateGroup, bool>();
		/// <summary>
		/// Groups in which at least one update reports IsSetupInstalled; Start adds each group at
		/// most once.
		/// </summary>
		static private List<UpdateGroup> installedGroups = new List<UpdateGroup>();

		/// <summary>
		/// Platform.None means the value has not been loaded yet, so the getter reads it from the
		/// registry on first use.
		/// </summary>
		static private Platform platformsToUpdate = Platform.None;
		/// <summary>
		/// Version.Empty disables the version filter in CheckForUpdates; any other value limits
		/// which updates make it return true.
		/// </summary>
		static private Version versionToShow = Version.Empty;

		/// <summary>
		/// The remote lists come from the server or remote-folder index, and the downloaded lists
		/// from the local download folder. Notes are kept apart from update files, and
		/// ReadUpdateFiles clears and refills all four.
		/// </summary>
		static private UpdateFileList remoteUpdateFiles = new UpdateFileList();
		static private UpdateFileList downloadedUpdateFiles = new UpdateFileList();
		static private UpdateFileList remoteUpdatesNotes = new UpdateFileList();
		static private UpdateFileList downloadedUpdatesNotes = new UpdateFileList();
		static private AccessLevel accessLevel = AccessLevel.ReadOnly;
		static private AccessLevel userAccessLevel = AccessLevel.ReadOnly;

		static private bool checksAtStartup = true;
		static private UpdateMode mode = UpdateMode.Single;
		static private bool isScheduled = false;
		static private int scheduledFrequency = 0;
		/// <summary>
		/// Stays 3 only when the registry holds neither ScheduledHour nor the legacy DownloadHour
		/// value.
		/// </summary>
		static private int scheduledHour = 3;
		static private bool installUpdates = false;
		static private UpdatesToKeep updatesToKeep = UpdatesToKeep.Last;

		/// <summary>
		/// Assign these through their properties, not directly, so every stored path goes through
		/// UpdateDeployer.CleanFolder.
		/// </summary>
		static private string singleModeDownloadFolder;
		static private string serverModeDownloadFolder;
		static private string remoteFolder;

		/// <summary>
		/// Reloaded from the registry in Start and before each server in ReadUpdateFiles, and
		/// replaced when the user confirms CredentialsForm in ModifyProxyCredentials.
		/// </summary>
		static private string proxyAccount = null;
		static private string proxyPassword = null;

		/// <summary>
		/// Imports LaunchConnectionDialog from the Internet Options control panel module, so
		/// ModifyProxySettings can open the system connection settings over a given window.
		/// </summary>
		[DllImport("inetcpl.cpl", SetLastError = true)]
		public static extern bool LaunchConnectionDialog(IntPtr hWnd);

		/// <summary>
		/// Stays null in silent runs; every progress handler checks for null, so the same code path
		/// serves both silent and interactive runs.
		/// </summary>
		static AutoUpdateForm autoUpdateForm;

		/// <summary>
		/// Reads all persisted settings. outNeedsElevation becomes true when legacy registry values
		/// exist but cannot be rewritten because elevation is needed. UpdateStore.Updates must
		/// already be populated, because the group tables are built from it.
		/// </summary>
		public static void Start(out bool outNeedsElevation)
		{
			// If this image is not elevated, all the program registry keys must be redirected Wow6432Node
			bool manageWow64 = !Program.IsElevationNeeded;
			// Only the legacy-value migrations below and in MigrateOldRegistry can raise this
			// flag.
			outNeedsElevation = false;

			// This folder is set before the registry is read so that it can also serve as the
			// fallback for the server-mode folder further down.
			SingleModeDownloadFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\ZALSANIA\\ZalsaNia'Update\\Downloads";

			// When the key cannot be opened, every setting keeps its field default and
			// updatableGroups stays empty. CheckForUpdates then finds no flag for any non-auto
			// update and skips them all.
			using (RegistryKey key = Program.GetZalsaNiaUpdateKey(manageWow64))
			{
				if (key != null)
				{
					object checksAtStartupValue = key.GetValue("ChecksAtStartup");
					// Flags are stored as strings: only the exact text "True" gives true, and any
					// other string gives false.
					if (checksAtStartupValue != null) ChecksAtStartup = ((string)checksAtStartupValue == "True");

					string modeString = key.GetValue("Mode") as string;
					// A missing or unrecognised Mode value falls back to Single.
					switch (modeString)
					{
						case "Single": Mode = UpdateMode.Single; break;
						case "Client": Mode = UpdateMode.Client; break;
						case "Server": Mode = UpdateMode.Server; break;
						default: Mode = UpdateMode.Single; break;
					}

					Trace.WriteTimeAndLine("UpdateManager.Mode: " + Enum.GetName(typeof(UpdateMode), Mode));

					// Create updatableGroups from updates list and registry
					foreach (BaseUpdate update in UpdateStore.Updates)
					{
						// Groups are matched with Equals rather than a dictionary lookup. For
						// example, two updates both at 5.2 of the same type end up sharing the
						// first update's UpdateGroup object.
						UpdateGroup group = null;
						UpdateGroup updateGroup = new UpdateGroup(update.MajorVersion, update.MinorVersion, update.UpdateType);

						foreach (UpdateGroup existingGroup in updatableGroups.Keys)
						{
							if (existingGroup.Equals(updateGroup))
							{
								group = existingGroup;
								break;
							}
						}

						if (group == null) group = updateGroup;

						group.Updates.Add(update);
						// The local version is refreshed before IsSetupInstalled is read on the
						// next line.
						update.UpdateLocalVersion(false);

						if (update.IsSetupInstalled && !installedGroups.Contains(group))
							installedGroups.Add(group);

						// Only a group created in this iteration (reference equality with the new
						// object) gets its registry flag. Later updates of the same group reuse
						// the flag already stored, and a missing value makes a new group
						// updatable.
						if (group == updateGroup)
						{
							string subKeyName = updateGroup.GetKey();
							object subKeyNameValue = key.GetValue(subKeyName);

							if (subKeyNameValue != null)
							{
								bool subKeyNameValue2 = ((string)subKeyNameValue == "True");
								updatableGroups[group] = subKeyNameValue2;
							}
							else
								updatableGroups[group] = true;
						}
					}

					// Migration runs after Mode is known, because it picks the legacy value name
					// by mode. It runs before IsScheduled is read, so a current IsScheduled value
					// overrides the migrated one.
					MigrateOldRegistry(key, ref outNeedsElevation);

					object isScheduledValue = key.GetValue("IsScheduled");
					if (isScheduledValue != null)
					{
						IsScheduled = (string)isScheduledValue == "True";

						// InstallUpdates is read only when scheduling is on. When both the new and
						// the legacy value names exist, the new one wins and the legacy one is
						// deleted.
						if (IsScheduled)
						{
							isScheduledValue = key.GetValue("InstallUpdates");
							if (isScheduledValue != null)
							{
								InstallUpdates = (string)isScheduledValue == "True";
								isScheduledValue = key.GetValue("InstallsUpdates");
								if (isScheduledValue != null) key.DeleteValue("InstallsUpdates");
							}
							else
							{
								isScheduledValue = key.GetValue("InstallsUpdates");
								if (isScheduledValue != null)
								{
									InstallUpdates = (string)isScheduledValue == "True";
									key.DeleteValue("InstallsUpdates");
									// SetValue with a bool stores its string form, "True" or
									// "False", which matches the string comparison used when
									// reading.
									key.SetValue("InstallUpdates", InstallUpdates);
								}
							}
						}
					}

					object scheduledFrequencyValue = key.GetValue("ScheduledFrequency");
					// Unboxing with (int) requires a DWORD value. A value read here overrides any
					// frequency taken from the legacy DownloadFrequency during migration.
					if (scheduledFrequencyValue != null) ScheduledFrequency = (int)scheduledFrequencyValue;

					object scheduledHourValue = key.GetValue("ScheduledHour");
					if (scheduledHourValue != null) ScheduledHour = (int)scheduledHourValue;

					string updatesToKeepString = key.GetValue("UpdatesToKeep") as string;
					// Enum.Parse is case-sensitive and throws ArgumentException for a name that is
					// not an UpdatesToKeep member.
					if (updatesToKeepString != null) UpdatesToKeep = (UpdatesToKeep)Enum.Parse(typeof(UpdatesToKeep), updatesToKeepString);

					RemoteFolder = key.GetValue("RemoteFolder") as string;
					ServerModeDownloadFolder = key.GetValue("ServerModeDownloadFolder") as string;

					// Migration
					if (ServerModeDownloadFolder == null)
					{
						ServerModeDownloadFolder = key.GetValue("DownloadFolder") as string;
						if (ServerModeDownloadFolder != null)
						{
							if (!manageWow64)
							{
								outNeedsElevation = true;
							}
							else
							{
								key.SetValue("ServerModeDownloadFolder", ServerModeDownloadFolder);
								key.DeleteValue("DownloadFolder");
							}
						}
					}

					// Server mode shares the single-mode folder when no folder of its own was
					// configured.
					if (ServerModeDownloadFolder == null) ServerModeDownloadFolder = SingleModeDownloadFolder;
				}
			}

			// The scheduled task path is checked only in interactive runs that were not started
			// as, or right after, a self-update. StartMode is tested as a set of flags.
			if (IsScheduled && !Program.IsSilent)
				if (((Program.StartMode & StartMode.AutoUpdate) == 0) &&
					((Program.StartMode & StartMode.AutoUpdated) == 0))
					OptionsForm.CheckScheduledTaskPath();

			// Proxy credentials are loaded even when the update key could not be opened.
			ProxyCredentials.ReadFromRegistry(ref proxyAccount, ref proxyPassword);
		}

		/// <summary>
		/// Moves the per-mode legacy schedule values to the shared names. When the legacy flag said
		/// True and could be rewritten, it recreates the scheduled task with the frequency and hour
		/// as they stand after this migration.
		/// </summary>
		static private void MigrateOldRegistry(RegistryKey inKey, ref bool ioNeedsElevation)
		{
			bool isScheduledDownload = false;

			// If this image is not elevated, all the program registry keys must be redirected Wow6432Node
			bool manageWow64 = !Program.IsElevationNeeded;

			// Single and Server each have their own legacy flag name. Client mode migrates no
			// schedule flag, but it still migrates frequency and hour below.
			if (Mode == UpdateMode.Single)
			{
				object isScheduledDownloadValue = inKey.GetValue("ScheduledDownloadSingle");
				if (isScheduledDownloadValue != null)
				{
					IsScheduled = ((string)isScheduledDownloadValue == "True");

					if (manageWow64)
					{
						inKey.SetValue("IsScheduled", IsScheduled);
						inKey.DeleteValue("ScheduledDownloadSingle");
						isScheduledDownload = IsScheduled;
					}
					else
					{
						ioNeedsElevation = true;
					}
				}
			}
			else if (Mode == UpdateMode.Server)
			{
				object isScheduledDownloadValue = inKey.GetValue("ScheduledDownloadServer");
				if (isScheduledDownloadValue != null)
				{
					IsScheduled = ((string)isScheduledDownloadValue == "True");
					if (manageWow64)
					{
						inKey.SetValue("IsScheduled", IsScheduled);
						inKey.DeleteValue("ScheduledDownloadServer");
						isScheduledDownload = IsScheduled;
					}
					else
					{
						ioNeedsElevation = true;
					}
				}
			}

			object downloadFrequencyValue = inKey.GetValue("DownloadFrequency");
			if (downloadFrequencyValue != null)
			{
				// The value takes effect for this run whether or not it can be written back under
				// the new name.
				ScheduledFrequency = (int)downloadFrequencyValue;

				if (manageWow64)
				{
					inKey.SetValue("ScheduledFrequency", downloadFrequencyValue);
					inKey.DeleteValue("DownloadFrequency");
				}
				else
				{
					ioNeedsElevation = true;
				}
			}

			object downloadHourValue = inKey.GetValue("DownloadHour");
			if (downloadHourValue != null)
			{
				ScheduledHour = (int)downloadHourValue;

				if (manageWow64)
				{
					inKey.SetValue("ScheduledHour", downloadHourValue);
					inKey.DeleteValue("DownloadHour");
				}
				else
				{
					ioNeedsElevation = true;
				}
			}

			// The old task is deleted before the new one is created with the migrated frequency
			// and hour; the OptionsForm instance is used only for these two calls.
			if (isScheduledDownload)
			{
				OptionsForm form = new OptionsForm();

				form.DeleteScheduledTask();
				form.CreateScheduledTask(ScheduledFrequency, ScheduledHour);
			}
		}

		#region Properties
		public static UpdateFileList RemoteUpdateFiles
		{
			get { return remoteUpdateFiles; }
		}

		public static UpdateFileList DownloadedUpdateFiles
		{
			get { return downloadedUpdateFiles; }
		}

		public static UpdateFileList RemoteUpdatesNotes
		{
			get { return remoteUpdatesNotes; }
		}

		public static UpdateFileList DownloadedUpdatesNotes
		{
			get { return downloadedUpdatesNotes; }
		}

		public static AccessLevel AccessLevel
		{
			get { return accessLevel; }
			set { accessLevel = value; }
		}

		public static AccessLevel UserAccessLevel
		{
			get { return userAccessLevel; }
			set { userAccessLevel = value; }
		}

		public static bool ChecksAtStartup
		{
			get { return checksAtStartup; }
			set { checksAtStartup = value; }
		}

		public static UpdateMode Mode
		{
			get { return mode; }
			set { mode = value; }
		}

		public static bool IsScheduled
		{
			get { return isScheduled; }
			set { isScheduled = value; }
		}

		public static int ScheduledFrequency
		{
			get { return scheduledFrequency; }
			set { scheduledFrequency = value; }
		}

		public static int ScheduledHour
		{
			get { return scheduledHour; }
			set { scheduledHour = value; }
		}

		public static bool InstallUpdates
		{
			get { return installUpdates; }
			set { installUpdates = value; }
		}

		public static UpdatesToKeep UpdatesToKeep
		{
			get { return updatesToKeep; }
			set { updatesToKeep = value; }
		}

		/// <summary>
		/// On first access the getter reads the registry. If the key is missing it returns x86x64
		/// without caching it, so the registry is read again next time. A stored "x86x64" sets both
		/// flags. A stored "None" contains neither, so the field stays None and is reread on every
		/// access.
		/// </summary>
		internal static Platform PlatformsToUpdate
		{
			get
			{
				// If an update mode is changed in GUI, this value will be updated so no need to reread the registry after an update mode change.
				if (platformsToUpdate == Platform.None)
				{
					// Don't care about the current image
					RegistryKey key = Program.GetZalsaNiaUpdateKey(false);
					// This key is not wrapped in using, so each path below closes it explicitly.
					if (key == null) return Platform.x86x64;

					string platform = key.GetValue("Platform") as string;
					key.Close();

					if (platform == null)
					{
						platformsToUpdate = Platform.x86x64;
					}
					else
					{
						if (platform.Contains("x64")) platformsToUpdate |= Platform.x64;
						if (platform.Contains("x86")) platformsToUpdate |= Platform.x86;
					}
				}

				return platformsToUpdate;
			}

			// The field changes before the key is opened, so the in-memory value is updated even
			// when the registry cannot be written. Assigning the current value does nothing.
			set
			{
				if (platformsToUpdate == value) return;
				platformsToUpdate = value;

				RegistryKey key = Program.GetZalsaNiaUpdateKey(true);
				if (key == null) return;

				switch (platformsToUpdate)
				{
					case Platform.x86:
						key.SetValue("Platform", "x86", RegistryValueKind.String);
						break;
					case Platform.x64:
						key.SetValue("Platform", "x64", RegistryValueKind.String);
						break;
					case Platform.x86x64:
						key.SetValue("Platform", "x86x64", RegistryValueKind.String);
						break;
					default:
						key.SetValue("Platform", "None", RegistryValueKind.String);
						break;
				}

				key.Close();
			}
		}

		internal static SortedDictionary<UpdateGroup, bool> UpdatableGroups
		{
			get { return updatableGroups; }
		}

		internal static List<UpdateGroup> InstalledGroups
		{
			get { return installedGroups; }
		}

		internal static Version VersionToShow
		{
			get { return versionToShow; }

			set
			{
				versionToShow = value;
				Trace.WriteTimeAndLine("UpdateManager.VersionToShow: " + versionToShow.ToString());
			}
		}

		/// <summary>
		/// Single and Server modes read from the update servers and Client mode reads from
		/// RemoteFolder. Any other mode yields None, which makes ReadUpdateFiles throw
		/// NotImplementedException.
		/// </summary>
		internal static Retrieval Retrieval
		{
			get
			{
				switch (Mode)
				{
					case UpdateMode.Single: return Retrieval.Download;
					case UpdateMode.Client: return Retrieval.RemoteFolder;
					case UpdateMode.Server: return Retrieval.Download;
					default: return Retrieval.None;
				}
			}
		}

		public static string SingleModeDownloadFolder
		{
			get { return singleModeDownloadFolder; }
			internal set { singleModeDownloadFolder = UpdateDeployer.CleanFolder(value); }
		}

		public static string ServerModeDownloadFolder
		{
			get { return serverModeDownloadFolder; }
			internal set { serverModeDownloadFolder = UpdateDeployer.CleanFolder(value); }
		}

		public static string RemoteFolder
		{
			get { return remoteFolder; }
			internal set { remoteFolder = UpdateDeployer.CleanFolder(value); }
		}

		/// <summary>
		/// Returns null in Client mode, which has no local download folder of its own.
		/// </summary>
		internal static string DownloadFolder
		{
			get
			{
				switch (Mode)
				{
					case UpdateMode.Single: return SingleModeDownloadFolder;
					case UpdateMode.Server: return ServerModeDownloadFolder;
					default: return null;
				}
			}
		}

		public static string ProxyAccount
		{
			get { return proxyAccount; }
		}

		public static string ProxyPassword
		{
			get { return proxyPassword; }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Clears outUpdates, then adds every update that passes the mode, platform, group-flag,
		/// local-version and file checks. It returns true only if one of the added updates also
		/// matches versionToShow, so outUpdates can be non-empty while the result is false.
		/// </summary>
		public static bool CheckForUpdates(BaseUpdateList outUpdates)
		{
			Trace.WriteLine();
			Trace.WriteTimeAndLine("UpdateManager.CheckForUpdates: Start");

			bool hasAnUpdate = false;
			outUpdates.Clear();

			foreach (BaseUpdate update in UpdateStore.Updates)
			{
				UpdateGroup group = new UpdateGroup(update.MajorVersion, update.MinorVersion, update.UpdateType);

				// Self-updates are considered only in Server mode; every other update type must
				// pass the platform and group checks instead.
				if (update is ZalsaNia.Deployment.Update.Updates.AutoUpdate)
				{
					if (Mode != UpdateMode.Server)
						continue;
				}
				else
				{
					// In Server mode an update is skipped when its platform shares no flag with
					// PlatformsToUpdate; for example, an x86 update is skipped when only x64 is
					// selected.
					if (Mode == UpdateMode.Server &&
						(PlatformsToUpdate & update.Platform) == Platform.None)
					{
						continue;
					}

					bool updatable;
					// A group missing from the table counts as not updatable.
					if (!UpdatableGroups.TryGetValue(group, out updatable)) updatable = false;
					if (!updatable) continue;
				}

				if (update.UpdateLocalVersion(true))
				{
					if (!update.SearchForUpdateFile())
					{
						Trace.WriteTimeAndLine("UpdateManager.CheckForUpdates: Rejected by SearchForUpdateFile " + update.ToString());
					}
					else
					{
						outUpdates.Add(update);

						// For example, with versionToShow at 5.1, a 5.2 update is still added to
						// outUpdates but does not set the return value.
						if (versionToShow == Version.Empty || group.Version == versionToShow)
						{
							Trace.WriteTimeAndLine("UpdateManager.CheckForUpdates: Accepted by CheckForUpdateFile " + update.ToString());
							hasAnUpdate = true;
						}
						else
						{
							Trace.WriteTimeAndLine("UpdateManager.CheckForUpdates: Rejected by versionToShow " + update.ToString() + " " + group.Version.ToString() + " " + versionToShow.ToString());
						}
					}
				}
			}

			Trace.WriteTimeAndLine("UpdateManager.CheckForUpdates: HasAnUpdate " + hasAnUpdate.ToString());
			Trace.WriteLine();

			return hasAnUpdate;
		}

		/// <summary>
		/// Picks the x64 self-update with the highest UpdateVersion among those newer than
		/// Version.Current that pass both checks. The strict comparison keeps the first found on a
		/// tie, and the result is null when none qualifies.
		/// </summary>
		internal static AutoUpdate GetBestAutoUpdate()
		{
			#region Update database
			AutoUpdate bestUpdate = null;
			foreach (BaseUpdate update in UpdateStore.Updates)
			{
				AutoUpdate autoUpdate = update as AutoUpdate;

				if ((autoUpdate != null) &&
					(autoUpdate.Platform == Platform.x64) &&
					autoUpdate.UpdateLocalVersion(true) && autoUpdate.SearchForUpdateFile() &&
					(autoUpdate.UpdateVersion > Version.Current))
				{
					if ((bestUpdate == null) || (bestUpdate.UpdateVersion < autoUpdate.UpdateVersion))
						bestUpdate = autoUpdate;
				}
			}
			#endregion

			return bestUpdate;
		}

		/// <summary>
		/// Progress moves from 0 to 20 once the file is found, then from 20 to 60 while
		/// downloading, and is set to 60 before installing. It reaches 80 when the old version is
		/// uninstalled and 100 on success. The finally block closes the window on every exit from
		/// the try block, including the early returns.
		/// </summary>
		internal static bool AutoUpdate()
		{
			autoUpdateForm = null;

			if (!Program.IsSilent)
			{
				autoUpdateForm = new AutoUpdateForm();
				autoUpdateForm.StartPosition = FormStartPosition.CenterScreen;
				autoUpdateForm.ProgressBarValue = 0;
				autoUpdateForm.Show();

				// Pumps pending messages so the window paints before the blocking reads that
				// follow.
				Application.DoEvents();
			}

			// The remote and downloaded lists are refilled before the self-update is looked up.
			ReadUpdateFiles();

			AutoUpdate autoUpdate = GetBestAutoUpdate();
			if (autoUpdate == null) return false;
			autoUpdate.UpdateLocalVersion(false);

			if (autoUpdate.SearchForUpdateFile())
			{
				if (autoUpdateForm != null) autoUpdateForm.ProgressBarValue = 20;

				try
				{
					if (autoUpdate.Retrieval == Retrieval.Download)
					{
						// The index lines are loaded, passed to DownloadUpdateFile and then
						// written back, which resets the .dat marker. A failed download returns
						// before any write.
						List<string> txtLines = ReadTxtLines();

						if (autoUpdate.DownloadUpdateFile(null, autoUpdateDownloadProgress, txtLines) != Net.Result.Succeeded)
							return false;

						WriteTxtLines(txtLines);
					}

					if (autoUpdateForm != null) autoUpdateForm.ProgressBarValue = 60;

					// The static executable path is set before installing.
					ZalsaNia.Deployment.Update.Updates.AutoUpdate.ExecutablePath = autoUpdate.InstallationDirectory + "bin/ZalsaNia.Update.exe";
					autoUpdate.Uninstalled += autoUpdate_Uninstalled;

					if (autoUpdate.InstallUpdate() != InstallResult.Succeeded)
						return false;

					autoUpdate.Uninstalled -= autoUpdate_Uninstalled;

					if (autoUpdateForm != null) autoUpdateForm.ProgressBarValue = 100;
				}
				finally
				{
					if (autoUpdateForm != null)
					{
						autoUpdateForm.Close();
						Application.DoEvents();
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Maps download progress from 0–100 onto 20–60; for example, 50 gives 20 + 40 × 0.5 = 40.
		/// </summary>
		static void autoUpdateDownloadProgress(int inProgress, long inTransferedSize)
		{
			if (autoUpdateForm != null)
				autoUpdateForm.ProgressBarValue = 20 + (int)(40 * (double)inProgress / 100.0);
		}

		static void autoUpdate_Uninstalled(object sender, EventArgs e)
		{
			if (autoUpdateForm != null)
				autoUpdateForm.ProgressBarValue = 80;
		}

		/// <summary>
		/// Opens SOFTWARE read-only, then the vendor and proxy subkeys. In writable mode missing
		/// subkeys are created. In read-only mode a missing subkey returns null silently. Any other
		/// failure is traced, shown to the user and returns null, and the caller owns the returned
		/// key.
		/// </summary>
		static private RegistryKey GetProxyParametersKey(RegistryKey inRootKey, bool inWritable)
		{
			try
			{
				RegistryKey softwareKey = inRootKey.OpenSubKey("SOFTWARE");
				if (softwareKey != null)
				{
					RegistryKey zalsaNiaKey = softwareKey.OpenSubKey("ZALSANIA", inWritable);

					if (zalsaNiaKey == null)
					{
						if (!inWritable) return null;
						zalsaNiaKey = softwareKey.CreateSubKey("ZALSANIA");
					}

					if (zalsaNiaKey != null)
					{
						RegistryKey proxyKey = zalsaNiaKey.OpenSubKey("Proxy Parameters", inWritable);

						if (proxyKey == null)
						{
							if (!inWritable) return null;
							proxyKey = zalsaNiaKey.CreateSubKey("Proxy Parameters");
						}

						if (proxyKey != null) return proxyKey;
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteTimeAndLine(ex.ToString());
			}

			string cannotAccessKeys = "Unable to access the registry keys.";
			Trace.WriteTimeAndLine(cannotAccessKeys);
			MessageBox.Show(cannotAccessKeys);
			return null;
		}

		#region Read updates
		/// <summary>
		/// Returns false when the remote index cannot be read. Otherwise it returns true, even if
		/// the download folder holds no index. The four lists are cleared first, so after a failure
		/// they stay empty.
		/// </summary>
		internal static bool ReadUpdateFiles()
		{
			Trace.WriteLine();
			Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: Start");

			RemoteUpdateFiles.Clear();
			DownloadedUpdateFiles.Clear();
			RemoteUpdatesNotes.Clear();
			DownloadedUpdatesNotes.Clear();

			int retryCount = 0;

			switch (Retrieval)
			{
				#region Ftp
				case Retrieval.Download:
					{
						Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: Download");

						bool updateReaded = false;
						// For example, with three passwords an interactive run tries each password
						// once, giving 3 attempts, while a silent run makes 30.
						int maximumRetries = Program.IsSilent ? RetryCount : 1; // 1 attempt per password if start is not silent

						// GetTempFileName creates the file. It receives the .txt index from each
						// server in turn and is deleted after the loop.
						string FtpDatTempFilePath = Path.GetTempFileName();

						foreach (FtpServer server in UpdateStore.FtpServers)
						{
							Trace.WriteTimeAndLine(string.Format("UpdateManager.ReadUpdateFiles: FtpServer {0} XXXXX XXXXX", server.Address));
							ProxyCredentials.ReadFromRegistry(ref proxyAccount, ref proxyPassword);

							int passwordsCount = server.Passwords.Count > 0 ? server.Passwords.Count * maximumRetries : maximumRetries;

							for (retryCount = 0; retryCount < passwordsCount; ++retryCount)
							{
								Net.Result result = DoesDatFileExist(server);

								if (result == Net.Result.Succeeded)
								{
									break;
								}
								else if (result == Net.Result.WebException)
								{
									// A network error ends a silent run at once. In an interactive
									// run it asks for proxy credentials, and cancelling stops the
									// attempts on this server.
									if (Program.IsSilent) return false;
									if (!ModifyProxyCredentials(null)) break;

									// passwordsCount for the current server is already fixed, so
									// the higher count shows up in the .txt attempts below and in
									// the bound for later servers.
									maximumRetries++; // force to try again with a login provided by user
								}
								else
								{
									// Try the next password
									++server.CurrentPassword;
									// Wraps to the first password; with no passwords the index
									// stays 0.
									if (server.CurrentPassword >= server.Passwords.Count) server.CurrentPassword = 0;

									Thread.Sleep(500);
								}
							}

							// The two counts are equal only when every attempt ran without
							// breaking out on success.
							if (retryCount == passwordsCount)
							{
								Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: Failed to download .dat file");
							}
							else
							{
								// Download .txt file

								bool txtFileDownloaded = false;
								for (retryCount = 0; retryCount < maximumRetries; ++retryCount)
								{
									Net.Result result = Net.Result.None;

									// An http address uses HTTP unless the .dat probe found that
									// HTTP returned BadRequest while FTP worked. In that case the
									// FTP equivalent is used, and FTP downloads are made without
									// the proxy credentials.
									if (server.Address.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
									{
										// Try http mode

										if (server.HttpAccessUnavailable)
										{
											// Force FTP mode
											result = Net.FtpWebRequest.DownloadFile(
												FtpServer.GetFtpAddressEquivalentToHttp(server.Address) + "/ZalsaNia'Update.txt",
												FtpDatTempFilePath,
												server.Login,
												server.Password,
												null, // inCancel
												null, // inProgress
												-1); // inExpectedLength
										}
										else
										{
											result = Net.HttpWebRequest.DownloadFile(
												server.Address + "/ZalsaNia'Update.txt",
												FtpDatTempFilePath,
												server.Login,
												server.Password,
												proxyAccount,
												proxyPassword,
												null, // inCancel
												null, // inProgress
												-1, // inLastWriteTime
												0); // inExpectedLength
										}
									}
									else
									{
										// Force FTP mode
										result = Net.FtpWebRequest.DownloadFile(
											server.Address + "/ZalsaNia'Update.txt",
											FtpDatTempFilePath,
											server.Login,
											server.Password,
											null, // inCancel
											null, // inProgress
											-1); // inExpectedLength
									}

									if (result == Net.Result.Succeeded)
									{
										txtFileDownloaded = true;
										break;
									}

									Thread.Sleep(500);
								}

								if (!txtFileDownloaded)
								{
									Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: Failed to download .txt file");
								}
								else
								{
									Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: FtpUpdates");

									// Update list

									foreach (UpdateFile updateFile in UpdateDeployer.ReadUpdateFiles(FtpDatTempFilePath))
									{
										if (updateFile.IsUpdatesNotes)
										{
											if (RemoteUpdatesNotes.Contains(updateFile))
											{
												Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: UpdateFile alreeay added " + updateFile.RelativePath);
												continue;
											}

											RemoteUpdatesNotes.Add(updateFile);
										}
										else
										{
											if (RemoteUpdateFiles.Contains(updateFile))
											{
												Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: UpdateFile alreeay added " + updateFile.RelativePath);
												continue;
											}

											RemoteUpdateFiles.Add(updateFile);
										}
									}

									// Set when at least one server delivered an index, which is
									// enough for the read to succeed.
									updateReaded = true;
								}
							}
						}

						// A failed delete of the temporary file is only traced and does not change
						// the result.
						if (File.Exists(FtpDatTempFilePath))
						{
							try
							{
								File.Delete(FtpDatTempFilePath);
							}
							catch (Exception ex)
							{
								Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: " + ex.ToString());
							}
						}

						if (!updateReaded) return false;
					}
					break;
				#endregion

				#region Path
				case Retrieval.RemoteFolder:
					{
						Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: RemoteFolder");

						string datFile = RemoteFolder + "\\ZalsaNia'Update.dat";
						// Polls every 500 ms up to RetryCount times; for example, a file that
						// appears after 1.2 s is found on the fourth check.
						for (retryCount = 0; retryCount < RetryCount; ++retryCount)
						{
							if (File.Exists(datFile)) break;
							Thread.Sleep(500);
						}

						if (retryCount == RetryCount)
						{
							Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: No .dat file");
							return false;
						}

						string txtFile = RemoteFolder + "\\ZalsaNia'Update.txt";
						for (retryCount = 0; retryCount < RetryCount; ++retryCount)
						{
							if (File.Exists(txtFile)) break;
							Thread.Sleep(500);
						}

						if (retryCount == RetryCount)
						{
							Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: No .txt file");
							return false;
						}

						Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: RemoteUpdates");

						// Update list

						Version updateVersion;
						UpdateFileList updateFiles = UpdateDeployer.ReadUpdateFiles(txtFile, out updateVersion);

						// Only major and minor are compared. With a current version of 5.3, an
						// index at 5.2 is rejected, while 5.3, 5.9 and 6.0 are accepted.
						if (updateVersion.Major < Version.Current.Major ||
							(updateVersion.Major == Version.Current.Major && updateVersion.Minor < Version.Current.Minor))
						{
							Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: Server version is older than client version");
							return false;
						}

						foreach (UpdateFile updateFile in updateFiles)
						{
							// Each path is rebuilt from the folder and the relative path. The
							// containment check then drops entries such as "..\\x" that leave the
							// folder.
							updateFile.FilePath = UpdateDeployer.CleanPath(RemoteFolder + "\\" + updateFile.RelativePath);

							if (!IsPathInsideFolder(RemoteFolder, updateFile.FilePath))
							{
								Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: UpdateFile outside of remote folder " + updateFile.RelativePath);
								continue;
							}

							if (!File.Exists(updateFile.FilePath))
							{
								Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles - Cannot access this file: " + updateFile.FilePath);

								// In an interactive run each missing file gets its own message
								// box, and the entry is skipped.
								if (!Program.IsSilent)
								{
									string message = Resources.Manager.GetString("ZalsaNia'Update is unable to access the following file. Please ensure that this file exists and you are able to read it:");
									message += Environment.NewLine + Environment.NewLine + updateFile.FilePath + Environment.NewLine + Environment.NewLine;
									message += Resources.Manager.GetString("If you are able to access this file, we recommend to delete the entire content of this folder on the server machine, and start again ZalsaNia'Update on server:");
									message += Environment.NewLine + Environment.NewLine + RemoteFolder;
									MessageBox.Show(message, "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								}

								continue;
							}

							if (updateFile.IsUpdatesNotes)
							{
								if (RemoteUpdatesNotes.Contains(updateFile))
								{
									Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: UpdateFile already added " + updateFile.RelativePath);
									continue;
								}

								RemoteUpdatesNotes.Add(updateFile);
							}
							else
							{
								if (RemoteUpdateFiles.Contains(updateFile))
								{
									Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: UpdateFile already added " + updateFile.RelativePath);
									continue;
								}

								RemoteUpdateFiles.Add(updateFile);
							}
						}
					}
					break;
				#endregion

				default: throw new NotImplementedException();
			}

			#region Downloaded updates
			// WriteTxtLines deletes the .dat marker while rewriting the .txt index. A missing
			// marker therefore leaves the downloaded lists empty, and the method still reports
			// success.
			if (!File.Exists(DownloadFolder + "\\ZalsaNia'Update.dat"))
			{
				Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: No .dat in DownloadFolder");
				return true;
			}

			string txtFile2 = DownloadFolder + "\\ZalsaNia'Update.txt";
			if (!File.Exists(txtFile2))
			{
				Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: No .txt in DownloadFolder");
				return true;
			}

			Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: DownloadedUpdates");

			Version version;
			UpdateFileList updateFiles2 = UpdateDeployer.ReadUpdateFiles(txtFile2, out version);

			if (version.Major < Version.Current.Major ||
				(version.Major == Version.Current.Major && version.Minor < Version.Current.Minor))
			{
				Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: Local version is older than curent version");

				// In Server mode an older local index is rebuilt from its parsed entries and saved
				// through WriteTxtLines. Processing then continues in every mode.
				if (Mode == UpdateMode.Server)
				{
					List<string> txtLines = new List<string>();

					foreach (UpdateFile updateFile in updateFiles2)
					{
						UpdateDeployer.AddUpdateToLines(txtLines, updateFile);
					}

					WriteTxtLines(txtLines);
				}
			}

			DownloadedUpdateFiles.Clear();

			foreach (UpdateFile updateFile in updateFiles2)
			{
				updateFile.FilePath = UpdateDeployer.CleanPath(DownloadFolder + "\\" + updateFile.RelativePath);

				// The same containment check as for the remote folder, applied to the download
				// folder.
				if (!IsPathInsideFolder(DownloadFolder, updateFile.FilePath))
				{
					Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: UpdateFile outside of download folder " + updateFile.RelativePath);
					continue;
				}

				if (File.Exists(updateFile.FilePath))
				{
					if (updateFile.IsUpdatesNotes)
					{
						if (DownloadedUpdatesNotes.Contains(updateFile))
						{
							Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: UpdateFile already added " + updateFile.RelativePath);
							continue;
						}

						// This runs after the remote lists are filled, so the access level can be
						// compared against the remote entries.
						UpdateDownloadedUpdateAccessLevel(updateFile);
						DownloadedUpdatesNotes.Add(updateFile);
					}
					else
					{
						if (DownloadedUpdateFiles.Contains(updateFile))
						{
							Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: UpdateFile already added " + updateFile.RelativePath);
							continue;
						}

						UpdateDownloadedUpdateAccessLevel(updateFile);
						DownloadedUpdateFiles.Add(updateFile);
					}
				}
				else
				{
					// A listed file that is missing on disk is removed from the index; this only
					// happens in Single mode.
					DeleteDownloadedUpdateFile(updateFile);
				}
			}
			#endregion

			Trace.WriteTimeAndLine("UpdateManager.ReadUpdateFiles: End");
			return true;
		}
		#endregion

		/// <summary>
		/// Downloads the .dat file to a temporary file only to learn the result, then deletes the
		/// copy. On HTTP BadRequest it retries over FTP and, on success, marks the server so later
		/// .txt fetches use FTP. An exception is reported as BadServer, which the caller treats as
		/// a cue to try the next password.
		/// </summary>
		internal static Net.Result DoesDatFileExist(FtpServer inFtpServer)
		{
			Net.Result result = Net.Result.None;

			try
			{
				string tempFilePath = Path.GetTempFileName();

				if (inFtpServer.Address.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
				{
					result = Net.HttpWebRequest.DownloadFile(
						inFtpServer.Address + "/ZalsaNia'Update.dat",
						tempFilePath,
						inFtpServer.Login,
						inFtpServer.Password,
						proxyAccount,
						proxyPassword,
						null, // inCancel
						null, // inProgress
						-1, // inLastWriteTime
						0); // inExpectedLength

					if (result == Net.Result.BadRequest)
					{
						result = Net.FtpWebRequest.DownloadFile(
							FtpServer.GetFtpAddressEquivalentToHttp(inFtpServer.Address) + "/ZalsaNia'Update.dat",
							tempFilePath,
							inFtpServer.Login,
							inFtpServer.Password,
							null, // inCancel
							null, // inProgress
							-1); // inExpectedLength

						if (result == Net.Result.Succeeded) inFtpServer.HttpAccessUnavailable = true;
					}
				}
				else
				{
					result = Net.FtpWebRequest.DownloadFile(
						inFtpServer.Address + "/ZalsaNia'Update.dat",
						tempFilePath,
						inFtpServer.Login,
						inFtpServer.Password,
						null, // inCancel
						null, // inProgress
						-1); // inExpectedLength
				}

				if (File.Exists(tempFilePath)) File.Delete(tempFilePath);
			}
			catch (Exception ex)
			{
				Trace.WriteTimeAndLine("UpdateManager.DoesDatFileExist: " + ex.ToString());
				result = Net.Result.BadServer;
			}

			return result;
		}

		/// <summary>
		/// A missing file yields zero lines. Any list shorter than 9 lines gets
		/// UpdateDeployer.AddHeader applied before it is returned.
		/// </summary>
		internal static List<string> ReadTxtLines()
		{
			Trace.WriteTimeAndLine("UpdateManager.ReadTxtLines");

			List<string> txtLines = new List<string>();
			string txtFilePath = DownloadFolder + "/ZalsaNia'Update.txt";
			if (File.Exists(txtFilePath)) txtLines.AddRange(File.ReadAllLines(txtFilePath));
			if (txtLines.Count < 9) UpdateDeployer.AddHeader(txtLines);

			Trace.WriteTimeAndLine("UpdateManager.ReadTxtLines txtLines Count " + txtLines.Count.ToString());
			Trace.WriteTimeAndLine("UpdateManager.ReadTxtLines Succeeded");
			return txtLines;
		}

		/// <summary>
		/// Deletes the .dat marker, writes the index and then recreates the marker. While the index
		/// is being written, ReadUpdateFiles sees no marker and ignores the folder.
		/// </summary>
		internal static void WriteTxtLines(List<string> txtLines)
		{
			Trace.WriteTimeAndLine("UpdateManager.WriteTxtLines");

			string datFilePath = DownloadFolder + "/ZalsaNia'Update.dat";

			if (File.Exists(datFilePath))
			{
				try
				{
					File.Delete(datFilePath);
				}
				catch (UnauthorizedAccessException)
				{
					// If the marker cannot be deleted, the user is told and the index is left
					// unwritten. Other I/O errors on delete are only reported, and the write goes
					// ahead.
					string s = Resources.Manager.GetString("Access to this file is denied. Please ensure that you are able to delete this file:");
					s += Environment.NewLine + datFilePath;
					MessageBox.Show(s, "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				catch (IOException ex)
				{
					Reporting.ReportError(ex.Message);
				}
			}

			string txtFilePath = DownloadFolder + "/ZalsaNia'Update.txt";

			try
			{
				File.WriteAllLines(txtFilePath, txtLines.ToArray());
			}
			catch (UnauthorizedAccessException)
			{
				string s = Resources.Manager.GetString("Access to this file is denied. Please close ZalsaNia'Update, delete manually this file, then restart ZalsaNia'Update:");
				s += Environment.NewLine + txtFilePath;
				MessageBox.Show(s, "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (IOException ex)
			{
				Reporting.ReportError(ex.Message);
			}

			// After the write attempt the marker file is recreated, holding the single character
			// 1.
			StreamWriter datFile = File.CreateText(datFilePath);
			datFile.Write((1).ToString());
			datFile.Close();

			Trace.WriteTimeAndLine("UpdateManager.WriteTxtLines Succeeded txtLines Count " + txtLines.Count.ToString());
		}
		#endregion

		#region Helper methods
		/// <summary>
		/// Both paths are made absolute, which resolves ".." segments, and the folder gets a
		/// trailing separator. For example, "C:\\Dl" then does not match "C:\\Dl2\\x". The
		/// comparison ignores case, and paths that cannot be resolved count as outside.
		/// </summary>
		static private bool IsPathInsideFolder(string inFolder, string inPath)
		{
			try
			{
				string folder = Path.GetFullPath(inFolder + "\\");
				if (!folder.EndsWith("\\") && !folder.EndsWith("/")) folder += "\\";
				string path = Path.GetFullPath(inPath);
				return path.StartsWith(folder, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception ex)
			{
				Trace.WriteTimeAndLine("UpdateManager.IsPathInsideFolder: " + ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// Looks for a remote entry with the same target version, product and platform (and
		/// language, for notes) but a different access level. For the first match, the downloaded
		/// file is switched to the remote entry's level inside DownloadFolder.
		/// </summary>
		static private void UpdateDownloadedUpdateAccessLevel(UpdateFile inUpdateFile)
		{
			UpdateFile otherFile = null;
			AccessLevel otherAccessLevel = inUpdateFile.AccessLevel;

			if (inUpdateFile.IsUpdatesNotes)
			{
				foreach (UpdateFile updateFile in RemoteUpdatesNotes)
				{
					if ((updateFile.TargetVersion == inUpdateFile.TargetVersion) &&
						(updateFile.ProductName == inUpdateFile.ProductName) &&
						(updateFile.Platform == inUpdateFile.Platform) &&
						(updateFile.UpdatesNotesLanguage == inUpdateFile.UpdatesNotesLanguage) &&
						(updateFile.AccessLevel != inUpdateFile.AccessLevel))
					{
						otherFile = inUpdateFile;
						otherAccessLevel = updateFile.AccessLevel;
						break;
					}
				}
			}
			else
			{
				foreach (UpdateFile updateFile in RemoteUpdateFiles)
				{
					if ((updateFile.TargetVersion == inUpdateFile.TargetVersion) &&
						(updateFile.ProductName == inUpdateFile.ProductName) &&
						(updateFile.Platform == inUpdateFile.Platform) &&
						(updateFile.AccessLevel != inUpdateFile.AccessLevel))
					{
						otherFile = inUpdateFile;
						otherAccessLevel = updateFile.AccessLevel;
						break;
					}
				}
			}

			if (otherFile != null)
			{
				UpdateFileList otherFiles = new UpdateFileList();
				otherFiles.Add(otherFile);

				UpdateDeployer.SwitchAccessLevel(DownloadFolder, null, null, null, otherFiles, otherAccessLevel, null);
			}
		}

		/// <summary>
		/// Acts only in Single mode. It deletes the file, ignoring I/O errors, drops it from the
		/// downloaded list and deletes the marker. It then rewrites the index without the entry and
		/// recreates the marker. If no index exists the marker stays deleted, so the next read
		/// finds no downloaded files.
		/// </summary>
		internal static void DeleteDownloadedUpdateFile(UpdateFile inUpdateFile)
		{
			if (Mode != UpdateMode.Single) return;

			Trace.WriteTimeAndLine("UpdateManager.DeleteDownloadedUpdateFile: " + inUpdateFile.FilePath);

			try
			{
				if (File.Exists(inUpdateFile.FilePath))
				{
					try
					{
						File.Delete(inUpdateFile.FilePath);
					}
					catch (IOException)
					{
					}
				}

				if (inUpdateFile.IsUpdatesNotes)
					DownloadedUpdatesNotes.Remove(inUpdateFile);
				else
					DownloadedUpdateFiles.Remove(inUpdateFile);

				// Update txt
				string datFilePath = DownloadFolder + "/ZalsaNia'Update.dat";
				if (File.Exists(datFilePath)) File.Delete(datFilePath);

				string txtFilePath = DownloadFolder + "/ZalsaNia'Update.txt";

				if (File.Exists(txtFilePath))
				{
					List<string> txtLines = new List<string>(File.ReadAllLines(txtFilePath));
					File.Delete(txtFilePath);

					UpdateDeployer.RemoveUpdateFromLines(txtLines, inUpdateFile);
					UpdateDeployer.CleanLines(txtLines);

					File.WriteAllLines(txtFilePath, txtLines.ToArray());

					StreamWriter datFile = File.CreateText(datFilePath);
					datFile.Write((1).ToString());
					datFile.Close();
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				Reporting.ReportError(ex.Message);
			}
			catch (IOException ex)
			{
				Reporting.ReportError(ex.Message);
			}
		}

		public static void ModifyProxySettings(Form inForm)
		{
			LaunchConnectionDialog(inForm.Handle);
		}

		/// <summary>
		/// The dialog opens prefilled with the current values. OK stores the new values in memory
		/// and in the registry and returns true; cancelling leaves both unchanged and returns
		/// false.
		/// </summary>
		public static bool ModifyProxyCredentials(Form inForm)
		{
			CredentialsForm form = new CredentialsForm();
			form.StartPosition = FormStartPosition.CenterScreen;

			form.textBoxAccount.Text = proxyAccount;
			form.textBoxPassword.Text = proxyPassword;

			if (form.ShowDialog(inForm) == DialogResult.OK)
			{
				proxyAccount = form.textBoxAccount.Text;
				proxyPassword = form.textBoxPassword.Text;

				ProxyCredentials.SaveToRegistry(proxyAccount, proxyPassword);
				return true;
			}

			return false;
		}
		#endregion
	}
	#endregion
}
