using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
    /// <summary>
    /// Represents a <see cref="DataGraphNode"/>'s proeprty control.
    /// </summary>
    public class DataGraphPropertyControl : UserControl
    {
        private DataGraphView dataGraphView;
        private DataGraphNode dataGraphNode;
        private PropertyGrid propertyGrid;

        public event PropertyValueChangedEventHandler PropertyValueChanged;

        /// <summary>
        /// Creates a new DataGraphPropertyControl instance.
        /// </summary>
        /// <param name="inDataGraphView">The <see cref="DataGraphView"/> to which this property control belongs.</param>
        public DataGraphPropertyControl(DataGraphView inDataGraphView)
        {
            this.DoubleBuffered = true;
            this.dataGraphView = inDataGraphView;

            this.SuspendLayout();

            this.propertyGrid = new PropertyGrid();
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.ToolbarVisible = false;
            // Edits in the grid are forwarded through this control's own event so the view can
            // re-resolve the graph.
            this.propertyGrid.PropertyValueChanged += PropertyGrid_PropertyValueChanged;
            this.Controls.Add(this.propertyGrid);

            this.ResumeLayout();
        }

        private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (PropertyValueChanged != null)
                PropertyValueChanged(this, e);
        }

        /// <summary>
        /// Resfreshes properties as the user defines nodes properties inside the class constructor.
        /// </summary>
        public void RefreshProperties()
        {
            // Only the first selected node is shown; with no selection the grid is cleared because
            // SelectedObject becomes null.
            this.dataGraphNode = this.dataGraphView.SelectedNode;
            this.propertyGrid.SelectedObject = this.dataGraphNode;
        }
    }
}
