using ZalsaNia.Kernel.TX.Example;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Tests
{
	/// <summary>
	/// Starts the SX and TX sessions once for all tests, with the host's PDM client handed in.
	/// </summary>
	internal static class Kernel
	{
		static Kernel()
		{
			SX.Session.Start();
			TX.Session.Start();
			PdmClientStore.CurrentPdmClient = new HostPdmClient();
		}

		/// <summary>
		/// Makes sure the sessions are started.
		/// </summary>
		public static void Start()
		{
		}
	}
}
