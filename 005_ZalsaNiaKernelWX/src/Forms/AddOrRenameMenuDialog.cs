using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Menus;

using Menu = ZalsaNia.Kernel.WX.Menus.Menu;

namespace ZalsaNia.Kernel.WX.Forms
{
	/// <summary>
	/// Asks the name of a new customized menu, or the new name of one, for the manage-menus dialog.
	/// </summary>
	internal sealed class AddOrRenameMenuDialog : DialogBox
	{
		#region Fields

		private readonly TextBox textBoxName = new TextBox();
		private readonly Menu sourceMenu;
		private readonly int newMenuId;
		private readonly List<string> existingMenuNames;
		private Menu menu;

		#endregion Fields

		#region Constructors

		/// <param name="inCommand">The manage-menus command.</param>
		/// <param name="inSourceMenu">The menu to rename, or null to add one.</param>
		/// <param name="inNewMenuId">The id of the menu added.</param>
		/// <param name="inExistingMenuNames">The names the menu can not take.</param>
		public AddOrRenameMenuDialog(Command inCommand, Menu inSourceMenu, int inNewMenuId, List<string> inExistingMenuNames)
			: base(inCommand)
		{
			sourceMenu = inSourceMenu;
			newMenuId = inNewMenuId;
			existingMenuNames = inExistingMenuNames;

			Text = Menus.Resources.Manager.GetString(inSourceMenu == null ? "Add Menu" : "Rename Menu");
			textBoxName.Dock = DockStyle.Top;
			textBoxName.Text = inSourceMenu == null ? string.Empty : inSourceMenu.Name;
			Controls.Add(textBoxName);
			Height = textBoxName.Height + Padding.Vertical;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the menu added or renamed, once the dialog is accepted.
		/// </summary>
		public Menu Menu
		{
			get { return menu; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// The name must not be empty nor taken by another menu.
		/// </summary>
		public override bool CanAccept(out string outError)
		{
			if (!base.CanAccept(out outError))
				return false;

			string lName = textBoxName.Text.Trim();
			if (lName.Length == 0)
			{
				outError = Menus.Resources.Manager.GetString("The menu needs a name.");
				return false;
			}

			if (existingMenuNames.Contains(lName))
			{
				outError = Menus.Resources.Manager.GetString("A menu already has this name.");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Adds a customized copy of the reference menu of the ribbon's menu, or renames the source menu; the manage-menus
		/// command writes it when accepted.
		/// </summary>
		protected override void OnAccepted(EventArgs e)
		{
			string lName = textBoxName.Text.Trim();
			ManageMenuCommand lCommand = (ManageMenuCommand)Command;

			if (sourceMenu == null)
			{
				Menu lRibbonMenu = Application.Window.InnerRibbonControl.Menu;
				Menu lReference = Menu.GetOrReadReferenceMenu(lRibbonMenu.ClassType, lRibbonMenu.Owner);
				menu = (Menu)lReference.Clone(lRibbonMenu.Owner);
				menu.ReferenceMenu = lReference;
				menu.Id = newMenuId;
				menu.Name = lName;
				menu.IsCustomized = true;
				lCommand.AddMenuToManage(menu, MenuAction.Add);
			}
			else
			{
				menu = sourceMenu;
				lCommand.AddMenuToManage(menu, MenuAction.Update);
				menu.Name = lName;
			}

			base.OnAccepted(e);
		}

		#endregion Methods
	}
}
