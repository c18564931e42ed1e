/*
 * Gathers the column values and license validity shown for projects, keeps the hierarchical tree
 * in step with PDM objects, and creates projects, standard project-templates projects and folders
 * under a chosen node. Tree nodes are keyed either by a string placeholder, a PDM object, or a
 * shortcut whose Target is the real project, so most methods first resolve that key. Locating a
 * node means building an ancestor path with GetParents and walking it down from
 * hierarchicalControl.Nodes, expanding each matched node on the way. The creation methods share
 * one order: ask for the modification password, check the AddProject right, create the object,
 * check it in or save it, then add and select its node through MakeNode.
 */
using System;
using System.ComponentModel;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.ComponentModel;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.SX.Security.Cryptography;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Pdm.Security;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Templates;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Pdm.Tree;
using TreeNode = ZalsaNia.Kernel.WX.Pdm.Tree.TreeNode;

namespace ZalsaNia.Kernel.WX.Pdm.ProjectsManager
{
  public partial class ProjectsManager : UserControl
  {
    #region Methods

    /// <summary>
    /// Returns one list of column values per input project, in input order, and fills
    /// outAreLicenseValid in parallel. Clean projects are read in one batch call, dirty ones one
    /// property at a time, and the results are written back to each project's original index.
    /// </summary>
    private SX.Collections.Generic.List<SX.Collections.Generic.List<object>> GetProjectsProperties(SX.Collections.Generic.List<IProject> inProjects, out SX.Collections.Generic.List<bool> outAreLicenseValid)
    {
      // Both output lists get one placeholder per project first, so results can later be stored by
      // original index; a project with no fetched values keeps an empty list and a validity of
      // true.
      var projectsProperties = new SX.Collections.Generic.List<SX.Collections.Generic.List<object>>();
      outAreLicenseValid = new SX.Collections.Generic.List<bool>();
      #region Get the properties

      // Example: for projects A, B (dirty), C, projectIndices is [0, 2] and dirtyProjectIndices is
      // [1], each paired with the matching minor revision id at the same position.
      var projectIndices = new IntList();
      var projectIds = new MinorRevisionIdList();
      var dirtyProjectIndices = new IntList();
      var dirtyDocumentIds = new MinorRevisionIdList();
      for (int i = 0; i < inProjects.Count; i++)
      {
        MinorRevisionId minorRevisionId = inProjects[i].GetLastValidMinorRevision().MinorRevisionId;
        if (inProjects[i].IsDirty)
        {
          dirtyProjectIndices.Add(i);
          dirtyDocumentIds.Add(minorRevisionId);
        }
        else
        {
          projectIndices.Add(i);
          projectIds.Add(minorRevisionId);
        }
        projectsProperties.Add(new SX.Collections.Generic.List<object>());
        outAreLicenseValid.Add(true);
      }

      // The six license definitions are appended after the displayed ones in a fixed order, and
      // both read loops below rely on these offsets.
      var displayedPropertiesPlusLicense = new PdmPropertyDefinitionList();
      displayedPropertiesPlusLicense.AddRange(displayedProperties);
      displayedPropertiesPlusLicense.Add(PdmClientStore.CurrentPdmClient.FindPropertyDefinition(UniversalPropertyDefinitions.LicenseProvider.Id));
      displayedPropertiesPlusLicense.Add(PdmClientStore.CurrentPdmClient.FindPropertyDefinition(UniversalPropertyDefinitions.UserLicenseModuleIdentifier.Id));
      displayedPropertiesPlusLicense.Add(PdmClientStore.CurrentPdmClient.FindPropertyDefinition(UniversalPropertyDefinitions.ContributorLicenseModuleIdentifier.Id));
      displayedPropertiesPlusLicense.Add(PdmClientStore.CurrentPdmClient.FindPropertyDefinition(UniversalPropertyDefinitions.LicensePublicKey.Id));
      displayedPropertiesPlusLicense.Add(PdmClientStore.CurrentPdmClient.FindPropertyDefinition(UniversalPropertyDefinitions.LicenseVersion.Id));
      displayedPropertiesPlusLicense.Add(PdmClientStore.CurrentPdmClient.FindPropertyDefinition(UniversalPropertyDefinitions.LicenseDatabaseSignature.Id));

      // Only the clean projects' ids are sent, so result i belongs to projectIndices[i]; the loop
      // runs over the returned count.
      SX.Collections.Generic.List<IData> projectsPropertyValues = PdmClientStore.CurrentPdmClient.GetMinorRevisionsProperties(projectIds, displayedPropertiesPlusLicense);
      for (int i = 0; i < projectsPropertyValues.Count; i++)
      {
        var projectProperties = new SX.Collections.Generic.List<object>();

        for (int j = 0; j < displayedProperties.Count; j++)
        {
          // Only the first displayedProperties.Count values become columns; a missing value
          // becomes an empty string so every row keeps the same column count.
          TX.Properties.Property projectProperty = projectsPropertyValues[i].Values[j];
          if (projectProperty != null)
          {
            // Date values are converted to local time in place before being kept as a cell.
            if (projectProperty is DateTimeProperty dateTimeProperty)
              dateTimeProperty.Value = dateTimeProperty.Value.ToLocalTime();
            projectProperties.Add(projectProperty);
          }
          else
            projectProperties.Add(string.Empty);
        }

        // With four displayed properties, the provider is at index 4, the two integer module
        // identifiers at 5 and 6, the public key at 7, the version at 8 and the database signature
        // at 9.
        var providerProperty = (TextProperty)projectsPropertyValues[i].Values[displayedProperties.Count];
        var ammProperty = (IntegerProperty)projectsPropertyValues[i].Values[displayedProperties.Count + 1];
        var cmmProperty = (IntegerProperty)projectsPropertyValues[i].Values[displayedProperties.Count + 2];
        var publicKeyProperty = (TextProperty)projectsPropertyValues[i].Values[displayedProperties.Count + 3];
        var licenseVersionProperty = (TextProperty)projectsPropertyValues[i].Values[displayedProperties.Count + 4];
        var databaseSignatureProperty = (TextProperty)projectsPropertyValues[i].Values[displayedProperties.Count + 5];
        projectsProperties[projectIndices[i]] = projectProperties;
        outAreLicenseValid[projectIndices[i]] = IsLicenseValid(providerProperty, ammProperty, cmmProperty, publicKeyProperty, licenseVersionProperty, databaseSignatureProperty);
      }

      // Dirty projects are read property by property with GetDocumentProperty; the loop runs
      // backwards, but since each row is stored at dirtyProjectIndices[i], the output order is not
      // affected.
      for (int i = dirtyDocumentIds.Count - 1; i >= 0; i--)
      {
        var projectProperties = new SX.Collections.Generic.List<object>();

        TextProperty providerProperty = null;
        IntegerProperty ammProperty = null;
        IntegerProperty cmmProperty = null;
        TextProperty publicKeyProperty = null;
        TextProperty licenseVersionProperty = null;
        TextProperty databaseSignatureProperty = null;

        for (int j = 0; j < displayedPropertiesPlusLicense.Count; j++)
        {
          TX.Properties.Property projectProperty = PdmClientStore.CurrentPdmClient.GetDocumentProperty(dirtyDocumentIds[i], displayedPropertiesPlusLicense[j]);
          if (j < displayedProperties.Count)
          {
            if (projectProperty != null)
            {
              if (projectProperty is DateTimeProperty dateTimeProperty)
                dateTimeProperty.Value = dateTimeProperty.Value.ToLocalTime();
              projectProperties.Add(projectProperty);
            }
            else
              projectProperties.Add(string.Empty);
          }
          else
          {
            // Past the displayed columns, j selects which license value this is, using the same
            // offsets as the batch path.
            if (j == displayedProperties.Count)
              providerProperty = (TextProperty)projectProperty;
            else if (j == displayedProperties.Count + 1)
              ammProperty = (IntegerProperty)projectProperty;
            else if (j == displayedProperties.Count + 2)
              cmmProperty = (IntegerProperty)projectProperty;
            else if (j == displayedProperties.Count + 3)
              publicKeyProperty = (TextProperty)projectProperty;
            else if (j == displayedProperties.Count + 4)
              licenseVersionProperty = (TextProperty)projectProperty;
            else if (j == displayedProperties.Count + 5)
              databaseSignatureProperty = (TextProperty)projectProperty;
          }
        }

        projectsProperties[dirtyProjectIndices[i]] = projectProperties;
        outAreLicenseValid[dirtyProjectIndices[i]] = IsLicenseValid(providerProperty, ammProperty, cmmProperty, publicKeyProperty, licenseVersionProperty, databaseSignatureProperty);
      }
      #endregion
      return projectsProperties;
    }

