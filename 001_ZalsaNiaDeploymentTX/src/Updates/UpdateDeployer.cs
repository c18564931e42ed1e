using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Deployment.TX.Updates
{
	/// <summary>
	/// Publishes update files into an update folder (a local or shared folder, or an FTP server) and reads and
	/// writes its list, ZalsaNia'Update.txt. While the list is rewritten, ZalsaNia'Update.dat is missing: its
	/// presence tells readers the list is complete.
	/// The list is plain text: a header of HeaderLineCount lines (comments starting with '#', "Version=" with the
	/// version of the program that wrote it and "Format=" with the layout of the lines), then one line per file,
	/// its fields separated by tabs in the order the header names.
	/// </summary>
	public static class UpdateDeployer
	{
		#region Fields
		public const string TxtFileName = "ZalsaNia'Update.txt";
		public const string DatFileName = "ZalsaNia'Update.dat";
		public const int HeaderLineCount = 9;

		/// <summary>
		/// Layout of the lines this reader and writer know; a list of a later layout is not read.
		/// </summary>
		public const int Format = 1;

		private const string VersionKey = "Version=";
		private const string FormatKey = "Format=";
		private const int FieldCount = 9;

		private static volatile bool cancel;
		#endregion

		#region List lines
		/// <summary>
		/// Inserts the header at the top of the lines.
		/// </summary>
		public static void AddHeader(List<string> ioLines)
		{
			ioLines.InsertRange(0, new string[]
			{
				"# ZalsaNia'Update list of update files.",
				"# ZalsaNia'Update.dat beside this file tells that this file is complete.",
				VersionKey + Version.Current.ToString(),
				FormatKey + Format.ToString(),
				"# One line per file, fields separated by tabs:",
				"# RelativePath, TargetVersion, SourceVersion, ProductName, Platform, AccessLevel, FileSize, MD5, UpdatesNotesLanguage",
				"# SourceVersion: lowest installed version a patch applies to, empty for a full setup. MD5: empty when unknown.",
				"# Platform: x86, x64 or x86x64. AccessLevel: 1 to 4. UpdatesNotesLanguage: empty for an update.",
				"#"
			});
		}

		/// <summary>
		/// Adds the line of the file (replacing an equal one); lines without a header get one first.
		/// </summary>
		public static void AddUpdateToLines(List<string> ioLines, UpdateFile inUpdateFile)
		{
			if (ioLines.Count < HeaderLineCount) AddHeader(ioLines);
			RemoveUpdateFromLines(ioLines, inUpdateFile);
			ioLines.Add(GetLine(inUpdateFile));
		}

		/// <summary>
		/// Removes the lines of files equal to the given one.
		/// </summary>
		public static void RemoveUpdateFromLines(List<string> ioLines, UpdateFile inUpdateFile)
		{
			ioLines.RemoveAll(lLine => inUpdateFile.Equals(ParseLine(lLine)));
		}

		/// <summary>
		/// Removes empty lines and repeated file lines after the header.
		/// </summary>
		public static void CleanLines(List<string> ioLines)
		{
			HashSet<string> lSeen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			for (int lIndex = ioLines.Count - 1; lIndex >= HeaderLineCount; --lIndex)
			{
				string lLine = ioLines[lIndex].Trim();
				if (lLine.Length == 0 || (ParseLine(lLine) != null && !lSeen.Add(lLine)))
					ioLines.RemoveAt(lIndex);
			}
		}

		private static string GetLine(UpdateFile inUpdateFile)
		{
			return string.Join("\t",
				CleanPath(inUpdateFile.RelativePath).Replace('\\', '/').TrimStart('/'),
				inUpdateFile.TargetVersion.ToString(),
				inUpdateFile.SourceVersion.IsEmpty ? string.Empty : inUpdateFile.SourceVersion.ToString(),
				inUpdateFile.ProductName,
				GetPlatformName(inUpdateFile.Platform),
				((int)inUpdateFile.AccessLevel).ToString(),
				inUpdateFile.FileSize.ToString(),
				inUpdateFile.MD5Checksum ?? string.Empty,
				inUpdateFile.UpdatesNotesLanguage ?? string.Empty);
		}

		/// <summary>
		/// The file a line describes, null for a header, empty or malformed line.
		/// </summary>
		private static UpdateFile ParseLine(string inLine)
		{
			string[] lFields = inLine.Split('\t');
			if (inLine.StartsWith("#") || lFields.Length != FieldCount)
				return null;

			try
			{
				UpdateFile lFile = new UpdateFile();
				lFile.RelativePath = lFields[0];
				lFile.TargetVersion = new Version(lFields[1]);
				lFile.SourceVersion = lFields[2].Length == 0 ? Version.Empty : new Version(lFields[2]);
				lFile.ProductName = lFields[3];
				lFile.Platform = (lFields[4].Contains("x86") ? Platform.x86 : Platform.None) | (lFields[4].Contains("x64") ? Platform.x64 : Platform.None);
				lFile.AccessLevel = (AccessLevel)int.Parse(lFields[5]);
				lFile.FileSize = long.Parse(lFields[6]);
				lFile.MD5Checksum = lFields[7].Length == 0 ? null : lFields[7];
				lFile.UpdatesNotesLanguage = lFields[8].Length == 0 ? null : lFields[8];
				return lFile;
			}
			catch (Exception ex)
			{
				Trace.WriteTimeAndLine("UpdateDeployer.ParseLine: " + inLine + " " + ex.Message);
				return null;
			}
		}

		private static string GetPlatformName(Platform inPlatform)
		{
			return ((inPlatform & Platform.x86) != 0 ? "x86" : string.Empty) + ((inPlatform & Platform.x64) != 0 ? "x64" : string.Empty);
		}
		#endregion

		#region Reading
		/// <summary>
		/// Reads the files a list names.
		/// </summary>
		public static UpdateFileList ReadUpdateFiles(string inTxtFilePath)
		{
			Version lVersion;
			return ReadUpdateFiles(inTxtFilePath, out lVersion);
		}

		/// <summary>
		/// Reads the files a list names and the version of the program that wrote it (Empty without header). A list
		/// of a later layout than Format gives no file.
		/// </summary>
		public static UpdateFileList ReadUpdateFiles(string inTxtFilePath, out Version outVersion)
		{
			return ReadUpdateFiles(File.ReadAllLines(inTxtFilePath), out outVersion);
		}

		private static UpdateFileList ReadUpdateFiles(string[] inLines, out Version outVersion)
		{
			UpdateFileList lFiles = new UpdateFileList();
			outVersion = Version.Empty;
			int lFormat = Format;

			foreach (string lLine in inLines)
			{
				if (lLine.StartsWith(VersionKey))
					outVersion = new Version(lLine.Substring(VersionKey.Length));
				else if (lLine.StartsWith(FormatKey))
					lFormat = int.Parse(lLine.Substring(FormatKey.Length));
				else
				{
					UpdateFile lFile = ParseLine(lLine);
					if (lFile != null) lFiles.Add(lFile);
				}
			}

			if (lFormat > Format)
			{
				Trace.WriteTimeAndLine("UpdateDeployer.ReadUpdateFiles: list of a later format " + lFormat.ToString() + " written by " + outVersion.ToString());
				lFiles.Clear();
			}

			return lFiles;
		}

		/// <summary>
		/// True when the MD5 of the file's content is the given one.
		/// </summary>
		public static bool VerifyMD5Checksum(string inFilePath, string inMD5Checksum)
		{
			if (!File.Exists(inFilePath)) return false;
			return string.Equals(GetMD5Checksum(inFilePath), inMD5Checksum, StringComparison.OrdinalIgnoreCase);
		}

		private static string GetMD5Checksum(string inFilePath)
		{
			using (MD5 lMD5 = MD5.Create())
			using (FileStream lStream = File.OpenRead(inFilePath))
			{
				return BitConverter.ToString(lMD5.ComputeHash(lStream)).Replace("-", string.Empty);
			}
		}
		#endregion

		#region Paths
		/// <summary>
		/// A path with one kind of separator and no repeated ones: '/' in an address ("http://...", "ftp://..."),
		/// the system's separator in a file path.
		/// </summary>
		public static string CleanPath(string inPath)
		{
			if (inPath == null) return null;

			int lSchemeEnd = inPath.IndexOf("://", StringComparison.Ordinal);
			string lStart = lSchemeEnd < 0 ? string.Empty : inPath.Substring(0, lSchemeEnd + 3);
			char lSeparator = lSchemeEnd < 0 ? Path.DirectorySeparatorChar : '/';
			StringBuilder lPath = new StringBuilder(lStart);

			foreach (char lChar in inPath.Substring(lStart.Length))
			{
				char lNext = lChar == '\\' || lChar == '/' ? lSeparator : lChar;
				if (lNext == lSeparator && lPath.Length > lStart.Length && lPath[lPath.Length - 1] == lSeparator)
					continue;
				lPath.Append(lNext);
			}

			return lPath.ToString();
		}

		/// <summary>
		/// A cleaned folder path without separator at its end.
		/// </summary>
		public static string CleanFolder(string inFolder)
		{
			string lFolder = CleanPath(inFolder);
			return lFolder != null && lFolder.Length > 1 ? lFolder.TrimEnd('/', '\\') : lFolder;
		}

		private static string GetRelativePath(UpdateFile inUpdateFile)
		{
			return inUpdateFile.TargetVersion.GetMajorMinorString() + "/" + (inUpdateFile.Platform == Platform.All ? Platform.Win32.ToString() : inUpdateFile.Platform.ToString()) + "/" + inUpdateFile.ProductName + "/" + Path.GetFileName(inUpdateFile.FilePath);
		}
		#endregion

		#region Deployment
		/// <summary>
		/// Publishes the files (their FilePath is the local file) on another thread: into inDeploymentFolder, or onto
		/// inDeploymentFtpServer when no folder is given. With inMakeAvailable they are then added to the folder's
		/// list. inUpdateToRetry restarts a run from that file.
		/// </summary>
		public static void BeginDeploy(string inDeploymentFolder, string inDeploymentFtpServer, string inFtpAccount, string inFtpPassword, UpdateFileList inUpdateFiles, UpdateFile inUpdateToRetry, bool inMakeAvailable, ProgressDelegate inProgressDelegate, ResultDelegate inResultDelegate)
		{
			cancel = false;
			Thread lThread = new Thread(() =>
			{
				UpdateFile lFailedUpdate = null;
				DeploymentResult lResult = Deploy(CleanFolder(inDeploymentFolder), inDeploymentFtpServer, inFtpAccount, inFtpPassword, inUpdateFiles, inUpdateToRetry, inMakeAvailable, inProgressDelegate, ref lFailedUpdate);
				if (inResultDelegate != null) inResultDelegate(lResult, lFailedUpdate);
			});
			lThread.IsBackground = true;
			lThread.Start();
		}

		/// <summary>
		/// Stops the running deployment after the current block.
		/// </summary>
		public static void Cancel()
		{
			cancel = true;
		}

		private static DeploymentResult Deploy(string inFolder, string inFtpServer, string inFtpAccount, string inFtpPassword, UpdateFileList inUpdateFiles, UpdateFile inUpdateToRetry, bool inMakeAvailable, ProgressDelegate inProgressDelegate, ref UpdateFile outFailedUpdate)
		{
			bool lToFolder = !string.IsNullOrWhiteSpace(inFolder);
			int lStart = inUpdateToRetry == null ? 0 : Math.Max(0, inUpdateFiles.IndexOf(inUpdateToRetry));

			for (int lIndex = lStart; lIndex < inUpdateFiles.Count; ++lIndex)
			{
				UpdateFile lFile = inUpdateFiles[lIndex];
				outFailedUpdate = lFile;
				try
				{
					Report(inProgressDelegate, ProgressStatus.Initializing, lFile, 0, 1, TimeSpan.Zero);
					string lSourcePath = lFile.FilePath;
					lFile.FileSize = new FileInfo(lSourcePath).Length;
					lFile.MD5Checksum = GetMD5Checksum(lSourcePath);
					if (lFile.RelativePath == null) lFile.RelativePath = GetRelativePath(lFile);

					if (lToFolder)
					{
						string lTarget = CleanPath(inFolder + "/" + lFile.RelativePath);
						Directory.CreateDirectory(Path.GetDirectoryName(lTarget));
						using (FileStream lSource = File.OpenRead(lSourcePath))
						using (FileStream lTemp = File.Create(lTarget + ".tmp"))
						{
							if (!CopyBlocks(lSource, lTemp, lFile, ProgressStatus.Copying, inProgressDelegate))
								return DeploymentResult.Canceled;
						}

						Report(inProgressDelegate, ProgressStatus.Renaming, lFile, 1, 1, TimeSpan.Zero);
						if (File.Exists(lTarget)) File.Delete(lTarget);
						File.Move(lTarget + ".tmp", lTarget);
					}
					else
					{
						string lTarget = inFtpServer.TrimEnd('/') + "/" + lFile.RelativePath;
						CreateFtpFolders(inFtpServer, Path.GetDirectoryName(lFile.RelativePath), inFtpAccount, inFtpPassword);
						using (FileStream lSource = File.OpenRead(lSourcePath))
						using (Stream lUpload = OpenFtpUpload(lTarget, inFtpAccount, inFtpPassword))
						{
							if (!CopyBlocks(lSource, lUpload, lFile, ProgressStatus.Uploading, inProgressDelegate))
								return DeploymentResult.Canceled;
						}
					}
				}
				catch (Exception ex)
				{
					Trace.WriteTimeAndLine("UpdateDeployer.Deploy: " + ex.ToString());
					return DeploymentResult.Failed;
				}
			}

			outFailedUpdate = null;
			if (!inMakeAvailable) return DeploymentResult.Succeeded;

			Report(inProgressDelegate, ProgressStatus.UpdatingTxt, null, 0, 1, TimeSpan.Zero);
			return UpdateTxt(inFolder, inFtpServer, inFtpAccount, inFtpPassword, lLines =>
			{
				foreach (UpdateFile lFile in inUpdateFiles) AddUpdateToLines(lLines, lFile);
			});
		}

		/// <summary>
		/// Gives another access level to the listed files in the list of a folder or FTP server.
		/// </summary>
		public static void SwitchAccessLevel(string inDeploymentFolder, string inDeploymentFtpServer, string inFtpAccount, string inFtpPassword, UpdateFileList inUpdateFiles, AccessLevel inAccessLevel, ProgressDelegate inProgressDelegate)
		{
			Report(inProgressDelegate, ProgressStatus.UpdatingTxt, null, 0, 1, TimeSpan.Zero);
			UpdateTxt(CleanFolder(inDeploymentFolder), inDeploymentFtpServer, inFtpAccount, inFtpPassword, lLines =>
			{
				foreach (UpdateFile lFile in inUpdateFiles)
				{
					RemoveUpdateFromLines(lLines, lFile);
					lFile.AccessLevel = inAccessLevel;
					AddUpdateToLines(lLines, lFile);
				}
			});
		}

		/// <summary>
		/// Rewrites the list of a folder or FTP server: the .dat is removed first (the list is then reserved) and
		/// written again once the .txt is complete.
		/// </summary>
		private static DeploymentResult UpdateTxt(string inFolder, string inFtpServer, string inFtpAccount, string inFtpPassword, Action<List<string>> inChange)
		{
			try
			{
				List<string> lLines = new List<string>();
				if (!string.IsNullOrWhiteSpace(inFolder))
				{
					string lDatPath = CleanPath(inFolder + "/" + DatFileName);
					string lTxtPath = CleanPath(inFolder + "/" + TxtFileName);
					Directory.CreateDirectory(inFolder);
					try
					{
						if (File.Exists(lDatPath)) File.Delete(lDatPath);
					}
					catch (IOException)
					{
						return DeploymentResult.TxtFileIsReserved;
					}

					if (File.Exists(lTxtPath)) lLines.AddRange(File.ReadAllLines(lTxtPath));
					if (lLines.Count < HeaderLineCount) AddHeader(lLines);
					inChange(lLines);
					CleanLines(lLines);
					File.WriteAllLines(lTxtPath, lLines.ToArray());
					File.WriteAllText(lDatPath, (1).ToString());
				}
				else
				{
					using (WebClient lClient = new WebClient())
					{
						lClient.Credentials = new NetworkCredential(inFtpAccount, inFtpPassword);
						string lServer = inFtpServer.TrimEnd('/') + "/";
						try
						{
							lClient.UploadData(new Uri(lServer + DatFileName), WebRequestMethods.Ftp.DeleteFile, new byte[0]);
						}
						catch (WebException ex)
						{
							Trace.WriteTimeAndLine("UpdateDeployer.UpdateTxt: " + ex.Message);
						}

						try
						{
							lLines.AddRange(lClient.DownloadString(lServer + TxtFileName).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None));
						}
						catch (WebException ex)
						{
							Trace.WriteTimeAndLine("UpdateDeployer.UpdateTxt: " + ex.Message);
						}

						if (lLines.Count < HeaderLineCount) AddHeader(lLines);
						inChange(lLines);
						CleanLines(lLines);
						lClient.UploadString(lServer + TxtFileName, string.Join(Environment.NewLine, lLines));
						lClient.UploadString(lServer + DatFileName, (1).ToString());
					}
				}
				return DeploymentResult.Succeeded;
			}
			catch (Exception ex)
			{
				Trace.WriteTimeAndLine("UpdateDeployer.UpdateTxt: " + ex.ToString());
				return DeploymentResult.Failed;
			}
		}

		private static bool CopyBlocks(Stream inSource, Stream inTarget, UpdateFile inUpdateFile, ProgressStatus inStatus, ProgressDelegate inProgressDelegate)
		{
			byte[] lBuffer = new byte[1 << 16];
			Stopwatch lWatch = Stopwatch.StartNew();
			long lDone = 0;
			int lRead;
			while ((lRead = inSource.Read(lBuffer, 0, lBuffer.Length)) > 0)
			{
				if (cancel) return false;
				inTarget.Write(lBuffer, 0, lRead);
				lDone += lRead;
				TimeSpan lRemaining = TimeSpan.FromTicks((long)(lWatch.Elapsed.Ticks * (double)(inSource.Length - lDone) / lDone));
				Report(inProgressDelegate, inStatus, inUpdateFile, lDone, Math.Max(1, inSource.Length), lRemaining);
			}
			return true;
		}

		private static void Report(ProgressDelegate inProgressDelegate, ProgressStatus inStatus, UpdateFile inUpdateFile, long inProgress, long inTotal, TimeSpan inRemainingTime)
		{
			if (inProgressDelegate != null) inProgressDelegate(inStatus, inUpdateFile, inProgress, inTotal, inRemainingTime);
		}

		private static Stream OpenFtpUpload(string inUrl, string inFtpAccount, string inFtpPassword)
		{
			FtpWebRequest lRequest = (FtpWebRequest)WebRequest.Create(inUrl);
			lRequest.Method = WebRequestMethods.Ftp.UploadFile;
			lRequest.Credentials = new NetworkCredential(inFtpAccount, inFtpPassword);
			lRequest.UseBinary = true;
			return lRequest.GetRequestStream();
		}

		/// <summary>
		/// Creates each folder of the relative path on the FTP server; folders that exist already give an error
		/// that is ignored.
		/// </summary>
		private static void CreateFtpFolders(string inFtpServer, string inRelativeFolder, string inFtpAccount, string inFtpPassword)
		{
			string lUrl = inFtpServer.TrimEnd('/');
			foreach (string lPart in inRelativeFolder.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				lUrl += "/" + lPart;
				try
				{
					FtpWebRequest lRequest = (FtpWebRequest)WebRequest.Create(lUrl);
					lRequest.Method = WebRequestMethods.Ftp.MakeDirectory;
					lRequest.Credentials = new NetworkCredential(inFtpAccount, inFtpPassword);
					lRequest.GetResponse().Close();
				}
				catch (WebException)
				{
				}
			}
		}
		#endregion
	}
}
