using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// The licence modules known: those of the product (<see cref="LicenseModule"/>) and those licences of other
	/// providers named.
	/// </summary>
	public static class LicenseModuleDefinitionStore
	{
		#region Fields

		private static readonly List<LicenseModuleDefinition> modules = new List<LicenseModuleDefinition>();

		#endregion

		#region Constructors

		static LicenseModuleDefinitionStore()
		{
			foreach (LicenseModule lModule in Enum.GetValues(typeof(LicenseModule)))
			{
				if (lModule != LicenseModule.None && lModule != LicenseModule.Undiscriminated)
					modules.Add(new LicenseModuleDefinition(LicenseManager.ProductProvider, (uint)lModule, lModule.ToString(), null));
			}
		}

		#endregion

		#region Properties

		public static IEnumerable<LicenseModuleDefinition> Modules
		{
			get
			{
				lock (modules)
					return modules.ToArray();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// The module inIdentifier of inProvider; an unknown one is added, named inName or else by its identifier.
		/// </summary>
		internal static LicenseModuleDefinition Get(string inProvider, uint inIdentifier, string inName, IEnumerable<string> inApplications)
		{
			return LicenseDefinition.Get(modules, inProvider, inIdentifier, inName, (lName) => new LicenseModuleDefinition(inProvider, inIdentifier, lName, inApplications));
		}

		internal static LicenseModuleDefinition Find(string inProvider, uint inIdentifier)
		{
			return LicenseDefinition.Find(modules, inProvider, inIdentifier);
		}

		#endregion
	}
}
