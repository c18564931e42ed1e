using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.SX.Reflection;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.WX.Properties
{
	/// <summary>
	/// The managers of property editing controls found in the searched assemblies.
	/// </summary>
	public static class PropertyEditingControlManagerStore
	{
		private static readonly List<IPropertyEditingControlManager> managers = new List<IPropertyEditingControlManager>();

		/// <summary>
		/// Adds a manager made by the assembly search.
		/// </summary>
		public static void AddControlManager(object inManager)
		{
			managers.Add((IPropertyEditingControlManager)inManager);
		}

		/// <summary>
		/// Gets the first manager of inPropertyType, or null.
		/// </summary>
		public static IPropertyEditingControlManager SearchControlManager(PropertyType inPropertyType)
		{
			foreach (IPropertyEditingControlManager lManager in managers)
				if (lManager.ManagesPropertyType(inPropertyType))
					return lManager;

			return null;
		}

		/// <summary>
		/// Gets the first manager of inPropertyType.
		/// </summary>
		/// <exception cref="ArgumentException">No manager edits the type.</exception>
		public static IPropertyEditingControlManager FindControlManager(PropertyType inPropertyType)
		{
			IPropertyEditingControlManager lManager = SearchControlManager(inPropertyType);
			if (lManager == null)
				throw new ArgumentException("No editing control manages the property type " + inPropertyType);

			return lManager;
		}
	}
}
