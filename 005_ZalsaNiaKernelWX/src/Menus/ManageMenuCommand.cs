/*
 * Command that opens the menu management dialog and applies the changes queued there only when the
 * command is accepted. The dialog calls AddMenuToManage to queue an Add, Update or Delete for each
 * menu. On accept, each queued action is carried out against the menu's owner, the customized menu
 * files are written or deleted, and the ribbon is redrawn. On cancel, only the menu names recorded
 * for Update actions are put back; nothing else is undone because nothing else was applied yet.
 */
using System.IO;
using System.Collections.Generic;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Documents;

namespace ZalsaNia.Kernel.WX.Menus
{
	internal sealed class ManageMenuCommand : MenuCommand
	{
		/// <summary>
		/// Pending action per menu, filled by AddMenuToManage and carried out in OnAccepted.
		/// </summary>
		Dictionary<Menu, MenuAction> menusToManage = new Dictionary<Menu, MenuAction>();
		/// <summary>
		/// Name each updated menu had when it was queued, so OnCanceled can restore it.
		/// </summary>
		Dictionary<Menu, string> oldMenuNames = new Dictionary<Menu, string>();

		public ManageMenuCommand()
			: base()
		{
		}

		protected override bool NeedsCurrentDocument
		{
			get
			{
				return false;
			}
		}

		protected override bool ModifiesCurrentDocument
		{
			get
			{
				return false;
			}
		}

		protected override bool SupportsPdmExplorerMode
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The dialog gets this command so its buttons can queue actions through AddMenuToManage.
		/// </summary>
		protected override void Invoke()
		{
			ManageMenuDialog dialog = new ManageMenuDialog(this);
			dialog.Show();
		}
	
		protected override void OnAccepted()
		{
			base.OnAccepted();
			foreach (KeyValuePair<Menu, MenuAction> kVP in menusToManage)
			{
				Menu menu = kVP.Key;
				MenuAction menuAction = kVP.Value;
				switch (menuAction)
				{
					// A deleted menu that is the owner's current menu is first replaced by a fresh
					// clone of the reference menu for its class type, so the owner never keeps
					// showing a removed menu.
					case MenuAction.Delete:
						DocumentWindowFactory documentWindowFactory = menu.Owner as DocumentWindowFactory;
						if (documentWindowFactory != null)
						{
							if (documentWindowFactory.CurrentMenuId == menu.Id)
							{
								Menu referenceMenu = Menu.GetOrReadReferenceMenu(menu.ClassType, documentWindowFactory);
								Menu newCurrentMenu = (Menu)referenceMenu.Clone (documentWindowFactory);
								newCurrentMenu.ReferenceMenu = referenceMenu;
								documentWindowFactory.Menu = newCurrentMenu;
								
				    			// The new menu is given the same active context as before, if it
				    			// has one with the same key; otherwise its default context index
				    			// is left.
				    			string contextKey = Application.ActiveMenuContextKey;
								ContextMenuItem contextItem = newCurrentMenu.SearchContext(contextKey);
								if (contextItem != null)
									newCurrentMenu.ActiveContextIndex = newCurrentMenu.GetDisplayedContextMenuItemIndex(contextItem);
								
								Application.Window.ActivateMenu(newCurrentMenu);
							}
							documentWindowFactory.CustomizedMenus.Remove(menu);
						}
						else
						{
							ApplicationWindow applicationWindow = menu.Owner as ApplicationWindow;
							if (applicationWindow != null)
							{
								if (applicationWindow.CurrentMenuId == menu.Id)
								{
									Menu referenceMenu = Menu.GetOrReadReferenceMenu(menu.ClassType, applicationWindow);
									Menu newCurrentMenu = (Menu)referenceMenu.Clone (applicationWindow);
									newCurrentMenu.ReferenceMenu = referenceMenu;
									applicationWindow.DefaultMenu = newCurrentMenu;
											
					    			string contextKey = Application.ActiveMenuContextKey;
									ContextMenuItem contextItem = newCurrentMenu.SearchContext(contextKey);
									if (contextItem != null)
										newCurrentMenu.ActiveContextIndex = newCurrentMenu.GetDisplayedContextMenuItemIndex(contextItem);
								
									Application.Window.ActivateMenu(newCurrentMenu);
								}
								applicationWindow.CustomizedMenus.Remove(menu);
							}
						}
						
						string filePath = Menu.GetCustomizedFilePath(menu.ClassType, menu.Id);
						if (File.Exists(filePath))
						{
							File.Delete(filePath);
						}
						break;
					// The new menu joins its owner's customized list before being written, so it
					// is shown next time the dialog opens.
					case MenuAction.Add:
						DocumentWindowFactory documentWindowFactoryAdd = menu.Owner as DocumentWindowFactory;
						if (documentWindowFactoryAdd != null)
						{
							documentWindowFactoryAdd.CustomizedMenus.Add(menu);
						}
						else
						{
							ApplicationWindow applicationWindow = menu.Owner as ApplicationWindow;
							if (applicationWindow != null)
							{
								applicationWindow.CustomizedMenus.Add(menu);
							}
						}
						menu.WriteCustomized();
						break;
					case MenuAction.Update:
						menu.WriteCustomized();
						break;
					default:
						break;
				}
			}
			
			// Redraws the ribbon once, after all queued actions are done.
			Application.Window.InnerRibbonControl.Invalidate();
		}

		protected override void OnCanceled()
		{
			base.OnCanceled();
			foreach (KeyValuePair<Menu, string> kVP in oldMenuNames)
			{
				Menu menu = kVP.Key;
				string menuName = kVP.Value;
				menu.Name = menuName;
			}
		}

		/// <summary>
		/// When a menu is queued twice, the action with the lower enum value is kept, so a later
		/// call can only replace an action whose value is higher.
		/// </summary>
		internal void AddMenuToManage(Menu inMenu, MenuAction inMenuAction)
		{
			if (this.menusToManage.ContainsKey(inMenu))
			{
				MenuAction lastMenuAction = this.menusToManage[inMenu];
				if (lastMenuAction > inMenuAction)
					this.menusToManage[inMenu] = inMenuAction;			
			}
			else
				this.menusToManage.Add(inMenu, inMenuAction);
			// Each call that leaves the menu on Update stores its current name, replacing any name
			// stored before.
			if (this.menusToManage[inMenu] == MenuAction.Update)
			{
				if (this.oldMenuNames.ContainsKey(inMenu))
					this.oldMenuNames[inMenu] = inMenu.Name;
				else
					this.oldMenuNames.Add(inMenu, inMenu.Name);	
			}
		}
	}
}
