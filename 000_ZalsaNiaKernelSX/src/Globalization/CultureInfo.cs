using System;
using System.IO;
using SystemCultureInfo = System.Globalization.CultureInfo;

namespace ZalsaNia.Kernel.SX.Globalization
{
	/// <summary>
	/// The languages of the application.
	/// </summary>
	public static class CultureInfo
	{
		/// <summary>
		/// Language the application is written in, always installed.
		/// </summary>
		private static readonly SystemCultureInfo NeutralCulture = new SystemCultureInfo("en");

		/// <summary>
		/// Language of the user interface of the system; the application stores it at start before choosing its own.
		/// </summary>
		public static SystemCultureInfo OperatingSystemUICulture { get; set; } = SystemCultureInfo.InstalledUICulture;

		/// <summary>
		/// Language the user interface is shown in: the one the application chose among its installed languages.
		/// </summary>
		public static SystemCultureInfo LocalizationCulture => SystemCultureInfo.CurrentUICulture;

		/// <summary>
		/// The colon as the current language writes it after a label (French puts a space before it).
		/// </summary>
		public static string LocalizedColon => SystemCultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr" ? " :" : ":";

		/// <summary>
		/// The languages the application is installed in: English, then each culture with a folder of satellite
		/// resources next to the kernel.
		/// </summary>
		public static CultureInfoList GetInstalledCultures()
		{
			CultureInfoList lCultures = new CultureInfoList { NeutralCulture };
			string lFolder = Path.GetDirectoryName(typeof(CultureInfo).Assembly.Location);
			foreach (string lSubFolder in Directory.GetDirectories(lFolder))
			{
				if (Directory.GetFiles(lSubFolder, "*.resources.dll").Length == 0)
					continue;
				try
				{
					SystemCultureInfo lCulture = new SystemCultureInfo(Path.GetFileName(lSubFolder));
					if (!lCultures.Contains(lCulture))
						lCultures.Add(lCulture);
				}
				catch (ArgumentException)
				{
				}
			}
			return lCultures;
		}
	}
}
