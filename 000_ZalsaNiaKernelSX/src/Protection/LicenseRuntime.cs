using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// The licence runtime (native library "licenseruntime"): the only way to the dongle driver, the floating licence
	/// servers and the cloud licence service. A computer without the runtime installed gets the answers of a runtime
	/// that finds nothing.
	/// </summary>
	internal static class LicenseRuntime
	{
		#region Fields

		internal const int Ok = 0;
		internal const int NotInstalled = -1;

		private const string LibraryName = "licenseruntime";
		private const int BufferSize = 65536;

		#endregion

		#region Native entry points

		[DllImport(LibraryName, EntryPoint = "lr_get_service_state")]
		private static extern int lr_get_service_state();

		[DllImport(LibraryName, EntryPoint = "lr_get_dongles")]
		private static extern int lr_get_dongles(StringBuilder outBuffer, int inSize);

		[DllImport(LibraryName, EntryPoint = "lr_check_server")]
		private static extern int lr_check_server(string inServer);

		[DllImport(LibraryName, EntryPoint = "lr_list_server_licenses")]
		private static extern int lr_list_server_licenses(string inServer, int inAvailable, StringBuilder outBuffer, int inSize);

		[DllImport(LibraryName, EntryPoint = "lr_request_license")]
		private static extern int lr_request_license(string inServer, string inRequest, StringBuilder outToken, int inSize);

		[DllImport(LibraryName, EntryPoint = "lr_release_license")]
		private static extern int lr_release_license(string inServer, string inToken);

		[DllImport(LibraryName, EntryPoint = "lr_get_evaluation_start")]
		private static extern int lr_get_evaluation_start(out long outSeconds);

		[DllImport(LibraryName, EntryPoint = "lr_cloud_call")]
		private static extern int lr_cloud_call(string inMethod, string inArguments, StringBuilder outReply, int inSize);

		#endregion

		#region Methods

		/// <summary>
		/// State of the floating licence service: 0 not installed, 1 enabled, 2 started.
		/// </summary>
		internal static int GetServiceState()
		{
			return Call(() => lr_get_service_state(), 0);
		}

		/// <summary>
		/// The dongles plugged in, one identifier a line.
		/// </summary>
		internal static int GetDongles(out string outIdentifiers)
		{
			return CallWithText((lBuffer) => lr_get_dongles(lBuffer, BufferSize), out outIdentifiers);
		}

		internal static int CheckServer(string inServer)
		{
			return Call(() => lr_check_server(inServer), NotInstalled);
		}

		/// <summary>
		/// The licences a server holds, "M|G;identifier;user" a line: the free ones or the ones in use.
		/// </summary>
		internal static int ListServerLicenses(string inServer, bool inAvailable, out string outLines)
		{
			return CallWithText((lBuffer) => lr_list_server_licenses(inServer, inAvailable ? 1 : 0, lBuffer, BufferSize), out outLines);
		}

		/// <summary>
		/// Asks a server for a lease; the answer is a signed licence string.
		/// </summary>
		internal static int RequestLicense(string inServer, string inRequest, out string outToken)
		{
			return CallWithText((lBuffer) => lr_request_license(inServer, inRequest, lBuffer, BufferSize), out outToken);
		}

		/// <summary>
		/// Gives a lease back to the server that lent it.
		/// </summary>
		internal static int ReleaseLicense(string inServer, string inToken)
		{
			return Call(() => lr_release_license(inServer, inToken), NotInstalled);
		}

		/// <summary>
		/// The date the evaluation period began on this computer.
		/// </summary>
		internal static int GetEvaluationStart(out DateTime outStart)
		{
			long lSeconds = 0;
			int lResult = Call(() => lr_get_evaluation_start(out lSeconds), NotInstalled);
			outStart = DateTimeOffset.FromUnixTimeSeconds(lSeconds).UtcDateTime;
			return lResult;
		}

		/// <summary>
		/// Calls a method of the cloud licence service, its arguments one a line; the reply is JSON.
		/// </summary>
		internal static int CallCloud(string inMethod, string[] inArguments, out string outReply)
		{
			string lArguments = string.Join("\n", inArguments);
			return CallWithText((lBuffer) => lr_cloud_call(inMethod, lArguments, lBuffer, BufferSize), out outReply);
		}

		private static int CallWithText(Func<StringBuilder, int> inCall, out string outText)
		{
			StringBuilder lBuffer = new StringBuilder(BufferSize);
			int lResult = Call(() => inCall(lBuffer), NotInstalled);
			outText = lResult == Ok ? lBuffer.ToString() : null;
			return lResult;
		}

		private static int Call(Func<int> inCall, int inNotInstalledResult)
		{
			try
			{
				return inCall();
			}
			catch (DllNotFoundException)
			{
				return inNotInstalledResult;
			}
			catch (EntryPointNotFoundException)
			{
				return inNotInstalledResult;
			}
		}

		#endregion
	}
}
