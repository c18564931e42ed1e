using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX;

using Application = ZalsaNia.Kernel.WX.Application;

namespace WXHost
{
	/// <summary>
	/// Starts an application on the WX framework and shows its main window with the kernel's menus.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] inArgs)
		{
			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

			Application.Initialize("ZALSANIA", "WXHost");

			// The kernel sessions, WX's among them, start while the command line is parsed; they find the client.
			PdmClientStore.CurrentPdmClient = new HostPdmClient();
			if (!Application.ParseCommandLine(inArgs))
				return (int)ApplicationReturnCode.InvalidCommandLineArguments;

			using (ApplicationWindow lWindow = new ApplicationWindow())
				System.Windows.Forms.Application.Run(lWindow);

			SessionManager.EndSessions();
			return (int)Application.ReturnCode;
		}
	}
}
