namespace ZalsaNia.Kernel.WX.Menus
{
    using System;
    using System.Drawing;
    using System.Xml.Serialization;
    using ZalsaNia.Kernel.SX.Collections.Generic;
    using ZalsaNia.Kernel.WX.ToolStrips;

    /// <summary>
    /// Represents a rolling menu menu item.
    /// </summary>
    public sealed class RollingMenuItem : MenuItem
    {
        #region fields

        //* The menu items.
        private MenuItemList menuItems;

        //* The active item.
        private string activeItem;

        //* The show DropDown On Left Button Click flag.
        private bool showDropDownOnLeftButtonClick;

        #endregion
        // fields

        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public RollingMenuItem()
        {
            // The list is created with this item as owner so sub-items can walk up to it when
            // their own owner changes.
            this.menuItems = new MenuItemList(this);
        }

        #endregion
        // constructors

        #region properties

        /// <summary>
        /// Gets or sets the menu items.
        /// </summary>
        /// <value>
        /// The menu items.
        /// </value>
        public MenuItemList MenuItems
        {
            get { return this.menuItems; }

            set
            {
                // A null list is accepted and stored, but then the tool strip build and Clone will
                // fail on it.
                this.menuItems = value;

                if (this.menuItems != null)
                {
                    // Re-owning the assigned list keeps ownership pointing at this item even when
                    // the list came from elsewhere.
                    this.menuItems.Owner = this;
                }
            }
        }

        /// <summary>
        /// Gets or sets the active item.
        /// </summary>
        /// <value>
        /// The active item.
        /// </value>
        [XmlAttribute(AttributeName = "ActiveItem")]
        public string ActiveItem
        {
            get { return this.activeItem; }

            set { this.activeItem = value; }
        }

        /// <summary>
        /// Gets or sets the show DropDown On Left Button Click flag.
        /// </summary>
        /// <value>
        /// The show DropDown On Left Button Click flag.
        /// </value>
        [XmlAttribute(AttributeName = "ShowDropDownOnLeftButtonClick")]
        public bool ShowDropDownOnLeftButtonClick
        {
            get { return this.showDropDownOnLeftButtonClick; }

            set { this.showDropDownOnLeftButtonClick = value; }
        }

        #endregion
        // properties

        #region methods

        /// <summary>
        /// Creates the item for a menu strip; a rolling menu item has none.
        /// </summary>
        /// <param name="inDesiredSize">
        /// The desired size of the item.
        /// </param>
        /// <returns>
        /// Always null.
        /// </returns>
        protected internal override IToolStripItem CreateItemForMenuStripRaw(Size inDesiredSize)
        {
            // Returning null means a rolling item never appears in a menu strip; it exists only as
            // a tool strip split button.
            return null;
        }

        /// <summary>
        /// Creates an instance of the ToolStripSplitButton class.
        /// </summary>
        /// <param name="inDesiredSize">
        /// The desired size of the item.
        /// </param>
        /// <returns>
        /// The created ToolStripSplitButton.
        /// </returns>
        protected internal override IToolStripItem CreateItemForToolStripRaw(Size inDesiredSize)
        {
            // Create the button.
            ToolStripSplitButton item = new ToolStripSplitButton(true);
            // Copied at creation only; changing the property later does not affect buttons already
            // built.
            item.ShowDropDownOnLeftButtonClick = this.showDropDownOnLeftButtonClick;

            foreach (MenuItem subMenuItem in this.MenuItems)
            {
                // Sub-items are built as menu strip items because they go into the split button's
                // drop-down; results that are not Windows Forms items are skipped.
                System.Windows.Forms.ToolStripItem subItem =
                             subMenuItem.CreateItemForMenuStripRaw(inDesiredSize)
                             as System.Windows.Forms.ToolStripItem;

                if (subItem != null)
                {
                    item.DropDownItems.Add(subItem);
                }

                // Update button if item is active
                CommandMenuItem commandSubMenuItem = subMenuItem as CommandMenuItem;

                // The match is on the command's full type name, so ActiveItem must hold a full
                // name; reading Command may create the command on demand and throws if it cannot.
                if (commandSubMenuItem != null && commandSubMenuItem.Command.GetType().FullName == this.activeItem)
                {
                    // Runs even when subItem is null, so the face may be updated with no item.
                    item.UpdateButton(subItem);
                }
            }

            // Return item.
            return item;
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
            RollingMenuItem clone = base.Clone() as RollingMenuItem;

            if (clone == null)
            {
                throw new Exception("Invalid clone type.");
            }

            // Update necessary values.
            clone.MenuItems = (MenuItemList)this.MenuItems.Clone();
            // The list is cloned deeply while these values are copied, so the clone's sub-items
            // are not shared with the original.
            clone.ActiveItem = this.ActiveItem;
            clone.ShowDropDownOnLeftButtonClick = this.ShowDropDownOnLeftButtonClick;

            // Return clone.
            return clone;
        }

        #endregion
        // methods
    }
}
