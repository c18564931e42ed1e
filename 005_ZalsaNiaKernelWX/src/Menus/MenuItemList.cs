using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Selections;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.ToolStrips;
using Object = System.Object;
using Environment = System.Environment;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// Associated with a sub menu item to be shown in specific place.
	/// </summary>
	/// <remarks>
	/// So that the list of MenuItem inside this list can be shown in specific place
	/// such as in the main menu bar of the application
	/// or in the Right context menu of GraphicView
	/// or in the bottom context menu of GraphicView 
	/// or in the top context menu of GraphicView 
	/// or in the bottom and right context menu of GraphicView
	/// By having the dynamic list of MenuItem,
	/// ZalsaNia developer can deal with this special context with menuutem placement.</remarks>
	[DebuggerDisplay("Count = {Count}")]
    public sealed class MenuItemList : ListWithEvents<MenuItem>, IOwnerProvider, IXmlSerializable
	{
		#region Private Fields

		object owner;
		MenuItemListPropertyName propertyName;
		string shortcutTo;
		private static Microsoft.Xml.Serialization.GeneratedAssembly.MenuItemSerializer menuItemSerializer = new Microsoft.Xml.Serialization.GeneratedAssembly.MenuItemSerializer();
		int activeSubContextIdx;

		#endregion Private Fields

		#region Public Constructors

		public MenuItemList()
		{
		}

		internal MenuItemList(Object inOwner)
		{
			this.owner = inOwner;
		}

		#endregion Public Constructors

		#region Public Properties

		/// <summary>
		/// Owner that has the event OwnerChanged
		/// </summary>
		[XmlIgnore()]
		public object Owner
		{
			get
			{
				return this.owner;
			}
			internal set
			{
				if (this.owner == value)
					return;

				this.owner = value;
				this.OnOwnerChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the shortcut to filled by a system menu item representing the full name of another static menu item
		/// </summary>
		/// <remarks>
		/// If PropertyName is also filled, the referenced menu items will be copied into the target menu item list
		/// </remarks>
		[XmlAttribute("ShortcutTo")]
		public string ShortcutTo
		{
			get
			{
				return this.shortcutTo;
			}
			set
			{
				this.shortcutTo = value;
			}
		}

		/// <summary>
		/// Returns the name of the property to be retrieved by the UserProvision classes.
		/// For instance, SystemMenuStripItems refer to the menu item list of Global.systemMenuItemList,
		/// which can be modified by the user.
		/// </summary>
		[XmlIgnore()]
		internal MenuItemListPropertyName PropertyName
		{
			get
			{
				return this.propertyName;
			}
			set
			{
				this.propertyName = value;
				if (!string.IsNullOrEmpty(this.shortcutTo))
				{
					// The shortcut is resolved only once PropertyName is known, because that name
					// picks which list of the referenced menu gets copied.
					Menu menu = Menu.GetOrReadReferenceMenu(ZalsaNia.Kernel.SX.Reflection.Assembly.GetTypeFromName(this.shortcutTo));
					if (menu == null)
						throw new Exception("Unable to read the shortcut menu: " + this.shortcutTo);

					switch (this.propertyName)
					{

						case MenuItemListPropertyName.SystemMenuStripItems:
							this.AddRange(menu.SystemMenuStripItems.Clone() as MenuItemList);
							break;
						case MenuItemListPropertyName.SystemToolStripItems:
							this.AddRange(menu.SystemToolStripItems.Clone() as MenuItemList);
							break;
						case MenuItemListPropertyName.HelpMenuItems:
							this.AddRange(menu.HelpMenuItems.Clone() as MenuItemList);
							break;
						case MenuItemListPropertyName.GraphicViewRightMenuItems:
							this.AddRange(menu.GraphicViewRightMenuItems.Clone() as MenuItemList);
							break;
						case MenuItemListPropertyName.GraphicViewBottomMenuItems:
							this.AddRange(menu.GraphicViewBottomMenuItems.Clone() as MenuItemList);
							break;
						case MenuItemListPropertyName.GraphicViewTopMenuItems:
							this.AddRange(menu.GraphicViewTopMenuItems.Clone() as MenuItemList);
							break;
						case MenuItemListPropertyName.GraphicViewBottomRightMenuItems:
							this.AddRange(menu.GraphicViewBottomRightMenuItems.Clone() as MenuItemList);
							break;
						default:
							// A shortcut without a recognised property name cannot be resolved, so
							// it is rejected rather than left silently empty.
							throw new NotSupportedException("ShortcutTo can only be used if PropertyName has been defined.");
					}
					// Cleared after copying so that setting PropertyName again does not append the
					// referenced items a second time.
					this.shortcutTo = null;
				}
			}
		}

		[XmlIgnore()]
		internal int ActiveSubContextIdx
		{
			get
			{
				return activeSubContextIdx;
			}
			set
			{
				if (activeSubContextIdx == value)
					return;

				activeSubContextIdx = value;
			}
		}

		#endregion Public Properties

		#region Public Events
		public event EventHandler OwnerChanged;
		#endregion Public Events

		#region Internal Methods

		/// <summary>
		/// Keeps the list ordered by ascending priority; among equal priorities items are ordered
		/// by their text, and the new item goes before the first one whose text is greater or
		/// equal. Example: inserting priority 5 "B" into [5 "A", 5 "C", 7 "D"] gives index 1.
		/// </summary>
		internal void InsertSorted(MenuItem inItem, int inItemPriority)
		{
			inItem.Priority = inItemPriority;

			int idx;
			for (idx = 0; idx < this.Count; idx++)
			{
				var lItem = this[idx];
				if (inItemPriority > lItem.Priority)
					continue;
				else if (inItemPriority < lItem.Priority)
					break;
				else
				{
					string itemText = inItem.ToString();
					string lItemText = lItem.ToString();
					// When either text is null the comparison is skipped, so the item moves past
					// all equal-priority entries.
					if (itemText != null && lItemText != null && itemText.CompareTo(lItemText) <= 0)
						break;
				}
			}

			this.Insert(idx, inItem);
		}

		public bool InsertItems(string inCommandFullName, bool inBefore, MenuItemList inMenuItems)
		{
			return InsertItems(inCommandFullName, inBefore, true, inMenuItems);
		}

		/// <summary>
		/// Inserts the given items before or after the command named inCommandFullName, searching
		/// recursively into sub and rolling menus; returns false when the command is not found
		/// anywhere.
		/// </summary>
		public bool InsertItems(string inCommandFullName, bool inBefore, bool inInsertIntoRollingOrSubMenu, MenuItemList inMenuItems)
		{
			// A null name means no anchor: items go at the start when inBefore is true, otherwise
			// at the end, and they are inserted as is, not cloned.
			if (inCommandFullName == null)
			{
				//Insert at the firt item (if inBefore is true) or at the end if it is not
				int i = inBefore ? 0 : this.Count;
				foreach (var menuItem in inMenuItems)
				{
					this.Insert(i++, menuItem);
				}
				return true;
			}

			for (int i = 0; i < this.Count; i++)
			{
				var menuItem = this[i] as CommandMenuItem;
				if (menuItem != null)
				{
					// we find the command name that we are looking for
					if (menuItem.CommandFullName == inCommandFullName)
					{
						int j = inBefore ? i : i + 1;
						foreach (var menuItem2 in inMenuItems)
						{
							// we clean the menuItem of the "old" categories that was created
							menuItem2.CleanNotUpToDateCategories();
							// Clones are inserted so the same items can be added to several lists
							// without sharing owners.
							this.Insert(j++, (MenuItem)menuItem2.Clone());
						}
						return true;
					}
				}
				else
				{
					MenuItemList menuItemsSub = null;
					SubMenuItem subMenuItem = this[i] as SubMenuItem;
					if (subMenuItem != null)
						menuItemsSub = subMenuItem.MenuItems;
					else
					{
						RollingMenuItem rollingMenuItem = this[i] as RollingMenuItem;
						if (rollingMenuItem != null)
							menuItemsSub = rollingMenuItem.MenuItems;
					}
					if (menuItemsSub != null)
					{
						// we are looking for insert items in the submenu
						if (inInsertIntoRollingOrSubMenu)
						{
							// because we have found a sub menu or a rolling menu
							// we search in them
							//
							if (menuItemsSub.InsertItems(inCommandFullName, inBefore, inMenuItems))
								return true;
						}
						else
						{
							// we search if we have found the command in the submenu
							int idx;
							// Here the sub or rolling menu itself is the anchor: the items are
							// placed next to it in this list, not inside it.
							if (menuItemsSub.Search(inCommandFullName, out idx) != null)
							{
								// we insert the menuItems into the current list
								int j = inBefore ? i : i + 1;
								foreach (var menuItem2 in inMenuItems)
								{
									this.Insert(j++, (MenuItem)menuItem2.Clone());
								}
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		internal CommandMenuItem Search(Type inCommandType, out int outIndex)
		{
			return this.Search(inCommandType.ToString(), out outIndex);
		}

		/// <summary>
		/// Returns the first command item with the given full name at this level only, with
		/// outIndex -1 and null when absent.
		/// </summary>
		internal CommandMenuItem Search(string inCommandTypeString, out int outIndex)
		{
			for (int i = 0; i < this.Count; i++)
			{
				var commandMenuItem = this[i] as CommandMenuItem;
				if (commandMenuItem != null)
				{
					// we find the command name that we are looking for
					if (commandMenuItem.CommandFullName == inCommandTypeString)
					{
						outIndex = i;
						return commandMenuItem;
					}
				}
			}
			outIndex = -1;
			return null;
		}

		/// <summary>
		/// Unlike Search, this walks nested sub and rolling menus too.
		/// </summary>
		internal bool Contains(Type inCommandType)
		{
			foreach (var menuItem in this)
			{
				var commandMenuItem = menuItem as CommandMenuItem;
				if (commandMenuItem != null)
				{
					if (commandMenuItem.CommandFullName == inCommandType.FullName)
						return true;
				}
				else
				{
					var subMenuItem = menuItem as SubMenuItem;
					if (subMenuItem != null)
					{
						if (subMenuItem.MenuItems.Contains(inCommandType))
							return true;
					}
					else
					{
						var rollingMenuItem = menuItem as RollingMenuItem;
						if (rollingMenuItem != null)
						{
							if (rollingMenuItem.MenuItems.Contains(inCommandType))
								return true;
						}
					}
				}
			}
			return false;
		}

		#endregion Internal Methods

		#region Protected Methods

		protected override void OnInserting(int inIx, MenuItem inObject)
		{
			base.OnInserting(inIx, inObject);
			// Every item added to the list gets this list as its owner.
			inObject.Owner = this;
		}

		#endregion Protected Methods

		private void OnOwnerChanged(EventArgs e)
		{
			var handler = this.OwnerChanged;
			if (handler != null)
				handler(this, e);
		}

		#region Public Methods

		/// <summary>
		/// Deep copy of the items; the copy has no owner, shortcut or property name.
		/// </summary>
		public override object Clone()
		{
			MenuItemList menuItemList = new MenuItemList();
			foreach (MenuItem menuItem in this)
			{
				menuItemList.Add((MenuItem)menuItem.Clone());
			}
			return menuItemList;
		}

		#endregion Public Methods

		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// ShortcutTo is read only when it is the sole attribute on the element.
			if (reader.AttributeCount == 1)
				this.ShortcutTo = reader.GetAttribute("ShortcutTo");

			// An empty element has no children and no end tag, so only the start element is
			// consumed.
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement();
				return;
			}
			reader.ReadStartElement();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				if (reader.NodeType == XmlNodeType.Comment)
				{
					reader.Skip();
				}
				else
				{
					try
					{
						var menuItem = menuItemSerializer.Deserialize(reader) as MenuItem;
						if (menuItem == null)
							continue;

						var commandMenuItem = menuItem as CommandMenuItem;
						// Command items whose command cannot be found in the store are dropped
						// instead of added.
						if (commandMenuItem != null && commandMenuItem.StoreCommand == null)
							continue;

						this.Add(menuItem);
					}
					catch (Exception ex)
					{
						// A failing item is reported and skipped so the rest of the list still
						// loads.
						Reporting.ReportError(ex.Message + Environment.NewLine + ex.InnerException.Message + Environment.NewLine + Environment.NewLine
							+ (ZalsaNia.Kernel.WX.Menus.Menu.CurrentOwnerForMenu != null ?
								ZalsaNia.Kernel.SX.String.TranslateAndFormat(ZalsaNia.Kernel.WX.Menus.Resources.Manager, "Please load the addin related to the full path or the command, or remove the command from the customized menu for the document type: {0}", ZalsaNia.Kernel.WX.Menus.Menu.CurrentOwnerForMenu.ToString())
								: string.Empty));
						reader.Skip();
					}
				}
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			foreach (var menuItem in this)
			{
				menuItemSerializer.Serialize(writer, menuItem);
			}
		}

		#endregion IXmlSerializable Members
	}
}
