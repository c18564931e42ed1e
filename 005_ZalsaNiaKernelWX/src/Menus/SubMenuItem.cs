/*
 * Models a menu entry that opens a nested list of child items, shown as a sub menu in menu strips
 * or as a drop-down button on tool strips. Its caption is looked up by key in a resource class
 * named by full type name, resolved lazily and then cached, and its icon comes from the same
 * class. Availability combines the base flag with an optional license module whose name is parsed
 * on first use. Building a strip item skips unavailable children and children that yield no item,
 * and cloning deep-copies the child list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// Contains a menu item list to display as a sub menu item.
	/// When clicked, the contained menu items are shown.
	/// </summary>
	public class SubMenuItem : MenuItem, ITextKeyMenuItem
	{
		#region Private Fields

		string textKey;
		string iconName;
		string resourceFullName;
		Type resourceClassType;
		MenuItemList menuItems;
		ContextMenuSectionMakerList sectionsMakers;
		string requiredLicenseModuleName;
		/// <summary>
		/// Parsed from the license module name on the first Available read and cached; stays null
		/// until then.
		/// </summary>
		LicenseModule? requiredLicenseModule;

		#endregion Private Fields

		#region Public Constructors

		public SubMenuItem()
		{
			// The owner is passed to the constructor, so this list starts owned by this item
			// without raising OwnerChanged.
			this.menuItems = new MenuItemList(this);
			this.sectionsMakers = new ContextMenuSectionMakerList();
		}

		internal SubMenuItem(string inText): this()
		{
			this.Text = inText;
		}

		public SubMenuItem(string inTextKey, string inResourceFullName)
			: this()
		{
			// Fields are set directly, skipping the ResourceFullName setter, so the resource class
			// is only resolved, and can only throw, on the first ResourceClassType read.
			this.textKey = inTextKey;
			this.resourceFullName = inResourceFullName;
		}

		public SubMenuItem(string inTextKey, string inResourceFullName, MenuItemList inMenuItems)
			: this()
		{
			this.textKey = inTextKey;
			this.resourceFullName = inResourceFullName;
			this.menuItems = inMenuItems;
		}

		#endregion Internal Constructors

		#region Public Properties

		/// <summary>
		/// Gets or sets key to retrieve text with.
		/// </summary>
		[XmlAttribute(AttributeName = "Text")]
		public string TextKey
		{
			get
			{
				return this.textKey;
			}
			set
			{
				this.textKey = value;
			}
		}

		[XmlIgnore()]
		public override string Text
		{
			get
			{
				// Returns null only when there is neither a key nor an explicit text.
				if ((this.textKey == null) && (base.Text == null))
				{
					return null;
				}

				if (base.Text == null)
				{
					// The looked-up string is cached in base.Text, so a later TextKey change does
					// not change the caption; this lookup throws if the resource class cannot be
					// found.
					base.Text = ResourceDictionary.GetString(this.ResourceClassType, this.textKey);
				}

				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets key of icon.
		/// You must remove the file extension of Icon="" attribute.
		/// Icon attribute in Menu.xml must not contain the .ico or .bmp extension,
		/// .ico replaces .bmp if them both exist
		/// 
		/// </summary>
		[XmlAttribute(AttributeName = "Icon")]
		public string IconName
		{
			get
			{
				return this.iconName;
			}
			set
			{
				this.iconName = value;
				// The value is stored before the check, so a rejected name such as "Open.ico" or
				// "OPEN.BMP" stays in the field when the exception is thrown; "Open" passes.
				if (iconName != null)
				{
					if (this.iconName.EndsWith(".ico", StringComparison.InvariantCultureIgnoreCase) || this.iconName.EndsWith(".bmp", StringComparison.InvariantCultureIgnoreCase))
						throw new Exception("You must remove the file extension of Icon=\"" + this.iconName + "\"\n" +
							"Icon attribute in Menu.xml must not contain the .ico or .bmp extension," +
							"the Icon.ico is searched first then the Icon.bmp\n");
				}
			}
		}

		/// <summary>
		/// Gets or sets the resource class that contains the resoures to be loaded with the key.
		/// </summary>
		[XmlAttribute(AttributeName = "Resource")]
		public string ResourceFullName
		{
			get
			{
				return this.resourceFullName;
			}
			set
			{
				// Setting the same name again returns early, so the type lookup is not repeated.
				if (this.resourceFullName == value)
					return;

				this.resourceFullName = value;
				UpdateResourceClassType();
			}
		}

		/// <summary>
		/// Gets the resource class that contains the resoures to be loaded with the key.
		/// </summary>
		[XmlIgnore()]
		Type ResourceClassType
		{
			get
			{
				// A null cached type triggers resolution, which throws if resourceFullName names
				// no known type.
				if (this.resourceClassType == null)
					UpdateResourceClassType();
				return this.resourceClassType;
			}
		}

		[XmlAttribute(AttributeName = "RequiredLicenseModule")]
		public string RequiredLicenseModuleName
		{
			get
			{
				return this.requiredLicenseModuleName;
			}
			set
			{
				this.requiredLicenseModuleName = value;
			}
		}

		/// <summary>
		/// List of the menu items that are contained in the sub menu item.
		/// </summary>
		public MenuItemList MenuItems
		{
			get
			{
				return this.menuItems;
			}
			set
			{
				if (this.menuItems == value)
					return;

				this.menuItems = value;
				// Setting Owner raises the list's OwnerChanged when the owner actually changes; a
				// null list is stored without owner update.
				if (this.menuItems != null)
					this.menuItems.Owner = this;
			}
		}

		internal ContextMenuSectionMakerList SectionsMakers
		{
			get
			{
				return this.sectionsMakers;
			}
		}

		/// <summary>
		/// Gets or sets whether the menu item is available.
		/// </summary>
		[XmlIgnore()]
		internal override bool Available
		{
			get
			{
				if (!base.Available)
					return false;

				if (this.RequiredLicenseModuleName != null)
				{
					// Enum.Parse throws for a name that is not a LicenseModule member.
					if (!this.requiredLicenseModule.HasValue)
						this.requiredLicenseModule = (LicenseModule)Enum.Parse(typeof(LicenseModule), RequiredLicenseModuleName);

					// Only a real module with usable, uncorrupted protection lets the license
					// check decide; e.g. "None" falls through to base.Available.
					if (this.requiredLicenseModule.HasValue && this.requiredLicenseModule.Value != LicenseModule.None
						&& LicenseManager.ProtectionCanBeUsed && LicenseManager.Status != ProtectionStatus.Corrupt)
					{
						return LicenseManager.IsValid(this.requiredLicenseModule.Value);
					}
				}

				return base.Available;
			}
			set
			{
				base.Available = value;
			}
		}

		#endregion Public Properties

		#region Private Methods

		void UpdateResourceClassType()
		{
			this.resourceClassType = Kernel.SX.Reflection.Assembly.GetTypeFromName(resourceFullName);
			if (this.resourceClassType == null)
				throw new Exception("The following resource class cannot be found: " + resourceFullName);
		}

		#endregion Private Metods

		#region Internal Methods

		internal Bitmap GetBitmap(System.Drawing.Size inDesiredSize)
		{
			// Without an icon no resource lookup happens, so a missing resource class does not
			// throw here.
			if (this.iconName == null)
			{
				return null;
			}

			Bitmap bitmap = ResourceDictionary.GetResourceBitmap(this.ResourceClassType, this.iconName, inDesiredSize);
			return bitmap;
		}

		#endregion Internal Methods

		#region Protected Methods

		protected internal override IToolStripItem CreateItemForMenuStripRaw(System.Drawing.Size inDesiredSize)
		{
			// Null tells callers to leave this entry out, as the child loop below does for its own
			// items.
			if (!this.Available)
				return null;

			ToolStripItem item;

			ToolStrips.ToolStripMenuItem toolStripMenuItem = new ToolStrips.ToolStripMenuItem(this.Text);

			foreach (MenuItem menuItem in this.MenuItems)
			{
				// Each child is filtered again here, and a child whose builder returns null or a
				// non-ToolStripItem is dropped.
				if (!menuItem.Available)
					continue;

				item = menuItem.CreateItemForMenuStripRaw(inDesiredSize) as ToolStripItem;
				if (item != null)
					toolStripMenuItem.DropDownItems.Add(item);
			}

			return toolStripMenuItem;
		}

		protected internal override IToolStripItem CreateItemForToolStripRaw(System.Drawing.Size inDesiredSize)
		{
			if (!this.Available)
				return null;

			ToolStripItem item;

			// The drop-down button is built empty and its caption assigned afterwards, unlike the
			// menu-strip variant.
			ToolStrips.ToolStripDropDownButton toolStripDropDownItem = new ToolStrips.ToolStripDropDownButton();
			toolStripDropDownItem.Text = this.Text;

			foreach (MenuItem menuItem in this.MenuItems)
			{
				if (!menuItem.Available)
					continue;

				// Children use the menu-strip builder, so a nested SubMenuItem becomes a
				// ToolStripMenuItem inside the drop-down.
				item = menuItem.CreateItemForMenuStripRaw(inDesiredSize) as ToolStripItem;
				if (item != null)
					toolStripDropDownItem.DropDownItems.Add(item);
			}

			return toolStripDropDownItem;
		}

		#endregion Protected Methods

		#region Internal Methods

		internal override void CleanNotUpToDateCategories()
		{
			// Only the children are cleaned; this item itself keeps its state.
			foreach (MenuItem item in this.MenuItems)
			{
				item.CleanNotUpToDateCategories();
			}
		}

		#endregion

		#region Public Methods

		public override object Clone()
		{
			// The base copy must be a SubMenuItem, otherwise cloning fails with an exception.
			SubMenuItem subMenuItem = base.Clone() as SubMenuItem;
			if (subMenuItem == null)
				throw new Exception("Invalid clone type.");
			subMenuItem.TextKey = this.TextKey;
			// Going through the setter runs the icon extension check again on the copy.
			subMenuItem.IconName = this.IconName;
			subMenuItem.ResourceFullName = this.ResourceFullName;
			subMenuItem.RequiredLicenseModuleName = this.RequiredLicenseModuleName;
			// MenuItemList.Clone clones each child into a fresh list whose insert hook sets every
			// child's owner to that list, and the setter then makes the copy own the list.
			subMenuItem.MenuItems = (MenuItemList)this.MenuItems.Clone();
			return subMenuItem;
		}

		#endregion Public Methods

	}
}
