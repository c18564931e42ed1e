/*
 * Builds the customization dialog, with one tab for arranging menus and toolbars and one for
 * keyboard shortcuts. The constructor gathers every eligible command from MenuCommandStore into
 * category lists, and the combo handlers filter those commands into a drag source list or a
 * shortcut picker. Shortcut edits are only staged in modifiedShortcutKeys. OnAccepted writes them
 * to Config and refreshes the ribbon, while the Reset button deletes the stored keys at once.
 * MenuCustomizer is activated only while the menus tab is selected, and OnClosed deactivates it
 * and writes the customized menu if it changed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Commands
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	using ZalsaNia.Kernel.SX;
	using ZalsaNia.Kernel.SX.Collections.Generic;
	using ZalsaNia.Kernel.TX.Pdm;
	using ZalsaNia.Kernel.WX.Controls;
	using ZalsaNia.Kernel.WX.Dialogs;
	using ZalsaNia.Kernel.WX.Documents;
	using ZalsaNia.Kernel.WX.Menus;
	using ZalsaNia.Kernel.WX.ToolStrips;
	using ZalsaNia.Kernel.WX.Views;
	using ZalsaNia.Kernel.WX.Win32;

	using ZalsaNia.Kernel.WX;
	using ZalsaNia.Kernel.WX.Drawing;
	using Environment = System.Environment;

	/// <summary>
	/// Dialog of the <see cref="CustomizeApplicationCommand"/>.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude = true)]
	sealed class CustomizeApplicationDialog
		: DialogBox
	{
		#region Internal static methods

		/// <summary>
		/// Resets shortcutkeys to default values.
		/// </summary>
		internal static void ResetShortcutKeys()
		{
			// Deletes the stored "ShortcutKey" value of every command that has one, then has each
			// command recompute its real key. This changes Config straight away, so a later cancel
			// of the dialog does not undo it.
			foreach (MenuCommand l_Command in MenuCommandStore.Commands)
			{
				if (Config.ValueExists(l_Command.GetType(), "ShortcutKey"))
				{
					Config.DeleteValue(l_Command.GetType(), "ShortcutKey");
				}
				// Called for every command, including those with no stored value, so each real key
				// matches the now empty configuration.
				l_Command.UpdateRealShortcutKey();
			}
		}

		#endregion Internal static methods

		#region Private fields

		/// <summary>
		/// Commands shown in comboBoxCommand, in the same order as its items. Index i of the combo
		/// always maps to entry i here, and the draw, selection, remove and assign handlers all
		/// depend on that.
		/// </summary>
		System.Collections.Generic.List<MenuCommand> shortcutKeysCommands = new System.Collections.Generic.List<MenuCommand>();
		/// <summary>
		/// Staged shortcut per command, applied only in OnAccepted. A value of Keys.None means the
		/// shortcut is removed. Entries here take precedence over a command's RealShortcutKey
		/// wherever keys are compared or shown.
		/// </summary>
		Dictionary<MenuCommand, Keys> modifiedShortcutKeys = new Dictionary<MenuCommand, Keys>();

		#endregion Private fields

		#region Internal properties

		/// <summary>
		/// Exposes the list view and the four tool strips to other code in the assembly, so it can
		/// work with the dialog's drag sources directly.
		/// </summary>
		internal ListView ListViewToolbarCommands
		{
			get
			{
				return listViewToolbarCommands;
			}
		}

		internal ToolStrip SeparatorToolStrip
		{
			get
			{
				return toolStripSeparator;
			}
		}

		internal ToolStrip RollingMenuItemsToolStrip
		{
			get
			{
				return toolStripRollingItems;
			}
		}

		internal ToolStrip ShellExecuteCommandItemsToolStrip
		{
            get
            {
				return toolStripExeCommandIcon;
            }
        }

		internal ToolStrip SearchCommandItemsToolStrip
		{
			get
			{
				return toolStripSearchCommandIcon;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new instance.
		/// </summary>
		/// <param name="inCommand">Command associated to this dialog</param>
		public CustomizeApplicationDialog(CustomizeApplicationCommand inCommand)
		: base(inCommand)
		{
			InitializeComponent();

			richTextBoxScope.BackColor = Colors.DialogBackColor;
			richTextBoxScope.ForeColor = Colors.DialogTextColor;

			// Id 0 identifies the menu that cannot be customized. In that case the menus tab is
			// emptied and gets only an explanation and a button that opens menu management.
			Menu l_Menu = Application.Window.InnerRibbonControl.Menu;

			// Appends the menu name to the designer text of the label.
			labelCurrentMenu.Text += l_Menu.Name;

			if (l_Menu.Id == 0)
			{
				// Removes every designer control from the tab, then re-adds only the current menu
				// label.
				tabPageMenus.Controls.Clear();
				tabPageMenus.Controls.Add(labelCurrentMenu);

				Label l_Label = new Label();
				l_Label.Location = new Point(3, 22);
				l_Label.Size = new Size(tabPageMenus.Width - 6, 16);
				l_Label.Text = Resources.Manager.GetString("The default menu cannot be customized. You must create a new customizable menu.");

				Button l_Button = new Button();
				l_Button.Location = new Point(3, 41);
				// The button is the default image size plus 3 pixels of padding on each side. For
				// a 24x24 image that gives 30x30.
				l_Button.Size = new Size(ToolStrip.DefaultImageSize.Width + 6, ToolStrip.DefaultImageSize.Height + 6);
				l_Button.Image = ResourceDictionary.GetResourceBitmap(typeof(ManageMenuCommand), ToolStrip.DefaultImageSize);
				l_Button.Click += new EventHandler(ButtonManageMenu_Click);
				l_Button.ToolTipText = Resources.Manager.GetString("Menu...");

				tabPageMenus.Controls.Add(l_Label);
				tabPageMenus.Controls.Add(l_Button);
			}
			else
			{
				// Without this handler, switching tabs would leave MenuCustomizer in the state it
				// had when the dialog opened.
				tabControl.SelectedIndexChanged += new EventHandler(tabControl_SelectedIndexChanged);

				MenuCustomizer.Activate(this);

				UpdateFocusTimer();

				comboBoxToolbarsCategory.MaxDropDownItems = 16;
				comboBoxToolbarsCategory.SelectedIndexChanged += new EventHandler(comboBoxToolbarsCategories_SelectedIndexChanged);

				listViewToolbarCommands.Cursor = System.Windows.Forms.Cursors.Hand;
				// When an item is selected in this single-select list, a key release sends a mouse
				// event to the item's screen position, offset by one pixel.
				listViewToolbarCommands.KeyUp += new KeyEventHandler(delegate (object s, KeyEventArgs e)
				{
					if (listViewToolbarCommands.SelectedItems.Count > 0 && !listViewToolbarCommands.MultiSelect)
					{
						Point l_Location = PointToScreen(listViewToolbarCommands.SelectedItems[0].Position);
						User32.mouse_event(4, l_Location.X + 1, l_Location.Y + 1, 0, 0);
					}
				});

				// Insertion marks are turned off on the four source strips, since they only supply
				// items to drag and do not receive them.
				toolStripSeparator.DrawsInsertionMark = false;
				toolStripRollingItems.DrawsInsertionMark = false;
				toolStripExeCommandIcon.DrawsInsertionMark = false;
				toolStripSearchCommandIcon.DrawsInsertionMark = false;

				SeparatorMenuItem l_SeparatorMenuItem = new SeparatorMenuItem();
				// Adds two separator items, each created separately by the same SeparatorMenuItem.
				toolStripSeparator.Items.Add(l_SeparatorMenuItem.CreateItemForToolStrip(ToolStrip.DefaultImageSize));
				toolStripSeparator.Items.Add(l_SeparatorMenuItem.CreateItemForToolStrip(ToolStrip.DefaultImageSize));

				bool l_HasView = false;

				DocumentWindow l_DocumentWindow = Application.ActiveDocumentWindow;
				if (l_DocumentWindow != null)
				{
					// The break only leaves the inner loop. l_HasView becomes true if any view of
					// the active document window has at least one customizable tool strip.
					foreach (View l_View in l_DocumentWindow.Views)
					{
						foreach (ToolStrip l_ToolStrip in l_View.CustomizableToolStrips)
						{
							l_HasView = true;
							break;
						}
					}
				}
				// The check box is shown only when there is such a strip. Its checked state comes
				// from Config and defaults to true.
				checkBoxShowsViewToolStrips.IsShown = l_HasView;

				checkBoxShowsViewToolStrips.Checked = Config.GetBoolValue(GetType(), "ShowsCustomizableToolStrips", true);
				checkBoxShowsViewToolStrips.CheckedChanged += new EventHandler(checkBoxShowsViewToolStrips_CheckedChanged);
			}

			// The shortcut controls are wired in both branches, so the shortcut tab works even for
			// the non-customizable menu.
			comboBoxShortcutCategory.MaxDropDownItems = 16;
			comboBoxShortcutCategory.SelectedIndexChanged += new EventHandler(comboBoxCategory_SelectedIndexChanged);

			checkBoxOnlyExistingShortcutKeys.CheckedChanged += new EventHandler(checkBoxOnlyExistingShortcutKeys_CheckedChanged);

			comboBoxCommand.MaxDropDownItems = 16;
			comboBoxCommand.DrawMode = DrawMode.OwnerDrawFixed;
			comboBoxCommand.DrawItem += new DrawItemEventHandler(comboBoxCommand_DrawItem);
			comboBoxCommand.SelectedIndexChanged += new EventHandler(comboBoxCommand_SelectedIndexChanged);

			buttonRemove.Click += new EventHandler(buttonRemove_Click);
			buttonRemove.Enabled = false;

			textBoxNewShortcut.KeyDown += new KeyEventHandler(textBoxNewShortcut_KeyDown);

			buttonAssign.Click += new EventHandler(buttonAssign_Click);
			buttonAssign.Enabled = false;

			buttonResetShortcutKeys.Click += new EventHandler(buttonResetShortcutKeys_Click);

			// build menus and commands

			SortedSet<string> l_ToolbarCategories = new SortedSet<string>();
			// Sorted sets remove duplicate categories and keep them in ordinal order for the
			// combos.
			SortedSet<string> l_ShortcutCategories = new SortedSet<string>();

			Menu l_OriginalMenu = MenuCustomizer.OriginalMenu;

			foreach (MenuCommand l_Command in MenuCommandStore.Commands)
			{
				// Context menu commands are changed in place: they are given a global scope
				// (created if missing) and a category prefixed with the localized "Context menu >
				// ". The change lasts beyond this dialog.
				if (l_Command.ContextMenuCategory != null)
				{
					if (l_Command.InvokationScope == null)
					{
						l_Command.InvokationScope = new MenuCommandInvokationScope();
					}
					l_Command.InvokationScope.Type = MenuCommandInvokationScopeType.Global;
					l_Command.Category = Resources.Manager.GetString("Context menu") + " > " + l_Command.ContextMenuCategory;
                }
                if (l_Command.InvokationScope == null)
                {
					continue;
                }
				// Commands with no scope, scope None, or Debug development state are left out. The
				// same filter is applied again in both list builders.
				if (l_Command.InvokationScope.Type == MenuCommandInvokationScopeType.None
					|| l_Command.DevelopmentState == CommandDevelopmentState.Debug)
				{
					continue;
				}
				// Advanced commands are listed only for advanced users.
				if (!UserLevel.IsAdvanced && l_Command.IsAdvanced)
				{
					continue;
				}
				string l_Category = l_Command.Category;
				if (l_Category != null)
				{
					// A category is offered for toolbars only if at least one of its commands has
					// a type in the original menu. Shortcut categories take every category that
					// passes the filters.
					if (!l_ToolbarCategories.Contains(l_Category) && l_OriginalMenu.Contains(l_Command.GetType()))
					{
						l_ToolbarCategories.Add(l_Category);
					}
					l_ShortcutCategories.Add(l_Category);
				}
			}

			foreach (string l_Category in l_ToolbarCategories)
			{
				// Entries are appended after the designer's single resource item, so index 0 stays
				// the "all categories" choice, which the handlers read as a null category.
				comboBoxToolbarsCategory.Items.Add(l_Category);
			}

			foreach (string l_Category in l_ShortcutCategories)
			{
				comboBoxShortcutCategory.Items.Add(l_Category);
			}

			// Setting index 0 raises SelectedIndexChanged, which fills the toolbar list and,
			// through the other combo, the shortcut picker.
			comboBoxToolbarsCategory.SelectedIndex = 0;

			comboBoxShortcutCategory.SelectedIndex = 0;

			if (!CustomizeApplicationCommand.ShowsShortcutScope)
			{
				label2.IsShown = false;
				richTextBoxScope.IsShown = false;
			}

			IPdmClient l_PdmClient = PdmClientStore.CurrentPdmClient;
            // The search command group needs a real PDM client and is hidden when there is none or
            // only the dummy client.
            if (l_PdmClient == null || l_PdmClient is PdmDummyClient)
            {
				groupBoxSearchCommand.IsShown = false;
            }
        }

		#endregion Constructors

		#region Private dedicated methods

		void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateFocusTimer();
		}

		/// <summary>
		/// Initializes focus timer depending on tab.
		/// </summary>
        void UpdateFocusTimer()
        {
			// Menu customization is live only while the menus tab is shown. Leaving that tab
			// deactivates it and clears LosesFocusOutsideBounds.
			if (tabControl.SelectedTab == tabPageMenus)
			{
				MenuCustomizer.Activate(this);
				LosesFocusOutsideBounds = true;
			}
            else
            {
				MenuCustomizer.Deactivate();
				LosesFocusOutsideBounds = false;
			}
		}

		void comboBoxToolbarsCategories_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Rebuilds the list with a fresh 32-bit image list, so image indexes restart at 0 each
			// time.
			listViewToolbarCommands.Items.Clear();
			listViewToolbarCommands.SmallImageList = new ImageList();
			listViewToolbarCommands.SmallImageList.ImageSize = TreeNode.DefaultImageSize;
			listViewToolbarCommands.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;

			if (comboBoxToolbarsCategory.SelectedItem == null)
			{
				return;
			}

			string l_Category = null;
			// Index 0 is the "all categories" entry, so l_Category stays null and no category
			// filter applies.
			if (comboBoxToolbarsCategory.SelectedIndex > 0)
			{
				l_Category = comboBoxToolbarsCategory.SelectedItem.ToString();
            }

			System.Collections.Generic.List<MenuCommand> l_Commands = new System.Collections.Generic.List<MenuCommand>();
			DocumentWindowFactory l_CurrentFactory = Application.ActiveDocumentWindow != null ? Application.ActiveDocumentWindow.Factory : null;

			foreach (MenuCommand l_Command in MenuCommandStore.Commands)
			{
                if (l_Command.InvokationScope == null)
                {
					continue;
                }
				if (l_Command.InvokationScope.Type == MenuCommandInvokationScopeType.None
					|| l_Command.DevelopmentState == CommandDevelopmentState.Debug)
				{
					continue;
				}
				// Document-scoped commands are listed only when the active document window's
				// factory is in the command's scope. With no active document window, all of them
				// are skipped.
				if (l_Command.InvokationScope.Type == MenuCommandInvokationScopeType.Document
					&& (l_CurrentFactory == null || !l_Command.InvokationScope.DocumentFactories.Contains(l_CurrentFactory)))
				{
					continue;
				}
				string l_CommandCategory = l_Command.Category;
				if (string.IsNullOrEmpty(l_CommandCategory))
				{
					continue;
				}
				string l_CommandName = l_Command.Name;
				if (string.IsNullOrEmpty(l_CommandName))
				{
					continue;
				}
				if (l_Category != null && l_CommandCategory != l_Category)
				{
					continue;
				}
				l_Commands.Add(l_Command);
			}

			l_Commands.Sort(new Comparison<MenuCommand>(CompareMenuCommand));

			foreach (MenuCommand l_Command in l_Commands)
			{
				ListViewItem l_Item = new ListViewItem();
				// In the all-categories view the category is appended to the name. For example,
				// "Copy" in "Edit" shows as "Copy (Edit)".
				l_Item.Text = l_Command.Name + (l_Category == null ? " (" + l_Command.Category + ")" : string.Empty);
				Bitmap l_Bitmap = l_Command.GetRealBitmap(TreeNode.DefaultImageSize);
				// Commands with no bitmap get no list item at all. For those that have one, the
				// image index is the last slot just added (after three images, index 2), and Tag
				// keeps the command for later use.
				if (l_Bitmap != null)
				{
					listViewToolbarCommands.SmallImageList.Images.Add(l_Bitmap);
					l_Item.ImageIndex = listViewToolbarCommands.SmallImageList.Images.Count - 1;
					l_Item.Tag = l_Command;
					listViewToolbarCommands.Items.Add(l_Item);
				}
			}

			// Rolling items are rebuilt for each category and shown only for a specific category,
			// never for "all".
			toolStripRollingItems.Items.Clear();

			// Display rolling menu items
			if (l_Category != null)
			{
                foreach (RollingMenuItem l_RollingItem in MenuCustomizer.OriginalMenu.RollingMenuItems)
                {
					ToolStripItem l_ToolStripItem = l_RollingItem.CreateItemForToolStrip(ToolStrip.DefaultImageSize);

					if (l_ToolStripItem == null)
					{
						continue;
					}

                    bool l_MustDisplay = false;

                    // A rolling item is shown as soon as one of its command menu items belongs to
                    // the selected category. Menu items that are not commands are ignored.
                    foreach (MenuItem l_MenuItem in l_RollingItem.MenuItems)
					{
						CommandMenuItem l_CommandMenuItem = l_MenuItem as CommandMenuItem;
						if (l_CommandMenuItem != null && l_CommandMenuItem.Command.Category == l_Category)
						{
							l_MustDisplay = true;
							break;
						}
					}

					if (l_MustDisplay)
					{
						toolStripRollingItems.Items.Add(l_ToolStripItem);
					}
				}
			}
		}

		int CompareMenuCommand(MenuCommand x, MenuCommand y)
		{
			// Orders commands by name with string.CompareTo, which follows the current culture.
			return x.Name.CompareTo(y.Name);
		}

		void checkBoxOnlyExistingShortcutKeys_CheckedChanged(object sender, EventArgs e)
		{
			UpdateShortcutsWithCurrentCategory();
		}

		void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateShortcutsWithCurrentCategory();
		}

		/// <summary>
		/// Updates shortcuts list with selected category
		/// </summary>
		void UpdateShortcutsWithCurrentCategory()
		{
			// Index 0 is the "all categories" entry and is passed on as a null category.
			if (comboBoxShortcutCategory.SelectedIndex == 0)
			{
				UpdateShortcutsWithCategory(null);
			}
			else
			{
				UpdateShortcutsWithCategory((string)comboBoxShortcutCategory.SelectedItem);
			}
		}

		static MenuCommandComparer menuCommandComparer = new MenuCommandComparer();

		/// <summary>
		/// Sorts shortcutKeysCommands by name, in the same way as CompareMenuCommand.
		/// </summary>
		class MenuCommandComparer : IComparer<MenuCommand>
		{
			public int Compare(MenuCommand x, MenuCommand y)
			{
				return x.Name.CompareTo(y.Name);
			}
		}

		/// <summary>
		/// Updates shortcuts list with selected category
		/// </summary>
		/// <param name="inCategory">Selected category</param>
		void UpdateShortcutsWithCategory(string inCategory)
		{
			shortcutKeysCommands.Clear();

			foreach (MenuCommand l_Command in MenuCommandStore.Commands)
			{
				// Same filters as the toolbar list, plus the command must allow a shortcut. Scope
				// is not checked against the active document here.
				if (!l_Command.IsShortcutAllowed)
				{
					continue;
				}
				if (l_Command.InvokationScope == null)
				{
					continue;
				}
				if (l_Command.InvokationScope.Type == MenuCommandInvokationScopeType.None
					|| l_Command.DevelopmentState == CommandDevelopmentState.Debug)
				{
					continue;
				}
				string l_CommandCategory = l_Command.Category;
				if (string.IsNullOrEmpty(l_CommandCategory))
				{
					continue;
				}
				string l_CommandName = l_Command.Name;
				if (string.IsNullOrEmpty(l_CommandName) != false)
				{
					continue;
				}
				if (inCategory != null && l_CommandCategory != inCategory)
				{
					continue;
				}

				Keys l_ShortcutKey;

				// The staged key is used if there is one, otherwise the command's real key. A
				// command whose shortcut was removed in this session therefore counts as having
				// none.
				if (!modifiedShortcutKeys.TryGetValue(l_Command, out l_ShortcutKey))
				{
					l_ShortcutKey = l_Command.RealShortcutKey;
				}

				// With "only existing" checked, commands whose effective key is None are left out.
				if (checkBoxOnlyExistingShortcutKeys.Checked && l_ShortcutKey == Keys.None)
				{
					continue;
				}

				shortcutKeysCommands.Add(l_Command);
			}

			// Sorting must finish before the combo is filled, so that item positions match list
			// positions.
			shortcutKeysCommands.Sort(menuCommandComparer);

			comboBoxCommand.BeginUpdate();
			comboBoxCommand.Items.Clear();

			foreach (MenuCommand l_Command in shortcutKeysCommands)
			{
				string l_Item = l_Command.Name;
				if (inCategory == null)
				{
					// In the all-categories view each item reads "Name (Category)". If the command
					// has a key, " : " and the key's display string follow.
					l_Item += " (" + l_Command.Category + ")";
				}
				Keys l_Keys;
				if (!modifiedShortcutKeys.TryGetValue(l_Command, out l_Keys))
				{
					l_Keys = l_Command.RealShortcutKey;
				}
				if (l_Keys != Keys.None)
				{
					l_Item += " : " + MenuCommand.GetShortcutKeyDisplayString(l_Keys);
				}
				comboBoxCommand.Items.Add(l_Item);
			}

			comboBoxCommand.EndUpdate();

			if (comboBoxCommand.Items.Count != 0)
			{
				// Setting SelectedIndex to its current value raises no SelectedIndexChanged event,
				// so the handler is called directly to refresh the details panel.
				if (comboBoxCommand.SelectedIndex == 0)
				{
					comboBoxCommand_SelectedIndexChanged(this, EventArgs.Empty);
				}
				comboBoxCommand.SelectedIndex = 0;
			}
			else
			{
				// The same reasoning applies to the empty case, where the details are cleared with
				// the index at -1.
				if (comboBoxCommand.SelectedIndex == -1)
				{
					comboBoxCommand_SelectedIndexChanged(this, EventArgs.Empty);
				}
				comboBoxCommand.SelectedIndex = -1;
			}
		}

		/// <summary>
		/// Customized drawing of combobox content.
		/// </summary>
		void comboBoxCommand_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Index -1 occurs while nothing is selected. The check also covers any index past the
			// end of the parallel list.
			if (e.Index < 0 || e.Index >= shortcutKeysCommands.Count)
			{
				return;
			}

			MenuCommand l_Command = shortcutKeysCommands[e.Index];

			if (l_Command == null)
			{
				return;
			}

			// Only highlighted rows in the drop-down get the light blue background. The edit
			// portion of the combo keeps the dialog back color.
			if ((e.State & DrawItemState.Selected) != 0 && (e.State & DrawItemState.ComboBoxEdit) == 0)
			{
				e.Graphics.FillRectangle(ZalsaNia.Kernel.WX.Drawing.Brushes.LightBlue, e.Bounds);
			}
			else
			{
				e.Graphics.FillRectangle(Renderer.DialogBackBrush, e.Bounds);
			}

			Bitmap l_Bitmap = l_Command.GetRealBitmap(TreeNode.DefaultImageSize);

			if (l_Bitmap != null)
			{
				e.Graphics.DrawImageUnscaled(l_Bitmap, e.Bounds.Left, e.Bounds.Top);
			}

			string l_Text = comboBoxCommand.Items[e.Index].ToString();

			// The text starts one default image width to the right, past the icon drawn at the
			// left edge.
			e.Graphics.DrawString(l_Text, Font, Renderer.DialogTextBrush, e.Bounds.Left + TreeNode.DefaultImageSize.Width, e.Bounds.Top);
		}

		/// <summary>
		/// Manages combobox selection of commands.
		/// </summary>
		void comboBoxCommand_SelectedIndexChanged(object sender, EventArgs e)
		{
			MenuCommand l_Command = null;

			if (comboBoxCommand.SelectedIndex != -1)
			{
				l_Command = (MenuCommand)shortcutKeysCommands[comboBoxCommand.SelectedIndex];
			}

			if (l_Command != null)
			{
				Keys l_Keys = Keys.None;

				// A staged key is shown in preference to the command's real key. Remove is enabled
				// only when the displayed text is not empty.
				if (modifiedShortcutKeys.TryGetValue(l_Command, out l_Keys))
				{
					textBoxExistingShortcut.Text = MenuCommand.GetShortcutKeyDisplayString(l_Keys);
				}
				else
				{
					textBoxExistingShortcut.Text = l_Command.GetRealShortcutKeyDisplayString();
				}

				buttonRemove.Enabled = textBoxExistingShortcut.Text != string.Empty;

				// The preview icon is one step larger than the tree image size: 16 gives 24, 24
				// gives 32, and any other width gives 48.
				Size l_IconSize = new Size(48, 48);

				// Use ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize to know 
				// what should be icon size
				if (TreeNode.DefaultImageSize.Width == 16)
				{
					l_IconSize = new Size(24, 24);
				}
				else if (TreeNode.DefaultImageSize.Width == 24)
				{
					l_IconSize = new Size(32, 32);
				}

				Bitmap l_Bitmap = l_Command.GetRealBitmap(l_IconSize);

				// The previous preview bitmap is disposed before it is replaced.
				if (pictureBoxIcon.Image != null)
				{
					pictureBoxIcon.Image.Dispose();
				}

				if (l_Bitmap != null)
				{
					pictureBoxIcon.Image = l_Bitmap;
				}
				else
				{
					pictureBoxIcon.Image = null;
				}

				if (l_Command.InvokationScope != null)
				{
					if (l_Command.InvokationScope.Type == MenuCommandInvokationScopeType.Global)
					{
						richTextBoxScope.Text = Resources.Manager.GetString("Global");
					}
					else if (l_Command.InvokationScope.DocumentFactories.Count == DocumentWindowFactoryStore.FactoriesCount)
					{
						richTextBoxScope.Text = Resources.Manager.GetString("All Documents");
					}
					else
					{
						richTextBoxScope.Text = string.Empty;
						foreach (DocumentWindowFactory l_Factory in l_Command.InvokationScope.DocumentFactories)
						{
							richTextBoxScope.Text +=
							   Resources.Manager.GetString("Document:") + " " + l_Factory.DocumentFactory.FriendlyClassName + Environment.NewLine;
						}
					}
				}
			}
			else
			{
				textBoxExistingShortcut.Text = string.Empty;
				pictureBoxIcon.Image = null;
				richTextBoxScope.Text = string.Empty;
			}

			// Focus moves to the capture box so the next key press is read as the new shortcut.
			textBoxNewShortcut.Focus();
		}

		/// <summary>
		/// Removes shortcut.
		/// </summary>
		void buttonRemove_Click(object sender, EventArgs e)
		{
			MenuCommand l_Command = (MenuCommand)shortcutKeysCommands[comboBoxCommand.SelectedIndex];

			if (l_Command == null)
			{
				return;
			}

			// Dictionary.Add throws on a duplicate key, so any earlier entry is removed first.
			// Staging Keys.None means the stored key becomes 0 on accept.
			modifiedShortcutKeys.Remove(l_Command);
			modifiedShortcutKeys.Add(l_Command, Keys.None);
			textBoxExistingShortcut.Text = string.Empty;

			int l_Index = comboBoxCommand.SelectedIndex;

			// The item text is rebuilt without the shortcut suffix, and the category is added back
			// for the all-categories view. Re-selecting the index refreshes the details.
			comboBoxCommand.Items.RemoveAt(l_Index);
			string l_Item = l_Command.Name;
			if (comboBoxShortcutCategory.SelectedIndex == 0)
			{
				l_Item += " (" + l_Command.Category + ")";
			}

			comboBoxCommand.Items.Insert(l_Index, l_Item);
			comboBoxCommand.SelectedIndex = l_Index;
		}

		/// <summary>
		/// Manages new shortcut input.
		/// </summary>
		void textBoxNewShortcut_KeyDown(object sender, KeyEventArgs e)
		{
			// Suppressing the key press keeps the typed character out of the box. The text only
			// ever shows a formatted shortcut or nothing.
			e.SuppressKeyPress = true;

			if (comboBoxCommand.SelectedIndex < 0)
			{
				return;
			}

			// We don't accept F10 alone
			if (e.KeyCode == Keys.F10 && !e.Alt)
			{
				textBoxNewShortcut.Text = string.Empty;
				buttonAssign.Enabled = false;
				return;
			}

			// We accept only letters, white space or function keys
			if ((e.Modifiers & Keys.Control) == 0 && (e.Modifiers & Keys.Alt) == 0)
			{
				// Without Ctrl or Alt, only A to Z and the Keys range from NumPad0 to F24 are
				// accepted. That range covers the numpad keys and F1 to F24. For example, Shift+A
				// passes, while a plain digit key like D1 is rejected and clears the box.
				if ((e.KeyCode < Keys.A || e.KeyCode > Keys.Z) && (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.F24))
				{
					textBoxNewShortcut.Text = string.Empty;
					buttonAssign.Enabled = false;
					return;
				}
			}
			else if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.Menu)
			{
				textBoxNewShortcut.Text = string.Empty;
				buttonAssign.Enabled = false;
				return;
			}

			// These keys are ignored and any shortcut already shown is left as it was.
			if (e.KeyCode == Keys.CapsLock || e.KeyCode == Keys.Insert || e.KeyCode == Keys.Escape ||
				 e.KeyCode == Keys.LWin || e.KeyCode == Keys.RWin || e.KeyCode == Keys.Delete)
			{
				return;
			}

			if (comboBoxCommand.Items.Count == 0)
			{
				return;
			}

			// Modifiers and key code are combined into one Keys value. For example, Ctrl+Shift+K
			// becomes Keys.Control | Keys.Shift | Keys.K.
			newShortcutKey = e.Modifiers | e.KeyCode;
			commandWithSameShortcut = null;
			textBoxCommandWithSameShortcut.Text = string.Empty;

			if (newShortcutKey != Keys.None)
			{
				textBoxNewShortcut.Text = MenuCommand.GetShortcutKeyDisplayString(newShortcutKey);
				buttonAssign.Enabled = true;

				if (comboBoxCommand.SelectedIndex < 0 || comboBoxCommand.SelectedIndex >= shortcutKeysCommands.Count)
				{
					throw new ArgumentOutOfRangeException(
						string.Format("comboBoxCommand.SelectedIndex = {0} and shortcutKeysCommands.Count = {1}", comboBoxCommand.SelectedIndex, shortcutKeysCommands.Count));
				}

				var l_SelectedCommand = (MenuCommand)shortcutKeysCommands[comboBoxCommand.SelectedIndex];

				// Finds the first command that already uses the key. The staged value is checked
				// first, and a staged value that differs skips the real key, so a key removed or
				// moved in this session no longer counts as a conflict.
				foreach (MenuCommand l_Command in MenuCommandStore.Commands)
				{
					Keys l_Keys = Keys.None;

					bool l_IntersectsWithSelectedCommandScope = l_Command.IntersectsWithInvokationScope(l_SelectedCommand);

					if (modifiedShortcutKeys.TryGetValue(l_Command, out l_Keys))
					{
						if (l_Keys != newShortcutKey)
						{
							continue;
						}

						// If commands invokation scopes intersects and if they have same shortcut command to assign
						if (l_IntersectsWithSelectedCommandScope == true)
						{
							commandWithSameShortcut = l_Command;
						}

						textBoxCommandWithSameShortcut.Text = l_Command.Category + ": " + l_Command.Name;
						break;
					}

					if (l_Command.RealShortcutKey == newShortcutKey)
					{
						// If commands intersects with new invoked command and if they have same shortcut command keys to assign
						if (l_IntersectsWithSelectedCommandScope == true)
						{
							commandWithSameShortcut = l_Command;
						}

						textBoxCommandWithSameShortcut.Text = l_Command.Category + ": " + l_Command.Name;
						break;
					}
				}
			}
			else
			{
				textBoxNewShortcut.Text = string.Empty;
				buttonAssign.Enabled = false;
			}
		}

		/// <summary>
		/// Affects keyboard shortcuts to commands.
		/// </summary>
		void buttonAssign_Click(object sender, EventArgs e)
		{
			// The conflict state comes from the last KeyDown: newShortcutKey, and
			// commandWithSameShortcut when the scopes intersect.
			MenuCommand l_Command = (MenuCommand)shortcutKeysCommands[comboBoxCommand.SelectedIndex];

			if (l_Command == null)
			{
				return;
			}

			MenuCommand l_CommandWithSameShortcut = null;

			// A staged entry already holding the same key is dropped, so that command falls back
			// to its real key instead of keeping a duplicate staged key.
			foreach (KeyValuePair<MenuCommand, Keys> l_Pair in modifiedShortcutKeys)
			{
				if (l_Pair.Value == newShortcutKey)
				{
					l_CommandWithSameShortcut = l_Pair.Key;
					break;
				}
			}

			if (l_CommandWithSameShortcut != null)
			{
				modifiedShortcutKeys.Remove(l_CommandWithSameShortcut);
			}

			modifiedShortcutKeys.Remove(l_Command);
			modifiedShortcutKeys.Add(l_Command, newShortcutKey);
			textBoxExistingShortcut.Text = MenuCommand.GetShortcutKeyDisplayString(newShortcutKey);

			buttonRemove.Enabled = true;

			textBoxNewShortcut.Text = string.Empty;
			newShortcutKey = Keys.None;
			buttonAssign.Enabled = false;

			// A conflicting command with an intersecting scope is staged to Keys.None, so only the
			// selected command keeps the key.
			if (commandWithSameShortcut != null)
			{
				modifiedShortcutKeys.Remove(commandWithSameShortcut);
				modifiedShortcutKeys.Add(commandWithSameShortcut, Keys.None);
				commandWithSameShortcut = null;
			}

			textBoxCommandWithSameShortcut.Text = string.Empty;

			// The list is rebuilt to show the new suffixes, and the previous selection is restored
			// if that index still exists.
			int l_Index = comboBoxCommand.SelectedIndex;

			UpdateShortcutsWithCurrentCategory();

			if (l_Index < comboBoxCommand.Items.Count)
			{
				comboBoxCommand.SelectedIndex = l_Index;
			}
		}

		/// <summary>
		/// Resets modifications.
		/// </summary>
		void buttonResetShortcutKeys_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(
				Resources.Manager.GetString("Do you really want to reset all the shortcut keys and restore the default configuration?"),
				Application.Name,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			// Staged edits are discarded before the stored keys are deleted, so neither list nor
			// details show stale values.
			modifiedShortcutKeys.Clear();

			ResetShortcutKeys();

			// The details are refreshed first, then the whole list is rebuilt from the reset real
			// keys.
			comboBoxCommand_SelectedIndexChanged(this, EventArgs.Empty);
			UpdateShortcutsWithCurrentCategory();
		}

		/// <summary>
		/// Permits to keep return key from new shortcut with return key pressed. 
		/// </summary>
		/// <param name="msg"> Windows Message </param>
		/// <param name="keyData">Simple bitmask of key modifiers including control (ctrl), shift and alternate (alt) that are pressed while the key is pressed </param>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Return in the capture box assigns the pending shortcut. When Assign is disabled, the
			// key goes to the base handling.
			if (textBoxNewShortcut.ContainsFocus && buttonAssign.Enabled &&
				keyData == Keys.Return)
			{
				buttonAssign.PerformClick();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnAccepted(System.EventArgs e)
		{
			base.OnAccepted(e);

			// Every staged entry is written as an integer, including Keys.None as 0, and each
			// command then recomputes its real key from Config.
			foreach (MenuCommand l_Command in modifiedShortcutKeys.Keys)
			{
				Keys l_Keys = modifiedShortcutKeys[l_Command];

				Config.SetIntValue(l_Command.GetType(), "ShortcutKey", (int)l_Keys);
				l_Command.UpdateRealShortcutKey();
			}

			// The ribbon menu is refreshed before Config is written to storage.
			Application.Window.InnerRibbonControl.UpdateMenu();

			Config.Write();
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);

			MenuCustomizer.Deactivate();

			// On close, a customized menu takes the active context group from its reference menu
			// when both have context groups, and is then written out.
			Menu l_Menu = MenuCustomizer.Menu;

			if (l_Menu != null && l_Menu.IsCustomized)
			{
                if (l_Menu.ContextGroupsMenuItem != null && l_Menu.ReferenceMenu != null && l_Menu.ReferenceMenu.ContextGroupsMenuItem != null)
                {
					Application.ActiveMenuContextGroup = l_Menu.ReferenceMenu.ContextGroupsMenuItem.ActiveContextGroup;
				}

				// Write modified menu after closure
				MenuCustomizer.Menu.WriteCustomized();
			}
		}

		void buttonResetToolbars_Click(object sender, EventArgs e)
		{
			// Hands the current customizer menu to Menu.Reset.
			Menu.Reset(MenuCustomizer.Menu);
		}

		void checkBoxShowsViewToolStrips_CheckedChanged(object sender, EventArgs e)
		{
			// The check box applies to every view of every open document window, not only the
			// active one.
			foreach (DocumentWindow l_DocumentWindow in Application.DocumentWindows)
			{
				foreach (View l_View in l_DocumentWindow.Views)
				{
					l_View.ShowsCustomizableToolStrips = checkBoxShowsViewToolStrips.Checked;
				}
			}
		}

		void buttonAddContext_Click(object sender, EventArgs e)
		{
			if (Application.Window.InnerRibbonControl == null)
			{
				return;
			}
			// Passes the localized "User context" string and the current text of labelContexts to
			// the ribbon's AddUserContext.
			Application.Window.InnerRibbonControl.AddUserContext(ZalsaNia.Kernel.WX.Menus.Resources.Manager.GetString("User context"), labelContexts.Text);
		}

		/// <summary>
		/// Method called after path edit control value change.
		/// </summary>
		void pathEditExeCommand_ValueChanged(object sender, EventArgs e)
		{
			// While the path edit reports an error, nothing is updated.
			if (pathEditExeCommand.CurrentError != null)
			{
				return;
			}

            if (pathEditExeCommand.Value != null)
            {
				// The handler is unsubscribed so that setting the name does not run the preview
				// update a second time. For "tool.exe" the name becomes "tool".
				textBoxExeCommandName.TextChanged -= textBoxExeCommandName_TextChanged;

				textBoxExeCommandName.Text = Path.GetFileNameWithoutExtension(pathEditExeCommand.Value);

				textBoxExeCommandName.TextChanged += textBoxExeCommandName_TextChanged;
			}

			UpdateShellExecuteCommand();
		}

		/// <summary>
		/// Method called after exe command name text value change.
		/// </summary>
		void textBoxExeCommandName_TextChanged(object sender, EventArgs e)
		{
			UpdateShellExecuteCommand();
		}

		/// <summary>
		/// Method called after use in automation checkbox value change.
		/// </summary>
		void checkBoxAutomationExeCommand_CheckedChanged(object sender, EventArgs e)
		{
			UpdateShellExecuteCommand();
		}

		/// <summary>
		/// Updates the toolStripExeCommandIcon toolstrip.
		/// </summary>
		void UpdateShellExecuteCommand()
		{
			// The preview strip is cleared each time and gets one item only when the file exists
			// and the name is not blank.
			toolStripExeCommandIcon.Items.Clear();

			if (File.Exists(pathEditExeCommand.Value))
			{
				if (!string.IsNullOrWhiteSpace(textBoxExeCommandName.Text))
				{
					var l_ShellExecuteCommandIcon = new ShellExecuteCommandMenuItem();

					l_ShellExecuteCommandIcon.FilePath = pathEditExeCommand.Value;
					l_ShellExecuteCommandIcon.Name = textBoxExeCommandName.Text;
					l_ShellExecuteCommandIcon.Automation = checkBoxAutomationExeCommand.Checked;

					toolStripExeCommandIcon.Items.Add(l_ShellExecuteCommandIcon.CreateItemForToolStrip(ToolStrip.DefaultImageSize));
				}

				// The name box and strip are enabled whenever the file exists, even while no item
				// is built yet.
				textBoxExeCommandName.Enabled = true;
				toolStripExeCommandIcon.Enabled = true;
			}
			else
			{
				textBoxExeCommandName.Enabled = false;
				toolStripExeCommandIcon.Enabled = false;
			}
		}

		void ButtonManageMenu_Click(object sender, EventArgs e)
        {
			// The dialog is cancelled before menu management is invoked.
			NotifyCancel();

			var l_ManageMenuCommand = new ManageMenuCommand();
			l_ManageMenuCommand.DoInvoke();
		}

		void buttonBrowseSearchDocument_Click(object sender, EventArgs e)
		{
			var l_Dialog = new SearchDocumentEditDialog(Command);
			if (l_Dialog.ShowDialog() == DialogResult.OK)
            {
				textBoxSearchDocument.Text = l_Dialog.DocumentName;
				// Tag holds the minor revision id, and UpdateSearchCommand requires it before
				// building an item.
				textBoxSearchDocument.Tag = l_Dialog.MinorRevisionId;

				// Update command name
				textBoxSearchCommandName.TextChanged -= textBoxSearchCommandName_TextChanged;
				textBoxSearchCommandName.Text = l_Dialog.DocumentName;
				textBoxSearchCommandName.TextChanged += textBoxSearchCommandName_TextChanged;
			}

			UpdateSearchCommand();
		}

		void buttonBrowseSearchIcon_Click(object sender, EventArgs e)
		{
			var l_Dialog = new SearchIconEditDialog(Command);
			if (l_Dialog.ShowDialog() == DialogResult.OK)
			{
				// If the icon dialog is cancelled, the previous icon choice is kept.
				searchIconType = l_Dialog.IconType;
				searchIconFromFile = l_Dialog.IconFromFile;
			}

			UpdateSearchCommand();
		}

		void textBoxSearchCommandName_TextChanged(object sender, EventArgs e)
		{
			UpdateSearchCommand();
		}

		/// <summary>
		/// Updates the toolStripSearchCommandIcon toolstrip.
		/// </summary>
		void UpdateSearchCommand()
		{
			toolStripSearchCommandIcon.Items.Clear();

			// Without a revision id taken from the document dialog, the name box, the strip and
			// the icon button all stay disabled.
			string l_MinorRevisionId = textBoxSearchDocument.Tag as string;

			if (!string.IsNullOrEmpty(l_MinorRevisionId))
            {
				if (!string.IsNullOrWhiteSpace(textBoxSearchCommandName.Text))
				{
					var l_SearchCommand = new SearchCommandMenuItem();

					l_SearchCommand.MinorRevisionId = l_MinorRevisionId;
					l_SearchCommand.Name = textBoxSearchCommandName.Text;
					l_SearchCommand.IconType = searchIconType;
					l_SearchCommand.IconFromFile = searchIconFromFile;

					toolStripSearchCommandIcon.Items.Add(l_SearchCommand.CreateItemForToolStrip(ToolStrip.DefaultImageSize));
				}

				textBoxSearchCommandName.Enabled = true;
				toolStripSearchCommandIcon.Enabled = true;
				buttonBrowseSearchIcon.Enabled = true;
			}
			else
            {
				textBoxSearchCommandName.Enabled = false;
				toolStripSearchCommandIcon.Enabled = false;
				buttonBrowseSearchIcon.Enabled = false;
			}
		}

		#endregion Private dedicated methods

		#region Component designer generated code

		/// <summary>
		/// Shortcut captured by the last accepted key press and consumed and reset by Assign.
		/// </summary>
		private Keys newShortcutKey;

		/// <summary>
		/// Command that already uses newShortcutKey in a scope that intersects the selected
		/// command's scope. Assign clears its key, then resets this field.
		/// </summary>
		private MenuCommand commandWithSameShortcut;

		/// <summary>
		/// Icon choice from the icon dialog, reused for every search item built until it is changed
		/// again.
		/// </summary>
		private string searchIconType;

		private byte[] searchIconFromFile;

		private Label label1;
		private ComboBox comboBoxShortcutCategory;
		private ComboBox comboBoxCommand;
		private Button buttonResetShortcutKeys;
		private PictureBox pictureBoxIcon;
		private Label label6;
		private CheckBox checkBoxOnlyExistingShortcutKeys;
		private GroupBox groupBoxCommand;
		private Label label2;
		private RichTextBox richTextBoxScope;
		private Label label3;
		private TextBox textBoxExistingShortcut;
		private Button buttonRemove;
		private Label label4;
		private TextBox textBoxNewShortcut;
		private Button buttonAssign;
		private Label label5;
		private TextBox textBoxCommandWithSameShortcut;
		private TabControl tabControl;
		private TabPage tabPageMenus;
		private TabPage tabPageShortcutKeys;
		private Label labelDragDrop;
		private Label label8;
		private ComboBox comboBoxToolbarsCategory;
		private Label label7;
		private ListView listViewToolbarCommands;
		private ToolStrip toolStripRollingItems;
		private Label labelSeparator;
		private Label labelRollingLists;
		private Button buttonResetToolbars;
		private ToolStrip toolStripSeparator;
		private CheckBox checkBoxShowsViewToolStrips;
		private Button buttonAddContext;
		private GroupBox groupBox1;
		private Label labelContexts;
        private GroupBox groupBoxRollingLists;
        private GroupBox groupBoxExeCommand;
        private PathEdit pathEditExeCommand;
        private TextBox textBoxExeCommandName;
        private ToolStrip toolStripExeCommandIcon;
        private Label labelDragExeCommand;
        private Label labelExeCommandName;
        private Label labelExeCommandPath;
        private GroupBox groupBoxSeparators;
        private CheckBox checkBoxAutomationExeCommand;
        private Label labelCurrentMenu;
        private GroupBox groupBoxSearchCommand;
        private Label labelSearchDocument;
        private ToolStrip toolStripSearchCommandIcon;
        private Label labelDragSearchCommand;
        private TextBox textBoxSearchCommandName;
        private Label labelSearchCommandName;
        private Button buttonBrowseSearchDocument;
        private TextBox textBoxSearchDocument;
        private Button buttonBrowseSearchIcon;
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomizeApplicationDialog));
			this.label1 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.buttonResetShortcutKeys = new ZalsaNia.Kernel.WX.Controls.Button();
			this.pictureBoxIcon = new ZalsaNia.Kernel.WX.Controls.PictureBox();
			this.label6 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.groupBoxCommand = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.label2 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.richTextBoxScope = new ZalsaNia.Kernel.WX.Controls.RichTextBox();
			this.label3 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.textBoxExistingShortcut = new ZalsaNia.Kernel.WX.Controls.TextBox();
			this.buttonRemove = new ZalsaNia.Kernel.WX.Controls.Button();
			this.label4 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.textBoxNewShortcut = new ZalsaNia.Kernel.WX.Controls.TextBox();
			this.buttonAssign = new ZalsaNia.Kernel.WX.Controls.Button();
			this.label5 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.textBoxCommandWithSameShortcut = new ZalsaNia.Kernel.WX.Controls.TextBox();
			this.comboBoxCommand = new ZalsaNia.Kernel.WX.Controls.ComboBox();
			this.checkBoxOnlyExistingShortcutKeys = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.tabControl = new ZalsaNia.Kernel.WX.Controls.TabControl();
			this.tabPageMenus = new ZalsaNia.Kernel.WX.Controls.TabPage();
			this.groupBoxSearchCommand = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.buttonBrowseSearchIcon = new ZalsaNia.Kernel.WX.Controls.Button();
			this.toolStripSearchCommandIcon = new ZalsaNia.Kernel.WX.ToolStrips.ToolStrip();
			this.labelDragSearchCommand = new ZalsaNia.Kernel.WX.Controls.Label();
			this.textBoxSearchCommandName = new ZalsaNia.Kernel.WX.Controls.TextBox();
			this.labelSearchCommandName = new ZalsaNia.Kernel.WX.Controls.Label();
			this.buttonBrowseSearchDocument = new ZalsaNia.Kernel.WX.Controls.Button();
			this.textBoxSearchDocument = new ZalsaNia.Kernel.WX.Controls.TextBox();
			this.labelSearchDocument = new ZalsaNia.Kernel.WX.Controls.Label();
			this.labelCurrentMenu = new ZalsaNia.Kernel.WX.Controls.Label();
			this.groupBoxSeparators = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.toolStripSeparator = new ZalsaNia.Kernel.WX.ToolStrips.ToolStrip();
			this.labelSeparator = new ZalsaNia.Kernel.WX.Controls.Label();
			this.groupBoxExeCommand = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.checkBoxAutomationExeCommand = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.pathEditExeCommand = new ZalsaNia.Kernel.WX.Controls.PathEdit();
			this.textBoxExeCommandName = new ZalsaNia.Kernel.WX.Controls.TextBox();
			this.toolStripExeCommandIcon = new ZalsaNia.Kernel.WX.ToolStrips.ToolStrip();
			this.labelDragExeCommand = new ZalsaNia.Kernel.WX.Controls.Label();
			this.labelExeCommandName = new ZalsaNia.Kernel.WX.Controls.Label();
			this.labelExeCommandPath = new ZalsaNia.Kernel.WX.Controls.Label();
			this.groupBoxRollingLists = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.toolStripRollingItems = new ZalsaNia.Kernel.WX.ToolStrips.ToolStrip();
			this.labelRollingLists = new ZalsaNia.Kernel.WX.Controls.Label();
			this.groupBox1 = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.labelContexts = new ZalsaNia.Kernel.WX.Controls.Label();
			this.buttonAddContext = new ZalsaNia.Kernel.WX.Controls.Button();
			this.checkBoxShowsViewToolStrips = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.labelDragDrop = new ZalsaNia.Kernel.WX.Controls.Label();
			this.label7 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.comboBoxToolbarsCategory = new ZalsaNia.Kernel.WX.Controls.ComboBox();
			this.label8 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.listViewToolbarCommands = new ZalsaNia.Kernel.WX.Controls.ListView();
			this.buttonResetToolbars = new ZalsaNia.Kernel.WX.Controls.Button();
			this.tabPageShortcutKeys = new ZalsaNia.Kernel.WX.Controls.TabPage();
			this.comboBoxShortcutCategory = new ZalsaNia.Kernel.WX.Controls.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
			this.groupBoxCommand.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabPageMenus.SuspendLayout();
			this.groupBoxSearchCommand.SuspendLayout();
			this.groupBoxSeparators.SuspendLayout();
			this.groupBoxExeCommand.SuspendLayout();
			this.groupBoxRollingLists.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPageShortcutKeys.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			// 
			// buttonResetShortcutKeys
			// 
			this.buttonResetShortcutKeys.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.buttonResetShortcutKeys, "buttonResetShortcutKeys");
			this.buttonResetShortcutKeys.Name = "buttonResetShortcutKeys";
			this.buttonResetShortcutKeys.TabIndex = 4;
			// 
			// pictureBoxIcon
			// 
			resources.ApplyResources(this.pictureBoxIcon, "pictureBoxIcon");
			this.pictureBoxIcon.Name = "pictureBoxIcon";
			this.pictureBoxIcon.TabIndex = 13;
			this.pictureBoxIcon.TabStop = false;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			this.label6.TabIndex = 2;
			// 
			// groupBoxCommand
			// 
			this.groupBoxCommand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxCommand.Controls.Add(this.label2);
			this.groupBoxCommand.Controls.Add(this.richTextBoxScope);
			this.groupBoxCommand.Controls.Add(this.label3);
			this.groupBoxCommand.Controls.Add(this.textBoxExistingShortcut);
			this.groupBoxCommand.Controls.Add(this.buttonRemove);
			this.groupBoxCommand.Controls.Add(this.label4);
			this.groupBoxCommand.Controls.Add(this.textBoxNewShortcut);
			this.groupBoxCommand.Controls.Add(this.buttonAssign);
			this.groupBoxCommand.Controls.Add(this.label5);
			this.groupBoxCommand.Controls.Add(this.textBoxCommandWithSameShortcut);
			this.groupBoxCommand.Controls.Add(this.comboBoxCommand);
			this.groupBoxCommand.Controls.Add(this.label6);
			this.groupBoxCommand.Controls.Add(this.pictureBoxIcon);
			resources.ApplyResources(this.groupBoxCommand, "groupBoxCommand");
			this.groupBoxCommand.Name = "groupBoxCommand";
			this.groupBoxCommand.TabIndex = 3;
			this.groupBoxCommand.TabStop = false;
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.label2.TabIndex = 3;
			// 
			// richTextBoxScope
			// 
			this.richTextBoxScope.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.richTextBoxScope, "richTextBoxScope");
			this.richTextBoxScope.Name = "richTextBoxScope";
			this.richTextBoxScope.ReadOnly = true;
			this.richTextBoxScope.RequiresValue = false;
			this.richTextBoxScope.TabIndex = 4;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.label3.TabIndex = 5;
			// 
			// textBoxExistingShortcut
			// 
			this.textBoxExistingShortcut.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.textBoxExistingShortcut, "textBoxExistingShortcut");
			this.textBoxExistingShortcut.Name = "textBoxExistingShortcut";
			this.textBoxExistingShortcut.ReadOnly = true;
			this.textBoxExistingShortcut.RequiresValue = false;
			this.textBoxExistingShortcut.TabIndex = 6;
			// 
			// buttonRemove
			// 
			this.buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.TabIndex = 7;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			this.label4.TabIndex = 8;
			// 
			// textBoxNewShortcut
			// 
			this.textBoxNewShortcut.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.textBoxNewShortcut, "textBoxNewShortcut");
			this.textBoxNewShortcut.Name = "textBoxNewShortcut";
			this.textBoxNewShortcut.RequiresValue = false;
			this.textBoxNewShortcut.TabIndex = 9;
			// 
			// buttonAssign
			// 
			this.buttonAssign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.buttonAssign, "buttonAssign");
			this.buttonAssign.Name = "buttonAssign";
			this.buttonAssign.TabIndex = 10;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			this.label5.TabIndex = 11;
			// 
			// textBoxCommandWithSameShortcut
			// 
			this.textBoxCommandWithSameShortcut.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.textBoxCommandWithSameShortcut, "textBoxCommandWithSameShortcut");
			this.textBoxCommandWithSameShortcut.Name = "textBoxCommandWithSameShortcut";
			this.textBoxCommandWithSameShortcut.ReadOnly = true;
			this.textBoxCommandWithSameShortcut.RequiresValue = false;
			this.textBoxCommandWithSameShortcut.TabIndex = 0;
			// 
			// comboBoxCommand
			// 
			this.comboBoxCommand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxCommand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxCommand, "comboBoxCommand");
			this.comboBoxCommand.ManagesCurrentError = false;
			this.comboBoxCommand.Name = "comboBoxCommand";
			this.comboBoxCommand.RequiresValue = false;
			this.comboBoxCommand.TabIndex = 1;
			// 
			// checkBoxOnlyExistingShortcutKeys
			// 
			this.checkBoxOnlyExistingShortcutKeys.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.checkBoxOnlyExistingShortcutKeys, "checkBoxOnlyExistingShortcutKeys");
			this.checkBoxOnlyExistingShortcutKeys.Name = "checkBoxOnlyExistingShortcutKeys";
			this.checkBoxOnlyExistingShortcutKeys.PresetsValue = false;
			this.checkBoxOnlyExistingShortcutKeys.TabIndex = 2;
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageMenus);
			this.tabControl.Controls.Add(this.tabPageShortcutKeys);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.TabIndex = 16;
			// 
			// tabPageMenus
			// 
			this.tabPageMenus.AllowDrop = true;
			this.tabPageMenus.Controls.Add(this.groupBoxSearchCommand);
			this.tabPageMenus.Controls.Add(this.labelCurrentMenu);
			this.tabPageMenus.Controls.Add(this.groupBoxSeparators);
			this.tabPageMenus.Controls.Add(this.groupBoxExeCommand);
			this.tabPageMenus.Controls.Add(this.groupBoxRollingLists);
			this.tabPageMenus.Controls.Add(this.groupBox1);
			this.tabPageMenus.Controls.Add(this.checkBoxShowsViewToolStrips);
			this.tabPageMenus.Controls.Add(this.labelDragDrop);
			this.tabPageMenus.Controls.Add(this.label7);
			this.tabPageMenus.Controls.Add(this.comboBoxToolbarsCategory);
			this.tabPageMenus.Controls.Add(this.label8);
			this.tabPageMenus.Controls.Add(this.listViewToolbarCommands);
			this.tabPageMenus.Controls.Add(this.buttonResetToolbars);
			resources.ApplyResources(this.tabPageMenus, "tabPageMenus");
			this.tabPageMenus.Name = "tabPageMenus";
			// 
			// groupBoxSearchCommand
			// 
			this.groupBoxSearchCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxSearchCommand.Controls.Add(this.buttonBrowseSearchIcon);
			this.groupBoxSearchCommand.Controls.Add(this.toolStripSearchCommandIcon);
			this.groupBoxSearchCommand.Controls.Add(this.labelDragSearchCommand);
			this.groupBoxSearchCommand.Controls.Add(this.textBoxSearchCommandName);
			this.groupBoxSearchCommand.Controls.Add(this.labelSearchCommandName);
			this.groupBoxSearchCommand.Controls.Add(this.buttonBrowseSearchDocument);
			this.groupBoxSearchCommand.Controls.Add(this.textBoxSearchDocument);
			this.groupBoxSearchCommand.Controls.Add(this.labelSearchDocument);
			resources.ApplyResources(this.groupBoxSearchCommand, "groupBoxSearchCommand");
			this.groupBoxSearchCommand.Name = "groupBoxSearchCommand";
			this.groupBoxSearchCommand.TabIndex = 19;
			this.groupBoxSearchCommand.TabStop = false;
			// 
			// buttonBrowseSearchIcon
			// 
			this.buttonBrowseSearchIcon.Enabled = false;
			resources.ApplyResources(this.buttonBrowseSearchIcon, "buttonBrowseSearchIcon");
			this.buttonBrowseSearchIcon.Name = "buttonBrowseSearchIcon";
			this.buttonBrowseSearchIcon.TabIndex = 7;
			this.buttonBrowseSearchIcon.Click += new System.EventHandler(this.buttonBrowseSearchIcon_Click);
			// 
			// toolStripSearchCommandIcon
			// 
			this.toolStripSearchCommandIcon.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripSearchCommandIcon.Enabled = false;
			this.toolStripSearchCommandIcon.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripSearchCommandIcon.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.toolStripSearchCommandIcon.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			resources.ApplyResources(this.toolStripSearchCommandIcon, "toolStripSearchCommandIcon");
			this.toolStripSearchCommandIcon.Name = "toolStripSearchCommandIcon";
			this.toolStripSearchCommandIcon.Style = ZalsaNia.Kernel.WX.ToolStrips.ToolStripStyle.Flat;
			this.toolStripSearchCommandIcon.TabIndex = 6;
			// 
			// labelDragSearchCommand
			// 
			resources.ApplyResources(this.labelDragSearchCommand, "labelDragSearchCommand");
			this.labelDragSearchCommand.Name = "labelDragSearchCommand";
			this.labelDragSearchCommand.TabIndex = 5;
			// 
			// textBoxSearchCommandName
			// 
			this.textBoxSearchCommandName.Enabled = false;
			resources.ApplyResources(this.textBoxSearchCommandName, "textBoxSearchCommandName");
			this.textBoxSearchCommandName.Name = "textBoxSearchCommandName";
			this.textBoxSearchCommandName.RequiresValue = false;
			this.textBoxSearchCommandName.TabIndex = 4;
			this.textBoxSearchCommandName.TextChanged += new System.EventHandler(this.textBoxSearchCommandName_TextChanged);
			// 
			// labelSearchCommandName
			// 
			resources.ApplyResources(this.labelSearchCommandName, "labelSearchCommandName");
			this.labelSearchCommandName.Name = "labelSearchCommandName";
			this.labelSearchCommandName.TabIndex = 3;
			// 
			// buttonBrowseSearchDocument
			// 
			resources.ApplyResources(this.buttonBrowseSearchDocument, "buttonBrowseSearchDocument");
			this.buttonBrowseSearchDocument.Name = "buttonBrowseSearchDocument";
			this.buttonBrowseSearchDocument.TabIndex = 2;
			this.buttonBrowseSearchDocument.Click += new System.EventHandler(this.buttonBrowseSearchDocument_Click);
			// 
			// textBoxSearchDocument
			// 
			resources.ApplyResources(this.textBoxSearchDocument, "textBoxSearchDocument");
			this.textBoxSearchDocument.Name = "textBoxSearchDocument";
			this.textBoxSearchDocument.ReadOnly = true;
			this.textBoxSearchDocument.RequiresValue = false;
			this.textBoxSearchDocument.TabIndex = 1;
			// 
			// labelSearchDocument
			// 
			resources.ApplyResources(this.labelSearchDocument, "labelSearchDocument");
			this.labelSearchDocument.Name = "labelSearchDocument";
			this.labelSearchDocument.TabIndex = 0;
			// 
			// labelCurrentMenu
			// 
			resources.ApplyResources(this.labelCurrentMenu, "labelCurrentMenu");
			this.labelCurrentMenu.Name = "labelCurrentMenu";
			this.labelCurrentMenu.TabIndex = 18;
			// 
			// groupBoxSeparators
			// 
			this.groupBoxSeparators.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxSeparators.Controls.Add(this.toolStripSeparator);
			this.groupBoxSeparators.Controls.Add(this.labelSeparator);
			resources.ApplyResources(this.groupBoxSeparators, "groupBoxSeparators");
			this.groupBoxSeparators.Name = "groupBoxSeparators";
			this.groupBoxSeparators.TabIndex = 17;
			this.groupBoxSeparators.TabStop = false;
			// 
			// toolStripSeparator
			// 
			this.toolStripSeparator.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripSeparator.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripSeparator.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.toolStripSeparator.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
			this.toolStripSeparator.Name = "toolStripSeparator";
			this.toolStripSeparator.Style = ZalsaNia.Kernel.WX.ToolStrips.ToolStripStyle.Flat;
			this.toolStripSeparator.TabIndex = 8;
			// 
			// labelSeparator
			// 
			this.labelSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelSeparator, "labelSeparator");
			this.labelSeparator.Name = "labelSeparator";
			this.labelSeparator.TabIndex = 7;
			// 
			// groupBoxExeCommand
			// 
			this.groupBoxExeCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxExeCommand.Controls.Add(this.checkBoxAutomationExeCommand);
			this.groupBoxExeCommand.Controls.Add(this.pathEditExeCommand);
			this.groupBoxExeCommand.Controls.Add(this.textBoxExeCommandName);
			this.groupBoxExeCommand.Controls.Add(this.toolStripExeCommandIcon);
			this.groupBoxExeCommand.Controls.Add(this.labelDragExeCommand);
			this.groupBoxExeCommand.Controls.Add(this.labelExeCommandName);
			this.groupBoxExeCommand.Controls.Add(this.labelExeCommandPath);
			resources.ApplyResources(this.groupBoxExeCommand, "groupBoxExeCommand");
			this.groupBoxExeCommand.Name = "groupBoxExeCommand";
			this.groupBoxExeCommand.TabIndex = 17;
			this.groupBoxExeCommand.TabStop = false;
			// 
			// checkBoxAutomationExeCommand
			// 
			resources.ApplyResources(this.checkBoxAutomationExeCommand, "checkBoxAutomationExeCommand");
			this.checkBoxAutomationExeCommand.Name = "checkBoxAutomationExeCommand";
			this.checkBoxAutomationExeCommand.TabIndex = 21;
			this.checkBoxAutomationExeCommand.CheckedChanged += new System.EventHandler(this.checkBoxAutomationExeCommand_CheckedChanged);
			// 
			// pathEditExeCommand
			// 
			resources.ApplyResources(this.pathEditExeCommand, "pathEditExeCommand");
			this.pathEditExeCommand.Name = "pathEditExeCommand";
			this.pathEditExeCommand.PresetsValue = false;
			this.pathEditExeCommand.RequiresValue = false;
			this.pathEditExeCommand.SupportsAngleBrackets = false;
			this.pathEditExeCommand.TabIndex = 20;
			this.pathEditExeCommand.ValueChanged += new System.EventHandler(this.pathEditExeCommand_ValueChanged);
			// 
			// textBoxExeCommandName
			// 
			this.textBoxExeCommandName.Enabled = false;
			resources.ApplyResources(this.textBoxExeCommandName, "textBoxExeCommandName");
			this.textBoxExeCommandName.Name = "textBoxExeCommandName";
			this.textBoxExeCommandName.RequiresValue = false;
			this.textBoxExeCommandName.TabIndex = 19;
			this.textBoxExeCommandName.TextChanged += new System.EventHandler(this.textBoxExeCommandName_TextChanged);
			// 
			// toolStripExeCommandIcon
			// 
			this.toolStripExeCommandIcon.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripExeCommandIcon.Enabled = false;
			this.toolStripExeCommandIcon.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripExeCommandIcon.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.toolStripExeCommandIcon.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			resources.ApplyResources(this.toolStripExeCommandIcon, "toolStripExeCommandIcon");
			this.toolStripExeCommandIcon.Name = "toolStripExeCommandIcon";
			this.toolStripExeCommandIcon.Style = ZalsaNia.Kernel.WX.ToolStrips.ToolStripStyle.Flat;
			this.toolStripExeCommandIcon.TabIndex = 16;
			// 
			// labelDragExeCommand
			// 
			resources.ApplyResources(this.labelDragExeCommand, "labelDragExeCommand");
			this.labelDragExeCommand.Name = "labelDragExeCommand";
			this.labelDragExeCommand.TabIndex = 18;
			// 
			// labelExeCommandName
			// 
			resources.ApplyResources(this.labelExeCommandName, "labelExeCommandName");
			this.labelExeCommandName.Name = "labelExeCommandName";
			this.labelExeCommandName.TabIndex = 17;
			// 
			// labelExeCommandPath
			// 
			resources.ApplyResources(this.labelExeCommandPath, "labelExeCommandPath");
			this.labelExeCommandPath.Name = "labelExeCommandPath";
			this.labelExeCommandPath.TabIndex = 16;
			// 
			// groupBoxRollingLists
			// 
			this.groupBoxRollingLists.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxRollingLists.Controls.Add(this.toolStripRollingItems);
			this.groupBoxRollingLists.Controls.Add(this.labelRollingLists);
			resources.ApplyResources(this.groupBoxRollingLists, "groupBoxRollingLists");
			this.groupBoxRollingLists.Name = "groupBoxRollingLists";
			this.groupBoxRollingLists.TabIndex = 16;
			this.groupBoxRollingLists.TabStop = false;
			// 
			// toolStripRollingItems
			// 
			this.toolStripRollingItems.CanOverflow = false;
			this.toolStripRollingItems.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripRollingItems.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripRollingItems.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.toolStripRollingItems.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			resources.ApplyResources(this.toolStripRollingItems, "toolStripRollingItems");
			this.toolStripRollingItems.Name = "toolStripRollingItems";
			this.toolStripRollingItems.Style = ZalsaNia.Kernel.WX.ToolStrips.ToolStripStyle.Flat;
			this.toolStripRollingItems.TabIndex = 6;
			// 
			// labelRollingLists
			// 
			this.labelRollingLists.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelRollingLists, "labelRollingLists");
			this.labelRollingLists.Name = "labelRollingLists";
			this.labelRollingLists.TabIndex = 5;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.labelContexts);
			this.groupBox1.Controls.Add(this.buttonAddContext);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabIndex = 14;
			this.groupBox1.TabStop = false;
			// 
			// labelContexts
			// 
			this.labelContexts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelContexts, "labelContexts");
			this.labelContexts.Name = "labelContexts";
			this.labelContexts.TabIndex = 15;
			// 
			// buttonAddContext
			// 
			resources.ApplyResources(this.buttonAddContext, "buttonAddContext");
			this.buttonAddContext.Name = "buttonAddContext";
			this.buttonAddContext.TabIndex = 12;
			this.buttonAddContext.Click += new System.EventHandler(this.buttonAddContext_Click);
			// 
			// checkBoxShowsViewToolStrips
			// 
			this.checkBoxShowsViewToolStrips.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.checkBoxShowsViewToolStrips, "checkBoxShowsViewToolStrips");
			this.checkBoxShowsViewToolStrips.Name = "checkBoxShowsViewToolStrips";
			this.checkBoxShowsViewToolStrips.TabIndex = 9;
			// 
			// labelDragDrop
			// 
			this.labelDragDrop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelDragDrop, "labelDragDrop");
			this.labelDragDrop.Name = "labelDragDrop";
			this.labelDragDrop.TabIndex = 0;
			// 
			// label7
			// 
			this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			this.label7.TabIndex = 1;
			// 
			// comboBoxToolbarsCategory
			// 
			this.comboBoxToolbarsCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxToolbarsCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxToolbarsCategory.Items.AddRange(new object[] {
            resources.GetString("comboBoxToolbarsCategory.Items")});
			resources.ApplyResources(this.comboBoxToolbarsCategory, "comboBoxToolbarsCategory");
			this.comboBoxToolbarsCategory.Name = "comboBoxToolbarsCategory";
			this.comboBoxToolbarsCategory.PresetsValue = false;
			this.comboBoxToolbarsCategory.TabIndex = 2;
			// 
			// label8
			// 
			this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			this.label8.TabIndex = 3;
			// 
			// listViewToolbarCommands
			// 
			resources.ApplyResources(this.listViewToolbarCommands, "listViewToolbarCommands");
			this.listViewToolbarCommands.AllowDrop = true;
			this.listViewToolbarCommands.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewToolbarCommands.FullRowSelect = true;
			this.listViewToolbarCommands.MultiSelect = false;
			this.listViewToolbarCommands.Name = "listViewToolbarCommands";
			this.listViewToolbarCommands.ShowGroups = false;
			this.listViewToolbarCommands.TabIndex = 4;
			this.listViewToolbarCommands.UseCompatibleStateImageBehavior = false;
			this.listViewToolbarCommands.View = System.Windows.Forms.View.List;
			// 
			// buttonResetToolbars
			// 
			this.buttonResetToolbars.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.buttonResetToolbars, "buttonResetToolbars");
			this.buttonResetToolbars.Name = "buttonResetToolbars";
			this.buttonResetToolbars.TabIndex = 10;
			this.buttonResetToolbars.Click += new System.EventHandler(this.buttonResetToolbars_Click);
			// 
			// tabPageShortcutKeys
			// 
			this.tabPageShortcutKeys.Controls.Add(this.label1);
			this.tabPageShortcutKeys.Controls.Add(this.checkBoxOnlyExistingShortcutKeys);
			this.tabPageShortcutKeys.Controls.Add(this.buttonResetShortcutKeys);
			this.tabPageShortcutKeys.Controls.Add(this.groupBoxCommand);
			this.tabPageShortcutKeys.Controls.Add(this.comboBoxShortcutCategory);
			resources.ApplyResources(this.tabPageShortcutKeys, "tabPageShortcutKeys");
			this.tabPageShortcutKeys.Name = "tabPageShortcutKeys";
			// 
			// comboBoxShortcutCategory
			// 
			this.comboBoxShortcutCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxShortcutCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxShortcutCategory.Items.AddRange(new object[] {
            resources.GetString("comboBoxShortcutCategory.Items")});
			resources.ApplyResources(this.comboBoxShortcutCategory, "comboBoxShortcutCategory");
			this.comboBoxShortcutCategory.ManagesCurrentError = false;
			this.comboBoxShortcutCategory.Name = "comboBoxShortcutCategory";
			this.comboBoxShortcutCategory.RequiresValue = false;
			this.comboBoxShortcutCategory.TabIndex = 1;
			// 
			// CustomizeApplicationDialog
			// 
			this.Controls.Add(this.tabControl);
			this.Name = "CustomizeApplicationDialog";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
			this.groupBoxCommand.ResumeLayout(false);
			this.groupBoxCommand.PerformLayout();
			this.tabControl.ResumeLayout(false);
			this.tabPageMenus.ResumeLayout(false);
			this.groupBoxSearchCommand.ResumeLayout(false);
			this.groupBoxSearchCommand.PerformLayout();
			this.groupBoxSeparators.ResumeLayout(false);
			this.groupBoxSeparators.PerformLayout();
			this.groupBoxExeCommand.ResumeLayout(false);
			this.groupBoxExeCommand.PerformLayout();
			this.groupBoxRollingLists.ResumeLayout(false);
			this.groupBoxRollingLists.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.tabPageShortcutKeys.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Component designer generated code
	}
}
