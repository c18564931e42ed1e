namespace ZalsaNia.Kernel.WX.Pdm.ProjectsManager
{
    using System.Drawing;
    using System.Windows.Forms;
    using ZalsaNia.Kernel.SX.Collections.Generic;
    using ZalsaNia.Kernel.TX.Pdm;
    using ZalsaNia.Kernel.WX.Controls;

    /// <summary>
    /// Designer part of the projects manager: its controls, and the tree's mouse and drag handlers
    /// that move projects and folders into another folder.
    /// </summary>
    public partial class ProjectsManager : ZalsaNia.Kernel.WX.Controls.UserControl
    {
        /// <summary>
        /// Armed while the mouse moves with no button down; a drag starts once the pointer leaves it
        /// with the left button held.
        /// </summary>
        private Rectangle dragBoxFromMouseDown;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.hierarchicalControl = new HierarchicalControl();
            this.panelTopControl = new ZalsaNia.Kernel.WX.Controls.Panel();
            this.iconsBar = new IconsBar();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelTopControl.SuspendLayout();
            this.SuspendLayout();
            //
            // hierarchicalControl
            //
            this.hierarchicalControl.Dock = DockStyle.Fill;
            this.hierarchicalControl.Location = new Point(0, 0);
            this.hierarchicalControl.Name = "hierarchicalControl";
            this.hierarchicalControl.Size = new Size(400, 300);
            this.hierarchicalControl.TabIndex = 0;
            //
            // panelTopControl
            //
            this.panelTopControl.Controls.Add(this.iconsBar);
            this.panelTopControl.Location = new Point(0, 0);
            this.panelTopControl.Name = "panelTopControl";
            this.panelTopControl.Size = new Size(this.iconsBar.Width, this.iconsBar.Height + 4);
            this.panelTopControl.TabIndex = 1;
            //
            // iconsBar
            //
            this.iconsBar.Location = new Point(0, 2);
            this.iconsBar.Name = "iconsBar";
            this.iconsBar.TabIndex = 0;
            //
            // ProjectsManager
            //
            this.Controls.Add(this.hierarchicalControl);
            this.Controls.Add(this.panelTopControl);
            this.Name = "ProjectsManager";
            this.Size = new Size(400, 300);
            this.panelTopControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Tree view mouse and drag handlers

        /// <summary>
        /// With no button down, shows the text of the node under the mouse as tool tip and arms the
        /// drag box; with the left button held out of that box, drags the selected objects.
        /// </summary>
        private void TreeView_MouseMove(object sender, MouseEventArgs e)
        {
            System.Windows.Forms.TreeView treeView = this.DataGridTreeView.TreeView;
            if (e.Button == MouseButtons.None)
            {
                Size dragSize = SystemInformation.DragSize;
                this.dragBoxFromMouseDown = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
                DataGridTreeNode treeNode = treeView.GetNodeAt(e.Location) as DataGridTreeNode;
                HierarchicalNode node = treeNode == null ? null : treeNode.Tag as HierarchicalNode;
                if (node != this.toolTipTreeNode)
                {
                    this.toolTipTreeNode = node;
                    this.toolTip.SetToolTip(treeView, treeNode == null ? null : treeNode.Text);
                }
                return;
            }
            if (e.Button != MouseButtons.Left || this.dragBoxFromMouseDown == Rectangle.Empty || this.dragBoxFromMouseDown.Contains(e.Location))
            {
                return;
            }
            // One press starts one drag at most.
            this.dragBoxFromMouseDown = Rectangle.Empty;
            List<IPdmObject> draggedObjects = this.GetSelectedObjects();
            if (!draggedObjects.IsEmpty)
            {
                treeView.DoDragDrop(draggedObjects, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// A drop is allowed on a folder or project node that every dragged object can move into.
        /// </summary>
        private void TreeView_DragOver(object sender, DragEventArgs e)
        {
            List<IPdmObject> draggedObjects;
            e.Effect = this.GetDropTarget(e, out draggedObjects) == null ? DragDropEffects.None : DragDropEffects.Move;
        }

        /// <summary>
        /// Moves the dragged objects into the target after the modification password, then rebuilds
        /// the tree and selects the moved objects.
        /// </summary>
        private void TreeView_DragDrop(object sender, DragEventArgs e)
        {
            List<IPdmObject> draggedObjects;
            INodeObject target = this.GetDropTarget(e, out draggedObjects);
            if (target == null || !PdmClientStore.CurrentPdmClient.AskModificationPassword(draggedObjects, false))
            {
                return;
            }
            List<IPdmObject> movedObjects;
            PdmClientStore.CurrentPdmClient.Move(draggedObjects, target, out movedObjects);
            this.MakeNodes();
            this.hierarchicalControl.UpdateContent(true, false);
            this.SelectedNodes.Clear();
            foreach (IPdmObject movedObject in movedObjects)
            {
                HierarchicalNode node = this.FindOrCreateNode(movedObject is IShortcut ? ((IShortcut)movedObject).Target : movedObject);
                if (node != null)
                {
                    this.SelectedNodes.Add(node);
                }
            }
        }

        /// <summary>
        /// Returns the folder or project of the node under the pointer when the dragged data are
        /// objects of this manager that can all move into it; otherwise null.
        /// </summary>
        private INodeObject GetDropTarget(DragEventArgs inArgs, out List<IPdmObject> outDraggedObjects)
        {
            outDraggedObjects = inArgs.Data.GetData(typeof(List<IPdmObject>)) as List<IPdmObject>;
            DataGridTreeNode treeNode = this.DataGridTreeView.TreeView.GetNodeAt(this.DataGridTreeView.TreeView.PointToClient(new Point(inArgs.X, inArgs.Y))) as DataGridTreeNode;
            HierarchicalNode node = treeNode == null ? null : treeNode.Tag as HierarchicalNode;
            INodeObject target = node == null ? null : node.Key as INodeObject;
            if (outDraggedObjects == null || target == null)
            {
                return null;
            }
            foreach (IPdmObject draggedObject in outDraggedObjects)
            {
                if (!draggedObject.CanMove(target))
                {
                    return null;
                }
            }
            return target;
        }

        #endregion
    }
}
