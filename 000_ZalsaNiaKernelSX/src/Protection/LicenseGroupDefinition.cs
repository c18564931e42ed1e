using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// A licence group of a provider: one licence granting several modules.
	/// </summary>
	public sealed class LicenseGroupDefinition
	{
		#region Fields

		private readonly string provider;
		private readonly uint identifier;
		private readonly string name;
		private readonly uint[] moduleIds;
		private readonly string[] applications;

		#endregion

		#region Constructors

		internal LicenseGroupDefinition(string inProvider, uint inIdentifier, string inName, IEnumerable<uint> inModuleIds, IEnumerable<string> inApplications)
		{
			provider = inProvider;
			identifier = inIdentifier;
			name = inName;
			moduleIds = inModuleIds == null ? new uint[0] : new List<uint>(inModuleIds).ToArray();
			applications = inApplications == null ? new string[0] : new List<string>(inApplications).ToArray();
		}

		#endregion

		#region Properties

		public string Provider => provider;

		public uint Identifier => identifier;

		public string Name => name;

		/// <summary>
		/// Identifiers of the modules the group grants.
		/// </summary>
		public IList<uint> ModuleIds => Array.AsReadOnly(moduleIds);

		#endregion

		#region Methods

		/// <summary>
		/// Whether the group is for the application named inApplicationName; a group naming no application is for all.
		/// </summary>
		public bool SupportsApplication(string inApplicationName)
		{
			return applications.Length == 0 || Array.Exists(applications, (lName) => string.Equals(lName, inApplicationName, StringComparison.OrdinalIgnoreCase));
		}

		public override string ToString()
		{
			return name;
		}

		#endregion
	}
}
