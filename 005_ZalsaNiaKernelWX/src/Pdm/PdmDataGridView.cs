using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;

using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.TX.Functions;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.Pdm;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.WX.Properties;

namespace ZalsaNia.Kernel.WX.Pdm
{
    /// <summary>
    /// Class PdmDataGridView.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class PdmDataGridView : DataGridView
    {
        /// <summary>
        /// Indicates whether system fields are visible.
        /// </summary>
        private bool areSystemFieldsVisible;

        /// <summary>
        ///  Used localized name of field
        /// </summary>
        private bool usedLocalizedName = true;

        /// <summary>
        /// Support method to retrieve the context menu items for a property definition.
        /// </summary>
        /// <param name="ioContextMenuStrip">Context menu to fill.</param>
        /// <param name="inPropertyDefinition">Property definition.</param>
        /// <param name="inOnContextMenuItemClickEventHandler">Click handler of the created items.</param>
        /// <returns>The created menu items.</returns>
        public static List<ToolStripMenuItem> FillContextMenuStripWithPdmPropertyDefinition(
            ContextMenuStrip ioContextMenuStrip,
            IPdmPropertyDefinition inPropertyDefinition,
            EventHandler inOnContextMenuItemClickEventHandler)
        {
            // The property's own category, localized name and paths drive the menu, and the
            // definition itself becomes the tag that subItem_Click reads back.
            return FillContextMenuStrip(
                ioContextMenuStrip,
                inPropertyDefinition.Category,
                inPropertyDefinition.LocalizedName,
                inPropertyDefinition,
                inPropertyDefinition.GetPaths(),
                inOnContextMenuItemClickEventHandler);
        }

        /// <summary>
        /// Support method to retrieve the context menu items for a property definition.
        /// </summary>
        /// <param name="ioContextMenuStrip">Context menu to fill.</param>
        /// <param name="inCategory">Property category.</param>
        /// <param name="inPropertyLocalizedName">Localized name of the property.</param>
        /// <param name="inTag">Tag of the created items.</param>
        /// <param name="inPropertyPath">Paths of the property.</param>
        /// <param name="inOnContextMenuItemClickEventHandler">Click handler of the created items.</param>
        /// <returns>The created menu items.</returns>
        public static List<ToolStripMenuItem> FillContextMenuStrip(
            ContextMenuStrip ioContextMenuStrip,
            PdmPropertyCategory inCategory,
            string inPropertyLocalizedName,
            object inTag,
            List<StringList> inPropertyPath,
            EventHandler inOnContextMenuItemClickEventHandler)
        {
            List<ToolStripMenuItem> result = new List<ToolStripMenuItem>();

            // Initialisation de la ressource
            System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(typeof(PdmPropertyCategory));

            // Get the string for the selected level of property
            string resourceString;
            // Unknown categories fall back to the universal property group, so every definition
            // lands under some top-level entry.
            switch (inCategory)
            {
                case PdmPropertyCategory.FunctionParameter:
                    resourceString = resourceManager.GetString("$FunctionParameter");
                    break;

                case PdmPropertyCategory.Classification:
                    resourceString = resourceManager.GetString("$Classification");
                    break;

                case PdmPropertyCategory.UniversalProperty:
                    resourceString = resourceManager.GetString("$UniversalProperty");
                    break;

                case PdmPropertyCategory.UserProperty:
                    resourceString = resourceManager.GetString("$UserProperty");
                    break;

                default:
                    resourceString = resourceManager.GetString("$UniversalProperty");
                    break;
            }

            // Creatinon of the three at the property level
            int id = FindOrCreateChildMenuItem(
                ioContextMenuStrip,
                resourceString);

            // The top-level entry is found by its text, so two categories whose resources give the
            // same text share one entry.
            ToolStripMenuItem parentMenuItem = ioContextMenuStrip.Items[id] as ToolStripMenuItem;

            // A property with several paths gets one leaf item under each path, and all of them
            // are returned; with no paths nothing is added.
            List<ToolStripMenuItem> propertyDefinitionMenuItems = MakePropertyDefinitionMenuItems(parentMenuItem, inPropertyPath);
            foreach (ToolStripMenuItem propertyDefinitionMenuItem in propertyDefinitionMenuItems)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                menuItem.Text = inPropertyLocalizedName;
                menuItem.Checked = false;
                menuItem.Click += inOnContextMenuItemClickEventHandler;
                menuItem.Tag = inTag;

                // Ajout d'un attribut
                propertyDefinitionMenuItem.DropDownItems.Add(menuItem);
                result.Add(menuItem);
            }

            // Return the list of menu item
            return result;
        }

