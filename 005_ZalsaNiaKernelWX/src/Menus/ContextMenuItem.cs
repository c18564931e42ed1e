using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using Microsoft.Xml.Serialization;
using ZalsaNia.Kernel.SX.Reflection;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.WX.Commands;
using Assembly = ZalsaNia.Kernel.SX.Reflection.Assembly;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>Deserialize a single context menu item from a Menu.xml file.</summary>
	public sealed class ContextMenuItem : BaseContextMenuItem
	{
		#region Methods

		/// <param name="inClassType">
		/// Must be a class.
		/// Its assembly must contain the requested resource embedded as assembly manifest file.
		/// </param>
		public static ContextMenuItem ReadMenu(Type inClassType, string inMenuExtensionName)
		{
			string resourceName = inClassType.FullName + "." + inMenuExtensionName;
			Stream strm = inClassType.Assembly.GetManifestResourceStream(resourceName);
			return contextSerializer.Deserialize(strm) as ContextMenuItem;
		}

		public static ContextMenuItem ReadDebugMenu(Type inClassType)
		{
#if DEBUG
			string resourceName = inClassType.FullName + ".DebugMenu";
			Stream strm = inClassType.Assembly.GetManifestResourceStream(resourceName);
			return contextSerializer.Deserialize(strm) as ContextMenuItem;
#else
			return null;
#endif
		}

		public static ContextMenuItem ReadExtensionMenu(Type inClassType)
		{
			string menuFilePath = ZalsaNia.Kernel.SX.IO.Path.ApplicationDataDirectoryWithVersion + ZalsaNia.Kernel.SX.IO.Path.MakeRelativeFilePath(inClassType, "Extension.xml");
			if (File.Exists(menuFilePath))
			{
#pragma warning disable CA2000 // Dispose objects before losing scope
				StreamReader reader = File.OpenText(menuFilePath);
#pragma warning restore CA2000 // Dispose objects before losing scope
				return contextSerializer.Deserialize(reader.BaseStream) as ContextMenuItem;
			}
			else
			{
				return null;
			}
		}

		/// <summary>Constructs a new empty ContextMenuItem.</summary>
		public ContextMenuItem() : base()
		{
			menuStripItems = new MenuItemList(this);
			toolStripItems = new MenuItemList(this);
		}

		internal override void SealedInternal()
		{
		}

		public override object Clone()
		{
			ContextMenuItem clone = base.Clone() as ContextMenuItem;
			if (clone == null)
			{
				throw new Exception("Invalid clone type.");
			}
			clone.IsShownPropertyFullName = IsShownPropertyFullName;
			clone.RequiredLicenseModuleName = RequiredLicenseModuleName;
			clone.InvokeCommandType = InvokeCommandType;
			clone.InvokeCommandParameter = InvokeCommandParameter;
			clone.MenuStripItems = (MenuItemList)MenuStripItems.Clone();
			clone.ToolStripItems = (MenuItemList)ToolStripItems.Clone();
			return clone;
		}

		internal void InvokeCommand()
		{
			if (invokeCommandType == null) return;

			ConstructorInfo constructorInfo = null;
			MenuCommand menuCommand = null;
			if (invokeCommandParameter != null)
			{
				constructorInfo = invokeCommandType.GetConstructor(new Type[] { typeof(String) });
				menuCommand = constructorInfo.Invoke(new object[] { invokeCommandParameter }) as MenuCommand;
			}
			else
			{
				constructorInfo = invokeCommandType.GetConstructor(System.Type.EmptyTypes);
				menuCommand = constructorInfo.Invoke(null) as MenuCommand;
			}
			if (menuCommand != null) menuCommand.DoInvoke();
		}
		#endregion

		#region Properties

		[XmlIgnore()]
		public override string Text
		{
			get
			{
				if (IsCustom)
				{
					return TextKey;
				}
				return base.Text;
			}
		}

		public MenuItemList MenuStripItems
		{
			get
			{
				return menuStripItems;
			}
			set
			{
				if (menuStripItems != value)
				{
					menuStripItems = value;
					if (menuStripItems != null)
					{
						menuStripItems.Owner = this;
					}
				}
			}
		}

		public MenuItemList ToolStripItems
		{
			get
			{
				return toolStripItems;
			}
			set
			{
				if (toolStripItems != value)
				{
					toolStripItems = value;
					if (toolStripItems != null)
					{
						toolStripItems.Owner = this;
					}
				}
			}
		}

		[XmlAttribute("ShortcutTo")]
		public string ShortcutTo
		{
			get
			{
				return shortcutTo;
			}
			set
			{
				shortcutTo = value;
				if (!String.IsNullOrEmpty(shortcutTo))
				{
					Menu menu = Menu.GetOrReadReferenceMenu(Assembly.GetTypeFromName(shortcutTo));
					if (menu == null)
					{
						throw new Exception("Unable to read the shortcut menu: " + shortcutTo);
					}

					ContextMenuItem shortcutMenuItem = menu.FindContext(ResourceFullName + "." + TextKey);
					MenuStripItems = (MenuItemList)shortcutMenuItem.MenuStripItems.Clone();
					ToolStripItems = (MenuItemList)shortcutMenuItem.ToolStripItems.Clone();
					IsShownPropertyFullName = shortcutMenuItem.IsShownPropertyFullName;
					shortcutTo = null;
				}
			}
		}

		[XmlAttribute(AttributeName = "IsShown")]
		public string IsShownPropertyFullName
		{
			get
			{
				return isShownPropertyFullName;
			}
			set
			{
				isShownPropertyFullName = value;
			}
		}

		[XmlIgnore()]
		public bool IsShown
		{
			get
			{
				if (RequiredLicenseModuleName != null)
				{
					if (!requiredLicenseModule.HasValue)
					{
						requiredLicenseModule = (LicenseModule)Enum.Parse(typeof(LicenseModule), RequiredLicenseModuleName);
					}
					if (requiredLicenseModule.HasValue && requiredLicenseModule.Value != LicenseModule.None && LicenseManager.ProtectionCanBeUsed &&
						LicenseManager.Status != ProtectionStatus.FakeAlwaysValid
						&& !LicenseManager.IsValid(requiredLicenseModule.Value))
					{
						return false;
					}
				}

				if (isShownPropertyFullName != null)
				{
					if (isShownProperty == null)
					{
						int cutIndex = isShownPropertyFullName.LastIndexOf('.');
						string isShownTypeName = isShownPropertyFullName.Substring(0, cutIndex);
						Type isShownType = Assembly.GetTypeFromName(isShownTypeName);
						string isShownGetPropertyName = isShownPropertyFullName.Substring(cutIndex + 1);

						isShownProperty = isShownType.GetProperty(isShownGetPropertyName);

						if (isShownProperty == null)
						{
							throw new Exception("Invalid property name in Menu.xml: " + isShownPropertyFullName);
						}
					}

					return (bool)isShownProperty.GetValue(null, null);
				}
				else
				{
					return TextKey != "$Debug";
				}
			}
		}

		[XmlAttribute(AttributeName = "RequiredLicenseModule")]
		public string RequiredLicenseModuleName
		{
			get
			{
				return requiredLicenseModuleName;
			}
			set
			{
				requiredLicenseModuleName = value;
			}
		}

		[XmlAttribute(AttributeName = "InvokeCommand")]
		public string InvokeCommandType
		{
			get
			{
				if (invokeCommandType == null)
				{
					return null;
				}
				else
				{
					return invokeCommandType.ToString();
				}
			}
			set
			{
				if (value != null)
				{
					invokeCommandType = Assembly.GetTypeFromName(value);
				}
				else
				{
					invokeCommandType = null;
				}
			}
		}

		[XmlAttribute(AttributeName = "InvokeCommandParameter")]
		public string InvokeCommandParameter
		{
			get
			{
				return invokeCommandParameter;
			}
			set
			{
				invokeCommandParameter = value;
			}
		}

		[XmlAttribute(AttributeName = "IsCustom")]
		public bool IsCustom
		{
			get
			{
				return isCustom;
			}
			set
			{
				isCustom = value;
			}
		}
		#endregion

		#region Data

		private static Microsoft.Xml.Serialization.GeneratedAssembly.ContextMenuItemSerializer contextSerializer = new Microsoft.Xml.Serialization.GeneratedAssembly.ContextMenuItemSerializer();

		private MenuItemList menuStripItems;
		private MenuItemList toolStripItems;
		private string isShownPropertyFullName;
		private PropertyInfo isShownProperty;
		private string requiredLicenseModuleName;
		private LicenseModule? requiredLicenseModule;
		private Type invokeCommandType;
		private string invokeCommandParameter;
		private string shortcutTo;
		private bool isCustom;
		#endregion
	}
}
