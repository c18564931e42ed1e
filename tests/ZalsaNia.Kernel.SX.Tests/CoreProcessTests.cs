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

			Assert.Equal(lUserId == "0", Process.IsProcessElevated);
		}
	}
}
