using System.Globalization;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.SX.Resources;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// Base class for secions
	/// </summary>
	public abstract class ContextMenuSectionMaker
	{
		#region Private fields
		private string extensionText;
		private MenuItemList menuItems;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the section maker class
		/// </summary>
		public ContextMenuSectionMaker()
		{
			extensionText = null;
			menuItems = new MenuItemList();
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets the section priority
		/// </summary>
		public abstract int Priority
		{
			get;
		}

		/// <summary>
		/// Gets the section name
		/// </summary>
		public virtual string Name
		{
			get
			{
				// Reads "$Name" from the invariant resource set only, so the result does not
				// change with the UI culture; the store uses it as the section key.
				return ((System.Resources.ResourceManager)this.GetResources()).GetResourceSet(CultureInfo.InvariantCulture, true, true).GetString("$Name");
			}
		}

		/// <summary>
		/// Gets the localized section name
		/// </summary>
		public string LocalizedName
		{
			get
			{
				// Resolved for the current UI culture, falling back through parent cultures.
				return ((System.Resources.ResourceManager)GetResources()).GetString("$Name");
			}
		}

		/// <summary>
		/// Gets or sets the text to ad with "$Name" resource id</summary>
		public string ExtensionText
		{
			get
			{
				return extensionText;
			}
			set
			{
				extensionText = value;
			}
		}

		/// <summary>
		/// Gets the text to displays
		/// </summary>
		public string Text
		{
			get
			{
				if (!IsTextVisible)
				{
					return string.Empty;
				}

				// FullText never returns null itself, but a missing "$Name" resource would make
				// Name or LocalizedName null and Length would then throw.
				string result = FullText;

				// Captions longer than 25 characters are cut to 25 and get "..." appended, so a 40
				// character caption becomes 28 characters.
				if (result.Length > 25)
				{
					result = result.Substring(0, 25) + "...";
				}

				return result;
			}
		}

		/// <summary>
		/// Gets the text to display in one line
		/// </summary>
		internal string FullText
		{
			get
			{
				string result = string.Empty;

				// When an extension text is required but absent, the invariant "$Name" is used
				// instead of the localized one, so the caption stays the same in every culture.
				if (RequiresExtensionText && string.IsNullOrEmpty(ExtensionText))
				{
					result = Name;
				}
				else if (!string.IsNullOrEmpty(ExtensionText))
				{
					result = ExtensionText;
				}
				else
				{
					result = LocalizedName;
				}

				return result;
			}
		}

		/// <summary>
		/// Gets if the text is visible
		/// </summary>
		public virtual bool IsTextVisible
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets if a extension text is required
		/// </summary>
		public virtual bool RequiresExtensionText
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the items
		/// </summary>
		public MenuItemList Items
		{
			get
			{
				return menuItems;
			}
		}
		#endregion
		#region Other properties
		/// <summary>
		/// Gets the required license module
		/// </summary>
		protected virtual LicenseModule RequiredLicenseModule
		{
			get
			{
				return LicenseModule.None;
			}
		}

		/// <summary>
		/// Gets if the external license is valid
		/// </summary>
		protected virtual bool IsExternalLicenseValid
		{
			get
			{
				return true;
			}
		}
		#endregion
		#region Public and internal methods
		/// <summary>
		/// Retrieves ResourceManager instance for the type name
		/// </summary>
		/// <returns>A ResourceManager instance for the type</returns>
		public virtual ResourceManager GetResources()
		{
			// A new manager is created on every call; Name and LocalizedName call this each time
			// they are read.
			return new ResourceManager(GetType());
		}

		/// <summary>
		/// Gets if the license is valid
		/// </summary>
		/// <returns>True if the license is valid, false otherwise</returns>
		internal bool IsLicenseValid()
		{
			// The module check only fails the license when a module is required, protection can be
			// used and the status is not OrdersError; otherwise the external check alone decides.
			if (RequiredLicenseModule != LicenseModule.None && LicenseManager.ProtectionCanBeUsed
				&& LicenseManager.Status != ProtectionStatus.OrdersError
				&& !LicenseManager.IsValid(RequiredLicenseModule))
			{
				return false;
			}

			return IsExternalLicenseValid;
		}
		#endregion
	}
}
