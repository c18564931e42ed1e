using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// A licence module or group of a provider: its identifier, its name and the applications it is for.
	/// </summary>
	public abstract class LicenseDefinition
	{
		#region Fields

		private readonly string provider;
		private readonly uint identifier;
		private readonly string name;
		private readonly string[] applications;

		#endregion

		#region Constructors

		private protected LicenseDefinition(string inProvider, uint inIdentifier, string inName, IEnumerable<string> inApplications)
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
		/// Whether the definition is for the application named inApplicationName; one naming no application is for all.
		/// </summary>
		public bool SupportsApplication(string inApplicationName)
		{
			return applications.Length == 0 || Array.Exists(applications, (lName) => string.Equals(lName, inApplicationName, StringComparison.OrdinalIgnoreCase));
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// The definition inIdentifier of inProvider in inDefinitions; an unknown one is made by inCreate, named inName or
		/// else by its identifier, and added.
		/// </summary>
		internal static T Get<T>(List<T> inDefinitions, string inProvider, uint inIdentifier, string inName, Func<string, T> inCreate) where T : LicenseDefinition
		{
			lock (inDefinitions)
			{
				T lDefinition = Find(inDefinitions, inProvider, inIdentifier);
				if (lDefinition == null)
				{
					lDefinition = inCreate(string.IsNullOrEmpty(inName) ? inIdentifier.ToString() : inName);
					inDefinitions.Add(lDefinition);
				}
				return lDefinition;
			}
		}

		internal static T Find<T>(List<T> inDefinitions, string inProvider, uint inIdentifier) where T : LicenseDefinition
		{
			lock (inDefinitions)
				return inDefinitions.Find((lDefinition) => lDefinition.Provider == inProvider && lDefinition.Identifier == inIdentifier);
		}

		#endregion
	}
}
