/*
 * Builds and fills a tree-and-grid view of PDM projects or libraries, with a toggle bar of icons
 * and configurable property columns. Fill drives the whole process. It creates the icon toggles,
 * then runs DeclareColumns, then MakeNodes, then sets which nodes start expanded and restores the
 * selection. DeclareColumns fills displayedProperties, which MakeNodes then reads to size each
 * row's blank cells, so columns must be declared before nodes are made. GetChildren answers either
 * from live PDM queries or, when filteredChildren is set, from that precomputed map. The checked
 * state of the template toggle decides whether template nodes stay attached under the root.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using ZalsaNia.Kernel.Automating;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Cursors;
using Object = System.Object;
using DataGridViewColumn = ZalsaNia.Kernel.WX.Controls.DataGridViewColumn;
using String = System.String;

namespace ZalsaNia.Kernel.WX.Pdm.ProjectsManager
{
	public partial class ProjectsManager : ZalsaNia.Kernel.WX.Controls.UserControl
	{
    /// <summary>
    /// Fill copies this flag into the hierarchical control, so setting it after Fill has no effect
    /// until Fill runs again.
    /// </summary>
    public bool
    ShowsPreviewIcon
    {
			get{return this.showsPreviewIcon;}
			set{this.showsPreviewIcon = value;}
    }

    /// <summary>
    /// Fill reads this once to decide whether to create the template toggle; set it before calling
    /// Fill.
    /// </summary>
    public bool
    ShowsTemplateProjectsIcon
    {
			get{return this.showsTemplateProjectsIcon;}
			set{this.showsTemplateProjectsIcon = value;}
    }

    /// <summary>
    /// Fill reads this once to decide whether to create the archived-projects toggle.
    /// </summary>
    public bool
    ShowsArchivedProjectsIcon
    {
			get{return this.showsArchivedProjectsIcon;}
			set{this.showsArchivedProjectsIcon = value;}
    }

    /// <summary>
    /// Fill reads this once to decide whether to create the projects toggle, the only toggle with a
    /// CheckedChanged handler.
    /// </summary>
    public bool
    ShowsProjectsIcon
    {
			get{return this.showsProjectsIcon;}
			set{this.showsProjectsIcon = value;}
    }

    public bool
    ChecksInAtCreation
    {
			get{return this.checksInAtCreation;}
			set{this.checksInAtCreation = value;}
    }

    /// <summary>
    /// Built lazily on first access and then kept for the life of the control, so later changes on
    /// the PDM client are not seen. It holds 23 definitions in a fixed order, and that order fixes
    /// the order of the default columns in DeclareColumns.
    /// </summary>
    private PdmPropertyDefinitionList ColumnPropertyDefinitions
    {
      get
      {
        if (this.columnPropertyDefinitions == null)
        {
          this.columnPropertyDefinitions = new PdmPropertyDefinitionList ();

          IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.ProjectType.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.Description.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.ProjectCategory.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.PartNumber.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.Author.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.Verifier.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.CreationDate.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.ModificationDate.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.SavingDate.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.DeliveryDate.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.Customer.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.CustomerIdentificationNumber.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.CustomerAddress.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.CustomerPhoneNumber.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.CustomerContact.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.CustomerEmailAddress.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.CustomerProjectDescription.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.CustomerProjectIdentificationNumber.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.LicenseProvider.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.UserLicenseModuleIdentifier.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.ContributorLicenseModuleIdentifier.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.LicensePublicKey.Id));
          this.columnPropertyDefinitions.Add (pdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.LicenseVersion.Id));
        }
        return this.columnPropertyDefinitions;
      }
    }

    /// <summary>
    /// Rebuilds displayedProperties and declares the grid columns. The Name column always comes
    /// first, followed by one column per displayed property.
    /// </summary>
    private void
    DeclareColumns ()
    {
      this.displayedProperties = new PdmPropertyDefinitionList ();

      List<ZalsaNia.Kernel.WX.Controls.PdmHierarchicalColumnDefinition> columnDefinitions = this.hierarchicalControl.GetColumnDefinitionsFromConfig ();

      // With no saved column layout, the three defaults keep their order in
      // ColumnPropertyDefinitions rather than the order tested here: PartNumber, CreationDate,
      // Customer.
      if (columnDefinitions.IsEmpty)
      {
        foreach (IPdmPropertyDefinition propertyDefinition in this.ColumnPropertyDefinitions)
        {
          if (propertyDefinition.Id == UniversalPropertyDefinitions.PartNumber.Id ||
              propertyDefinition.Id == UniversalPropertyDefinitions.Customer.Id ||
              propertyDefinition.Id == UniversalPropertyDefinitions.CreationDate.Id)
          {
            this.displayedProperties.Add (propertyDefinition);
          }
        }
      }
      else
      {
        this.displayedProperties = new PdmPropertyDefinitionList ();

        foreach (ZalsaNia.Kernel.WX.Controls.PdmHierarchicalColumnDefinition columnDefinition in columnDefinitions)
        {
          // A saved "DefaultColumn" entry is not a property id, so it is skipped instead of being
          // parsed.
          if (columnDefinition.Id == "DefaultColumn")
          {
            continue;
          }

          // Name is excluded here because it is always added as the first column below; keeping it
          // would show Name twice. Ids that parse to an empty value are also dropped.
          Gun propertyDefinitionGroundId = Gun.Parse (columnDefinition.Id);
          if (!propertyDefinitionGroundId.IsEmpty && propertyDefinitionGroundId != UniversalPropertyDefinitions.Name.Id)
          {
            // SearchPropertyDefinition is used rather than FindPropertyDefinition so that a saved
            // id which no longer resolves gives null and its column is skipped.
            IPdmPropertyDefinition propertyDefinition = PdmClientStore.CurrentPdmClient.SearchPropertyDefinition (propertyDefinitionGroundId);
            if (propertyDefinition != null)
            {
              this.displayedProperties.Add (propertyDefinition);
            }
          }
        }
      }

      ZalsaNia.Kernel.WX.Controls.HierarchicalColumnDefinitionList hierarchicalColumnDefinitions = new ZalsaNia.Kernel.WX.Controls.HierarchicalColumnDefinitionList ();

      {
        IPdmPropertyDefinition propertyDefinition = PdmClientStore.CurrentPdmClient.FindPropertyDefinition (UniversalPropertyDefinitions.Name.Id);
        hierarchicalColumnDefinitions.Add (new ZalsaNia.Kernel.WX.Controls.PdmHierarchicalColumnDefinition (propertyDefinition));
      }

      foreach (IPdmPropertyDefinition propertyDefinition in this.displayedProperties)
      {
        hierarchicalColumnDefinitions.Add (new ZalsaNia.Kernel.WX.Controls.PdmHierarchicalColumnDefinition (propertyDefinition));
      }

      this.hierarchicalControl.DeclareColumns (hierarchicalColumnDefinitions, false);
    }

    /// <summary>
    /// Entry point that populates the whole control, shown under a wait cursor. The using block
    /// disposes the WaitCursor even if a step throws.
    /// </summary>
    public void
    Fill ()
    {
      using (new WaitCursor())
      {
        // In projects-only selection mode the new-project, new-folder and open items are left out
        // of the icons bar.
        if (!this.allowsOnlyProjectsSelection)
        {
          this.AddNewProjectIconsBarItem ();
          this.AddNewFolderIconsBarItem ();
          this.AddOpenProjectIconsBarItem ();
        }

        List<ZalsaNia.Kernel.WX.Controls.IconsBarItem> iconsBarItems = new List<ZalsaNia.Kernel.WX.Controls.IconsBarItem> ();

        if (this.showsTemplateProjectsIcon)
        {
          this.iconsBarItemShowTemplates = new ZalsaNia.Kernel.WX.Controls.IconsBarItem ();
          // Label and image depend on projectType: WorkingProject gets the "Template Projects"
          // wording and image, and anything else gets "Template Libraries".
          this.iconsBarItemShowTemplates.Text = this.projectType == ProjectType.WorkingProject ? Resources.Manager.GetString ("Show Template Projects") : Resources.Manager.GetString ("Show Template Libraries");
          this.iconsBarItemShowTemplates.ImageResource = new ZalsaNia.Kernel.WX.Controls.IconsBarItem.ImageResourceInfo (typeof (ProjectsManager).FullName, this.projectType == ProjectType.WorkingProject ? "ShowTemplateProjects" : "ShowTemplateLibraries");
          this.iconsBarItemShowTemplates.Click += new EventHandler (this.iconsBarItemShowTemplates_Click);
          iconsBarItems.Add (this.iconsBarItemShowTemplates);
        }

        if (this.showsArchivedProjectsIcon)
        {
          this.iconsBarItemShowArchived = new ZalsaNia.Kernel.WX.Controls.IconsBarItem ();
          this.iconsBarItemShowArchived.Text = Resources.Manager.GetString ("Show Archived Projects");
          this.iconsBarItemShowArchived.ImageResource = new ZalsaNia.Kernel.WX.Controls.IconsBarItem.ImageResourceInfo (typeof (ProjectsManager).FullName, "ShowArchivedProjects");
          this.iconsBarItemShowArchived.Click += new EventHandler (this.iconsBarItemShowArchived_Click);
          iconsBarItems.Add (this.iconsBarItemShowArchived);
        }

        if (this.showsProjectsIcon)
        {
          this.iconsBarItemShowProjects = new ZalsaNia.Kernel.WX.Controls.IconsBarItem ();
          this.iconsBarItemShowProjects.Text = Resources.Manager.GetString ("Show Projects");
          this.iconsBarItemShowProjects.ImageResource = new ZalsaNia.Kernel.WX.Controls.IconsBarItem.ImageResourceInfo (typeof (ProjectsManager).FullName, "ShowProjects");
          this.iconsBarItemShowProjects.Click += new EventHandler (this.iconsBarItemShowProjects_Click);
          this.iconsBarItemShowProjects.CheckedChanged += new EventHandler (this.IconsBarItemShowProjects_CheckedChanged);
          iconsBarItems.Add (this.iconsBarItemShowProjects);
        }

        // The toggles go to the control as one batch, and only if at least one was created. Their
        // starting states are set after they are added: templates and archived off, projects on.
        if (!iconsBarItems.IsEmpty)
        {
          this.hierarchicalControl.AddIconsBarItem (iconsBarItems);

          if (this.iconsBarItemShowTemplates != null)
          {
            this.iconsBarItemShowTemplates.Checked = false;
          }

          if (this.iconsBarItemShowArchived != null)
          {
            this.iconsBarItemShowArchived.Checked = false;
          }

          if (this.iconsBarItemShowProjects != null)
          {
            this.iconsBarItemShowProjects.Checked = true;
          }
        }

        this.hierarchicalControl.ShowsPreviewIcon = this.showsPreviewIcon;

        // Order matters here. MakeNodes pads rows using the displayedProperties list that
        // DeclareColumns has just rebuilt.
        this.DeclareColumns ();
        this.MakeNodes ();
        this.hierarchicalControl.UpdateContent ();

        // recycleBinNode is always created by MakeNodes, so it is never null here.
        this.recycleBinNode.IsExpanded = false;

        // When templates are hidden, for example when the toggle was just set unchecked in this
        // same call, my and company templates collapse and standard templates expand. A later
        // toggle then shows them in that state. Each node is null-checked because it is only
        // created when its project exists or the user's status or licence allows it.
        if (this.iconsBarItemShowTemplates == null || !this.iconsBarItemShowTemplates.Checked)
        {
          if (this.myTemplatesNode != null)
          {
            this.myTemplatesNode.IsExpanded = false;
          }

          if (this.companyTemplatesNode != null)
          {
            this.companyTemplatesNode.IsExpanded = false;
          }

          if (this.standardTemplatesNode != null)
          {
            this.standardTemplatesNode.IsExpanded = true;
          }
        }

        this.SelectLastSelectedProject ();

        this.UpdateControlsPosition ();
      }
    }

    /// <summary>
    /// Chooses the sort column and order. It uses the grid's current sort if there is one.
    /// Otherwise it uses values saved in Config under keys that start with the root project's
    /// ObjectId.
    /// </summary>
    private void
    Sort ()
    {
      int columnIndex = this.DataGridTreeView.SortedColumn != null ? this.DataGridTreeView.SortedColumn.Index : Config.GetIntValue (typeof (ProjectsManager), this.rootProject.ObjectId + "_SortedColumn", -1);
      SortOrder sortOrder = this.DataGridTreeView.SortedColumn != null ? this.DataGridTreeView.SortOrder : (SortOrder) (Config.GetIntValue (typeof (ProjectsManager), this.rootProject.ObjectId + "_SortOrder", 0));

      // Example: with 5 columns, a saved index of 3 sorts by column 3 in the saved order. A saved
      // -1, or 7, falls back to column 0 in ascending order. With no columns at all, nothing is
      // sorted.
      if (columnIndex >= 0 && columnIndex < this.DataGridTreeView.ColumnCount)
      {
        DataGridViewColumn elementToSortBy = this.DataGridTreeView.GetColumn (columnIndex);
        this.hierarchicalControl.Sort (elementToSortBy, sortOrder);
      }
      else if (this.DataGridTreeView.ColumnCount > 0)
      {
        DataGridViewColumn elementToSortBy = this.DataGridTreeView.GetColumn (0);
        if (elementToSortBy != null)
        {
          this.hierarchicalControl.Sort (elementToSortBy, SortOrder.Ascending);
        }
      }
    }

    /// <summary>
    /// Returns the children of a tree key. With no filter, a node object gives its AllObjects, and
    /// the string key "recycleBinNode" gives shortcuts to deleted projects or libraries. Any other
    /// key throws ArgumentException.
    /// </summary>
    private System.Collections.Generic.IEnumerable<IPdmObject>
    GetChildren (Object inParent)
    {
			if (this.filteredChildren == null)
			{
				INodeObject parentObject = inParent as INodeObject;
				if (parentObject != null)
				{
					return parentObject.AllObjects;
				}

				// This string must match the key MakeNodes gives the recycle bin node. Other
				// string keys, such as the standard templates key, are not accepted here.
				string parentString = inParent as string;
				if (parentString != null && parentString == "recycleBinNode")
				{
					List<IProject> deletedProjects = null;
					// The root project is compared with the client's projects root and libraries
					// root to choose which deleted set to list.
					if (this.rootProject == PdmClientStore.CurrentPdmClient.GetProjectsRootProject ())
					{
						deletedProjects = PdmClientStore.CurrentPdmClient.GetAllDeletedProjects ();
					}
					else if (this.rootProject == PdmClientStore.CurrentPdmClient.GetLibrariesRootProject ())
					{
						deletedProjects = PdmClientStore.CurrentPdmClient.GetAllDeletedLibraries ();
					}

					List<IShortcut> shortcuts = new List<IShortcut>();
					foreach (IProject project in deletedProjects)
					{
						// Deleted projects appear through their Shortcut objects rather than as
						// the projects themselves.
						shortcuts.Add(project.Shortcut);
					}

					return shortcuts;
				}

				throw new ArgumentException ("ProjectsManager.GetChildren : Invalid type of inParent");
			}
			else
			{
				// In filtered mode, a key missing from the map leaves children null, so the caller
				// gets null rather than an empty sequence.
				Set<IPdmObject> children;
				this.filteredChildren.TryGetValue (inParent, out children);
				return children;
			}
    }

    /// <summary>
    /// Rebuilds the node tree from scratch under one root node. The root holds the recycle bin, any
    /// template folders the user may see, and the root project's own children. Nodes for hidden
    /// templates are still built and kept in fields, so they exist even while detached.
    /// </summary>
    private void
    MakeNodes ()
    {
      this.hierarchicalControl.Nodes.Clear ();

      // isbn10Values pads each synthetic row after its name with one value per displayed column.
      // For example, with 3 displayed properties the root row becomes the name plus 3 empty
      // strings. With none displayed it stays null and rows carry only the name.
      List<Object> isbn10Values = this.displayedProperties.IsEmpty ? null : new List<Object> (this.displayedProperties.Count, String.Empty);

      String projectsOrLibrariesRootProjectName = String.Empty;

      // If the root project is neither the projects root nor the libraries root, the root row's
      // label stays empty.
      if (this.rootProject == PdmClientStore.CurrentPdmClient.GetProjectsRootProject ())
      {
        projectsOrLibrariesRootProjectName = Resources.Manager.GetString ("Projects");
      }
      else if (this.rootProject == PdmClientStore.CurrentPdmClient.GetLibrariesRootProject ())
      {
        projectsOrLibrariesRootProjectName = Resources.Manager.GetString ("Libraries");
      }

      List<Object> rootNodeValues = new List<Object> ();
      rootNodeValues.Add (projectsOrLibrariesRootProjectName);
      if (isbn10Values != null)
      {
        rootNodeValues.AddRange (isbn10Values);
      }

      this.rootNode = MakeNode (this.rootProject, rootNodeValues, this.rootNodeIconIndex);
      this.rootNode.IsExpanded = true;
      this.hierarchicalControl.Nodes.Add (this.rootNode);

      // First add the recycle bin
      List<Object> recycleBinValues = new List<Object>();
      recycleBinValues.Add (InternalResources.Manager.GetString ("Recycle bin"));
      if (isbn10Values != null)
      {
        recycleBinValues.AddRange (isbn10Values);
      }
      // The string key is what GetChildren recognises to list deleted items, so the two must stay
      // identical.
      this.recycleBinNode = this.MakeNode ("recycleBinNode", recycleBinValues, this.recycleBinIconIndex);

      this.rootNode.Nodes.Add (this.recycleBinNode);
      this.MakeNodes (this.recycleBinNode, this.GetChildren ("recycleBinNode"), false);

			IProject myProjectTemplatesProject = PdmClientStore.CurrentPdmClient.GetMyProjectTemplatesProject ();
      if (myProjectTemplatesProject != null)
      {
				List<Object> myTemplatesNodeValues = new List<Object> ();
				myTemplatesNodeValues.Add (myProjectTemplatesProject.GetTextToDisplay (true));
        if (isbn10Values != null)
        {
          myTemplatesNodeValues.AddRange (isbn10Values);
        }
				this.myTemplatesNode = this.MakeNode (myProjectTemplatesProject, myTemplatesNodeValues, this.templatesFolderIconIndex);
        this.rootNode.Nodes.Add (this.myTemplatesNode);
				// The folder is filled before it may be detached below, so it is complete whenever
				// the template toggle adds it back.
				this.MakeNodes (this.myTemplatesNode, this.GetChildren (myProjectTemplatesProject), false);

        if (this.iconsBarItemShowTemplates == null || !this.iconsBarItemShowTemplates.Checked)
        {
          this.rootNode.Nodes.Remove (this.myTemplatesNode);
        }
      }

      // Company templates are only looked up on a non-local client.
      if (!PdmClientStore.CurrentPdmClient.IsLocal)
      {
				IProject companyProjectTemplatesProject = PdmClientStore.CurrentPdmClient.GetCompanyProjectTemplatesProject ();
        if (companyProjectTemplatesProject != null)
        {
					List<Object> companyTemplatesNodeValues = new List<Object> ();
					companyTemplatesNodeValues.Add (companyProjectTemplatesProject.GetTextToDisplay (true));
          if (isbn10Values != null)
          {
						companyTemplatesNodeValues.AddRange (isbn10Values);
          }
					this.companyTemplatesNode = this.MakeNode (companyProjectTemplatesProject, companyTemplatesNodeValues, this.templatesFolderIconIndex);
          this.rootNode.Nodes.Add (this.companyTemplatesNode);
					this.MakeNodes (this.companyTemplatesNode, this.GetChildren (companyProjectTemplatesProject), false);

          if (this.iconsBarItemShowTemplates == null || !this.iconsBarItemShowTemplates.Checked)
          {
            this.rootNode.Nodes.Remove (this.companyTemplatesNode);
          }
        }
      }

      // Standard templates appear only for administrators or users holding the
      // ProjectTemplateEditing licence module.
      if (PdmClientStore.UserStatus == UserStatus.Administrator || LicenseManager.IsValid (LicenseModule.ProjectTemplateEditing))
      {
        List<Object> standardTemplatesNodeValues = new List<Object> ();
        standardTemplatesNodeValues.Add (Dictionary.GetString ("$ZalsaNia.Kernel.TX.Pdm.StandardTemplates"));
        if (isbn10Values != null)
        {
          standardTemplatesNodeValues.AddRange (isbn10Values);
        }
        // This node is keyed by a plain string and attached to the root only if templates are
        // shown. Its children are added here directly, since GetChildren would reject this key.
        this.standardTemplatesNode = this.MakeNode ("standardTemplatesTreeNode", standardTemplatesNodeValues, this.templatesFolderIconIndex);

        if (this.iconsBarItemShowTemplates != null && this.iconsBarItemShowTemplates.Checked)
        {
          this.rootNode.Nodes.Add (this.standardTemplatesNode);
        }

        List<IProject> standardProjects = PdmClientStore.CurrentPdmClient.GetStandardProjectTemplateProjects ();
        Set<IPdmObject> allowedProjects = null;
        // In filtered mode, only standard projects listed among the root project's filtered
        // children are kept. If the root project has no entry, none are kept.
        if (this.filteredChildren != null)
        {
          this.filteredChildren.TryGetValue (this.rootProject, out allowedProjects);
        }

        foreach (IProject project in standardProjects)
        {
          if (this.filteredChildren == null || (allowedProjects != null && allowedProjects.Contains (project)))
          {
            List<Object> standardProjectsNodeValues = new List<Object> ();
            standardProjectsNodeValues.Add (project.GetName ());
            if (isbn10Values != null)
            {
              standardProjectsNodeValues.AddRange (isbn10Values);
            }
            // The icon index depends on whether the project sits in a read-only project where
            // changes are not allowed.
            ZalsaNia.Kernel.WX.Controls.HierarchicalNode standardProjectsNode = this.MakeNode (project, standardProjectsNodeValues, GetShortcutIconIndex (project.IsInReadOnlyProjectAndModificationNotAllowed));

            // Deleted standard projects are placed in the recycle bin instead of the standard
            // templates folder.
            if (project.IsDeleted)
            {
              this.recycleBinNode.Nodes.Add (standardProjectsNode);
            }
            else
            {
              this.standardTemplatesNode.Nodes.Add (standardProjectsNode);
            }

            this.MakeNodes (standardProjectsNode, this.GetChildren (project), false);
          }
        }
      }

      // The root project's children are passed with a null parent and true, unlike every earlier
      // call, which passes a node and false.
      this.MakeNodes (null, this.GetChildren (this.rootProject), true);
    }

    /// <summary>
    /// Every node made here expands on double-click and gets its state image through
    /// UpdateStateImageIndex before it is returned.
    /// </summary>
    private ZalsaNia.Kernel.WX.Controls.HierarchicalNode
    MakeNode (Object inKey, List<Object> inValues, Int32 inImageIndex)
    {
      ZalsaNia.Kernel.WX.Controls.HierarchicalNode hierarchicalNode = new ZalsaNia.Kernel.WX.Controls.HierarchicalNode (inKey, inValues, inImageIndex);
      hierarchicalNode.DoesDoubleClickExpand = true;
      this.UpdateStateImageIndex (hierarchicalNode);
      return hierarchicalNode;
    }
	}
}
