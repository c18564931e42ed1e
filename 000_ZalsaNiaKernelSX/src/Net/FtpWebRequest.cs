using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace ZalsaNia.Kernel.SX.Net
{
	/// <summary>
	/// Transfers and folder operations on an FTP server.
	/// </summary>
	public static class FtpWebRequest
	{
		public static Result DownloadFile(string inUrl, string inPath, string inLogin, string inPassword)
		{
			return DownloadFile(inUrl, inPath, inLogin, inPassword, null, null, -1);
		}

		/// <summary>
		/// Downloads <paramref name="inUrl"/> to <paramref name="inPath"/>; <paramref name="inExpectedLength"/> is the length of the file (negative: unknown).
		/// </summary>
		public static Result DownloadFile(string inUrl, string inPath, string inLogin, string inPassword, CancelDelegate inCancel, ProgressDelegate inProgress, long inExpectedLength)
		{
			try
			{
				using (WebResponse lResponse = Create(inUrl, WebRequestMethods.Ftp.DownloadFile, inLogin, inPassword).GetResponse())
					return Transfer.CopyToFile(lResponse, inPath, 0, inExpectedLength, inCancel, inProgress);
			}
			catch (Exception e) when (e is WebException || e is IOException || e is UnauthorizedAccessException)
			{
				return Transfer.GetResult(e);
			}
		}

		/// <summary>
		/// Uploads the local file <paramref name="inPath"/> to <paramref name="inUrl"/>; returns whether it succeeded.
		/// </summary>
		public static bool UploadFile(string inPath, string inUrl, string inLogin, string inPassword)
		{
			try
			{
				System.Net.FtpWebRequest lRequest = Create(inUrl, WebRequestMethods.Ftp.UploadFile, inLogin, inPassword);
				using (Stream lOutput = lRequest.GetRequestStream())
				using (FileStream lInput = File.OpenRead(inPath))
					lInput.CopyTo(lOutput);
				lRequest.GetResponse().Close();
				return true;
			}
			catch (Exception e) when (e is WebException || e is IOException || e is UnauthorizedAccessException)
			{
				return false;
			}
		}

		public static bool DeleteFile(string inUrl, string inLogin, string inPassword)
		{
			return Execute(inUrl, WebRequestMethods.Ftp.DeleteFile, inLogin, inPassword);
		}

		public static bool MakeDirectory(string inUrl, string inLogin, string inPassword)
		{
			return Execute(inUrl, WebRequestMethods.Ftp.MakeDirectory, inLogin, inPassword);
		}

		/// <summary>
		/// Date the file was last modified on the server; DateTime.MinValue when it can not be had.
		/// </summary>
		public static DateTime GetDateTimestamp(string inUrl, string inLogin, string inPassword)
		{
			try
			{
				using (FtpWebResponse lResponse = (FtpWebResponse)Create(inUrl, WebRequestMethods.Ftp.GetDateTimestamp, inLogin, inPassword).GetResponse())
					return lResponse.LastModified;
			}
			catch (WebException)
			{
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Names of the files in the folder <paramref name="inUrl"/>; null when it can not be listed.
		/// </summary>
		public static List<string> GetDirectoryFiles(string inUrl, string inLogin, string inPassword)
		{
			return List(inUrl, inLogin, inPassword, false);
		}

		/// <summary>
		/// Names of the sub-folders of the folder <paramref name="inUrl"/>; null when it can not be listed.
		/// </summary>
		public static List<string> GetSubDirectories(string inUrl, string inLogin, string inPassword)
		{
			return List(inUrl, inLogin, inPassword, true);
		}

		/// <summary>
		/// Lists a folder from its detailed listing, in the Unix "ls -l" form (lines starting with 'd' are folders) or the
		/// MS-DOS form of Windows servers ("01-31-24  10:00AM  &lt;DIR&gt;  name").
		/// </summary>
		private static List<string> List(string inUrl, string inLogin, string inPassword, bool inDirectories)
		{
			try
			{
				List<string> lNames = new List<string>();
				using (WebResponse lResponse = Create(inUrl, WebRequestMethods.Ftp.ListDirectoryDetails, inLogin, inPassword).GetResponse())
				using (StreamReader lReader = new StreamReader(lResponse.GetResponseStream()))
				{
					string lLine;
					while ((lLine = lReader.ReadLine()) != null)
					{
						bool lIsDos = lLine.Length > 0 && char.IsDigit(lLine[0]);
						string[] lFields = lLine.Split(new[] { ' ' }, lIsDos ? 4 : 9, StringSplitOptions.RemoveEmptyEntries);
						if (lFields.Length < (lIsDos ? 4 : 9))
							continue;
						string lName = lFields[lFields.Length - 1];
						bool lIsDirectory = lIsDos ? lFields[2] == "<DIR>" : lFields[0][0] == 'd';
						if (lIsDirectory == inDirectories && lName != "." && lName != "..")
							lNames.Add(lName);
					}
				}
				return lNames;
			}
			catch (Exception e) when (e is WebException || e is IOException)
			{
				return null;
			}
		}

		private static bool Execute(string inUrl, string inMethod, string inLogin, string inPassword)
		{
			try
			{
				Create(inUrl, inMethod, inLogin, inPassword).GetResponse().Close();
				return true;
			}
			catch (WebException)
			{
				return false;
			}
		}

		private static System.Net.FtpWebRequest Create(string inUrl, string inMethod, string inLogin, string inPassword)
		{
			System.Net.FtpWebRequest lRequest = (System.Net.FtpWebRequest)WebRequest.Create(inUrl);
			lRequest.Method = inMethod;
			lRequest.Credentials = Transfer.MakeCredentials(inLogin, inPassword);
			return lRequest;
		}
	}
}