    /// <summary>
    /// Appends every descendant of inNode, depth first with each parent before its children, but
    /// not inNode itself.
    /// </summary>
    private void GetDeepChildNodes(HierarchicalNode inNode, HierarchicalNodeList ioDeepNodes)
    {
      foreach (HierarchicalNode item in inNode.Nodes)
      {
        ioDeepNodes.Add(item);

        GetDeepChildNodes(item, ioDeepNodes);
      }
    }

    /// <summary>
    /// Sets a state image only for folders and ordinary projects, resolving a shortcut key to its
    /// target first.
    /// </summary>
    private void UpdateStateImageIndex(HierarchicalNode inNode)
    {
      // String keys mark placeholder nodes that stand for no PDM object.
      if (inNode.Key is string)
        return;

      var inShortcut = inNode.Key as IShortcut;
      IPdmObject pdmObject = inShortcut == null ? inNode.Key as IPdmObject : inShortcut.Target;
      if (pdmObject == null)
        return;

      var project = pdmObject as IProject;
      var folder = pdmObject as IFolder;
      // The root project, the standard templates resource project and the personal and company
      // templates projects are left without a state image.
      if (folder != null || (project != null && !project.IsRootProject && !project.IsStandardProjectTemplatesResourceProject &&
        project != PdmClientStore.CurrentPdmClient.GetMyProjectTemplatesProject() && project != PdmClientStore.CurrentPdmClient.GetCompanyProjectTemplatesProject()))
      {
        inNode.StateImageIndex = TreeNode.GetStateImageIndex(pdmObject);
      }
    }

