/*
 * Imports packages into a folder or project, opens projects, collects nested projects and handles
 * the tree's events: selection, label editing, keyboard shortcuts, lazy child loading, filtering
 * and context menu commands. Most handlers act on the selected node or nodes, call the current PDM
 * client from PdmClientStore, and then rebuild or refresh the affected part of the hierarchical
 * control. Children are created on demand by replacing a placeholder node. An active filter
 * rebuilds the tree from the filteredChildren map, which holds only matching objects and their
 * ancestors. Label edits, sorting and key handling all work from the same selected node state.
 */
namespace ZalsaNia.Kernel.WX.Pdm.ProjectsManager
{
  using System;
  using System.ComponentModel;
  using System.Linq;
  using System.Resources;
  using System.Windows.Forms;
  using ZalsaNia.Kernel.SX;
  using ZalsaNia.Kernel.SX.Automation;
  using ZalsaNia.Kernel.SX.Collections.Generic;
  using ZalsaNia.Kernel.SX.Diagnostics;
  using ZalsaNia.Kernel.SX.Drawing;
  using ZalsaNia.Kernel.SX.IO;
  using ZalsaNia.Kernel.SX.UI;
  using ZalsaNia.Kernel.SX.Windows;
  using ZalsaNia.Kernel.TX.Pdm;
  using ZalsaNia.Kernel.TX.Pdm.Security;
  using ZalsaNia.Kernel.TX.Properties.Conditions;
  using ZalsaNia.Kernel.WX.Commands;
  using ZalsaNia.Kernel.WX.Controls;
  using ZalsaNia.Kernel.WX.Cursors;
  using WaitCursor = ZalsaNia.Kernel.WX.Cursors.WaitCursor;

  /// <summary>
  /// ProjectsManager is the control to manage the projects resource.
  /// <img src="~/images/WX/ProjectsManager.ProjectsManager.png"  />
  /// </summary>
  public partial class ProjectsManager : ZalsaNia.Kernel.WX.Controls.UserControl
  {
    /// <summary>
    /// Imports a package as a replication into the folder or project behind the given node, then
    /// rebuilds the tree: the whole tree when the target is the root node, otherwise only the
    /// target node's children.
    /// </summary>
    private void ImportAsReplication(HierarchicalNode inTargetNode)
    {
      // The node key is taken as a folder first; any other key is cast to IProject, which leaves
      // the container null when the key is neither.
      INodeObject targetContainer = null;
      if (inTargetNode.Key is IFolder folder)
        targetContainer = folder;
      else
        targetContainer = inTargetNode.Key as IProject;

      PdmClientStore.CurrentPdmClient.ImportPackageAsReplication(null, targetContainer, true);

      // The root node is refreshed through the parameterless MakeNodes and UpdateContent, which
      // rebuild the whole content; any other node only has its own children rebuilt.
      if (inTargetNode == this.rootNode)
      {
        MakeNodes();
        this.hierarchicalControl.UpdateContent(true);
        this.rootNode.TreeNode.Expand();
      }
      else
      {
        // Existing children are cleared before MakeNodes so the imported objects are not added
        // next to the old nodes, then only this node is passed to UpdateContent.
        inTargetNode.Nodes.Clear();
        MakeNodes(inTargetNode, targetContainer.AllObjects);
        this.hierarchicalControl.UpdateContent(new HierarchicalNodeList { inTargetNode }, true);
        inTargetNode.TreeNode.Expand();
      }
    }

