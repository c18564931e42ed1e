/*
 * Integration tests of the update client against one UpdateServerFixture, shared by the whole
 * class through IClassFixture. The fixture writes settings and installed-product keys into the
 * registry and publishes two x64 setups with UpdateDeployer into the served folder. It then calls
 * UpdateManager.Start. Each test goes from ReadUpdateFiles through CheckForUpdates, then on to
 * downloading, reading a shared folder, a dead server or the options form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using ZalsaNia.Deployment.TX;
using ZalsaNia.Deployment.TX.Updates;
using ZalsaNia.Deployment.Update.Forms;
using ZalsaNia.Deployment.Update.Updates;
using ZalsaNia.Kernel.SX.Net;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Deployment.Update.Tests
{
	/// <summary>
	/// An update server on 127.0.0.1 whose folder UpdateDeployer published (ZalsaNia'Design 7.18.321 and
	/// ZalsaNia'Interop Spatial Kernel 7.18.321), the settings pointing at it, ZalsaNia'Design 7.18.320 and the
	/// Interop Spatial Kernel 7.18.321 installed (HKLM of Mono's registry), a run as started by a scheduled task
	/// (no message box).
	/// </summary>
	public sealed class UpdateServerFixture : IDisposable
	{
		const string SettingsKey = @"SOFTWARE\ZALSANIA\ZalsaNia'Update";
		/// <summary>
		/// Both product keys sit under version 7.18; Dispose removes them along with the settings
		/// key.
		/// </summary>
		static readonly string[] ProductKeys = { @"SOFTWARE\ZALSANIA\ZalsaNia'Design\7.18", @"SOFTWARE\ZALSANIA\ZalsaNia'Interop Spatial Kernel\7.18" };

		public readonly string Root = Path.Combine(Path.GetTempPath(), "UpdateJobs" + Guid.NewGuid().ToString("N"));
		public readonly LocalServer Server;
		/// <summary>
		/// 300000 bytes from a seeded Random give the same content on every run. They also let a
		/// resumed download be checked byte for byte, since misplaced halves would differ.
		/// </summary>
		public readonly byte[] DesignSetup = new byte[300000];

		public UpdateServerFixture()
		{
			new Random(7).NextBytes(DesignSetup);
			Directory.CreateDirectory(Path.Combine(Root, "build"));
			// The server starts before the settings are written, because FtpServerAddress needs
			// its Address with the free port.
			Server = new LocalServer(ServerFolder);
			using (RegistryKey lKey = Registry.LocalMachine.CreateSubKey(SettingsKey))
			{
				lKey.SetValue("Mode", "Single");
				lKey.SetValue("FtpServerAddress", Server.Address);
				lKey.SetValue("FtpServerLogin", string.Empty);
				lKey.SetValue("FtpServerPassword", string.Empty);
			}
			// Design is installed one build below the published 7.18.321, while the Interop
			// Spatial Kernel already equals it. So a check should find only the Design update.
			SetInstalled(ProductKeys[0], "7.18.320.0");
			SetInstalled(ProductKeys[1], "7.18.321.0");
			// startMode is a private static field of Program, so it can only be set through
			// reflection.
			typeof(Program).GetField("startMode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, StartMode.Scheduled);

			Publish("ZalsaNia'Design 7.18.321 x64.msi", DesignSetup, "ZalsaNia'Design");
			Publish("ZalsaNia'Interop Spatial Kernel 7.18.321 x64.msi", new byte[1000], "ZalsaNia'Interop Spatial Kernel");

			bool lNeedsElevation;
			// Start runs only after the registry and the server folder are ready.
			UpdateManager.Start(out lNeedsElevation);
			UpdateManager.SingleModeDownloadFolder = Path.Combine(Root, "downloads");
			UpdateManager.UserAccessLevel = AccessLevel.Normal;
		}

		public string ServerFolder => Path.Combine(Root, "server");

		void SetInstalled(string inKey, string inVersion)
		{
			using (RegistryKey lKey = Registry.LocalMachine.CreateSubKey(inKey))
			{
				lKey.SetValue("INSTALLDIR", Path.Combine(Root, "installed") + "/");
				lKey.SetValue("Version", inVersion);
			}
		}

		/// <summary>
		/// Each file is published as an update from any source version (Version.Empty) to 7.18.321,
		/// x64, Normal level. The callback signals completion, and the fixture waits up to 30
		/// seconds so the folder is complete before any test reads it.
		/// </summary>
		void Publish(string inName, byte[] inContent, string inProduct)
		{
			string lPath = Path.Combine(Root, "build", inName);
			File.WriteAllBytes(lPath, inContent);
			UpdateFile lFile = new UpdateFile() { FilePath = lPath, ProductName = inProduct, TargetVersion = new Version(7, 18, 321, 0), SourceVersion = Version.Empty, Platform = Platform.x64, AccessLevel = AccessLevel.Normal };
			using (ManualResetEvent lDone = new ManualResetEvent(false))
			{
				UpdateDeployer.BeginDeploy(ServerFolder, null, null, null, new UpdateFileList() { lFile }, null, true, null, (inResult, inFailed) => lDone.Set());
				Assert.True(lDone.WaitOne(30000));
			}
		}

		public void Dispose()
		{
			// The server stops first, then the registry keys and the folder are removed.
			Server.Dispose();
			TestRegistry.Delete(SettingsKey);
			foreach (string lKey in ProductKeys)
				TestRegistry.Delete(lKey);
			Directory.Delete(Root, true);
		}
	}

	public class UpdateJobsTests : IClassFixture<UpdateServerFixture>
	{
		readonly UpdateServerFixture fixture;

		public UpdateJobsTests(UpdateServerFixture inFixture)
		{
			fixture = inFixture;
			// Tests change these statics (the client test sets Client mode, another breaks the
			// address). xUnit constructs this class for every test, so each test starts in Single
			// mode against the fixture server.
			UpdateManager.Mode = UpdateMode.Single;
			UpdateStore.DefaultFtpServer.Address = fixture.Server.Address;
		}

		/// <summary>
		/// Assert.Single both fails on zero or several updates and returns the one found.
		/// </summary>
		static BaseUpdate CheckSingle()
		{
			BaseUpdateList lUpdates = new BaseUpdateList();
			Assert.True(UpdateManager.ReadUpdateFiles());
			Assert.True(UpdateManager.CheckForUpdates(lUpdates));
			return Assert.Single(lUpdates);
		}

		[Fact]
		public void CheckFindsTheNewerBuildOfAnInstalledProductOnly()
		{
			BaseUpdate lUpdate = CheckSingle();

			Assert.Equal("ZalsaNia'Design", lUpdate.ProductName);
			Assert.Equal(new Version(7, 18, 321, 0), lUpdate.UpdateVersion);
			Assert.Equal(Retrieval.Download, lUpdate.Retrieval);
			// A downloadable update is addressed under the server root followed by the "/7.18/"
			// folder.
			Assert.StartsWith(fixture.Server.Address + "/7.18/", lUpdate.UpdateFilePath);
		}

		[Fact]
		public void BrokenDownloadResumesAndWrongChecksumIsRefused()
		{
			BaseUpdate lUpdate = CheckSingle();
			List<string> lLines = UpdateManager.ReadTxtLines();
			// LocalServer cuts the next file that is not .dat or .txt, so the msi transfer stops
			// after half its bytes.
			fixture.Server.CutNext = true;

			Assert.Equal(Result.Ok, lUpdate.DownloadUpdateFile(() => false, null, lLines));

			// 300000 / 2 = 150000 bytes arrived before the cut, so the resumed request must ask
			// for "bytes=150000-".
			Assert.Equal("bytes=" + (fixture.DesignSetup.Length / 2) + "-", fixture.Server.LastRange);
			Assert.Equal(fixture.DesignSetup, File.ReadAllBytes(lUpdate.DownloadFilePath));
			// Writing the saved lines back and reading again must list exactly one downloaded
			// file.
			UpdateManager.WriteTxtLines(lLines);
			Assert.True(UpdateManager.ReadUpdateFiles());
			Assert.Single(UpdateManager.DownloadedUpdateFiles);

			File.Delete(lUpdate.DownloadFilePath);
			lUpdate = CheckSingle();
			// The expected MD5 is overwritten. The test expects the download to end in Error and
			// the file to be removed.
			lUpdate.UpdateFile.MD5Checksum = new string('0', 32);

			Assert.Equal(Result.Error, lUpdate.DownloadUpdateFile(() => false, null, UpdateManager.ReadTxtLines()));
			Assert.False(File.Exists(lUpdate.DownloadFilePath));
		}

		[Fact]
		public void ClientReadsTheSharedFolderAndRefusesAnOlderList()
		{
			UpdateManager.Mode = UpdateMode.Client;
			UpdateManager.RemoteFolder = fixture.ServerFolder;

			BaseUpdate lUpdate = CheckSingle();
			Assert.Equal(Retrieval.RemoteFolder, lUpdate.Retrieval);
			Assert.True(File.Exists(lUpdate.UpdateFilePath));

			string lOlder = Path.Combine(fixture.Root, "older");
			Directory.CreateDirectory(lOlder);
			File.WriteAllText(Path.Combine(lOlder, UpdateDeployer.DatFileName), "1");
			File.WriteAllLines(Path.Combine(lOlder, UpdateDeployer.TxtFileName), Array.ConvertAll(File.ReadAllLines(Path.Combine(fixture.ServerFolder, UpdateDeployer.TxtFileName)),
				inLine => inLine.StartsWith("Version=") ? "Version=" + Version.Current.Major + "." + (Version.Current.Minor - 1) + ".0.0" : inLine));
			UpdateManager.RemoteFolder = lOlder;

			Assert.False(UpdateManager.ReadUpdateFiles());
		}

		[Fact]
		public void UnreachableServerGivesNoList()
		{
			// Binding to port 0 picks a free port, and stopping the listener right away leaves
			// nothing answering there.
			System.Net.Sockets.TcpListener lListener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			lListener.Start();
			UpdateStore.DefaultFtpServer.Address = "http://127.0.0.1:" + ((System.Net.IPEndPoint)lListener.LocalEndpoint).Port;
			lListener.Stop();

			Assert.False(UpdateManager.ReadUpdateFiles());
		}

		[Fact]
		public void OptionsAreSavedAndReadAtTheNextStart()
		{
			using (OptionsForm lForm = new OptionsForm())
			{
				Control("comboBoxMode", lForm).SelectedIndex = (int)UpdateMode.Client;
				Control("textBoxRemoteFolder", lForm).Text = fixture.ServerFolder;
				Control("checkBoxCheckAtStartup", lForm).Checked = false;
				// The controls and the OK handler are private, so they are reached through
				// reflection.
				typeof(OptionsForm).GetMethod("ButtonOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lForm, new object[] { null, EventArgs.Empty });
			}
			// The statics are set to other values, so the assertions after Start prove the values
			// came from the saved settings.
			UpdateManager.Mode = UpdateMode.Single;
			UpdateManager.RemoteFolder = null;
			UpdateManager.ChecksAtStartup = true;

			bool lNeedsElevation;
			UpdateManager.Start(out lNeedsElevation);

			Assert.Equal(UpdateMode.Client, UpdateManager.Mode);
			Assert.Equal(fixture.ServerFolder, UpdateManager.RemoteFolder);
			Assert.False(UpdateManager.ChecksAtStartup);
			// Resets the values the form saved, so later starts read Single mode and checks at
			// startup.
			using (RegistryKey lKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ZALSANIA\ZalsaNia'Update"))
			{
				lKey.SetValue("Mode", "Single");
				lKey.SetValue("ChecksAtStartup", "True");
			}
		}

		/// <summary>
		/// Returning dynamic lets SelectedIndex, Text and Checked resolve at run time on whichever
		/// control type the field holds.
		/// </summary>
		static dynamic Control(string inName, OptionsForm inForm)
		{
			return typeof(OptionsForm).GetField(inName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(inForm);
		}
	}
}
