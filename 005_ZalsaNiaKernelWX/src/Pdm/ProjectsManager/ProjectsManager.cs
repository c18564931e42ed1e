/*
 * Hosts a tree-and-grid browser over the PDM projects or libraries root, built on an inner
 * HierarchicalControl whose DataGridTreeView does the display. The constructor configures that
 * control, fills its image list and records each icon's index, picks the root project from the
 * project type, refreshes it from the server when the client is not local, and then subscribes the
 * event handlers. The special nodes (root, the three template nodes and the recycle bin) are kept
 * in fields. The Can* properties compare the current selection against those nodes and inspect
 * each node's Key to decide which commands are allowed. The copiedNodes field carries copy state
 * into paste checks.
 */
namespace ZalsaNia.Kernel.WX.Pdm.ProjectsManager
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows.Forms;
    using ZalsaNia.Kernel;
    using ZalsaNia.Kernel.SX;
    using ZalsaNia.Kernel.SX.Collections.Generic;
    using ZalsaNia.Kernel.SX.Drawing;
    using ZalsaNia.Kernel.SX.Forms;
    using ZalsaNia.Kernel.TX.Pdm;
    using ZalsaNia.Kernel.TX.Properties;
    using ZalsaNia.Kernel.WX;
    using ZalsaNia.Kernel.WX.Controls;
    using ZalsaNia.Kernel.WX.Cursors;
    using ZalsaNia.Kernel.WX.Dialogs;
    using ZalsaNia.Kernel.WX.Documents;
    using ZalsaNia.Kernel.WX.Pdm;
    using ZalsaNia.Kernel.WX.Pdm.Resources;
    using ZalsaNia.Kernel.WX.Pdm.Tree;
    using ZalsaNia.Kernel.WX.ToolStrips;

    /// <summary>
    /// User control displaying a list of projects.
    /// </summary>
    [ToolboxItem(true)]
    public partial class ProjectsManager : ZalsaNia.Kernel.WX.Controls.UserControl
    {
        private const string DummyNodeString = "DummyTreeNode";
        /// <summary>
        /// Static, so a single assignment is shared by every ProjectsManager instance in the
        /// process.
        /// </summary>
        public static Action<PdmObjectIdList, bool> ArchiveOrRestoreProjectsDelegate;
        /// <summary>
        /// Set once in the constructor: the projects root for working projects, the libraries root
        /// for any other project type.
        /// </summary>
        private IProject rootProject;
        private HierarchicalNode rootNode;
        /// <summary>
        /// These indices point into hierarchicalControl.ImageList; each is captured right after its
        /// bitmap is added, so it equals Images.Count - 1 at that moment.
        /// </summary>
        private int rootNodeIconIndex;
        private int projectIconIndex;
        private int readOnlyProjectIconIndex;
        private int libraryIconIndex;
        private int readOnlyLibraryIconIndex;
        private int folderIconIndex;
        private int templatesFolderIconIndex;
        private int recycleBinIconIndex;
        /// <summary>
        /// Special nodes held for identity comparison: the Can* properties reject commands when any
        /// of these, or rootNode, is selected.
        /// </summary>
        private HierarchicalNode myTemplatesNode;
        private HierarchicalNode companyTemplatesNode;
        private HierarchicalNode standardTemplatesNode;
        private HierarchicalNode recycleBinNode;
        private IconsBarItem iconsBarItemShowTemplates;
        private IconsBarItem iconsBarItemShowArchived;
        private IconsBarItem iconsBarItemShowProjects;
        private IconsBarItem iconsBarItemNewProject;
        private IconsBarItem iconsBarItemNewFolder;
        private IconsBarItem iconsBarItemOpenProject;
        private PdmPropertyDefinitionList displayedProperties;
        private bool allowsOnlyProjectsSelection;
        private ProjectType projectType;
        private bool showsTemplateProjectsIcon;
        private bool showsArchivedProjectsIcon;
        private bool showsProjectsIcon;
        private bool checksInAtCreation;
        private bool showsPreviewIcon;
        /// <summary>
        /// The context menu strip held for this control.
        /// </summary>
        private ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// The node the tooltip belongs to.
        /// </summary>
        private HierarchicalNode toolTipTreeNode;
        private bool showsWarningMessages;
        /// <summary>
        /// Nodes captured by a copy command; null means nothing has been copied, which makes
        /// CanPasteIn return false.
        /// </summary>
        private HierarchicalNodeList copiedNodes;
        /// <summary>
        /// Maps an arbitrary key object to a set of PDM objects.
        /// </summary>
        private Dictionary<object, Set<IPdmObject>> filteredChildren;

        /// <summary>
        /// Property definitions for the grid columns.
        /// </summary>
        private PdmPropertyDefinitionList columnPropertyDefinitions;
        private IContainer components;
        private HierarchicalControl hierarchicalControl;
        private ZalsaNia.Kernel.WX.Controls.Panel panelTopControl;
        private IconsBar iconsBar;

        [Category("ZalsaNia"), Description("This event is raised when the SelectedNode has changed.")]
        public event EventHandler SelectedNodeChanged;

        [Category("ZalsaNia"), Description("This event is raised when the dataGridView is mouse double-clicked.")]
        public event DataGridViewCellMouseEventHandler DataGridViewCellMouseDoubleClick;

        [Category("ZalsaNia"), Description("This event is raised when the treeView is mouse double-clicked.")]
        public event DataGridViewCellMouseEventHandler TreeViewMouseDoubleClick;

        [Category("ZalsaNia"), Description("This event is raised when a project has been open using open command in context menu.")]
        public event EventHandler ProjectOpen;

        [Category("ZalsaNia"), Description("This event is raised when project properties has been shown using \"Properties\" command in contextual menu.")]
        public event EventHandler ProjectPropertiesShown;

        [Category("ZalsaNia"), Description("This event is raised when project main document has been open.")]
        public event EventHandler ProjectMainDocumentOpened;

        /// <summary>
        /// Order matters here: InitializeComponent must create the child controls before they are
        /// configured, and event handlers are attached last, after the root project has been
        /// resolved and refreshed.
        /// </summary>
        public ProjectsManager(ProjectType inProjectType)
        {
            this.projectType = inProjectType;
            // The client is captured once and reused for the root-project lookup and the version
            // refresh below.
            IPdmClient currentPdmClient = PdmClientStore.CurrentPdmClient;
            this.InitializeComponent();
            // A WinForms control has a single parent, so the panel is detached from this control
            // before it is handed to the hierarchical control as its top area.
            base.Controls.Remove(this.panelTopControl);
            this.hierarchicalControl.TopControl = this.panelTopControl;
            this.hierarchicalControl.ShowsGroupZone = false;
            this.hierarchicalControl.ShowsViews = false;
            this.hierarchicalControl.ShowsHelpIcon = false;
            this.hierarchicalControl.ShowsPropertiesWindow = false;
            // Partial content lets children be supplied on demand through the ChildrenNodesNeeded
            // handler wired at the end of the constructor.
            this.hierarchicalControl.HasPartialContent = true;
            this.hierarchicalControl.CheckFilters = false;
            this.hierarchicalControl.ApplyFilterWhenEnterKeyDown = true;
            this.hierarchicalControl.NoPreviewText = Resources.Manager.GetString("NoPreviewMessage");
            // Large is kept at 96 DPI. At any other DPI the toolbar's default image size decides
            // the bitmap size instead. For example, DpiX = DpiY = 120 averages to 120, not 96, so
            // GetBitmapSize is used.
            BitmapSize large = BitmapSize.Large;
            // A temporary UserControl is created only to obtain a Graphics from which the screen
            // DPI is read; the using block disposes the Graphics.
            using (Graphics graphics = new ZalsaNia.Kernel.WX.Controls.UserControl().CreateGraphics())
            {
                if (((graphics.DpiX + graphics.DpiY) / 2f) != 96f)
                {
                    large = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBitmapSize(ZalsaNia.Kernel.WX.ToolStrips.ToolStrip.DefaultImageSize);
                }
            }
            this.iconsBar.BitmapSize = large;
            // A new ImageList starts empty, so the bitmaps added below get indices 0 to 7 in
            // order: root 0, project 1, read-only project 2, library 3, read-only library 4,
            // folder 5, templates folder 6, recycle bin 7.
            this.hierarchicalControl.ImageList = new System.Windows.Forms.ImageList();
            this.hierarchicalControl.ImageList.ImageSize = ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize;
            this.hierarchicalControl.ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.hierarchicalControl.ImageList.Images.Add(ResourceDictionary.GetResourceBitmap(typeof(ProjectsManager), "RootNode", ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize));
            this.rootNodeIconIndex = this.hierarchicalControl.ImageList.Images.Count - 1;
            // The project bitmap is kept in a local because it is also the source of the read-only
            // variant added next.
            System.Drawing.Bitmap resourceBitmap = ResourceDictionary.GetResourceBitmap(typeof(ProjectsManager), "Project", ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize);
            this.hierarchicalControl.ImageList.Images.Add(resourceBitmap);
            this.projectIconIndex = this.hierarchicalControl.ImageList.Images.Count - 1;
            this.hierarchicalControl.ImageList.Images.Add(ZalsaNia.Kernel.WX.Pdm.Tree.TreeView.CreateReadOnlyBitmap(resourceBitmap));
            this.readOnlyProjectIconIndex = this.hierarchicalControl.ImageList.Images.Count - 1;
            // As with projects, the library bitmap is reused to build its read-only variant.
            System.Drawing.Bitmap inBitmap = ResourceDictionary.GetResourceBitmap(typeof(ProjectsManager), "Library", ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize);
            this.hierarchicalControl.ImageList.Images.Add(inBitmap);
            this.libraryIconIndex = this.hierarchicalControl.ImageList.Images.Count - 1;
            this.hierarchicalControl.ImageList.Images.Add(ZalsaNia.Kernel.WX.Pdm.Tree.TreeView.CreateReadOnlyBitmap(inBitmap));
            this.readOnlyLibraryIconIndex = this.hierarchicalControl.ImageList.Images.Count - 1;
            this.hierarchicalControl.ImageList.Images.Add(ResourceDictionary.GetResourceBitmap(typeof(ProjectsManager), "Folder", ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize));
            this.folderIconIndex = this.hierarchicalControl.ImageList.Images.Count - 1;
            this.hierarchicalControl.ImageList.Images.Add(ResourceDictionary.GetResourceBitmap(typeof(ProjectsManager), "TemplatesFolder", ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize));
            this.templatesFolderIconIndex = this.hierarchicalControl.ImageList.Images.Count - 1;
            this.hierarchicalControl.ImageList.Images.Add(ResourceDictionary.GetResourceBitmap(typeof(ProjectsManager), "RecycleBinFolder", ZalsaNia.Kernel.WX.Controls.TreeNode.DefaultImageSize));
            this.recycleBinIconIndex = this.hierarchicalControl.ImageList.Images.Count - 1;
            // The state image list is separate from the node icons above and is taken from the PDM
            // tree view's shared factory.
            this.DataGridTreeView.TreeViewStateImageList = ZalsaNia.Kernel.WX.Pdm.Tree.TreeView.MakeStateImageList();
            // Label editing and drag-and-drop are enabled on the inner tree view; the
            // BeforeLabelEditing, AfterLabelEdit, DragOver and DragDrop handlers subscribed below
            // act on them.
            this.DataGridTreeView.TreeView.LabelEdit = true;
            this.DataGridTreeView.TreeView.ScrollsOnDrag = true;
            this.DataGridTreeView.TreeView.AllowDrop = true;
            // The sorter receives this manager, so it can reach this control's state when ordering
            // nodes.
            this.DataGridTreeView.Sorter = new ProjectsManagerTreeViewNodeSorter(this);
            // Multiple selection is what lets the Can* properties see more than one node in
            // SelectedNodes.
            this.DataGridTreeView.AllowsMultipleSelections = true;
            this.UpdateControlsPosition();
            // Only ProjectType.WorkingProject selects the projects root; every other value falls
            // through to the libraries root.
            this.rootProject = (inProjectType == ProjectType.WorkingProject) ? currentPdmClient.GetProjectsRootProject() : currentPdmClient.GetLibrariesRootProject();
            // A non-local client fetches the latest versions of the root project and of the
            // company templates project before the tree is populated, under a wait cursor because
            // these calls may be slow.
            if (!PdmClientStore.CurrentPdmClient.IsLocal)
            {
                using (new WaitCursor())
                {
                    currentPdmClient.GetLatestVersion(this.rootProject, true);
                    currentPdmClient.GetLatestVersion(PdmClientStore.CurrentPdmClient.GetCompanyProjectTemplatesProject(), true);
                }
            }
            this.DataGridTreeView.SelectedNodeChanged += new EventHandler(this.dataGridTreeView_SelectedNodeChanged);
            this.DataGridTreeView.DataGridViewCellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dataGridTreeView_DataGridViewCellMouseDoubleClick);
            this.DataGridTreeView.TreeViewMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dataGridTreeView_TreeViewMouseDoubleClick);
            this.DataGridTreeView.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dataGridTreeView_CellMouseDown);
            this.DataGridTreeView.CellMouseUp += new DataGridViewCellMouseEventHandler(this.dataGridTreeView_CellMouseUp);
            this.DataGridTreeView.TreeView.BeforeLabelEditing += new NodeLabelEditEventHandler(this.TreeView_BeforeLabelEditing);
            this.DataGridTreeView.TreeView.AfterLabelEdit += new NodeLabelEditEventHandler(this.TreeView_AfterLabelEdit);
            this.DataGridTreeView.TreeView.MouseMove += new MouseEventHandler(this.TreeView_MouseMove);
            this.DataGridTreeView.TreeView.DragOver += new DragEventHandler(this.TreeView_DragOver);
            this.DataGridTreeView.TreeView.DragDrop += new DragEventHandler(this.TreeView_DragDrop);
            this.DataGridTreeView.TreeView.BeforeLabelEditing += new NodeLabelEditEventHandler(this.TreeView_BeforeLabelEditing);
            // ChildrenNodesNeeded, FilterChanged and PreviewNeeded come from the hierarchical
            // control rather than from the tree view, so they are subscribed on it directly.
            this.hierarchicalControl.ChildrenNodesNeeded += new HierarchicalNodeListEventHandler(this.HierarchicalControl_ChildrenNodesNeeded);
            this.hierarchicalControl.FilterChanged += new HierarchicalFilterEventHandler(this.HierarchicalControl_FilterChanged);
            this.hierarchicalControl.PreviewNeeded += new HierarchicalNodePreviewEventHandler(this.HierarchicalControl_PreviewNeeded);
            this.hierarchicalControl.DragLeave += new EventHandler(this.hierarchicalControl_DragLeave);
        }

        /// <summary>
        /// Internal read access to the special nodes, exposed for use inside this assembly.
        /// </summary>
        internal HierarchicalNode MyTemplatesNode
        {
            get
            {
                return this.myTemplatesNode;
            }
        }

        internal HierarchicalNode CompanyTemplatesNode
        {
            get
            {
                return this.companyTemplatesNode;
            }
        }

        internal HierarchicalNode StandardTemplatesNode
        {
            get
            {
                return this.standardTemplatesNode;
            }
        }

        internal HierarchicalNode RecycleBinNode
        {
            get
            {
                return this.recycleBinNode;
            }
        }

        /// <summary>
        /// Shortcut to the grid-and-tree view owned by the hierarchical control; this control keeps
        /// no separate reference to it.
        /// </summary>
        private DataGridTreeView DataGridTreeView
        {
            get
            {
                return this.hierarchicalControl.DataGridTreeView;
            }
        }

        /// <summary>
        /// Delegates to the hierarchical control, which owns the selection state.
        /// </summary>
        private HierarchicalNode SelectedNode
        {
            get
            {
                return this.hierarchicalControl.SelectedNode;
            }
            set
            {
                this.hierarchicalControl.SelectedNode = value;
            }
        }

        private SelectedHierarchicalNodeCollection SelectedNodes
        {
            get
            {
                return this.hierarchicalControl.SelectedNodes;
            }
            // Replaces the whole selection: it is cleared first, then each given node is added in
            // order. An empty value leaves nothing selected.
            set
            {
                this.hierarchicalControl.SelectedNodes.Clear();
                foreach (HierarchicalNode node in value)
                {
                    this.hierarchicalControl.SelectedNodes.Add(node);
                }
            }
        }

        /// <summary>
        /// Every selected node must pass every check; an empty selection yields true. A node fails
        /// if it is a special node, an already deleted PDM object, a shortcut whose target project
        /// is required, or a read-only standard templates resource project.
        /// </summary>
        private bool CanDelete
        {
            get
            {
                foreach (HierarchicalNode node in this.SelectedNodes)
                {
                    if (((node == this.myTemplatesNode) || (node == this.companyTemplatesNode)) || (((node == this.standardTemplatesNode) || (node == this.recycleBinNode)) || (node == this.rootNode)))
                    {
                        return false;
                    }
                    // Keys that are not PDM objects skip the deleted check but still face the
                    // shortcut and project checks.
                    IPdmObject key = node.Key as IPdmObject;
                    if ((key != null) && key.IsDeleted)
                    {
                        return false;
                    }
                    IShortcut shortcut = node.Key as IShortcut;
                    if (shortcut != null)
                    {
                        IProject target = shortcut.Target as IProject;
                        if ((target != null) && target.IsRequired)
                        {
                            return false;
                        }
                    }
                    IProject project2 = node.Key as IProject;
                    if (((project2 != null) && project2.IsStandardProjectTemplatesResourceProject) && project2.IsReadOnly)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Same checks as CanDelete except that each PDM object must already be deleted. For
        /// example, a selection of one deleted shortcut and one live shortcut fails on the live
        /// one.
        /// </summary>
        private bool CanPurge
        {
            get
            {
                foreach (HierarchicalNode node in this.SelectedNodes)
                {
                    if (((node == this.myTemplatesNode) || (node == this.companyTemplatesNode)) || (((node == this.standardTemplatesNode) || (node == this.recycleBinNode)) || (node == this.rootNode)))
                    {
                        return false;
                    }
                    IPdmObject key = node.Key as IPdmObject;
                    if ((key != null) && !key.IsDeleted)
                    {
                        return false;
                    }
                    IShortcut shortcut = node.Key as IShortcut;
                    if (shortcut != null)
                    {
                        IProject target = shortcut.Target as IProject;
                        if ((target != null) && target.IsRequired)
                        {
                            return false;
                        }
                    }
                    IProject project2 = node.Key as IProject;
                    if (((project2 != null) && project2.IsStandardProjectTemplatesResourceProject) && project2.IsReadOnly)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Lighter than CanPurge: only special nodes and PDM objects that are not deleted are
        /// rejected, so required or read-only targets do not block a restore.
        /// </summary>
        private bool CanRestore
        {
            get
            {
                foreach (HierarchicalNode node in this.SelectedNodes)
                {
                    if (((node == this.myTemplatesNode) || (node == this.companyTemplatesNode)) || (((node == this.standardTemplatesNode) || (node == this.recycleBinNode)) || (node == this.rootNode)))
                    {
                        return false;
                    }
                    IPdmObject key = node.Key as IPdmObject;
                    if ((key != null) && !key.IsDeleted)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Each selected node must be a shortcut whose target is a project that is not yet a
        /// template. Any other key, including a shortcut to a non-project, fails.
        /// </summary>
        private bool CanAddToProjectTemplates
        {
            get
            {
                foreach (HierarchicalNode node in this.SelectedNodes)
                {
                    if (((node == this.myTemplatesNode) || (node == this.companyTemplatesNode)) || (((node == this.standardTemplatesNode) || (node == this.recycleBinNode)) || (node == this.rootNode)))
                    {
                        return false;
                    }
                    IShortcut key = node.Key as IShortcut;
                    if (key == null)
                    {
                        return false;
                    }
                    IProject target = key.Target as IProject;
                    if (target == null)
                    {
                        return false;
                    }
                    if (target.IsTemplateProject)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Mirror of CanAddToProjectTemplates: each node must be a shortcut to a project that
        /// already is a template.
        /// </summary>
        private bool CanExtractFromProjectTemplates
        {
            get
            {
                foreach (HierarchicalNode node in this.SelectedNodes)
                {
                    if (((node == this.myTemplatesNode) || (node == this.companyTemplatesNode)) || (((node == this.standardTemplatesNode) || (node == this.recycleBinNode)) || (node == this.rootNode)))
                    {
                        return false;
                    }
                    IShortcut key = node.Key as IShortcut;
                    if (key == null)
                    {
                        return false;
                    }
                    IProject target = key.Target as IProject;
                    if (target == null)
                    {
                        return false;
                    }
                    if (!target.IsTemplateProject)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Like CanDelete, but a shortcut fails when its target project is read-only rather than
        /// when it is required.
        /// </summary>
        private bool CanExportPackage
        {
            get
            {
                foreach (HierarchicalNode node in this.SelectedNodes)
                {
                    if (((node == this.myTemplatesNode) || (node == this.companyTemplatesNode)) || (((node == this.standardTemplatesNode) || (node == this.recycleBinNode)) || (node == this.rootNode)))
                    {
                        return false;
                    }
                    IPdmObject key = node.Key as IPdmObject;
                    if ((key != null) && key.IsDeleted)
                    {
                        return false;
                    }
                    IShortcut shortcut = node.Key as IShortcut;
                    if (shortcut != null)
                    {
                        IProject target = shortcut.Target as IProject;
                        if ((target != null) && target.IsReadOnly)
                        {
                            return false;
                        }
                    }
                    IProject project2 = node.Key as IProject;
                    if (((project2 != null) && project2.IsStandardProjectTemplatesResourceProject) && project2.IsReadOnly)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Only shortcuts and projects can be copied. A key that is not a PDM object, or a null
        /// key, fails the type check. Anything linked to the standard templates resource project,
        /// directly or through a shortcut, is rejected.
        /// </summary>
        private bool CanCopy
        {
            get
            {
                foreach (HierarchicalNode node in this.SelectedNodes)
                {
                    if (((node == this.myTemplatesNode) || (node == this.companyTemplatesNode)) || (((node == this.standardTemplatesNode) || (node == this.recycleBinNode)) || (node == this.rootNode)))
                    {
                        return false;
                    }
                    IPdmObject key = node.Key as IPdmObject;
                    if ((key != null) && key.IsDeleted)
                    {
                        return false;
                    }
                    if (!(key is IShortcut) && !(key is IProject))
                    {
                        return false;
                    }
                    IShortcut shortcut = key as IShortcut;
                    if (shortcut != null)
                    {
                        IProject target = shortcut.Target as IProject;
                        if ((target != null) && target.IsStandardProjectTemplatesResourceProject)
                        {
                            return false;
                        }
                    }
                    IProject project = key as IProject;
                    if ((project != null) && project.IsStandardProjectTemplatesResourceProject)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// The paste target is the first selected node. Every copied node must be a shortcut, and
        /// an empty copiedNodes list passes that loop.
        /// </summary>
        private bool CanPasteIn(bool inFromShortcutKey)
        {
            if (this.copiedNodes == null)
            {
                return false;
            }
            if (this.SelectedNodes.Count == 0)
            {
                return false;
            }
            foreach (HierarchicalNode node in this.copiedNodes)
            {
                if (!(node.Key is IShortcut))
                {
                    return false;
                }
            }
            HierarchicalNode node2 = this.SelectedNodes[0];
            if (node2 == null)
            {
                return false;
            }
            // Folders always accept a paste.
            if (node2.Key is IFolder)
            {
                return true;
            }
            // Only the keyboard path accepts a live shortcut as the target. Through any other
            // path, a shortcut target falls to the project test below and is refused unless it is
            // one of the two template nodes.
            if (inFromShortcutKey)
            {
                IShortcut key = node2.Key as IShortcut;
                if ((key != null) && !key.IsDeleted)
                {
                    return true;
                }
            }
            IProject project = node2.Key as IProject;
            // Otherwise the target must be a root project or the personal or company templates
            // node. For example, pasting on an ordinary non-root project returns false.
            if (((project == null) || !project.IsRootProject) && ((node2 != this.myTemplatesNode) && (node2 != this.companyTemplatesNode)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Requires at most one selected node that is a non-deleted project flagged as the standard
        /// project templates resource project. Any other project returns false.
        /// </summary>
        private bool CanOpenDocumentProject
        {
            get
            {
                if (this.SelectedNodes.Count > 1)
                {
                    return false;
                }
                HierarchicalNode selectedNode = this.SelectedNode;
                if (selectedNode == null)
                {
                    return false;
                }
                IPdmObject key = selectedNode.Key as IPdmObject;
                if ((key != null) && key.IsDeleted)
                {
                    return false;
                }
                IProject project = selectedNode.Key as IProject;
                if (project == null)
                {
                    return false;
                }
                if (!project.IsStandardProjectTemplatesResourceProject)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The recycle bin node is always allowed. For other nodes, a shortcut is resolved to its
        /// target, which must be a project or a folder. An empty selection yields true, and a null
        /// entry yields false.
        /// </summary>
        private bool CanShowObjectProperties
        {
            get
            {
                foreach (HierarchicalNode node in this.SelectedNodes)
                {
                    if (node == null)
                    {
                        return false;
                    }
                    if (node != this.recycleBinNode)
                    {
                        IShortcut key = node.Key as IShortcut;
                        IPdmObject target = (key == null) ? (node.Key as IPdmObject) : key.Target;
                        IProject project = target as IProject;
                        IFolder folder = target as IFolder;
                        if ((project == null) && (folder == null))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Only for advanced users, and only when the selection is non-empty and every selected
        /// object is a project.
        /// </summary>
        private bool CanExportDictionary
        {
            get
            {
                if (!UserLevel.IsAdvanced)
                {
                    return false;
                }
                ZalsaNia.Kernel.SX.Collections.Generic.List<IPdmObject> selectedObjects = this.GetSelectedObjects();
                if (selectedObjects.Count == 0)
                {
                    return false;
                }
                foreach (IPdmObject obj2 in this.GetSelectedObjects())
                {
                    IProject project = obj2 as IProject;
                    if (project == null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Requires a single node other than the personal templates node. A shortcut is judged only
        /// by its target as a project, so a shortcut to a folder fails, while a direct folder or
        /// project key passes.
        /// </summary>
        private bool CanConfigureSecurity
        {
            get
            {
                if (this.SelectedNodes.Count > 1)
                {
                    return false;
                }
                HierarchicalNode selectedNode = this.SelectedNode;
                if (selectedNode == null)
                {
                    return false;
                }
                if (selectedNode == this.myTemplatesNode)
                {
                    return false;
                }
                IProject key = null;
                IFolder folder = null;
                IShortcut shortcut = selectedNode.Key as IShortcut;
                if (shortcut != null)
                {
                    key = shortcut.Target as IProject;
                }
                else
                {
                    key = selectedNode.Key as IProject;
                    folder = selectedNode.Key as IFolder;
                }
                if ((key == null) && (folder == null))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Requires a single node that is not one of the three template nodes. A folder passes at
        /// once. Otherwise the selected project must exist and be a root project.
        /// </summary>
        private bool CanImportPackage
        {
            get
            {
                if (this.SelectedNodes.Count > 1)
                {
                    return false;
                }
                HierarchicalNode selectedNode = this.SelectedNode;
                if (selectedNode == null)
                {
                    return false;
                }
                if (((selectedNode == this.myTemplatesNode) || (selectedNode == this.companyTemplatesNode)) || (selectedNode == this.standardTemplatesNode))
                {
                    return false;
                }
                IFolder folder = selectedNode.Key as IFolder;
                if (folder == null)
                {
                    IProject selectedProject = this.GetSelectedProject();
                    if (selectedProject == null)
                    {
                        return false;
                    }
                    if (!selectedProject.IsRootProject)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Admin only. Every selected node must be a shortcut on a project whose target is
        /// archivable; with admin rights, an empty selection yields true.
        /// </summary>
        private bool CanArchiveProject
        {
            get
            {
                if (!PdmClientStore.CurrentPdmClient.IsAdmin)
                {
                    return false;
                }
                foreach (HierarchicalNode node in this.SelectedNodes)
                {
                    IShortcut key = node.Key as IShortcut;
                    if (((key == null) || !key.IsShortcutOnProject) || (((key.Target as IProject) == null) || !(key.Target as IProject).IsArchivable))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Same shape as CanArchiveProject, but each target project must already be archived.
        /// </summary>
        private bool CanRestoreArchivedProject
        {
            get
            {
                if (!PdmClientStore.CurrentPdmClient.IsAdmin)
                {
                    return false;
                }
                foreach (HierarchicalNode node in this.SelectedNodes)
                {
                    IShortcut key = node.Key as IShortcut;
                    if (((key == null) || !key.IsShortcutOnProject) || (((key.Target as IProject) == null) || !(key.Target as IProject).IsArchived))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// With no selected node, creation is allowed. Otherwise a shortcut is resolved to its
        /// target project, and all of these must hold: local client mode, exactly one selected
        /// node, the show-projects icon checked, and a target that is a folder, the root or a
        /// template node, or a non-deleted project that is not a read-only standard templates
        /// resource project.
        /// </summary>
        private bool CanCreateProject
        {
            get
            {
                HierarchicalNode selectedNode = this.SelectedNode;
                if (selectedNode == null)
                {
                    return true;
                }
                IPdmObject selectedObject = this.GetSelectedObject();
                IFolder folder = selectedObject as IFolder;
                IProject project = selectedObject as IProject;
                IShortcut shortcut = selectedObject as IShortcut;
                if (shortcut != null)
                {
                    project = shortcut.Target as IProject;
                }
                // For example, with one folder selected in local mode and the show-projects icon
                // checked, this returns true; the same selection in any other client mode returns
                // false.
                if ((PdmClientStore.ClientMode == PdmClientMode.Local) && ((((((folder != null) || (selectedNode == this.myTemplatesNode)) || (selectedNode == this.companyTemplatesNode)) || ((((project != null) && !project.IsDeleted) && (!project.IsStandardProjectTemplatesResourceProject || !project.IsReadOnly)) || (selectedNode == this.rootNode))) && (this.SelectedNodes.Count == 1)) && this.iconsBarItemShowProjects.Checked))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Unlike CanCreateProject, there is no client-mode or icon check. A selected project only
        /// qualifies when it is the standard templates resource project and is neither deleted nor
        /// read-only.
        /// </summary>
        private bool CanCreateFolder
        {
            get
            {
                HierarchicalNode selectedNode = this.SelectedNode;
                if (selectedNode == null)
                {
                    return true;
                }
                IPdmObject selectedObject = this.GetSelectedObject();
                IFolder folder = selectedObject as IFolder;
                IProject project = selectedObject as IProject;
                IShortcut shortcut = selectedObject as IShortcut;
                if (shortcut != null)
                {
                    project = shortcut.Target as IProject;
                }
                // Exactly one node must be selected, even when it is a folder or one of the
                // special nodes.
                return ((((folder != null) || (selectedNode == this.myTemplatesNode)) || (selectedNode == this.companyTemplatesNode)) || ((((project != null) && project.IsStandardProjectTemplatesResourceProject) && (!project.IsDeleted && !project.IsReadOnly)) || (selectedNode == this.rootNode))) && (this.SelectedNodes.Count == 1);
            }
        }

        /// <summary>
        /// Gets or sets flag allowing only projects selection.
        /// </summary>
        public bool AllowsOnlyProjectsSelection
        {
            get
            { 
                return this.allowsOnlyProjectsSelection; 
            }

            set
            { 
                this.allowsOnlyProjectsSelection = value; 
            }
        }
        
        /// <summary>
        /// Gets or sets a flag indicating whether warning messages have to be displayed or not.
        /// </summary>
        public bool ShowsWarningMessages
        {
            get
            { 
                return this.showsWarningMessages; 
            }

            set
            { 
                this.showsWarningMessages = value; 
            }
        }
    }
}
