/*
 * Keeps IProject items in a serializable list and gets their license properties in one client
 * call. It resolves six license property definitions and collects the last valid minor revision id
 * of every project, in list order. The client then returns the values for that set of ids and
 * definitions.
 */
using System;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// Modifiable and serializable polymorphic sorted list of object of type <see cref="IProject"/>
	/// </summary>
	[Serializable]
	public sealed class ProjectList : List<IProject>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ProjectList() : base()
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		public ProjectList(int inCapacity) : base(inCapacity)
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		public ProjectList(ProjectList inOriginal, bool inClones) : base(inOriginal, inClones)
		{ }

		/// <summary>
		/// Get licence properties for projects
		/// </summary>
		public List<IData> GetLicenseProperties()
		{
			// Read once, so every definition lookup and the final query use the same client.
			var client = PdmClientStore.CurrentPdmClient;
			var properties = new PdmPropertyDefinitionList()
			{
				client.FindPropertyDefinition(UniversalPropertyDefinitions.LicenseProvider.Id),
				client.FindPropertyDefinition(UniversalPropertyDefinitions.UserLicenseModuleIdentifier.Id),
				client.FindPropertyDefinition(UniversalPropertyDefinitions.ContributorLicenseModuleIdentifier.Id),
				client.FindPropertyDefinition(UniversalPropertyDefinitions.LicensePublicKey.Id),
				client.FindPropertyDefinition(UniversalPropertyDefinitions.LicenseVersion.Id),
				client.FindPropertyDefinition(UniversalPropertyDefinitions.LicenseDatabaseSignature.Id)
			};
			MinorRevisionIdList minorReviesions = new MinorRevisionIdList();
			foreach (IProject project in this)
			{
				// Each project adds exactly one id. An empty list sends an empty id list to the
				// client.
				minorReviesions.Add(project.GetLastValidMinorRevision().MinorRevisionId);
			}

			return client.GetMinorRevisionsProperties(minorReviesions, properties);
		}
	}
}
