/*
 * Tests HttpWebRequest.DownloadFile against a minimal HTTP server on a loopback TcpListener. The
 * cases are a cut transfer resumed with a Range request, a cancel from the callback, and a 404
 * reported as a bad request. Each test starts ServeAsync for one connection before calling the
 * download, then awaits it to get the Range header the client sent.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using ZalsaNia.Kernel.SX.Net;
using HttpWebRequest = ZalsaNia.Kernel.SX.Net.HttpWebRequest;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class CoreNetTests : IDisposable
	{
		/// <summary>
		/// 200000 bytes in a repeating pattern, where the cast keeps the low 8 bits of index · 7,
		/// so a resumed part written at the wrong place would change the file.
		/// </summary>
		private readonly byte[] content = Enumerable.Range(0, 200000).Select(inIndex => (byte)(inIndex * 7)).ToArray();
		/// <summary>
		/// Port 0 lets the system pick a free port, which Url reads back.
		/// </summary>
		private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		private readonly string path = Path.GetTempFileName();

		public CoreNetTests()
		{
			listener.Start();
		}

		public void Dispose()
		{
			listener.Stop();
			File.Delete(path);
		}

		private string Url => "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/ZalsaNia'Update.dat";

		/// <summary>
		/// Serves one request: the content from the requested range, cut after <paramref name="inSentLength"/> bytes
		/// (-1: all); a path other than the update file gets 404. Returns the request's Range header.
		/// </summary>
		private async Task<string> ServeAsync(int inSentLength)
		{
			using (TcpClient lClient = await listener.AcceptTcpClientAsync())
			using (NetworkStream lStream = lClient.GetStream())
			{
				StreamReader lReader = new StreamReader(lStream, Encoding.ASCII);
				string lRequestLine = lReader.ReadLine();
				string lRange = null;
				// The headers end at the first empty line, and only Range is kept.
				for (string lLine = lReader.ReadLine(); !string.IsNullOrEmpty(lLine); lLine = lReader.ReadLine())
				{
					if (lLine.StartsWith("Range:", StringComparison.OrdinalIgnoreCase))
						lRange = lLine.Substring(6).Trim();
				}
				if (!lRequestLine.Contains("Update.dat"))
				{
					byte[] lNotFound = Encoding.ASCII.GetBytes("HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
					lStream.Write(lNotFound, 0, lNotFound.Length);
					return lRange;
				}
				// A header "bytes=80000-" loses its first six characters and the trailing dash,
				// giving the start 80000.
				int lStart = lRange == null ? 0 : int.Parse(lRange.Substring(6).TrimEnd('-'));
				string lHeader = lRange == null
					? "HTTP/1.1 200 OK\r\n"
					: "HTTP/1.1 206 Partial Content\r\nContent-Range: bytes " + lStart + "-" + (content.Length - 1) + "/" + content.Length + "\r\n";
				// Content-Length always announces the whole remainder, so cutting the body leaves
				// the client with fewer bytes than declared.
				lHeader += "Content-Length: " + (content.Length - lStart) + "\r\nConnection: close\r\n\r\n";
				byte[] lHeaderBytes = Encoding.ASCII.GetBytes(lHeader);
				lStream.Write(lHeaderBytes, 0, lHeaderBytes.Length);
				try
				{
					// A negative length sends everything from the start offset onward.
					lStream.Write(content, lStart, inSentLength < 0 ? content.Length - lStart : inSentLength);
				}
				catch (IOException)
				{
					// The client stopped reading (a cancelled download).
				}
				return lRange;
			}
		}

		[Fact]
		public async Task CutDownloadResumesWhereItStopped()
		{
			// The server announces 200000 bytes but sends 80000 before closing.
			Task<string> lFirst = ServeAsync(80000);
			Result lCut = HttpWebRequest.DownloadFile(Url, path, null, null, null, null, null, null, content.Length, 0);
			// The first request carries no Range header.
			Assert.Null(await lFirst);
			Assert.Equal(Result.Error, lCut);

			// The cut download keeps the bytes it received, and their count is where the retry
			// starts.
			long lResumeAt = new FileInfo(path).Length;
			Assert.True(lResumeAt > 0 && lResumeAt < content.Length);
			int lLastProgress = -1;
			Task<string> lSecond = ServeAsync(-1);
			// The resume passes the file length as the start along with the remaining size, and
			// the progress callback must end at 100.
			Result lResumed = HttpWebRequest.DownloadFile(Url, path, null, null, null, null, () => false, (inProgress, inSize) => lLastProgress = inProgress, content.Length - lResumeAt, lResumeAt);

			// The client asks for everything from the first missing byte.
			Assert.Equal("bytes=" + lResumeAt + "-", await lSecond);
			Assert.Equal(Result.Ok, lResumed);
			Assert.Equal(100, lLastProgress);
			Assert.Equal(content, File.ReadAllBytes(path));
		}

		[Fact]
		public async Task CancelledDownloadStopsAndMissingFileIsABadRequest()
		{
			Task lServed = ServeAsync(-1);
			// The cancel callback returns true at once, so the download stops with part of the
			// file or none of it.
			Assert.Equal(Result.Cancel, HttpWebRequest.DownloadFile(Url, path, null, null, null, null, () => true, null, -1, 0));
			Assert.True(new FileInfo(path).Length < content.Length);

			await lServed;
			lServed = ServeAsync(-1);
			// The server answers 404 for any path without Update.dat.
			Assert.Equal(Result.BadRequest, HttpWebRequest.DownloadFile(Url.Replace("Update.dat", "Missing.dat"), path, null, null, null, null, null, null, -1, 0));
			await lServed;
		}
	}
}
