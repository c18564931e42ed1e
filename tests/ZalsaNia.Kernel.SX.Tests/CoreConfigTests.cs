/*
 * Tests the user configuration kept by Config: typed and folder values written to a file and read
 * back after the cached data is dropped. It also covers defaults that delete a value, a value set
 * in a separate AppDomain, colours, message box choices, licence settings, and company values
 * under user ones. Each test points XDG_CONFIG_HOME at a fresh folder and clears the cached user
 * and company data, so it starts from an empty configuration.
 */
using System;
using System.IO;
using Xunit;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class CoreConfigTests : IDisposable
	{
		/// <summary>
		/// A new folder name for each instance; xUnit builds one instance per test, so tests never
		/// share a configuration file.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "sx-config-" + System.Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Kept so that Dispose can restore the variable for the rest of the run.
		/// </summary>
		private readonly string previousConfigHome = System.Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

		public CoreConfigTests()
		{
			// Mono takes the user's application data folder from XDG_CONFIG_HOME.
			System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
			NameApplication();
			// Dropping the cached data makes the next access load from the new folder instead of
			// keeping the values of an earlier test.
			Config.UserConfigData = null;
			Config.CompanyConfigData = null;
		}

		public void Dispose()
		{
			System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previousConfigHome);
			Config.UserConfigData = null;
			Config.CompanyConfigData = null;
			// A test that writes nothing may leave no folder behind.
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}

		[Fact]
		public void ValueWrittenIsReadBackAfterAReload()
		{
			Assert.False(Config.GetBoolValue(typeof(CoreConfigTests), "NewYear", false));
			Config.SetBoolValue(typeof(CoreConfigTests), "NewYear", true);
			Config.SetFolderStringValue(typeof(CoreConfigTests), "PinState", "Doc1", "1");
			// GetDoubleValue later reads 0.5 with the same 2 and 1.0 the value was set with.
			Config.SetDoubleValue(typeof(CoreConfigTests), 2, "Scales", 1.0, 0.5);
			Config.Write();

			// The application data path, and with it the config file, now lies under the temporary
			// folder.
			Assert.StartsWith(folder, IO.Path.ApplicationDataDirectoryWithVersion);
			Assert.Equal(Path.Combine(IO.Path.ApplicationDataDirectoryWithVersion, "Config.ConfigData"), Config.UserConfigPath);
			// Setting the user data to null discards the values in memory, so the reads below come
			// from the file just written.
			Config.UserConfigData = null;

			Assert.True(Config.GetBoolValue(typeof(CoreConfigTests), "NewYear", false));
			Assert.Equal("1", Config.GetFolderStringValue(typeof(CoreConfigTests), "PinState", "Doc1", null));
			Assert.Equal(0.5, Config.GetDoubleValue(typeof(CoreConfigTests), 2, "Scales", 1.0));
			Assert.Equal(new[] { "Doc1" }, Config.GetFolderNames(typeof(CoreConfigTests), "PinState"));
		}

		/// <summary>
		/// The user configuration is in the folder of the application, named as a run names it at its start.
		/// </summary>
		private static void NameApplication()
		{
			UI.Application.CompanyName = "ZalsaNiaTests";
			UI.Application.Name = "CoreConfigTests";
		}

		/// <summary>
		/// Runs inside another AppDomain, whose statics are separate, so it names the application
		/// again before setting the value.
		/// </summary>
		private static void StartWithoutNewYear()
		{
			NameApplication();
			Config.SetBoolValue(typeof(CoreConfigTests), "NewYear", false);
		}

		[Fact]
		public void ValueSetInARunIsThereAtTheNextStart()
		{
			// The run shares only the file with this domain, and it calls no Write, so the false
			// read below shows the value was saved without an explicit Write.
			AppDomain lRun = AppDomain.CreateDomain("Run", null, AppDomain.CurrentDomain.SetupInformation);
			lRun.DoCallBack(StartWithoutNewYear);
			AppDomain.Unload(lRun);

			Assert.False(Config.GetBoolValue(typeof(CoreConfigTests), "NewYear", true));
		}

		[Fact]
		public void ValueOfAnotherTypeIsNotTakenAndDefaultDeletes()
		{
			Config.SetStringValue(typeof(CoreConfigTests), "Count", "3");
			// "3" was stored as a string, so it is not taken as an int and the default 7 comes
			// back.
			Assert.False(Config.IsIntValue(typeof(CoreConfigTests), "Count", out int lCount));
			Assert.Equal(7, Config.GetIntValue(typeof(CoreConfigTests), "Count", 7));

			// 100 is the default and 250 the value; setting the value equal to the default removes
			// the entry.
			Config.SetIntValue(typeof(CoreConfigTests), "Width", 100, 250);
			Assert.True(Config.ValueExists(typeof(CoreConfigTests), "Width"));
			Config.SetIntValue(typeof(CoreConfigTests), "Width", 100, 100);
			Assert.False(Config.ValueExists(typeof(CoreConfigTests), "Width"));
		}

		[Fact]
		public void ColorIsReadFromItsText()
		{
			Config.SetStringValue(typeof(CoreConfigTests), "PickingColor", "74,101,151");
			// The text "74,101,151" gives the colour's three components, and a missing key gives
			// the default.
			Assert.Equal(new Drawing.Color(74, 101, 151), Drawing.Color.GetConfig(typeof(CoreConfigTests), "PickingColor", Drawing.Color.Red));
			Assert.Equal(Drawing.Color.Red, Drawing.Color.GetConfig(typeof(CoreConfigTests), "HoverHandleColor", Drawing.Color.Red));
		}

		[Fact]
		public void DontShowAgainChoiceBeyondTheSessionIsReadBackAfterAReload()
		{
			UI.MessageBox.SetShowsAgain(typeof(CoreConfigTests), "tip", false, false);
			UI.MessageBox.SetShowsAgainDefaultResult(typeof(CoreConfigTests), "tip", false, (byte)UI.DialogResult.No);
			Config.Write();
			Config.UserConfigData = null;

			Assert.False(UI.MessageBox.ShowsAgain(typeof(CoreConfigTests), "tip"));
			Assert.Equal((byte)UI.DialogResult.No, UI.MessageBox.ShowsAgainDefaultResult(typeof(CoreConfigTests), "tip", (byte)UI.DialogResult.OK));
		}

		[Fact]
		public void LicenceServersAndReducedModeAreReadBackAfterAReloadAndLicenceNothing()
		{
			// The list is split at semicolons, blank entries are dropped, and the repeated server
			// is kept once.
			Protection.FloatingLicense.NetworkServersString = "licenses.invalid; ;other.invalid;licenses.invalid";
			Protection.LicenseManager.IsReducedFunctionalityModeEnabled = true;
			Config.Write();
			Config.UserConfigData = null;

			Assert.Equal(new[] { "licenses.invalid", "other.invalid" }, Protection.FloatingLicense.DeclaredNetworkServers);
			Assert.True(Protection.LicenseManager.IsInReducedFunctionalityMode);
			// No licence is obtained from these servers, whose names use the reserved .invalid
			// domain.
			Assert.NotEqual(Protection.ProtectionStatus.Valid, Protection.LicenseManager.Status);
		}

		[Fact]
		public void CompanyValueHoldsUntilTheUserSetsHisOwn()
		{
			Config.SetIntValue(typeof(CoreConfigTests), "Rules", 0, 4, true, false);
			// The company value 4 is read while the user has none.
			Assert.Equal(4, Config.GetIntValue(typeof(CoreConfigTests), "Rules", 0));

			Config.SetIntValue(typeof(CoreConfigTests), "Rules", 2);
			// A user value then takes precedence over the company one.
			Assert.Equal(2, Config.GetIntValue(typeof(CoreConfigTests), "Rules", 0));
			Assert.False(Config.MergeCompanyAndUserConfig());

			Config.SetFolderIntValue(typeof(CoreConfigTests), "PinState", "Doc2", 1, true, false);
			Config.SetFolderIntValue(typeof(CoreConfigTests), "PinState", "Doc1", 1);
			// Folder names from both the company and the user configuration are listed.
			Assert.Equal(new[] { "Doc1", "Doc2" }, Config.GetFolderNames(typeof(CoreConfigTests), "PinState"));
		}
	}
}
