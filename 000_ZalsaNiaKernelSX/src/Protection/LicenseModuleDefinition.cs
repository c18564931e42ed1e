using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// A licence module of a provider: its identifier, its name and the applications it is for.
	/// </summary>
	public sealed class LicenseModuleDefinition : LicenseDefinition
	{
		#region Constructors

		internal LicenseModuleDefinition(string inProvider, uint inIdentifier, string inName, IEnumerable<string> inApplications)
			: base(inProvider, inIdentifier, inName, inApplications)
		{
		}

		#endregion
	}
}
