using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using ZalsaNia.Kernel.SX.Protection.Cls.Api;

namespace ZalsaNia.Kernel.SX.Protection.Cls.License
{
	/// <summary>
	/// The licences of the cloud licence service (CLS), reached through the licence runtime. Every call returns null
	/// when the service cannot be reached.
	/// </summary>
	public sealed class LicenseService
	{
		#region Nested types

		/// <summary>
		/// Why a licence is acquired: for this computer, or taken from the computer using it.
		/// </summary>
		public enum AcquireUseCase
		{
			Default,
			Steal
		}

		#endregion

		#region Fields

		private static readonly string processIdentifier = System.Environment.MachineName + ":" + Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture);

		#endregion

		#region Constructors

		internal LicenseService()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Identifier of this process in the service's list of the processes holding a licence.
		/// </summary>
		public static string ProcessIdentifier => processIdentifier;

		#endregion

		#region Methods

		/// <summary>
		/// The licences the service offers user inUserId on computer inMachineId for version inVersion ("major.minor").
		/// </summary>
		public Task<Reply<List<Api.License>>> Get(string inUserId, string inMachineId, string inVersion)
		{
			return CallAsync<List<Api.License>>("licenses/get", inUserId, inMachineId, inVersion);
		}

		/// <summary>
		/// Where licence inLicenseId is in use, other than on computer inMachineId.
		/// </summary>
		public Task<Reply<Collections.Generic.List<UsedLicense>>> UsedLicenses(string inMachineId, string inLicenseId)
		{
			return CallAsync<Collections.Generic.List<UsedLicense>>("licenses/used", inMachineId, inLicenseId);
		}

		public Task<Reply<AcquiredLicense>> AcquireAsync(string inUserId, string inMachineId, string inLicenseId, AcquireUseCase inUseCase)
		{
			return CallAsync<AcquiredLicense>("licenses/acquire", inUserId, inMachineId, inLicenseId, inUseCase.ToString(), ProcessIdentifier);
		}

		/// <summary>
		/// Acquires licences inLicenseIds for computer inMachineId, checked out for inCommuteDays days when not 0.
		/// </summary>
		public Task<List<Reply<AcquiredLicense>>> AcquireMultipleAsync(string inUserId, string inMachineId, IEnumerable<string> inLicenseIds, AcquireUseCase inUseCase, int inCommuteDays = 0)
		{
			return CallMultipleAsync("licenses/acquireMultiple", inUserId, inMachineId, inUseCase.ToString(), inCommuteDays.ToString(CultureInfo.InvariantCulture), ProcessIdentifier, string.Join(",", inLicenseIds));
		}

		public Task<List<Reply<AcquiredLicense>>> ReleaseMultipleAsync(string inUserId, string inMachineId, IEnumerable<string> inLicenseIds)
		{
			return CallMultipleAsync("licenses/releaseMultiple", inUserId, inMachineId, string.Join(",", inLicenseIds));
		}

		/// <summary>
		/// State of the service.
		/// </summary>
		public Task<Reply<string>> Status()
		{
			return CallAsync<string>("status");
		}

		private static Task<Reply<T>> CallAsync<T>(string inMethod, params string[] inArguments)
		{
			return Task.Run(() => Call<Reply<T>>(inMethod, inArguments));
		}

		private static Task<List<Reply<AcquiredLicense>>> CallMultipleAsync(string inMethod, params string[] inArguments)
		{
			return Task.Run(() => Call<List<Reply<AcquiredLicense>>>(inMethod, inArguments));
		}

		/// <summary>
		/// Calls inMethod of the service; its JSON reply is read as a T, null when the service cannot be reached.
		/// </summary>
		internal static T Call<T>(string inMethod, string[] inArguments) where T : class
		{
			if (LicenseRuntime.CallCloud(inMethod, inArguments, out string lReply) != LicenseRuntime.Ok)
				return null;
			using (MemoryStream lStream = new MemoryStream(Encoding.UTF8.GetBytes(lReply)))
				return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(lStream);
		}

		#endregion
	}
}
