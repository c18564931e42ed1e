/*
 * Dialog pane that lists the customized menus of the current ribbon menu's owner and lets the user
 * add, rename or delete them. Deletions are not done here: they are queued on the owning
 * ManageMenuCommand and only run when that command is accepted. Adding and renaming open an
 * AddOrRenameMenuDialog, which gets the names already in use; a menu returned by an accepted add
 * is added to the list. Rename and Delete stay disabled until a menu is selected.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.Forms;

namespace ZalsaNia.Kernel.WX.Menus
{
	internal sealed class ManageMenuDialog : DialogPane
	{
		private System.ComponentModel.IContainer components;
		private ZalsaNia.Kernel.WX.Controls.Label label1;
		private ZalsaNia.Kernel.WX.Controls.ListBox listBoxMenus;
		private ZalsaNia.Kernel.WX.Controls.Button buttonAdd;
		private ZalsaNia.Kernel.WX.Controls.Button buttonRename;
		private ZalsaNia.Kernel.WX.Controls.Button buttonDelete;
		/// <summary>
		/// Ids of the listed menus, used to pick the id of a new menu; deleting a menu removes it
		/// from the list box but not from here.
		/// </summary>
		List<int> menuIds = new List<int>();
	
		public ManageMenuDialog(Command inCommand)
			: base(inCommand)
		{
			InitializeComponent();
			List<Menu> customizedMenus = new List<Menu>();
			// The menus shown belong to whichever window or factory owns the menu currently shown
			// in the ribbon.
			Menu menu = Application.Window.InnerRibbonControl.Menu;
			DocumentWindowFactory documentWindowFactory = menu.Owner as DocumentWindowFactory;
			if (documentWindowFactory != null)
			{
				customizedMenus = documentWindowFactory.CustomizedMenus;
			}
			else
			{
				ApplicationWindow applicationWindow = menu.Owner as ApplicationWindow;
				if (applicationWindow != null)
				{
					customizedMenus = applicationWindow.CustomizedMenus;
				}
			}
			
			foreach (Menu customizedMenu in customizedMenus)
			{
				this.listBoxMenus.Items.Add(customizedMenu);
				this.menuIds.Add(customizedMenu.Id);
			}
		
			this.buttonRename.Enabled = false;
			this.buttonDelete.Enabled = false;
			
			this.listBoxMenus.SelectedIndexChanged += new EventHandler(this.ListBoxMenus_SelectedIndexChanged);
			this.buttonAdd.Click += new EventHandler(this.ButtonAdd_Click);
			this.buttonRename.Click += new EventHandler(this.ButtonRename_Click);
			this.buttonDelete.Click += new EventHandler(this.ButtonDelete_Click);
		}

		/// <summary>
		/// Null when nothing is selected or the selected item is not a Menu.
		/// </summary>
		private Menu SelectedMenu
		{
			get
			{
				return this.listBoxMenus.SelectedItem as Menu;
			}
		}

		private void ListBoxMenus_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.SelectedMenu == null)
			{
				this.buttonRename.Enabled = false;
				this.buttonDelete.Enabled = false;
				return;
			}
			this.buttonRename.Enabled = true;
			this.buttonDelete.Enabled = true;
		}

		/// <summary>
		/// Every listed name is passed in, so the new menu can be checked against all of them.
		/// </summary>
		private void ButtonAdd_Click(object sender, EventArgs e)
		{
			List<string> existingMenuNames = new List<string>();
			foreach (Menu menu in this.listBoxMenus.Items)
				existingMenuNames.Add(menu.Name);

			AddOrRenameMenuDialog addOrRenameMenuDialog = new AddOrRenameMenuDialog(this.Command, null, Menu.GetNextAvailableId(this.menuIds), existingMenuNames);
			addOrRenameMenuDialog.Show();
			// The handler is attached after Show, so it only catches an accept that happens after
			// Show returns.
			addOrRenameMenuDialog.Accepted += new EventHandler(this.AddOrRenameDialog_Accepted);
		}

		/// <summary>
		/// Only the list and the id list change here; the new menu is not queued on the command by
		/// this handler.
		/// </summary>
		private void AddOrRenameDialog_Accepted(object sender, EventArgs e)
		{
			AddOrRenameMenuDialog addOrRenameMenuDialog = sender as AddOrRenameMenuDialog;
			if (addOrRenameMenuDialog == null)
			{
				return;
			}
			Menu newMenuToAdd = addOrRenameMenuDialog.Menu;
			if (newMenuToAdd == null)
			{
				return;
			}
			this.listBoxMenus.Items.Add(newMenuToAdd);
			this.menuIds.Add(newMenuToAdd.Id);
		}

		private void ButtonRename_Click(object sender, EventArgs e)
		{
			Menu sourceMenu = this.SelectedMenu;
			// A menu with id 0 cannot be renamed or deleted from this dialog.
			if (sourceMenu == null || sourceMenu.Id == 0)
			{
				return;
			}
			
			// The selected menu's own name is left out, so keeping the same name is not a clash
			// with itself.
			List<string> existingMenuNames = new List<string>();
			foreach (Menu menu in this.listBoxMenus.Items)
			{
				if (menu != this.SelectedMenu)
					existingMenuNames.Add(menu.Name);
			}

			AddOrRenameMenuDialog addOrRenameMenuDialog = new AddOrRenameMenuDialog(this.Command, sourceMenu, 0, existingMenuNames);
			addOrRenameMenuDialog.Show();
		}

		private void ButtonDelete_Click(object sender, EventArgs e)
		{
			Menu sourceMenu = this.SelectedMenu;
			if (sourceMenu == null || sourceMenu.Id == 0)
			{
				return;
			}
			ManageMenuCommand manageMenuCommand = this.Command as ManageMenuCommand;
			if (manageMenuCommand == null)
			{
				return;
			}
			// Only queues the deletion; the file and owner list change when the command is
			// accepted.
			manageMenuCommand.AddMenuToManage(this.SelectedMenu, MenuAction.Delete);
			this.listBoxMenus.Items.Remove(sourceMenu);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls, docks each to the bottom, and applies their texts and layout from
		/// this type's resources.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageMenuDialog));
			this.label1 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.listBoxMenus = new ZalsaNia.Kernel.WX.Controls.ListBox();
			this.buttonAdd = new ZalsaNia.Kernel.WX.Controls.Button();
			this.buttonRename = new ZalsaNia.Kernel.WX.Controls.Button();
			this.buttonDelete = new ZalsaNia.Kernel.WX.Controls.Button();
			this.SuspendLayout();
			this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			
			this.listBoxMenus.Dock = System.Windows.Forms.DockStyle.Bottom;
			resources.ApplyResources(this.listBoxMenus, "listBoxMenus");
			this.listBoxMenus.ManagesCurrentError = false;
			this.listBoxMenus.Name = "listBoxMenus";
			this.listBoxMenus.TabIndex = 1;
			
			this.buttonAdd.Dock = System.Windows.Forms.DockStyle.Bottom;
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.TabIndex = 2;
			
			this.buttonRename.Dock = System.Windows.Forms.DockStyle.Bottom;
			resources.ApplyResources(this.buttonRename, "buttonRename");
			this.buttonRename.Name = "buttonRename";
			this.buttonRename.TabIndex = 3;
			
			this.buttonDelete.Dock = System.Windows.Forms.DockStyle.Bottom;
			resources.ApplyResources(this.buttonDelete, "buttonDelete");
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.TabIndex = 4;
			
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listBoxMenus);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonRename);
			this.Controls.Add(this.buttonDelete);
			this.Name = "ManageMenuDialog";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
	}

}
