/*
 * Shows a diagnostic window for a control and its subtree. The left pane is a
 * ControlsHierarchyControl, and the right pane is a tree view built recursively from the same
 * control. Clicking a tree node highlights the matching entry in that control's ControlsData.
 * FocusControl selects the node for a given control. Escape moves the left pane up to the parent
 * control. The tree is filled only in the constructor, so it does not change when Escape navigates
 * upward.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls.Diagnostics
{
    internal sealed class ControlsHierarchyForm : Form
    {
        /// <summary>
        /// Opens the form maximized and modeless, so Show returns right away and the inspected UI
        /// stays usable.
        /// </summary>
        public static void ShowControlsHierarchy(Control inControl)
        {
            ControlsHierarchyForm controlsHierarchyForm = new ControlsHierarchyForm(inControl);

            controlsHierarchyForm.WindowState = FormWindowState.Maximized;
            controlsHierarchyForm.Show();
        }

        private Control control;

        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer1;
        private ControlsHierarchyControl controlsHierarchyControl1;
        private TreeView treeView1;

        /// <summary>
        /// Constructor
        /// </summary>
        public ControlsHierarchyForm(Control inControl)
        {
            // This must run first, because treeView1 and controlsHierarchyControl1 are created
            // here.
            this.InitializeComponent();

            this.control = inControl;
            this.controlsHierarchyControl1.Control = inControl;

            this.FillTreeView(inControl, this.treeView1.Nodes);

            this.treeView1.ShowNodeToolTips = true;
            // Runs after the tree is filled, so every nesting level is visible at once.
            this.treeView1.ExpandAll();
            this.treeView1.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView1_NodeMouseClick);
            this.Text = "Controls Hierarchy: " + this.control.GetType().Name + " (" + this.control.Name +
                ") - Mouse click for selecting a control - Press escape for the parent control";
        }

        /// <summary>
        /// Builds the tree pre-order, tagging each node with its control so clicks and FocusControl
        /// can map nodes back. For example, a Form "main" holding a Panel with two Buttons gives
        /// "Form (main)", then the Panel node, then the two Button nodes under it.
        /// </summary>
        private void FillTreeView(Control inControl, TreeNodeCollection inParentTreeNodeCollection)
        {
            TreeNode node = new TreeNode(inControl.GetType().Name + " (" + inControl.Name + ")");
            node.Tag = inControl;
            node.ToolTipText = ControlsHierarchyControl.Info(inControl);
            inParentTreeNodeCollection.Add(node);

            foreach (Control control in inControl.Controls)
            {
                this.FillTreeView(control, node.Nodes);
            }
        }

        #region Events

        /// <summary>
        /// Matches by reference; if no ControlsData entry holds this control, the highlight stays
        /// unchanged.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            Control control = e.Node.Tag as Control;
            foreach (ControlsHierarchyControl.ControlData data in this.controlsHierarchyControl1.ControlsData)
            {
                if (data.Control == control)
                {
                    this.controlsHierarchyControl1.HiglightedData = data;
                    return;
                }
            }
        }

        #endregion

        #region Helpers

        internal void FocusControl(Control inControl)
        {
            this.FocusControl(this.treeView1.Nodes, inControl);
        }

        /// <summary>
        /// Searches depth-first and stops at the first node in tree order whose Tag is the control.
        /// </summary>
        private bool FocusControl(TreeNodeCollection inNodes, Control inControl)
        {
            foreach (TreeNode treeNode in inNodes)
            {
                if (treeNode.Tag == inControl)
                {
                    this.treeView1.Focus();
                    this.treeView1.SelectedNode = treeNode;
                    return true;
                }

                if (this.FocusControl(treeNode.Nodes, inControl))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This override is here for pressing escape for the parent control
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            // Message 256 is WM_KEYDOWN and 27 is the Escape key code. The key is consumed even at
            // the root, where there is no parent and nothing changes.
            if (m.Msg == 256 && m.WParam == (IntPtr)27)
            {
                if (this.controlsHierarchyControl1.Control.Parent != null) // pressing the escape key returns to parent control
                {
                    this.controlsHierarchyControl1.Control = this.controlsHierarchyControl1.Control.Parent;
                }

                return true;
            }

            return base.ProcessKeyPreview(ref m);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The split container fills the form, with 305 of 463 pixels given to the hierarchy pane.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.controlsHierarchyControl1 = new ControlsHierarchyControl();
            this.treeView1 = new TreeView();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.controlsHierarchyControl1);
            this.splitContainer1.Panel2.Controls.Add(this.treeView1);
            this.splitContainer1.Size = new Size(463, 339);
            this.splitContainer1.SplitterDistance = 305;
            this.splitContainer1.TabIndex = 0;
            // 
            // controlsHierarchyControl1
            // 
            this.controlsHierarchyControl1.Control = null;
            this.controlsHierarchyControl1.Dock = DockStyle.Fill;
            this.controlsHierarchyControl1.Location = new Point(0, 0);
            this.controlsHierarchyControl1.Name = "controlsHierarchyControl1";
            this.controlsHierarchyControl1.Size = new Size(305, 339);
            this.controlsHierarchyControl1.TabIndex = 0;
            // 
            // treeView1
            // 
            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.Location = new Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new Size(154, 339);
            this.treeView1.TabIndex = 0;
            // 
            // ControlsHierarchyForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(463, 339);
            this.Controls.Add(this.splitContainer1);
            this.Name = "ControlsHierarchyForm";
            this.ShowIcon = false;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
