/*
 * Compares Process diagnostics with what the Linux system reports: elevation with the user id from
 * id -u, and the CPU info with /proc/cpuinfo.
 */
using Xunit;
using Process = ZalsaNia.Kernel.SX.Diagnostics.Process;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class CoreProcessTests
	{
		[Fact]
		public void ElevatedMeansRunningAsRoot()
		{
			System.Diagnostics.ProcessStartInfo lId = new System.Diagnostics.ProcessStartInfo("id", "-u") { UseShellExecute = false, RedirectStandardOutput = true };
			string lUserId;
			using (System.Diagnostics.Process lProcess = System.Diagnostics.Process.Start(lId))
				lUserId = lProcess.StandardOutput.ReadToEnd().Trim();

			// User id 0 is root.
			Assert.Equal(lUserId == "0", Process.IsProcessElevated);
		}

		[Fact]
		public void CpuInfoCountsTheProcessorsOfProcCpuinfo()
		{
			string lText = System.IO.File.ReadAllText("/proc/cpuinfo");
			XK.CpuCaps.CpuInfo lInfo = Process.CpuInfo;

			// /proc/cpuinfo has one "processor :" line per logical processor.
			Assert.Equal(System.Text.RegularExpressions.Regex.Matches(lText, @"^processor\s*:", System.Text.RegularExpressions.RegexOptions.Multiline).Count, lInfo.LogicalProcessorCount);
			Assert.InRange(lInfo.CoreCount, 1, lInfo.LogicalProcessorCount);
			Assert.Equal(lText.Contains(" sse4_2"), lInfo.HasSSE42);
			// A brand string is expected exactly when the file has a model name line.
			Assert.Equal(lText.Contains("model name"), lInfo.CPUBrandString != null);
		}
	}
}
