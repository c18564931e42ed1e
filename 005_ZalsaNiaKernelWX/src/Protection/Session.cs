using System.Collections.Generic;
using ZalsaNia.Kernel.SX.Protection;

namespace ZalsaNia.Kernel.WX.Protection
{
	/// <summary>
	/// Session of the licence screens.
	/// </summary>
	static class Session
	{
		public static void Start()
		{
		}

		public static void End()
		{
		}

		/// <summary>
		/// Gets the identifiers a standalone licence can be bound to: the computer's UUID and the plugged dongles, each
		/// null when there is none. No dongle driver is reported off Windows.
		/// </summary>
		internal static void GetProtectionIdentifiers(out string outIdentifier, out string outDriver, out string outDongle)
		{
			string lUuid = StandaloneLicense.GetSystemUuidIdentifier();
			outIdentifier = string.IsNullOrEmpty(lUuid) ? null : lUuid;
			outDriver = null;

			List<string> lDongles = StandaloneLicense.GetDongleIdentifiers(true);
			outDongle = lDongles.Count == 0 ? null : string.Join(", ", lDongles);
		}
	}
}
