using System.Collections.Generic;
using System.Linq;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Automation of the application by other programs, through a named pipe handed to them or a TCP port.
	/// </summary>
	public static class Automating
	{
		/// <summary>
		/// Whether the application serves automation on <see cref="TcpPort"/> (a user setting).
		/// </summary>
		public static bool ManagesTcp
		{
			get { return Config.GetBoolValue(typeof(Automating), "ManagesTcp", false); }
			set { Config.SetBoolValue(typeof(Automating), "ManagesTcp", value); }
		}

		/// <summary>
		/// TCP port automation is served on (a user setting).
		/// </summary>
		public static int TcpPort
		{
			get { return Config.GetIntValue(typeof(Automating), "TcpPort", 8090); }
			set { Config.SetIntValue(typeof(Automating), "TcpPort", value); }
		}

		/// <summary>
		/// TCP port given on the command line for this run, 0 when none.
		/// </summary>
		public static int TcpPortRaw { get; set; }

		/// <summary>
		/// Name of the pipe the application is driven through, given on the command line; null when none.
		/// </summary>
		public static string PipeName { get; set; }

		/// <summary>
		/// Whether another program drives the application (it was started with a pipe or a TCP port).
		/// </summary>
		public static bool IsOn => PipeName != null || TcpPortRaw != 0;

		/// <summary>
		/// Whether automation is served, so that automation tools can be started.
		/// </summary>
		public static bool IsAvailable => IsOn || ManagesTcp;

		/// <summary>
		/// The application assemblies that define automation contracts (types of a "...Automating" namespace).
		/// </summary>
		public static IEnumerable<System.Reflection.Assembly> ContractAssemblies
		{
			get
			{
				return Reflection.Assembly.GetApplicationAssemblies().Where(inAssembly =>
					Reflection.Assembly.GetLoadableTypes(inAssembly).Any(inType => inType.Namespace != null && inType.Namespace.EndsWith(".Automating")));
			}
		}
	}
}
