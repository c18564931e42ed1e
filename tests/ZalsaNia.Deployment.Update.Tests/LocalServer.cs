using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ZalsaNia.Deployment.Update.Tests
{
	/// <summary>
	/// Serves the files of a folder over HTTP on 127.0.0.1 (a free port), with byte ranges, for the time of a test.
	/// </summary>
	sealed class LocalServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly string root;

		public LocalServer(string inRoot)
		{
			root = inRoot;
			TcpListener lProbe = new TcpListener(IPAddress.Loopback, 0);
			lProbe.Start();
			Port = ((IPEndPoint)lProbe.LocalEndpoint).Port;
			lProbe.Stop();
			listener.Prefixes.Add(Address + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public int Port { get; }

		public string Address => "http://127.0.0.1:" + Port;

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext lContext;
				try
				{
					lContext = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}

				using (HttpListenerResponse lResponse = lContext.Response)
				{
					string lPath = Path.Combine(root, Uri.UnescapeDataString(lContext.Request.Url.AbsolutePath).TrimStart('/'));
					if (!File.Exists(lPath))
					{
						lResponse.StatusCode = 404;
						continue;
					}

					byte[] lContent = File.ReadAllBytes(lPath);
					long lStart = 0;
					string lRange = lContext.Request.Headers["Range"];
					if (lRange != null && lRange.StartsWith("bytes="))
					{
						lStart = long.Parse(lRange.Substring(6).Split('-')[0]);
						lResponse.StatusCode = 206;
						lResponse.AddHeader("Content-Range", "bytes " + lStart + "-" + (lContent.Length - 1) + "/" + lContent.Length);
					}
					lResponse.ContentLength64 = lContent.Length - lStart;
					try
					{
						lResponse.OutputStream.Write(lContent, (int)lStart, (int)(lContent.Length - lStart));
					}
					catch (Exception)
					{
					}
				}
			}
		}

		public void Dispose()
		{
			listener.Stop();
			listener.Close();
		}
	}
}