    private void SelectLastSelectedProject()
    {
      // The stored selection is keyed by the root project's id followed by "_SelectedProject"; an
      // empty value means nothing was stored.
      var inVaultId = Config.GetStringValue(typeof(ProjectsManager), rootProject.ObjectId?.ToString() + "_SelectedProject", string.Empty);
      if (inVaultId == string.Empty)
        return;

      IPdmObject pdmObject = PdmClientStore.CurrentPdmClient.SearchObjectInVault(inVaultId);
      if (pdmObject == null)
        return;

      // The node is found only if every ancestor on the path is present in the tree; otherwise the
      // selection is left as it was.
      HierarchicalNode node = FindOrCreateNode(pdmObject);
      if (node == null)
        return;

      SelectedNode = node;
    }

    /// <summary>
    /// Example: for folder F whose parent is the root project, the path becomes [root project, F]
    /// and is matched level by level from the top-level nodes.
    /// </summary>
    private HierarchicalNode FindOrCreateNode(IPdmObject inPdmObject)
    {
      var pdmObjectPath = new SX.Collections.Generic.List<IPdmObject>();
      pdmObjectPath.Add(inPdmObject);
      GetParents(inPdmObject, pdmObjectPath);
      return FindOrCreateNode(pdmObjectPath, hierarchicalControl.Nodes);
    }

