/*
 * Builds an x64 setup from two files of a temporary product folder with SetupGenerator.BuildSetup.
 * The test then lists the File table of the resulting package with the external msiinfo tool to
 * check that both file names are there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;
using ZalsaNia.Deployment.TX;
using ZalsaNia.Deployment.TX.Setups;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Deployment.TX.Tests
{
	public class SetupGeneratorTests : IDisposable
	{
		/// <summary>
		/// A fresh folder for each test instance; xUnit creates one instance per test and calls
		/// Dispose afterwards.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "SetupGeneratorTests" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			// Deletes recursively, including the work folder and the built setup.
			Directory.Delete(folder, true);
		}

		[Fact]
		public void SetupHoldsTheFilesOfTheFolder()
		{
			string lRoot = Path.Combine(folder, "product");
			Directory.CreateDirectory(Path.Combine(lRoot, "bin"));
			File.WriteAllText(Path.Combine(lRoot, "bin", "readme.txt"), "read me");
			File.WriteAllText(Path.Combine(lRoot, "bin", "tool.cfg"), "x");
			string lSetup;

			// BuildSetup must report success and give the path of the built package through
			// lSetup.
			Assert.True(SetupGenerator.BuildSetup("ZalsaNia'Sample", new Version(7, 18, 321, 0), Platform.x64, InstallDirType.ZalsaNia,
				"{6A174E13-6DB0-4A3C-BE6B-FC3B4B139716}", "{6A174E13-6DB0-4A3C-BE6B-FC3B4B139717}", lRoot, Directory.GetFiles(lRoot, "*", SearchOption.AllDirectories),
				new Dictionary<string, string>(), Path.Combine(folder, "work"), null, false, true, out lSetup));

			// msiinfo must be found on the PATH; its standard output is read to the end before
			// WaitForExit, so a full pipe cannot block it.
			Process lInfo = Process.Start(new ProcessStartInfo("msiinfo", "export \"" + lSetup + "\" File") { UseShellExecute = false, RedirectStandardOutput = true });
			string lFiles = lInfo.StandardOutput.ReadToEnd();
			lInfo.WaitForExit();
			Assert.Contains("readme.txt", lFiles);
			Assert.Contains("tool.cfg", lFiles);
		}
	}
}
