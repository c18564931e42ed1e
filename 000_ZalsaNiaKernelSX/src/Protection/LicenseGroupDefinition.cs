using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// A licence group of a provider: one licence granting several modules.
	/// </summary>
	public sealed class LicenseGroupDefinition : LicenseDefinition
	{
		#region Fields

		private readonly uint[] moduleIds;

		#endregion

		#region Constructors

		internal LicenseGroupDefinition(string inProvider, uint inIdentifier, string inName, IEnumerable<uint> inModuleIds, IEnumerable<string> inApplications)
			: base(inProvider, inIdentifier, inName, inApplications)
		{
			moduleIds = inModuleIds == null ? new uint[0] : new List<uint>(inModuleIds).ToArray();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Identifiers of the modules the group grants.
		/// </summary>
		public IList<uint> ModuleIds => Array.AsReadOnly(moduleIds);

		#endregion
	}
}
