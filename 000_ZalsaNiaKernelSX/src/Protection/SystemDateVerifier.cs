using System;
using System.IO;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// Tells whether the clock of this computer can be trusted for licence dates.
	/// </summary>
	public static class SystemDateVerifier
	{
		/// <summary>
		/// False when the clock was set back: the licences file was written more than a day after the present time.
		/// </summary>
		public static bool IsDateValid
		{
			get
			{
				string lPath = LicenseManager.LicensesFilePath;
				return !File.Exists(lPath) || File.GetLastWriteTimeUtc(lPath) <= DateTime.UtcNow.AddDays(1);
			}
		}
	}
}
