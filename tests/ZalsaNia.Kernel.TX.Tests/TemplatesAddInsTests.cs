/*
 * Exercises two things. First, the template manager's mapping between template associations and
 * universal property definitions. Second, the add-in store's register, start, search and end
 * cycle, using the add-in class declared in this assembly. Each test instance points
 * XDG_CONFIG_HOME at a fresh temporary folder and clears both cached configurations, so
 * registrations go into a throwaway configuration. Dispose puts the variable back, clears the
 * caches again and deletes the folder if it was created.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using ZalsaNia.Kernel.TX.AddIns;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Templates;

namespace ZalsaNia.Kernel.TX.Tests
{
	/// <summary>
	/// The add-in of this assembly: the first exported subclass of AddIn, found when the assembly is loaded as an add-in.
	/// </summary>
	[Guid("6A1C33E2-8D5B-4B0A-9C31-2F7E5D0B4A18")]
	public sealed class TestAddIn : AddIn
	{
		/// <summary>
		/// Static counters incremented by the session calls. They are shared by every instance in
		/// the process, so the expected value of 1 holds only if the store starts and ends this
		/// add-in once in the run.
		/// </summary>
		public static int StartedCount;
		public static int EndedCount;

		public override string Name => "Test add-in";
		public override string Manufacturer => "Tests";
		public override string[] Description => new[] { "Counts its sessions." };
		/// <summary>
		/// The add-in requires no other add-in, so it can be started on its own.
		/// </summary>
		public override Guid[] RequiredAddIns => new Guid[0];
		public override void StartSession() => StartedCount++;
		public override void InitializeSession()
		{
		}
		public override void EndSession() => EndedCount++;
	}

	public class TemplatesAddInsTests : IDisposable
	{
		private readonly string configFolder = Path.Combine(Path.GetTempPath(), "TXTests-config-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Read before the constructor changes the variable, so Dispose can restore it, including
		/// when it was unset (null).
		/// </summary>
		private readonly string previousConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

		public TemplatesAddInsTests()
		{
			Kernel.Start();
			// The add-ins are registered in a configuration of this test, not the user's: Mono takes
			// the user's application data folder from XDG_CONFIG_HOME.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configFolder);
			// Both cached configurations are dropped so they are read again from the location the
			// variable now gives.
			SX.Config.UserConfigData = null;
			SX.Config.CompanyConfigData = null;
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previousConfigHome);
			SX.Config.UserConfigData = null;
			SX.Config.CompanyConfigData = null;
			if (Directory.Exists(configFolder))
				Directory.Delete(configFolder, true);
		}

		[Fact]
		public void TemplateManagerIsRegisteredAndMapsAssociationsToProperties()
		{
			// The current template manager must be the very instance registered under the document
			// template id.
			Assert.Same(DocumentTemplateManager.Current, PdmResourceManagerStore.SearchResourceManager(DocumentTemplateManager.DocumentTemplateId));
			// For every association, looking up its definition and then the association back must
			// give the same value, and the definition's full name must be recognized as a template
			// association.
			foreach (TemplateAssociation lAssociation in Enum.GetValues(typeof(TemplateAssociation)))
			{
				UniversalPropertyDefinition lDefinition = DocumentTemplateManager.GetTemplateAssociationPropertyDefinition(lAssociation);
				Assert.Equal(lAssociation, DocumentTemplateManager.GetTemplateAssociation(lDefinition));
				Assert.True(DocumentTemplateManager.IsTemplateAssociationPropertyFullName(lDefinition.FullName));
			}
			Assert.Null(DocumentTemplateManager.GetTemplateAssociation(UniversalPropertyDefinitions.Author));
			// 99 is outside the enumeration, and the lookup throws a plain Exception for it.
			Assert.Throws<Exception>(() => DocumentTemplateManager.GetTemplateAssociationPropertyDefinition((TemplateAssociation)99));
		}

		[Fact]
		public void RegisteredAddInIsLoadedStartedAndEnded()
		{
			// Only this add-in is registered in the new configuration.
			string lPath = typeof(TestAddIn).Assembly.Location;
			int lIndex = AddInStore.RegisterAddIn(lPath);
			// Registering the same path a second time returns the same index rather than adding
			// another entry.
			Assert.Equal(lIndex, AddInStore.RegisterAddIn(lPath));

			AddInStore.StartSessions();
			// The add-in is looked up by the file name of its assembly.
			AddIn lAddIn = AddInStore.SearchAddIn(Path.GetFileName(lPath));
			Assert.IsType<TestAddIn>(lAddIn);
			Assert.Equal(1, TestAddIn.StartedCount);
			Assert.True(AddInStore.HasNonStandardAddIn);
			// The name is stored in the configuration under a key built from the registration
			// index, for example AddIn.Name.0 for index 0.
			Assert.Equal("Test add-in", SX.Config.GetStringValue(typeof(AddInStore), "AddIn.Name." + lIndex, null));

			AddInStore.EndSessions();
			Assert.Equal(1, TestAddIn.EndedCount);
			Assert.Null(AddInStore.SearchAddIn(lPath));
		}
	}
}
