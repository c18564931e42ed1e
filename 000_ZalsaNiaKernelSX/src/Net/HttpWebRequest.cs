using System;
using System.IO;
using System.Net;

namespace ZalsaNia.Kernel.SX.Net
{
	/// <summary>
	/// Downloads over HTTP(S).
	/// </summary>
	public static class HttpWebRequest
	{
		/// <summary>
		/// Downloads <paramref name="inUrl"/> to <paramref name="inPath"/>, going through the system proxy with the proxy account when one is given.
		/// With <paramref name="inResumeAt"/> above 0 the download resumes after the bytes the file already has, or starts over when the
		/// server does not serve ranges. <paramref name="inExpectedLength"/> is the length still to come (negative or 0: unknown).
		/// </summary>
		public static Result DownloadFile(string inUrl, string inPath, string inLogin, string inPassword, string inProxyAccount, string inProxyPassword,
			CancelDelegate inCancel, ProgressDelegate inProgress, long inExpectedLength, long inResumeAt)
		{
			try
			{
				System.Net.HttpWebRequest lRequest = (System.Net.HttpWebRequest)WebRequest.Create(inUrl);
				lRequest.Credentials = Transfer.MakeCredentials(inLogin, inPassword);
				if (!string.IsNullOrEmpty(inProxyAccount) && lRequest.Proxy != null)
					lRequest.Proxy.Credentials = new NetworkCredential(inProxyAccount, inProxyPassword);
				if (inResumeAt > 0)
					lRequest.AddRange(inResumeAt);
				using (HttpWebResponse lResponse = (HttpWebResponse)lRequest.GetResponse())
				{
					if (inResumeAt > 0 && lResponse.StatusCode != HttpStatusCode.PartialContent)
					{
						// The whole file comes again.
						inResumeAt = 0;
						inExpectedLength = -1;
					}
					return Transfer.CopyToFile(lResponse, inPath, inResumeAt, inExpectedLength, inCancel, inProgress);
				}
			}
			catch (Exception e) when (e is WebException || e is IOException || e is UnauthorizedAccessException)
			{
				return Transfer.GetResult(e);
			}
		}
	}
}