        /// <summary>
        /// Support method to retrieve the context menu items for a property definition list.
        /// </summary>
        /// <param name="ioContextMenuStrip">Context menu to fill.</param>
        /// <param name="inDefinitions">Property definitions.</param>
        /// <param name="inOnContextMenuItemClickEventHandler">Click handler of the created items.</param>
        public static void FillContextMenuStripWithPdmPropertyDefinitions(
            ContextMenuStrip ioContextMenuStrip,
            PdmPropertyDefinitionList inDefinitions,
            EventHandler inOnContextMenuItemClickEventHandler)
        {
            // Ajoute pour chaque propriété
            foreach (IPdmPropertyDefinition propertyDefinition in inDefinitions)
            {
                FillContextMenuStripWithPdmPropertyDefinition(
                    ioContextMenuStrip,
                    propertyDefinition,
                    inOnContextMenuItemClickEventHandler);
            }
        }

        /// <summary>
        /// Support method to retrieve the context menu items for a property definition.
        /// The method creates the menu item path.
        /// </summary>
        /// <param name="inContextMenuStrip">Context menu.</param>
        /// <param name="inChildMenuItemText">Item menu text.</param>
        /// <returns>Return item position.</returns>
        private static int FindOrCreateChildMenuItem(ContextMenuStrip inContextMenuStrip,
            string inChildMenuItemText)
        {
            // Menu items iterator
            for (int id = 0; id < inContextMenuStrip.Items.Count; id++)
            {
                // Get menu item
                ToolStripMenuItem childMenuItem = inContextMenuStrip.Items[id] as ToolStripMenuItem;
                // Matching is by displayed text only, so an existing item with the same text is
                // reused instead of duplicated.
                if (childMenuItem != null && childMenuItem.Text == inChildMenuItemText)
                {
                    // Returns an index, not the item, so the caller must read it back from the
                    // same collection before adding anything else.
                    return id;
                }
            }

            // Creates the menu item
            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Text = inChildMenuItemText;

            // Ajoute l'item au menu
            inContextMenuStrip.Items.Add(menuItem);

            // Return the new item's position
            return inContextMenuStrip.Items.Count - 1;
        }

        /// <summary>
        /// Support method to retrieve the context menu items for a property definition.
        /// The method creates the menu item path.
        /// </summary>
        /// <param name="inParentMenuItem">Menu parent.</param>
        /// <param name="inChildMenuItemText">Item menu text.</param>
        /// <returns>Return item position.</returns>
        private static int FindOrCreateChildMenuItem(ToolStripMenuItem inParentMenuItem,
            string inChildMenuItemText)
        {
            // Menu items iterator
            for (int id = 0; id < inParentMenuItem.DropDownItems.Count; id++)
            {
                // Get menu item
                ToolStripMenuItem childMenuItem = inParentMenuItem.DropDownItems[id] as ToolStripMenuItem;
                // Same text match as the top-level overload, applied to a submenu's items.
                if (childMenuItem != null && childMenuItem.Text == inChildMenuItemText)
                {
                    return id;
                }
            }

            // Creates the menu
            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Text = inChildMenuItemText;

            // Ajoute l'item au menu
            inParentMenuItem.DropDownItems.Add(menuItem);

            // Return the new item's position
            return inParentMenuItem.DropDownItems.Count - 1;
        }

