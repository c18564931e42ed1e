using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Pdm.Resources;
using ZalsaNia.Kernel.WX.Pdm.Tree;
using TreeView = ZalsaNia.Kernel.WX.Pdm.Tree.TreeView;

namespace ZalsaNia.Kernel.WX.Pdm
{
  /// <summary>
  /// Provides a control that can be used to browse through resources such as favorites or templates
  /// </summary>
  [ToolboxItem(true)]
  public abstract class ResourceExplorer : ZalsaNia.Kernel.WX.Controls.UserControl, ITreeViewContainer
  {
		#region Events
		/// <summary>
		/// Declares the event called when an item of the TreeView is double clicked.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when a pdm item is double-clicked.")]
		public event EventHandler ItemDoubleClicked;
    /// <summary>
    /// Declares the event called when an item of the TreeView is clicked.
    /// </summary>
    [Category("ZalsaNia")]
    [Description("This event is raised when a pdm item is clicked.")]
    public event EventHandler ItemClicked;
    /// <summary>
    /// Declares the event called when an item of the TreeView is deleted.
    /// </summary>
    [Category("ZalsaNia")]
    [Description("This event is raised when a pdm item is deleted.")]
    public event EventHandler ItemDeleted;
    /// <summary>
    /// Declares the event called when an item of the TreeView is selected.
    /// </summary>
    [Category("ZalsaNia")]
    [Description("This event is raised when selected item changed.")]
    public event EventHandler SelectedItemChanged;
    #endregion Events

    /// <summary>
    /// Resource manager
    /// </summary>
    private IPdmResourceManager manager;
    /// <summary>
    /// Is the resource view read-only ?
    /// </summary>
    private bool isReadOnly;
    /// <summary>
    /// Is this resource explorer able to create folders ?
    /// </summary>
    private bool canCreateFolder = true;
    /// <summary>
    /// Does it show preview ?
    /// </summary>
    private bool showsPreview;
    /// <summary>
    /// Item to copy
    /// </summary>
    private IDocumentItem itemToCopy;
    /// <summary>
    /// the extension file to use to filter file
    /// </summary>
    private string fileExtension = string.Empty;

    /// <summary>
    /// The commponents container
    /// </summary>
    private IContainer components;
    /// <summary>
    /// Treeview
    /// </summary>
    private TreeView treeView;
    /// <summary>
    /// Spliting panel
    /// </summary>
    private ZalsaNia.Kernel.WX.Controls.SplitContainer splitContainer1;
    /// <summary>
    /// List of files
    /// </summary>
    protected PdmListView listView;

    /// <summary>
    /// Contructor
    /// </summary>
	  public ResourceExplorer()
    {
      InitializeComponent();

      // Must follow InitializeComponent, which sets ShowOnlyFolders to false and Sorter to null;
      // setting them earlier would be overwritten.
      treeView.ShowOnlyFolders = true;
      treeView.Sorter = TreeViewNodeSorter.CurrentPdmTreeNodeSorter;
      // Starting false keeps the ShowsPreview setter's early return consistent with the List view
      // set below.
      showsPreview = false;

      listView.View = View.List;
      treeView.ActivateNode += new TreeViewEventHandler(treeView_ActivateNode);
      treeView.AfterLabelEdit += new NodeLabelEditEventHandler(treeView_AfterLabelEdit);
      treeView.KeyDown += new KeyEventHandler(treeView_KeyDown);
      listView.KeyUp += new KeyEventHandler(listView_KeyUp);
      listView.DoubleClick += new EventHandler(listView_DoubleClick);
      listView.Click += new EventHandler(listView_Click);
		  listView.SelectedIndexChanged += new EventHandler(listView_SelectedIndexChanged);
	  }

