/*
 * Chooses which downloaded announcements to show as Windows toasts and records shown ones in the
 * registry. LoadNotifications fetches the XML from the base address in XmlURL. ShowNotifications
 * puts each notice through filters: first access level, then, unless ShowAll is set, the
 * already-displayed mark, version conditions checked against installs under
 * HKLM\SOFTWARE\ZALSANIA, and a country entry whose date window covers today. Each surviving
 * notice picks a language text and becomes a toast. A toast that shows is marked under a per-id
 * registry key, which IsAlreadyDisplayed reads on later runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using ZalsaNia.Deployment.TX;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using Microsoft.Toolkit.Uwp.Notifications;
using Version = ZalsaNia.Kernel.SX.Version;
using String = System.String;
using Environment = System.Environment;

namespace ZalsaNia.Deployment.Update
{
	public class NotificationsManager
	{
		/// <summary>
		/// Base address that LoadNotifications resolves the relative file path against; the
		/// trailing slash keeps the last path segment from being replaced.
		/// </summary>
		private static Uri xmlURL = new Uri("https://cdn.updates.example/");
		public static Uri XmlURL
		{
		  get => xmlURL;
		  set => xmlURL = value;
		}
		/// <summary>
		/// When set, ShowNotifications shows each notice that passes the access-level filter, even
		/// one already displayed.
		/// </summary>
		public static Boolean ShowAll { get; set; }
		/// <summary>
		/// True only for OS major version 10 with build 10240 or later; for example 6.1 gives false
		/// and 10.0.19045 gives true.
		/// </summary>
		public static Boolean IsNotificationsActive()
		{
			if (Environment.OSVersion.Version.Major != 10 || Environment.OSVersion.Version.Build < 10240)
				return false;
			return true;
		}
		/// <summary>
		/// Scans each product subkey of SOFTWARE\ZALSANIA, skipping the two named ones, and treats
		/// each child key whose name parses as a version as one install. It returns the install
		/// that has the notice's major number, the highest minor seen so far and an INSTALLDIR
		/// value. For a notice of 5.2 with installs 4.9, 5.1 and 5.3, 4.9 is ignored and 5.3 is
		/// returned. It returns Version.Empty when nothing matches.
		/// </summary>
		private static Version GetLastestInstalledVersion(Version inNotifVersion)
		{
			Version installedVersion = Version.Empty;
			RegistryKey swPrincipal = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZALSANIA\", RegistryKeyPermissionCheck.ReadSubTree);
			if (swPrincipal != null)
			{
				foreach (String tsVersion in swPrincipal.GetSubKeyNames())
					if (!tsVersion.Equals("ZalsaNia'Diagnostics", StringComparison.InvariantCultureIgnoreCase) &&
						!tsVersion.Equals("ZalsaNia'Deployment", StringComparison.InvariantCultureIgnoreCase))
					{
						RegistryKey tsVersionKey = swPrincipal.OpenSubKey(tsVersion, RegistryKeyPermissionCheck.ReadSubTree);
						foreach (String tsBuildVersion in tsVersionKey.GetSubKeyNames())
							if (System.Version.TryParse(tsBuildVersion, out System.Version version))
							{
								// System.Version reports -1 for parts missing from the key name,
								// so a key named "5.1" becomes 5.1.0.0.
								Version buildVersion = new Version(version.Major == -1 ? 0 : version.Major, version.Minor == -1 ? 0 : version.Minor, version.Build == -1 ? 0 : version.Build, version.Revision == -1 ? 0 : version.Revision);
								if (buildVersion.Major == inNotifVersion.Major && buildVersion.Minor > installedVersion.Minor)
								{
									RegistryKey tsBuildVersionKey = tsVersionKey.OpenSubKey(tsBuildVersion);
									if (tsBuildVersionKey != null && tsBuildVersionKey.GetValue("INSTALLDIR") != null)
										installedVersion = buildVersion;
								}
							}
					}
			}
			return installedVersion;
		}
		/// <summary>
		/// Returns true at the first install key with the same major and minor numbers and an
		/// INSTALLDIR value; the build and revision of the requested version are ignored. The out
		/// value comes from that key's "Version" value, not from the key name, and stays
		/// Version.Empty when that value does not parse.
		/// </summary>
		private static Boolean IsVersionInstalled(Version inNotifVersion, out Version outInstalledVersion)
		{
			outInstalledVersion = Version.Empty;
			RegistryKey swPrincipal = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZALSANIA\", RegistryKeyPermissionCheck.ReadSubTree);
			if (swPrincipal != null)
			{
				foreach (String tsVersion in swPrincipal.GetSubKeyNames())
					if (!tsVersion.Equals("ZalsaNia'Diagnostics", StringComparison.InvariantCultureIgnoreCase) &&
						!tsVersion.Equals("ZalsaNia'Deployment", StringComparison.InvariantCultureIgnoreCase))
					{
						RegistryKey tsVersionKey = swPrincipal.OpenSubKey(tsVersion, RegistryKeyPermissionCheck.ReadSubTree);
						foreach (String tsBuildVersion in tsVersionKey.GetSubKeyNames())
							if (System.Version.TryParse(tsBuildVersion, out System.Version version))
							{
								Version buildVersion = new Version(version.Major == -1 ? 0 : version.Major, version.Minor == -1 ? 0 : version.Minor, version.Build == -1 ? 0 : version.Build, version.Revision == -1 ? 0 : version.Revision);
								if (buildVersion.Major == inNotifVersion.Major && buildVersion.Minor == inNotifVersion.Minor)
								{
									RegistryKey tsBuildVersionKey = tsVersionKey.OpenSubKey(tsBuildVersion);
									if (tsBuildVersionKey != null && tsBuildVersionKey.GetValue("INSTALLDIR") != null)
									{
										if (System.Version.TryParse((String)tsBuildVersionKey.GetValue("Version"), out System.Version installedVersion))
										{
											outInstalledVersion = new Version(installedVersion.Major == -1 ? 0 : installedVersion.Major, installedVersion.Minor == -1 ? 0 : installedVersion.Minor, installedVersion.Build == -1 ? 0 : installedVersion.Build, installedVersion.Revision == -1 ? 0 : installedVersion.Revision);
										}
										return true;
									}
								}
							}
					}
			}
			return false;
		}
		/// <summary>
		/// Needs write access to HKLM and creates the Notifications key and the per-id subkey when
		/// they are missing. The mark is the string "True", which is the exact form
		/// IsAlreadyDisplayed compares against.
		/// </summary>
		private static void WriteDisplayed(String inNotifId)
		{
			RegistryKey swPrincipal = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZALSANIA", true);
			if (swPrincipal != null)
			{
				RegistryKey notificationsPrincipal = swPrincipal.OpenSubKey("Notifications", true);
				if (notificationsPrincipal == null) notificationsPrincipal = swPrincipal.CreateSubKey("Notifications", true);
				if (notificationsPrincipal != null)
				{
					RegistryKey notifKey = notificationsPrincipal.OpenSubKey(inNotifId, true);
					if (notifKey == null) notifKey = notificationsPrincipal.CreateSubKey(inNotifId, true);
					if (notifKey != null)
					{
						notifKey.SetValue("AlreadyDisplayed", Boolean.TrueString);
					}
				}
			}
		}
		/// <summary>
		/// Opens the key read-only and counts a notice as shown only when AlreadyDisplayed is a
		/// string equal to "True", so a missing key, a missing value or any other value means not
		/// yet shown.
		/// </summary>
		private static Boolean IsAlreadyDisplayed(String inNotifId)
		{
			RegistryKey notificationsPrincipalKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZALSANIA\Notifications\" + inNotifId);
			if (notificationsPrincipalKey != null)
				if (notificationsPrincipalKey.GetValue("AlreadyDisplayed") is String s && s == Boolean.TrueString)
				{
					return true;
				}
			return false;
		}
		/// <summary>
		/// Always returns an instance, whose list is empty when the download or parse fails. With
		/// the default base, the file is read from Notifications/Notifications.xml under it.
		/// </summary>
		public static Notifications LoadNotifications(String inAccount, String inPassword, String inProxyAccount, String inProxyPassword)
		{
			Notifications notifications = new Notifications();
			Trace.WriteTimeAndLine($"NotificationsManager.LoadNotifications : Start");
			Uri notificationsUlr = new Uri(XmlURL, "Notifications/Notifications.xml");
			notifications.LoadFromXml(notificationsUlr, inAccount, inPassword, inProxyAccount, inProxyPassword);
			return notifications;
		}
		/// <summary>
		/// Each notice is handled on its own, and a failure inside the toast block affects only
		/// that notice. The version filters, however, construct System.Version outside that try, so
		/// a malformed version string throws out of this method and the notices after it are not
		/// processed.
		/// </summary>
		public static void ShowNotifications(Notifications inNotifications, AccessLevel inAccessLevel)
		{
			Trace.WriteTimeAndLine($"NotificationsManager.ShowNotifications: Start");
			String userCountry = Country.GetUserCode();
			Trace.WriteTimeAndLine($"NotificationsManager.ShowNotifications: userCountry: \"{userCountry}\"");
			// Two-letter code of the UI culture, such as "fr", which is matched against each
			// Language name below.
			String userLanguageCode = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
			// Local time, compared against dates that parse to midnight. Because the end date is
			// midnight, a notice is already out of range later on its end day.
			DateTime today = DateTime.Now;
			foreach (Notification notif in inNotifications.NotificationList)
			{
				Trace.WriteTimeAndLine($"NotificationsManager.ShowNotifications: notification: {notif.Id} accesslevel: {notif.AccessLevel}");
				// When parsing fails, accessLevel keeps the enum's zero value and the notice is
				// still filtered with it. A numeric string that names no member does parse, which
				// is why the IsDefined check maps it to Export.
				if (!Enum.TryParse<AccessLevel>(notif.AccessLevel, out AccessLevel accessLevel))
				{
					Trace.WriteTimeAndLine("Unable to convert to an AccessLevel value: " + notif.AccessLevel.ToString());
				}
				else
				{
					if (!Enum.IsDefined(typeof(AccessLevel), accessLevel))
					{
						accessLevel = AccessLevel.Export;
					}
				}
				// A notice ranked below the caller's level is skipped; one at an equal or higher
				// level goes on.
				if (accessLevel < inAccessLevel)
				{
					Trace.WriteTimeAndLine($"NotificationsManager.ShowNotifications: inAccesLevel: {inAccessLevel.ToString()}");
					continue;
				}
				Trace.WriteTimeAndLine($"NotificationsManager.ShowNotifications: ShowAll: {ShowAll.ToString()}");
				// ShowAll bypasses the already-shown, version, country and date filters but not the
				// access-level filter.
				if (!ShowAll)
				{
					if (IsAlreadyDisplayed(notif.Id))
						continue;
					// The notice is shown only when a version with the same major number is
					// installed and its highest installed minor is below the notice's minor. For a
					// notice of "5.3", installed 5.1 shows it, while installed 5.3, 5.4 or no 5.x
					// skips it.
					if (notif.Version != null)
					{
						System.Version version = new System.Version(notif.Version);
						Version notificationVersion = new Version(version.Major == -1 ? 0 : version.Major, version.Minor == -1 ? 0 : version.Minor, version.Build == -1 ? 0 : version.Build, version.Revision == -1 ? 0 : version.Revision);
						Version latestInstalledVersion = GetLastestInstalledVersion(notificationVersion);
						if (latestInstalledVersion.IsEmpty || latestInstalledVersion.Minor >= notificationVersion.Minor)
						{
							Trace.WriteTimeAndLine($"NotificationsManager.ShowNotifications: latestVersion: {latestInstalledVersion.GetReadableString()}");
							continue;
						}
					}
					// Needs an install with the same major.minor; "5.2.7" is satisfied by any
					// installed 5.2 build.
					if (notif.VersionEqual != null)
					{
						System.Version version = new System.Version(notif.VersionEqual);
						Version notificationVersion = new Version(version.Major == -1 ? 0 : version.Major, version.Minor == -1 ? 0 : version.Minor, version.Build == -1 ? 0 : version.Build, version.Revision == -1 ? 0 : version.Revision);
						if (!IsVersionInstalled(notificationVersion, out Version installedVersion))
						{
							Trace.WriteTimeAndLine($"NotificationsManager.ShowNotifications: Version: {notificationVersion.GetReadableString()} not installed.");
							continue;
						}
					}
					// Needs an install with the same major.minor whose registry Version is below
					// the notice's full version. For a notice of 5.2.3, installed 5.2.1 shows it
					// and installed 5.2.3 skips it.
					if (notif.VersionBefore != null)
					{
						System.Version version = new System.Version(notif.VersionBefore);
						Version notificationVersion = new Version(version.Major == -1 ? 0 : version.Major, version.Minor == -1 ? 0 : version.Minor, version.Build == -1 ? 0 : version.Build, version.Revision == -1 ? 0 : version.Revision);
						if (!IsVersionInstalled(notificationVersion, out Version installedVersion))
						{
							Trace.WriteTimeAndLine($"NotificationsManager.ShowNotifications: Version: {notificationVersion.GetReadableString()} not installed.");
							continue;
						}
						else if (installedVersion >= notificationVersion)
						{
							Trace.WriteTimeAndLine($"NotificationsManager.ShowNotifications: installedVersion: {installedVersion.GetReadableString()}");
							continue;
						}
					}
					// The first entry that matches the user's country case-insensitively, has
					// parseable dates and covers today wins. An entry with bad or out-of-range
					// dates is skipped, and later entries for the same country are still tried.
					CountryDisplay currentCountry = null;
					foreach (CountryDisplay country in notif.CountrysDisplay)
					{
						if (!country.Name.Equals(userCountry, StringComparison.InvariantCultureIgnoreCase))
						{
							Trace.WriteTimeAndLine($"NotificationsManager.ShowNotifications: no equal country: \"{country.Name}\" \"{userCountry}\"");
							continue;
						}
						else
						{
							// Dates are read day first with dots, as dd.MM.yyyy, so "03.04." means
							// the third day of the fourth month whatever the machine's culture is.
							System.Globalization.CultureInfo frFrCultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("fr-FR");
							frFrCultureInfo.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";
							frFrCultureInfo.DateTimeFormat.DateSeparator = ".";
							System.Globalization.DateTimeStyles DateStyles = System.Globalization.DateTimeStyles.None;

							if (!DateTime.TryParse(country.StartDate, frFrCultureInfo, DateStyles, out DateTime startDate))
							{
								Trace.WriteTimeAndLine("Unable to convert to an Start DateTime value: " + country.StartDate.ToString());
								continue;
							}
							if (!DateTime.TryParse(country.EndDate, frFrCultureInfo, DateStyles, out DateTime endDate))
							{
								Trace.WriteTimeAndLine("Unable to convert to an End DateTime value: " + country.EndDate.ToString());
								continue;
							}
							// Both bounds are inclusive at midnight, so a notice is active from
							// the start of its start day.
							if (today < startDate || today > endDate)
							{
								Trace.WriteTimeAndLine($"NotificationsManager.ShowNotifications: currentDate: {today.ToString()} startDate: {startDate.ToString()} endDate: {endDate.ToString()}");
								continue;
							}
							currentCountry = country;
							break;
						}
					}
					// An empty country list means every country; a non-empty list with no match
					// skips this announcement only.
					if (notif.CountrysDisplay.Count != 0 && currentCountry == null)
					{
						Trace.WriteTimeAndLine("NotificationsManager.ShowNotifications: currentCountry: null");
						continue;
					}
				}
				// An entry matching the user's language, compared case-insensitively, wins and
				// ends the loop. Otherwise the first entry named exactly "en" (case-sensitive) is
				// kept, and a later exact match still replaces it.
				Language currentLanguage = null;
				foreach (var language in notif.Languages)
				{
					if (language.Name.Equals(userLanguageCode, StringComparison.InvariantCultureIgnoreCase))
					{
						currentLanguage = language;
						break;
					}
					else if (currentLanguage == null && language.Name == "en")
					{
						currentLanguage = language;
					}
				}
				// None for a notice in neither the user's language nor English: its toast fails below, traced, and the next notices are shown.
				Trace.WriteTimeAndLine($"NotificationsManager.ShowNotifications: language: {currentLanguage?.Name}");
				try
				{
					ToastContentBuilder toast = new ToastContentBuilder();
					// The logo is searched one folder and then two folders above the startup
					// folder, and the toast gets it only if one of those files exists.
					String imagePath = Path.Combine(Application.StartupPath, @"..", "Deployment", "Update", "Macaron.png");
					if (!File.Exists(imagePath))
					{
						imagePath = Path.Combine(Application.StartupPath, @"..", "..", "Deployment", "Update", "Macaron.png");
					}
					if (File.Exists(imagePath))
					{
						imagePath = Path.GetFullPath(imagePath);
						toast.AddAppLogoOverride(new Uri(imagePath), ToastGenericAppLogoCrop.Circle);
					}
					toast.AddArgument("action", "viewConversation");
					toast.AddArgument("conversationId", 9813);
					// Splits on the two-character text backslash-n, not on a newline, into at most
					// four pieces, and drops empty pieces. "A\nB\n\nC" gives A, B, C, while with
					// five parts the fourth line keeps the rest, including its separators.
					String[] messageLines = currentLanguage.Message.Split(new[] { "\\n" }, 4, StringSplitOptions.RemoveEmptyEntries);
					foreach (var l in messageLines)
					{
						toast.AddText(l);
					}
					if (currentLanguage.Image != null && currentLanguage.Image.Length > 0)
					{
						// The Image and Link addresses must be absolute, or the Uri constructor
						// throws and the catch below skips this notice.
						toast.AddInlineImage(new Uri(currentLanguage.Image));
					}
					toast.SetToastDuration(ToastDuration.Long);
					toast.SetProtocolActivation(new Uri(currentLanguage.Link));
					// The toast's tag is the notice id.
					toast.Show(toastNotification => { toastNotification.Tag = notif.Id; });

					// The notice is marked only after Show returns, so one whose toast throws
					// stays unmarked and is tried again on a later run.
					WriteDisplayed(notif.Id);
				}
				catch (Exception e)
				{
					Trace.WriteTimeAndLine($"NotificationsManager.ShowNotifications: {e.ToString()}");
				}
			}
		}
	}
}
