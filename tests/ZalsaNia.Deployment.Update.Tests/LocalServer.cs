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
	public sealed class LocalServer : IDisposable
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

		/// <summary>
		/// The Range header of the last request, null without one.
		/// </summary>
		public string LastRange { get; private set; }

		/// <summary>
		/// When set, the next file is sent only half, then the connection is dropped (a download broken off).
		/// </summary>
		public bool CutNext { get; set; }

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

				try
				{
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
						string lRange = LastRange = lContext.Request.Headers["Range"];
						if (lRange != null && lRange.StartsWith("bytes="))
						{
							lStart = long.Parse(lRange.Substring(6).Split('-')[0]);
							lResponse.StatusCode = 206;
							lResponse.AddHeader("Content-Range", "bytes " + lStart + "-" + (lContent.Length - 1) + "/" + lContent.Length);
						}
						lResponse.ContentLength64 = lContent.Length - lStart;
						try
						{
							if (CutNext && !lPath.EndsWith(".dat") && !lPath.EndsWith(".txt"))
							{
								CutNext = false;
								lResponse.OutputStream.Write(lContent, (int)lStart, (int)(lContent.Length - lStart) / 2);
								lResponse.OutputStream.Flush();
								lResponse.Abort();
								continue;
							}
							lResponse.OutputStream.Write(lContent, (int)lStart, (int)(lContent.Length - lStart));
						}
						catch (Exception)
						{
						}
					}
				}
				catch (Exception)
				{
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