    /// <summary>
    /// Gets or sets the Resource Manager
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IPdmResourceManager Manager
    {
      get { return manager; }
      set { manager = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the resource view is read-only
    /// </summary>
    public virtual bool IsReadOnly
    {
      get { return isReadOnly; }
      set { isReadOnly = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the user can create a folder
    /// </summary>
    public virtual bool CanCreateFolder
    {
      get { return canCreateFolder; }
      set { canCreateFolder = value; }
    }

    /// <summary>
    /// Gets the selected node object
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public INodeObject SelectedNodeObject
    {
      get
      {
        if (treeView.SelectedNode == null)
          return null;
        else
          return treeView.SelectedNode.PdmObject as INodeObject;
      }
    }

    /// <summary>
    /// Gets the selected item (or null is no document item is selected)
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IDocumentItem SelectedItem
    {
      get
      {
        // Returns null unless exactly one item is selected; the designer sets MultiSelect to
        // false.
        if (listView.SelectedItems.Count != 1)
          return null;
        else
          return listView.SelectedItems[0].Tag as IDocumentItem;
      }
    }

    /// <summary>
    /// Gets the selected folder (or null if no folder selected)
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IFolder SelectedFolder
    {
      get
      {
        if (treeView.SelectedNode == null || treeView.SelectedNode.PdmObject == null)
          return null;
        else
          return treeView.SelectedNode.PdmObject as IFolder;
      }
    }

    /// <summary>
    /// Set only by CopyResource; holds the item that PasteResource will copy.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal IDocumentItem ItemToCopy
    {
      get { return itemToCopy; }
    }

    /// <summary>
    /// Gets the tree view
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TreeView TreeView
    {
      get { return treeView; }
    }

    /// <summary>
    /// Gets or sets the file extension fiter
    /// </summary>
    public string FileExtension
    {
      get { return fileExtension; }
      set { fileExtension = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the explorer shows preview
    /// </summary>
    public bool ShowsPreview
    {
      get { return showsPreview; }
      set
      {
        // Returning on an unchanged value avoids switching views and touching the image list
        // again.
        if (showsPreview == value)
          return;

        showsPreview = value;

        if (showsPreview)
        {
          listView.View = View.LargeIcon;

          // The image list is created once and reused; later toggles only change the view.
          if (listView != null && listView.LargeImageList == null)
            listView.LargeImageList = new ImageList();

          // Previews are shown at 60x60, the same size as the blank placeholder built in
          // UpdateCurrentNodeItemList.
          listView.LargeImageList.ImageSize = new Size(60, 60);
        }
        else
          listView.View = View.List;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the resource view shows the templates folder
    /// </summary>
    public bool ShowsTemplatesFolder
    {
      get { return treeView.ShowsTemplatesFolder; }
      set { treeView.ShowsTemplatesFolder = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the resource view shows the favorites folder
    /// </summary>
    public bool ShowsFavoritesFolder
    {
      get { return treeView.ShowsFavoritesFolder; }
      set { treeView.ShowsFavoritesFolder = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the resource view shows the recycle bin folder
    /// </summary>
    public bool ShowsRecycleBinFolder
    {
      get { return treeView.ShowsRecycleBinFolder; }
      set { treeView.ShowsRecycleBinFolder = value; }
    }

    /// <summary>
    /// Raises the OnLoad event of the Control class
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Registration is paired with RemoveTreeViewContainer in Dialog_Closed, which is only hooked
      // when Dialog is not null.
      TreeView.AddTreeViewContainer(this);

      if (Dialog != null)
        Dialog.Closed += new EventHandler(Dialog_Closed);

      treeView.TreeViewUse = TreeViewUse.ResourceExplorer;

      // Runs after registration and TreeViewUse so the restored selection uses the resource
      // explorer tree settings.
      SelectNodeFromConfig();
    }

		/// <summary>
		/// Raises the OnValidated event of the Control class
		/// </summary>
		protected override void OnValidated(EventArgs e)
		{
			base.OnValidated(e);

			// Nothing is saved unless exactly one list item is selected.
			SaveFolderInConfig();
		}

    /// <summary>
    /// Rebuilds the root projects from the manager and selects the remembered folder, or the first
    /// project when none is remembered.
    /// </summary>
    private void SelectNodeFromConfig()
    {
      // If a node is already selected we don't need to set another one
      if (treeView.SelectedNode != null)
        return;

      // Roots are cleared even when manager is null, which leaves an empty tree.
      treeView.ClearRootProjects();

      if (manager != null)
      {
        INodeObject folderToBeSelected = GetFolderFromConfig();

        foreach (IProject project in manager.Projects)
        {
          // Falls back to the first project only when the config gave nothing, so a remembered
          // folder always wins.
          if (folderToBeSelected == null)
            folderToBeSelected = project;

          treeView.AddRootProject(project);
        }

        if (folderToBeSelected != null)
        {
          // Projects are reloaded before selecting so the node for the folder exists in the tree.
          treeView.ReloadProjects();
          treeView.SelectPdmObject(folderToBeSelected, true, false);
          // The list is refreshed explicitly for the node just selected.
          UpdateCurrentNodeItemList();
        }

        // Marked up to date even when the manager has no projects.
        treeView.IsUpToDate = true;
      }
    }

    /// <summary>
    /// Search for the DocumentMinorRevision ID registered in the configuration file with the resource manager key
    /// Return the found folder containing this DocumentMinorRevision, null otherwise
    /// </summary>
    private INodeObject GetFolderFromConfig()
    {
      // The stored value is the DocumentId of a document item; the folder returned is that item's
      // parent node, not the item itself.
      string mainEntry = MakeKey();

      string savedDocumentMinorRevisionId = Config.GetStringValue(typeof(ResourceExplorer), mainEntry, "");

      // An empty string is the default for a missing entry and means nothing was remembered.
      if (savedDocumentMinorRevisionId == string.Empty)
        return null;

      MinorRevisionId minorRevisionId = PdmClientStore.CurrentPdmClient.GetMinorRevisionId(savedDocumentMinorRevisionId);
      IDocumentItem documentItem = PdmClientStore.CurrentPdmClient.SearchDocumentItem(minorRevisionId);

      // Returns null when the remembered document can no longer be found, so the caller falls back
      // to the first project.
      if (documentItem == null)
        return null;
      else
        return documentItem.ParentNode;
    }

    /// <summary>
    /// Search the id of the selected DocumentMinorRevision and save it in the configuration file
    /// </summary>
    private void SaveFolderInConfig()
    {
      if (SelectedItem == null)
        return;

      string mainEntry = MakeKey();
      // The key stores the DocumentId of the item's last valid minor revision.
      IDocumentMinorRevision documentMinorRevision = SelectedItem.GetLastValidMinorRevision();

      Config.SetStringValue(typeof(ResourceExplorer), mainEntry, documentMinorRevision.DocumentId);
    }

    private string MakeKey()
    {
      // Requires manager to be set. Combining the client signature with the resource id gives each
      // client and each resource manager its own entry, e.g. signature "S" and ResourceId 3 give
      // "S.3".
      return PdmClientStore.CurrentPdmClient.Signature + "." + manager.ResourceId.ToString();
    }

    private void treeView_ActivateNode(object sender, TreeViewEventArgs e)
    {
      UpdateCurrentNodeItemList();
    }

    private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
    {
      // Label is null when the edit is cancelled or leaves the text unchanged;
      // RenameProjectOrFolder ignores null.
      RenameProjectOrFolder(e.Label);
    }

    private void treeView_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
      {
        // Going through the command applies the same CanFillContextMenu check as the context menu
        // before deleting.
        DeleteFolderCommand command = new DeleteFolderCommand();
        command.ResourceExplorer = this;
        if (command.CanFillContextMenu(TreeView))
          command.DoInvoke();
      }
    }

    private void listView_DoubleClick(object sender, EventArgs e)
    {
      OnItemDoubleClicked(e);
    }

    private void listView_Click(object sender, EventArgs e)
    {
      OnItemClicked(e);
    }

    private void listView_SelectedIndexChanged(object sender, EventArgs e)
    {
      OnSelectedItemChanged(e);
    }

    private void listView_KeyUp(object sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Delete:
          // Terminate is reached only when the action returns normally; an exception disposes the
          // sequence without it.
          using (IPdmSequence sequence = PdmClientStore.CurrentPdmClient.MakePdmSequence("listView_KeyUp.Delete"))
          {
            DeleteResource();
            sequence.Terminate();
          }
          break;

        case Keys.C:
          // Plain C or V without Control is ignored.
          if (e.Control)
          {
            using (IPdmSequence sequence = PdmClientStore.CurrentPdmClient.MakePdmSequence("listView_KeyUp.Copy"))
            {
              CopyResource();
              sequence.Terminate();
            }
          }
          break;

        case Keys.V:
          if (e.Control)
          {
            using (IPdmSequence sequence = PdmClientStore.CurrentPdmClient.MakePdmSequence("listView_KeyUp.Paste"))
            {
              PasteResource();
              sequence.Terminate();
            }
          }
          break;
      }
    }

    private void Dialog_Closed(object sender, EventArgs e)
    {
      TreeView.RemoveTreeViewContainer(this);
    }

    /// <summary>
    /// Updates the list of resources contained by the current folder
    /// </summary>
    public virtual void UpdateCurrentNodeItemList()
    {
      // Clears listview
      listView.Items.Clear();

      // Images are cleared with the items so preview keys do not pile up across folders.
      if (ShowsPreview)
        listView.LargeImageList.Images.Clear();

      INodeObject inNodeObject = SelectedNodeObject;

      if (inNodeObject == null)
        return;

      // Items are grouped by display text, and the groups are ordered with
      // SX.String.LogicalComparer. Items sharing the same text stay together in one group, so
      // duplicates are all shown.
      System.Collections.Generic.SortedDictionary<string, SX.Collections.Generic.List<IDocumentItem>> itemsToDisplay = new System.Collections.Generic.SortedDictionary<string, SX.Collections.Generic.List<IDocumentItem>>(SX.String.LogicalComparer);

      foreach (IDocumentItem documentItem in inNodeObject.DocumentItems)
        if (documentItem.ObjectState != PdmClientSideObjectState.Deleted)
          if (fileExtension == string.Empty || documentItem.FileExtension == fileExtension)
          {
            SX.Collections.Generic.List<IDocumentItem> stringToItem;

            if (itemsToDisplay.TryGetValue(documentItem.GetTextToDisplay(true), out stringToItem))
              stringToItem.Add(documentItem);
            else
            {
              stringToItem = new SX.Collections.Generic.List<IDocumentItem>();
              stringToItem.Add(documentItem);
              itemsToDisplay.Add(documentItem.GetTextToDisplay(true), stringToItem);
            }
          }

      foreach (KeyValuePair<string, SX.Collections.Generic.List<IDocumentItem>> keyValuePair in itemsToDisplay)
      {
        foreach (IDocumentItem documentItem in keyValuePair.Value)
        {
          // Adding item in listview
          ListViewItem item;

          if (ShowsPreview)
          {
            Bitmap documentPreview = null;

            // Only UndoableException is treated as "no preview"; any other exception propagates.
            try
            {
              documentPreview = documentItem.PreviewBitmap;
            }
            catch (TX.Undo.UndoableException)
            {
              // A resource can have no preview
              // So we do nothing in this case
            }

            // A blank 60x60 bitmap keeps every item tied to an image key.
            if (documentPreview == null)
              documentPreview = new Bitmap(60, 60);

            IDocumentMinorRevision minorRev = documentItem.GetLastValidMinorRevision();

            // If the image is already present in the list, we do nothing, otherwise we add it
            if (!listView.LargeImageList.Images.ContainsKey(minorRev.DocumentId))
              listView.LargeImageList.Images.Add(minorRev.DocumentId, documentPreview);

            item = listView.Items.Add(keyValuePair.Key, minorRev.DocumentId);
          }
          else
            item = listView.Items.Add(keyValuePair.Key);

          // The Tag holds the document item; SelectedItem, SelectItem and RemoveItem all rely on
          // it, matching by reference.
          item.Tag = documentItem;
        }
      }
    }

    /// <summary>
    /// Select the corresponding item in the list
    /// </summary>
    /// <param name="inItem" />
    public void SelectItem(IDocumentItem inItem)
    {
      // Clear any existing selection
      listView.SelectedItems.Clear();

      // Searching for the corresponding item ...
      int i = -1;

      // The match is by reference. Passing null matches no item, so the call then only clears the
      // selection.
      for (i = 0; i < listView.Items.Count; i++)
      {
        ListViewItem temp = listView.Items[i];

        if (temp.Tag == inItem)
          break;
      }

      // If not found, we exit
      if (i == -1 || i == listView.Items.Count)
        return;

      // Otherwise we select it
      listView.Items[i].Selected = true;
    }

    /// <summary>
    /// Remove the corresponding item in the list
    /// </summary>
    /// <param name="inItem" />
    protected void RemoveItem(IDocumentItem inItem)
    {
      // Searching for the corresponding item ...
      ListViewItem item = null;
      int itemIndex = -1;

      // Only the first item whose Tag matches is removed.
      for (int i = 0; i < listView.Items.Count; i++)
      {
        item = listView.Items[i];
        
        if (item.Tag == inItem)
        {
          itemIndex = i;
          break;
        }
      }

      // If not found, we exit
      if(item == null || itemIndex == -1)
        return;

      // And we remove it otherwise
      listView.Items.Remove(item);

      if (showsPreview)
        listView.LargeImageList.Images.RemoveAt(itemIndex);
    }

    /// <summary>
    /// Raises the <see cref="ItemDoubleClicked" /> event
    /// </summary>
    /// <param name="inArgs"></param>
    protected virtual void OnItemDoubleClicked(EventArgs inArgs)
    {
      if (ItemDoubleClicked != null)
        ItemDoubleClicked(this, inArgs);
    }

    /// <summary>
    /// Raises the <see cref="ItemClicked" /> event
    /// </summary>
    /// <param name="inArgs"></param>
    protected virtual void OnItemClicked(EventArgs inArgs)
    {
      if (ItemClicked != null)
        ItemClicked(this, inArgs);
    }

    /// <summary>
    /// Raises the <see cref="ItemDeleted" /> event
    /// </summary>
    /// <param name="inArgs"></param>
    protected virtual void OnItemDeleted(EventArgs inArgs)
    {
      if (ItemDeleted != null)
        ItemDeleted(this, inArgs);
    }

    /// <summary>
    /// Raises the <see cref="SelectedItemChanged" /> event
    /// </summary>
    /// <param name="inArgs"></param>
    protected virtual void OnSelectedItemChanged(EventArgs inArgs)
    {
      if (SelectedItemChanged != null)
        SelectedItemChanged(this, inArgs);
    }

		/// <summary>
		/// Hides resource list view
		/// </summary>
		public void HideResourceListView()
		{
			// Collapsing the second panel leaves only the folder tree visible.
			splitContainer1.Panel2Collapsed = true;
		}

    /// <summary>
    /// Name of the AddReference command
    /// </summary>
    protected internal virtual string AddProjectReferenceCommandName
    {
      get { return InternalResources.Manager.GetString("Add Reference"); }
    }

    /// <summary>
    /// Name of the AddFolder command
    /// </summary>
    protected internal virtual string AddFolderCommandName
    {
      get { return InternalResources.Manager.GetString("Add Folder"); }
    }

    /// <summary>
    /// Name of the New Folder
    /// </summary>
    protected internal virtual string NewFolderName
    {
      get { return InternalResources.Manager.GetString("New Folder"); }
    }

    /// <summary>
    /// Name of the New copy
    /// </summary>
    protected internal virtual string NewCopyName
    {
      get { return InternalResources.Manager.GetString("New Copy"); }
    }

		/// <summary>
		/// Name of the AddResource command
		/// </summary>
		public virtual string AddResourceCommandName
    {
      get { return InternalResources.Manager.GetString("Add Resource"); }
    }

    /// <summary>
    /// Name of the Copy command
    /// </summary>
    protected internal virtual string CopyCommandName
    {
      get { return InternalResources.Manager.GetString("Copy"); }
    }

    /// <summary>
    /// Name of the Delete command
    /// </summary>
    public virtual string DeleteCommandName
    {
      get { return InternalResources.Manager.GetString("Delete"); }
    }

    /// <summary>
    /// Name of the Modify command
    /// </summary>
    protected internal virtual string ModifyCommandName
    {
      get { return InternalResources.Manager.GetString("Modify"); }
    }

    /// <summary>
    /// Name of the Paste command
    /// </summary>
    protected internal virtual string PasteCommandName
    {
      get { return InternalResources.Manager.GetString("Paste"); }
    }

    /// <summary>
    /// Name of the Rename command
    /// </summary>
    protected internal virtual string RenameCommandName
    {
      get { return InternalResources.Manager.GetString("Rename"); }
    }

    /// <summary>
    /// Make a new resource
    /// </summary>
    /// <param name="inContainer">The container to put the resource in</param>
    /// <returns>A new document, which will be used as a dialog box by ZalsaNia.Cad to create the new resource</returns>
    protected internal abstract IDocument MakeNewResource(INodeObject inContainer);

    /// <summary>
    /// Copy the selected resource
    /// </summary>
    public void CopyResource()
    {
      // Only the reference is kept; nothing is copied until PasteResource. It becomes null when no
      // single item is selected, and a later paste then does nothing.
      itemToCopy = SelectedItem;
    }

    /// <summary>
    /// Paste the selected resource
    /// </summary>
    public void PasteResource()
    {
      // p.Terminate is reached only at the end; the early returns dispose the pause without it.
      using (TreeView.Pause p = treeView.MakePause())
      {
        INodeObject target = SelectedNodeObject;
        IDocumentItem source = ItemToCopy;

        if (target == null || source == null)
          return;

        // The owning project is needed to build the localizable name of the copy; targets that are
        // neither a project nor a folder are ignored.
        IProject project = null;

        if (target is IProject)
          project = (IProject)target;
        else if (target is IFolder)
          project = ((IFolder)target).Project;

        if (project == null)
          return;

        LocalizableString name = project.MakeDefaultLocalizableString(NewCopyName);
        // The copy exists before it is edited, so cancelling the edit has to delete it.
        IDocumentItem documentItem = target.CopyItem(name, source);

        if (documentItem == null)
          return;

        IDocument document = documentItem.OpenLastValidMinorRevisionDocument();

        if (EditResourceCopy(document))
        {
          // The item is renamed to the document's name, which the edit may have changed, before
          // check-in.
          documentItem.Rename(document.Name);
          documentItem.CheckIn();

          UpdateCurrentNodeItemList();
          // The list is rebuilt first because SelectItem only finds items already in the list.
          SelectItem(documentItem);
        }
        else
          documentItem.Delete();

        p.Terminate();
      }
    }

    /// <summary>
    /// Edit the resource created as a copy within a document
    /// </summary>
    /// <param name="ioCopyDocument">A document being created as a copy.</param>
    /// <returns>True if the copy was edited, false otherwise</returns>
    protected internal abstract bool EditResourceCopy(IDocument ioCopyDocument);

    /// <summary>
    /// Deletes the selected resource
    /// </summary>
    public void DeleteResource()
    {
      using (TreeView.Pause p = treeView.MakePause())
      {
        DeleteResourceRaw();

        // Raised even when no item was selected and nothing was deleted.
        OnItemDeleted(new EventArgs());

        p.Terminate();
      }
    }

    /// <summary>
    /// Delete the selected resource
    /// </summary>
    protected virtual void DeleteResourceRaw()
    {
      IDocumentItem documentItem = SelectedItem;

      if (documentItem == null)
        return;

      // Delete, then CheckIn, then Purge: the order is kept as written.
      documentItem.Delete();
      documentItem.CheckIn();
      documentItem.Purge();

      UpdateCurrentNodeItemList();
      // Passing null matches no item, so this only leaves the selection empty after the rebuild.
      SelectItem(null);
    }

    /// <summary>
    /// Deletes the selected folder
    /// </summary>
    public void DeleteFolder()
    {
      using (TreeView.Pause p = treeView.MakePause())
      {
        DeleteFolderRaw();

        p.Terminate();
      }
    }

    /// <summary>
    /// Delete the selected folder and his children
    /// </summary>
    protected virtual void DeleteFolderRaw()
    {
      IFolder folder = SelectedFolder;

      if (folder == null)
        return;

      // The folder is deleted and then checked in, in that order.
      PdmClientStore.CurrentPdmClient.Delete(folder, true);
      PdmClientStore.CurrentPdmClient.CheckIn(folder, true, false, false);
    }

    private void RenameProjectOrFolder(string inNewName)
    {
      // Null means the label edit was cancelled or left unchanged.
      if (inNewName == null)
        return;

      INodeObject target = SelectedNodeObject;

      if (target == null)
        return; 

      IProject project = null;

      if (target is IProject)
        project = (IProject)target;
      else if (target is IFolder)
        project = ((IFolder)target).Project;

      if (project == null)
        return;

      // The new name is built through the owning project, the same way PasteResource builds the
      // name of a copy.
      LocalizableString name = project.MakeDefaultLocalizableString(inNewName);

      target.Rename(name, true);
    }

    private void RenameResource(string inNewName)
    {
      using (TreeView.Pause p = treeView.MakePause())
      {
        INodeObject target = SelectedNodeObject;
        IDocumentItem documentItem = SelectedItem;

        if (target == null || documentItem == null)
          return;

        IProject project = null;

        if (target is IProject)
          project = (IProject)target;
        else if (target is IFolder)
          project = ((IFolder)target).Project;

        if (project == null)
          return;

        LocalizableString name = project.MakeDefaultLocalizableString(inNewName);

        documentItem.Rename(name);
        documentItem.CheckIn();

        UpdateCurrentNodeItemList();

        p.Terminate();
      }
    }

    /// <summary>
    /// Edit a resource about to be modified within a document
    /// </summary>
    /// <param name="ioDocumentToModify">A document corresponding to a resource about to be modified.</param>
    /// <returns>Returns a boolean indicating whether the resource has been modified.</returns>
    protected internal abstract bool EditResourceToModify(IDocument ioDocumentToModify);

    private void ModifyResource()
    {
      using (TreeView.Pause p = treeView.MakePause())
      {
        INodeObject target = SelectedNodeObject;
        IDocumentItem item = SelectedItem;

        if (target == null || item == null)
          return;

        item.NotifyModification();

        IDocument document = item.OpenLastValidMinorRevisionDocument();

        if (EditResourceToModify(document))
        {
          item.Rename(document.Name);
          item.CheckIn();

          UpdateCurrentNodeItemList();
          SelectItem(item);
        }
        else
          item.UndoCheckOut();

        p.Terminate();
      }
    }

    /// <summary>
    /// Search for the parent ResourceExplorer from a given control
    /// </summary>
    /// <param name="inControl">The control where to begin the search</param>
    /// <returns>The ResourceExplorer where the control is contained, otherwise null</returns>
    public static ResourceExplorer SearchParentResourceExplorer(Control inControl)
    {
      // Walks up the Parent chain until it finds a ResourceExplorer; returns null once it passes
      // the top-level control.
      if (inControl == null)
        return null;
      else if (inControl is ResourceExplorer)
        return inControl as ResourceExplorer;
      else
        return SearchParentResourceExplorer(inControl.Parent);
    }

    /// <summary>
    /// The explicit interface member returns the same tree as the public TreeView property.
    /// </summary>
    TreeView ITreeViewContainer.TreeView
    {
      get { return treeView; }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Code généré par le Concepteur de composants

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourceExplorer));
      this.treeView = new ZalsaNia.Kernel.WX.Pdm.Tree.TreeView();
      this.splitContainer1 = new ZalsaNia.Kernel.WX.Controls.SplitContainer();
      this.listView = new ZalsaNia.Kernel.WX.Pdm.Resources.PdmListView();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.SuspendLayout();
      //
      // treeView
      //
      this.treeView.AllowDrop = true;
      this.treeView.Dock = DockStyle.Fill;
      resources.ApplyResources(this.treeView, "treeView");
      this.treeView.IsClosing = false;
      this.treeView.LabelEdit = true;
      this.treeView.Location = new System.Drawing.Point(0, 0);
      this.treeView.Name = "treeView";
      this.treeView.SelectedNode = null;
      this.treeView.ShowDeletedObjects = false;
      this.treeView.ShowNodeToolTips = true;
      this.treeView.ShowOnlyFolders = false;
      this.treeView.Size = new System.Drawing.Size(42, 110);
      this.treeView.Sorted = true;
      this.treeView.Sorter = null;
      this.treeView.TabIndex = 0;
      this.treeView.TreeViewUse = ZalsaNia.Kernel.WX.Pdm.Tree.TreeViewUse.ResourceExplorer;
      // 
      // splitContainer1
      // 
      this.splitContainer1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
      | AnchorStyles.Left)
      | AnchorStyles.Right)));
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.treeView);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.listView);
      this.splitContainer1.Size = new System.Drawing.Size(128, 110);
      resources.ApplyResources(this.splitContainer1, "splitContainer1");
      this.splitContainer1.TabIndex = 2;
      // 
      // listView
      // 
      this.listView.Dock = DockStyle.Fill;
      this.listView.Location = new System.Drawing.Point(0, 0);
      this.listView.MultiSelect = false;
      this.listView.Name = "listView";
      this.listView.Size = new System.Drawing.Size(82, 110);
      this.listView.TabIndex = 2;
      this.listView.UseCompatibleStateImageBehavior = false;
      // 
      // ResourceExplorer
      // 
      this.Controls.Add(this.splitContainer1);
      this.Name = "ResourceExplorer";
      this.Size = new System.Drawing.Size(131, 110);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
