/*
 * Checks the licence protection when no licence is granted. Status and checks refuse the modules,
 * and a floating licence with no reachable server stays unavailable. Standalone licences that are
 * signed with another key, malformed, or from an unknown provider are refused with messages. xUnit
 * runs the constructor before each test, starting protection with the public half of a key pair
 * generated once per class.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using Xunit;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.SX.Protection.Cls.Security.User;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.SX.Tests
{
	/// <summary>
	/// The protection runs behind the licence runtime's stand-in (stubs/LicenseRuntime), which grants nothing. Only the
	/// public half of the provider key is given to the protection; licences are signed with another key only.
	/// </summary>
	public class ProtectionTests
	{
		/// <summary>
		/// Only the public XML is kept (ToXmlString(false)); nothing in the tests signs with this
		/// key pair.
		/// </summary>
		private static readonly string providerPublicKey = new RSACryptoServiceProvider(2048).ToXmlString(false);

		public ProtectionTests()
		{
			LicenseManager.StartProtection("ZALSANIA", providerPublicKey, new List<uint> { (uint)LicenseModule.Basic }, new List<uint> { (uint)LicenseModule.Basic });
		}

		[Fact]
		public void WithoutLicenceTheApplicationIsUnlicensedAndChecksRefuse()
		{
			Assert.True(LicenseManager.ProtectionCanBeUsed);
			Assert.Equal(SlmStatus.SlmEnabled, FloatingLicense.SlmStatus);
			Assert.False(DateManager.IsInEvaluationSpan);
			Assert.Equal(ProtectionStatus.Standalone, LicenseManager.Status);
			Assert.Equal("UNLICENSED", ZalsaNia.Kernel.SX.Protection.Resources.Manager.GetString("UNLICENSED"));
			Assert.False(LicenseManager.IsValid(LicenseModule.Basic));
			// Undiscriminated is refused, while None is granted even without a licence.
			Assert.False(LicenseManager.IsValid(LicenseModule.Undiscriminated));
			Assert.True(LicenseManager.IsValid(LicenseModule.None));
			// The connector and licence service calls complete with null results.
			Assert.Null(Connector.IsConnected().Result);
			Assert.Null(ServiceProvider.LicenseService.Get("user", "3-machine", "7.18").Result);
		}

		[Fact]
		public void FloatingLicenceIsUnavailableWhenNoServerLendsIt()
		{
			// The declared server uses the reserved .invalid top-level domain, so the declared
			// list holds it but the usable NetworkServers list stays empty.
			FloatingLicense.NetworkServersString = "licenses.invalid";
			LicenseModuleDefinition lBasic = new List<LicenseModuleDefinition>(LicenseModuleDefinitionStore.Modules).Find((lModule) => lModule.Identifier == (uint)LicenseModule.Basic);
			FloatingLicense lLicense = new FloatingLicense { Module = lBasic, Version = new Version(7, 18, 0, 0), IsPermanent = false };
			try
			{
				Assert.True(LicenseManager.AddNewLicense(lLicense));
				// A second floating licence for the same module and version is refused.
				Assert.False(LicenseManager.AddNewLicense(new FloatingLicense { Module = lBasic, Version = new Version(7, 18, 0, 0) }));
				Assert.Contains("licenses.invalid", FloatingLicense.DeclaredNetworkServers);
				Assert.Empty(FloatingLicense.NetworkServers);
				Assert.False(lLicense.SetActive(true, true));
				// The status name is looked up as "$" plus the enum member's name in
				// LicenseStatus's resources, which gives "Unavailable".
				Assert.Equal("Unavailable", new ResourceManager(typeof(LicenseStatus)).GetString("$" + Enum.GetName(typeof(LicenseStatus), lLicense.GetStatus())));
				Assert.False(LicenseManager.IsValid(LicenseModule.Basic));
				// With a licence added but unusable, the status is Unlicensed rather than
				// Standalone.
				Assert.Equal(ProtectionStatus.Unlicensed, LicenseManager.Status);
			}
			finally
			{
				// Removing the licence and clearing the server string restores the static state
				// that the other tests share.
				LicenseManager.RemoveLicenses(new[] { lLicense }, true);
				FloatingLicense.NetworkServersString = string.Empty;
			}
		}

		[Fact]
		public void LicencesNotSignedWithTheProviderKeyAreRefused()
		{
			RSACryptoServiceProvider lOtherKey = new RSACryptoServiceProvider(2048);
			string lUuid = StandaloneLicense.GetSystemUuidIdentifier() ?? "00000000-0000-0000-0000-000000000000";
			// The licence text lists product, type, module id, module name, version 7.18,
			// identifier kind and machine UUID, separated by semicolons; the signature follows
			// after one more semicolon.
			string lKey = "ZALSANIA;M;" + (uint)LicenseModule.Basic + ";Basic;;7.18;SystemUuid;" + lUuid + ";Someone;;";
			// SignData with "SHA256" gives a valid RSA signature from the other key, which fails
			// verification against the provider's public key.
			string lForged = lKey + ";" + Convert.ToBase64String(lOtherKey.SignData(Encoding.UTF8.GetBytes(lKey), "SHA256"));

			// A project may name the product's provider with its own key: the key known first stays.
			LicenseManager.AddLicenseProvider("ZALSANIA", lOtherKey.ToXmlString(false));
			string lError = null;
			Assert.Null(LicenseManager.AddStandaloneLicense(lForged, ref lError));
			Assert.Equal("The license code is not valid.", lError);

			lError = null;
			// A string with too few fields fails parsing and gets a different message from a bad
			// signature.
			Assert.Null(LicenseManager.AddStandaloneLicense("ZALSANIA;M;1000;Basic", ref lError));
			Assert.Equal("The license string is not valid.", lError);

			lError = null;
			// Once the product name is changed, no provider is registered for it.
			Assert.Null(LicenseManager.AddStandaloneLicense(lForged.Replace("ZALSANIA;", "OTHER;"), ref lError));
			Assert.Equal("The license provider is unknown.", lError);

			lError = null;
			// A CLS entry that wraps the forged licence reports the same signature error within
			// its message.
			LicenseManager.AddClsLicenses(new[] { "CLS;id;Standalone;1;;" + lForged }, DateTime.Now, ref lError);
			Assert.Contains("The license code is not valid.", lError);

			// None of the failed attempts leaves a standalone licence behind.
			Assert.DoesNotContain(LicenseManager.Licenses, (lLicense) => lLicense is StandaloneLicense);
			Assert.False(LicenseManager.IsValid(LicenseModule.Basic));
		}
	}
}
