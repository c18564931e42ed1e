/*
 * Publishes update packages into a temporary server folder with UpdateDeployer and reads the
 * written list back. The tests check its entries, paths, sizes and MD5 checksums, the replacing of
 * an entry on republish, the refusal of a later list format, the change of access level and the
 * normalizing of paths. Deploy turns the asynchronous BeginDeploy into a blocking call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;
using ZalsaNia.Deployment.TX;
using ZalsaNia.Deployment.TX.Updates;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Deployment.TX.Tests
{
	public class UpdateDeployerTests : IDisposable
	{
		readonly string folder = Path.Combine(Path.GetTempPath(), "DeployerTests" + Guid.NewGuid().ToString("N"));

		public UpdateDeployerTests()
		{
			// The folder is created up front because some tests deploy straight into it.
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Writes inContent to build/inName and describes it as an update to inTarget; a null
		/// inSource gives Version.Empty, which the tests use for the full .msi setup.
		/// </summary>
		UpdateFile MakeFile(string inName, string inContent, string inTarget, string inSource)
		{
			string lPath = Path.Combine(folder, "build", inName);
			Directory.CreateDirectory(Path.GetDirectoryName(lPath));
			File.WriteAllText(lPath, inContent);
			return new UpdateFile()
			{
				FilePath = lPath,
				TargetVersion = new Version(inTarget),
				SourceVersion = inSource == null ? Version.Empty : new Version(inSource),
				ProductName = "ZalsaNia'Design",
				Platform = Platform.x64,
				AccessLevel = AccessLevel.Normal
			};
		}

		DeploymentResult Deploy(string inServerFolder, UpdateFileList inFiles)
		{
			// Stays 0 if the callback never ran, though the wait assertion fails first in that
			// case.
			DeploymentResult lResult = 0;
			using (ManualResetEvent lDone = new ManualResetEvent(false))
			{
				// The callback may run on another thread, so it stores the result before setting
				// the event that the test thread waits on.
				UpdateDeployer.BeginDeploy(inServerFolder, null, null, null, inFiles, null, true, null, (inResult, inFailed) => { lResult = inResult; lDone.Set(); });
				// The wait is limited to 30 seconds.
				Assert.True(lDone.WaitOne(30000));
			}
			return lResult;
		}

		[Fact]
		public void PublishedFilesAreReadBackFromTheServerFolder()
		{
			string lServer = Path.Combine(folder, "server");
			UpdateFileList lFiles = new UpdateFileList() { MakeFile("Design 7.18.320.msi", "full setup", "7.18.320.0", null), MakeFile("Design 7.18.321.msp", "patch", "7.18.321.0", "7.18.320.0") };

			Assert.Equal(DeploymentResult.Succeeded, Deploy(lServer, lFiles));

			Version lWriter;
			UpdateFileList lRead = UpdateDeployer.ReadUpdateFiles(Path.Combine(lServer, UpdateDeployer.TxtFileName), out lWriter);
			// The reader returns the version that wrote the list, here the running one.
			Assert.Equal(Version.Current, lWriter);
			Assert.True(File.Exists(Path.Combine(lServer, UpdateDeployer.DatFileName)));
			Assert.Equal(2, lRead.Count);
			for (int lIndex = 0; lIndex < 2; ++lIndex)
			{
				UpdateFile lFile = lRead[lIndex];
				Assert.Equal(lFiles[lIndex], lFile);
				Assert.Equal(lFiles[lIndex].SourceVersion, lFile.SourceVersion);
				Assert.Equal("ZalsaNia'Design", lFile.ProductName);
				Assert.Equal(Platform.x64, lFile.Platform);
				// Published files are grouped under the major.minor of their target version, 7.18
				// here.
				Assert.StartsWith("7.18/", lFile.RelativePath);
				string lPublished = Path.Combine(lServer, lFile.RelativePath);
				Assert.Equal(new FileInfo(lPublished).Length, lFile.FileSize);
				// The checksum recorded in the list must match the published copy on disk.
				Assert.True(UpdateDeployer.VerifyMD5Checksum(lPublished, lFile.MD5Checksum));
			}

			// Publishing a file again replaces its entry.
			Assert.Equal(DeploymentResult.Succeeded, Deploy(lServer, new UpdateFileList() { lFiles[1] }));
			// Republishing the patch leaves two entries, not three.
			Assert.Equal(2, UpdateDeployer.ReadUpdateFiles(Path.Combine(lServer, UpdateDeployer.TxtFileName)).Count);
		}

		[Fact]
		public void ChangedContentFailsTheChecksum()
		{
			UpdateFile lFile = MakeFile("a.msi", "content", "7.18.1.0", null);
			Assert.Equal(DeploymentResult.Succeeded, Deploy(folder, new UpdateFileList() { lFile }));
			string lPublished = Path.Combine(folder, lFile.RelativePath);

			// Only the case of the first letter changes and the length stays the same, yet the
			// checksum must no longer match.
			File.WriteAllText(lPublished, "Content");

			Assert.False(UpdateDeployer.VerifyMD5Checksum(lPublished, lFile.MD5Checksum));
			// A missing file gives false rather than an exception.
			Assert.False(UpdateDeployer.VerifyMD5Checksum(lPublished + ".missing", lFile.MD5Checksum));
		}

		[Fact]
		public void ListOfALaterFormatIsRefused()
		{
			List<string> lLines = new List<string>();
			UpdateFile lFile = MakeFile("a.msi", "content", "7.18.1.0", null);
			// Set by hand, because no deploy ran to fill it.
			lFile.RelativePath = "7.18/x64/ZalsaNia'Design/a.msi";
			UpdateDeployer.AddUpdateToLines(lLines, lFile);
			string lPath = Path.Combine(folder, UpdateDeployer.TxtFileName);
			File.WriteAllLines(lPath, lLines);
			Assert.Single(UpdateDeployer.ReadUpdateFiles(lPath));

			// Only the Format line is changed to a higher number; the reader must then return an
			// empty list instead of reading it.
			File.WriteAllLines(lPath, lLines.ConvertAll(inLine => inLine == "Format=" + UpdateDeployer.Format ? "Format=" + (UpdateDeployer.Format + 1) : inLine));

			Assert.Empty(UpdateDeployer.ReadUpdateFiles(lPath));
		}

		[Fact]
		public void SwitchedFileKeepsOneEntryAtItsNewLevel()
		{
			UpdateFile lFile = MakeFile("a.msi", "content", "7.18.1.0", null);
			Assert.Equal(DeploymentResult.Succeeded, Deploy(folder, new UpdateFileList() { lFile }));

			UpdateDeployer.SwitchAccessLevel(folder, null, null, null, new UpdateFileList() { lFile }, AccessLevel.Test, null);

			UpdateFileList lRead = UpdateDeployer.ReadUpdateFiles(Path.Combine(folder, UpdateDeployer.TxtFileName));
			// Switching replaces the entry rather than adding a second one.
			Assert.Equal(AccessLevel.Test, Assert.Single(lRead).AccessLevel);
		}

		[Fact]
		public void PathsGetOneKindOfSeparator()
		{
			// Backslashes become slashes and doubled separators collapse to one, while the "//"
			// after "http:" is kept.
			Assert.Equal("http://127.0.0.1:8080/7.18/x64/a.msi", UpdateDeployer.CleanPath("http://127.0.0.1:8080\\7.18/x64//a.msi"));
			Assert.Equal("/srv/updates/7.18/x64/a.msi", UpdateDeployer.CleanPath("/srv\\updates\\\\7.18/x64/a.msi"));
			// CleanFolder removes the trailing separator.
			Assert.Equal("/srv/updates", UpdateDeployer.CleanFolder("/srv/updates/"));
		}
	}
}