    /// <summary>
    /// Same flow as ImportAsReplication, but the package is imported as a copy; the refresh of the
    /// root or of the target node is identical.
    /// </summary>
    private void ImportAsCopy(HierarchicalNode inTargetNode)
    {
      INodeObject targetContainer = null;
      if (inTargetNode.Key is IFolder folder)
        targetContainer = folder;
      else
        targetContainer = inTargetNode.Key as IProject;

      PdmClientStore.CurrentPdmClient.ImportPackageAsCopy(null, targetContainer, true, false, true);

      if (inTargetNode == this.rootNode)
      {
        MakeNodes();
        this.hierarchicalControl.UpdateContent(true);
        this.rootNode.TreeNode.Expand();
      }
      else
      {
        inTargetNode.Nodes.Clear();
        MakeNodes(inTargetNode, targetContainer.AllObjects);
        this.hierarchicalControl.UpdateContent(new HierarchicalNodeList { inTargetNode }, true);
        inTargetNode.TreeNode.Expand();
      }
    }

    /// <summary>
    /// The controls position must be updated when the ProjectsManager is resized (OnResize) and
    /// just after the ProjectsManager is displayed or undisplayed.
    /// Mainly because the ProjectsManager height may not be yet correct at this moment.
    /// </summary>
    public void UpdateControlsPosition()
    {
      // The top margin of 2 is scaled to the display DPI, so at a 150% scale factor the bar sits
      // about 3 pixels down.
      int topOffset = DpiHelper.MultiplyByScaleFactor(2);
      this.iconsBar.Top = topOffset;
      this.iconsBar.Left = 0;

      // The top panel is given the icon bar's width each time positions are updated.
      this.panelTopControl.Width = this.iconsBar.Width;
    }

    /// <summary>
    /// Opens each selected projects.
    /// </summary>
    /// <returns>true if opened</returns>
    public bool OpenSelectedProjects()
    {
      // Set when at least one selected project qualifies; only then is ProjectOpen raised.
      bool projectOpen = false;

      List<IPdmObject> selectedPdmObjects = GetSelectedObjects();
      foreach (IPdmObject pdmObject in selectedPdmObjects)
      {
        // Only projects are handled, and the standard project templates resource project is
        // skipped; folders and shortcuts in the selection are ignored.
        if (pdmObject is IProject project && !project.IsStandardProjectTemplatesResourceProject)
        {
          // Check project's license
          if (!project.IsUserLicenseValid(out string requiredLicense, out string requiredLicenseName))
          {
            // The first project whose user license is invalid stops the loop with false, so
            // ProjectOpen is not raised even when earlier projects in the selection were already
            // opened.
            string message = project.IsLibraryProject
              ? "License {0} is required to use {1} library."
              : "License {0} is required to use {1} project.";

            Reporting.ReportInformation(ZalsaNia.Kernel.SX.String.TranslateAndFormat(Resources.Manager, message, requiredLicenseName + " (" + requiredLicense + ")", project.GetTextToDisplay(false)));
            return false;
          }

          // The root project is not opened here but still counts as opened, so selecting it alone
          // still raises ProjectOpen and returns true.
          if (!project.IsRootProject)
          {
            project.Open();
          }

          projectOpen = true;
        }
      }

      if (projectOpen)
      {
        OnProjectOpen(EventArgs.Empty);
        return true;
      }

      return false;
    }

    private void OpenRootProject()
    {
      // Assumes the root node's key is an IProject; the cast throws otherwise.
      IProject rootProject = (IProject)this.rootNode.Key;
      rootProject.Open();
    }

    /// <summary>
    /// Collects project ids below the container with the id-list overload, then resolves them in
    /// one vault search. The result is read in the same order as the ids, so a null at index i is
    /// reported with the id at index i and ends the call with an exception.
    /// </summary>
    private void GetDeepChildProjects(INodeObject inContainer, List<IProject> ioProjects, bool inIncludeStandardProjectTemplates)
    {
      // gets the Projects
      IPdmClient client = PdmClientStore.CurrentPdmClient;
      PdmObjectIdList projectsId = new PdmObjectIdList();

      GetDeepChildProjects(inContainer, projectsId, inIncludeStandardProjectTemplates);

      List<IPdmObject> result = client.SearchObjectsInVault(projectsId);
      for (int i = 0; i < result.Count; i++)
      {
        IProject project = (IProject)result[i];
        if (project == null)
          throw new Exception("Unable to find this project: " + projectsId[i].GetIdentifyingString());

        ioProjects.Add(project);
      }
    }

