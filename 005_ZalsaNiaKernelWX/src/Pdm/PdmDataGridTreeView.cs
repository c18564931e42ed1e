/*
 * A DataGridTreeView whose grid part is a PdmDataGridView. Its tree raises ChildrenNodesNeeded
 * just before a node expands, passing the original TreeViewCancelEventArgs so subscribers can add
 * children or cancel the expansion. BackColor and ForeColor are overridden only to hide them from
 * the property browser and from designer serialization.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Pdm
{
    [ToolboxItem(false)]
    public class PdmDataGridTreeView : DataGridTreeView
    {
        #region Constructors

        /// <summary>
        /// Subscribes once per instance, so every expansion of the inner tree is forwarded as
        /// ChildrenNodesNeeded.
        /// </summary>
        public PdmDataGridTreeView()
        {
            TreeView.BeforeExpand += TreeView_BeforeExpand;
        }
        #endregion Constructors

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        #region Methods

        protected override WX.Controls.DataGridView CreateDataGridView()
        {
            return new PdmDataGridView();
        }

        /// <summary>
        /// Delegates to the PdmDataGridView built by CreateDataGridView; the cast depends on that
        /// override returning this type.
        /// </summary>
        public void BuildColumnContextMenu(int inColumnIndex)
        {
            PdmDataGridView pdmDataGridView = DataGridView as PdmDataGridView;
            pdmDataGridView.BuildColumnContextMenu(inColumnIndex);
        }

        /// <summary>
        /// Passes the same event args on, so a handler that sets Cancel stops the pending
        /// expansion.
        /// </summary>
        protected virtual void OnChildrenNodesNeeded(TreeViewCancelEventArgs e)
        {
            if (ChildrenNodesNeeded != null)
            {
                ChildrenNodesNeeded(this, e);
            }
        }

        private void TreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            OnChildrenNodesNeeded(e);
        }
        #endregion Methods

        #region Events
        public event TreeViewCancelEventHandler ChildrenNodesNeeded;
        #endregion

    }
}
