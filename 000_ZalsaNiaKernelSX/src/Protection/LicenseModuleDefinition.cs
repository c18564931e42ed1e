using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// A licence module of a provider: its identifier, its name and the applications it is for.
	/// </summary>
	public sealed class LicenseModuleDefinition
	{
		#region Fields

		private readonly string provider;
		private readonly uint identifier;
		private readonly string name;
		private readonly string[] applications;

		#endregion

		#region Constructors

		internal LicenseModuleDefinition(string inProvider, uint inIdentifier, string inName, IEnumerable<string> inApplications)
		{
			provider = inProvider;
			identifier = inIdentifier;
			name = inName;
			applications = inApplications == null ? new string[0] : new List<string>(inApplications).ToArray();
		}

		#endregion

		#region Properties

		public string Provider => provider;

		public uint Identifier => identifier;

		public string Name => name;

		#endregion

		#region Methods

		/// <summary>
		/// Whether the module is for the application named inApplicationName; a module naming no application is for
		/// all.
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
