using System;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
    /// <summary>
    /// Carries the mouse button together with the node it concerns. Both values are fixed at
    /// construction and exposed read-only, so handlers cannot alter them.
    /// </summary>
    public sealed class DataGraphNodeEventArgs : EventArgs
    {
        private MouseButtons button;
        private DataGraphNode node;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="inButton"><see cref="System.Windows.Forms.MouseButtons"/> enumeration value indicating the mouse buttons that were pressed.</param>
        /// <param name="inNode"><see cref="ZalsaNia.Kernel.WX.Controls.Graphs.DataGraphNode"/> what we are interested by.</param>
        public DataGraphNodeEventArgs(MouseButtons inButton, DataGraphNode inNode)
        {
            // Stored as given; no check is made, so a null node reaches handlers unchanged.
            button = inButton;
            node = inNode;
        }

        /// <summary>
        /// Returns the <see cref="System.Windows.Forms.MouseButtons"/> enumeration value indicating the mouse buttons that were pressed.
        /// </summary>
        public MouseButtons Button { get { return button; } }

        /// <summary>
        /// Returns a descendant of <see cref="ZalsaNia.Kernel.WX.Controls.Graphs.DataGraphNode"/> what we are interested by.
        /// </summary>
        public DataGraphNode Node { get { return node; } }
    }
}
