using WXHost;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX.Pdm;

using Application = ZalsaNia.Kernel.WX.Application;

namespace ZalsaNia.Kernel.WX.Tests
{
	/// <summary>
	/// Starts the application once a process, as a host does: initialized, its sessions started (the commands are then in
	/// their store), the host's PDM client handed in, no message box shown.
	/// </summary>
	internal static class Kernel
	{
		static Kernel()
		{
			Application.Initialize("ZALSANIA", "WXTests");
			PdmClientStore.CurrentPdmClient = new HostPdmClient();
			SessionManager.Start(typeof(SX.Session));
			SX.UI.Application.IsSilent = true;
		}

		internal static void Start()
		{
		}
	}
}
