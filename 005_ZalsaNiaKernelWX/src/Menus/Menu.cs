/*
 * Loads, caches, clones, merges and saves the menu definition for a class type. A reference menu
 * is deserialized from the embedded resource named after the type's full name plus ".Menu.xml" and
 * cached per type. A customized copy is read from a "Menu" + id + ".xml" file under the versioned
 * application data directory, with a clone of the reference used when that file is absent or
 * unreadable. AddNewCommandsInCustomizedMenus compares the embedded reference with a previously
 * saved ReferenceMenu.xml and carries contexts and commands added since then into the saved
 * customizations, which it then rewrites. While the deserializer runs, static fields expose the
 * owner and a reading-from-file flag, so each read relies on this shared static state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xml.Serialization.GeneratedAssembly;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Documents;
using Path = ZalsaNia.Kernel.SX.IO.Path;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// Represent a menu.
	/// </summary>
	public sealed class Menu
	{
		#region Private Fields
		/// <summary>
		/// Created on first use by the MenuSerializer property and reused for every later read;
		/// Write uses this field directly, so it relies on a read having happened first.
		/// </summary>
		private static Microsoft.Xml.Serialization.GeneratedAssembly.MenuSerializer menuSerializer;
		/// <summary>
		/// True only while ReadMenuFromFile is deserializing a file, so code running during
		/// deserialization can tell a file read from an embedded-resource read.
		/// </summary>
		private static bool isReadingMenuFromFile;
		/// <summary>
		/// Owner passed to the private ReadMenu, set just before Deserialize and cleared after it,
		/// so items built during deserialization can reach it through CurrentOwnerForMenu.
		/// </summary>
		private static object currentOwnerForMenu;
		/// <summary>
		/// Cache of reference menus, one per class type, filled by GetOrReadReferenceMenu; entries
		/// are shared, so callers clone them before handing a menu to an owner.
		/// </summary>
		private static Dictionary<Type, Menu> referenceMenus = new Dictionary<Type, Menu>();

		private Type classType;
		private object owner;
		private MenuItemList systemMenuStripItems;
		private MenuItemList systemToolStripItems;
		private BaseContextMenuItemList contextMenuItems;
		private MenuItemList helpMenuItems;
		private MenuItemList graphicViewRightMenuItems;
		private MenuItemList graphicViewBottomMenuItems;
		private MenuItemList graphicViewTopMenuItems;
		private MenuItemList graphicViewBottomRightMenuItems;
		private CustomContextMenuDictionary customContextMenu;
		/// <summary>
		/// Set for menus read from or saved as a customized file; WriteCustomized refuses to write
		/// otherwise.
		/// </summary>
		private bool isCustomized = false;
		/// <summary>
		/// The cached reference this menu was derived from, assigned by the static readers after
		/// the menu is built.
		/// </summary>
		private Menu referenceMenu = null;
		/// <summary>
		/// Zero is the constructor default, and WriteCustomized skips saving a menu whose id is
		/// still zero.
		/// </summary>
		private int id = 0;
		private string name = null;
		#endregion

		#region Internal Constants
		/// <summary>
		/// Used as a resource key, so the default name shown is its localized text rather than this
		/// literal.
		/// </summary>
		internal const string DefaultMenuName = "Default Menu";
		#endregion

		#region Internal Static Properties
		/// <summary>
		/// Lets other menu classes check whether the current deserialization comes from a file.
		/// </summary>
		internal static bool IsReadingMenuFromFile
		{
			get
			{
				return isReadingMenuFromFile;
			}
		}
		/// <summary>
		/// Non-null only for the duration of a private ReadMenu call.
		/// </summary>
		internal static object CurrentOwnerForMenu
		{
			get
			{
				return currentOwnerForMenu;
			}
		}
		#endregion

		#region Public Static Methods
		/// <summary>
		/// Public entry point that does not require an owner, so the menu id lookup finds no owner
		/// and id 0 is used.
		/// </summary>
		public static Menu ReadMenu(Type inClassType)
		{
			return ReadMenu(inClassType, null, false);
		}
		#endregion

		#region Internal Static Methods
		/// <summary>
		/// Internal overload that insists on a non-null owner.
		/// </summary>
		internal static Menu ReadMenu(Type inClassType, object inOwner)
		{
			return ReadMenu(inClassType, inOwner, true);
		}
		/// <summary>
		/// Gets the cached reference menu, then looks for the owner's current customized menu by
		/// id, and returns that or a clone of the reference, in both cases linked back to the
		/// reference.
		/// </summary>
		internal static Menu ReadMenu(Type inClassType, object inOwner, bool inCheckOwner)
		{
			Trace.WriteTimeAndLine("Menu.ReadMenu: " + inClassType.FullName);

			if (inCheckOwner && inOwner == null)
				throw new ArgumentNullException("inOwner cannot be null for menu: " + inClassType);

			Menu referenceMenu = GetOrReadReferenceMenu(inClassType, inOwner);

			// Recuperation du menu custom
			int menuId = 0;

			// The menu id comes from the owner when it is a DocumentWindowFactory or an
			// ApplicationWindow; any other owner, or none, keeps id 0.
			DocumentWindowFactory f = inOwner as DocumentWindowFactory;
			if (f != null)
			{
				menuId = f.CurrentMenuId;
			}
			else
			{
				ApplicationWindow w = inOwner as ApplicationWindow;
				if (w != null)
					menuId = w.CurrentMenuId;
			}

			string customizedFilePath = GetCustomizedFilePath(inClassType, menuId);
			Menu result = null;
			// A customized file that fails to deserialize makes ReadMenuFromFile return null; the
			// user is told and the file is deleted so the failure does not recur on the next load.
			if (File.Exists(customizedFilePath))
			{
				Trace.WriteTimeAndLine("Menu.ReadMenu: Read customized menu " + customizedFilePath);
				result = ReadMenuFromFile(customizedFilePath, inClassType, inOwner, true);
				if (result == null)
				{
					string message = Resources.Manager.GetString("The menu is invalid and will be deleted.");
					string caption = Resources.Manager.GetString("Invalid Menu");
					Reporting.ReportError(message, caption);
					try
					{
						File.Delete(customizedFilePath);
					}
					catch (IOException exc)
					{
						// A failed delete is only traced; the method still falls back to the
						// reference clone below.
						Trace.WriteTimeAndLine("Unable to delete customized menu: " + customizedFilePath + " " + exc.ToString());
					}
				}
			}
			if (result != null)
			{
				result.referenceMenu = referenceMenu;
				return result;
			}

			// Cloning keeps the cached reference untouched by changes made to the returned menu,
			// and gives the copy the new owner.
			Menu clonedReferenceMenu = (Menu)referenceMenu.Clone(inOwner);
			clonedReferenceMenu.referenceMenu = referenceMenu;
			return clonedReferenceMenu;
		}
		internal static Menu GetOrReadReferenceMenu(Type inClassType)
		{
			return GetOrReadReferenceMenu(inClassType, null);
		}
		/// <summary>
		/// Returns the cached reference for the type, reading it from the assembly resource on the
		/// first call; a cached entry only takes inOwner if it has no owner yet, so the first
		/// non-null owner stays.
		/// </summary>
		internal static Menu GetOrReadReferenceMenu(Type inClassType, object inOwner)
		{
			Menu result;
			if (referenceMenus.TryGetValue(inClassType, out result))
			{
				if (result.Owner == null)
					result.Owner = inOwner;
				return result;
			}
			result = ReadReferenceMenu(inClassType, inOwner);
			// Dictionary.Add throws on a duplicate key, so the key is checked again in case the
			// type was registered while the resource was being read.
			if (!referenceMenus.ContainsKey(inClassType))
				referenceMenus.Add(inClassType, result);
			return result;
		}
		/// <summary>
		/// Resource name is the type's full name plus ".Menu.xml" in the type's own assembly; a
		/// missing resource throws ArgumentException, a failed deserialization is traced and
		/// rethrown, and the stream is closed either way.
		/// </summary>
		internal static Menu ReadReferenceMenu(Type inClassType, object inOwner)
		{
			Stream xmlStream = inClassType.Assembly.GetManifestResourceStream(inClassType.FullName + ".Menu.xml");
			if (xmlStream == null)
				throw new ArgumentException("Unable to find menu: " + inClassType.FullName + ".Menu.xml");

			try
			{
				return ReadMenu(xmlStream, inClassType, inOwner, false);
			}
			catch
			{
				Trace.WriteTimeAndLine("Error while reading menu: " + inClassType.FullName + ".Menu.xml");
				throw;
			}
			finally
			{
				xmlStream.Close();
			}
		}
		/// <summary>
		/// Reads a menu file with the reading-from-file flag raised; unlike ReadReferenceMenu, any
		/// exception is swallowed and null is returned, which callers treat as an invalid file.
		/// </summary>
		internal static Menu ReadMenuFromFile(string inFilePath, Type inClassType, object inOwner, bool inCustomized)
		{
			StreamReader xmlStreamReader = File.OpenText(inFilePath);
			Stream xmlStream = xmlStreamReader.BaseStream;
			if (xmlStream == null)
				throw new ArgumentException("Unable to read customized menu: " + inFilePath);

			isReadingMenuFromFile = true;
			try
			{
				return ReadMenu(xmlStream, inClassType, inOwner, inCustomized);
			}
			catch
			{
				return null;
			}
			finally
			{
				isReadingMenuFromFile = false;
				xmlStream.Close();
			}
		}
		/// <summary>
		/// Publishes the owner for the deserializer, then sets class type, owner and customized
		/// flag on the result, since those are not read from the XML.
		/// </summary>
		private static Menu ReadMenu(Stream inStream, Type inClassType, object inOwner, bool inCustomized)
		{
			currentOwnerForMenu = inOwner;
			Menu menu = MenuSerializer.Deserialize(inStream) as Menu;
			menu.ClassType = inClassType;
			menu.Owner = inOwner;
			menu.IsCustomized = inCustomized;
			currentOwnerForMenu = null;
			return menu;
		}
		internal static string GetReferenceFilePath(Type inClassType)
		{
			// Full path of the ReferenceMenu.xml file kept for the type, compared with the
			// embedded reference by AddNewCommandsInCustomizedMenus.
			return Path.ApplicationDataDirectoryWithVersion + GetReferenceRelativeFilePath(inClassType);
		}
		internal static string GetReferenceRelativeFilePath(Type inClassType)
		{
			return Path.MakeRelativeFilePath(inClassType, "ReferenceMenu.xml");
		}
		/// <summary>
		/// Full path of the customized file for one id; id 3 gives a file named Menu3.xml in the
		/// type's relative folder.
		/// </summary>
		internal static string GetCustomizedFilePath(Type inClassType, int inId)
		{
			return Path.ApplicationDataDirectoryWithVersion + GetCustomizedRelativeFilePath(inClassType, inId);
		}
		internal static string GetCustomizedRelativeFilePath(Type inClassType, int inId)
		{
			return Path.MakeRelativeFilePath(inClassType, "Menu" + inId.ToString() + ".xml");
		}

		/// <summary>
		/// Lists every customized file of the type by expanding the Menu*.xml pattern in the type's
		/// folder; returns an empty list when the folder does not exist.
		/// </summary>
		static List<string> GetCustomizedFilePaths(Type inClassType)
		{
			List<string> customizedPaths = new List<string>();
			string customizedPath = Path.ApplicationDataDirectoryWithVersion + Path.MakeRelativeFilePath(inClassType, "Menu*.xml");
			string directoryFullName = System.IO.Path.GetDirectoryName(customizedPath);
			if (Directory.Exists(directoryFullName))
			{
				string searchName = System.IO.Path.GetFileName(customizedPath);
				string[] files = Directory.GetFiles(directoryFullName, searchName);
				// A file named exactly Menu.xml also matches the pattern but is not a numbered
				// customization, so it is dropped; Menu1.xml and Menu12.xml are kept.
				foreach (string file in files)
					if (!file.EndsWith("Menu.xml")) // Exclut le fichier de dernier recours
						customizedPaths.Add(file);
			}
			return customizedPaths;
		}
		/// <summary>
		/// Reads every customized file of the type for the owner; unreadable files are skipped
		/// here, not deleted, and each menu read is linked to the cached reference.
		/// </summary>
		internal static MenuList GetCustomizedMenus(Type inClassType, object inOwner)
		{
			// Recuperation du referencemenu
			Menu referenceMenu = Menu.GetOrReadReferenceMenu(inClassType, inOwner);

			// Recuperation de tous les menus customises
			MenuList customMenus = new MenuList();
			foreach (string filePath in GetCustomizedFilePaths(inClassType))
			{
				if (File.Exists(filePath))
				{
					Menu customMenu = Menu.ReadMenuFromFile(filePath, inClassType, inOwner, true);
					if (customMenu != null)
					{
						customMenu.ReferenceMenu = referenceMenu;
						customMenus.Add(customMenu);
					}
				}
			}
			return customMenus;
		}
		/// <summary>
		/// Returns the smallest positive integer not in inExistingIds; Except yields lazily, so the
		/// search stops at the first gap: {1, 2, 4} gives 3 and an empty list gives 1.
		/// </summary>
		internal static int GetNextAvailableId(List<int> inExistingIds)
		{
			int? nextId = Enumerable.Range(1, int.MaxValue).Except(inExistingIds).FirstOrDefault();
			if (!nextId.HasValue)
				return 0;
			return nextId.Value;
		}
		/// <summary>
		/// Replaces one customized menu with a fresh clone of the reference that keeps its id and
		/// name, so it is saved back to the same file; a menu that is not customized is left as is.
		/// </summary>
		internal static void Reset(Menu inMenu)
		{
			if (!inMenu.IsCustomized)
				return;

			Menu readReferenceMenu = Menu.GetOrReadReferenceMenu(inMenu.ClassType);
			Menu clonedReadReferenceMenu = (Menu)readReferenceMenu.Clone(inMenu.Owner);
			clonedReadReferenceMenu.ReferenceMenu = readReferenceMenu;

			// The owner's list of customized menus is updated in place, removing the old instance
			// and adding the replacement.
			DocumentWindowFactory documentWindowFactory = clonedReadReferenceMenu.Owner as DocumentWindowFactory;
			if (documentWindowFactory != null)
			{
				documentWindowFactory.CustomizedMenus.Remove(inMenu);
				clonedReadReferenceMenu.Id = inMenu.Id;
				clonedReadReferenceMenu.Name = inMenu.Name;
				clonedReadReferenceMenu.IsCustomized = true;
				documentWindowFactory.CustomizedMenus.Add(clonedReadReferenceMenu);

				// When the ribbon is showing the menu being reset, both the owner and the ribbon
				// are switched to the replacement so neither keeps the old instance.
				if (Application.Window.InnerRibbonControl.Menu == inMenu)
				{
					documentWindowFactory.Menu = clonedReadReferenceMenu;
					Application.Window.InnerRibbonControl.Menu = clonedReadReferenceMenu;
				}
			}
			else
			{
				ApplicationWindow applicationWindow = clonedReadReferenceMenu.Owner as ApplicationWindow;
				if (applicationWindow != null)
				{
					applicationWindow.CustomizedMenus.Remove(inMenu);
					clonedReadReferenceMenu.Id = inMenu.Id;
					clonedReadReferenceMenu.Name = inMenu.Name;
					clonedReadReferenceMenu.IsCustomized = true;
					applicationWindow.CustomizedMenus.Add(clonedReadReferenceMenu);

					if (Application.Window.InnerRibbonControl.Menu == inMenu)
					{
						applicationWindow.DefaultMenu = clonedReadReferenceMenu;
						Application.Window.InnerRibbonControl.Menu = clonedReadReferenceMenu;
					}
				}
				else
					throw new Exception("Unable to reset the menu.");
			}

			// Saved last, after all swaps, overwriting the old customized file with the reference
			// content.
			clonedReadReferenceMenu.WriteCustomized();
		}
		/// <summary>
		/// Makes a clone of the reference the owner's default menu, clears the owner's customized
		/// menus and deletes every customized file of the type.
		/// </summary>
		internal static void ResetAll(Type inClassType, object inOwner)
		{
			Menu readReferenceMenu = Menu.GetOrReadReferenceMenu(inClassType);
			Menu clonedReadReferenceMenu = (Menu)readReferenceMenu.Clone(inOwner);
			clonedReadReferenceMenu.ReferenceMenu = readReferenceMenu;

			DocumentWindowFactory documentWindowFactory = inOwner as DocumentWindowFactory;
			if (documentWindowFactory != null)
			{
				// The ribbon is switched only when it displays the owner's current default, so a
				// ribbon showing another owner's menu is left alone.
				if (Application.Window.InnerRibbonControl.Menu == documentWindowFactory.Menu)
					Application.Window.InnerRibbonControl.Menu = clonedReadReferenceMenu;

				documentWindowFactory.Menu = clonedReadReferenceMenu;
				documentWindowFactory.ResetCustomizedMenus();
			}
			else
			{
				ApplicationWindow applicationWindow = inOwner as ApplicationWindow;
				if (applicationWindow != null)
				{
					if (Application.Window.InnerRibbonControl.Menu == applicationWindow.DefaultMenu)
						Application.Window.InnerRibbonControl.Menu = clonedReadReferenceMenu;

					applicationWindow.DefaultMenu = clonedReadReferenceMenu;
					applicationWindow.ResetCustomizedMenus();
				}
			}

			// File deletion comes after the in-memory reset, and an I/O error here propagates to
			// the caller.
			foreach (string filePath in GetCustomizedFilePaths(inClassType))
				File.Delete(filePath);
		}
		/// <summary>
		/// Merges what changed between the saved ReferenceMenu.xml and the embedded reference into
		/// each customized menu, then rewrites them; nothing happens without a readable saved
		/// reference or with an empty list.
		/// </summary>
		internal static void AddNewCommandsInCustomizedMenus(Type inClassType, object inOwner, List<Menu> ioCustomizedMenus)
		{
			string referenceMenuFilePath = GetReferenceFilePath(inClassType);
			if (!File.Exists(referenceMenuFilePath))
				return;
			Menu previousReferenceMenu = Menu.ReadMenuFromFile(referenceMenuFilePath, inClassType, inOwner, false);
			if (previousReferenceMenu == null)
				return;

			if (ioCustomizedMenus.Count == 0)
				return;

			// Les commandes sont integres dans le menu customisees en conservant la relation de proximite.

			Menu readReferenceMenu = Menu.GetOrReadReferenceMenu(inClassType);

			// Add the new commands to custom contexts.
			AddNewContexts(readReferenceMenu.ContextMenuItems, previousReferenceMenu, ioCustomizedMenus, false);

			// The context-groups item is added whole when the saved reference had none; otherwise
			// each group missing from the saved reference is cloned into customized menus that
			// have groups, and groups present in both get their new contexts through
			// AddNewContexts.
			ContextGroupsMenuItem readContextGroupsMenuItem = readReferenceMenu.ContextGroupsMenuItem;
			if (readContextGroupsMenuItem != null)
			{
				ContextGroupsMenuItem previousReferenceContextGroupsMenuItem = previousReferenceMenu.ContextGroupsMenuItem;
				if (previousReferenceContextGroupsMenuItem == null)
				{
					foreach (Menu ioCustomMenu in ioCustomizedMenus)
						ioCustomMenu.ContextMenuItems.Add((ContextGroupsMenuItem)readContextGroupsMenuItem.Clone());
				}
				else
				{
					foreach (ContextGroupMenuItem readContextGroupMenuItem in readContextGroupsMenuItem.ContextMenuItems)
					{
						ContextGroupMenuItem prevRef = previousReferenceMenu.SearchContextGroup(readContextGroupMenuItem.Key);
						if (prevRef == null)
						{
							foreach (Menu ioCustomMenu in ioCustomizedMenus)
							{
								if (ioCustomMenu.ContextGroupsMenuItem != null)
									ioCustomMenu.ContextGroupsMenuItem.ContextMenuItems.Add((ContextGroupMenuItem)readContextGroupMenuItem.Clone());
							}
						}
						else
							AddNewContexts(readContextGroupMenuItem.ContextMenuItems, previousReferenceMenu, ioCustomizedMenus, true);
					}
				}
			}

			// Contexts present in the saved reference but gone from the embedded one are removed
			// from every customized menu that still has them.
			foreach (ContextMenuItem prevReferenceFlatContext in previousReferenceMenu.FlatContextMenuItems)
			{
				ContextMenuItem readReferenceFlatContext = readReferenceMenu.SearchContext(prevReferenceFlatContext.Key);
				if (readReferenceFlatContext == null)
				{
					foreach (Menu customMenu in ioCustomizedMenus)
					{
						ContextMenuItem customContext = customMenu.SearchContext(prevReferenceFlatContext.Key);
						if (customContext != null)
							customMenu.RemoveContext(customContext);
					}
				}
			}

			// Add the new commands to custom menus.
			// After this preparation, search all toolstritems and add the missings one.
			// Dictionnay of list of list.
			Dictionary<ContextMenuItem, List<MenuItemList>> toolStripContexts = new Dictionary<ContextMenuItem, List<MenuItemList>>();
			List<MenuItemList> graphicViewRightMenuItemLists = new List<MenuItemList>();
			List<MenuItemList> graphicViewBottomMenuItemLists = new List<MenuItemList>();


			// System menu strip, system tool strip, help, top and bottom-right lists and each
			// context's menu strip are replaced by reference copies outright; only tool strips and
			// the right and bottom lists keep user changes and are merged below.
			foreach (Menu customMenu in ioCustomizedMenus)
			{
				customMenu.SystemMenuStripItems = (MenuItemList)readReferenceMenu.SystemMenuStripItems.Clone();
				customMenu.SystemToolStripItems = (MenuItemList)readReferenceMenu.SystemToolStripItems.Clone();
				customMenu.HelpMenuItems = (MenuItemList)readReferenceMenu.HelpMenuItems.Clone();
				if (readReferenceMenu.GraphicViewTopMenuItems != null)
					customMenu.GraphicViewTopMenuItems = (MenuItemList)readReferenceMenu.GraphicViewTopMenuItems.Clone();
				if (readReferenceMenu.GraphicViewBottomRightMenuItems != null)
					customMenu.GraphicViewBottomRightMenuItems = (MenuItemList)readReferenceMenu.GraphicViewBottomRightMenuItems.Clone();
				foreach (ContextMenuItem flatContextMenuItem in readReferenceMenu.FlatContextMenuItems)
				{
					ContextMenuItem context = customMenu.SearchContext(flatContextMenuItem.Key);
					if (context != null)
					{
						context.MenuStripItems = (MenuItemList)flatContextMenuItem.MenuStripItems.Clone();
						// Collects, per reference context, the tool strip lists of every
						// customized menu holding that context, so each new command is merged into
						// all of them in one pass.
						if (toolStripContexts.ContainsKey(flatContextMenuItem))
							toolStripContexts[flatContextMenuItem].Add(context.ToolStripItems);
						else
							toolStripContexts[flatContextMenuItem] = new List<MenuItemList>() { context.ToolStripItems };
					}
				}
				// A customized menu that has no right or bottom list simply receives a full copy;
				// only existing lists are queued for merging.
				if (readReferenceMenu.GraphicViewRightMenuItems != null)
				{
					if (customMenu.GraphicViewRightMenuItems != null)
						graphicViewRightMenuItemLists.Add(customMenu.GraphicViewRightMenuItems);
					else
						customMenu.GraphicViewRightMenuItems = (MenuItemList)readReferenceMenu.GraphicViewRightMenuItems.Clone();
				}
				if (readReferenceMenu.GraphicViewBottomMenuItems != null)
				{
					if (customMenu.GraphicViewBottomMenuItems != null)
						graphicViewBottomMenuItemLists.Add(customMenu.GraphicViewBottomMenuItems);
					else
						customMenu.GraphicViewBottomMenuItems = (MenuItemList)readReferenceMenu.GraphicViewBottomMenuItems.Clone();
				}
			}

			// Tool strips are merged only for contexts that already existed in the saved
			// reference; contexts new in this pass were cloned whole above.
			foreach (ContextMenuItem readReferenceContext in toolStripContexts.Keys)
			{
				ContextMenuItem prevRefContext = previousReferenceMenu.SearchContext(readReferenceContext.Key);
				if (prevRefContext != null)
					AddNewCommands(readReferenceContext.ToolStripItems, prevRefContext.ToolStripItems, toolStripContexts[readReferenceContext]);
			}
			AddNewCommands(readReferenceMenu.GraphicViewRightMenuItems, previousReferenceMenu.GraphicViewRightMenuItems, graphicViewRightMenuItemLists);
			AddNewCommands(readReferenceMenu.GraphicViewBottomMenuItems, previousReferenceMenu.GraphicViewBottomMenuItems, graphicViewBottomMenuItemLists);

			// Rewrite customized menus.
			foreach (Menu customMenu in ioCustomizedMenus)
				customMenu.WriteCustomized();
		}
		/// <summary>
		/// For each context in the reference list that the saved reference lacks, inserts a clone
		/// into every customized menu just before the context that follows it in the reference, or
		/// appends it when none follows or the follower is missing.
		/// </summary>
		private static void AddNewContexts(BaseContextMenuItemList inReferenceContextMenuItems, Menu inPreviousReferenceMenu, List<Menu> ioCustomizedMenus, bool inProcessGroup)
		{
			for (int i = 0; i < inReferenceContextMenuItems.Count; i++)
			{
				ContextMenuItem readReferenceContext = inReferenceContextMenuItems[i] as ContextMenuItem;
				if (readReferenceContext != null)
				{
					ContextMenuItem prevRef = inPreviousReferenceMenu.SearchContext(readReferenceContext.Key);
					if (prevRef == null)
					{
						string nextKey = null;
						if (i < inReferenceContextMenuItems.Count - 1)
							nextKey = inReferenceContextMenuItems[i + 1].Key;

						foreach (Menu ioCustomizedMenu in ioCustomizedMenus)
						{
							ContextMenuItem newContext = (ContextMenuItem)readReferenceContext.Clone();
							ContextMenuItem beforeContext = nextKey != null ? ioCustomizedMenu.SearchContext(nextKey) : null;
							// For grouped contexts the clone goes into the customized menu's group
							// with the same key as the reference group that owns this list.
							if (inProcessGroup)
							{
								ContextGroupMenuItem inReferenceContextGroupMenuItem = inReferenceContextMenuItems.Owner as ContextGroupMenuItem;
								if (inReferenceContextGroupMenuItem != null)
								{
									ContextGroupMenuItem ioCustomizedContextGroupMenuItem = ioCustomizedMenu.SearchContextGroup(inReferenceContextGroupMenuItem.Key);
									if (beforeContext != null)
										ioCustomizedContextGroupMenuItem.ContextMenuItems.InsertBefore(beforeContext, newContext);
									else
										ioCustomizedContextGroupMenuItem.ContextMenuItems.Add(newContext);
								}
							}
							else
							{
								if (beforeContext != null)
									ioCustomizedMenu.ContextMenuItems.InsertBefore(beforeContext, newContext);
								else
									ioCustomizedMenu.ContextMenuItems.Add(newContext);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Adds to each customized list the reference commands whose type the saved reference list
		/// lacks, placing each next to the same neighbouring command it has in the reference.
		/// </summary>
		private static void AddNewCommands(MenuItemList inReferenceMenuItemList, MenuItemList inPreviousReferenceMenuItemList, List<MenuItemList> ioCustomizedMenusItemLists)
		{
			if (inReferenceMenuItemList == null || inPreviousReferenceMenuItemList == null || ioCustomizedMenusItemLists.Count == 0)
				return;
			// The last reference item is a closing separator, so it is never checked; a reference
			// list with fewer than two items is skipped entirely.
			for (int i = 0; i < inReferenceMenuItemList.Count - 1; i++) // -1 en raison du separateur de fin.
			{
				CommandMenuItem command = inReferenceMenuItemList[i] as CommandMenuItem;
				if (command != null)
				{
					if (!inPreviousReferenceMenuItemList.Contains(command.Command.GetType()))
					{
						// Recherche de la commande precedente.
						bool isPrevious = ((i == 0) ? true : false);
						// pour l'instant on gere pas les menus dont la première ou la derniere cmd est un sousmenu. si l'on devait les gérer (ce qui est possible en utilisant ASSIGNCONTEXTMENU), il faudrait regarder sous chaque sous menu pour trouver une cmd de référence. 
						string commandFullName = null;
						bool useSeparator = false;
						if (i == 0)
						{
							if (inReferenceMenuItemList.Count > 1)
							{
								MenuItem menuItem = inReferenceMenuItemList[1];
								if (menuItem is SeparatorMenuItem && inReferenceMenuItemList.Count > 2)
								{
									useSeparator = true;
									menuItem = inReferenceMenuItemList[2];
								}
								CommandMenuItem nextCommand = menuItem as CommandMenuItem;
								if (nextCommand != null)
									commandFullName = nextCommand.CommandFullName;
							}
						}
						else
						{
							MenuItem menuItem = inReferenceMenuItemList[i - 1];
							// One separator between the new command and its neighbour is stepped
							// over and reproduced; reference [A, sep, N, end] with N new anchors N
							// on A and inserts [sep, N] after A.
							if (menuItem is SeparatorMenuItem && (i - 2) >= 0)
							{
								useSeparator = true;
								menuItem = inReferenceMenuItemList[i - 2];
							}
							CommandMenuItem previousCommand = menuItem as CommandMenuItem;
							if (previousCommand != null)
								commandFullName = previousCommand.CommandFullName;
						}
						foreach (MenuItemList newItemList in ioCustomizedMenusItemLists)
						{
							CommandMenuItem newCommand = (CommandMenuItem)command.Clone();
							bool wasInserted = false;
							if (commandFullName != null)
							{
								// The separator is placed on the anchor side: [N, sep] before the
								// anchor for the first item, [sep, N] after it otherwise.
								MenuItemList localList = new MenuItemList();
								if (useSeparator)
									localList.Add(new SeparatorMenuItem());
								localList.Insert(isPrevious ? 0 : localList.Count, newCommand);
								wasInserted = newItemList.InsertItems(commandFullName, isPrevious, localList);
							}
							// When there is no anchor or InsertItems reports failure, the command
							// is appended, wrapped in a new rolling item if the reference list
							// itself belongs to a rolling item.
							if (!wasInserted)
							{
								if (inReferenceMenuItemList.Owner is RollingMenuItem)
								{
									RollingMenuItem newRollingMenuItem = new RollingMenuItem();
									newRollingMenuItem.MenuItems.Add(newCommand);
									newItemList.Add(newRollingMenuItem);
								}
								else
									newItemList.Add(newCommand);
							}
						}
					}
				}
				else
				{
					// Commands inside a rolling item are compared against the same saved list, not
					// a matching rolling item there.
					RollingMenuItem rolling = inReferenceMenuItemList[i] as RollingMenuItem;
					if (rolling != null)
						AddNewCommands(rolling.MenuItems, inPreviousReferenceMenuItemList, ioCustomizedMenusItemLists);
				}
			}
		}
		#endregion

		#region Private Properties
		/// <summary>
		/// One generated serializer instance is reused for all reads.
		/// </summary>
		private static XmlSerializer MenuSerializer
		{
			get
			{
				if (menuSerializer == null)
					menuSerializer = new Microsoft.Xml.Serialization.GeneratedAssembly.MenuSerializer();
				return menuSerializer;
			}
		}
		#endregion

		#region Public Events
		public event EventHandler OwnerChanged = null;
		#endregion

		#region Constructors
		/// <summary>
		/// Every list except the top graphic-view list is created empty and owned by this menu; the
		/// top list stays null until assigned.
		/// </summary>
		public Menu()
		{
			id = 0;
			name = Resources.Manager.GetString(DefaultMenuName);

			systemMenuStripItems = new MenuItemList(this);
			systemToolStripItems = new MenuItemList(this);
			contextMenuItems = new BaseContextMenuItemList();
			contextMenuItems.Owner = this;
			helpMenuItems = new MenuItemList(this);
			graphicViewRightMenuItems = new MenuItemList(this);
			graphicViewBottomMenuItems = new MenuItemList(this);
			graphicViewBottomRightMenuItems = new MenuItemList(this);
			customContextMenu = new CustomContextMenuDictionary();
		}
		#endregion

		#region Public Properties
		public int Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Each list setter ignores the instance already held, and tags a new non-null list with
		/// its slot name and this menu as owner; a null value is stored as is.
		/// </summary>
		public MenuItemList SystemMenuStripItems
		{
			get
			{
				return systemMenuStripItems;
			}
			set
			{
				if (systemMenuStripItems == value)
					return;

				systemMenuStripItems = value;
				if (systemMenuStripItems != null)
				{
					systemMenuStripItems.PropertyName = MenuItemListPropertyName.SystemMenuStripItems;
					systemMenuStripItems.Owner = this;
				}
			}
		}
		public MenuItemList SystemToolStripItems
		{
			get
			{
				return systemToolStripItems;
			}
			set
			{
				if (systemToolStripItems == value)
					return;

				systemToolStripItems = value;
				if (systemToolStripItems != null)
				{
					systemToolStripItems.PropertyName = MenuItemListPropertyName.SystemToolStripItems;
					systemToolStripItems.Owner = this;
				}
			}
		}
		/// <summary>
		/// Unlike the other list setters, only the owner is set here; no slot name is assigned.
		/// </summary>
		public BaseContextMenuItemList ContextMenuItems
		{
			get
			{
				return contextMenuItems;
			}
			set
			{
				if (contextMenuItems == value)
					return;

				contextMenuItems = value;
				if (contextMenuItems != null)
					contextMenuItems.Owner = this;
			}
		}
		public MenuItemList HelpMenuItems
		{
			get
			{
				return helpMenuItems;
			}
			set
			{
				if (helpMenuItems == value)
					return;

				helpMenuItems = value;
				if (helpMenuItems != null)
				{
					helpMenuItems.PropertyName = MenuItemListPropertyName.HelpMenuItems;
					helpMenuItems.Owner = this;
				}
			}
		}

		public MenuItemList GraphicViewRightMenuItems
		{
			get
			{
				return graphicViewRightMenuItems;
			}
			set
			{
				if (graphicViewRightMenuItems == value)
					return;

				graphicViewRightMenuItems = value;
				if (graphicViewRightMenuItems != null)
				{
					graphicViewRightMenuItems.PropertyName = MenuItemListPropertyName.GraphicViewRightMenuItems;
					graphicViewRightMenuItems.Owner = this;
				}
			}
		}

		public MenuItemList GraphicViewBottomMenuItems
		{
			get
			{
				return graphicViewBottomMenuItems;
			}
			set
			{
				if (graphicViewBottomMenuItems == value)
					return;

				graphicViewBottomMenuItems = value;
				if (graphicViewBottomMenuItems != null)
				{
					graphicViewBottomMenuItems.PropertyName = MenuItemListPropertyName.GraphicViewBottomMenuItems;
					graphicViewBottomMenuItems.Owner = this;
				}
			}
		}

		public MenuItemList GraphicViewTopMenuItems
		{
			get
			{
				return graphicViewTopMenuItems;
			}
			set
			{
				if (graphicViewTopMenuItems == value)
					return;

				graphicViewTopMenuItems = value;
				if (graphicViewTopMenuItems != null)
				{
					graphicViewTopMenuItems.PropertyName = MenuItemListPropertyName.GraphicViewTopMenuItems;
					graphicViewTopMenuItems.Owner = this;
				}
			}
		}
		public MenuItemList GraphicViewBottomRightMenuItems
		{
			get
			{
				return graphicViewBottomRightMenuItems;
			}
			set
			{
				if (graphicViewBottomRightMenuItems == value)
					return;

				graphicViewBottomRightMenuItems = value;
				if (graphicViewBottomRightMenuItems != null)
				{
					graphicViewBottomRightMenuItems.PropertyName = MenuItemListPropertyName.GraphicViewBottomRightMenuItems;
					graphicViewBottomRightMenuItems.Owner = this;
				}
			}
		}
		public CustomContextMenuDictionary CustomContextMenu
		{
			get
			{
				return customContextMenu;
			}
			set
			{
				customContextMenu = value;
			}
		}

		/// <summary>
		/// Gets or sets the index of the context menu activated.
		/// </summary>
		[XmlIgnore]
		public int ActiveContextIndex
		{
			// Delegates to the context list, which holds the active index.
			get
			{
				return ContextMenuItems.ActiveContextIndex;
			}
			set
			{
				ContextMenuItems.ActiveContextIndex = value;
			}
		}

		/// <summary>
		/// Enumerate the displayed contexts.
		/// </summary>
		[XmlIgnore]
		internal IEnumerable<BaseContextMenuItem> DisplayedContextMenuItems
		{
			get
			{
				return ContextMenuItems.DisplayedContextMenuItems;
			}
		}
		/// <summary>
		/// Gets the count of displayed contexts.
		/// </summary>
		[XmlIgnore]
		internal int DisplayedContextMenuItemCount
		{
			get
			{
				return ContextMenuItems.DisplayedContextMenuItemCount;
			}
		}

		/// <summary>
		/// Enumerates the flat contexts.
		/// </summary>
		[XmlIgnore]
		internal IEnumerable<BaseContextMenuItem> FlatContextMenuItems
		{
			// Flattens one level of grouping: groups under the context-groups item yield their
			// contexts in order, and every other top-level context is yielded itself.
			get
			{
				foreach (BaseContextMenuItem item in ContextMenuItems)
				{
					ContextGroupsMenuItem contextGroupsMenuItem = item as ContextGroupsMenuItem;
					if (contextGroupsMenuItem != null)
					{
						foreach (ContextGroupMenuItem contextGroupMenuItem in contextGroupsMenuItem.ContextMenuItems)
						{
							foreach (BaseContextMenuItem groupItem in contextGroupMenuItem.ContextMenuItems)
							{
								yield return groupItem;
							}
						}
					}
					else
					{
						yield return item;
					}
				}
			}
		}

		/// <summary>
		/// Gets the ContextGroupsMenuItem object if any, else null is return.
		/// </summary>
		[XmlIgnore]
		internal ContextGroupsMenuItem ContextGroupsMenuItem
		{
			get
			{
				return ContextMenuItems.ContextGroupsMenuItem;
			}
		}

		/// <summary>
		/// Gets or sets the type of this menu.
		/// </summary>
		[XmlIgnore]
		internal Type ClassType
		{
			get
			{
				return classType;
			}
			set
			{
				classType = value;
			}
		}

		/// <summary>
		/// Gets or sets the owner of this menu.
		/// </summary>
		[XmlIgnore]
		internal object Owner
		{
			get
			{
				return owner;
			}
			set
			{
				if (owner == value)
					return;

				owner = value;
				OnOwnerChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets if if menu was customize or not.
		/// </summary>
		internal bool IsCustomized
		{
			get
			{
				return isCustomized;
			}
			set
			{
				isCustomized = value;
			}
		}

		/// <summary>
		/// Enumerates all RollingMenuItem contained in display contexts.
		/// </summary>
		internal IEnumerable<RollingMenuItem> RollingMenuItems
		{
			// Only tool strips of displayed ContextMenuItem contexts are searched, including one
			// level inside sub-context items; rolling items nested deeper are not returned.
			get
			{
				foreach (BaseContextMenuItem context in contextMenuItems.DisplayedContextMenuItems)
				{
					ContextMenuItem toolStripContext = context as ContextMenuItem;
					if (toolStripContext == null)
						continue;
					foreach (MenuItem menuItem in toolStripContext.ToolStripItems)
					{
						RollingMenuItem rolling = menuItem as RollingMenuItem;
						if (rolling != null)
						{
							yield return rolling;
						}

						SubContextMenuItem subContext = menuItem as SubContextMenuItem;
						if (subContext != null)
						{
							foreach (MenuItem subMenuItem in subContext.MenuItems)
							{
								rolling = subMenuItem as RollingMenuItem;
								if (rolling != null)
								{
									yield return rolling;
								}
							}
							continue;
						}

					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the reference menu. This menu stored its creation time menu.
		/// </summary>
		internal Menu ReferenceMenu
		{
			get
			{
				return referenceMenu;
			}
			set
			{
				referenceMenu = value;
			}
		}
		/// <summary>
		/// Gets the customized menu relative path.
		/// </summary>
		internal string CustomizedRelativePath
		{
			get
			{
				// Uses the current class type and id, so it changes when either is reassigned.
				return GetCustomizedRelativeFilePath(classType, id);
			}
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Returns the displayed context at the zero-based index; an index past the end returns the
		/// first displayed context, and only an empty display throws: with three contexts, index 5
		/// gives the first one.
		/// </summary>
		internal BaseContextMenuItem GetDisplayedContextMenuItem(int inIndex)
		{
			int index = 0;
			BaseContextMenuItem firstContextMenuItem = null;
			foreach (BaseContextMenuItem context in DisplayedContextMenuItems)
			{
				if (firstContextMenuItem == null)
					firstContextMenuItem = context;
				if (index++ == inIndex)
					return context;
			}
			if (firstContextMenuItem != null)
				return firstContextMenuItem;
			throw new Exception("Out of range");
		}
		/// <summary>
		/// Returns the zero-based position of inCtx among displayed contexts when found, compared
		/// by reference; -1 when nothing is displayed.
		/// </summary>
		internal int GetDisplayedContextMenuItemIndex(BaseContextMenuItem inCtx)
		{
			int result = -1;
			foreach (BaseContextMenuItem context in DisplayedContextMenuItems)
			{
				result++;
				if (context == inCtx)
					return result;
			}
			return result;
		}

		/// <summary>
		/// This function searches in ContextMenuItems the ContextMenuItem that match with inContextKey.
		/// Ex. ZalsaNia.Kernel.WX.Documents.DocumentWindowFactory.$Home
		/// </summary>
		/// <param name="inContextKey">key associated with the ContextMenuItem object</param>
		/// <returns>the ContextMenuItem found in ContextMenuItems. If not found return null.</returns>
		public ContextMenuItem SearchContext(string inContextKey)
		{
			string resourceFullName = string.Empty;
			string textKey = string.Empty;
			int index = inContextKey.IndexOf('$');//example: OldSchool_V2_0.Resources.Contexts$HomeToolStrip
			// With '$', the name is everything before the character preceding '$' and the text key
			// starts at '$': "ZalsaNia.Kernel.WX.Documents.DocumentWindowFactory.$Home" splits
			// into that type name and "$Home".
			if (index != -1) // new
			{
				resourceFullName = inContextKey.Substring(0, index - 1);
				textKey = inContextKey.Substring(index);
			}
			else
			{
				//old: when old code calls SearchContext with parameter ResourceFullName.TextKey
				string[] keys = inContextKey.Split('.');
				if (keys.Length > 1)
				{
					for (int i = 0; i < keys.Length - 2; i++)
						resourceFullName += keys[i] + ".";
					resourceFullName = resourceFullName.Remove(resourceFullName.Length - 1);
					textKey = keys[keys.Length - 1];
				}
			}
			// A key that yields an empty name or text key is rejected before any search.
			if (string.IsNullOrEmpty(resourceFullName) || string.IsNullOrEmpty(textKey))
				throw new ArgumentException("inContextKey is not valid. inContextKey=" + inContextKey);

			// Searches top-level contexts and one level of context groups, returning the first
			// whose name and text key both match.
			foreach (BaseContextMenuItem context in ContextMenuItems)
			{
				ContextGroupsMenuItem groups = context as ContextGroupsMenuItem;
				if (groups != null)
				{
					foreach (ContextGroupMenuItem group in groups.ContextMenuItems)
						foreach (BaseContextMenuItem groupItem in group.ContextMenuItems)
						{
							ContextMenuItem toolStripContext = groupItem as ContextMenuItem;
							if (toolStripContext != null && toolStripContext.ResourceFullName == resourceFullName && toolStripContext.TextKey == textKey)
								return toolStripContext;
						}
				}
				else
				{
					if (context.ResourceFullName == resourceFullName && context.TextKey == textKey)
						return context as ContextMenuItem;
				}
			}
			return null;
		}
		/// <summary>
		/// This method is similar as SearchContext, but it raises an exception if the specified key is not found.
		/// </summary>
		/// <param name="inContextKey"></param>
		/// <returns></returns>
		public ContextMenuItem FindContext(string inContextKey)
		{
			ContextMenuItem result = SearchContext(inContextKey);
			if (result == null)
				throw new ArgumentException("Unable to find context with this context key: " + inContextKey);
			return result;
		}
		/// <summary>
		/// Tries the top-level list first, then each group in turn, stopping at the first list that
		/// removes the item; returns false when no list held it.
		/// </summary>
		internal bool RemoveContext(BaseContextMenuItem inContext)
		{
			bool removed = ContextMenuItems.Remove(inContext);
			if (!removed)
			{
				ContextGroupsMenuItem contextGroups = this.ContextGroupsMenuItem;
				if (contextGroups != null)
				{
					foreach (ContextGroupMenuItem contextGroup in contextGroups.ContextMenuItems)
					{
						removed = contextGroup.ContextMenuItems.Remove(inContext);
						if (removed)
							break;
					}
				}
			}
			return removed;
		}
		/// <summary>
		/// A menu without a context-groups item returns null before the key is validated, so a key
		/// without '$' only throws when groups exist.
		/// </summary>
		internal ContextGroupMenuItem SearchContextGroup(string inContextGroupKey)
		{
			ContextGroupsMenuItem contextGroups = this.ContextGroupsMenuItem;
			if (contextGroups == null)
				return null;

			int index = inContextGroupKey.IndexOf('$');//example: ZalsaNia.Kernel.WX.Documents.DocumentWindowFactory.$Home
			if (index == -1)
				throw new ArgumentException("inContextGroupKey must contain the '$' char. Example: ZalsaNia.Kernel.WX.Documents.DocumentWindowFactory.$Home. inContextGroupKey=" + inContextGroupKey);
			// Same split as the '$' form in SearchContext: the character just before '$' is
			// dropped and the text key keeps the '$'.
			string resourceFullName = inContextGroupKey.Substring(0, index - 1);

			string textKey = inContextGroupKey.Substring(index);

			foreach (ContextGroupMenuItem group in contextGroups.ContextMenuItems)
			{
				if (group == null) continue;

				if (group.ResourceFullName == resourceFullName && group.TextKey == textKey)
					return group;
			}
			return null;
		}

		/// <summary>
		/// This function checks if one CommandMenuItem present in SystemMenuStripItems, SystemToolStripItems, FirstMenuStripItems, MenuStripItems or ToolStripItems is inCommandType.
		/// </summary>
		/// <param name="inCommandType">type of the command</param>
		/// <returns>true if SystemMenuStripItems, SystemToolStripItems, FirstMenuStripItems, MenuStripItems or ToolStripItems contains a CommandMenuItem with this type.</returns>
		internal bool Contains(Type inCommandType)
		{
			if (SystemMenuStripItems.Contains(inCommandType))
				return true;

			if (SystemToolStripItems.Contains(inCommandType))
				return true;

			foreach (BaseContextMenuItem context in DisplayedContextMenuItems)
			{
				ContextMenuItem toolStripContext = context as ContextMenuItem;
				if (toolStripContext != null)
				{
					if (toolStripContext.MenuStripItems.Contains(inCommandType))
						return true;

					if (toolStripContext.ToolStripItems.Contains(inCommandType))
						return true;
				}
			}

			if (HelpMenuItems.Contains(inCommandType))
				return true;

			return false;
		}
		/// <summary>
		/// Stores only values that differ from the command's defaults, replacing any earlier entry;
		/// when both match the defaults the entry is removed and not re-added. A command in stock
		/// by default, set to not in stock at the default level, gets (false, null).
		/// </summary>
		internal void AddCustomContextMenuCommand(MenuCommand inCommand, bool inCustomIsInContextMenuStock, ContextMenuLevel inCustomContextMenuLevel, ContextMenuLevel inDefaultContextMenuLevel)
		{
			string commandFullName = inCommand.GetType().FullName;
			if (customContextMenu.ContainsKey(commandFullName))
				customContextMenu.Remove(commandFullName);

			bool? isInContextMenuStock = null;
			ContextMenuLevel? contextMenuLevel = null;
			if (inCommand.IsInContextMenuStock != inCustomIsInContextMenuStock)
				isInContextMenuStock = inCustomIsInContextMenuStock;
			if (inDefaultContextMenuLevel != inCustomContextMenuLevel)
				contextMenuLevel = inCustomContextMenuLevel;

			if ((isInContextMenuStock != null) || (contextMenuLevel != null))
			{
				CustomContextMenuValue customValue = new CustomContextMenuValue(
					isInContextMenuStock,
					contextMenuLevel);
				customContextMenu.Add(commandFullName, customValue);
			}
		}
		/// <summary>
		/// Saves to the file for the current class type and id; a non-customized menu throws, while
		/// id 0 returns without writing.
		/// </summary>
		internal void WriteCustomized()
		{
			if (!IsCustomized)
				throw new Exception("Menu.IsCustomized must be true for writing customized version.");

			if (id == 0)
				return;

			string customizedFilePath = GetCustomizedFilePath(classType, id);
			Write(customizedFilePath);
		}
		/// <summary>
		/// An existing file is deleted before writing; otherwise its folder is created if needed,
		/// so the first save of a type works.
		/// </summary>
		internal void Write(string inFilePath)
		{
			if (File.Exists(inFilePath))
				File.Delete(inFilePath);
			else
			{
				string customizedDirectory = System.IO.Path.GetDirectoryName(inFilePath);
				if (!Directory.Exists(customizedDirectory))
					Directory.CreateDirectory(customizedDirectory);
			}

			StreamWriter xmlStreamWriter = File.CreateText(inFilePath);
			menuSerializer.Serialize(xmlStreamWriter, this);
			xmlStreamWriter.Close();
		}
		#endregion

		#region Private Methods
		private void OnOwnerChanged(EventArgs e)
		{
			if (OwnerChanged != null)
				OwnerChanged(this, e);
		}
		#endregion

		#region Public Methods
		public override string ToString()
		{
			return Name;
		}
		#endregion

		#region ICloneable implementation
		/// <summary>
		/// Copies every list through its own Clone, plus class type, id and name; IsCustomized and
		/// ReferenceMenu are not copied, so callers set them on the result. Setting the owner
		/// raises OwnerChanged only on the new menu.
		/// </summary>
		public object Clone(object inOwner)
		{
			Menu menu = new Menu();
			menu.SystemMenuStripItems = (MenuItemList)this.SystemMenuStripItems.Clone();
			menu.SystemToolStripItems = (MenuItemList)this.SystemToolStripItems.Clone();
			menu.ContextMenuItems = (BaseContextMenuItemList)this.ContextMenuItems.Clone();
			menu.HelpMenuItems = (MenuItemList)this.HelpMenuItems.Clone();
			if (this.GraphicViewRightMenuItems != null)
				menu.GraphicViewRightMenuItems = (MenuItemList)this.GraphicViewRightMenuItems.Clone();
			if (this.GraphicViewBottomMenuItems != null)
				menu.GraphicViewBottomMenuItems = (MenuItemList)this.GraphicViewBottomMenuItems.Clone();
			if (this.GraphicViewTopMenuItems != null)
				menu.GraphicViewTopMenuItems = (MenuItemList)this.GraphicViewTopMenuItems.Clone();
			if (this.GraphicViewBottomRightMenuItems != null)
				menu.GraphicViewBottomRightMenuItems = (MenuItemList)this.GraphicViewBottomRightMenuItems.Clone();
			if (this.CustomContextMenu != null)
				menu.CustomContextMenu = (CustomContextMenuDictionary)this.CustomContextMenu.Clone();

			menu.ClassType = this.ClassType;
			menu.Owner = inOwner;
			menu.Id = this.Id;
			menu.Name = this.Name;
			return menu;
		}
		#endregion
	}
}