    /// <summary>
    /// Walks the container recursively: shortcuts add their target id when it is not empty, and
    /// folders are descended into. Standard project templates resource projects are added
    /// themselves and descended into only when inIncludeStandardProjectTemplates is true. Other
    /// projects met directly in a container are not added, and duplicate ids are not filtered here.
    /// </summary>
    private void GetDeepChildProjects(INodeObject inContainer, PdmObjectIdList ioProjectIds, bool inIncludeStandardProjectTemplates)
    {
      foreach (IPdmObject pdmObject in inContainer.AllObjects)
      {
        if (pdmObject is IShortcut shortcut)
        {
          if (!shortcut.TargetId.IsEmpty)
          {
            ioProjectIds.Add(shortcut.TargetId);
          }
        }
        else if (pdmObject is IFolder folder)
        {
          GetDeepChildProjects(folder, ioProjectIds, inIncludeStandardProjectTemplates);
        }
        else if (pdmObject is IProject project && project.IsStandardProjectTemplatesResourceProject)
        {
          ioProjectIds.Add(project.ObjectId);
          if (inIncludeStandardProjectTemplates)
          {
            GetDeepChildProjects(project, ioProjectIds, inIncludeStandardProjectTemplates);
          }
        }
      }
    }

    #region Events

    /// <summary>
    /// Raises SelectedNodeChanged first, then re-evaluates whether the new project and new folder
    /// buttons can be used for the new selection; the null checks cover an icon bar without these
    /// items.
    /// </summary>
    protected virtual void OnSelectedNodeChanged(EventArgs e)
    {
      this.SelectedNodeChanged?.Invoke(this, e);

      if (this.iconsBarItemNewProject != null)
      {
        this.iconsBarItemNewProject.Enabled = this.CanCreateProject;
      }

      if (this.iconsBarItemNewFolder != null)
      {
        this.iconsBarItemNewFolder.Enabled = this.CanCreateFolder;
      }
    }

    protected virtual void OnTreeViewMouseDoubleClick(DataGridViewCellMouseEventArgs e)
    {
      this.TreeViewMouseDoubleClick?.Invoke(this, e);
    }

    protected virtual void OnDataGridViewCellMouseDoubleClick(DataGridViewCellMouseEventArgs e)
    {
      this.DataGridViewCellMouseDoubleClick?.Invoke(this, e);
    }

    // controls position must be updated when the ProjectsManager is resized (OnResize) and just after the ProjectsManager is displayed or undisplayed
    // mainly because the ProjectsManager height may not be yet correct at this moment.
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      UpdateControlsPosition();
    }

    protected virtual void OnProjectOpen(EventArgs e)
    {
      this.ProjectOpen?.Invoke(this, e);
    }

    protected virtual void OnProjectPropertiesShown(EventArgs e)
    {
      this.ProjectPropertiesShown?.Invoke(this, e);
    }

    protected virtual void OnProjectMainDocumentOpened(EventArgs e)
    {
      this.ProjectMainDocumentOpened?.Invoke(this, e);
    }

    private void dataGridTreeView_SelectedNodeChanged(object sender, EventArgs e)
    {
      OnSelectedNodeChanged(EventArgs.Empty);
    }

    private void dataGridTreeView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
    {
      // A row index of -1 is the column header row, so a right press there builds the column menu
      // rather than the row context menu.
      if (e.Button == MouseButtons.Right && e.RowIndex == -1)
      {
        BuildColumnContextMenu(e.ColumnIndex);
      }
    }

    private void dataGridTreeView_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
    {
      // The row context menu is shown when the right button is released over a data row; header
      // clicks are handled on press instead.
      if (e.RowIndex != -1 && e.Button == MouseButtons.Right)
      {
        ShowContextMenu();
      }
    }

