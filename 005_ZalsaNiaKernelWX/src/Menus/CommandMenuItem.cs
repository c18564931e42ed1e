namespace ZalsaNia.Kernel.WX.Menus
{
    using System;
    using System.Xml.Serialization;
    using ZalsaNia.Kernel.SX.Collections.Generic;
    using ZalsaNia.Kernel.SX.UI;
    using ZalsaNia.Kernel.WX.Commands;
    using ZalsaNia.Kernel.WX.Documents;
    using Application = ZalsaNia.Kernel.WX.Application;

    /// <summary>
    /// Represents a command menu item.
    /// </summary>
    public class CommandMenuItem : MenuItem
    {
        #region fields

        /// <summary>
        /// The command to associate to the menu item.
        /// </summary>
        private MenuCommand command;

        /// <summary>
        /// The command stored in the <see cref="MenuCommandStore"/>.
        /// </summary>
        private MenuCommand storeCommand;

        /// <summary>
        /// The command full name.
        /// </summary>
        private string commandFullName;

        /// <summary>
        /// Indicates if the item will be allowed in context menus.
        /// Has no meaning for items not in context menus.
        /// </summary>
        private bool allowedInContextMenu = true;

        #endregion
        // fields

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandMenuItem"/> class.
        /// </summary>
        public CommandMenuItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandMenuItem"/> class.
        /// </summary>
        /// <param name="inCommand">
        /// The command to set.
        /// </param>
        public CommandMenuItem(MenuCommand inCommand)
            : this(inCommand.GetType().FullName)
        {
            // Associates command to the menu item.
            this.command = inCommand;

            // Hide menu item for debug only commands
            if (this.command.DevelopmentState == CommandDevelopmentState.Debug)
            {
                // Debug-only commands stay in the menu structure but are hidden.
                this.Available = false;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandMenuItem"/> class.
        /// </summary>
        /// <param name="inCommandType">
        /// The types of the command to set.
        /// </param>
        public CommandMenuItem(Type inCommandType)
            : this(inCommandType.FullName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandMenuItem"/> class.
        /// </summary>
        /// <param name="inCommandFullName">
        /// The full name of the command to set.
        /// </param>
        public CommandMenuItem(string inCommandFullName)
            : this()
        {
            if (inCommandFullName == null)
            {
                // A null name is rejected here, so command lookup and creation by name never see
                // null from constructors.
                throw new ArgumentNullException("inCommandFullName");
            }

            // Set command.
            this.CommandFullName = inCommandFullName;
        }

        #endregion
        // constructors

        #region properties

        /// <summary>
        /// Gets or sets the command full name.
        /// </summary>
        /// <value>
        /// The command full name.
        /// </value>
        [XmlText]
        public string CommandFullName
        {
            get
            {
                return this.commandFullName;
            }

            set
            {
                // Assigning the same name again skips the store lookup and error report.
                if (this.commandFullName == value)
                {
                    return;
                }

                this.commandFullName = value;
                // The store command is looked up on every change of name; the category and scope
                // logic below write to it, not to the created command.
                this.storeCommand = MenuCommandStore.SearchCommand(value);

                // While a menu file is being read, missing commands are tolerated silently.
                if (this.storeCommand == null && !Menu.IsReadingMenuFromFile)
                {
                    Reporting.ReportError("The following command cannot be found in store: " + value);
                }
            }
        }

        /// <summary>
        /// Indicates if the item will be allowed in context menus.
        /// Has no meaning for items not in context menus.
        /// </summary>
        [XmlAttribute(AttributeName = "AllowedInContextMenu", DataType = "boolean")]
        public bool AllowedInContextMenu
        {
            get { return this.allowedInContextMenu; }

            set { this.allowedInContextMenu = value; }
        }

        /// <summary>
        /// Gets the command associated to the menu item.
        /// </summary>
        /// <value>
        /// The command associated to the menu item.
        /// </value>
        [XmlIgnore]
        public MenuCommand Command
        {
            // The command is created once on first read and cached; with no full name it stays
            // null.
            get
            {
                // Return command if exists.
                if (this.command == null && this.commandFullName != null)
                {
                    // Create associated command.
                    this.command = MenuCommandStore.CreateCommand(this.commandFullName);

                    // Check command.
                    if (this.command == null)
                    {
                        // Creation failure throws instead of returning null, so the null checks in
                        // callers only catch the no-name case.
                        throw new Exception("Unable to create the following command: " + this.commandFullName);
                    }

                    // Hide menu item for debug only commands
                    if (this.command.DevelopmentState == CommandDevelopmentState.Debug)
                    {
                        this.Available = false;
                    }
                }

                // Return command.
                return this.command;
            }
        }

        /// <summary>
        /// Gets the command stored in the <see cref="MenuCommandStore"/>.
        /// </summary>
        [XmlIgnore]
        internal MenuCommand StoreCommand
        {
            get { return this.storeCommand; }
        }

        #endregion
        // properties

        #region methods

        /// <summary>
        /// Creates an instance of the IToolStripItem class.
        /// </summary>
        /// <param name="inDesiredSize">
        /// The desired size of the item.
        /// </param>
        /// <returns>
        /// The created IToolStripItem .
        /// </returns>
        protected internal override ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem CreateItemForMenuStripRaw(
            System.Drawing.Size inDesiredSize)
        {
            if (this.Command == null)
            {
                throw new Exception("No command for menu item");
            }

            return this.Command.CreateItemForMenuStrip(inDesiredSize)
                            as ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem;
        }

        /// <summary>
        /// Creates an instance of the IToolStripItem class.
        /// </summary>
        /// <param name="inDesiredSize">
        /// The desired size of the item.
        /// </param>
        /// <returns>
        /// The created IToolStripItem .
        /// </returns>
        protected internal override ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem CreateItemForToolStripRaw(
            System.Drawing.Size inDesiredSize)
        {
            if (this.Command == null)
            {
                throw new Exception("No command for menu item");
            }

            return this.Command.CreateItemForToolStrip(inDesiredSize)
                            as ZalsaNia.Kernel.WX.ToolStrips.IToolStripItem;
        }

        /// <summary>
        /// Returns the name of the associated command.
        /// </summary>
        /// <returns>
        /// The name of the associated command.
        /// </returns>
        public override string ToString()
        {
            if (this.Command == null)
            {
                return string.Empty;
            }

            return this.Command.MenuText;
        }

        /// <summary>
        /// Raises the OwnerChanged event.
        /// </summary>
        /// <param name="e">
        /// An EventArgs containing the event data.
        /// </param>
        protected override void OnOwnerChanged(EventArgs e)
        {
            // Call base class.
            base.OnOwnerChanged(e);

            // Process last owner.
            this.ProcessLastOwner(this);
        }

        /// <summary>
        /// Called when the owner changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// An EventArgs containing the event data.
        /// </param>
        private void Owner_OwnerChanged(object sender, EventArgs e)
        {
            // Check parameters.
            IOwnerProvider ownerProvider = sender as IOwnerProvider;

            if (ownerProvider == null)
            {
                return;
            }

            // Remove event handler.
            ownerProvider.OwnerChanged -= this.Owner_OwnerChanged;

            // Process last owner.
            this.ProcessLastOwner(ownerProvider);
        }

        /// <summary>
        /// Processes the last owner.
        /// </summary>
        /// <param name="inOwnerProvider">
        /// The last owner to process.
        /// </param>
        private void ProcessLastOwner(IOwnerProvider inOwnerProvider)
        {
            // Process last last owner.
            IOwnerProvider lastOwnerProvider = inOwnerProvider;

            // Walks up the ownership chain, prefixing owner texts onto the category until a Menu
            // is reached or the chain breaks.
            while (lastOwnerProvider != null)
            {
                // Check if last owner is still not setted. When the last owner will be setted, OnOwnerChanged will
                // be raised.
                if (lastOwnerProvider.Owner == null)
                {
                    // When a link is not yet attached, the walk waits for that link's OwnerChanged
                    // and resumes from there.
                    lastOwnerProvider.OwnerChanged += this.Owner_OwnerChanged;
                    return;
                }

                // Check last owner type.
                bool updateCategories = true;

                MenuItemList menuItemList = lastOwnerProvider as MenuItemList;

                if (menuItemList != null)
                {
                    // Any list kind not listed throws, so adding a new list kind needs a decision
                    // here.
                    switch (menuItemList.PropertyName)
                    {
                        case MenuItemListPropertyName.None:
                        case MenuItemListPropertyName.SystemMenuStripItems:
                        case MenuItemListPropertyName.HelpMenuItems:
                            {
                                break;
                            }

                        case MenuItemListPropertyName.SystemToolStripItems:
                        case MenuItemListPropertyName.GraphicViewRightMenuItems:
                        case MenuItemListPropertyName.GraphicViewBottomMenuItems:
                        case MenuItemListPropertyName.GraphicViewTopMenuItems:
                        case MenuItemListPropertyName.GraphicViewBottomRightMenuItems:
                        case MenuItemListPropertyName.ContextMenuSectionItems:
                            {
                                // Items in tool strips, graphic view bars and context sections do
                                // not feed the category, and the walk stops after this level.
                                updateCategories = false;
                                break;
                            }

                        default:
                            {
                                // Not Implemented !
                                throw new NotImplementedException();
                            }
                    }
                }

                MenuItem ownerMenuItem = lastOwnerProvider.Owner as MenuItem;

                if (ownerMenuItem != null)
                {
                    // Update category.
                    if (!this.storeCommand.IsCategoryUpToDate && updateCategories)
                    {
                        this.AssignCategory(this.storeCommand, ownerMenuItem);
                    }
                }
                else
                {
                    Menu ownerMenu = lastOwnerProvider.Owner as Menu;

                    if (ownerMenu != null)
                    {
                        // Update category.
                        if (!this.storeCommand.IsCategoryUpToDate && updateCategories)
                        {
                            // A command placed directly under a menu with no parent item text gets
                            // the localized "Global" category.
                            if (string.IsNullOrEmpty(this.storeCommand.Category))
                            {
                                this.storeCommand.Category = Commands.Resources.Manager.GetString("Global");
                            }

                            // Marked up to date so later placements of the same store command do
                            // not prepend more path.
                            this.storeCommand.IsCategoryUpToDate = true;
                        }

                        // Update invokation scope.
                        if (ownerMenu.Owner != null)
                        {
                            this.AssignInvokationScope(this.storeCommand, ownerMenu.Owner);
                        }
                        else
                        {
                            // The menu is not yet attached to a window or factory, so scope
                            // assignment waits for its owner.
                            ownerMenu.OwnerChanged += this.menu_OwnerChanged;
                        }

                        // A Menu is the top of the chain; nothing above it is walked.
                        return;
                    }
                }

                // Check if no need to continue the update process
                if (!updateCategories)
                {
                    return;
                }

                // Continue until the last last owner is found.
                lastOwnerProvider = lastOwnerProvider.Owner as IOwnerProvider;
            }
        }

        /// <summary>
        /// Assings the category.
        /// </summary>
        /// <param name="inCommand">
        /// The command.
        /// </param>
        /// <param name="inOwnerMenuItem">
        /// The owner menu item.
        /// </param>
        private void AssignCategory(MenuCommand inCommand, MenuItem inOwnerMenuItem)
        {
            // Each level prepends its text, so walking from inner to outer builds paths like "Edit
            // > Align > Left".
            if (!string.IsNullOrEmpty(inOwnerMenuItem.Text))
            {
                if (string.IsNullOrEmpty(inCommand.Category))
                {
                    inCommand.Category = inOwnerMenuItem.Text;
                }
                else
                {
                    inCommand.Category = inOwnerMenuItem.Text + " > " + inCommand.Category;
                }

                ITextKeyMenuItem textKeyMenuItem = inOwnerMenuItem as ITextKeyMenuItem;

                if (textKeyMenuItem != null)
                {
                    string textKey = textKeyMenuItem.TextKey;

                    if (!string.IsNullOrEmpty(textKey))
                    {
                        // A leading "$" on the text key is dropped before it joins the unlocalized
                        // path, e.g. "$Edit" becomes "Edit".
                        string correctedTextKey = textKey.StartsWith("$") ? textKey.Remove(0, 1) : textKey;

                        if (string.IsNullOrEmpty(inCommand.UnlocalizedCategory))
                        {
                            inCommand.UnlocalizedCategory = correctedTextKey;
                        }
                        else
                        {
                            inCommand.UnlocalizedCategory = correctedTextKey + " > " + inCommand.UnlocalizedCategory;
                        }
                    }
                }
            }

            // A context menu item ends the category path; the category is marked final even if the
            // text was empty.
            if (inOwnerMenuItem is BaseContextMenuItem)
            {
                this.storeCommand.IsCategoryUpToDate = true;
            }
        }

        /// <summary>
        /// Called when a menu changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// An EventArgs containing the event data.
        /// </param>
        private void menu_OwnerChanged(object sender, EventArgs e)
        {
            // Check parameters.
            Menu menu = sender as Menu;

            if (menu == null)
            {
                return;
            }

            // Remove event handler.
            menu.OwnerChanged -= this.menu_OwnerChanged;

            // If the menu is detached again, the handler is already removed and no scope is set.
            if (menu.Owner == null)
            {
                return;
            }

            // Update invokation scope.
            this.AssignInvokationScope(this.storeCommand, menu.Owner);
        }

        /// <summary>
        /// Assings the invokation scope.
        /// </summary>
        /// <param name="inCommand">
        /// The command.
        /// </param>
        /// <param name="inMenuOwner">
        /// The menu owner.
        /// </param>
        private void AssignInvokationScope(MenuCommand inCommand, object inMenuOwner)
        {
            // Update command.
            DocumentWindowFactory factory = inMenuOwner as DocumentWindowFactory;

            if (factory != null)
            {
                // Update the associated scope.
                if (inCommand.InvokationScope == null)
                {
                    inCommand.InvokationScope = new MenuCommandInvokationScope();
                }

                // A Global scope is left as is, so a command once global is never narrowed to
                // documents.
                switch (inCommand.InvokationScope.Type)
                {
                    case MenuCommandInvokationScopeType.None:
                        {
                            inCommand.InvokationScope.Type = MenuCommandInvokationScopeType.Document;
                            inCommand.InvokationScope.DocumentFactories = new Set<DocumentWindowFactory>();
                            inCommand.InvokationScope.DocumentFactories.Add(factory);
                            break;
                        }

                    case MenuCommandInvokationScopeType.Document:
                        {
                            // The factory set holds each factory once, however many menus of that
                            // document show the command.
                            if (!inCommand.InvokationScope.DocumentFactories.Contains(factory))
                            {
                                inCommand.InvokationScope.DocumentFactories.Add(factory);
                            }

                            break;
                        }
                }

                // Particular management in the case of the item is not allowed in context menus.
                if (!this.AllowedInContextMenu)
                {
                    // This second scope is read without a null check, unlike InvokationScope.
                    switch (inCommand.InvokationScopeForbiddingContextMenu.Type)
                    {
                        case MenuCommandInvokationScopeType.None:
                            {
                                inCommand.InvokationScopeForbiddingContextMenu.Type =
                                    MenuCommandInvokationScopeType.Document;
                                inCommand.InvokationScopeForbiddingContextMenu.DocumentFactories =
                                    new Set<DocumentWindowFactory>();
                                inCommand.InvokationScopeForbiddingContextMenu.DocumentFactories.Add(factory);
                                break;
                            }

                        case MenuCommandInvokationScopeType.Document:
                            {
                                if (!inCommand.InvokationScopeForbiddingContextMenu.DocumentFactories.Contains(factory))
                                {
                                    inCommand.InvokationScopeForbiddingContextMenu.DocumentFactories.Add(factory);
                                }

                                break;
                            }
                    }
                }
            }
            else if (inMenuOwner == Application.Window)
            {
                // Update the associated scope.
                if (inCommand.InvokationScope == null)
                {
                    inCommand.InvokationScope = new MenuCommandInvokationScope();
                }

                // Any document factories gathered earlier are dropped; a command in the main
                // window menu is global.
                inCommand.InvokationScope.Type = MenuCommandInvokationScopeType.Global;
                inCommand.InvokationScope.DocumentFactories = null;
            }
        }

        /// <summary>
        /// Cleans the not up to date categories.
        /// </summary>
        internal override void CleanNotUpToDateCategories()
        {
            // Categories never confirmed by reaching a menu are cleared so partial paths do not
            // remain.
            if (!this.storeCommand.IsCategoryUpToDate)
            {
                this.storeCommand.Category = null;
                this.storeCommand.UnlocalizedCategory = null;
            }
        }

        /// <summary>
        /// Returns a copy of the current object.
        /// </summary>
        /// <returns>
        /// A copy of the current object.
        /// </returns>
        public override object Clone()
        {
            // Create clone.
            CommandMenuItem clone = base.Clone() as CommandMenuItem;

            if (clone == null)
            {
                throw new Exception("Invalid clone type.");
            }

            // Update necessary values.
            clone.CommandFullName = this.CommandFullName;

            // Return clone.
            return clone;
        }

        #endregion
        // methods
    }
}