    /// <summary>
    /// Matches the first path element among inNodes and recurses into that node's children with the
    /// rest of the path; the list is consumed as it goes.
    /// </summary>
    private HierarchicalNode FindOrCreateNode(SX.Collections.Generic.List<IPdmObject> ioPdmObjectPath, HierarchicalNodeList inNodes)
    {
      PdmObjectId pdmObjectId = ioPdmObjectPath[0].ObjectId;
      foreach (HierarchicalNode hierarchicalnode in inNodes)
      {
        PdmObjectId objectId = null;

        // A shortcut to a project is compared by its target's id; any other key is compared by its
        // own id if it is a PDM object.
        var inShortcut = hierarchicalnode.Key as IShortcut;
        var inProject = inShortcut == null ? null : inShortcut.Target as IProject;
        if (inProject != null)
        {
          objectId = inProject.ObjectId;
        }
        else
        {
          IPdmObject inPdmObject = hierarchicalnode.Key as IPdmObject;
          if (inPdmObject != null)
          {
            objectId = inPdmObject.ObjectId;
          }
        }

        if (objectId != null && objectId == pdmObjectId)
        {
          if (ioPdmObjectPath.Count == 1)
          {
            return hierarchicalnode;
          }
          else
          {
            // The matched node is expanded before its children are searched, as expanding is how
            // children not yet loaded are filled in.
            hierarchicalnode.TreeNode.Expand();
            ioPdmObjectPath.RemoveAt(0);
            return FindOrCreateNode(ioPdmObjectPath, hierarchicalnode.Nodes);
          }
        }
      }
      // Null when no node at this level matches; nothing is created here.
      return null;
    }

    /// <summary>
    /// Inserts ancestors at the front of ioParents, so the list ends up ordered from the top
    /// ancestor down to the starting object.
    /// </summary>
    private void GetParents(IPdmObject inPdmObject, SX.Collections.Generic.List<IPdmObject> ioParents)
    {
      var project = inPdmObject as IProject;
      // A project sits in the tree through its shortcut, so its parent is taken from the shortcut
      // when there is one.
      IPdmObject parentPdmObject = project != null && project.Shortcut != null ? project.Shortcut.ParentNode : inPdmObject.ParentNode;
      if (parentPdmObject == null)
        parentPdmObject = rootProject;
      // When there is no parent, rootProject stands in; once it is already in the list, the
      // Contains check ends the recursion, and it also stops any loop back to an object seen
      // before.
      if (parentPdmObject != null && !ioParents.Contains(parentPdmObject))
      {
        ioParents.Insert(0, parentPdmObject);
        GetParents(parentPdmObject, ioParents);
      }
    }

    /// <summary>
    /// Creates a working project or a library, according to projectType, under the target node, or
    /// at the top level when there is none.
    /// </summary>
    private void CreateNewProject(HierarchicalNode inTargetNode)
    {
      INodeObject inTargetPdmObject = inTargetNode == null ? null : inTargetNode.Key as INodeObject;

      var inTargetPdmShortcut = inTargetPdmObject as IShortcut;
      // Targeting a project shortcut puts the new project beside it, in the shortcut's parent,
      // rather than inside it.
      if (inTargetPdmShortcut != null && inTargetPdmShortcut.Target is IProject)
      {
        inTargetNode = inTargetNode.Parent;
        inTargetPdmObject = inTargetPdmShortcut.ParentNode;
      }

      #region Check the password
      var inObjects = new SX.Collections.Generic.List<IPdmObject>();
      inObjects.Add(inTargetPdmObject);
      // The list may hold null when there is no target; the password prompt runs before any
      // permission check.
      if (!PdmClientStore.CurrentPdmClient.AskModificationPassword(inObjects, false))
        return;
      #endregion
      #region Check the permission
      string message;
      // Without a target the AddProject right is checked on the client; otherwise it is checked on
      // the target object.
      if (inTargetPdmObject == null)
      {
        if (!PdmClientStore.CurrentPdmClient.HasPermission(TX.Pdm.Security.Right.AddProject, out message))
        {
          Reporting.ReportWarning(message);
          return;
        }
      }
      else if (!inTargetPdmObject.HasPermission(TX.Pdm.Security.Right.AddProject, out message))
      {
        Reporting.ReportWarning(message);
        return;
      }
      #endregion

      IProject project = null;
      switch (projectType)
      {
        case ProjectType.WorkingProject:
          project = PdmClientStore.CurrentPdmClient.CreateProject(string.Empty, inTargetPdmObject, true);
          break;
        case ProjectType.Library:
          project = PdmClientStore.CurrentPdmClient.CreateLibrary(string.Empty, inTargetPdmObject, true);
          break;
      }

      if (project == null)
        return;

      // ChecksInAtCreation decides between checking the new project in and only saving it.
      if (ChecksInAtCreation)
        PdmClientStore.CurrentPdmClient.CheckIn(project, true, false, false);
      else
        PdmClientStore.CurrentPdmClient.Save(project, false, false, true, true);

      // The target's node is located again by walking the tree from the top, and rootNode is used
      // when there is no target.
      HierarchicalNode node = inTargetNode == null ? rootNode : FindOrCreateNode((IPdmObject)inTargetNode.Key);
      MakeNode(node, project);

      // An active filter definition is switched off after the node is added.
      if (hierarchicalControl.FilterDefinitionChecked)
        hierarchicalControl.FilterDefinitionChecked = false;
    }