    /// <summary>
    /// When a drag leaves the control, the displayed properties list is rebuilt in the order of the
    /// Columns collection, keeping only columns whose key is a PDM property definition.
    /// </summary>
    private void hierarchicalControl_DragLeave(object sender, EventArgs e)
    {
      this.displayedProperties.Clear();
      foreach (HierarchicalColumnDefinition column in hierarchicalControl.Columns)
      {
        if (column.Key is IPdmPropertyDefinition pdmPropertyDefinition)
        {
          this.displayedProperties.Add(pdmPropertyDefinition);
        }
      }
    }

    private void dataGridTreeView_TreeViewMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      OnTreeViewMouseDoubleClick(e);
    }

    private void dataGridTreeView_DataGridViewCellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      OnDataGridViewCellMouseDoubleClick(e);
    }

    /// <summary>
    /// The label of the project is edited but not yet modified.
    /// We only modify the name field of the Project, the path remain the same.
    /// </summary>
    private void TreeView_BeforeLabelEditing(object sender, NodeLabelEditEventArgs e)
    {
      // Without a selected node there is nothing to resolve, and the edit is left to proceed
      // unchanged.
      if (this.SelectedNode == null)
      {
        return;
      }

      // The edited object is resolved in order folder, shortcut target, then project; a later
      // match overwrites an earlier one, and any other key cancels the edit.
      HierarchicalNode node = this.SelectedNode;
      IPdmObject project = null;

      if (node.Key is IFolder folder)
        project = folder;

      if (node.Key is IShortcut shortcut)
        project = shortcut.Target;

      if (node.Key is IProject project1)
        project = project1;

      if (node == null || project == null)
      {
        e.CancelEdit = true;
        return;
      }

      try
      {
        // The object may refuse editing; its message is reported only when not empty, and the edit
        // is cancelled either way. An exception is handled the same way.
        if (!project.NotifyEditString(out string errorMessage))
        {
          if (!string.IsNullOrEmpty(errorMessage))
          {
            Reporting.ReportError(errorMessage);
          }
          e.CancelEdit = true;
          return;
        }
      }
      catch (Exception ex)
      {
        if (ex.Message != string.Empty)
        {
          Reporting.ReportError(ex.Message);
        }
        e.CancelEdit = true;
        return;
      }

      // gets the string the user has to edit. This can be different from the value that will be displayed after edition.
      node.Values[0] = project.GetTextToEdit();

      // prevents the changes of edition from being hidden by filter
      if (this.hierarchicalControl.FilterDefinitionChecked)
      {
        // The filter checkbox stays off after the edit; nothing in the label edit handlers turns
        // it back on.
        this.hierarchicalControl.FilterDefinitionChecked = false;
      }
    }

    /// <summary>
    /// The label of the project has been edited.
    /// We only modify the name field of the Project, the path remain the same.
    /// </summary>
    private void TreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
    {
      // In WinForms a null label means the user cancelled or left the text unchanged, so the edit
      // is cancelled without touching the object.
      HierarchicalNode node = this.SelectedNode;
      string newName = e.Label;

      if (node == null || newName == null)
      {
        e.CancelEdit = true;
        return;
      }

      try
      {
        // The object to rename is the folder, else the shortcut's target, else the node's project;
        // project stays null for a folder, so only one of the save paths below runs.
        IPdmObject objectToEdit = null;
        IProject project = null;
        IFolder folder = node.Key as IFolder;
        if (folder != null)
        {
          objectToEdit = folder;
        }
        else if (node.Key is IShortcut shortcut)
        {
          project = shortcut.Target as IProject;
          objectToEdit = shortcut.Target;
        }

        if (objectToEdit == null)
        {
          project = node.Key as IProject;
          objectToEdit = project;
        }

        if (objectToEdit == null)
        {
          return;
        }

        // Renaming needs the Managing right and, when that holds, a modification password prompt;
        // a refused password cancels silently, a missing right cancels with a warning.
        if (objectToEdit.HasPermission(TX.Pdm.Security.Right.Managing, out string errorMessage))
        {
          List<IPdmObject> pdmObjects = new List<IPdmObject>();
          pdmObjects.Add(objectToEdit);
          if (!PdmClientStore.CurrentPdmClient.AskModificationPassword(pdmObjects, false))
          {
            e.CancelEdit = true;
            return;
          }
        }
        else
        {
          Reporting.ReportWarning(errorMessage);
          e.CancelEdit = true;
          return;
        }

        // modifies edited string
        objectToEdit.SetEditedString(newName);
        // The first cell shows the entered name right away, and Invalidate repaints it before the
        // vault call.
        node.Values[0] = newName;
        this.hierarchicalControl.Invalidate();

        // Folders are checked in and projects saved so the new name is stored; a shortcut whose
        // target is not a project is renamed, but neither call runs for it.
        if (folder != null)
        {
          PdmClientStore.CurrentPdmClient.CheckIn(folder, false, false, true);
        }
        else if (project != null)
        {
          PdmClientStore.CurrentPdmClient.Save(project, false, false, true, true);
        }

        UpdateStateImageIndex(node);

        // refresh sorting after edit
        ZalsaNia.Kernel.SX.UI.Application.Idle += this.Application_Idle_Sort;
      }
      catch (Exception ex)
      {
        e.CancelEdit = true;
        if (ex.Message != string.Empty)
        {
          Reporting.ReportError(ex.Message);
        }
      }
    }

    /// <summary>
    /// Detaches itself before sorting so the sort runs once, on the first idle after a rename,
    /// rather than on every idle event.
    /// </summary>
    private void Application_Idle_Sort(object sender, EventArgs e)
    {
      ZalsaNia.Kernel.SX.UI.Application.Idle -= this.Application_Idle_Sort;

      this.Sort();
    }

    /// <summary>
    /// Returning false while the search box has focus keeps Enter and other dialog keys from being
    /// handled as commands here.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
      // exclude a search in progress
      if (this.hierarchicalControl.TextBoxSearchFocused)
      {
        return false;
      }

      // do not process the [enter] key because a dialog may be opened (cf. TS-4043)
      if (keyData == Keys.Return && this.OpenSelectedProjects())
      {
        // Enter is consumed only when a project was opened; otherwise it falls through to the base
        // handling.
        return true;
      }

      return base.ProcessDialogKey(keyData);
    }

    /// <summary>
    /// Handles shortcut keys before the focused child control sees them; returning true consumes
    /// the key.
    /// </summary>
    protected override bool ProcessKeyPreview(ref Message m)
    {
      if (m.Msg == 0x0100) // WM_KEYDOWN
      {
        switch ((Keys)(int)m.WParam)
        {
          case Keys.Delete:
            // The flag passed to DeleteOrPurgeSelectedObjects is false only when Shift alone is
            // held, so Shift+Delete takes its other path.
            if (this.SelectedNodes.Count > 0 && this.CanDelete)
            {
              this.DeleteOrPurgeSelectedObjects(ModifierKeys != Keys.Shift);
              return true;
            }
            break;
          case Keys.C:
            // ModifierKeys must equal Control exactly, so Ctrl+Shift+C or Ctrl+Alt+C is not
            // treated as copy.
            if (ModifierKeys == Keys.Control && this.CanCopy)
            {
              this.CopySelectedObjects();
              return true;
            }
            break;
          case Keys.V:
            // Pasting into the selected object needs CanPasteIn(true) and Control alone; Ctrl+V
            // with extra modifiers is ignored.
            if (ModifierKeys == Keys.Control && this.CanPasteIn(true))
            {
              this.PasteInSelectedObject();
              return true;
            }
            break;
        }
      }
      else if (m.Msg == 0x0101) // WM_KEYUP
      {
        Keys key = (Keys)(int)m.WParam;
        // The Apps key opens the context menu on release but is not consumed, so the base preview
        // still runs.
        if (key == Keys.Apps)
        {
          ShowContextMenu();
        }
      }

      return base.ProcessKeyPreview(ref m);
    }

    /// <summary>
    /// Checks the Read right on the object of the first requested node. Without it the request is
    /// cancelled, and a warning is shown only if showsWarningMessages is set. UpdateNodes is called
    /// after the check in both cases.
    /// </summary>
    private void HierarchicalControl_ChildrenNodesNeeded(object sender, HierarchicalNodeListEventArgs e)
    {
      using (new WaitCursor())
      {
        // Only the first node of the request is looked at; a key that is not an INodeObject gives
        // a null context, which skips the check and makes UpdateNodes do nothing.
        INodeObject context = e.Nodes[0].Key as INodeObject;
        if (context != null && !context.HasPermission(TX.Pdm.Security.Right.Read, out string errorMessage))
        {
          if (this.showsWarningMessages)
          {
            Reporting.ReportWarning(errorMessage);
          }

          e.Cancel = true;
        }

        UpdateNodes(e.Nodes[0], context);
      }
    }

    /// <summary>
    /// Builds children lazily. Only when the node holds exactly one child whose key equals
    /// DummyNodeString are both the node list and the tree view's nodes cleared and the real
    /// children made from GetChildren. A node already filled is left untouched, so repeated calls
    /// do no work.
    /// </summary>
    private void UpdateNodes(HierarchicalNode inNode, INodeObject inCompositeObject)
    {
      // updates nodes
      if (inCompositeObject != null && inCompositeObject.HasChildNodes)
      {
        // creates children nodes only when necessary (to optimize)
        if (inNode.Nodes.Count == 1 && inNode.Nodes[0].Key is string stringKey && stringKey == DummyNodeString)
        {
          using (new WaitCursor())
          {
            inNode.Nodes.Clear();
            inNode.TreeNode.Nodes.Clear();
            MakeNodes(inNode, GetChildren(inCompositeObject));
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds the tree for the current column filters and search text, or restores the full tree
    /// when no filter is active.
    /// </summary>
    private void HierarchicalControl_FilterChanged(object sender, HierarchicalFilterEventArgs e)
    {
      // gets the filter
      PropertyLogicalCondition filter = null;
      if (this.hierarchicalControl.FilterDefinitionChecked)
      {
        // One entry per column maps the column's property definition to the filter with the same
        // column index, or to null when that column has no filter.
        var columnFilters = new System.Collections.Generic.Dictionary<IPdmPropertyDefinition, DataGridViewFilter>();
        foreach (HierarchicalColumnDefinition hierarchicalColumnDefinition in this.hierarchicalControl.Columns)
        {
          var propertyDefinition = hierarchicalColumnDefinition.Key as IPdmPropertyDefinition;
          DataGridViewFilter dataGridViewFilter = null;

          foreach (DataGridViewFilter columnFilter in e.ColumnFilters)
          {
            if (hierarchicalColumnDefinition.Index == columnFilter.ColumnIndex)
            {
              dataGridViewFilter = columnFilter;
              break;
            }
          }

          columnFilters.Add(propertyDefinition, dataGridViewFilter);
        }

        // When filtering is unchecked the filter stays null, which below means showing the full
        // tree.
        filter = DataGridViewFilter.GetPropertyCondition(columnFilters, e.SearchedText);
      }

      // searches nodes to display
      if (filter == null || filter.Conditions.IsEmpty)
      {
        // A null map makes the rebuild below show every object again.
        this.filteredChildren = null;
      }
      else
      {
        using (new WaitCursor())
        {
          // performs the search
          PdmClientStore.CurrentPdmClient.SearchRevisionWithProperties(filter, null, null, false, false, true, null, RevisionFilter.LastNotObsoleteMajorRevision, System.Threading.Thread.CurrentThread.CurrentUICulture, -1, out MinorRevisionIdList minorRevisionIds, out _);

          // gets the object from there minor revision
          PdmObjectIdList objectIds = new PdmObjectIdList();
          // Only the object id of each found minor revision is kept for loading the objects.
          objectIds.AddRange(minorRevisionIds.Select(m => m.ObjectId));

          ProgressDisplayer.Text = Resources.Manager.GetString("Collecting data. Press 'Escape' to interrupt search.");
          var objects = new List<IPdmObject>();
          try
          {
            bool interrupted = false;
            // Objects are loaded in batches of 100 ids so Escape can stop the search between
            // batches. For 250 ids, workLoop is 2, the batches cover indexes 0–99 and 100–199, and
            // the remainder of 50 starts at index 200.
            int workLoop = objectIds.Count / 100;
            for (int i = 0; i < workLoop; i++)
            {
              var packageIds = new PdmObjectIdList();
              packageIds.AddRange(objectIds, i * 100, 100);

              if (KeyboardListener.IsInterrupted())
              {
                interrupted = true;
                break;
              }

              objects.AddRange(PdmClientStore.CurrentPdmClient.SearchObjectsInVault(packageIds));
            }

            // After an interruption the remainder is skipped too, so only the full batches read so
            // far are shown.
            if (!interrupted)
            {
              // final work
              int remainingwork = objectIds.Count % 100;
              var packageIds = new PdmObjectIdList();
              packageIds.AddRange(objectIds, workLoop * 100, remainingwork);

              objects.AddRange(PdmClientStore.CurrentPdmClient.SearchObjectsInVault(packageIds));
            }
          }
          finally
          {
            // The progress text is cleared in finally so it does not stay on screen when a vault
            // search throws.
            ProgressDisplayer.Text = null;
          }

          // creates node to display
          this.filteredChildren = new System.Collections.Generic.Dictionary<object, Set<IPdmObject>>();
          foreach (IPdmObject pdmObject in objects)
          {
            // Each found object is attached to its parent. A project without a parent node is
            // shown through its shortcut instead, and a standard project templates resource
            // project without a shortcut is placed under rootProject.
            IPdmObject child = pdmObject;
            INodeObject parentNode = pdmObject.ParentNode;
            if (pdmObject is IProject project)
            {
              IShortcut shortcut = parentNode == null ? project.Shortcut : null;
              if (shortcut != null)
              {
                child = shortcut;
                parentNode = child.ParentNode;
              }
              else if (project.IsStandardProjectTemplatesResourceProject)
              {
                parentNode = this.rootProject;
              }
            }

            if (parentNode != null)
            {
              // verifies the deleted state of the node to set node in the recycle bin if necessary
              if (child.IsDeleted)
              {
                // Deleted objects are grouped under the string key "recycleBinNode" instead of
                // under their parents.
                if (!this.filteredChildren.TryGetValue("recycleBinNode", out Set<IPdmObject> childrenSet))
                {
                  childrenSet = new Set<IPdmObject>();
                  this.filteredChildren.Add("recycleBinNode", childrenSet);
                }

                childrenSet.Add(child);
              }
              else
              {
                // finds all parents to create children
                while (parentNode != null)
                {
                  // Each ancestor up to the top is registered with the child below it, so a match
                  // deep in folders keeps its whole chain of parents in the map.
                  if (!this.filteredChildren.TryGetValue(parentNode, out Set<IPdmObject> childrenSet))
                  {
                    childrenSet = new Set<IPdmObject>();
                    this.filteredChildren.Add(parentNode, childrenSet);
                  }

                  childrenSet.Add(child);
                  child = parentNode;
                  parentNode = parentNode.ParentNode;
                }
              }
            }
          }
        }
      }

      // maintains selected project after search
      IProject selectedProject = GetSelectedProject();
      // The selection is captured before MakeNodes rebuilds the tree and restored after it. A
      // selected project is located again through FindOrCreateNode, otherwise the previously
      // selected node object is reselected.
      HierarchicalNode selectedNode = this.SelectedNode;

      // gets nodes to display (creates all nodes at first search)
      MakeNodes();
      this.hierarchicalControl.UpdateContent(true);

      if (selectedProject != null)
      {
        HierarchicalNode selectedProjectNode = FindOrCreateNode(selectedProject);
        this.SelectedNode = selectedProjectNode;
      }
      else if (selectedNode != null)
      {
        this.SelectedNode = selectedNode;
      }

      // expands all if search
      if (this.filteredChildren != null)
      {
        // With an active filter every node is expanded so matches show without manual expansion.
        this.hierarchicalControl.DataGridTreeView.TreeView.ExpandAll();
      }

      // Button states are refreshed after the rebuild because the selection may have changed.
      if (this.iconsBarItemNewProject != null)
      {
        this.iconsBarItemNewProject.Enabled = this.CanCreateProject;
      }

      if (this.iconsBarItemNewFolder != null)
      {
        this.iconsBarItemNewFolder.Enabled = this.CanCreateFolder;
      }
    }

    /// <summary>
    /// Gets data lazily to optimize.
    /// </summary>
    private void HierarchicalControl_PreviewNeeded(object sender, HierarchicalNodePreviewEventArgs e)
    {
      // Only a shortcut whose target project has a main document gets a preview, taken from that
      // document's last minor revision; other nodes leave the preview id unset.
      if (e.Node.Key is IShortcut shortcut && shortcut.Target is IProject project && project.MainDocument is IDocumentItem document)
      {
        e.MinorRevisionId = document.GetLastMinorRevisionId();
      }
    }

    private void emptyRecycleBintMenuItem_Click(object sender, EventArgs e)
    {
      PurgeDeletedProjects();
    }

    private void openProjectMenuItem_Click(object sender, EventArgs e)
    {
      OpenSelectedProjects();
    }

    private void openRootProjectMenuItem_Click(object sender, EventArgs e)
    {
      OpenRootProject();
    }

    private void openProjectMainDocumentMenuItem_Click(object sender, EventArgs e)
    {
      // Both main-document handlers do nothing without a selected project and raise
      // ProjectMainDocumentOpened after the project call.
      IProject selectedProject = GetSelectedProject();
      if (selectedProject == null)
        return;

      selectedProject.OpenMainDocument();

      OnProjectMainDocumentOpened(EventArgs.Empty);
    }

    private void consultProjectMainDocumentMenuItem_Click(object sender, EventArgs e)
    {
      IProject selectedProject = GetSelectedProject();
      if (selectedProject == null)
        return;

      selectedProject.ConsultMainDocument();

      OnProjectMainDocumentOpened(EventArgs.Empty);
    }

    private void newProjectMenuItem_Click(object sender, EventArgs e)
    {
      CreateNewProject(SelectedNode);
    }

    private void newStandardProjectTemplatesProjectMenuItem_Click(object sender, EventArgs e)
    {
      CreateNewStandardProjectTemplatesProject(SelectedNode);
    }

    private void createStudentProjectsMenuItem_Click(object sender, EventArgs e)
    {
      // The command is created by name; when none is returned for that name, nothing happens.
      MenuCommand studentProjectsCommand = MenuCommandStore.CreateCommand("ZalsaNia.Pdm.UI.Projects.CreateStudentProjectsCommand");
      if (studentProjectsCommand == null)
        return;

      if (!(SelectedNode.Key is IFolder folder))
        return;

      // The selected folder is passed in through PreviousCommandValue, and the created projects
      // come back through NextCommandValue as a List<IProject>; any other result ends the handler
      // without changing the tree.
      studentProjectsCommand.PreviousCommandValue = folder;
      studentProjectsCommand.DoInvoke();

      if (!(studentProjectsCommand.NextCommandValue is List<IProject> projects))
        return;

      HierarchicalNode hierarchicalNode = SelectedNode;
      if (hierarchicalNode == null)
        return;

      // Each created project gets a node under the selected folder node, without rebuilding the
      // rest of the tree.
      foreach (IProject project in projects)
        MakeNode(hierarchicalNode, project);
    }

    #endregion
  }
}
