/*
 * Tests NotificationsManager against a feed served by LocalServer from a temporary folder made for
 * each test. Each test writes Notifications/Notifications.xml and points XmlURL at the server. It
 * then loads the list and captures what ShowNotifications writes to the console. Shown notices are
 * recorded under registry keys named after the random id. Dispose deletes the folder and both ids'
 * keys, together with parents left empty.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using ZalsaNia.Deployment.TX;

namespace ZalsaNia.Deployment.Update.Tests
{
	public class NotificationsTests : IDisposable
	{
		readonly string folder = Path.Combine(Path.GetTempPath(), "NotificationsTests" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own folder and a fresh
		/// id. A record left by an earlier run therefore cannot count as already displayed; id +
		/// "t" gives a second notice.
		/// </summary>
		readonly string id = "test" + Guid.NewGuid().ToString("N");

		public NotificationsTests()
		{
			Directory.CreateDirectory(Path.Combine(folder, "Notifications"));
			// Shown notices are recorded under the key of the installed products.
			Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ZALSANIA").Dispose();
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
			TestRegistry.Delete(@"SOFTWARE\ZALSANIA\Notifications\" + id);
			TestRegistry.Delete(@"SOFTWARE\ZALSANIA\Notifications\" + id + "t");
		}

		/// <summary>
		/// inCountries goes into countrysdisplay unescaped, so a test can pass countrydisplay
		/// elements. The message carries a literal backslash-n, which the first test expects in the
		/// toast as " | ".
		/// </summary>
		string Entry(string inId, string inAccessLevel, string inCountries = "", string inLanguage = "en")
		{
			return "<notification id=\"" + inId + "\" accesslevel=\"" + inAccessLevel + "\"><countrysdisplay>" + inCountries + "</countrysdisplay><langages>" +
				"<language name=\"" + inLanguage + "\" message=\"New release\\nSee what is new\" link=\"https://example.com/news\" image=\"\" /></langages></notification>";
		}

		/// <summary>
		/// Console.Out is restored in finally, so a throwing ShowNotifications does not leave later
		/// output going into this buffer. Showing always uses AccessLevel.Normal.
		/// </summary>
		string Show(Notifications inNotifications)
		{
			TextWriter lOut = Console.Out;
			StringWriter lShown = new StringWriter();
			Console.SetOut(lShown);
			try
			{
				NotificationsManager.ShowNotifications(inNotifications, AccessLevel.Normal);
			}
			finally
			{
				Console.SetOut(lOut);
			}
			return lShown.ToString();
		}

		/// <summary>
		/// Both entries load, but only the Normal one is shown to a Normal user. Its
		/// AlreadyDisplayed value is set to "True", so a second Show of the same list prints
		/// nothing.
		/// </summary>
		[Fact]
		public void FeedNoticeIsShownOnceToItsLevel()
		{
			File.WriteAllText(Path.Combine(folder, "Notifications", "Notifications.xml"),
				"<root><notifications>" + Entry(id, "Normal") + Entry(id + "t", "Test") + "</notifications></root>");

			using (LocalServer lServer = new LocalServer(folder))
			{
				NotificationsManager.XmlURL = new Uri(lServer.Address + "/");
				Notifications lNotifications = NotificationsManager.LoadNotifications("", "", null, null);
				Assert.Equal(2, lNotifications.NotificationList.Count);

				string lShown = Show(lNotifications);
				Assert.Contains("Toast [" + id + "] New release | See what is new", lShown);
				Assert.DoesNotContain(id + "t]", lShown);
				Assert.Equal("True", Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZALSANIA\Notifications\" + id).GetValue("AlreadyDisplayed"));

				Assert.Equal(string.Empty, Show(lNotifications));
			}
		}

		/// <summary>
		/// The first entry is limited to country XX and the second to language zz, so with the
		/// empty arguments neither shows. The test checks that skipping them still lets the later
		/// plain entry through.
		/// </summary>
		[Fact]
		public void NoticeNotForThisUserHidesNoLaterNotice()
		{
			File.WriteAllText(Path.Combine(folder, "Notifications", "Notifications.xml"), "<root><notifications>" +
				Entry(id + "t", "Normal", "<countrydisplay name=\"XX\" startdate=\"01.01.2000\" enddate=\"01.01.2100\" />") +
				Entry(id + "t", "Normal", "", "zz") + Entry(id, "Normal") + "</notifications></root>");

			using (LocalServer lServer = new LocalServer(folder))
			{
				NotificationsManager.XmlURL = new Uri(lServer.Address + "/");
				string lShown = Show(NotificationsManager.LoadNotifications("", "", null, null));

				Assert.DoesNotContain(id + "t]", lShown);
				Assert.Contains("Toast [" + id + "] New release", lShown);
			}
		}

		[Fact]
		public void UnreachableFeedGivesNoNotice()
		{
			// The server is disposed before loading, so nothing listens on that port; loading must
			// yield an empty list rather than throw.
			using (LocalServer lServer = new LocalServer(folder))
				NotificationsManager.XmlURL = new Uri(lServer.Address + "/");

			Assert.Empty(NotificationsManager.LoadNotifications("", "", null, null).NotificationList);
		}
	}
}
