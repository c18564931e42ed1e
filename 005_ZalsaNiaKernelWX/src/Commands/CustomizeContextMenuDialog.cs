/*
 * Lets the user sort the given menu commands into three lists: commands still available (left,
 * filtered by the category combo box), commands on the default context-menu level, and commands on
 * the others level. The constructor builds display texts and default levels from the input map,
 * FillCategories groups commands by category, and UpdateRightListViews fills the two right-hand
 * lists from each command's current custom level. Selecting a category fills the left list with
 * that category's commands minus those already on the right. Arrow buttons move selected items
 * between lists, OnAccepted saves the final placement to the ribbon menu's customization, and
 * Reset clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Menus;
using ListView = ZalsaNia.Kernel.WX.Controls.ListView;
using Menu = ZalsaNia.Kernel.WX.Menus.Menu;
using TreeNode = ZalsaNia.Kernel.WX.Controls.TreeNode;

namespace ZalsaNia.Kernel.WX.Commands
{
    using ZalsaNia.Kernel.SX.Collections.Generic;

    /// <summary>
    ///Class Implementing CustomizeContextMenuDialog
    /// </summary>
    internal sealed partial class CustomizeContextMenuDialog : DialogBox
    {
        /// <summary>
        /// Display text per command. Its keys are the dialog's working set of commands
        /// (AvailableMenuCommands), so commands with a null Name never appear anywhere in the
        /// dialog.
        /// </summary>
        private Dictionary<MenuCommand, string> availableMenuCommandsWithDisplayText;
        /// <summary>
        /// Level each command had in the input map. It decides the initial right-hand list and is
        /// passed again as the default level on save.
        /// </summary>
        private Dictionary<MenuCommand, ContextMenuLevel> defaultContextMenuLevels;
        /// <summary>
        /// Category text mapped to its commands, filled by FillCategories. The combo box entries
        /// after index 0 are exactly these keys.
        /// </summary>
        private Dictionary<string, List<MenuCommand>> commandsByCategory;

        /// <summary>
        /// Initializes a new instance of the CustomizeContextMenuDialog class with the specified command, document and available MenuCommands.
        /// </summary>
        public CustomizeContextMenuDialog(Command inCommand, TX.Documents.IDocument inDocument, Dictionary<MenuCommand, Tuple<string, ContextMenuLevel>> inAvailableMenuCommands) : base(inCommand, inDocument)
        {
            InitializeComponent();

            // Handlers are attached before SelectedIndex is set below, so that assignment already
            // runs UpdateLeftListView.
            this.comboBoxCategory.SelectedIndexChanged += new EventHandler(this.ComboBoxCategory_SelectedIndexChanged);
            this.buttonReset.Click += new EventHandler(this.ButtonReset_Click);

            // For AvailableFromDefault and AvailableFromOthers, the first arrow moves selected
            // items from the left list to the right-hand one and the second moves them back. For
            // DefaultFromOthers, the first arrow moves items from default to others and the second
            // from others to default.
            this.arrowIconsAvailableFromDefault.FirstArrowClicked += new EventHandler(this.ArrowIconsAvailableFromDefault_FirstArrowClicked);
            this.arrowIconsAvailableFromDefault.SecondArrowClicked += new EventHandler(this.ArrowIconsAvailableFromDefault_SecondArrowClicked);
            this.arrowIconsAvailableFromOthers.FirstArrowClicked += new EventHandler(this.ArrowIconsAvailableFromOthers_FirstArrowClicked);
            this.arrowIconsAvailableFromOthers.SecondArrowClicked += new EventHandler(this.ArrowIconsAvailableFromOthers_SecondArrowClicked);
            this.arrowIconsDefaultFromOthers.FirstArrowClicked += new EventHandler(this.ArrowIconsDefaultFromOthers_FirstArrowClicked);
            this.arrowIconsDefaultFromOthers.SecondArrowClicked += new EventHandler(this.ArrowIconsDefaultFromOthers_SecondArrowClicked);

            // Groups commands by Name to find names shared by several commands, which need a scope
            // suffix to tell them apart.
            Dictionary<string, List<MenuCommand>> commandsByName = new Dictionary<string, List<MenuCommand>>();
            foreach (MenuCommand command in inAvailableMenuCommands.Keys)
            {
                string name = command.Name;
                if (name != null)
                {
                    if (commandsByName.ContainsKey(name))
                    {
                        commandsByName[name].Add(command);
                    }
                    else
                    {
                        commandsByName.Add(name, new List<MenuCommand>() { command });
                    }
                }
            }

            this.availableMenuCommandsWithDisplayText = new Dictionary<MenuCommand, string>();
            this.defaultContextMenuLevels = new Dictionary<MenuCommand, ContextMenuLevel>();
            foreach (List<MenuCommand> commands in commandsByName.Values)
            {
                foreach (MenuCommand command in commands)
                {
                    // Item1 of the input tuple is the invocation scope text and Item2 the default
                    // level.
                    string currentCommandInvokationScope = inAvailableMenuCommands[command].Item1;
                    string displayKey;
                    // For example, two commands both named Open with scopes Part and Drawing
                    // become Open (Part) and Open (Drawing). A lone Save, or a shared name with an
                    // empty scope, keeps the bare name.
                    if (commands.Count == 1 || string.IsNullOrEmpty(currentCommandInvokationScope))
                    { displayKey = command.Name; }
                    else
                    { displayKey = string.Format("{0} ({1})", command.Name, currentCommandInvokationScope); }
                    this.availableMenuCommandsWithDisplayText.Add(command, displayKey);

                    this.defaultContextMenuLevels.Add(command, inAvailableMenuCommands[command].Item2);
                }
            }

            // Must exist before FillCategories, which adds to it.
            this.commandsByCategory = new Dictionary<string, List<MenuCommand>>();
            this.FillCategories();

            // The right lists are filled first because UpdateLeftListView, run by the next line,
            // subtracts their items from the left list.
            this.UpdateRightListViews();

            // Index 0 is the entry added from resources in InitializeComponent, which
            // UpdateLeftListView treats as all categories.
            this.comboBoxCategory.SelectedIndex = 0;

            this.arrowIconsAvailableFromDefault.UpdateArrowsType();
            this.arrowIconsAvailableFromOthers.UpdateArrowsType();
            this.arrowIconsDefaultFromOthers.UpdateArrowsType();

            // Right-hand labels and lists start at the right edge of their arrow control and
            // stretch to the form's width minus the list's right margin. For example, an arrow
            // Right of 300, a form Width of 800 and a margin of 3 give a width of 497.
            this.labelDefaultLevel.Left = this.listViewDefaultLevel.Left = arrowIconsAvailableFromDefault.Right;
            this.labelDefaultLevel.Width = listViewDefaultLevel.Width = this.Width - listViewDefaultLevel.Left - listViewDefaultLevel.Margin.Right;
            this.labelOthersLevel.Left = this.listViewOthersLevel.Left = arrowIconsAvailableFromOthers.Right;
            this.labelOthersLevel.Width = listViewOthersLevel.Width = this.Width - listViewOthersLevel.Left - listViewOthersLevel.Margin.Right;
        }

        /// <summary>
        /// Enumerates commands in dictionary-key order without sorting; the list views sort by item
        /// text themselves.
        /// </summary>
        private IEnumerable<MenuCommand> AvailableMenuCommands { get { return this.availableMenuCommandsWithDisplayText.Keys; } }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        /// <summary>
        /// Fills the category combo box.
        /// </summary>
        private void FillCategories()
        {
            // Collects each new category once, in sorted order, for the combo box.
            SortedSet<string> currentCategories = new SortedSet<string>();
            foreach (MenuCommand menuCommand in this.AvailableMenuCommands)
            {
                // Commands that carry a context-menu category are changed in place: their scope
                // type becomes Global, and their Category becomes the localized Context menu text,
                // then " > ", then that category. This alters the MenuCommand objects the caller
                // passed in.
                if (menuCommand.ContextMenuCategory != null)
                {
                    if (menuCommand.InvokationScope == null)
                    {
                        menuCommand.InvokationScope = new MenuCommandInvokationScope();
                    }
                    menuCommand.InvokationScope.Type = MenuCommandInvokationScopeType.Global;
                    menuCommand.Category = Resources.Manager.GetString("Context menu") + " > " + menuCommand.ContextMenuCategory;
                }

                // Commands with a null Category are listed only under all categories.
                string category = menuCommand.Category;
                if (category != null)
                {
                    List<MenuCommand> commands = new List<MenuCommand>();
                    // TryGetValue overwrites the list created above. A found list is extended in
                    // place; otherwise a new entry is made and the category is queued for the
                    // combo box.
                    if (this.commandsByCategory.TryGetValue(category, out commands))
                    { commands.Add(menuCommand); }
                    else
                    {
                        this.commandsByCategory.Add(category, new List<MenuCommand>() { menuCommand });
                        currentCategories.Add(category);
                    }
                }
            }

            // These are appended after the resource entry at index 0, so combo index n > 0 maps to
            // the (n-1)th sorted category.
            foreach (string category in currentCategories)
            { this.comboBoxCategory.Items.Add(category); }
        }

        /// <summary>
        /// Updates the default and others list view.
        /// </summary>
        private void UpdateRightListViews()
        {
            // BeginUpdate and EndUpdate in try/finally stop both lists from redrawing per item,
            // and drawing resumes even if filling throws.
            this.listViewDefaultLevel.BeginUpdate();
            this.listViewOthersLevel.BeginUpdate();
            try
            {
                //Remove items
                this.listViewDefaultLevel.Items.Clear();
                this.listViewOthersLevel.Items.Clear();

                List<MenuCommand> defaultCommands = new List<MenuCommand>();
                List<MenuCommand> otherCommands = new List<MenuCommand>();
                foreach (MenuCommand command in this.AvailableMenuCommands)
                {
                    // Commands that count as stock in the context menu stay out of both right
                    // lists, so they show on the left.
                    if (command.CustomIsInContextMenuStock)
                    { continue; }

                    // The command's custom level, given its input default level, picks the list;
                    // any level other than Default goes to the others list.
                    if (command.GetCustomContextMenuLevel(this.defaultContextMenuLevels[command]) == ContextMenuLevel.Default)
                    {
                        defaultCommands.Add(command);
                    }
                    else
                    {
                        otherCommands.Add(command);
                    }
                }

                this.FillListViewItems(this.listViewDefaultLevel, defaultCommands);
                this.FillListViewItems(this.listViewOthersLevel, otherCommands);
            }
            finally
            {
                this.listViewDefaultLevel.EndUpdate();
                this.listViewOthersLevel.EndUpdate();
            }
        }

        /// <summary>
        /// Updates the available list
        /// </summary>
        private void UpdateLeftListView()
        {
            this.listViewAllCommands.BeginUpdate();

            try
            {
                //Remove items
                this.listViewAllCommands.Items.Clear();

                // With no selection, the left list stays empty.
                if (this.comboBoxCategory.SelectedItem == null)
                { return; }

                string currentCategory = null;
                // Index 0 leaves currentCategory null, which means all available commands.
                if (this.comboBoxCategory.SelectedIndex > 0)
                {
                    currentCategory = this.comboBoxCategory.SelectedItem.ToString();
                }

                List<MenuCommand> menuCommandsOfCategory = null;
                if (currentCategory != null)
                {
                    List<MenuCommand> commands = null;
                    if (this.commandsByCategory.TryGetValue(currentCategory, out commands))
                    {
                        menuCommandsOfCategory = new List<MenuCommand>(commands, false);
                    }
                }
                else // All categories
                {
                    menuCommandsOfCategory = new List<MenuCommand>(this.AvailableMenuCommands, false);
                }

                // An unknown category, or one with no commands, leaves the left list empty.
                if (menuCommandsOfCategory == null || menuCommandsOfCategory.Count == 0)
                { return; }

                // Drops commands already placed in the default list, so each command shows in only
                // one of the three lists. IndexOf and RemoveAt remove only the first match, which
                // is enough because each command occurs once per category list.
                foreach (ListViewItem item in listViewDefaultLevel.Items)
                {
                    MenuCommand command = item.Tag as MenuCommand;
                    if (item != null)
                    {
                        int index = menuCommandsOfCategory.IndexOf(command);
                        if (index != -1)
                        {
                            menuCommandsOfCategory.RemoveAt(index);
                        }
                    }
                }

                // Same removal for commands in the others list.
                foreach (ListViewItem item in this.listViewOthersLevel.Items)
                {
                    MenuCommand command = item.Tag as MenuCommand;
                    if (item != null)
                    {
                        int index = menuCommandsOfCategory.IndexOf(command);
                        if (index != -1)
                        {
                            menuCommandsOfCategory.RemoveAt(index);
                        }
                    }
                }

                this.FillListViewItems(this.listViewAllCommands, menuCommandsOfCategory);
            }
            finally
            {
                this.listViewAllCommands.EndUpdate();
            }
        }

        /// <summary>
        /// Fills the given list view items with the given commands
        /// </summary>
        private void FillListViewItems(ListView inListView, List<MenuCommand> inCommandItems)
        {
            // Empty input returns before the image list is replaced, so the list view keeps
            // whatever SmallImageList it had, possibly none. The move methods therefore create one
            // when it is null.
            if (inCommandItems == null || inCommandItems.Count == 0)
            { return; }

            // Each fill starts a fresh image list, because MakeListViewItem only appends images
            // and indexes them from the end.
            inListView.SmallImageList = new ImageList();
            inListView.SmallImageList.ImageSize = TreeNode.DefaultImageSize;

            foreach (MenuCommand commandItem in inCommandItems)
            {
                ListViewItem item = this.MakeListViewItem(inListView, commandItem);
                inListView.Items.Add(item);
            }
        }

        /// <summary>
        /// Makes the list view item.
        /// </summary>
        private ListViewItem MakeListViewItem(ListView inListView, MenuCommand inCommand)
        {
            ListViewItem item = new ListViewItem();
            item.Tag = inCommand;
            // Throws KeyNotFoundException for a command outside AvailableMenuCommands; every
            // caller passes commands taken from that set.
            item.Text = this.availableMenuCommandsWithDisplayText[inCommand];

            // Requires inListView.SmallImageList to be set. The new image's index is the count
            // after adding minus one, so the third image added gets index 2. Items without a
            // bitmap keep the default ImageIndex.
            Bitmap image = inCommand.GetRealBitmap(TreeNode.DefaultImageSize);
            if (image != null)
            {
                inListView.SmallImageList.Images.Add(image);
                item.ImageIndex = inListView.SmallImageList.Images.Count - 1;
            }

            return item;
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBoxCategory control.
        /// </summary>
        private void ComboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateLeftListView();
        }

        /// <summary>
        /// Handles the FirstArrowClicked event of the arrowIconsAvailableFromDefault control.
        /// </summary>
        private void ArrowIconsAvailableFromDefault_FirstArrowClicked(object sender, EventArgs e)
        {
            this.SwitchSelectedItems(this.listViewAllCommands, this.listViewDefaultLevel);
        }

        /// <summary>
        /// Handles the SecondArrowClicked event of the arrowIconsAvailableFromDefault control.
        /// </summary>
        private void ArrowIconsAvailableFromDefault_SecondArrowClicked(object sender, EventArgs e)
        {
            this.SwithSelectedItemsToAvailable(this.listViewDefaultLevel);
        }

        /// <summary>
        /// Handles the FirstArrowClicked event of the arrowIconsAvailableFromOthers control.
        /// </summary>
        private void ArrowIconsAvailableFromOthers_FirstArrowClicked(object sender, EventArgs e)
        {
            this.SwitchSelectedItems(this.listViewAllCommands, this.listViewOthersLevel);
        }

        /// <summary>
        /// Handles the SecondArrowClicked event of the arrowIconsAvailableFromOthers control.
        /// </summary>
        private void ArrowIconsAvailableFromOthers_SecondArrowClicked(object sender, EventArgs e)
        {
            this.SwithSelectedItemsToAvailable(this.listViewOthersLevel);
        }

        /// <summary>
        /// Handles the FirstArrowClicked event of the arrowIconsDefaultFromOthers control.
        /// </summary>
        private void ArrowIconsDefaultFromOthers_FirstArrowClicked(object sender, EventArgs e)
        {
            this.SwitchSelectedItems(this.listViewDefaultLevel, this.listViewOthersLevel);
        }

        /// <summary>
        /// Handles the SecondArrowClicked event of the arrowIconsDefaultFromOthers control.
        /// </summary>
        private void ArrowIconsDefaultFromOthers_SecondArrowClicked(object sender, EventArgs e)
        {
            this.SwitchSelectedItems(this.listViewOthersLevel, this.listViewDefaultLevel);
        }

        /// <summary>
        /// Switches the selected items from one list view to another
        /// </summary>
        private void SwitchSelectedItems(ListView inFrom, ListView inTo)
        {
            // Each moved item is rebuilt on the target list with MakeListViewItem, because its
            // image index refers to the source list's image list.
            inFrom.BeginUpdate();
            inTo.BeginUpdate();

            try
            {
                ListView.SelectedListViewItemCollection selectedItems = inFrom.SelectedItems;
                if (selectedItems == null || selectedItems.Count == 0)
                { return; }

                // The target may have no image list if it was empty when last filled.
                if (inTo.SmallImageList == null)
                {
                    inTo.SmallImageList = new ImageList();
                    inTo.SmallImageList.ImageSize = TreeNode.DefaultImageSize;
                }

                foreach (ListViewItem item in selectedItems)
                {
                    MenuCommand command = item.Tag as MenuCommand;
                    if (command != null)
                    {
                        ListViewItem newItem = this.MakeListViewItem(inTo, command);
                        inTo.Items.Add(newItem);
                        // The source item is removed by its current index after its copy has been
                        // added to the target.
                        inFrom.Items.RemoveAt(item.Index);
                    }
                }
            }
            finally
            {
                inFrom.EndUpdate();
                inTo.EndUpdate();
            }
        }

        /// <summary>
        /// Switches the selected items from the default or others list to the avaible list
        /// </summary>
        private void SwithSelectedItemsToAvailable(ListView inFrom)
        {
            inFrom.BeginUpdate();
            this.listViewAllCommands.BeginUpdate();

            try
            {
                ListView.SelectedListViewItemCollection selectedItems = inFrom.SelectedItems;
                if (selectedItems == null || selectedItems.Count == 0)
                { return; }

                // The left list shows only the selected category, so a returned command is added
                // there only if it belongs to that category or all categories are shown. Otherwise
                // it just leaves the right list and reappears when its category is selected, since
                // UpdateLeftListView recomputes the left list.
                string currentCategory = null;
                if (this.comboBoxCategory.SelectedIndex > 0 && comboBoxCategory.SelectedItem != null)
                {
                    currentCategory = this.comboBoxCategory.SelectedItem.ToString();
                }

                List<MenuCommand> commandsOfCategory = null;
                if (currentCategory != null)
                { this.commandsByCategory.TryGetValue(currentCategory, out commandsOfCategory); }

                if (this.listViewAllCommands.SmallImageList == null)
                {
                    this.listViewAllCommands.SmallImageList = new ImageList();
                    this.listViewAllCommands.SmallImageList.ImageSize = TreeNode.DefaultImageSize;
                    this.listViewAllCommands.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;
                }

                foreach (ListViewItem item in selectedItems)
                {
                    MenuCommand command = item.Tag as MenuCommand;
                    if (command != null)
                    {
                        ListViewItem newItem = this.MakeListViewItem(this.listViewAllCommands, command);

                        if (currentCategory != null)
                        {
                            if (commandsOfCategory != null && commandsOfCategory.Count > 0
                                && commandsOfCategory.Contains(command))
                            {
                                this.listViewAllCommands.Items.Add(newItem);
                            }
                        }
                        else
                        {
                            this.listViewAllCommands.Items.Add(newItem);
                        }

                        // The item leaves the source list whether or not it was added on the left.
                        inFrom.Items.RemoveAt(item.Index);
                    }
                }
            }
            finally
            {
                inFrom.EndUpdate();
                this.listViewAllCommands.EndUpdate();
            }
        }

        /// <summary>
        /// Runs the base handling first, then saves only when the ribbon menu reports IsCustomized;
        /// otherwise the dialog's choices are not saved.
        /// </summary>
        protected override void OnAccepted(EventArgs e)
        {
            base.OnAccepted(e);

            //Save data
            Menu menu = Application.Window.InnerRibbonControl.Menu;
            if (!menu.IsCustomized)
            { return; }

            // Starts from every command and removes those placed in a right list. What remains
            // (the left list plus stock commands) is saved as stock.
            List<MenuCommand> tempAvailableCommands = new List<MenuCommand>(this.AvailableMenuCommands, false);

            foreach (ListViewItem item in this.listViewDefaultLevel.Items)
            {
                MenuCommand command = item.Tag as MenuCommand;
                if (command != null)
                {
                    // The arguments are the command, false for not stock, the chosen level, and
                    // the command's input default level.
                    menu.AddCustomContextMenuCommand(command, false, ContextMenuLevel.Default, this.defaultContextMenuLevels[command]);

                    tempAvailableCommands.Remove(command);
                }
            }

            foreach (ListViewItem item in this.listViewOthersLevel.Items)
            {
                MenuCommand command = item.Tag as MenuCommand;
                if (command != null)
                {
                    menu.AddCustomContextMenuCommand(command, false, ContextMenuLevel.Others, this.defaultContextMenuLevels[command]);

                    tempAvailableCommands.Remove(command);
                }
            }

            //The command wheren't taking as custom should be available (stock commands)
            foreach (MenuCommand command in tempAvailableCommands)
            {
                // Stock commands are saved with true, using their input default level as both the
                // chosen level and the default level.
                menu.AddCustomContextMenuCommand(command, true, this.defaultContextMenuLevels[command], this.defaultContextMenuLevels[command]);
            }

            // WriteCustomized runs once, after every command has been added.
            menu.WriteCustomized();
        }

        /// <summary>
        /// Handles the Click event of the buttonReset control.
        /// </summary>
        private void ButtonReset_Click(object sender, EventArgs e)
        {
            // Reset does nothing unless the menu is customized. Otherwise it empties
            // CustomContextMenu, writes that out, and refills the right lists before the left one,
            // because the left list is computed from them.
            Menu menu = Application.Window.InnerRibbonControl.Menu;
            if (!menu.IsCustomized)
            { return; }

            //Remove custom commands
            menu.CustomContextMenu.Clear();
            menu.WriteCustomized();

            this.UpdateRightListViews();
            this.UpdateLeftListView();
        }
    }
}