    /// <summary>
    /// Adds and selects a tree node for inPdmObject under inTargetNode, or under rootNode when it
    /// is null, and returns that node.
    /// </summary>
    private HierarchicalNode MakeNode(HierarchicalNode inTargetNode, IPdmObject inPdmObject)
    {
      HierarchicalNode node_Parent = inTargetNode == null ? rootNode : inTargetNode;
      var project = inPdmObject as IProject;
      // Project nodes are keyed by the project's shortcut, not by the project itself.
      IPdmObject inPdmObject2 = project == null ? inPdmObject : project.Shortcut;
      HierarchicalNode node = null;
      // A single dummy child means the parent's children are not loaded yet; expanding loads them,
      // already including the new object, so the loaded node is selected instead of adding a
      // second one.
      if (node_Parent.Nodes.Count == 1)
      {
        var str = node_Parent.Nodes[0].Key as string;
        //may need to load
        if (str != null && str == DummyNodeString)
        {
          node_Parent.TreeNode.Expand();
          //search node to be selected
          foreach (HierarchicalNode item in node_Parent.Nodes)
          {
            if (item.Key == inPdmObject2)
            {
              SelectedNode = item;
              node = item;
              break;
            }
          }
          // May return null if no loaded child has the expected key.
          return node; //avoid the node double creation
        }
      }
      //create the tree node
      var args = new SX.Collections.Generic.List<object>();
      int imageIndex = -1;
      if (project != null)
      {
        args.Add(GetProjectTreeText(project));
        args.AddRange(GetProjectProperties(project));
        imageIndex = GetShortcutIconIndex(false);
      }
      else
      {
        args.Add(inPdmObject.GetTreeText());
        // Folders have no property values, so their property columns are filled with empty text.
        if (!displayedProperties.IsEmpty)
          args.AddRange(string.Empty, displayedProperties.Count);
        imageIndex = folderIconIndex;
      }

      HierarchicalNode new_node = MakeNode(inPdmObject2, args, imageIndex);
      node_Parent.Nodes.Add(new_node);
      hierarchicalControl.UpdateContent(false, false);
      SelectedNode = new_node;
      node = new_node;
      return node;
    }

