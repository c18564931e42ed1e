using ZalsaNia.Kernel.SX;

using Application = ZalsaNia.Kernel.WX.Application;

namespace ZalsaNia.Kernel.WX.Tests
{
	/// <summary>
	/// Starts the application once a process, as a host does: initialized, its sessions started (the commands are then in
	/// their store), no message box shown.
	/// </summary>
	internal static class Kernel
	{
		static Kernel()
		{
			Application.Initialize("ZALSANIA", "WXTests");
			SessionManager.Start(typeof(SX.Session));
			SX.UI.Application.IsSilent = true;
		}

		internal static void Start()
		{
		}
	}
}
