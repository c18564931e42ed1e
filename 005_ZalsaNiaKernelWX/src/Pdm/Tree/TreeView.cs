/*
 * Shows projects from the current object store as a tree, rebuilding the root nodes from stored
 * project ids and keeping them current through each root project's ObjectActionDone event. Every
 * modification is first memorized on its node, then applied at once unless updating is suspended.
 * While updates are suspended, selection and edit requests are parked in fields and replayed by
 * ResumeUpdate or dropped by CancelUpdate. The static container list and the Pause helper apply
 * suspension to every registered tree view or to one tree view. Display options are flags in a
 * single showMode value. Static helpers build the state image list and stamp small badges onto
 * node bitmaps.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Pdm.Security;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.WX.Win32;
using Application = ZalsaNia.Kernel.WX.Application;
using Bitmap = System.Drawing.Bitmap;
using Font = System.Drawing.Font;
using Color = System.Drawing.Color;
using Icon = System.Drawing.Icon;

namespace ZalsaNia.Kernel.WX.Pdm.Tree
{
    /// <summary>
    /// Represents a tree view control which displays folders, sub-projects
    /// and documents according to Pdm options.
    /// </summary>
    [ToolboxItem(false)]
    public class TreeView : ZalsaNia.Kernel.WX.Controls.TreeView
    {
        /// <summary>
        /// Loads the five badge bitmaps once, at the default node image size, before any instance
        /// or static badge helper can use them. The pending-approval badge is read from the
        /// Resources type's resources; the others come from this class's resources.
        /// </summary>
        static TreeView()
        {
            treeViewContainers = new List<ITreeViewContainer>();
            neededRedirectionBitmap = ResourceDictionary.GetResourceBitmap(typeof(TreeView), "NeededRedirection", ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize);
            neededTrueModificationRedirection = ResourceDictionary.GetResourceBitmap(typeof(TreeView), "NeededTrueModificationRedirection", ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize);
            pendingApprovalBitmap = ResourceDictionary.GetResourceBitmap(typeof(Resources), "PendingApproval", ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize);
            synchronizationsBitmap = ResourceDictionary.GetResourceBitmap(typeof(TreeView), "Synchronizations", ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize);
            readOnlyBitmap = ResourceDictionary.GetResourceBitmap(typeof(TreeView), "ReadOnly", ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize);
        }

        /// <summary>
        /// Shared by every tree view: the Suspend, Resume and Cancel helpers below walk this list,
        /// so a container only takes part after AddTreeViewContainer.
        /// </summary>
        public static List<ITreeViewContainer> TreeViewContainers => treeViewContainers;

        /// <summary>
        /// The order of the AddStateIcon calls fixes each state's index in the list, from 0 for
        /// New.ico to 12 for NewAndDeleted.ico. Any StateImageIndex chosen elsewhere depends on
        /// this order, so a new icon must be appended rather than inserted.
        /// </summary>
        internal static ImageList MakeStateImageList()
        {
            ImageList theImageList = new ImageList();

            // The size must be set before AddStateIcon runs, because each icon is loaded at
            // ioImageList.ImageSize.
            theImageList.ImageSize = ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize;
            // A 32-bit depth keeps the icons' alpha channel when they are copied into the list.
            theImageList.ColorDepth = ColorDepth.Depth32Bit;

            AddStateIcon("New.ico", theImageList);
            AddStateIcon("NewAndDirty.ico", theImageList);
            AddStateIcon("CheckedIn.ico", theImageList);
            AddStateIcon("LockedByDirtySession.ico", theImageList);
            AddStateIcon("ExclusiveModification.ico", theImageList);
            AddStateIcon("ExclusiveModificationAndDirty.ico", theImageList);
            AddStateIcon("LockedByExclusiveModification.ico", theImageList);
            AddStateIcon("ToDelete.ico", theImageList);
            AddStateIcon("Deleted.ico", theImageList);
            AddStateIcon("LockedByToDelete.ico", theImageList);
            AddStateIcon("Validated.ico", theImageList);
            AddStateIcon("Obsolete.ico", theImageList);
            AddStateIcon("NewAndDeleted.ico", theImageList);

            return theImageList;
        }

        /// <summary>
        /// Loads the named icon at the list's image size, paints it onto a new bitmap of the icon's
        /// own dimensions, and appends that bitmap, so the list receives a Bitmap rather than an
        /// Icon.
        /// </summary>
        private static void AddStateIcon(string inIconName, ImageList ioImageList)
        {
            Icon theIcon = ResourceDictionary.GetIconWithExtension(typeof(TreeView), inIconName, ioImageList.ImageSize);
            Image theImage = new Bitmap(theIcon.Width, theIcon.Height);
            using (Graphics theGraphics = Graphics.FromImage(theImage))
            {
                theGraphics.DrawIcon(theIcon, 0, 0);
            }
            ioImageList.Images.Add(theImage);
        }

        /// <summary>
        /// AddIfNew keeps a container from being listed twice, so one Suspend or Resume call
        /// reaches each tree view only once.
        /// </summary>
        public static void AddTreeViewContainer(ITreeViewContainer inTreeViewContainer)
        {
            treeViewContainers.AddIfNew(inTreeViewContainer);
        }

        public static void RemoveTreeViewContainer(ITreeViewContainer inTreeViewContainer)
        {
            treeViewContainers.Remove(inTreeViewContainer);
        }

        /// <summary>
        /// Suspends updating on every registered tree view, skipping null containers and containers
        /// without a tree view. The bool from each SuspendUpdate call is ignored, so a tree view
        /// that is already suspended stays suspended.
        /// </summary>
        public static void SuspendTreeViewUpdate()
        {
            foreach (ITreeViewContainer theContainer in treeViewContainers)
            {
                if (theContainer != null)
                {
                    TreeView theTreeView = theContainer.TreeView;
                    if (theTreeView != null)
                        theTreeView.SuspendUpdate();
                }
            }
        }

        /// <summary>
        /// Ends a suspension started by SuspendTreeViewUpdate and applies the pending refreshes,
        /// selections and edits on each registered tree view.
        /// </summary>
        public static void ResumeTreeViewUpdate()
        {
            foreach (ITreeViewContainer theContainer in treeViewContainers)
            {
                if (theContainer != null)
                {
                    TreeView theTreeView = theContainer.TreeView;
                    if (theTreeView != null)
                        theTreeView.ResumeUpdate();
                }
            }
        }

        /// <summary>
        /// The alternative to ResumeTreeViewUpdate: each registered tree view drops its memorized
        /// marks and pending requests instead of applying them.
        /// </summary>
        public static void CancelTreeViewUpdate()
        {
            foreach (ITreeViewContainer theContainer in treeViewContainers)
            {
                if (theContainer != null)
                {
                    TreeView theTreeView = theContainer.TreeView;
                    if (theTreeView != null)
                        theTreeView.CancelUpdate();
                }
            }
        }

        ///<summary>
        ///
        ///
        ///<para>Creates an object that represents a tree view control.</para>
        ///
        ///</summary>
        public TreeView()
            : base()
        {
            // Default behaviour for every instance; callers may change these properties after
            // construction.
            ScrollsOnDrag = true;
            ShowNodeToolTips = true;
            ToolTipDelay = 1200;
            LabelEdit = true;
            ShowRootLines = true;

            // The Colors values are cast to System.Drawing.Color before they are assigned.
            BackColor = (Color)WX.Drawing.Colors.ControlEditBackgroundColor;
            ForeColor = (Color)WX.Drawing.Colors.ControlEditForegroundColor;

            // showMode starts with only ShowItemRevisions set, and the three folder setters that
            // follow add their own flags. Deleted objects, backups, document states and the
            // update-mode flags are therefore off by default, so ShowNeededUpdatesMode reads
            // Never.
            this.treeViewUse = TreeViewUse.Unknown;
            this.showMode = TreeViewShowMode.ShowItemRevisions;
            this.ShowsTemplatesFolder = true;
            this.ShowsFavoritesFolder = true;
            this.ShowsRecycleBinFolder = true;

            // This image list belongs to the tree view; Dispose disposes it and then sets the
            // property to null.
            this.ImageList = new ImageList();
            TreeViewImageList.InitializeWithDefaultIcons(this.ImageList);

            // A fresh state image list is built for each instance by MakeStateImageList.
            this.StateImageList = MakeStateImageList();

            this.ContextMenuMaker = new ContextMenuMaker(this, false, false);
        }

        protected override bool UsesUpdateNodes => true;

        ///<summary>
        /// Indicates type of relation with the object store.
        ///</summary>
        public TreeViewUse TreeViewUse
        {
            get
            {
                return treeViewUse;
            }
            set
            {
                treeViewUse = value;
            }
        }

        public bool IsClosing
        {
            get
            {
                return isClosing;
            }
            set
            {
                isClosing = value;
            }
        }

        /// <summary>
        /// This setter and the other Show* and Shows* setters below only flip their bit in
        /// showMode; no nodes are rebuilt here.
        /// </summary>
        public bool ShowDeletedObjects
        {
            get
            {
                return (showMode & TreeViewShowMode.ShowDeletedObjects) != 0;
            }
            set
            {
                if (value)
                    showMode |= TreeViewShowMode.ShowDeletedObjects;
                else
                    showMode &= ~TreeViewShowMode.ShowDeletedObjects;
            }
        }

        public bool ShowItemRevisions
        {
            get
            {
                return (showMode & TreeViewShowMode.ShowItemRevisions) != 0;
            }
            set
            {
                if (value)
                    showMode |= TreeViewShowMode.ShowItemRevisions;
                else
                    showMode &= ~TreeViewShowMode.ShowItemRevisions;
            }
        }

        public bool ShowItemBackups
        {
            get
            {
                return (showMode & TreeViewShowMode.ShowItemBackups) != 0;
            }
            set
            {
                if (value)
                    showMode |= TreeViewShowMode.ShowItemBackups;
                else
                    showMode &= ~TreeViewShowMode.ShowItemBackups;
            }
        }

        public bool ShowDocumentStates
        {
            get
            {
                return (showMode & TreeViewShowMode.ShowDocumentStates) != 0;
            }
            set
            {
                if (value)
                    showMode |= TreeViewShowMode.ShowDocumentStates;
                else
                    showMode &= ~TreeViewShowMode.ShowDocumentStates;
            }
        }

        /// <summary>
        /// The getter tests None first, then TrueModificationOnly, then All, and returns Never when
        /// none of those three bits is set. Each setter branch sets one of the four update-mode
        /// bits and clears the other three, so after any non-null assignment exactly one bit is on.
        /// For example, assigning All clears None and TrueModificationOnly, and the getter then
        /// reaches the All test. Assigning null matches no branch and leaves showMode unchanged.
        /// </summary>
        public ShowsNeededUpdatesMode? ShowNeededUpdatesMode
        {
            get
            {
                if ((showMode & TreeViewShowMode.ShowNoneNeededUpdates) != 0)
                    return ShowsNeededUpdatesMode.None;

                if ((showMode & TreeViewShowMode.ShowOnlyTrueModificationUpdates) != 0)
                    return ShowsNeededUpdatesMode.TrueModificationOnly;

                if ((showMode & TreeViewShowMode.ShowAllNeededUpdates) != 0)
                    return ShowsNeededUpdatesMode.All;

                return ShowsNeededUpdatesMode.Never;
            }
            set
            {
                if (value == ShowsNeededUpdatesMode.Never)
                {
                    showMode |= TreeViewShowMode.ShowNeverNeededUpdates;
                    showMode &= ~TreeViewShowMode.ShowNoneNeededUpdates;
                    showMode &= ~TreeViewShowMode.ShowOnlyTrueModificationUpdates;
                    showMode &= ~TreeViewShowMode.ShowAllNeededUpdates;
                }
                else if (value == ShowsNeededUpdatesMode.None)
                {
                    showMode &= ~TreeViewShowMode.ShowNeverNeededUpdates;
                    showMode |= TreeViewShowMode.ShowNoneNeededUpdates;
                    showMode &= ~TreeViewShowMode.ShowOnlyTrueModificationUpdates;
                    showMode &= ~TreeViewShowMode.ShowAllNeededUpdates;
                }
                else if (value == ShowsNeededUpdatesMode.TrueModificationOnly)
                {
                    showMode &= ~TreeViewShowMode.ShowNeverNeededUpdates;
                    showMode &= ~TreeViewShowMode.ShowNoneNeededUpdates;
                    showMode |= TreeViewShowMode.ShowOnlyTrueModificationUpdates;
                    showMode &= ~TreeViewShowMode.ShowAllNeededUpdates;
                }
                else if (value == ShowsNeededUpdatesMode.All)
                {
                    showMode &= ~TreeViewShowMode.ShowNeverNeededUpdates;
                    showMode &= ~TreeViewShowMode.ShowNoneNeededUpdates;
                    showMode &= ~TreeViewShowMode.ShowOnlyTrueModificationUpdates;
                    showMode |= TreeViewShowMode.ShowAllNeededUpdates;
                }
            }
        }

        public bool ShowProjectReferences
        {
            get
            {
                return (showMode & TreeViewShowMode.ShowProjectReferences) != 0;
            }
            set
            {
                if (value)
                    showMode |= TreeViewShowMode.ShowProjectReferences;
                else
                    showMode &= ~TreeViewShowMode.ShowProjectReferences;
            }
        }

        public bool ShowSynchronizations
        {
            get
            {
                return (showMode & TreeViewShowMode.ShowSynchronizations) != 0;
            }
            set
            {
                if (value)
                    showMode |= TreeViewShowMode.ShowSynchronizations;
                else
                    showMode &= ~TreeViewShowMode.ShowSynchronizations;
            }
        }

        public bool ShowOnlyFolders
        {
            get
            {
                return (showMode & TreeViewShowMode.ShowOnlyFolders) != 0;
            }
            set
            {
                if (value)
                    showMode |= TreeViewShowMode.ShowOnlyFolders;
                else
                    showMode &= ~TreeViewShowMode.ShowOnlyFolders;
            }
        }

        public bool ShowsTemplatesFolder
        {
            get
            {
                return (showMode & TreeViewShowMode.ShowTemplatesFolder) != 0;
            }
            set
            {
                if (value)
                    showMode |= TreeViewShowMode.ShowTemplatesFolder;
                else
                    showMode &= ~TreeViewShowMode.ShowTemplatesFolder;
            }
        }

        public bool ShowsFavoritesFolder
        {
            get
            {
                return (showMode & TreeViewShowMode.ShowFavoritesFolder) != 0;
            }
            set
            {
                if (value)
                    showMode |= TreeViewShowMode.ShowFavoritesFolder;
                else
                    showMode &= ~TreeViewShowMode.ShowFavoritesFolder;
            }
        }

        public bool ShowsRecycleBinFolder
        {
            get
            {
                return (showMode & TreeViewShowMode.ShowRecycleBinFolder) != 0;
            }
            set
            {
                if (value)
                    showMode |= TreeViewShowMode.ShowRecycleBinFolder;
                else
                    showMode &= ~TreeViewShowMode.ShowRecycleBinFolder;
            }
        }

        /// <summary>
        /// An iterator that runs on enumeration: it reads the current client, yields nothing if the
        /// client is not started, and resolves each stored id in the vault. Ids that no longer
        /// resolve to an IProject are skipped without error, so the count may be lower than the
        /// count of RootProjectIds.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IProject> RootProjects
        {
            get
            {
                IPdmClient theCurrentPdmClient = PdmClientStore.CurrentPdmClient;

                if (!theCurrentPdmClient.IsStarted)
                    yield break;

                foreach (PdmObjectId theId in rootProjectIds)
                {
                    IProject projectOrNull = theCurrentPdmClient.SearchObjectInVault(theId) as IProject;

                    if (projectOrNull == null)
                        continue;

                    yield return projectOrNull;
                }
            }
        }

        /// <summary>
        /// The raw ids as they were added, including ids whose project can no longer be found.
        /// </summary>
        public System.Collections.Generic.IEnumerable<PdmObjectId> RootProjectIds => rootProjectIds;

        /// <summary>
        /// A one-shot request: MakeNodes expands every root node, focuses the control and then
        /// resets this to false.
        /// </summary>
        public bool ExpandsRootNode
        {
            get
            {
                return expandsRootNode;
            }
            set
            {
                expandsRootNode = value;
            }
        }

        protected ContextMenuMaker ContextMenuMaker
        {
            get
            {
                return base.ContextMenuMaker;
            }
            set
            {
                base.ContextMenuMaker = value;
            }
        }

        /// <summary>
        /// Hides the base property. The getter returns null when the base selection is not of this
        /// namespace's TreeNode type.
        /// </summary>
        public new TreeNode SelectedNode
        {
            get
            {
                return base.SelectedNode as TreeNode;
            }
            set
            {
                base.SelectedNode = value;
            }
        }

        public TreeViewNodeSorter Sorter
        {
            get
            {
                return sorter;
            }
            set
            {
                sorter = value;
            }
        }

        /// <summary>
        /// Built from Font as it is on first access and reused after that; later changes to Font do
        /// not rebuild it.
        /// </summary>
        public Font ItalicBoldFont
        {
            get
            {
                if (italicBoldFont != null)
                    return italicBoldFont;

                FontStyle theStyle = FontStyle.Bold | FontStyle.Italic;
                this.italicBoldFont = new Font(this.Font, theStyle);

                return italicBoldFont;
            }
        }

        /// <summary>
        /// Created lazily and cached in the same way as ItalicBoldFont.
        /// </summary>
        public Font StrikeoutFont
        {
            get
            {
                if (strikeoutFont != null)
                    return strikeoutFont;

                strikeoutFont = new Font(Font, FontStyle.Strikeout);

                return strikeoutFont;
            }
        }

        public bool DoesDoubleClickActivateSelectedNode
        {
            get
            {
                return doesDoubleClickActivateSelectedNode;
            }
            set
            {
                doesDoubleClickActivateSelectedNode = value;
            }
        }

        /// <summary>
        /// Stored here together with AreDocumentExtensionsFiltered. Within this class both are only
        /// read and written through their properties.
        /// </summary>
        public Set<string> DocumentExtensionsToFilterOrKeep
        {
            get
            {
                return documentExtensionsToFilterOrKeep;
            }
            set
            {
                documentExtensionsToFilterOrKeep = value;
            }
        }

        public bool AreDocumentExtensionsFiltered
        {
            get
            {
                return areDocumentExtensionsFiltered;
            }
            set
            {
                areDocumentExtensionsFiltered = value;
            }
        }

        public bool ShowsInstanceDocuments
        {
            get
            {
                return showsInstanceDocuments;
            }
            set
            {
                showsInstanceDocuments = value;
            }
        }

        /// <summary>
        /// Set when a selection or edit request is parked during a suspension, or through this
        /// internal setter. ResumeUpdate and CancelUpdate skip their tree walk and only lift the
        /// suspension while it is false.
        /// </summary>
        internal bool IsUpdateNeeded
        {
            get
            {
                return isUpdateNeeded;
            }
            set
            {
                isUpdateNeeded = value;
            }
        }

        /// <summary>
        /// Analyzed-only projects are refused. When a client exists, projects that the vault cannot
        /// find are refused too. Nodes are not built here; they appear after ReloadProjects or
        /// another MakeNodes run.
        /// </summary>
        public void AddRootProject(IProject inProject)
        {
            if (inProject.IsAnalyzedOnly)
                throw new Exception("Analyzed-only projects cannot be opened in tree view.");

            if (PdmClientStore.CurrentPdmClient != null)
            {
                if (PdmClientStore.CurrentPdmClient.SearchObjectInVault(inProject.ObjectId) == null)
                    throw new Exception("Unable to add a root project which is not in the object store.");
            }

            // This subscription feeds rootProject_ObjectActionDone, which drives MarkNode and
            // UpdateNode. ClearRootProjects removes it again.
            inProject.ObjectActionDone += new PdmObjectActionEventHandler(rootProject_ObjectActionDone);
            rootProjectIds.Add(inProject.ObjectId);
        }

        /// <summary>
        /// Returns early without touching anything when there is no started client, so both the ids
        /// and the event subscriptions survive in that case. Otherwise each id is resolved so its
        /// handler can be detached before the list is emptied.
        /// </summary>
        public void ClearRootProjects()
        {
            IPdmClient theCurrentPdmClient = PdmClientStore.CurrentPdmClient;

            if (theCurrentPdmClient == null || !theCurrentPdmClient.IsStarted)
                return;

            foreach (PdmObjectId theId in rootProjectIds)
            {
                IProject projectOrNull = theCurrentPdmClient.SearchObjectInVault(theId) as IProject;

                if (projectOrNull != null)
                    projectOrNull.ObjectActionDone -= new PdmObjectActionEventHandler(rootProject_ObjectActionDone);
            }

            rootProjectIds.Clear();
        }

        /// <summary>
        /// Rebuilds every root node from the stored ids through MakeNodes.
        /// </summary>
        public void ReloadProjects()
        {
            MakeNodes();
        }

        public void SearchAndUpdateNode(IPdmObject inPdmObject, PdmObjectModificationType inModificationType)
        {
            foreach (System.Windows.Forms.TreeNode s in Nodes)
            {
                TreeNode theTreeNode = s as TreeNode;

                if (theTreeNode != null)
                {
                    if (theTreeNode.SearchAndUpdateNode(inPdmObject, inModificationType))
                        return;
                }
            }
        }

        /// <summary>
        /// Returns before BeginUpdate when the client is not started. Otherwise all work runs
        /// inside a try block whose finally always calls EndUpdate, including the early return for
        /// an empty id list and the exception for a missing project. That exception is thrown after
        /// Nodes has been cleared, so the roots inserted before it stay in the tree.
        /// </summary>
        protected override void MakeNodes()
        {
            var theCurrentPdmClient = PdmClientStore.CurrentPdmClient;

            if (!theCurrentPdmClient.IsStarted)
                return;

            try
            {
                BeginUpdate();

                // Clear all nodes.
                this.Nodes.Clear();

                // We activate the tree by projects.
                if (rootProjectIds.Count == 0)
                    return;

                foreach (PdmObjectId theId in rootProjectIds)
                {
                    IProject theProject = theCurrentPdmClient.SearchObjectInVault(theId) as IProject;

                    if (theProject == null)
                        throw new Exception("Project doesn't exist: " + theId);

                    // The project is fetched with Get before its node is built, so the node and
                    // its first-level update work on loaded data.
                    theProject.Get();

                    TreeNode theTreeNode = InsertTreeNodeSorted(theProject, this.Nodes);
                    // Each root node is filled right away with a ChildCreation update, unlike
                    // nodes from MakeTreeNode that only receive a placeholder.
                    theTreeNode.Update(PdmObjectModificationType.ChildCreation);

                    // ShowRootLines is reassigned on each pass, so with several roots the last
                    // project's HasChildNodes decides the final value.
                    if (theTreeNode.HasChildNodes)
                        ShowRootLines = true;
                    else
                        ShowRootLines = false;
                }

                if (expandsRootNode)
                {
                    if (Nodes != null && Nodes.Count > 0)
                    {
                        foreach (TreeNode theTreeNode in Nodes)
                        {
                            theTreeNode.Expand();
                        }

                        Focus();
                    }

                    expandsRootNode = false;
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// The node is built without its children. If the sorter reports a match in the collection,
        /// the node is returned without having been inserted.
        /// </summary>
        public TreeNode InsertTreeNodeSorted(IPdmAbstractObject inPdmObject, TreeNodeCollection inNodes)
        {
            TreeNode theAddedTreeNode = MakeTreeNode(inPdmObject, false);

            InsertTreeNodeSorted(theAddedTreeNode, inNodes);

            return theAddedTreeNode;
        }

        /// <summary>
        /// Inserts in a sorted manner a node inside a treenode collection.
        /// </summary>
        /// <param name="inTreeNodeToInsertSorted">TreeNode to add.</param>
        /// <param name="inNodes">TreeNodeCollection where node should be added.</param>
        public void InsertTreeNodeSorted(TreeNode inTreeNodeToInsertSorted, TreeNodeCollection inNodes)
        {
            if ((inTreeNodeToInsertSorted.Text == null) || (inTreeNodeToInsertSorted.Text == string.Empty))
            {
                if (inTreeNodeToInsertSorted.PdmObject != null)
                    inTreeNodeToInsertSorted.Text = inTreeNodeToInsertSorted.PdmObject.GetTreeText();
            }

            List<TreeNode> theNodes = new List<TreeNode>(inNodes.Count);

            foreach (TreeNode theNode in inNodes)
            {
                theNodes.Add(theNode);
            }

            bool theMatchInSortedList;
            int theInsertionIndex = ListEditor.SearchSortedInsertionIndex<TreeNode>(inTreeNodeToInsertSorted, theNodes, sorter, out theMatchInSortedList);

            if (!theMatchInSortedList)
                inNodes.Insert(theInsertionIndex, inTreeNodeToInsertSorted);
        }

        /// <summary>
        /// With inCreateChildren set, child nodes are built at once and the flag is passed down.
        /// Otherwise a node reporting children receives one DummyTreeNode placeholder, and the real
        /// children are created later by EnsureChildNodesAreCreated, for example from
        /// OnBeforeExpand. The method throws when the maker store returns no node of this TreeNode
        /// type.
        /// </summary>
        public TreeNode MakeTreeNode(IPdmAbstractObject inPdmObject, bool inCreateChildren)
        {
            // add child nodes
            TreeNode theNewNode = TreeNodeMakerStore.MakeTreeNode(this, null, inPdmObject) as TreeNode;

            if (theNewNode == null)
                throw new Exception("Unable to create tree node.");

            if (inCreateChildren)
            {
                theNewNode.MakeChildNodes(inCreateChildren);
            }
            else if (theNewNode.HasChildNodes)
            {
                theNewNode.Nodes.Add(new DummyTreeNode());
            }

            return theNewNode;
        }

        /// <summary>
        /// Search a Pdm object tree node inside the tree (of root nodes).
        /// </summary>
        /// <param name="inPdmObject">PdmObject to search inside the object.</param>
        public TreeNode SearchTreeNode(IPdmObject inPdmObject, bool inCreateChildNodes)
        {
            TreeNode theTreeNode = SearchTreeNode(inPdmObject);

            if ((theTreeNode == null) && (inCreateChildNodes == true))
            {
                List<INodeObject> thePath = PdmClientStore.CurrentPdmClient.GetPathInProject(inPdmObject);

                foreach (INodeObject thePathObject in thePath)
                {
                    theTreeNode = SearchTreeNode(thePathObject);

                    if (theTreeNode == null)
                        break;

                    // Make child nodes if it is required.
                    theTreeNode.EnsureChildNodesAreCreated();
                }

                theTreeNode = SearchTreeNode(inPdmObject);
            }

            return theTreeNode;
        }

        /// <summary>
        /// Searches a minor revision. If not found, searches the equivalent document item.
        /// minor revision is in by its document item (creating node if possible), and if it's not there try its lifecycle (creating needed node).
        /// </summary>
        /// <param name="inMinorRevision">Minor revision to search.</param>
        /// <param name="inOpensFolders">Whether folders are opened to find the node.</param>
        public TreeNode SearchMinorRevisionTreeNode(IDocumentMinorRevision inMinorRevision, bool inOpensFolders)
        {
            TreeNode theTreeNode = SearchTreeNode(inMinorRevision);

            if (theTreeNode == null)
            {
                IDocumentItem theDocumentItem = inMinorRevision.DocumentItem;

                if (theDocumentItem == null)
                    return null;

                theTreeNode = SearchTreeNode(theDocumentItem, inOpensFolders);

                if (theTreeNode == null)
                    return null;

                theTreeNode.EnsureDeepChildNodeIsCreated(inMinorRevision);

                TreeNode theChild = theTreeNode.SearchTreeNode(inMinorRevision);

                if (theChild == null)
                {
                    theTreeNode = theTreeNode;
                }
                else
                {
                    theTreeNode = theChild;
                }
            }

            return theTreeNode;
        }

        /// <summary>
        /// Search a tree node corresponding to a PdmObject (in root nodes).
        /// </summary>
        /// <param name="inPdmObject">PdmObject to search inside the object.</param>
        /// <returns>TreeNode corresponding to PdmObject looked for or null if not found.</returns>
        public TreeNode SearchTreeNode(IPdmAbstractObject inPdmObject)
        {
            foreach (System.Windows.Forms.TreeNode theNode in Nodes)
            {
                TreeNode theRootNode = theNode as TreeNode;

                if (theRootNode != null)
                {
                    TreeNode theResultNode = theRootNode.SearchTreeNode(inPdmObject);

                    if (theResultNode != null)
                        return theResultNode;
                }
            }

            return null;
        }

        /// <summary>
        /// In multi-selection mode, only nodes whose object is an IPdmObject are collected, so the
        /// list may be empty. In single-selection mode, the selected node's object is added as
        /// cast, which is a null entry when it is not an IPdmObject.
        /// </summary>
        public List<IPdmObject> GetSelectedObjects()
        {
            var theSelectedObjects = new List<IPdmObject>();

            if (AllowsMultipleSelections)
            {
                if (this.SelectedNodes.Count >= 1)
                {
                    foreach (TreeNode theNode in SelectedNodes)
                    {
                        IPdmObject thePdmObject = theNode.PdmObject as IPdmObject;

                        if (thePdmObject != null)
                            theSelectedObjects.Add(thePdmObject);
                    }
                }
            }
            else
            {
                theSelectedObjects.Add(SelectedNode.PdmObject as IPdmObject);
            }

            return theSelectedObjects;
        }

        /// <summary>
        /// Records the objects of expanded and selected nodes rather than the nodes themselves, so
        /// the snapshot can be matched by object after the nodes are rebuilt, for example by
        /// MakeNodes. Both lists are replaced on every call.
        /// </summary>
        public void MemorizeExpandedNodes()
        {
            this.expandedNodeKeys = new List<IPdmAbstractObject>();
            this.selectedNodeKeys = new List<IPdmAbstractObject>();

            TreeNodeList theNodes = new TreeNodeList();
            GetAllNodes(Nodes, theNodes);

            foreach (TreeNode theTreeNode in theNodes)
            {
                // Expanded nodes without an object are skipped. Selected ones are recorded even
                // when their object is null.
                if (theTreeNode.IsExpanded && theTreeNode.PdmObject != null)
                {
                    expandedNodeKeys.Add(theTreeNode.PdmObject);
                }

                if (SelectedNodes.Contains(theTreeNode))
                {
                    selectedNodeKeys.Add(theTreeNode.PdmObject);
                }
            }
        }

        /// <summary>
        /// Must follow MemorizeExpandedNodes; otherwise the key lists are empty and nothing is
        /// expanded or selected. Expansion runs first because expanding creates child nodes, so the
        /// walk by GetAllNodes that follows can find and reselect deeper nodes.
        /// </summary>
        public void ExpandMemorizedExpandedNodes()
        {
            ExpandRecursively(Nodes);

            SelectedNodes.Clear();

            TreeNodeList selectedNodes = new TreeNodeList();
            TreeNodeList nodes = new TreeNodeList();

            GetAllNodes(Nodes, nodes);

            foreach (TreeNode theTreeNode in nodes)
            {
                if (selectedNodeKeys.Contains(theTreeNode.PdmObject))
                {
                    selectedNodes.Add(theTreeNode);
                }
            }

            AddSelectedNodes(selectedNodes);
        }

        /// <summary>
        /// Descends only into nodes whose object was memorized as expanded. Expand raises
        /// OnBeforeExpand, which creates the children before the recursive call walks them. Each
        /// level nests its own BeginUpdate and EndUpdate pair.
        /// </summary>
        private void ExpandRecursively(TreeNodeCollection inNodesToTreat)
        {
            this.BeginUpdate();

            foreach (TreeNode theTreeNode in inNodesToTreat)
            {
                if (expandedNodeKeys.Contains(theTreeNode.PdmObject))
                {
                    theTreeNode.Expand();

                    ExpandRecursively(theTreeNode.Nodes);
                }
            }

            this.EndUpdate();
        }

        /// <summary>
        /// Nodes of other types are left alone before the base handler runs. Nothing more happens
        /// when the base handler cancels or when there is no client or undo manager. On a denied
        /// read permission, the reason is reported as a warning and Cancel is set. Child creation
        /// and Populate then run inside an update batch under a wait cursor. UndoableException is
        /// reported as an error; other exceptions propagate.
        /// </summary>
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            TreeNode resultTreeNode = e.Node as TreeNode;
            if (resultTreeNode == null)
                return;

            base.OnBeforeExpand(e);

            if (e.Cancel)
                return;

            if (PdmClientStore.CurrentPdmClient == null || PdmClientStore.CurrentPdmClient.UndoManager == null)
                return;

            using (Kernel.WX.Cursors.WaitCursor inWaitCursor = new Kernel.WX.Cursors.WaitCursor())
            {
                try
                {
                    IPdmObject theObjectToOpen = resultTreeNode.PdmObject as IPdmObject;

                    string reason;
                    if (theObjectToOpen != null && !theObjectToOpen.HasPermission(ZalsaNia.Kernel.TX.Pdm.Security.Right.Read, out reason))
                    {
                        Reporting.ReportWarning(reason);
                        e.Cancel = true;
                    }

                    BeginUpdate();
                    resultTreeNode.EnsureChildNodesAreCreated();
                    resultTreeNode.Populate();
                    EndUpdate();

                }
                catch (ZalsaNia.Kernel.TX.Undo.UndoableException inException)
                {
                    Reporting.ReportError(inException.Message);
                }
            }
        }

        /// <summary>
        /// Hides root lines when the first root node is expanded and it is the only root project.
        /// Collapsing that node in OnAfterCollapse shows them again.
        /// </summary>
        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);

            TreeNode resultTreeNode = e.Node as TreeNode;
            if (resultTreeNode != null)
            {
                if (Nodes.Count > 0)
                {
                    if (resultTreeNode == Nodes[0] && rootProjectIds.Count == 1)
                        ShowRootLines = false;
                }
            }
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);

            TreeNode resultTreeNode = e.Node as TreeNode;
            if (resultTreeNode != null)
            {
                if (Nodes.Count > 0)
                {
                    if (resultTreeNode == Nodes[0])
                        ShowRootLines = true;
                }
            }
        }

        /// <summary>
        /// An assigned ContextMenuStrip with items takes over the right-click entirely. Otherwise a
        /// plain right-click, with no modifier keys and an existing selection, first moves the
        /// selection to the node under the pointer and then shows the ContextMenuMaker menu at the
        /// click location.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (ContextMenuStrip != null && ContextMenuStrip.Items.Count > 0)
                return;

            //force the selection to change if you right-click on the treeNode
            if ((e.Button == MouseButtons.Right) && (SelectedNode != null) && (Control.ModifierKeys == Keys.None))
            {
                ZalsaNia.Kernel.WX.Controls.TreeNode theSelectedNode = GetNodeAt(e.X, e.Y) as ZalsaNia.Kernel.WX.Controls.TreeNode;

                // Assigned through base.SelectedNode because the node found is the base control's
                // node type, which this class's SelectedNode setter does not accept.
                if (theSelectedNode != null && theSelectedNode != SelectedNode)
                    base.SelectedNode = theSelectedNode;

                ContextMenuMaker.ShowContextMenuStrip(e.Location);
            }
        }

        /// <summary>
        /// The edit is cancelled when there is no selected node or object. In project management
        /// use it is also cancelled while a PDM sequence is running. Otherwise the object itself is
        /// asked through NotifyEditString; a refusal or an exception is reported when it carries a
        /// message, and the edit is cancelled.
        /// </summary>
        protected override void OnBeforeLabelEditing(NodeLabelEditEventArgs e)
        {
            base.OnBeforeLabelEditing(e);

            TreeNode theSelectedNode = SelectedNode;
            if (theSelectedNode == null || theSelectedNode.PdmObject == null)
            {
                e.CancelEdit = true;
                return;
            }

            IPdmClient theCurrentPdmClient = PdmClientStore.CurrentPdmClient;
            if (theCurrentPdmClient.IsPdmSequenceRunning && treeViewUse == TreeViewUse.ProjectManagement)
            {
                e.CancelEdit = true;
                return;
            }

            try
            {
                string theErrorMessage;
                if (!theSelectedNode.PdmObject.NotifyEditString(out theErrorMessage))
                {
                    if (!string.IsNullOrEmpty(theErrorMessage))
                        Reporting.ReportError(theErrorMessage);

                    e.CancelEdit = true;
                    return;
                }
            }
            catch (Exception inException)
            {
                if (inException.Message != string.Empty)
                    Reporting.ReportError(inException.Message);

                e.CancelEdit = true;
            }

            // The label is switched to the object's edit text, which can differ from its tree
            // text, so the user edits the raw value.
            theSelectedNode.Text = theSelectedNode.PdmObject.GetTextToEdit();

            // Lasts one edit session: the handler removes itself when a command initializes, and
            // OnAfterLabelEdit removes it otherwise.
            Command.ActiveCommandInitializing += Command_ActiveCommandInitializing;
        }

        /// <summary>
        /// Unsubscribes before focusing, so it runs at most once per subscription and puts the
        /// focus back on the tree when a command starts during editing.
        /// </summary>
        void Command_ActiveCommandInitializing(object sender, EventArgs e)
        {
            Command.ActiveCommandInitializing -= Command_ActiveCommandInitializing;
            Focus();
        }

        /// <summary>
        /// The edit is rejected when there is no node or object, when the label is null, when the
        /// text is unchanged from GetTextToEdit, or while a message box is showing. Longer labels
        /// are refused with an error. When this tree's Dialog is not the active dialog, running
        /// commands must be cancelled first, and a refused cancellation aborts the rename.
        /// </summary>
        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);

            Command.ActiveCommandInitializing -= Command_ActiveCommandInitializing;

            TreeNode theSelectedNode = SelectedNode;
            var theLabel = e.Label;

            // The node label might be null if e.g. EndEdit has been called programmatically
            if (theSelectedNode == null || theSelectedNode.PdmObject == null || theLabel == null || theSelectedNode.PdmObject.GetTextToEdit() == theLabel || SX.UI.Application.IsShowingMessageBox)
            {
                e.CancelEdit = true;
                return;
            }

            // The limit is exclusive of 451: a 450-character label passes, while a 451-character
            // label is reported and cancelled.
            if (theLabel.Length > 450)
            {
                Reporting.ReportError(InternalResources.Manager.GetString("Text cannot exceed 450 characters."));
                e.CancelEdit = true;
                return;
            }

            if (Dialog == null || Dialog != Application.ActiveDialog)
            {
                if (!Application.CancelCommands())
                {
                    e.CancelEdit = true;
                    return;
                }
            }

            IPdmClient theCurrentPdmClient = PdmClientStore.CurrentPdmClient;

            try
            {
                // The rename runs inside a PDM sequence that is disposed by the using block.
                // Terminate is called on the success path and on a name conflict; an exception
                // leaves through Dispose alone.
                using (IPdmSequence theSequence = theCurrentPdmClient.MakePdmSequence("OnAfterLabelEdit"))
                {
                    IPdmObject thePdmObject = theSelectedNode.PdmObject as IPdmObject;
                    if (thePdmObject != null)
                    {
                        if (theCurrentPdmClient.DoesNameConflictAtSameLevel(thePdmObject, theLabel, true))
                        {
                            Reporting.ReportError(InternalResources.Manager.GetString("Name already used."));
                            e.CancelEdit = true;
                            theSequence.Terminate();
                            return;
                        }
                    }

                    // The new name goes to the object first and the node is then refreshed from
                    // the object, so the shown label is whatever the object accepted.
                    theSelectedNode.PdmObject.SetEditedString(theLabel);
                    RefreshNode(theSelectedNode);

                    // The label must be rejected because the refreshMode's rename or the pdm options could have rejected the new label.
                    e.CancelEdit = true;

                    // Update des documents quand un document maître est renommé
                    IDocumentItem theNewDocumentItem = theSelectedNode.PdmObject as IDocumentItem;
                    // Skipped for external items. Only the last valid minor revision's opened
                    // document is updated, and only when it reports IsDirty.
                    if (theNewDocumentItem != null && !theNewDocumentItem.IsExternal)
                    {
                        IDocumentMinorRevision theNewDocumentLastMinorRevision = theNewDocumentItem.GetLastValidMinorRevision();
                        if (theNewDocumentLastMinorRevision != null)
                        {
                            ZalsaNia.Kernel.TX.Documents.IDocument theNewMasterDocument = theNewDocumentLastMinorRevision.OpenDocument();
                            if (theNewMasterDocument != null && theNewMasterDocument.IsDirty)
                                theNewMasterDocument.Update(false, false);
                        }
                    }

                    // In project management use, the client's current document is also updated
                    // after the rename.
                    if (treeViewUse == TreeViewUse.ProjectManagement)
                        PdmClientStore.CurrentPdmClient.UpdateCurrentDocument();

                    theSequence.Terminate();
                }
            }

            catch (ZalsaNia.Kernel.TX.Undo.UndoableException inException)
            {
                // On an UndoableException, the message is reported only when it is non-empty and
                // its ReportType is not Unknown. The node is then refreshed and put back into edit
                // mode so the user can try again.
                e.CancelEdit = true;

                if ((inException.Message != string.Empty) && (inException.ReportType != ReportType.Unknown))
                    Reporting.ReportError(inException.Message);

                RefreshNode(theSelectedNode);
                theSelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Root nodes, which have no parent, are ignored. Nodes are queued by weak reference so the
        /// queue does not keep removed nodes alive. The Idle handler is attached once per batch;
        /// later calls only add to the queue.
        /// </summary>
        internal void ResortOnIdle(TreeNode inTreeNode)
        {
            if (inTreeNode.Parent == null)
                return;

            nodesToResort.Add(new WeakReference(inTreeNode));

            if (!isResortOnIdleRegistered)
            {
                isResortOnIdleRegistered = true;
                System.Windows.Forms.Application.Idle += Application_Idle_ForResort;
            }
        }

        /// <summary>
        /// Detaches itself first, so it runs once per batch. It saves the selection, the horizontal
        /// scroll position (bar 0 is the horizontal bar in the Win32 scroll API) and the top node.
        /// Each queued node that is still alive and still under a TreeNode parent is then removed
        /// and reinserted in sorted order, and the queue is emptied.
        /// </summary>
        private void Application_Idle_ForResort(object sender, EventArgs e)
        {
            isResortOnIdleRegistered = false;
            System.Windows.Forms.Application.Idle -= Application_Idle_ForResort;

            var selectedNode = SelectedNode;

            int hScrollPos = -1;
            if (IsHandleCreated)
                hScrollPos = User32.GetScrollPos(Handle, 0);

            var topNode = TopNode;

            BeginUpdate();

            foreach (WeakReference theWeakReference in nodesToResort)
            {
                TreeNode theTreeNode = theWeakReference.Target as TreeNode;

                if (theTreeNode != null)
                {
                    TreeNode theParent = theTreeNode.Parent as TreeNode;

                    if (theParent != null)
                    {
                        theTreeNode.Remove();
                        // Selection is cleared before each reinsertion; the saved node is
                        // reassigned after the loop.
                        SelectedNode = null;
                        InsertTreeNodeSorted(theTreeNode, theParent.Nodes);
                    }
                }
            }
            nodesToResort.Clear();

            // If a node is selected after the loop, the batch simply ends there and the saved
            // selection, top node and scroll position are not restored.
            if (SelectedNode != null)
            {
                EndUpdate();
                return;
            }

            // Ends the batch that covered the reinsertions and opens a second one for restoring
            // the selection, top node and scroll position.
            this.EndUpdate();
            this.BeginUpdate();

            SelectedNode = selectedNode;

            // restore TopNode and Horizontal scroll position
            if (topNode != null)
            {
                TopNode = topNode;

                // The scroll position is restored only when a handle existed at the start and a
                // top node was saved; -1 means no position was read.
                if (hScrollPos > -1)
                {
                    User32.SetScrollPos(Handle, 0, hScrollPos, true);
                }
            }

            this.EndUpdate();
        }

        /// <summary>
        /// Tolerates null and refreshes the node with a ChildCreation update, the same kind
        /// MakeNodes uses for root nodes.
        /// </summary>
        private void RefreshNode(TreeNode ioTreeNode)
        {
            if (ioTreeNode != null)
            {
                ioTreeNode.Update(PdmObjectModificationType.ChildCreation);
            }
        }

        /// <summary>
        /// Does nothing without a selection or when DoesDoubleClickActivateSelectedNode is false;
        /// this gate also applies to the Return key. A shortcut is resolved to its target before
        /// the provider check.
        /// </summary>
        public void ActivateSelectedNode()
        {
            TreeNode theSelectedNode = SelectedNode;

            if (theSelectedNode == null)
                return;

            if (!doesDoubleClickActivateSelectedNode)
                return;

            IShortcut theShortcut = theSelectedNode.PdmObject as IShortcut;

            IDocumentMinorRevisionProvider theProvider;
            if (theShortcut != null)
                theProvider = theShortcut.Target as IDocumentMinorRevisionProvider;
            else
                theProvider = theSelectedNode.PdmObject as IDocumentMinorRevisionProvider;

            try
            {
                using (new SX.UI.WaitCursor())
                {
                    if (theProvider != null)
                    {
                        // This test reads the selected object itself rather than a shortcut's
                        // target. Only a document item with the exact extension ".TopFdCfg" runs a
                        // search; the == comparison is ordinal and case-sensitive, so ".topfdcfg"
                        // does not match.
                        IDocumentItem theDocumentItem = SelectedNode.PdmObject as IDocumentItem;
                        if (theDocumentItem != null && theDocumentItem.FileExtension == ".TopFdCfg")
                        {
                            IDocumentMinorRevision theDocumentMinorRevision = theDocumentItem.GetLastValidMinorRevision();

                            if (theDocumentMinorRevision != null)
                            {
                                PdmClientStore.CurrentPdmClient.ExecuteSearch(theDocumentMinorRevision.MinorRevisionId);
                            }
                        }
                        else
                        {
                            PdmClientStore.CurrentPdmClient.ActivateDocument(theProvider.MinorRevisionId, true);
                        }
                    }
                    else
                    {
                        // Objects that provide no document revision fall back to the node's own
                        // double-click handling.
                        theSelectedNode.OnDoubleClick();
                    }
                }
            }
            catch (ZalsaNia.Kernel.TX.Undo.UndoableException inException)
            {
                Reporting.ReportError(inException.Message);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.KeyCode == Keys.Return)
            {
                ActivateSelectedNode();
            }
        }

        /// <summary>
        /// Only a double-click on the selected node itself, within its bounds widened 32 pixels to
        /// the left, activates it. For bounds X=100, Width=80, the widened rectangle has X=68 and
        /// Width=112, so clicks with x from 68 to 179 pass.
        /// </summary>
        protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseDoubleClick(e);

            if (SelectedNode == null || SelectedNode != e.Node)
                return;

            var theBounds = SelectedNode.Bounds;
            theBounds.X -= 32;
            theBounds.Width += 32;
            if (!theBounds.Contains(e.Location))
                return;

            ActivateSelectedNode();
        }

        /// <summary>
        /// Events that are not modification events are ignored. Every modification is memorized
        /// first, so it is never lost while updates are suspended. It is applied immediately only
        /// when no suspension is in place.
        /// </summary>
        private void rootProject_ObjectActionDone(object inSender, PdmObjectActionEventArgs inEventArgs)
        {
            PdmObjectModificationEventArgs theEventArgs = inEventArgs as PdmObjectModificationEventArgs;
            if (theEventArgs == null)
                return;

            MarkNode(theEventArgs);

            if (isUpdateSuspended)
                return;

            UpdateNode(theEventArgs);
        }

        /// <summary>
        /// There is no nesting count: a second call returns false and changes nothing. A single
        /// ResumeUpdate or CancelUpdate therefore ends the suspension for every caller.
        /// </summary>
        public bool SuspendUpdate()
        {
            if (isUpdateSuspended)
                return false;

            isUpdateSuspended = true;
            return true;
        }

        /// <summary>
        /// When the control is closing, or when IsUpdateNeeded is false, only the flags are
        /// cleared. Nodes marked while suspended are refreshed here only if a deferred selection or
        /// edit, or the internal setter, has set IsUpdateNeeded.
        /// </summary>
        public void ResumeUpdate()
        {
            if (IsClosing || !isUpdateNeeded)
            {
                isUpdateSuspended = false;
                isUpdateNeeded = false;
                return;
            }

            try
            {
                BeginUpdate();

                foreach (System.Windows.Forms.TreeNode theNode in Nodes)
                {
                    TreeNode theTreeNode = theNode as TreeNode;
                    if (theTreeNode != null)
                    {
                        // RefreshDeep on each root applies the modifications that MarkNode
                        // memorized during the suspension.
                        theTreeNode.RefreshDeep();
                    }
                }

                // A root rename seen while suspended is announced once here, with null event
                // arguments.
                if (isRootNodeModified)
                {
                    if (RootProjectModified != null)
                        RootProjectModified(this, null);

                    isRootNodeModified = false;
                }

                // A pending selection takes precedence over a pending edit. A deferred object
                // selection always passes false as inShowsMessage, and a deferred minor revision
                // selection passes true.
                if (selectedObject != null)
                {
                    IPdmObject thePdmObject = selectedObject as IPdmObject;
                    if (thePdmObject != null)
                    {
                        SelectNode(thePdmObject, opensFolderForPdmObjectSelection, false);
                        opensFolderForPdmObjectSelection = false;
                    }
                    else
                    {
                        IDocumentMinorRevision theMinorRevision = selectedObject as IDocumentMinorRevision;

                        if (theMinorRevision != null)
                        {
                            SelectNode(theMinorRevision, opensFolderForPdmObjectSelection, true);
                            opensFolderForPdmObjectSelection = false;
                        }
                    }

                    selectedObject = null;
                }
                else
                {
                    if (objectToEdit != null)
                    {
                        EditPdmObjectRaw(objectToEdit);
                        objectToEdit = null;
                    }
                }
            }
            finally
            {
                // The finally block lifts the suspension and clears IsUpdateNeeded even when a
                // refresh or selection throws.
                isUpdateSuspended = false;
                isUpdateNeeded = false;

                EndUpdate();
            }
        }

        /// <summary>
        /// Does nothing on a disposed control. Without a needed update, it only lifts the
        /// suspension. Otherwise it strips the memorized marks from every node and drops any
        /// pending selection or edit.
        /// </summary>
        public void CancelUpdate()
        {
            if (IsDisposed)
                return;

            if (!isUpdateNeeded)
            {
                isUpdateSuspended = false;
                return;
            }

            try
            {
                BeginUpdate();

                foreach (System.Windows.Forms.TreeNode theNode in Nodes)
                {
                    TreeNode theTreeNode = theNode as TreeNode;
                    if (theTreeNode != null)
                    {
                        theTreeNode.RemoveMarkDeep();
                    }
                }

                selectedObject = null;
                objectToEdit = null;
            }
            finally
            {
                isUpdateSuspended = false;
                isUpdateNeeded = false;

                EndUpdate();
            }
        }

        /// <summary>
        /// Null is ignored. Without a suspension, a deleted object switches ShowDeletedObjects on
        /// and is then selected inside an update batch. During a suspension the request is parked:
        /// the latest request wins, any pending edit is discarded, and IsUpdateNeeded is set.
        /// </summary>
        public void SelectPdmObject(IPdmObject inPdmObject, bool inOpensFolders, bool inShowsMessage)
        {
            if (inPdmObject == null)
                return;

            if (!isUpdateSuspended)
            {
                if (inPdmObject.IsDeleted)
                    ShowDeletedObjects = true;

                BeginUpdate();
                SelectNode(inPdmObject, inOpensFolders, inShowsMessage);
                EndUpdate();
            }
            else
            {
                selectedObject = inPdmObject;
                opensFolderForPdmObjectSelection = inOpensFolders;
                objectToEdit = null;
                isUpdateNeeded = true;
            }
        }

        /// <summary>
        /// Returns without doing anything when the revision has no document item. Deferral works as
        /// in SelectPdmObject, but the immediate path calls SelectNode without an update batch
        /// around it.
        /// </summary>
        public void SelectPdmMinorRevision(IDocumentMinorRevision inMinorRevision, bool inOpensFolders, bool inShowsMessage)
        {
            if (inMinorRevision == null)
                return;

            IDocumentItem theDocumentItem = inMinorRevision.DocumentItem;

            if (theDocumentItem == null)
                return;

            if (!isUpdateSuspended)
            {
                if (theDocumentItem.IsDeleted)
                    ShowDeletedObjects = true;

                SelectNode(inMinorRevision, inOpensFolders, inShowsMessage);
            }
            else
            {
                selectedObject = inMinorRevision;
                opensFolderForPdmObjectSelection = inOpensFolders;
                objectToEdit = null;
                isUpdateNeeded = true;
            }
        }

        /// <summary>
        /// Parks the edit during a suspension and clears any pending selection, so only the most
        /// recent request of either kind is replayed by ResumeUpdate.
        /// </summary>
        public void EditPdmObject(IPdmObject inPdmObject)
        {
            if (!isUpdateSuspended)
                EditPdmObjectRaw(inPdmObject);
            else
            {
                selectedObject = null;
                objectToEdit = inPdmObject;
                isUpdateNeeded = true;
            }
        }

        /// <summary>
        /// Throws on null. It returns silently when the object refuses editing through
        /// NotifyEditString. Otherwise it selects the node, opening folders to reach it, and starts
        /// label editing on it.
        /// </summary>
        private void EditPdmObjectRaw(IPdmObject inPdmObject)
        {
            if (inPdmObject == null)
                throw new ArgumentNullException(nameof(inPdmObject));

            string theErrorMessage;
            if (!inPdmObject.NotifyEditString(out theErrorMessage))
                return;

            TreeNode theSelectedNode = SelectNode(inPdmObject, true, false);

            if (theSelectedNode != null)
                theSelectedNode.BeginEdit();
        }

        /// <summary>
        /// Returns the node found, or null, after selecting and focusing it.
        /// </summary>
        protected virtual TreeNode SelectNode(IPdmObject inPdmObject, bool inOpenFolders, bool inShowsMessage)
        {
            TreeNode theTreeNode = SearchTreeNode(inPdmObject, inOpenFolders);

            if (theTreeNode != null)
            {
                // Resetting to null first makes the assignment a real change even when the node is
                // already selected.
                SelectedNode = null;
                SelectedNode = theTreeNode;
                Select();
            }

            return theTreeNode;
        }

        protected virtual TreeNode SelectNode(IDocumentMinorRevision inMinorRevision, bool inOpensFolders, bool inShowsMessage)
        {
            TreeNode theTreeNode = SearchMinorRevisionTreeNode(inMinorRevision, inOpensFolders);

            if (theTreeNode != null)
            {
                SelectedNode = null; //Sometimes, selection was not refreshing at all.
                SelectedNode = theTreeNode;
                Select();
            }

            return theTreeNode;
        }

        /// <summary>
        /// Only an IProject can match. It is compared by ObjectId against each stored root id.
        /// </summary>
        private bool IsRootProject(IPdmAbstractObject inPdmObject)
        {
            if (rootProjectIds == null)
                return false;

            IProject project = inPdmObject as IProject;

            if (project == null)
                return false;

            foreach (PdmObjectId id in rootProjectIds)
            {
                if (id == project.ObjectId)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The node's memorized modifications are cleared in the finally block even when Update
        /// throws, so stale marks are not applied again by a later RefreshDeep. A root project
        /// rename also raises RootProjectModified.
        /// </summary>
        private void UpdateNode(PdmObjectModificationEventArgs inEventArgs)
        {
            TreeNode theTreeNode = SearchTreeNode(inEventArgs.PdmObject);

            if (theTreeNode != null)
            {
                try
                {
                    theTreeNode.Update(inEventArgs.ModificationType);

                    if (inEventArgs.ModificationType == PdmObjectModificationType.Renaming &&
                        IsRootProject(inEventArgs.PdmObject) &&
                        RootProjectModified != null)
                    {
                        RootProjectModified(this, null);
                    }
                }
                finally
                {
                    // cleans all node memorization state
                    theTreeNode.ClearMemorizedModifications();
                }
            }
        }

        /// <summary>
        /// A root rename sets isRootNodeModified even when no node exists for the project.
        /// ResumeUpdate raises and resets it.
        /// </summary>
        private void MarkNode(PdmObjectModificationEventArgs inEventArgs)
        {
            TreeNode theTreeNode = SearchTreeNode(inEventArgs.PdmObject);

            if (theTreeNode != null)
            {
                // memorize modification.
                theTreeNode.MemorizeModification(inEventArgs);
            }

            if (inEventArgs.ModificationType == PdmObjectModificationType.Renaming && IsRootProject(inEventArgs.PdmObject))
            {
                isRootNodeModified = true;
            }
        }

        /// <summary>
        /// Marks every node under every root with the same modification type. This does not set
        /// IsUpdateNeeded.
        /// </summary>
        public void MarkAllNodes(PdmObjectModificationType inObjectModificationType)
        {
            foreach (System.Windows.Forms.TreeNode theNode in Nodes)
            {
                TreeNode theTreeNode = theNode as TreeNode;
                if (theTreeNode != null)
                {
                    // memorize modification.
                    theTreeNode.MarkDeep(inObjectModificationType);
                }
            }
        }

        /// <summary>
        /// Meant for a using block: the pause suspends updates at once and ends them when disposed.
        /// </summary>
        public Pause MakePause()
        {
            return new Pause(this);
        }

        /// <summary>
        /// A failure while detaching root project handlers is rethrown as TerminateException with
        /// the original as inner exception, and the rest of the cleanup is then skipped. Otherwise
        /// the nodes are cleared, the owned image list is disposed, and pending requests are
        /// dropped before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool inDisposing)
        {
            if (inDisposing)
            {
                try
                {
                    ClearRootProjects();
                }
                catch (Exception ex)
                {
                    throw new TerminateException(ex.Message, ex);
                }

                // Releases a possibly copied image list
                Nodes.Clear();

                ImageList.Dispose();
                ImageList = null;
                StateImageList = null;
                selectedObject = null;
                objectToEdit = null;
            }

            base.Dispose(inDisposing);
        }

        /// <summary>
        /// The constructor suspends updates. Dispose resumes them only if Terminate was called, and
        /// otherwise cancels them and discards the marks. For example, using (var p =
        /// tree.MakePause()) { ...; p.Terminate(); } applies the changes, while an exception thrown
        /// before Terminate ends in CancelUpdate. Because SuspendUpdate does not nest, disposing an
        /// inner Pause also ends an outer one.
        /// </summary>
        public class Pause : IDisposable
        {
            public Pause(TreeView inTreeView)
            {
                treeView = inTreeView;

                treeView.SuspendUpdate();
            }

            public void Terminate()
            {
                isTerminated = true;
            }

            public void Dispose()
            {
                if (isTerminated)
                    treeView.ResumeUpdate();
                else
                    treeView.CancelUpdate();
            }

            private TreeView treeView;
            private bool isTerminated;
        }

        /// <summary>
        /// Raised by ResumeUpdate and UpdateNode with null event arguments.
        /// </summary>
        public event EventHandler RootProjectModified;

        /// <summary>
        /// Returns a copy of inBitmap with the badge drawn at its bottom-left corner, leaving the
        /// input untouched. For a 16x16 image and an 8x8 badge, the badge lands at (0, 8). The
        /// caller owns the returned bitmap.
        /// </summary>
        public static Bitmap CreateNeededRedirectionBitmap(Bitmap inBitmap)
        {
            Bitmap theNeededRedirectionBitmap = new Bitmap(inBitmap);

            using (Graphics g = Graphics.FromImage(theNeededRedirectionBitmap))
            {
                g.DrawImage(neededRedirectionBitmap, 0, theNeededRedirectionBitmap.Height - neededRedirectionBitmap.Height);
            }

            return theNeededRedirectionBitmap;
        }

        /// <summary>
        /// Same layout as CreateNeededRedirectionBitmap, using the true-modification badge at the
        /// bottom-left.
        /// </summary>
        public static Bitmap CreateNeededTrueModificationRedirectionBitmap(Bitmap inBitmap)
        {
            Bitmap theNeededTrueModificationRedirectionBitmap = new Bitmap(inBitmap);

            using (Graphics g = Graphics.FromImage(theNeededTrueModificationRedirectionBitmap))
            {
                g.DrawImage(neededTrueModificationRedirection, 0, theNeededTrueModificationRedirectionBitmap.Height - neededTrueModificationRedirection.Height);
            }

            return theNeededTrueModificationRedirectionBitmap;
        }

        /// <summary>
        /// Bottom-left badge, drawn like the two helpers above.
        /// </summary>
        public static Bitmap CreatePendingApprovalBitmap(Bitmap inBitmap)
        {
            Bitmap thePendingApprovalBitmap = new Bitmap(inBitmap);

            using (Graphics g = Graphics.FromImage(thePendingApprovalBitmap))
            {
                g.DrawImage(pendingApprovalBitmap, 0, thePendingApprovalBitmap.Height - pendingApprovalBitmap.Height);
            }

            return thePendingApprovalBitmap;
        }

        /// <summary>
        /// Draws this badge at the top-right instead: for a 16x16 image and an 8x8 badge, it lands
        /// at (8, 0).
        /// </summary>
        public static Bitmap CreateSynchronizationsBitmap(Bitmap inBitmap)
        {
            Bitmap theSynchronizationsBitmap = new Bitmap(inBitmap);

            using (Graphics g = Graphics.FromImage(theSynchronizationsBitmap))
            {
                g.DrawImage(synchronizationsBitmap, theSynchronizationsBitmap.Width - synchronizationsBitmap.Width, 0);
            }

            return theSynchronizationsBitmap;
        }

        /// <summary>
        /// Top-right badge, placed as in CreateSynchronizationsBitmap.
        /// </summary>
        public static Bitmap CreateReadOnlyBitmap(Bitmap inBitmap)
        {
            Bitmap theReadOnlyBitmap = new Bitmap(inBitmap);

            using (Graphics g = Graphics.FromImage(theReadOnlyBitmap))
            {
                g.DrawImage(readOnlyBitmap, theReadOnlyBitmap.Width - readOnlyBitmap.Width, 0);
            }

            return theReadOnlyBitmap;
        }

        /// <summary>
        /// Static, so it is shared by every instance and by the static update helpers.
        /// </summary>
        private static List<ITreeViewContainer> treeViewContainers;

        private static Bitmap neededRedirectionBitmap;
        private static Bitmap neededTrueModificationRedirection;
        private static Bitmap pendingApprovalBitmap;
        private static Bitmap synchronizationsBitmap;
        private static Bitmap readOnlyBitmap;
        private TreeViewUse treeViewUse;
        private TreeViewShowMode showMode;
        /// <summary>
        /// True between SuspendUpdate and ResumeUpdate or CancelUpdate; while set, modifications
        /// are only memorized and requests are parked.
        /// </summary>
        private bool isUpdateSuspended;
        /// <summary>
        /// Set by MarkNode when a root project is renamed; ResumeUpdate raises RootProjectModified
        /// and resets it.
        /// </summary>
        private bool isRootNodeModified;

        /// <summary>
        /// The roots are held by id and resolved through the vault whenever they are needed.
        /// </summary>
        private PdmObjectIdList rootProjectIds = new PdmObjectIdList();
        /// <summary>
        /// The pending selection, either an IPdmObject or an IDocumentMinorRevision, replayed by
        /// ResumeUpdate.
        /// </summary>
        private IPdmAbstractObject selectedObject;
        private IPdmObject objectToEdit;

        /// <summary>
        /// Filled by ResortOnIdle and emptied by the Idle handler after each batch.
        /// </summary>
        private List<WeakReference> nodesToResort = new List<WeakReference>();
        private TreeViewNodeSorter sorter;
        private bool isClosing;
        private bool expandsRootNode;
        private bool isResortOnIdleRegistered;
        /// <summary>
        /// Defaults to true, so double-click and Return activate the selected node unless it is
        /// turned off.
        /// </summary>
        private bool doesDoubleClickActivateSelectedNode = true;

        private bool opensFolderForPdmObjectSelection;
        private bool showsInstanceDocuments = true;
        private Font italicBoldFont = null;
        private Font strikeoutFont = null;
        /// <summary>
        /// Snapshots filled by MemorizeExpandedNodes and matched by object in
        /// ExpandMemorizedExpandedNodes.
        /// </summary>
        private List<IPdmAbstractObject> expandedNodeKeys = new List<IPdmAbstractObject>();
        private List<IPdmAbstractObject> selectedNodeKeys = new List<IPdmAbstractObject>();
        private Set<string> documentExtensionsToFilterOrKeep = null;
        private bool areDocumentExtensionsFiltered;

        private bool isUpdateNeeded;

        /// <summary>
        /// Moves the plus/minus glyph left of the node bounds by 52 scaled pixels when the node
        /// shows a state image, or by 36 otherwise, and down by 3. With a scale factor of 1, a node
        /// at (120, 40) with a state image gets its glyph at (68, 43), and without one at (84, 43).
        /// </summary>
        protected override Point GetPlusMinusIconLocation(DrawTreeNodeEventArgs e)
        {
            //Could not find a cleaner way to shift plus minus location //v7.11
            int decal = e.Node.StateImageIndex > -1 ? DpiHelper.MultiplyByScaleFactor(52) : DpiHelper.MultiplyByScaleFactor(36) ;
            var customPlusMinusLocation = new Point(e.Node.Bounds.Location.X - decal, e.Node.Bounds.Location.Y + DpiHelper.MultiplyByScaleFactor(3));

            return customPlusMinusLocation;
        }

        /// <summary>
        /// Gives a started client the chance to process its pending messages whenever the pointer
        /// enters the control.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            IPdmClient theCurrentPdmClient = PdmClientStore.CurrentPdmClient;

            if (theCurrentPdmClient != null && theCurrentPdmClient.IsStarted)
                theCurrentPdmClient.TreatMessages();
        }
    }
}
