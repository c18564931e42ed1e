/*
 * Hosts a PDM tree view and a preview window in a split container, so the user can pick PDM
 * objects and see the last valid revision of a selected document. The constructor sets the tree up
 * as a project explorer, and it overrides several defaults from InitializeComponent. Setting
 * SelectedProject makes that project the tree's single root. ProjectExplorerOption turns flag bits
 * into tree settings. Each change of selection refreshes the preview through UpdatePreviewBitmap.
 * ShowsPreview hides the preview by taking the tree out of the split container and placing it on
 * the control itself.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Pdm.Tree;

namespace ZalsaNia.Kernel.WX.Pdm.Controls
{
	/// <summary>
	/// ZalsaNia manager object selection control.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	[ToolboxItem(false)]
	internal class PdmObjectEdit : System.Windows.Forms.UserControl
	{
		public PdmObjectEdit()
		{
			InitializeComponent();
			// These settings replace the designer values set just above: the templates and
			// favorites folders turn from shown to hidden, and the root node now expands.
			treeView.Sorter = ZalsaNia.Kernel.WX.Pdm.Tree.TreeViewNodeSorter.CurrentPdmTreeNodeSorter;
			treeView.TreeViewUse = ZalsaNia.Kernel.WX.Pdm.Tree.TreeViewUse.ProjectExplorer;
			treeView.DoesDoubleClickActivateSelectedNode = false;
			treeView.ShowDeletedObjects = false;
			treeView.ShowsTemplatesFolder = false;
			treeView.ShowsFavoritesFolder = false;
			TreeView.ExpandsRootNode = true;
			// AfterSelect keeps the preview in step with the selection. MouseUp clears the preview
			// when the mouse is released and no node is selected.
			treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
			treeView.MouseUp += new MouseEventHandler(treeView_MouseUp);
		}

		/// <summary>
		/// Set or get the preview MinorRevision id.
		/// </summary>
		/// <value>The preview MinorRevision id.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MinorRevisionId PreviewMinorRevisionId
		{
			get
			{
				// The preview window holds the revision id itself, so this property is only a
				// pass-through.
				return previewWindow.MinorRevisionId;
			}
			set
			{
				previewWindow.MinorRevisionId = value;
			}
		}

		/// <summary>
		/// Get the inner tree view.
		/// </summary>
		/// <value>The tree view.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ZalsaNia.Kernel.WX.Pdm.Tree.TreeView TreeView
		{
			get
			{
				return treeView;
			}
		}

		/// <summary>
		/// Set the current project.
		/// </summary>
		/// <value>The current project.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IProject SelectedProject
		{
			set
			{
				// The project is stored even when null. A null value leaves the tree's current
				// roots in place.
				projectToExplore = value;
				if (value != null)
				{
					// Clearing first keeps exactly one root project in the tree.
					TreeView.ClearRootProjects();
					TreeView.AddRootProject(value);
					if (treeView.IsUpToDate)
					{
						treeView.ExpandsRootNode = true;
						TreeView.ReloadProjects();
					}
				}
			}
			get
			{
				return projectToExplore;
			}
		}

		/// <summary>
		/// Set or get Project Explorer options when the dialog is displayed
		/// </summary>
		/// <value>Project Explorer options</value>
		public ProjectExplorerOption ProjectExplorerOption
		{
			set
			{
				projectExplorerOption = value;
				// This flag only turns folder-only display on and hides the preview. A later value
				// without the flag does not undo either change.
				if ((value & ProjectExplorerOption.SingleFolderSelection) != 0)
				{
					treeView.ShowOnlyFolders = true;
					this.ShowsPreview = false;
				}
				// Each of the other flags sets its tree property in both directions, so the last
				// value assigned decides them all.
				if ((value & ProjectExplorerOption.MultipleNodeObjectSelection) != 0)
				{
					treeView.AllowsMultipleSelections = true;
				}
				else
					treeView.AllowsMultipleSelections = false;

				if ((value & ProjectExplorerOption.ShowsTemplatesFolder) != 0)
					treeView.ShowsTemplatesFolder = true;
				else
					treeView.ShowsTemplatesFolder = false;

				if ((value & ProjectExplorerOption.ShowsFavoritesFolder) != 0)
					treeView.ShowsFavoritesFolder = true;
				else
					treeView.ShowsFavoritesFolder = false;

				if ((value & ProjectExplorerOption.ShowsRecycleBinFolder) != 0)
					treeView.ShowsRecycleBinFolder = true;
				else
					treeView.ShowsRecycleBinFolder = false;
			}

			get
			{
				return projectExplorerOption;
			}
		}

		/// <summary>
		/// Holds the last option value assigned, returned unchanged by the getter.
		/// </summary>
		private ProjectExplorerOption projectExplorerOption;

		/// <summary>
		/// Define if a preview is displayed on the dialog.
		/// </summary>
		/// <value>
		/// True if a preview is displayed, false otherwise.
		/// </value>
		public bool ShowsPreview
		{
			set
			{
				// The preview state comes from whether the split container is parented, so
				// assigning the current state does nothing.
				if (value == ShowsPreview)
					return;

				if (ShowsPreview)
				{
					// Adding the tree to this control takes it out of the split container's first
					// panel, since a control has only one parent.
					this.Controls.Remove(splitContainer);
					this.Controls.Add(treeView);
					treeView.Height -= 5;
					splitContainer.Panel2Collapsed = true;
				}
				else
				{
					this.Controls.Remove(treeView);
					this.Controls.Add(splitContainer);
					treeView.Height += 5;
					splitContainer.Panel2Collapsed = false;
				}
			}
			get
			{
				// The preview counts as shown exactly while the split container sits in a parent
				// control.
				return splitContainer.Parent != null;
			}
		}

		/// <summary>
		/// Get selected object.
		/// </summary>
		/// <value>The selected object.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IPdmObject SelectedObject
		{
			get
			{
				if (TreeView.SelectedNode == null)
					return null;

				// Gives null when the node's PDM object is not an IPdmObject.
				return TreeView.SelectedNode.PdmObject as IPdmObject;
			}
		}

		/// <summary>
		/// Get selected objects.
		/// </summary>
		/// <value>The selected objects.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<IPdmObject> SelectedObjects
		{
			get
			{
				// Gives null only when there is neither a multiple selection nor a single selected
				// node.
				if (TreeView.SelectedNodes == null && TreeView.SelectedNode == null)
					return null;

				List<IPdmObject> listObjects = new List<IPdmObject>();
				// When there is no multiple selection, the single selected node is used. Nodes
				// whose object is not an IPdmObject are skipped, so the list can be empty.
				if (TreeView.SelectedNodes == null && TreeView.SelectedNode != null)
				{
					IPdmObject pdmObject = TreeView.SelectedNode.PdmObject as IPdmObject;
					if (pdmObject != null) listObjects.Add(pdmObject);
					return listObjects;
				}
				else
				{
					foreach (ZalsaNia.Kernel.WX.Pdm.Tree.TreeNode node in TreeView.SelectedNodes)
					{
						IPdmObject pdmObject = node.PdmObject as IPdmObject;
						if (pdmObject != null) listObjects.Add(pdmObject);
					}
				}
				return listObjects;
			}
		}

		private void UpdatePreviewBitmap()
		{
			// With no node or no object, the preview is cleared.
			if (treeView.SelectedNode == null || treeView.SelectedNode.PdmObject == null)
			{
				PreviewMinorRevisionId = null;
				return;
			}
			IDocumentItem documentItem = treeView.SelectedNode.PdmObject as IDocumentItem;
			// A node that is not a document item, or a missing current PDM client, returns early
			// and leaves the previous preview showing.
			if (documentItem == null) return;

			IPdmClient client = PdmClientStore.CurrentPdmClient;
			if (client == null) return;

			// Shows the document's last valid minor revision, or clears the preview when there is
			// none.
			IDocumentMinorRevision docMinorRevision = documentItem.GetLastValidMinorRevision();
			if (docMinorRevision != null)
			{
				PreviewMinorRevisionId = docMinorRevision.MinorRevisionId;
				return;
			}
			PreviewMinorRevisionId = null;
		}

		private void treeView_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.treeView == null) return;

			if (this.treeView.SelectedNode == null)
			{
				PreviewMinorRevisionId = null;
			}
		}

		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			this.UpdatePreviewBitmap();
		}

		private IProject projectToExplore;
		private ZalsaNia.Kernel.WX.Pdm.Tree.TreeView treeView;
		private PreviewWindow previewWindow;
		private System.Windows.Forms.SplitContainer splitContainer;

		/// <summary>
		/// The split container starts as the control's only child, with the tree in Panel1 and the
		/// preview in Panel2, so ShowsPreview is initially true.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PdmObjectEdit));
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.treeView = new ZalsaNia.Kernel.WX.Pdm.Tree.TreeView();
			this.previewWindow = new PreviewWindow();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Panel1.Controls.Add(this.treeView);
			this.splitContainer.Panel2.Controls.Add(this.previewWindow);
			// 
			// treeView
			// 
			this.treeView.AllowDrop = true;
			this.treeView.Dock = DockStyle.Fill;
			this.treeView.ExpandsRootNode = false;
			this.treeView.FullRowSelect = true;
			resources.ApplyResources(this.treeView, "treeView");
			this.treeView.IsClosing = false;
			this.treeView.LabelEdit = true;
			this.treeView.Name = "treeView";
			this.treeView.SelectedNode = null;
			this.treeView.ShowDeletedObjects = false;
			this.treeView.ShowNodeToolTips = true;
			this.treeView.ShowOnlyFolders = false;
			this.treeView.ShowsFavoritesFolder = true;
			this.treeView.ShowsRecycleBinFolder = true;
			this.treeView.ShowsTemplatesFolder = true;
			this.treeView.Sorter = null;
			this.treeView.TabIndex = 0;
			this.treeView.TreeViewUse = ZalsaNia.Kernel.WX.Pdm.Tree.TreeViewUse.Unknown;
			// 
			// previewWindow
			// 
			this.previewWindow.Dock = DockStyle.Fill;
			resources.ApplyResources(this.previewWindow, "previewWindow");
			this.previewWindow.Name = "previewWindow";
			this.previewWindow.TabIndex = 0;
			this.previewWindow.TabStop = false;
			// 
			// PdmObjectEdit
			// 
			this.Controls.Add(this.splitContainer);
			this.Name = "PdmObjectEdit";
			resources.ApplyResources(this, "$this");
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
