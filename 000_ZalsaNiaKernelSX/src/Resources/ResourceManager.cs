using System;
using System.Globalization;
using System.Resources;

namespace ZalsaNia.Kernel.SX.Resources
{
	/// <summary>
	/// The resources of an assembly, named after a type of it (its resources file is "[type full name].resources").
	/// The key of a string is its English text: a string the resources lack is its key.
	/// </summary>
	public class ResourceManager : System.Resources.ResourceManager
	{
		public ResourceManager(Type inType)
			: base(inType)
		{
		}

		public override string GetString(string inName)
		{
			return GetString(inName, null);
		}

		public override string GetString(string inName, CultureInfo inCulture)
		{
			try
			{
				return base.GetString(inName, inCulture) ?? inName;
			}
			catch (MissingManifestResourceException)
			{
				return inName;
			}
		}

		public override object GetObject(string inName)
		{
			return GetObject(inName, null);
		}

		public override object GetObject(string inName, CultureInfo inCulture)
		{
			try
			{
				return base.GetObject(inName, inCulture);
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}
	}
}
