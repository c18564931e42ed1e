using System.Collections.Generic;
using Xunit;

namespace ZalsaNia.Kernel.SX.Tests
{
	/// <summary>
	/// Root session of this test assembly, started by the SessionManager after the kernel's.
	/// </summary>
	public static class Session
	{
		public static readonly List<string> Calls = new List<string>();

		public static void Start()
		{
			Calls.Add("Start after kernel: " + (Threading.Environment.PrimaryThread != null));
		}

		public static void End()
		{
			Calls.Add("End");
		}
	}

	public class CoreSessionManagerTests
	{
		[Fact]
		public void RootSessionsStartOnceAfterTheKernelAndEnd()
		{
			SessionManager.Start(typeof(SX.Session));
			SessionManager.Start(typeof(SX.Session));
			SessionManager.EndSessions();

			Assert.Equal(new[] { "Start after kernel: True", "End" }, Session.Calls);
		}
	}
}
