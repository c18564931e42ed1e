using System;
using System.Collections.Generic;
using System.Reflection;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.WX.Properties
{
	/// <summary>
	/// The property editing control managers: one of each concrete class of the loaded assemblies that
	/// implements <see cref="IPropertyEditingControlManager"/> and can be made without argument.
	/// </summary>
	public static class PropertyEditingControlManagerStore
	{
		private static List<IPropertyEditingControlManager> managers;

		private static List<IPropertyEditingControlManager> Managers
		{
			get
			{
				if (managers == null)
				{
					List<IPropertyEditingControlManager> lManagers = new List<IPropertyEditingControlManager>();
					foreach (Assembly lAssembly in AppDomain.CurrentDomain.GetAssemblies())
					{
						Type[] lTypes;
						try
						{
							lTypes = lAssembly.GetTypes();
						}
						catch (ReflectionTypeLoadException lException)
						{
							lTypes = lException.Types;
						}
						foreach (Type lType in lTypes)
						{
							if (lType != null && !lType.IsAbstract && typeof(IPropertyEditingControlManager).IsAssignableFrom(lType) && lType.GetConstructor(Type.EmptyTypes) != null)
							{
								lManagers.Add((IPropertyEditingControlManager)Activator.CreateInstance(lType));
							}
						}
					}
					managers = lManagers;
				}
				return managers;
			}
		}

		/// <summary>
		/// The manager of a property type, or null when none manages it.
		/// </summary>
		public static IPropertyEditingControlManager SearchControlManager(PropertyType inPropertyType)
		{
			foreach (IPropertyEditingControlManager lManager in Managers)
			{
				if (lManager.ManagesPropertyType(inPropertyType))
				{
					return lManager;
				}
			}
			return null;
		}

		/// <summary>
		/// The manager of a property type; throws when none manages it.
		/// </summary>
		public static IPropertyEditingControlManager FindControlManager(PropertyType inPropertyType)
		{
			IPropertyEditingControlManager lManager = SearchControlManager(inPropertyType);
			if (lManager == null)
			{
				throw new Exception("No editing control manages the property type " + inPropertyType + ".");
			}
			return lManager;
		}
	}
}
