/*
 * Builds the right-click menu of the projects tree and the icon-bar buttons for new folder, new
 * project or library, and open. ShowContextMenu keeps one ContextMenuStrip in a field and refills
 * it on each call. It appends items in a fixed order, each gated by a capability property, the
 * selected node, the client mode or a license check. Most items carry the selected PDM object in
 * Tag so their click handlers know the target, and the menu then opens at the mouse pointer. The
 * icon-bar helpers build one IconsBarItem each, choosing text and image from projectType and
 * taking Enabled from a capability property. GetShortcutIconIndex picks an image index by
 * comparing rootProject with the current client's projects or libraries root.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Forms;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Pdm.ProjectsManager
{
	public partial class ProjectsManager
	{
        #region Methods

        /// <summary>
        /// Rebuilds and shows the tree's context menu for the current selection. The order of the
        /// blocks below is the order of the items on screen, so moving a block moves its entry in
        /// the menu. A block whose condition fails adds nothing.
        /// </summary>
        private void ShowContextMenu()
        {
            // When the manager only allows projects to be selected, no context menu is built or
            // shown at all.
            if (allowsOnlyProjectsSelection)
            {
                return;
            }
            // The strip is created on the first call and kept in the field. Later calls clear it
            // before appending, so items from an earlier selection are not added to again.
            if (contextMenu == null)
            {
                contextMenu = new ContextMenuStrip();
            }
            else
            {
                contextMenu.Clear();
            }

            // The selected node is read once and reused in every node test below, so all tests see
            // the same node.
            HierarchicalNode selectedNode = SelectedNode;

            // "Empty Recycle Bin" appears only when exactly one node is selected, that node is the
            // recycle bin itself, and the bin has at least one child. The casts to object make
            // these reference comparisons, so an overloaded == operator on the node types is not
            // used.
            if (SelectedNodes != null && SelectedNodes.Count == 1 && selectedNode != null
            && (object)selectedNode == (object)recycleBinNode && (object)recycleBinNode.Nodes != null
            && recycleBinNode.Nodes.Count != 0)
            {
                // This item has no Tag, so its handler cannot take the target from the menu item.
                ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Text = Resources.Manager.GetString("Empty Recycle Bin...");
                toolStripMenuItem.Click += new EventHandler(emptyRecycleBintMenuItem_Click);
                toolStripMenuItem.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ProjectsManager), "Purge", MenuStrip.DefaultImageSize);
                toolStripMenuItem.ImageAlign = ContentAlignment.MiddleLeft;

                contextMenu.Items.Add(toolStripMenuItem);
            }

            // Each as-cast yields null when the selected object is not of that type. For an
            // ordinary project, folder and shortcut are null and project is set.
            IPdmObject pdmObject = GetSelectedObject();
            IFolder folder = pdmObject as IFolder;
            IProject project = pdmObject as IProject;
            IShortcut shortcut = pdmObject as IShortcut;
            // For a shortcut, project is replaced by the shortcut's target when that target is a
            // project, so the later project test looks at the target. Example: a shortcut to a
            // folder leaves project null.
            if (shortcut != null)
            {
                project = shortcut.Target as IProject;
            }

            // "Open" is offered only for shortcuts, and only when the selected node is none of the
            // three template root nodes. Only the node itself is compared here, not its parent.
            if (shortcut != null
			&& selectedNode != myTemplatesNode
			&& selectedNode != companyTemplatesNode
			&& selectedNode != standardTemplatesNode)
            {
                ToolStripMenuItem toolStripMenuItem25 = new ToolStripMenuItem();
                toolStripMenuItem25.Text = Resources.Manager.GetString("Open");
                toolStripMenuItem25.Click += new EventHandler(openProjectMenuItem_Click);
                toolStripMenuItem25.Tag = pdmObject;
                toolStripMenuItem25.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "OpenProject", MenuStrip.DefaultImageSize);
                toolStripMenuItem25.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem25);
            }

            if (shortcut != null
            && (object)selectedNode != (object)myTemplatesNode
            && (object)selectedNode != (object)companyTemplatesNode
            && (object)selectedNode != (object)standardTemplatesNode)
            {
                // Shortcuts whose target project is the standard project templates resource
                // project get no main-document commands. A null project counts as not being that
                // project.
                bool flag = (project != null) && project.IsStandardProjectTemplatesResourceProject;

                if (!flag)
                {
                    // The main-document commands need exactly one selected node. Each of them is
                    // also switched on or off by the current PDM client.
                    if (SelectedNodes.Count == 1)
                    {
                        if (PdmClientStore.CurrentPdmClient.ShowsOpenDocumentCommand)
                        {
                            ToolStripMenuItem toolStripMenuItem26 = new ToolStripMenuItem();
                            toolStripMenuItem26.Text = Resources.Manager.GetString("Open Main Document");
                            toolStripMenuItem26.Click += new EventHandler(openProjectMainDocumentMenuItem_Click);
                            toolStripMenuItem26.Tag = pdmObject;
                            toolStripMenuItem26.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "OpenProjectMainDocument", MenuStrip.DefaultImageSize);
                            toolStripMenuItem26.ImageAlign = ContentAlignment.MiddleLeft;
                            contextMenu.Items.Add(toolStripMenuItem26);
                        }
                        if (PdmClientStore.CurrentPdmClient.ShowsConsultDocumentCommand)
                        {
                            ToolStripMenuItem toolStripMenuItem27 = new ToolStripMenuItem();
                            toolStripMenuItem27.Text = Resources.Manager.GetString("Consult Main Document");
                            toolStripMenuItem27.Click += new EventHandler(consultProjectMainDocumentMenuItem_Click);
                            toolStripMenuItem27.Tag = pdmObject;
                            toolStripMenuItem27.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "ConsultProjectMainDocument", MenuStrip.DefaultImageSize);
                            toolStripMenuItem27.ImageAlign = ContentAlignment.MiddleLeft;
                            contextMenu.Items.Add(toolStripMenuItem27);
                        }
                    }
                }
            }

            // Whether a project or a library is created follows projectType. Both texts are wired
            // to the same handler, which receives the selected object through Tag.
            if (CanCreateProject)
            {
                ToolStripMenuItem toolStripMenuItem29 = new ToolStripMenuItem();
                if (projectType == ProjectType.WorkingProject)
                {
                    toolStripMenuItem29.Text = Resources.Manager.GetString("New Project...");
                    toolStripMenuItem29.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "NewProject", MenuStrip.DefaultImageSize);
                }
                else
                {
                    toolStripMenuItem29.Text = Resources.Manager.GetString("New Library...");
                    toolStripMenuItem29.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "NewLibrary", MenuStrip.DefaultImageSize);
                }
                toolStripMenuItem29.Click += new EventHandler(newProjectMenuItem_Click);
                toolStripMenuItem29.Tag = pdmObject;
                toolStripMenuItem29.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem29);

            }

            // Offered only in File client mode and only when the standard templates root node
            // itself is selected.
            if ((PdmClientMode)PdmClientStore.ClientMode == PdmClientMode.File)
            {
                if ((object)selectedNode == (object)standardTemplatesNode)
                {
                    {
                        ToolStripMenuItem toolStripMenuItem28 = new ToolStripMenuItem();
                        // The text and image are set only for working-project managers.
                        if (projectType == ProjectType.WorkingProject)
                        {
                            toolStripMenuItem28.Text = Resources.Manager.GetString("New Project of Standard Project Templates...");
                            toolStripMenuItem28.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "NewProject", MenuStrip.DefaultImageSize);
                        }
                        toolStripMenuItem28.Click += new EventHandler(newStandardProjectTemplatesProjectMenuItem_Click);
                        toolStripMenuItem28.Tag = pdmObject;
                        toolStripMenuItem28.ImageAlign = ContentAlignment.MiddleLeft;
                        contextMenu.Items.Add(toolStripMenuItem28);
                    }
                }
            }

            // "Create Students Projects" needs all five conditions: File client mode, an education
            // license, a working-project manager, a folder as the selected object, and exactly one
            // selected node. This item has no image.
            if ((PdmClientMode)PdmClientStore.ClientMode == PdmClientMode.File
            && LicenseManager.HasEducationLicense
            && projectType == ProjectType.WorkingProject
            && folder != null
            && SelectedNodes.Count == 1)
            {
                ToolStripMenuItem item = new ToolStripMenuItem
                {
                    Text = Resources.Manager.GetString("Create Students Projects..."),
                    Tag = pdmObject,
                    ImageAlign = ContentAlignment.MiddleLeft
                };
                item.Click += new EventHandler(createStudentProjectsMenuItem_Click);
                contextMenu.Items.Add(item);
            }

            // From here on, most items depend on a single capability property. The properties are
            // computed elsewhere in the class.
            if (CanCreateFolder)
            {
                ToolStripMenuItem toolStripMenuItem2 = new ToolStripMenuItem();
                toolStripMenuItem2.Text = Resources.Manager.GetString("New Folder");
                toolStripMenuItem2.Click += new EventHandler(newFolderMenuItem_Click);
                toolStripMenuItem2.Tag = pdmObject;
                toolStripMenuItem2.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "NewFolder", MenuStrip.DefaultImageSize);
                toolStripMenuItem2.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem2);
            }
            // Delete, Purge and Restore set no Tag, so their handlers must find their targets
            // without one.
            if (CanDelete)
            {
                ToolStripMenuItem toolStripMenuItem5 = new ToolStripMenuItem();
                toolStripMenuItem5.Text = Resources.Manager.GetString("Delete...");
                toolStripMenuItem5.Click += new EventHandler(deleteObjectMenuItem_Click);
                toolStripMenuItem5.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "Delete", MenuStrip.DefaultImageSize);
                toolStripMenuItem5.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem5);
            }
            if (CanPurge)
            {
                ToolStripMenuItem toolStripMenuItem6 = new ToolStripMenuItem();
                toolStripMenuItem6.Text = Resources.Manager.GetString("Purge...");
                toolStripMenuItem6.Click += new EventHandler(purgeObjectMenuItem_Click);
                toolStripMenuItem6.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "Purge", MenuStrip.DefaultImageSize);
                toolStripMenuItem6.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem6);
            }
            if (CanRestore)
            {
                ToolStripMenuItem toolStripMenuItem7 = new ToolStripMenuItem();
                toolStripMenuItem7.Text = Resources.Manager.GetString("Restore...");
                toolStripMenuItem7.Click += new EventHandler(restoreObjectMenuItem_Click);
                toolStripMenuItem7.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "Restore", MenuStrip.DefaultImageSize);
                toolStripMenuItem7.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem7);
            }

            if (CanAddToProjectTemplates)
            {
                ToolStripMenuItem toolStripMenuItem8 = new ToolStripMenuItem();
                toolStripMenuItem8.Text = Resources.Manager.GetString("Add to Templates...");
                toolStripMenuItem8.Click += new EventHandler(defineAsTemplateProjectMenuItem_Click);
                toolStripMenuItem8.Tag = pdmObject;
                toolStripMenuItem8.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "DefineAsTemplateProject", MenuStrip.DefaultImageSize);
                toolStripMenuItem8.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem8);
            }
            if (CanExtractFromProjectTemplates)
            {
                ToolStripMenuItem toolStripMenuItem9 = new ToolStripMenuItem();
                toolStripMenuItem9.Text = Resources.Manager.GetString("Extract From Templates");
                toolStripMenuItem9.Click += new EventHandler(extractFromProjectTemplatesMenuItem_Click);
                toolStripMenuItem9.Tag = pdmObject;
                toolStripMenuItem9.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "ExtractFromProjectTemplates", MenuStrip.DefaultImageSize);
                toolStripMenuItem9.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem9);
            }
            if (CanExportPackage)
            {
                ToolStripMenuItem toolStripMenuItem10 = new ToolStripMenuItem();
                toolStripMenuItem10.Text = Resources.Manager.GetString("Export Packages...");
                toolStripMenuItem10.Click += new EventHandler(exportMenuItem_Click);
                toolStripMenuItem10.Tag = pdmObject;
                toolStripMenuItem10.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "Export", MenuStrip.DefaultImageSize);
                toolStripMenuItem10.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem10);
            }
            if (CanCopy)
            {
                ToolStripMenuItem toolStripMenuItem11 = new ToolStripMenuItem();
                toolStripMenuItem11.Text = Resources.Manager.GetString("Copy");
                toolStripMenuItem11.Click += new EventHandler(copyMenuItem_Click);
                toolStripMenuItem11.Tag = pdmObject;
                toolStripMenuItem11.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "Copy", MenuStrip.DefaultImageSize);
                toolStripMenuItem11.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem11);
            }
            // Paste is gated by CanPasteIn called with false instead of by a property.
            if (CanPasteIn(false))
            {
                ToolStripMenuItem toolStripMenuItem12 = new ToolStripMenuItem();
                toolStripMenuItem12.Text = Resources.Manager.GetString("Paste");
                toolStripMenuItem12.Click += new EventHandler(pasteMenuItem_Click);
                toolStripMenuItem12.Tag = pdmObject;
                toolStripMenuItem12.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "Paste", MenuStrip.DefaultImageSize);
                toolStripMenuItem12.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem12);
            }

            // "Open Document" uses the same image as "Open Main Document".
            if (CanOpenDocumentProject)
            {
                ToolStripMenuItem toolStripMenuItem13 = new ToolStripMenuItem();
                toolStripMenuItem13.Text = Resources.Manager.GetString("Open Document");
                toolStripMenuItem13.Click += new EventHandler(OpenDocumentMenuItem_Click);
                toolStripMenuItem13.Tag = pdmObject;
                toolStripMenuItem13.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "OpenProjectMainDocument", MenuStrip.DefaultImageSize);
                toolStripMenuItem13.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem13);
            }

            if (CanShowObjectProperties)
            {
                ToolStripMenuItem toolStripMenuItem15 = new ToolStripMenuItem();
                toolStripMenuItem15.Text = Resources.Manager.GetString("Properties");
                toolStripMenuItem15.Click += new EventHandler(showProjectPropertiesMenuItem_Click);
                toolStripMenuItem15.Tag = pdmObject;
                toolStripMenuItem15.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "Properties", MenuStrip.DefaultImageSize);
                toolStripMenuItem15.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem15);
            }
            if (CanExportDictionary)
            {
                ToolStripMenuItem toolStripMenuItem19 = new ToolStripMenuItem();
                toolStripMenuItem19.Text = Resources.Manager.GetString("Export Dictionary...");
                toolStripMenuItem19.Click += new EventHandler(exportDictionaryMenuItem_Click);
                toolStripMenuItem19.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "ExportDictionary", MenuStrip.DefaultImageSize);
                toolStripMenuItem19.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem19);
            }

            // "Import Dictionaries" needs the root node or a folder to be selected, plus a valid
            // license for the given module. It sets no Tag.
            if ((object)selectedNode == (object)rootNode || folder != null)
            {
                if (LicenseManager.IsValid((LicenseModule)1251U))
                {
                    ToolStripMenuItem toolStripMenuItem20 = new ToolStripMenuItem();
                    toolStripMenuItem20.Text = Resources.Manager.GetString("Import Dictionaries...");
                    toolStripMenuItem20.Click += new EventHandler(importDictionariesMenuItem_Click);
                    toolStripMenuItem20.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "ImportDictionaries", MenuStrip.DefaultImageSize);
                    toolStripMenuItem20.ImageAlign = ContentAlignment.MiddleLeft;
                    contextMenu.Items.Add(toolStripMenuItem20);
                }
            }
            if (CanConfigureSecurity)
            {
                ToolStripMenuItem toolStripMenuItem21 = new ToolStripMenuItem();
                toolStripMenuItem21.Text = Resources.Manager.GetString("Security...");
                toolStripMenuItem21.Click += new EventHandler(securityMenuItem_Click);
                toolStripMenuItem21.Tag = pdmObject;
                toolStripMenuItem21.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "Security", MenuStrip.DefaultImageSize);
                toolStripMenuItem21.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem21);
            }
            // Import permission adds two items, import as replication and import as copy. They
            // share an image and differ only in text and handler.
            if (CanImportPackage)
            {
                ToolStripMenuItem toolStripMenuItem22 = new ToolStripMenuItem();
                toolStripMenuItem22.Text = Resources.Manager.GetString("Import package as replication...");
                toolStripMenuItem22.Click += new EventHandler(importAsReplicationMenuItem_Click);
                toolStripMenuItem22.Tag = pdmObject;
                toolStripMenuItem22.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "ImportPackage", MenuStrip.DefaultImageSize);
                toolStripMenuItem22.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem22);
                ToolStripMenuItem toolStripMenuItem23 = new ToolStripMenuItem();
                toolStripMenuItem23.Text = Resources.Manager.GetString("Import package as copy...");
                toolStripMenuItem23.Click += new EventHandler(importAsCopyMenuItem_Click);
                toolStripMenuItem23.Tag = pdmObject;
                toolStripMenuItem23.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "ImportPackage", MenuStrip.DefaultImageSize);
                toolStripMenuItem23.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem23);
            }
            // The Archive item sets no Tag.
            if (CanArchiveProject)
            {
                ToolStripMenuItem toolStripMenuItem24 = new ToolStripMenuItem();
                toolStripMenuItem24.Text = Resources.Manager.GetString("Archive...");
                toolStripMenuItem24.Click += new EventHandler(archiveProjectMenuItem_Click);
                toolStripMenuItem24.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "Archive", MenuStrip.DefaultImageSize);
                toolStripMenuItem24.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem24);
            }
            // This second "Restore..." uses the archive-restore handler and the "RestoreArchive"
            // image. If CanRestore and CanRestoreArchivedProject are both true, two entries with
            // the same text appear.
            if (CanRestoreArchivedProject)
            {
                ToolStripMenuItem toolStripMenuItem25 = new ToolStripMenuItem();
                toolStripMenuItem25.Text = Resources.Manager.GetString("Restore...");
                toolStripMenuItem25.Click += new EventHandler(restoreProjectMenuItem_Click);
                toolStripMenuItem25.Image = ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.ProjectsManager.ProjectsManager), "RestoreArchive", MenuStrip.DefaultImageSize);
                toolStripMenuItem25.ImageAlign = ContentAlignment.MiddleLeft;
                contextMenu.Items.Add(toolStripMenuItem25);
            }
            // Opens at the mouse pointer's current position in screen coordinates.
            contextMenu.Show(System.Windows.Forms.Cursor.Position);
        }




        #endregion Methods

        /// <summary>
        /// Picks the tree image index for a shortcut from the manager's root project and the
        /// read-only flag. Both roots are fetched from the current PDM client on every call.
        /// Example: if rootProject is the libraries root and inIsReadOnly is true, the result is
        /// readOnlyLibraryIconIndex. If rootProject matches neither root, the result is
        /// projectIconIndex whatever the flag.
        /// </summary>
        private int GetShortcutIconIndex(bool inIsReadOnly){
            // The projects root is tested first. It decides the result whenever it is the same as
            // rootProject.
            if (this.rootProject == ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.GetProjectsRootProject()){
                if (!inIsReadOnly){
                    return this.projectIconIndex;
                }
                else{
                    return this.readOnlyProjectIconIndex;
                }
            }
            else if (this.rootProject == ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.GetLibrariesRootProject()){
                if (!inIsReadOnly){
                    return this.libraryIconIndex;
                }
                else{
                    return this.readOnlyLibraryIconIndex;
                }
            }

            // Fallback for a root that is neither the projects root nor the libraries root. The
            // read-only flag is ignored here.
            return projectIconIndex;
        }

        /// <summary>
        /// Adds the "New Folder" button to the icon bar. Enabled takes CanCreateFolder's value at
        /// the moment the button is added.
        /// </summary>
        private void AddNewFolderIconsBarItem(){
            this.iconsBarItemNewFolder = new ZalsaNia.Kernel.WX.Controls.IconsBarItem();
            this.iconsBarItemNewFolder.Text = ZalsaNia.Kernel.WX.Pdm.ProjectsManager.Resources.Manager.GetString("New Folder");
            this.iconsBarItemNewFolder.ImageResource = new ZalsaNia.Kernel.WX.Controls.IconsBarItem.ImageResourceInfo(typeof(ProjectsManager).FullName, "NewFolder");
            this.iconsBarItemNewFolder.Enabled = this.CanCreateFolder;
            this.iconsBarItemNewFolder.Click += new System.EventHandler(this.iconsBarItemNewFolder_Click);
            this.iconsBar.Items.Add(this.iconsBarItemNewFolder);
        }
        /// <summary>
        /// Adds the new-project or new-library button, but only in File client mode. In other modes
        /// nothing is added and iconsBarItemNewProject is not assigned by this call.
        /// </summary>
        private void AddNewProjectIconsBarItem(){
            if (ZalsaNia.Kernel.TX.Pdm.PdmClientStore.ClientMode != ZalsaNia.Kernel.TX.Pdm.PdmClientMode.File){
                return;
            }

            this.iconsBarItemNewProject = new ZalsaNia.Kernel.WX.Controls.IconsBarItem();
            // projectType picks both the text and the image. A working-project manager gets "New
            // Project..." and NewProject, and any other type gets the library text and image.
            this.iconsBarItemNewProject.Text = this.projectType == ProjectType.WorkingProject ? ZalsaNia.Kernel.WX.Pdm.ProjectsManager.Resources.Manager.GetString("New Project...") : ZalsaNia.Kernel.WX.Pdm.ProjectsManager.Resources.Manager.GetString("New Library...");
            this.iconsBarItemNewProject.ImageResource = new ZalsaNia.Kernel.WX.Controls.IconsBarItem.ImageResourceInfo(typeof(ProjectsManager).FullName, this.projectType == ProjectType.WorkingProject ? "NewProject" : "NewLibrary");
            // Enabled is copied from CanCreateProject once, when the button is built.
            this.iconsBarItemNewProject.Enabled = this.CanCreateProject;
            // Unlike the context menu, which uses one handler for both texts, the icon bar wires a
            // different handler for projects and for libraries.
            if (this.projectType == ProjectType.WorkingProject)
            {
                this.iconsBarItemNewProject.Click += new System.EventHandler(this.iconsBarItemNewProject_Click);
            }
            else
            {
                this.iconsBarItemNewProject.Click += new System.EventHandler(this.iconsBarItemNewLibrary_Click);
            }
            this.iconsBar.Items.Add(this.iconsBarItemNewProject);
        }

        /// <summary>
        /// Adds the open-project or open-library button, with text and image chosen by projectType
        /// as for the new button. Enabled is not set here.
        /// </summary>
        private void AddOpenProjectIconsBarItem(){
            this.iconsBarItemOpenProject = new ZalsaNia.Kernel.WX.Controls.IconsBarItem();
            this.iconsBarItemOpenProject.Text = this.projectType == ProjectType.WorkingProject ? ZalsaNia.Kernel.WX.Pdm.ProjectsManager.Resources.Manager.GetString("Open Project") : ZalsaNia.Kernel.WX.Pdm.ProjectsManager.Resources.Manager.GetString("Open Library");
            this.iconsBarItemOpenProject.ImageResource = new ZalsaNia.Kernel.WX.Controls.IconsBarItem.ImageResourceInfo(typeof(ProjectsManager).FullName, this.projectType == ProjectType.WorkingProject ? "OpenProject" : "OpenLibrary");
            this.iconsBarItemOpenProject.Click += new System.EventHandler(this.iconsBarItemOpenProject_Click);
            this.iconsBar.Items.Add(this.iconsBarItemOpenProject);
        }

	}
}
