/*
 * Represents one product line, defined by product name, major.minor version and platform, and
 * drives its update from start to finish. It reads the installed version from the machine
 * registry, picks the newest matching package from the remote or downloaded lists held by
 * UpdateManager, fetches it over HTTP or FTP into a per-product download folder, and installs it
 * through msiexec. Callers are expected to run UpdateLocalVersion first, then SearchForUpdateFile,
 * then the download methods when Retrieval includes Download, and finally InstallUpdate. Errors
 * are always written to Trace, and are shown in message boxes mostly when Program.IsSilent is
 * false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;

using ZalsaNia.Deployment.TX;
using ZalsaNia.Deployment.TX.Updates;
using ZalsaNia.Deployment.Update.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Net;
using ZalsaNia.Kernel.WX;
using ZalsaNia.Deployment.Update.Properties;

using MessageBox = ZalsaNia.Kernel.WX.MessageBox;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;
using Version = ZalsaNia.Kernel.SX.Version;
using Environment = System.Environment;
using ProgressDelegate = ZalsaNia.Kernel.SX.Net.ProgressDelegate;
using Application = System.Windows.Forms.Application;
using Process = System.Diagnostics.Process;

#pragma warning disable 1591

namespace ZalsaNia.Deployment.Update.Updates
{
	/// <summary>
	/// Subclasses can override InstallImpl, Platform and CheckExecutableProcess. Most other state
	/// is kept in the fields below and filled step by step by the methods in the order described
	/// above.
	/// </summary>
	abstract class BaseUpdate
	{
		#region Fields

		/// <summary>
		/// Server that downloads are taken from. The constructor picks it, and subclasses can
		/// replace it through the protected setter but cannot read it back through that property.
		/// </summary>
		FtpServer					ftpServer;

		string						productName;			// For instance ShopFloor
		string						productCode;			// For instance {9C8E7534-0E8F-43E3-8F94-805E8FC0B831}
		int							majorVersion;			// For instance 6
		int							minorVersion;			// For instance 2
		Platform					platform;
		UpdateType					updateType;

		/// <summary>
		/// Created once and never replaced, so callers that hold the list returned by
		/// UpdateWarnings keep seeing the same instance.
		/// </summary>
		List<UpdateWarning>			updateWarnings			= new List<UpdateWarning>();

		Retrieval					retrieval;

		/// <summary>
		/// Becomes true only in UpdateLocalVersion, after both registry values were found and the
		/// version string parsed into a non-empty Version. Nothing in this class sets it back to
		/// false.
		/// </summary>
		bool						isSetupInstalled;

		/// <summary>
		/// Main package chosen by SearchForUpdateFile. Name, FileSize, AccessLevel, UpdateVersion
		/// and UpdateFilePath all read through it and fall back to defaults while it is null.
		/// </summary>
		UpdateFile					updateFile;
		/// <summary>
		/// Installed by InstallUpdate() after the main package, and only when the main package
		/// succeeded. Nothing in this class selects it; it is only set through its property.
		/// </summary>
		UpdateFile					updateFileHotfix;
		/// <summary>
		/// Release-notes document matched to the chosen package by SearchForUpdatesNotes. It is
		/// cleared at the start of every notes search.
		/// </summary>
		UpdateFile					updatesNotesFile;

		/// <summary>
		/// Relative folder built once in the constructor. It is used both for the local download
		/// directory and as a path segment.
		/// </summary>
		string						ftpFolder;

		Executable[]				executables;

		int							retrievalProgress;

		/// <summary>
		/// Stays at default(Version) until UpdateLocalVersion finds a valid registry entry.
		/// </summary>
		Version						installedVersion;
		/// <summary>
		/// Filled only in server mode by UpdateDownloadedVersion. Each access level maps to the
		/// highest-version downloaded file that matches this product.
		/// </summary>
		Dictionary<AccessLevel, UpdateFile>
									bestDownloadedUpdateByAccessLevel;


		/// <summary>
		/// Taken from the registry INSTALLDIR value. InstallMsi passes it to msiexec as INSTALLDIR,
		/// so it must be set before an .msi install is attempted.
		/// </summary>
		string						installationDirectory;

		bool						canSkipUpdate;

		/// <summary>
		/// Starts true. InstallImpl, InstallMsi and UninstallMsi set it to false when the user
		/// accepts a visible retry after a failure, and it stays false for every later msiexec run
		/// of this object.
		/// </summary>
		bool						quietMode				= true;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inProductName"></param>
		/// <param name="inMajor"></param>
		/// <param name="inMinor"></param>
		/// <param name="inPlatform"></param>
		public BaseUpdate
		(
			FtpServer	inFtpServer,
			string		inProductName,
			string		inProductCode,
			Platform	inPlatform,
			int			inMajor,
			int			inMinor,
			UpdateType	inUpdateType,
			params
			Executable[]
						inExecutables
		)
		{
			// Backward compatibility
			if
			(
				(
					inMajor != 7 ||
					inMinor < 14
				) &&
				(
					inMajor != 6 ||
					inMinor < 21
				)
			)
			{
				// The stored default server is used for every version outside major 7 from minor
				// 14 on and major 6 from minor 21 on. For example, 7.13 and 8.0 take this branch,
				// while 7.14 and 6.21 use inFtpServer directly. If no stored default server
				// exists, the given one is used anyway.
				if (UpdateStore.OldDefaultFtpServer != null)
				{
					ftpServer			= UpdateStore.OldDefaultFtpServer;
				}
				else
				{
					ftpServer			= inFtpServer;
				}
			}
			else
			{
				ftpServer				= inFtpServer;
			}

			productName					= inProductName;
			// Assigned through the properties, so the product code is brace-normalized by its
			// setter and a subclass override of Platform already runs during construction.
			this.ProductCode			= inProductCode;
			this.Platform				= inPlatform;
			majorVersion				= inMajor;
			minorVersion				= inMinor;
			updateType					= inUpdateType;
			// No retrieval mode until SearchForUpdateFile selects a package.
			retrieval					= Retrieval.None;

			// Example: major 6, minor 2, Platform.All and product "P" give "/6.2/Win32/P". A
			// specific platform name replaces Win32.
			ftpFolder					= "/" + inMajor.ToString() + "." + inMinor.ToString() + "/" + (inPlatform == Platform.All ? Platform.Win32.ToString() : inPlatform.ToString()) + "/" + inProductName;

			executables					= inExecutables;
			installedVersion			= default(Version);
			bestDownloadedUpdateByAccessLevel
										= new Dictionary<AccessLevel, UpdateFile>();

			// With params, this is null only when a caller passes null explicitly. Without
			// arguments it is an empty array and the loop does nothing.
			if (executables != null)
			{
				for (int index = 0; index < executables.Length; ++index)
				{
					Executable	executable	= executables[index];
					// Each executable gets a back-reference to this update. An executable whose
					// platform is None inherits the update's platform, while an explicit platform
					// is kept.
					executable.Update		= this;
					if (executable.Platform == Platform.None)
					{
						executable.Platform	= inPlatform;
					}
				}
			}
		}

		#endregion

		protected FtpServer FtpServer
		{
			// Only the getter is private, so derived classes can assign the server but only this
			// class can read it.
			private get
			{
				return ftpServer;
			}
			set
			{
				ftpServer = value;
			}
		}

		/// <summary>
		/// ZalsaNia Product Name For instance ShopFloor
		/// </summary>
		public string ProductName
		{
			get
			{
				return productName;
			}
		}

		/// <summary>
		/// Product Code For instance 9C8E7534-0E8F-43E3-8F94-805E8FC0B831
		/// </summary>
		public string ProductCode
		{
			get
			{
				return productCode;
			}
			set
			{
				productCode = value;
				// Normalizes to braces. "ABC" becomes "{ABC}", "{ABC}" is kept, and null or ""
				// becomes null. Only a value with both braces is left alone, so "{ABC" becomes
				// "{{ABC}".
				if (string.IsNullOrEmpty(value))
				{
					productCode		= null;
					return;
				}
				if (value.StartsWith("{") && value.EndsWith("}"))
				{
					productCode		= value;
				}
				else
				{
					productCode		= "{" + value + "}";
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public string Name
		{
			get
			{
				// Null until a package is selected. ToString uses that to fall back to a composed
				// description.
				return updateFile == null ? null : updateFile.Name;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public virtual Platform Platform
		{
			get
			{
				return platform;
			}
			set
			{
				platform = value;
			}
		}

		/// <summary>
		/// ZalsaNia Version For instance 6
		/// </summary>
		public int MajorVersion
		{
			get
			{
				return majorVersion;
			}
		}

		/// <summary>
		/// ZalsaNia Version For instance 2
		/// </summary>
		public int MinorVersion
		{
			get
			{
				return minorVersion;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public UpdateType UpdateType
		{
			get
			{
				return updateType;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public UpdateFile UpdateFile
		{
			get
			{
				return updateFile;
			}
			set
			{
				updateFile = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public UpdateFile UpdateFileHotfix
		{
			get
			{
				return updateFileHotfix;
			}
			set
			{
				updateFileHotfix = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public string UpdateFilePath
		{
			get
			{
				return updateFile == null ? null : updateFile.FilePath;
			}
			set
			{
				// The path can only be set once a package object exists, because it is stored on
				// that object after passing through UpdateDeployer.CleanPath.
				if (updateFile == null)
				{
					throw new Exception("An UpdateFile must be defined first");
				}

				updateFile.FilePath = UpdateDeployer.CleanPath(value);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public string UpdateFileName
		{
			get
			{
				return updateFile == null ? null : Path.GetFileName(updateFile.FilePath);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public long FileSize
		{
			get
			{
				return updateFile == null ? 0 : updateFile.FileSize;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public UpdateFile UpdatesNotesFile
		{
			get
			{
				return updatesNotesFile;
			}
			set
			{
				updatesNotesFile = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public string UpdatesNotesFilePath
		{
			get
			{
				return updatesNotesFile == null ? null : updatesNotesFile.FilePath;
			}
			set
			{
				if (updatesNotesFile == null)
				{
					throw new Exception("An UpdatesNotesFile must be defined first");
				}

				updatesNotesFile.FilePath = UpdateDeployer.CleanPath(value);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public long UpdatesNotesFileSize
		{
			get
			{
				return updatesNotesFile == null ? 0 : updatesNotesFile.FileSize;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public string FtpFolder
		{
			get
			{
				return ftpFolder;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public Executable[] Executables
		{
			get
			{
				return executables;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public Retrieval Retrieval
		{
			get
			{
				return retrieval;
			}
			set
			{
				retrieval = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public AccessLevel AccessLevel
		{
			get
			{
				// Without a selected package this reports Install.
				return updateFile == null ? AccessLevel.Install : updateFile.AccessLevel;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public bool IsSetupInstalled
		{
			get
			{
				return isSetupInstalled;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public bool IsToInstall
		{
			get
			{
				// True only when the product is installed, the selected package is newer, and its
				// file exists locally. With no package, UpdateFilePath is null and File.Exists
				// returns false.
				return IsSetupInstalled && InstalledVersion < UpdateVersion && File.Exists(UpdateFilePath);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		internal int RetrievalProgress
		{
			get
			{
				return retrievalProgress;
			}
			set
			{
				retrievalProgress = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public Version InstalledVersion
		{
			get
			{
				return installedVersion;
			}
			set
			{
				installedVersion = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		internal string InstallationDirectory
		{
			get
			{
				return installationDirectory;
			}
			set
			{
				installationDirectory = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public Version UpdateVersion
		{
			get
			{
				// Version.Empty when nothing is selected. IsLatestUpdateFile compares candidates
				// against this value, so it acts as the running best during a search.
				return updateFile == null ? Version.Empty : updateFile.TargetVersion;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public virtual bool CheckExecutableProcess
		{
			get
			{
				// When a subclass returns false, UpdateRestartExecutable leaves every executable
				// flag untouched.
				return true;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public bool CanSkipUpdate
		{
			get
			{
				return canSkipUpdate;
			}
			set
			{
				canSkipUpdate = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public List<UpdateWarning> UpdateWarnings
		{
			get
			{
				return updateWarnings;
			}
		}

		/// <summary>
		/// Suppress all modal dialogues during installation
		/// </summary>
		public bool QuietMode
		{
			get
			{
				return quietMode;
			}
			set
			{
				quietMode = value;
			}
		}



		/// <summary>
		/// Raised by InstallImpl after an existing .msi product was uninstalled and before the new
		/// .msi is installed.
		/// </summary>
		public event EventHandler Uninstalled;

		#region Methods

		/// <summary>
		/// Reads the installed version and installation directory of this product from the registry
		/// </summary>
		public bool UpdateLocalVersion(bool inLog)
		{
			// The return value is true after a valid registry read. It is also true on any early
			// return in server mode, where the downloaded map was refreshed. It is false on the
			// early returns in single mode and whenever the registry version is invalid or empty.
			bool sort = false;

			// Levels are scanned depending on the user's level. Public scans Public, Shared, Help
			// and Install. Shared scans Shared, Help and Install. Help scans Help and Install. Any
			// other level scans only Install, which is scanned in every case.
			if (UpdateManager.Mode == UpdateMode.Server)
			{
				if (UpdateManager.UserAccessLevel == AccessLevel.Public)
				{
					UpdateDownloadedVersion(AccessLevel.Public);
					UpdateDownloadedVersion(AccessLevel.Shared);
					UpdateDownloadedVersion(AccessLevel.Help);
				}
				if (UpdateManager.UserAccessLevel == AccessLevel.Shared)
				{
					UpdateDownloadedVersion(AccessLevel.Shared);
					UpdateDownloadedVersion(AccessLevel.Help);
				}
				if (UpdateManager.UserAccessLevel == AccessLevel.Help)
				{
					UpdateDownloadedVersion(AccessLevel.Help);
				}
				UpdateDownloadedVersion(AccessLevel.Install);

				sort = true;
			}

			string	registryEntryInstallDirectory	= null;
			string	registryEntryVersion			= null;

			RegistryKey rk = Registry.LocalMachine;
			if (null != rk)
			{
				rk								= rk.OpenSubKey("SOFTWARE");
				if (rk != null)
				{
					// Products with the Win32 flag are read from the 32-bit registry view under
					// Wow6432Node. If that key is missing, the method returns before reading
					// anything.
					if (((int) Platform & (int) Platform.Win32) != 0)
					{
						rk						= rk.OpenSubKey("Wow6432Node");
						if (rk == null) return sort;
					}

					RegistryKey rk2;

					// Uses the same version thresholds as the constructor to choose between the
					// two vendor keys. For example, 6.21 reads the first key and 6.20 reads the
					// second.
					if (MajorVersion == 7 && MinorVersion >= 14 || MajorVersion == 6 && MinorVersion >= 21)
					{
						rk2					= rk.OpenSubKey("ZALSANIA");
					}
					else
					{
						rk2					= rk.OpenSubKey("Aldaria Software");
					}

					if (rk2 != null)
					{
						rk2					= rk2.OpenSubKey(ProductName);
					}

					if (rk2 != null)
					{
						// AutoUpdate reads INSTALLDIR and Version directly under the product key.
						// Other updates go one level deeper into a "major.minor" key such as
						// "6.2", and return early if that key is missing.
						if (!(this is AutoUpdate))
						{
							rk2				= rk2.OpenSubKey(MajorVersion.ToString() + "." + MinorVersion.ToString());
							if (rk2 == null) return sort;
						}

						registryEntryInstallDirectory
										= rk2.GetValue("INSTALLDIR") as string;
						registryEntryVersion
										= rk2.GetValue("Version") as string;
					}

					if (rk2 != null)
					{
						rk2.Close();
					}
				}
			}

			if (rk != null)
			{
				rk.Close();
			}

			// Both values are needed. With either one missing, the product counts as not installed
			// and the fields below are not touched.
			if (string.IsNullOrEmpty(registryEntryInstallDirectory) || string.IsNullOrEmpty(registryEntryVersion))
			{
				return sort;
			}

			Version installDirectoryVersion	= Version.Empty;

			try
			{
				// A version string the Version type cannot parse leads to an error message naming
				// the registry path. The method then returns false and leaves InstalledVersion and
				// isSetupInstalled unchanged.
				installDirectoryVersion		= new Version(registryEntryVersion);
			}
			catch (Exception ex)
			{
				string message				= string.Format(
												"{0} has an invalid version {1} written in registry HKEY_LOCAL_MACHINE\\Software",
												ToString(),
												registryEntryVersion);
				// Rebuilds the registry path shown to the user, adding Wow6432Node for Win32
				// products in the same way as the lookup above.
				if (((int) Platform & (int) Platform.Win32) != 0)
				{
					message					+= "\\Wow6432Node";
				}
				message						+= string.Format(
												"\\ZALSANIA\\{0}\\{1}\\Version. Repair this product in order to fix the problem.",
												ProductName,
												MajorVersion.ToString() + "." + MinorVersion.ToString());

				Trace.WriteTimeAndLine("BaseUpdate.UpdateLocalVersion: " + message + " " + ex.ToString());
				MessageBox.Show(
								message,
								"ZalsaNia'Update",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				return false;
			}

			// A version string that parses to Empty is treated like a missing install, but only
			// traced.
			if (installDirectoryVersion == Version.Empty)
			{
				Trace.WriteTimeAndLine(string.Format(
								"BaseUpdate.UpdateLocalVersion: {0} has an empty version {1}",
								ToString(),
								registryEntryVersion));
				return false;
			}

			// The only place these three values are set from the registry. A later call that fails
			// keeps the previous values.
			InstallationDirectory			= registryEntryInstallDirectory;
			InstalledVersion				= installDirectoryVersion;

			isSetupInstalled				= true;

			if (inLog)
			{
				Trace.WriteTimeAndLine("BaseUpdate.UpdateLocalVersion: Installed " + ToString() + " Version " + InstalledVersion.ToString());
			}

			return true;
		}

		/// <summary>
		/// Keeps, per access level, the downloaded file with the highest TargetVersion. Each
		/// candidate is compared with the current map entry, so list order does not matter: 6.2.3
		/// and 6.2.5 leave 6.2.5. The loop variable hides the updateFile field, so the selected
		/// package is not changed.
		/// </summary>
		void UpdateDownloadedVersion(AccessLevel inAccessLevel)
		{
			foreach (UpdateFile updateFile in UpdateManager.DownloadedUpdateFiles)
			{
				if (CanUseUpdateFile(updateFile, inAccessLevel))
				{
					Version installedVersion= GetDownloadedVersion(inAccessLevel);
					if (updateFile.TargetVersion > installedVersion)
					{
						bestDownloadedUpdateByAccessLevel[inAccessLevel] = updateFile;
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		void Reset()
		{
			// Clears only the main package and the retrieval mode. The hotfix and notes file are
			// not cleared here.
			UpdateFile					= null;
			Retrieval					= Retrieval.None;
		}

		/// <summary>
		/// 
		/// </summary>
		public bool SearchForUpdateFile()
		{
			// Levels are searched from the user's level down to Install. Each later search accepts
			// a file of equal or higher version than the one already chosen, so ties end with the
			// last level searched. For example, a Public 6.2.5 and an Install 6.2.5 leave the
			// Install file selected.
			Reset();

			switch (UpdateManager.UserAccessLevel)
			{
				case AccessLevel.Public:
					SearchForUpdateFile(AccessLevel.Public);
					SearchForUpdateFile(AccessLevel.Shared);
					SearchForUpdateFile(AccessLevel.Help);
					SearchForUpdateFile(AccessLevel.Install);
					break;
				case AccessLevel.Shared:
					SearchForUpdateFile(AccessLevel.Shared);
					SearchForUpdateFile(AccessLevel.Help);
					SearchForUpdateFile(AccessLevel.Install);
					break;
				case AccessLevel.Help:
					SearchForUpdateFile(AccessLevel.Help);
					SearchForUpdateFile(AccessLevel.Install);
					break;
				case AccessLevel.Install:
					SearchForUpdateFile(AccessLevel.Install);
					break;
			}

			// True when any level produced an acceptable package.
			return updateFile != null;
		}

		/// <summary>
		/// 
		/// </summary>
		void SearchForUpdateFile(AccessLevel inAccessLevel)
		{
			// Every candidate that passes both checks overwrites the selection. Lower versions
			// fail against UpdateVersion, so the result is the highest version, and among equal
			// versions the last one in list order.
			foreach (UpdateFile updateFile in UpdateManager.RemoteUpdateFiles)
			{
				if
				(
					CanUseUpdateFile(updateFile, inAccessLevel)
					&&
					IsLatestUpdateFile(updateFile, inAccessLevel)
				)
				{
					string	name			= Path.GetFileName(updateFile.RelativePath);
					// In download mode, the path first points at the server. If an equal file is
					// already in the downloaded list, the path is switched to the local download
					// directory and Retrieval to LocalFolder, so DownloadUpdateFile will refuse to
					// run for it.
					if (UpdateManager.Retrieval == Retrieval.Download)
					{
						this.updateFile		= updateFile;
						Retrieval			= Retrieval.Download;
						UpdateFilePath		= FtpServer.Address + "\\" + updateFile.RelativePath;

						foreach (UpdateFile downloadedUpdateFile in UpdateManager.DownloadedUpdateFiles)
						{
							if (updateFile.Equals(downloadedUpdateFile))
							{
								Retrieval	= Retrieval.LocalFolder;
								UpdateFilePath
											= DownloadDirectory + "\\" + name;
								break;
							}
						}
					}
					else
					{
						// In remote-folder mode the file is used in place. A missing or
						// unreachable file is traced, reported unless silent, and skipped, and any
						// earlier selection is kept.
						string filePath		= UpdateManager.RemoteFolder + "\\" + updateFile.RelativePath;

						if (!File.Exists(filePath))
						{
							Trace.WriteTimeAndLine("BaseUpdate.SearchForUpdateFile - Cannot access this file: " + filePath);
							if (!Program.IsSilent)
							{
								string message	= Resources.Manager.GetString("ZalsaNia'Update is unable to access the following file. Please ensure that this file exists and you are able to read it:") + Environment.NewLine + Environment.NewLine + filePath + Environment.NewLine + Environment.NewLine;
								message			+= Resources.Manager.GetString("If you are able to access this file, we recommend to delete the entire content of this folder on the server machine, and start again ZalsaNia'Update on server:") + Environment.NewLine + Environment.NewLine + UpdateManager.RemoteFolder;
								MessageBox.Show(message, "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							continue;
						}

						this.updateFile		= updateFile;
						Retrieval			= Retrieval.RemoteFolder;
						UpdateFilePath		= filePath;
					}

					// A French UI culture tries French notes first and falls back to English.
					// Every other culture looks only for English. This runs for each accepted
					// candidate, so the notes follow the last selected package.
					if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "fr")
					{
						if (!SearchForUpdatesNotes("fr"))
						{
							SearchForUpdatesNotes("en");
						}
					}
					else
					{
						SearchForUpdatesNotes("en");
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		bool SearchForUpdatesNotes(string inLanguage)
		{
			// Example: an update path ending "P 6.2.5.msp" with "en" gives "P 6.2.5 Updates
			// Notes.en.pdf". The notes field is cleared first, so a failed search leaves no notes
			// selected.
			string	updatesNotesName		= Path.GetFileNameWithoutExtension(UpdateFilePath) + " Updates Notes." + inLanguage + ".pdf";
			UpdatesNotesFile				= null;

			if (Retrieval == Retrieval.Download
				||
				Retrieval == Retrieval.RemoteFolder
				)
			{
				// For Download and RemoteFolder the server list is searched. Every other mode,
				// LocalFolder included, searches the already-downloaded notes.
				foreach (UpdateFile updateFile in UpdateManager.RemoteUpdatesNotes)
				{
					if (updateFile.RelativePath.EndsWith(updatesNotesName))
					{
						// UpdatesNotesFile must be assigned before UpdatesNotesFilePath, because
						// that setter throws when no notes object exists. The path is derived by
						// swapping the package file name in UpdateFilePath for the notes name.
						UpdatesNotesFile	= updateFile;
						UpdatesNotesFilePath
											= UpdateFilePath.Replace(UpdateFileName, updatesNotesName);
						return true;
					}
				}
			}
			else
			{
				foreach (UpdateFile updateFile in UpdateManager.DownloadedUpdatesNotes)
				{
					if (updateFile.RelativePath.EndsWith(updatesNotesName))
					{
						UpdatesNotesFile	= updateFile;
						UpdatesNotesFilePath
											= UpdateFilePath.Replace(UpdateFileName, updatesNotesName);
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Tests if the description in updates.txt matches with these values: AccessLevel, Architecture and ProductName
		/// </summary>
		bool CanUseUpdateFile(UpdateFile inUpdateFile, AccessLevel inAccessLevel)
		{
			// All five checks must pass. Platform matches when the two flag values share any bit,
			// so a file and an update whose flags overlap are compatible even if they are not
			// equal.
			if (inUpdateFile.AccessLevel != inAccessLevel)
			{
				return false;
			}
			if (MajorVersion != inUpdateFile.TargetVersion.Major)
			{
				return false;
			}
			if (MinorVersion != inUpdateFile.TargetVersion.Minor)
			{
				return false;
			}
			if ((Platform & inUpdateFile.Platform) == 0)
			{
				return false;
			}
			if (ProductName != inUpdateFile.ProductName)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		bool IsLatestUpdateFile(UpdateFile inUpdateFile, AccessLevel inAccessLevel)
		{
			// A package without a target version is never chosen.
			Version fileVersion				= inUpdateFile.TargetVersion;
			if (fileVersion == Version.Empty)
			{
				return false;
			}

			// Server mode decides what to fetch or offer from downloads. A file is rejected when
			// it is older than the best download at this level or any level comparing higher. When
			// it equals that download, it is rejected if the product is not installed or is
			// already at that version. It is also rejected when it is older than the current
			// selection. For example, with 6.2.5 downloaded and 6.2.4 installed, a 6.2.5 file is
			// kept.
			if (UpdateManager.Mode == UpdateMode.Server)
			{
				// Mode Server

				Version downloadedVersion	= GetBestDownloadedVersion(inAccessLevel, inUpdateFile);

				if (fileVersion < downloadedVersion)
				{
					Trace.WriteTimeAndLine("BaseUpdate.IsLatestUpdateFile: Server Mode - fileVersion < downloadedVersion " + fileVersion.ToString() + " " + downloadedVersion.ToString());
					return false;
				}

				if (fileVersion == downloadedVersion)
				{
					// Exist already downloaded updates
					if (!IsSetupInstalled || InstalledVersion >= downloadedVersion)
					{
						Trace.WriteTimeAndLine("BaseUpdate.IsLatestUpdateFile: Server Mode - InstalledVersion >= DownloadedVersion " + InstalledVersion.ToString() + " " + downloadedVersion.ToString());
						return false;
					}
				}

				if (fileVersion < UpdateVersion)
				{
					Trace.WriteTimeAndLine("BaseUpdate.IsLatestUpdateFile: Server Mode - fileVersion < this.UpdateVersion " + fileVersion.ToString() + " " + UpdateVersion.ToString());
					return false;
				}
			}
			else
			{
				// Mode Single

				if
				(
					inUpdateFile.RelativePath.EndsWith(".msp")
					||
					inUpdateFile.RelativePath.EndsWith(".exe")
					||
					inUpdateFile.RelativePath.EndsWith(".zip")
				)
				{
					Version	sourceVersion	= inUpdateFile.SourceVersion;
					if (sourceVersion == Version.Empty)
					{
						return false;
					}

					if (InstalledVersion < sourceVersion)
					{
						Forms.CheckForUpdatesForm.NewerSetups[inUpdateFile.ProductName]
										= sourceVersion;
						return false;
					}
				}

				// The target must be strictly newer than what is installed. For example, 6.2.5
				// over an installed 6.2.5 is rejected.
				if (fileVersion <= InstalledVersion)
				{
					Trace.WriteTimeAndLine("BaseUpdate.IsLatestUpdateFile: Single Mode - fileVersion < this.InstalledVersion " + fileVersion.ToString() + " " + InstalledVersion.ToString());
					return false;
				}
				// Taken together with the outer test, this only rejects targets below the current
				// selection. An equal version is accepted, which makes the later candidate replace
				// the earlier one.
				if (fileVersion != UpdateVersion)
				{
					if (fileVersion <= UpdateVersion)
					{
						Trace.WriteTimeAndLine("BaseUpdate.IsLatestUpdateFile: Single Mode - fileVersion < this.UpdateVersion " + fileVersion.ToString() + " " + UpdateVersion.ToString());
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Returns Version.Empty when the level has no entry yet, so the first matching file is
		/// compared against Empty.
		/// </summary>
		Version GetDownloadedVersion(AccessLevel inAccessLevel)
		{
			UpdateFile	bestUpdateFile;
			if (!bestDownloadedUpdateByAccessLevel.TryGetValue(inAccessLevel, out bestUpdateFile))
			{
				return Version.Empty;
			}
			return bestUpdateFile.TargetVersion;
		}

		/// <summary>
		/// Returns the highest target version among the map entries whose key compares greater than
		/// or equal to the given level. It returns Empty when the map is empty, for example outside
		/// server mode.
		/// </summary>
		Version GetBestDownloadedVersion(AccessLevel inAccessLevel, UpdateFile inUpdateFile)
		{
			Version	bestVersion				= Version.Empty;

			foreach (KeyValuePair<AccessLevel, UpdateFile> item in bestDownloadedUpdateByAccessLevel)
			{
				if (item.Key >= inAccessLevel)
				{
					if (item.Value.TargetVersion > bestVersion)
					{
						bestVersion			= item.Value.TargetVersion;
					}
				}
			}

			return bestVersion;
		}

		/// <summary>
		/// 
		/// </summary>
		internal Result DownloadUpdateFile(CancelDelegate inCancelDelegate, ProgressDelegate inProgressDelegate, List<string> ioTxtLines)
		{
			// Allowed only when Retrieval has the Download flag. LocalFolder and RemoteFolder
			// selections throw here.
			if ((Retrieval & Retrieval.Download) == 0)
			{
				throw new NotSupportedException("Update is retrieved only from FTP, and not copied from a local folder.");
			}

			string downloadDirectory		= DownloadDirectory;
			// The same fixed temporary name inside the product folder is also used by
			// DownloadUpdatesNotesFile, so the two downloads must not overlap for one product.
			string tempFilePath				= downloadDirectory + @"/downloading.file";

			if (!Directory.Exists(downloadDirectory))
			{
				try
				{
					Directory.CreateDirectory(downloadDirectory);
				}
				catch (Exception ex)
				{
					Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdateFile CreateDirectory: " + ex.ToString());
					if (!Program.IsSilent)
					{
						MessageBox.Show(
										"Unable to create the following directory:" + Environment.NewLine + Environment.NewLine + downloadDirectory,
										"ZalsaNia'Update",
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
					}
					return Result.Error;
				}
			}

			// A final file whose length equals FileSize is taken as already downloaded. It is
			// recorded in the text lines and the downloaded list, and returned as Ok without a
			// checksum check.
			if (File.Exists(DownloadFilePath))
			{
				if (new FileInfo(DownloadFilePath).Length == FileSize)
				{
					UpdateDeployer.AddUpdateToLines(ioTxtLines, UpdateFile);
					UpdateManager.DownloadedUpdateFiles.Add(UpdateFile);
					UpdateFilePath			= DownloadFilePath;

					Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdateFile: File already downloaded " + Path.GetFileName(DownloadFilePath));

					return Result.Ok;
				}
			}

			// A leftover temporary file from an earlier run is removed, so any resume below only
			// continues data written by earlier loop passes of this call.
			if (File.Exists(tempFilePath))
			{
				try
				{
					File.Delete(tempFilePath);
				}
				catch (IOException ex)
				{
					Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdateFile Delete: " + ex.ToString());
					if (!Program.IsSilent)
					{
						MessageBox.Show(
										"Unable to delete the following file:" + Environment.NewLine + Environment.NewLine + tempFilePath,
										"ZalsaNia'Update",
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
					}
					return Result.Error;
				}
			}

			// The loop repeats until a download is Ok. The checksum counter limits corrupt
			// downloads to five, and the antivirus counter spaces out firewall prompts.
			Result downloadResult			= default(Result);
			int countForAntivirus			= 0;
			int countChecksum				= 0;
			do
			{
				try
				{
					UpdateForm.WaitsForReconnection
										= false;

					// The match ignores case, so any "http" or "https" path takes this branch.
					// When the server reports HTTP access as unavailable, the equivalent FTP
					// address is used instead.
					if (UpdateFilePath.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
					{
						if (FtpServer.HttpAccessUnavailable)
						{
							downloadResult= FtpWebRequest.DownloadFile(
										FtpServer.GetFtpAddressEquivalentToHttp(UpdateFilePath),
										tempFilePath,
										FtpServer.Login, FtpServer.Password,
										inCancelDelegate,
										inProgressDelegate,
										FileSize);

						}
						else
						{
							// Resumes from a partial temporary file by asking for the remaining
							// bytes at its length as offset. Example: a FileSize of 10,000,000
							// with 4,000,000 already on disk requests 6,000,000 bytes at offset
							// 4,000,000. A temporary file as large as the package or larger
							// restarts from zero.
							long resumeAt	= 0;
							if (File.Exists(tempFilePath))
							{
								resumeAt	= new FileInfo(tempFilePath).Length;
								if (resumeAt >= FileSize)
								{
									resumeAt= 0;
								}
								else
								{
									Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdateFile: Resuming download at offset " + resumeAt.ToString());
								}
							}

							downloadResult	= HttpWebRequest.DownloadFile(UpdateFilePath,
															tempFilePath,
															FtpServer.Login, FtpServer.Password,
															UpdateManager.ProxyAccount,
															UpdateManager.ProxyPassword,
															inCancelDelegate,
															inProgressDelegate,
															FileSize - resumeAt, resumeAt);
						}
					}
					else
					{
						downloadResult		= FtpWebRequest.DownloadFile(
										UpdateFilePath,
										tempFilePath,
										FtpServer.Login, FtpServer.Password,
										inCancelDelegate,
										inProgressDelegate,
										FileSize);
					}

					if (downloadResult == Result.Ok)
					{
						// The checksum is optional. On a match, the file is recorded and the loop
						// ends through break, and the finally block still runs.
						if
						(
							UpdateFile.MD5Checksum == null
							||
							UpdateDeployer.VerifyMD5Checksum(tempFilePath, UpdateFile.MD5Checksum)
						)
						{
							UpdateDeployer.AddUpdateToLines(ioTxtLines, UpdateFile);
							UpdateManager.DownloadedUpdateFiles.Add(UpdateFile);
							break;
						}

						// Invalid MD5 checksum: try again
						++countChecksum;
						// A file failing the checksum is deleted so the next pass downloads from
						// scratch instead of resuming corrupt data. Forcing downloadResult to
						// Error keeps the loop going until the fifth failure returns Error.
						if (File.Exists(tempFilePath))
						{
							try
							{
								File.Delete(tempFilePath);
							}
							catch (IOException ex)
							{
								Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdateFile Delete: " + ex.ToString());
								if (!Program.IsSilent)
								{
									MessageBox.Show(
										"Unable to delete the following file:" + Environment.NewLine + Environment.NewLine + tempFilePath,
										"ZalsaNia'Update",
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
								}
								return Result.Error;
							}
						}
						if (countChecksum == 5)
						{
							// Try only 5 times to download same file
							// Download failure if more: case of server corrupted file
							if (!Program.IsSilent)
							{
								MessageBox.Show(
									Resources.Manager.GetString("Download failure. File integrity checking has failed several times:") + Environment.NewLine + Environment.NewLine + Path.GetFileName(UpdateFilePath),
									"ZalsaNia'Update",
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);
							}
							return Result.Error;
						}

						downloadResult		= Result.Error;
					}
					else if (downloadResult == Result.Cancel)
					{
						// When silent, a cancel ends the download at once. Otherwise the user
						// confirms; answering No leaves downloadResult at Cancel, which is not Ok,
						// so the download is attempted again.
						if (Program.IsSilent)
						{
							return Result.Cancel;
						}
						if (MessageBox.Show(
										Resources.Manager.GetString("Do you really want to cancel download?"),
										"ZalsaNia'Update",
										MessageBoxButtons.YesNo,
										MessageBoxIcon.Question,
										MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						{
							return Result.Cancel;
						}
					}
					else
					{
						// Any other failure waits about ten seconds, 100 steps of 100 ms. The UI
						// is pumped with DoEvents so a cancel click can be polled, and polling
						// happens only when not silent. WaitsForReconnection tells the form it is
						// waiting meanwhile.
						UpdateForm.WaitsForReconnection
										= true;
						for (int index = 0; index < 100; ++index)
						{
							Application.DoEvents();

							if (!Program.IsSilent
								&&
								inCancelDelegate()
								&&
								MessageBox.Show(
								Resources.Manager.GetString("Do you really want to cancel download?"),
								"ZalsaNia'Update",
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Question,
								MessageBoxDefaultButton.Button2) == DialogResult.Yes)
							{
								return Result.Cancel;
							}

							Thread.Sleep(100);
						}

						// The server check succeeding while the download keeps failing is counted.
						// Because the counter must exceed 20, the 22nd such failure asks about an
						// antivirus or firewall. Retry resets the counter to zero and Cancel ends
						// the download.
						if
						(
							UpdateManager.DoesDatFileExist(FtpServer) == Result.Ok
							&&
							!Program.IsSilent
						)
						{
							if (countForAntivirus > 20)
							{
								if (MessageBox.Show(
										Resources.Manager.GetString("An antivirus/firewall is blocking access to Update Server, please modify the antivirus/firewall settings in order to allow access to this link:") + "\r\n\r\n" + UpdateFilePath,
										"ZalsaNia'Update",
										MessageBoxButtons.RetryCancel,
										MessageBoxIcon.Warning
									) == DialogResult.Cancel)
								{
									return Result.Cancel;
								}
								else
								{
									countForAntivirus = 0;
									// Retry without sleeping
								}
							}
							else
							{
								++countForAntivirus;
							}
						}

						Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdateFile: Failed, retry download " + downloadResult.ToString());
					}
				}
				catch (Exception ex)
				{
					// Exceptions are only traced. The loop runs again with downloadResult
					// unchanged and skips the reconnection wait.
					Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdateFile: " + ex.ToString());
				}
				finally
				{
					// Runs on every pass, including break and return, so the form is never left in
					// the waiting state.
					UpdateForm.WaitsForReconnection
										= false;
				}
			}
			while (downloadResult != Result.Ok);

			// An older final file is deleted first, because File.Move throws when the destination
			// already exists.
			if (File.Exists(DownloadFilePath))
			{
				try
				{
					File.Delete(DownloadFilePath);
				}
				catch (IOException ex)
				{
					Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdateFile Delete: " + ex.ToString());
					if (!Program.IsSilent)
					{
						MessageBox.Show(
										"Unable to delete the following file:" + Environment.NewLine + Environment.NewLine + DownloadFilePath,
										"ZalsaNia'Update",
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
					}
					return Result.Error;
				}
			}

			try
			{
				// After the move, the package path points at the local copy, so later installs
				// read from disk.
				File.Move(tempFilePath, DownloadFilePath);
				UpdateFilePath				= DownloadFilePath;
			}
			catch (IOException ex)
			{
				Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdateFile Move: " + ex.ToString());
				if (!Program.IsSilent)
				{
					MessageBox.Show(
								"Unable to move file from:" + Environment.NewLine + tempFilePath + Environment.NewLine + "To:" + Environment.NewLine + DownloadFilePath,
								"ZalsaNia'Update",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				}
				return Result.Error;
			}

			Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdateFile: Succeeded - downloading.file -> " + Path.GetFileName(DownloadFilePath));

			return Result.Ok;
		}


		/// <summary>
		/// 
		/// </summary>
		internal Result DownloadUpdatesNotesFile(CancelDelegate inCancelDelegate, ProgressDelegate inProgressDelegate, List<string> ioTxtLines, bool inTryOnce)
		{
			// Same flow as DownloadUpdateFile, with these differences: inTryOnce returns the first
			// failure that is neither Ok nor Cancel, there is no antivirus prompt, and the resume
			// request passes the full notes size with the partial length as offset.
			if ((Retrieval & Retrieval.Download) == 0)
			{
				throw new NotSupportedException("Update is retrieved only from FTP, and not copied from a local folder.");
			}

			string downloadDirectory				= DownloadDirectory;
			string tempFilePath						= downloadDirectory + @"/downloading.file";

			if (!Directory.Exists(downloadDirectory))
			{
				try
				{
					Directory.CreateDirectory(downloadDirectory);
				}
				catch (Exception ex)
				{
					Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdatesNotesFile CreateDirectory: " + ex.ToString());
					if (!Program.IsSilent)
					{
						MessageBox.Show(
										"Unable to create the following directory:" + Environment.NewLine + Environment.NewLine + downloadDirectory,
										"ZalsaNia'Update",
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
					}
					return Result.Error;
				}
			}

			if (File.Exists(tempFilePath))
			{
				try
				{
					File.Delete(tempFilePath);
				}
				catch (IOException ex)
				{
					Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdatesNotesFile Delete: " + ex.ToString());
					if (!Program.IsSilent)
					{
						MessageBox.Show(
										"Unable to delete the following file:" + Environment.NewLine + Environment.NewLine + tempFilePath,
										"ZalsaNia'Update",
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
					}
					return Result.Error;
				}
			}

			// Computed before the loop because UpdatesNotesFilePath is replaced at the end. A path
			// of Address + "/6.2/Win32/P/n.pdf" becomes "6.2/Win32/P/n.pdf", which is then placed
			// under the download folder.
			string				relativePathFileName
										= UpdatesNotesFilePath.Replace(FtpServer.Address + "/", "");
			Result				downloadResult
										= default(Result);
			int countChecksum			= 0;
			do
			{
				try
				{
					UpdateForm.WaitsForReconnection
										= false;

					if (UpdatesNotesFilePath.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
					{
						if (FtpServer.HttpAccessUnavailable)
						{
							downloadResult= FtpWebRequest.DownloadFile(
										FtpServer.GetFtpAddressEquivalentToHttp(UpdatesNotesFilePath),
										tempFilePath,
										FtpServer.Login,
										FtpServer.Password,
										inCancelDelegate,
										inProgressDelegate,
										UpdatesNotesFileSize);
						}
						else
						{
							long resumeAt	= 0;
							// Unlike the package download, the offset is not compared with the
							// expected size here.
							if (File.Exists(tempFilePath))
							{
								resumeAt	= new FileInfo(tempFilePath).Length;
								Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdatesNotesFile: Resuming download at offset " + resumeAt.ToString());
							}

							downloadResult	= HttpWebRequest.DownloadFile(UpdatesNotesFilePath,
															tempFilePath,
															FtpServer.Login,
															FtpServer.Password,
															UpdateManager.ProxyAccount,
															UpdateManager.ProxyPassword,
															inCancelDelegate,
															inProgressDelegate,
															UpdatesNotesFileSize,
															resumeAt);
						}
					}
					else
					{
						downloadResult		= FtpWebRequest.DownloadFile(
										UpdatesNotesFilePath,
										tempFilePath,
										FtpServer.Login,
										FtpServer.Password,
										inCancelDelegate,
										inProgressDelegate,
										UpdatesNotesFileSize);
					}

					if (downloadResult == Result.Ok)
					{
						if
						(
							UpdatesNotesFile.MD5Checksum == null
							||
							UpdateDeployer.VerifyMD5Checksum(tempFilePath, UpdatesNotesFile.MD5Checksum)
						)
						{
							UpdateDeployer.AddUpdateToLines(ioTxtLines, UpdatesNotesFile);
							UpdateManager.DownloadedUpdatesNotes.Add(UpdatesNotesFile);
							break;
						}

						// Invalid MD5 checksum: try again
						++countChecksum;
						if (File.Exists(tempFilePath))
						{
							try
							{
								File.Delete(tempFilePath);
							}
							catch (IOException ex)
							{
								Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdatesNotesFile Delete: " + ex.ToString());
								if (!Program.IsSilent)
								{
									MessageBox.Show(
										"Unable to delete the following file:" + Environment.NewLine + Environment.NewLine + tempFilePath,
										"ZalsaNia'Update",
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
								}
								return Result.Error;
							}
						}
						if (countChecksum == 5)
						{
							// Try only 5 times to download same file
							// Download failure if more: case of server corrupted file
							if (!Program.IsSilent)
							{
								MessageBox.Show(
									Resources.Manager.GetString("Download failure. File integrity checking has failed several times:") + Environment.NewLine + Environment.NewLine + Path.GetFileName(UpdatesNotesFilePath),
									"ZalsaNia'Update",
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);
							}
							return Result.Error;
						}

						downloadResult		= Result.Error;
					}
					else if (downloadResult == Result.Cancel)
					{
						if (Program.IsSilent)
						{
							return Result.Cancel;
						}
						if (MessageBox.Show(
										Resources.Manager.GetString("Do you really want to cancel download?"),
										"ZalsaNia'Update",
										MessageBoxButtons.YesNo,
										MessageBoxIcon.Question,
										MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						{
							return Result.Cancel;
						}
					}
					else
					{
						// With inTryOnce, a network failure is returned at once, without waiting
						// or retrying.
						if (inTryOnce)
						{
							return downloadResult;
						}
						UpdateForm.WaitsForReconnection
										= true;
						for (int index = 0; index < 100; ++index)
						{
							Application.DoEvents();

							if (!Program.IsSilent 
								&&
								inCancelDelegate()
								&& 
								MessageBox.Show(
								Resources.Manager.GetString("Do you really want to cancel download?"),
								"ZalsaNia'Update",
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Question,
								MessageBoxDefaultButton.Button2) == DialogResult.Yes)
							{
								return Result.Cancel;
							}

							Thread.Sleep(100);
						}

						Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdatesNotesFile: Failed, retry download " + downloadResult.ToString());
					}
				}
				catch (Exception ex)
				{
					Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdatesNotesFile: " + ex.ToString());
				}
				finally
				{
					UpdateForm.WaitsForReconnection
										= false;
				}
			}
			while (downloadResult != Result.Ok);

			// The final location mirrors the server-relative path under
			// UpdateManager.DownloadFolder. An existing copy is deleted first, because the move
			// cannot overwrite it.
			string updatesNotesFilePath	= UpdateManager.DownloadFolder + "/" + relativePathFileName;
			if (File.Exists(updatesNotesFilePath))
			{
				try
				{
					File.Delete(updatesNotesFilePath);
				}
				catch (IOException ex)
				{
					Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdatesNotesFile Delete: " + ex.ToString());
					if (!Program.IsSilent)
					{
						MessageBox.Show(
										"Unable to delete the following file:" + Environment.NewLine + Environment.NewLine + updatesNotesFilePath,
										"ZalsaNia'Update",
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
					}
					return Result.Error;
				}
			}

			File.Move(tempFilePath, updatesNotesFilePath);
			// The notes path is switched to the local copy, so InstallUpdate later deletes the
			// local file through UpdateManager.
			UpdatesNotesFilePath		= updatesNotesFilePath;

			Trace.WriteTimeAndLine("BaseUpdate.DownloadUpdatesNotesFile: Succeeded - downloading.file -> " + Path.GetFileName(UpdatesNotesFilePath));

			return Result.Ok;
		}

		/// <summary>
		/// Returns the download folder followed by the version, platform and product name
		/// </summary>
		internal string DownloadDirectory
		{
			get
			{
				// Example: a download folder "D:/dl" and folder "/6.2/Win32/P" give
				// "D:/dl/6.2/Win32/P".
				return UpdateManager.DownloadFolder + FtpFolder;
			}
		}

		/// <summary>
		/// Returns the download directory followed by the update file name
		/// </summary>
		internal string DownloadFilePath
		{
			get
			{
				// Depends on UpdateFileName, so it is only meaningful once a package is selected.
				return DownloadDirectory + "/" + UpdateFileName;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		internal void UpdateRestartExecutable()
		{
			// Refreshes the restart flag of flagged executables. A flag stays true only while at
			// least one process with that name, minus ".exe", is running; "App.exe" is looked up
			// as "App". Unflagged executables are never set.
			if (!CheckExecutableProcess || Executables == null)
			{
				return;
			}

			foreach (Executable executable in Executables)
			{
				if (executable.IsRestarted)
				{
					Process[] processes		= Process.GetProcessesByName(executable.ProcessName.Replace(".exe", ""));
					executable.IsRestarted	= processes.Length > 0;
				}
			}
		}

		#endregion

		#region Install Setup updates

		/// <summary>
		/// 
		/// </summary>
		public InstallResult InstallUpdate(UpdateFile inUpdateFile)
		{
			// A null package counts as success, so InstallUpdate() can chain an absent hotfix
			// without special handling.
			if (inUpdateFile == null)
			{
				return InstallResult.Succeeded;
			}

			Trace.WriteTimeAndLine("BaseUpdate.InstallUpdate: " + inUpdateFile.Name);

			// The checksum is checked again right before installing, because the local file may
			// have changed since download. A mismatch fails without running msiexec.
			if (inUpdateFile.MD5Checksum != null && !UpdateDeployer.VerifyMD5Checksum(inUpdateFile.FilePath, inUpdateFile.MD5Checksum))
			{
				Trace.WriteTimeAndLine("BaseUpdate.InstallUpdate - Invalid MD5 checksum: " + inUpdateFile.FilePath);

				if (!Program.IsSilent)
				{
					MessageBox.Show(
									Resources.Manager.GetString("The content of this file is invalid, file integrity checking has failed. We recommend to delete this file and remove its declaration from ZalsaNia'Update.txt file:") + Environment.NewLine + Environment.NewLine + inUpdateFile.FilePath,
									"ZalsaNia'Update",
									MessageBoxButtons.OK,
									MessageBoxIcon.Warning);
				}
				return InstallResult.Failed;
			}

			InstallResult installResult		= InstallImpl(inUpdateFile);

			// Only a successful install removes the downloaded package through UpdateManager. A
			// failed one keeps it for another attempt.
			if (installResult == InstallResult.Succeeded)
			{
				UpdateManager.DeleteDownloadedUpdateFile(inUpdateFile);
			}

			return installResult;
		}

		/// <summary>
		/// 
		/// </summary>
		public InstallResult InstallUpdate()
		{
			// The hotfix is attempted only after the main package succeeded. The notes file is
			// deleted only when both succeeded.
			InstallResult installResult		= InstallUpdate(updateFile);

			if (installResult == InstallResult.Succeeded) installResult	= InstallUpdate(updateFileHotfix);

			if (installResult == InstallResult.Succeeded && updatesNotesFile != null)
			{
				UpdateManager.DeleteDownloadedUpdateFile(updatesNotesFile);
			}

			return installResult;
		}

		/// <summary>
		/// 
		/// </summary>
		protected virtual InstallResult InstallImpl(UpdateFile inUpdateFile)
		{
			// The choice of installer depends on the file extension. Any extension other than .msi
			// or .msp returns Succeeded without running anything, so subclasses override this for
			// other package types.
			Trace.WriteTimeAndLine("BaseUpdate.InstallImpl: " + inUpdateFile.FilePath);

			// .msi setup

			if (inUpdateFile.FilePath.EndsWith(".msi"))
			{
				// Before running a .msi setup, we uninstall older .msi setup
				InstallResult uninstall		= UninstallMsi();
				// The product code is uninstalled before an .msi is installed. Any failure there
				// is returned as is, and the install is not attempted.
				if (uninstall != InstallResult.Succeeded)
				{
					return uninstall;
				}

				// Subscribers learn of the removal before the new package is installed.
				OnUninstalled(EventArgs.Empty);

				return InstallMsi(inUpdateFile);
			}

			// .msp patch

			if (inUpdateFile.FilePath.EndsWith(".msp"))
			{
				int exitCode				= -1;

				// The loop retries msiexec as long as the user chooses Retry. Each kind of failure
				// either continues the loop, returns, or breaks out to the checks after it.
				while (true)
				{
					// Slashes are converted to backslashes for msiexec. The patch reinstalls all
					// features. /quiet is added only while QuietMode is true, so a retry without
					// it shows the installer UI.
					string arguments		= " /p \""
												+ inUpdateFile.FilePath.Replace("/", "\\")
												+ "\""
												+ (QuietMode ? " /quiet" : string.Empty)
												+ " REINSTALL=ALL REINSTALLMODE=edmu MSIFASTINSTALL=7 /norestart";
					ProcessStartInfo startInfo	= new ProcessStartInfo("msiexec", arguments);
										// With UseShellExecute false, msiexec is started directly,
										// so its exit code can be read after WaitForExit.
										startInfo.UseShellExecute	= false;
					Trace.WriteTimeAndLine("BaseUpdate.InstallImpl: msiexec " + arguments);

					Process process				= Process.Start(startInfo);
					process.WaitForExit();
					exitCode					= process.ExitCode;
					Trace.WriteTimeAndLine("BaseUpdate.InstallImpl: ExitCode " + exitCode.ToString());

					// 0 and 3010 are both success. The reboot that 3010 asks for is not started
					// here, because /norestart is passed.
					switch (exitCode)
					{
						case 0:
						case 3010:	// ERROR_SUCCESS_REBOOT_REQUIRED
							return InstallResult.Succeeded;
						default:
							break;
					}

					// A failure with the patch file gone leads to a prompt that repeats until the
					// file exists again or the user cancels. When it exists again, msiexec runs
					// once more.
					if (!File.Exists(inUpdateFile.FilePath))
					{
						if (Program.IsSilent)
						{
							return InstallResult.Failed;
						}

						do
						{
							// There is something wrong with the file: retry or cancel?
							if (MessageBox.Show(Resources.Manager.GetString("Unable to access this file, please check access to this file then click retry.")
											+ Environment.NewLine + Environment.NewLine
											+ inUpdateFile.FilePath,
										"ZalsaNia'Update",
										MessageBoxButtons.RetryCancel,
										MessageBoxIcon.Error)
								!= DialogResult.Retry)
							{
								Trace.WriteTimeAndLine("BaseUpdate.InstallImpl: Cancel");
								return InstallResult.Failed;
							}
						}
						while (!File.Exists(inUpdateFile.FilePath));

						Trace.WriteTimeAndLine("BaseUpdate.InstallImpl: Retry");
						continue;
					}

					// Another installation is running. The user can wait and retry, or cancel for
					// Failed.
					if (exitCode == 1618)	// ERROR_INSTALL_ALREADY_RUNNING
					{
						if (Program.IsSilent)
						{
							return InstallResult.Failed;
						}

						// Another installation is already running, unable to start the new one: retry or cancel?
						if (MessageBox.Show(Resources.Manager.GetString("Another installation is already running, please complete that installation then click Retry."),
										"ZalsaNia'Update",
										MessageBoxButtons.RetryCancel,
										MessageBoxIcon.Information)
								!= DialogResult.Retry)
						{
							Trace.WriteTimeAndLine("BaseUpdate.InstallImpl: Cancel");
							return InstallResult.Failed;
						}

						Trace.WriteTimeAndLine("BaseUpdate.InstallImpl: Retry");
						continue;
					}

					// System policy rejected the install. The user is told and the result is
					// Failed, with no retry.
					if (process.ExitCode == 1625)	// ERROR_INSTALL_PACKAGE_REJECTED
					{
						if (Program.IsSilent)
						{
							return InstallResult.Failed;
						}

						// This installation is forbidden by system policy
						MessageBox.Show(Resources.Manager.GetString("This installation is forbidden by system policy. Contact your system administrator to change system policy, or login with a valid user account. Please note that it is not recommended to use Run As a different user."),
									"ZalsaNia'Update",
									MessageBoxButtons.OK,
									MessageBoxIcon.Information);
						Trace.WriteTimeAndLine("BaseUpdate.InstallMsi: Install rejected by system policy");
						return InstallResult.Failed;
					}

					// Only 1603 and 1636 lead to the retry offer below. Every other code leaves
					// the loop and is sorted by the checks after it.
					if (exitCode != 1603 && exitCode != 1636)
					{
						break;
					}

					if (Program.IsSilent)
					{
						return InstallResult.Failed;
					}

					if (MessageBox.Show(Resources.Manager.GetString("Installation has failed. In order to diagnose the problem, installation is going to be launched in non-silent mode. Click Retry, then click Next for each step."),
									"ZalsaNia'Update",
									MessageBoxButtons.RetryCancel,
									MessageBoxIcon.Information)
							!= DialogResult.Retry)
					{
						Trace.WriteTimeAndLine("BaseUpdate.InstallImpl: Cancel");
						return InstallResult.FailedShowLog;
					}

					Trace.WriteTimeAndLine("BaseUpdate.InstallImpl: Retry without QuietMode");

					// Turning QuietMode off lets the next msiexec run show its UI. It stays off
					// for later installs on this object.
					QuietMode			= false;

					continue;
				}

				// These listed codes lead to the message asking to reinstall the component. Any
				// other remaining code gives FailedShowLog.
				if (exitCode == 1612 || exitCode == 1642 || exitCode == 1648)
				{
					if (Program.IsSilent)
					{
						return InstallResult.Failed;
					}

					// This component is not properly installed
					MessageBox.Show(Resources.Manager.GetString("This component is not properly installed, please reinstall it then relaunch ZalsaNia'Update:")
									+ Environment.NewLine + Environment.NewLine
									+ ProductName,
								"ZalsaNia'Update",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);

					Trace.WriteTimeAndLine("BaseUpdate.InstallImpl: This setup is not installed properly:" + Name);
					return InstallResult.Failed;
				}

				return InstallResult.FailedShowLog;
			}

			return InstallResult.Succeeded;
		}

		/// <summary>
		/// 
		/// </summary>
		internal InstallResult InstallMsi(UpdateFile inUpdateFile)
		{
			// Same retry pattern as the patch install. QuietMode also controls the restart
			// switches: /quiet /norestart when quiet, /promptrestart otherwise.
			while (true)
			{
				// No separator before the closing quote of INSTALLDIR: a backslash there would escape the quote.
				string argument				= "INSTALLDIR=\""
												+ InstallationDirectory.Replace("/", "\\").TrimEnd('\\')
												+ "\" /package \""
												+ inUpdateFile.FilePath.Replace("/", "\\")
												+ "\""
												+ (QuietMode ? " /quiet /norestart" : " /promptrestart");
				Trace.WriteTimeAndLine("BaseUpdate.InstallMsi: msiexec " + argument);
				Process process				= Process.Start(new ProcessStartInfo("msiexec", argument){ UseShellExecute = false});

				process.WaitForExit();
				Trace.WriteTimeAndLine("BaseUpdate.InstallMsi: ExitCode " + process.ExitCode.ToString());

				// 0 and 3010 both return Succeeded.
				switch (process.ExitCode)
				{
					case 0:
					case 3010:	// ERROR_SUCCESS_REBOOT_REQUIRED
						return InstallResult.Succeeded;
					default:
						break;
				}

				if (process.ExitCode == 1618)	// ERROR_INSTALL_ALREADY_RUNNING
				{
					if (Program.IsSilent)
					{
						return InstallResult.Failed;
					}

					// Another installation is already running, unable to start the new one: retry or cancel?
					if (MessageBox.Show(Resources.Manager.GetString("Another installation is already running, please complete that installation then click Retry."),
									"ZalsaNia'Update",
									MessageBoxButtons.RetryCancel,
									MessageBoxIcon.Information)
							!= DialogResult.Retry)
					{
						Trace.WriteTimeAndLine("BaseUpdate.InstallMsi: Cancel");
						return InstallResult.Failed;
					}

					Trace.WriteTimeAndLine("BaseUpdate.InstallMsi: Retry");
					continue;
				}

				if (process.ExitCode == 1625)	// ERROR_INSTALL_PACKAGE_REJECTED
				{
					if (Program.IsSilent)
					{
						return InstallResult.Failed;
					}

					// This installation is forbidden by system policy. 
					// Contact your system administrator, or login with a valid user account. 
					// Please note that it is not recommended to use Run As a different user.
					MessageBox.Show(
									Resources.Manager.GetString("This installation is forbidden by system policy. Contact your system administrator to change system policy, or login with a valid user account. Please note that it is not recommended to use Run As a different user."),
									"ZalsaNia'Update",
									MessageBoxButtons.OK,
									MessageBoxIcon.Information);
					Trace.WriteTimeAndLine("BaseUpdate.InstallMsi: Install rejected by system policy");
					return InstallResult.Failed;
				}

				// After this failure the user may retry without QuietMode. Cancel returns
				// FailedShowLog so the caller can point to the log.
				if (process.ExitCode == 1603)	// ERROR_INSTALL_FAILURE
				{
					if (Program.IsSilent)
					{
						return InstallResult.Failed;
					}

					if (MessageBox.Show(
									Resources.Manager.GetString("Installation has failed. In order to diagnose the problem, installation is going to be launched in non-silent mode. Click Retry, then click Next for each step."),
									"ZalsaNia'Update",
									MessageBoxButtons.RetryCancel,
									MessageBoxIcon.Information)
							!= DialogResult.Retry)
					{
						Trace.WriteTimeAndLine("BaseUpdate.InstallMsi: Cancel");
						return InstallResult.FailedShowLog;
					}

					Trace.WriteTimeAndLine("BaseUpdate.InstallMsi: Retry without QuietMode");

					QuietMode				= false;

					continue;
				}

				// Any other exit code ends with FailedShowLog and no retry.
				return InstallResult.FailedShowLog;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		internal InstallResult UninstallMsi()
		{
			Process process	= null;

			while (true)
			{
				// Uses the brace-normalized product code from the setter. A null code leaves only
				// the switches after "/uninstall".
				string argument			= "/uninstall " + productCode
											+ (QuietMode ? " /quiet /norestart" : " /promptrestart");
				ProcessStartInfo startInfo
										= new ProcessStartInfo("msiexec", argument);
									startInfo.UseShellExecute	= false;
				
				Trace.WriteTimeAndLine("BaseUpdate.InstallImpl: msiexec " + argument);

				process					= Process.Start(startInfo);
				process.WaitForExit();
				Trace.WriteTimeAndLine("BaseUpdate.UninstallMsi: Uninstall ExitCode " + process.ExitCode.ToString());

				// Same success codes as installing.
				switch (process.ExitCode)
				{
					case 0:
					case 3010:	// ERROR_SUCCESS_REBOOT_REQUIRED
						return InstallResult.Succeeded;
					default:
						break;
				}

				if (process.ExitCode == 1618)	// ERROR_INSTALL_ALREADY_RUNNING
				{
					if (Program.IsSilent)
					{
						return InstallResult.Failed;
					}

					// Another installation is already running, unable to start the new one: retry or cancel?
					if (MessageBox.Show(Resources.Manager.GetString("Another installation is already running, please complete that installation then click Retry."),
									"ZalsaNia'Update",
									MessageBoxButtons.RetryCancel,
									MessageBoxIcon.Information)
							!= DialogResult.Retry)
					{
						Trace.WriteTimeAndLine("BaseUpdate.UninstallMsi: Cancel");
						return InstallResult.Failed;
					}

					Trace.WriteTimeAndLine("BaseUpdate.UninstallMsi: Retry");
					continue;
				}

				// This code shows the same reinstall-the-component message that InstallImpl shows,
				// and returns Failed.
				if (process.ExitCode == 1612)
				{
					if (Program.IsSilent)
					{
						return InstallResult.Failed;
					}

					// This component is not properly installed
					MessageBox.Show(
									Resources.Manager.GetString("This component is not properly installed, please reinstall it then relaunch ZalsaNia'Update:")
										+ Environment.NewLine + Environment.NewLine
										+ ProductName,
									"ZalsaNia'Update",
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);

					Trace.WriteTimeAndLine("BaseUpdate.UninstallMsi: This setup is not properly installed:" + Name);
					return InstallResult.Failed;
				}

				// As in InstallMsi, the user may retry visibly, and the change to QuietMode
				// carries over to the install that follows.
				if (process.ExitCode == 1603)	// ERROR_INSTALL_FAILURE
				{
					if (Program.IsSilent)
					{
						return InstallResult.Failed;
					}

					if (MessageBox.Show(
									Resources.Manager.GetString("Installation has failed. In order to diagnose the problem, installation is going to be launched in non-silent mode. Click Retry, then click Next for each step."),
									"ZalsaNia'Update",
									MessageBoxButtons.RetryCancel,
									MessageBoxIcon.Information)
							!= DialogResult.Retry)
					{
						Trace.WriteTimeAndLine("BaseUpdate.UninstallMsi: Cancel");
						return InstallResult.FailedShowLog;
					}

					Trace.WriteTimeAndLine("BaseUpdate.UninstallMsi: Retry without QuietMode");

					QuietMode				= false;

					continue;
				}

				return InstallResult.FailedShowLog;
			}
		}
		#endregion

		#region Object

		/// <summary>
		/// 
		/// </summary>
		public override string ToString()
		{
			// Uses the package name when one is selected. Otherwise the description is composed,
			// for example "P 6.2 Win32 Install", where Install is the default AccessLevel without
			// a package.
			return (Name != null) ? Name : ProductName + " " + MajorVersion.ToString() + "." + MinorVersion.ToString() + " " + Platform.ToString() + " " + AccessLevel.ToString();
		}

		#endregion

		protected virtual void OnUninstalled(EventArgs e)
		{
			// The handler is copied to a local variable first, so a subscriber removed between the
			// null check and the call cannot cause a null invocation.
			EventHandler handler		= Uninstalled;

			if (handler != null)
			{
				handler(this, e);
			}
		}

	}
}

#pragma warning restore 1591
