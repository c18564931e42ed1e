using System;
using System.IO;
using System.Net;

namespace ZalsaNia.Kernel.SX.Net
{
	/// <summary>
	/// Copies the response of a web request to a file, for <see cref="HttpWebRequest"/> and <see cref="FtpWebRequest"/>.
	/// </summary>
	internal static class Transfer
	{
		/// <summary>
		/// Copies <paramref name="inResponse"/> to <paramref name="inPath"/>, after the <paramref name="inResumeAt"/> bytes already there
		/// (0: a new file). <paramref name="inExpectedLength"/> is the length still to come, negative or 0 when unknown:
		/// a response that ends before it gives <see cref="Result.Error"/>, and the bytes received stay for a resume.
		/// </summary>
		public static Result CopyToFile(WebResponse inResponse, string inPath, long inResumeAt, long inExpectedLength, CancelDelegate inCancel, ProgressDelegate inProgress)
		{
			long lTotal = inExpectedLength > 0 ? inExpectedLength : inResponse.ContentLength;
			long lReceived = 0;
			byte[] lBuffer = new byte[64 * 1024];
			using (Stream lInput = inResponse.GetResponseStream())
			using (FileStream lOutput = new FileStream(inPath, inResumeAt > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write))
			{
				int lCount;
				while ((lCount = lInput.Read(lBuffer, 0, lBuffer.Length)) > 0)
				{
					lOutput.Write(lBuffer, 0, lCount);
					lReceived += lCount;
					if (inProgress != null)
						inProgress(lTotal > 0 ? (int)(100 * (inResumeAt + lReceived) / (inResumeAt + lTotal)) : 0, inResumeAt + lReceived);
					if (inCancel != null && inCancel())
						return Result.Cancel;
				}
			}
			return lTotal > 0 && lReceived < lTotal ? Result.Error : Result.Ok;
		}

		/// <summary>
		/// The result a failed request gives.
		/// </summary>
		public static Result GetResult(Exception inException)
		{
			WebException lWebException = inException as WebException;
			if (lWebException == null)
				return Result.Error;
			if (lWebException.Response is HttpWebResponse lHttpResponse)
				return (int)lHttpResponse.StatusCode >= 500 ? Result.BadServer : Result.BadRequest;
			if (lWebException.Response is FtpWebResponse lFtpResponse)
				return (int)lFtpResponse.StatusCode >= 500 ? Result.BadRequest : Result.BadServer;
			return lWebException.Status == WebExceptionStatus.ProtocolError ? Result.BadRequest : Result.WebException;
		}

		public static ICredentials MakeCredentials(string inLogin, string inPassword)
		{
			return string.IsNullOrEmpty(inLogin) ? null : new NetworkCredential(inLogin, inPassword);
		}
	}
}
