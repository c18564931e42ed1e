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
			lock (groups)
			{
				LicenseGroupDefinition lGroup = Find(inProvider, inIdentifier);
				if (lGroup == null)
				{
					lGroup = new LicenseGroupDefinition(inProvider, inIdentifier, string.IsNullOrEmpty(inName) ? inIdentifier.ToString() : inName, inModuleIds, inApplications);
					groups.Add(lGroup);
				}
				return lGroup;
			}
		}

		internal static LicenseGroupDefinition Find(string inProvider, uint inIdentifier)
		{
			lock (groups)
				return groups.Find((lGroup) => lGroup.Provider == inProvider && lGroup.Identifier == inIdentifier);
		}

		#endregion
	}
}