        /// <summary>
        /// Support method to retrieve the context menu items for a property definition.
        /// The method creates the menu item path.
        /// </summary>
        /// <param name="inParentMenuItem">Menu parent.</param>
        /// <param name="inPaths">Paths of the property.</param>
        /// <returns>The last menu item of each path.</returns>
        private static List<ToolStripMenuItem> MakePropertyDefinitionMenuItems(ToolStripMenuItem inParentMenuItem, List<StringList> inPaths)
        {
            List<ToolStripMenuItem> result = new List<ToolStripMenuItem>();

            // Path iterator
            ToolStripMenuItem lastmenuItem;
            // Each path restarts at the category item, so paths sharing a prefix share the
            // intermediate submenus.
            foreach (StringList path in inPaths)
            {
                // Recherche de l'item où accrocher la propriété
                lastmenuItem = inParentMenuItem;
                foreach (string name in path)
                {
                    // Get or Add menu item
                    int id = FindOrCreateChildMenuItem(lastmenuItem, name);
                    lastmenuItem = lastmenuItem.DropDownItems[id] as ToolStripMenuItem;
                }

                // An empty path leaves the category item itself as the place where the property
                // item is hung.
                result.Add(lastmenuItem);
            }

            return result;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdmDataGridView()
        {
            InternalConstruct();
        }

        /// <summary>
        /// Initialisation.
        /// </summary>
        /// <param name="inAreSystemFieldsVisible">Indicates whether system fields are visible.</param>
        /// <param name="inIsReadOnly">Indicates whether the grid is read only.</param>
        /// <param name="inEditingCulture">Editing culture.</param>
        public PdmDataGridView(bool inAreSystemFieldsVisible, bool inIsReadOnly, CultureInfo inEditingCulture) :
            base(inIsReadOnly, inEditingCulture)
        {
            InternalConstruct();

            // Controle de visibilite des proprietes systemes
            areSystemFieldsVisible = inAreSystemFieldsVisible;
        }

        /// <summary>
        /// Method mandatory for construction.
        /// </summary>
        private void InternalConstruct()
        {
            // Cells change only through code, so the grid cannot be edited directly by the user.
            this.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.AllowUserToResizeRows = false;
        }

        /// <summary>
        /// Indicates wether localized name is used.
        /// </summary>
        public bool UsedLocalizedName
        {
            get { return usedLocalizedName; }
            set { usedLocalizedName = value; }
        }

        /// <summary> 
        /// Gets a value indicating whether [are system field visible].
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AreSystemFieldsVisible
        {
            get { return areSystemFieldsVisible; }
            set { areSystemFieldsVisible = value; }
        }

        /// <summary>
        /// Adds the pdm property definition column.
        /// </summary>
        /// <param name="inProperty">Pdm property to add to the datagridview.</param>
        public void AddEditingColumn(IPdmPropertyDefinition inProperty)
        {
            AddEditingColumn(inProperty, inProperty);
        }

        /// <summary>
        /// Adds the pdm property definition column.
        /// </summary>
        /// <param name="inProperty">Pdm property to add to the datagridview.</param>
        /// <param name="inKey">Property definition</param>
        public int AddEditingColumn(IPdmPropertyDefinition inProperty, object inKey)
        {
            int id;
            // Function use properties are prefixed with their domain name, so the same property
            // name from different domains gets distinct headers.
            if (inProperty.Type == ZalsaNia.Kernel.TX.Properties.EnumerationPropertyType.FindEnumerationType(typeof(FunctionUseType).GUID))
            {
                id = this.AddEditingColumn(inProperty.LocalizedDomainName + "." + inProperty.LocalizedName, inProperty.Type, false, inKey);
            }
            else
            {
                id = this.AddEditingColumn(inProperty.LocalizedName, inProperty.Type, false, inKey);
            }

            // Adding a column changes which definitions are already shown, so every header menu is
            // dropped and rebuilt on demand.
            this.ResetColumnHeadersContexMenuStrip();

            return id;
        }

        /// <summary>
        /// Add a column to the grid view
        /// </summary>
        /// <param name="inColumnName">Column Name</param>
        /// <param name="inPropertyType">Type of column</param>
        /// <param name="inIsSystem">Indicates wether column is system</param>
        public int AddEditingColumn(string inColumnName, PropertyType inPropertyType, bool inIsSystem)
        {
            return AddEditingColumn(inColumnName, inPropertyType, inIsSystem, null);
        }

        /// <summary>
        /// Add a column to the grid view
        /// </summary>
        /// <param name="inColumnName">Column Name</param>
        /// <param name="inPropertyType">Type of column</param>
        /// <param name="inIsSystem">Indicates wether column is system</param>
        /// <param name="inKey">Key of the column.</param>
        public int AddEditingColumn(string inColumnName, PropertyType inPropertyType, bool inIsSystem, object inKey)
        {
            int id = AddEditingColumn(inColumnName, inPropertyType, inKey);

            // Si la propriete est systeme, on la masque si les proprietes systemes ne sont pas visibles
            if (inIsSystem && !areSystemFieldsVisible)
            {
                // The column is still added but hidden, so column indexes stay the same whether
                // system fields are shown or not.
                Columns[id].Visible = false;
            }
            return id;
        }

        /// <summary>
        /// Removes the pdm property definition column.
        /// </summary>
        /// <param name="inProperty">Pdm property to remove from the datagridview.</param>
        public void RemoveColumn(IPdmPropertyDefinition inProperty)
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                // Columns are matched by header text, so a column renamed with a domain prefix, or
                // a grid not using localized names, is not found; only the first match is removed.
                if (Columns[i].HeaderText == inProperty.LocalizedName)
                {
                    Columns.RemoveAt(i);
                    this.ResetColumnHeadersContexMenuStrip();
                    return;
                }
            }
        }

        /// <summary>
        /// Removes the column.
        /// </summary>
        /// <param name="inId">The id.</param>
        public void RemoveColumn(int inId)
        {
            // Throws if the index is out of range, since the removal is not guarded.
            Columns.RemoveAt(inId);
            this.ResetColumnHeadersContexMenuStrip();
        }

        /// <summary>
        /// Builds the column context menu.
        /// </summary>
        /// <param name="inColumnIndex">Column index</param>
        public void BuildColumnContextMenu(int inColumnIndex)
        {
            // Header menus are built lazily, once per column; a non-null menu means it is still
            // current.
            var column = Columns[inColumnIndex] as DataGridViewColumn;
            if (column == null)
            {
                return;
            }

            if (column.HeaderCell.ContextMenuStrip != null)
            {
                return;
            }

            // Retrieves the property definitions
            PdmPropertyDefinitionList definitions;
            try
            {
                // If the definitions cannot be fetched, the error is reported and the column keeps
                // no menu, so the next request tries again.
                definitions = PdmClientStore.CurrentPdmClient.GetPropertyDefinitions(PdmPropertyDefinitionVisibility.User);
            }
            catch (UndoableException ex)
            {
                Reporting.ReportError(ex.Message);
                return;
            }

            // Iterate on properties definitions
            for (int definitionId = definitions.Count - 1; definitionId >= 0; definitionId--)
            {
                // Get the current definition
                IPdmPropertyDefinition definition = definitions[definitionId];

                // Iterate on column
                foreach (DataGridViewColumn col in Columns)
                {
                    // If columns has this definition
                    if ((IPdmPropertyDefinition)col.Key == definition)
                    {
                        // Remove this definition
                        definitions.RemoveAt(definitionId);
                        // Iterating backwards lets RemoveAt run inside the loop without skipping
                        // the next definition; this leaves only properties not yet shown as
                        // columns.
                        break;
                    }
                }
            }

            ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem removeItem;
            // With three columns or fewer no Remove item is offered, so removing columns never
            // goes below that count.
            if (Columns.Count > 3)
            {
                // The column 'name' is not deletable
                IPdmPropertyDefinition universalProperty = PdmClientStore.CurrentPdmClient.FindPropertyDefinition(UniversalPropertyDefinitions.Name.Id);
                // The universal Name column cannot be removed; it is identified by its localized
                // header text.
                if (Columns[inColumnIndex].HeaderText != universalProperty.LocalizedName)
                {
                    // Item menu
                    removeItem = new ToolStripMenuItem();
                    removeItem.Text = WX.Resources.Manager.GetString("Remove");
                    contextMenuStrip.Items.Add(removeItem);
                    removeItem.Click += removeItem_Click;
                }
            }

            // Séparateur.
            ToolStripSeparator separateur = new ToolStripSeparator();
            // The separator is always added, so it is the first item when no Remove item is
            // present.
            contextMenuStrip.Items.Add(separateur);

            // Ajout de la liste des définitions
            FillContextMenuStripWithPdmPropertyDefinitions(contextMenuStrip, definitions, subItem_Click);

            // Tag of the menu for identificate the datagridview
            contextMenuStrip.Tag = column;
            // Setting the menu marks this column's menu as built until
            // ResetColumnHeadersContexMenuStrip clears it.
            column.HeaderCell.ContextMenuStrip = contextMenuStrip;
        }

        /// <summary>
        /// Method mandatory for reset the column header's context menu strip.
        /// </summary>
        public void ResetColumnHeadersContexMenuStrip()
        {
            // Clearing every menu forces BuildColumnContextMenu to rebuild each one with the
            // current set of unused definitions.
            foreach (System.Windows.Forms.DataGridViewColumn col in Columns)
            {
                col.HeaderCell.ContextMenuStrip = null;
            }
        }

        /// <summary>
        /// Removes the item_ click.
        /// </summary>
        /// <param name="inSender">The source of the event.</param>
        /// <param name="inE">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void removeItem_Click(object inSender, EventArgs inE)
        {
            // Contenu de l'item de menu
            System.Windows.Forms.ToolStripItem item = (System.Windows.Forms.ToolStripItem)inSender;

            // Contenu le menu
            ContextMenuStrip menu = item.Owner as ContextMenuStrip;

            // The current cell is cleared before the column is removed, so the grid is not left
            // pointing at a cell in a deleted column.
            CurrentCell = null;

            // Point d'enter de la recherche
            for (int i = Columns.Count - 1; i >= 0; i--)
            {
                // Comparaison des menu.
                if (Columns[i].HeaderCell.ContextMenuStrip == menu)
                {
                    this.RemoveColumn(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Adds or removes a column.
        /// </summary>
        /// <param name="inSender">The source of the event.</param>
        /// <param name="inE">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void subItem_Click(object inSender, EventArgs inE)
        {
            // Source menu
            ToolStripMenuItem item = (ToolStripMenuItem)inSender;

            // Retrieves the PDM property definitions.
            PdmPropertyDefinitionList definitions;
            try
            {
                definitions = PdmClientStore.CurrentPdmClient.GetPropertyDefinitions(PdmPropertyDefinitionVisibility.User);
            }
            catch (UndoableException ex)
            {
                Reporting.ReportError(ex.Message);
                return;
            }

            // Search on definitions
            foreach (IPdmPropertyDefinition definition in definitions)
            {
                // Items whose tag is not a PDM definition end the handler without effect.
                IPdmPropertyDefinition currentPropertyDefinition = item.Tag as IPdmPropertyDefinition;
                if (currentPropertyDefinition == null)
                    return;

                // Compare the selected PDM definition to the property definition of the item.
                if (currentPropertyDefinition.LocalizedName == definition.LocalizedName &&
                    currentPropertyDefinition.LocalizedDomainName == definition.LocalizedDomainName)
                {
                    // Add or remove the column.
                    if (item.Checked)
                    {
                        // Checked means the property is already a column; the items are created
                        // unchecked, so the add branch is the one normally taken.
                        this.RemoveColumn(definition);
                    }
                    else
                    {
                        this.AddEditingColumn(definition);
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Get select data from datagridview
        /// </summary>
        /// <param name="ioFieldLists">ioFieldLists contains selected datas</param>
        public void GetSelectedData(List<IData> ioFieldLists)
        {
            for (int rowId = 0; rowId < SelectedRows.Count; rowId++)
            {
                // A null list is skipped, so nothing is collected; rows whose tag is not IData add
                // a null entry.
                if (ioFieldLists != null)
                {
                    // add data
                    ioFieldLists.Add(SelectedRows[rowId].Tag as IData);
                }
            }
        }
    }
}
