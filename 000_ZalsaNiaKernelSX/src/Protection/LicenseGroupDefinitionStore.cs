using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// The licence groups known: each signed group licence carries the modules of its group.
	/// </summary>
	public static class LicenseGroupDefinitionStore
	{
		#region Fields

		private static readonly List<LicenseGroupDefinition> groups = new List<LicenseGroupDefinition>();

		#endregion

		#region Properties

		public static IEnumerable<LicenseGroupDefinition> Groups
		{
			get
			{
				lock (groups)
					return groups.ToArray();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// The group inIdentifier of inProvider; an unknown one is added, named inName or else by its identifier.
		/// </summary>
		internal static LicenseGroupDefinition Get(string inProvider, uint inIdentifier, string inName, IEnumerable<uint> inModuleIds, IEnumerable<string> inApplications)
		{
			return LicenseDefinition.Get(groups, inProvider, inIdentifier, inName, (lName) => new LicenseGroupDefinition(inProvider, inIdentifier, lName, inModuleIds, inApplications));
		}

		internal static LicenseGroupDefinition Find(string inProvider, uint inIdentifier)
		{
			return LicenseDefinition.Find(groups, inProvider, inIdentifier);
		}

		#endregion
	}
}