    /// <summary>
    /// Adds the standard templates resource project for ProjectTemplateManager.ProjectTemplateId;
    /// nothing happens for libraries.
    /// </summary>
    private void CreateNewStandardProjectTemplatesProject(HierarchicalNode inTargetNode)
    {
      if (projectType == ProjectType.Library)
        return;

      #region Check the password
      var inPdmObject = inTargetNode == null ? null : inTargetNode.Key as INodeObject;
      var inObjects = new SX.Collections.Generic.List<IPdmObject>();
      inObjects.Add(inPdmObject);
      if (!PdmClientStore.CurrentPdmClient.AskModificationPassword(inObjects, false))
        return;
      #endregion
      #region Check the permission
      string message;
      if (inPdmObject == null)
      {
        if (!PdmClientStore.CurrentPdmClient.HasPermission(TX.Pdm.Security.Right.AddProject, out message))
        {
          Reporting.ReportWarning(message);
          return;
        }
      }
      else if (!inPdmObject.HasPermission(TX.Pdm.Security.Right.AddProject, out message))
      {
        Reporting.ReportWarning(message);
        return;
      }
      #endregion

      IProject project = null;

      // The project is requested from the client directly, so projectType plays no part past the
      // library check above.
      project = PdmClientStore.CurrentPdmClient.AddStandardTemplatesResourceProject(ProjectTemplateManager.ProjectTemplateId);

      if (project == null)
        return;

      PdmClientStore.CurrentPdmClient.CheckIn(project, false, false, true);

      //create the tree node
      var args = new SX.Collections.Generic.List<object>();
      args.Add(GetProjectTreeText(project));
      args.AddRange(GetProjectProperties(project));
      // Unlike MakeNode, this node is keyed by the project itself rather than by its shortcut.
      HierarchicalNode new_node = MakeNode(project, args, GetShortcutIconIndex(false));

      // The node goes under the target node, or under rootNode when there is no target.
      if (inTargetNode != null)
        inTargetNode.Nodes.Add(new_node);
      else
        rootNode.Nodes.Add(new_node);

      hierarchicalControl.UpdateContent(false, false);

      rootNode.TreeNode.Expand();
      if (new_node.Parent != null)
        new_node.Parent.TreeNode.Expand();
      // The parents are expanded first so the new node is visible before its label enters edit
      // mode.
      new_node.TreeNode.BeginEdit();
    }

    /// <summary>
    /// Creates a folder with the localized default name "Folder" inside the target object, or
    /// inside rootProject when there is no target node, then opens its label for editing.
    /// </summary>
    private void CreateNewFolder(HierarchicalNode inTargetNode)
    {
      // Unlike project creation, a missing target becomes rootProject, so AddFolder always has an
      // object to call.
      var inPdmObject = inTargetNode == null ? (INodeObject)rootProject : inTargetNode.Key as INodeObject;

      #region Check the password
      var inObjects = new SX.Collections.Generic.List<IPdmObject> { inPdmObject };
      if (!PdmClientStore.CurrentPdmClient.AskModificationPassword(inObjects, false))
        return;
      #endregion
      #region Check the permission
      string message;
      // Creating in the root project is checked against the client-wide AddProject right, the same
      // right used for projects.
      if (inPdmObject == rootProject || inPdmObject == null)
      {
        if (!PdmClientStore.CurrentPdmClient.HasPermission(TX.Pdm.Security.Right.AddProject, out message))
        {
          Reporting.ReportWarning(message);
          return;
        }
      }
      else if (!inPdmObject.HasPermission(TX.Pdm.Security.Right.AddProject, out message))
      {
        Reporting.ReportWarning(message);
        return;
      }
      #endregion

      IFolder folder = inPdmObject.AddFolder(new LocalizableString(Resources.Manager.GetString("Folder")), true);
      PdmClientStore.CurrentPdmClient.CheckIn(folder, false, false, true);

      HierarchicalNode node = inTargetNode == null ? rootNode : FindOrCreateNode((IPdmObject)inTargetNode.Key);
      MakeNode(node, folder);

      if (hierarchicalControl.FilterDefinitionChecked)
        hierarchicalControl.FilterDefinitionChecked = false;

      // The folder's node is found again by a fresh tree walk before editing starts.
      FindOrCreateNode(folder).TreeNode.BeginEdit();
    }

    /// <summary>
    /// Opens the security settings for the node's object, resolving a shortcut to its target first.
    /// </summary>
    private void ConfigureSecurity(HierarchicalNode inTargetNode)
    {
      var inTargetPdmShortcut = inTargetNode.Key as IShortcut;
      IPdmObject inTargetPdmObject = inTargetPdmShortcut == null ? inTargetNode.Key as IPdmObject : inTargetPdmShortcut.Target;

      var inTargetProject = inTargetPdmObject as IProject;
      // The root project is replaced by null before the call.
      if (inTargetProject != null && inTargetProject.IsRootProject)
        inTargetPdmObject = null;

      PdmClientStore.CurrentPdmClient.ShowSecurities(inTargetPdmObject);
    }
    #endregion Methods
  }
}
