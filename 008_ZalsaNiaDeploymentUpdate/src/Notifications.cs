/*
 * Downloads the announcements XML over FTP or HTTP(S) and deserializes it into this same type,
 * keeping only its list. LoadFromXml drives the flow: ReadFile gets a request from
 * CreateWebRequest, buffers the whole response and turns it into a string, which XmlHelper
 * converts into a temporary Notifications. A failed download or parse is traced and swallowed. The
 * list then keeps its earlier contents, which is an empty list for a new instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using ZalsaNia.Deployment.TX;
using ZalsaNia.Kernel.SX.Diagnostics;

namespace ZalsaNia.Deployment.Update
{
	[XmlRoot("root")]
	public class Notifications
	{
		[XmlArray("notifications")]
		[XmlArrayItem("notification")]
		public List<Notification> NotificationList { get; set; }
		[XmlIgnore]
		private const Int32 timeout = 300000;
		/// <summary>
		/// Runs once, the first time the type is used, and replaces the process-wide certificate
		/// callback, so it affects every ServicePointManager-based HTTPS and FTPS request in the
		/// process, not just these downloads.
		/// </summary>
		static Notifications()
		{
			System.Net.ServicePointManager.ServerCertificateValidationCallback = myCertificateValidation;
		}
		private static Boolean myCertificateValidation(
		  Object sender,
		  X509Certificate cert,
		  X509Chain chain,
		  System.Net.Security.SslPolicyErrors Errors)
		{
			// A certificate is accepted only when .NET reports no policy error at all, such as a
			// name mismatch or an untrusted chain.
			return Errors == System.Net.Security.SslPolicyErrors.None;
		}
		/// <summary>
		/// Only an ftp scheme gets an FtpWebRequest (binary, passive, with SSL turned on). Every
		/// other scheme is cast to HttpWebRequest, so a scheme that yields a different request type
		/// throws InvalidCastException. Both kinds keep the connection alive, use the 300000 ms
		/// timeout and send the same account and proxy credentials.
		/// </summary>
		private WebRequest CreateWebRequest(Uri inUri, String inAccount, String inPassword, String inProxyAccount, String inProxyPassword)
		{
			if (inUri.Scheme == Uri.UriSchemeFtp)
			{
				FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(inUri);
				ftpRequest.Credentials = new NetworkCredential(inAccount, inPassword);
				ftpRequest.Proxy.Credentials = new NetworkCredential(inProxyAccount, inProxyPassword);
				ftpRequest.KeepAlive = true;
				ftpRequest.Timeout = timeout;
				ftpRequest.UseBinary = true;
				ftpRequest.UsePassive = true;
				ftpRequest.EnableSsl = true;
				return ftpRequest;
			}
			else
			{
				HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(inUri);
				httpRequest.Credentials = new NetworkCredential(inAccount, inPassword);
				httpRequest.Proxy.Credentials = new NetworkCredential(inProxyAccount, inProxyPassword);
				httpRequest.KeepAlive = true;
				httpRequest.Timeout = timeout;
				return httpRequest;
			}
		}
		/// <summary>
		/// Copies the response into memory in 4096-byte reads until Read returns 0, then converts
		/// the collected bytes with Helpers.GetStringFromByteArray. Any failure is traced with its
		/// full details and rethrown as a plain Exception that names only the URI.
		/// </summary>
		private String ReadFile(Uri inFileUri, String inAccount, String inPassword, String inProxyAccount, String inProxyPassword)
		{
			String fileContent = "";
			try
			{
				WebRequest request = CreateWebRequest(inFileUri, inAccount, inPassword, inProxyAccount, inProxyPassword);
				WebResponse response = request.GetResponse();
				Stream responseStream = response.GetResponseStream();

				Int32 count = 4096;

				Byte[] buf = new Byte[count];
				MemoryStream ms = new MemoryStream();

				while ((count = responseStream.Read(buf, 0, 4096)) != 0)
				{
					ms.Write(buf, 0, count);
				}

				fileContent = Helpers.GetStringFromByteArray(ms.ToArray());
				ms.Dispose();
				responseStream.Close();
				response.Close();
			}
			catch (Exception e)
			{
				Trace.WriteTimeAndLine("Notifications.ReadFile: " + e.ToString());
				throw new Exception("Unable to access to " + inFileUri.ToString());
			}
			return fileContent;
		}
		/// <summary>
		/// Leaves NotificationList unchanged when reading or deserializing fails, because the
		/// exception is only traced, so the caller cannot tell a failed load from an empty one.
		/// </summary>
		public void LoadFromXml(Uri inNotificationsUrl, String inAccount, String inPassword, String inProxyAccount, String inProxyPassword)
		{
			try
			{
				String content = ReadFile(inNotificationsUrl, inAccount, inPassword, inProxyAccount, inProxyPassword);
				// Replaces the list instead of merging into it, so calling this twice keeps only
				// the second download's notices.
				NotificationList = XmlHelper.XmlStringToObject<Notifications>(content).NotificationList;
			}
			catch (Exception e)
			{
				Trace.WriteTimeAndLine("Notifications.LoadFromXml: " + e.ToString());
			}
		}
		/// <summary>
		/// Starts with an empty list so that a failed load and the loops in NotificationsManager
		/// get no null.
		/// </summary>
		public Notifications()
		{
			NotificationList = new List<Notification>();
		}
	}
}
