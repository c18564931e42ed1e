using System;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
    /// <summary>
    /// Event argument used for DataGraphView.NodeAdded and DataGraphView.NodeRemoved event.
    /// </summary>
    public class NodeEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the node for node events; NodeRemoving and NodeRemoved share one instance.
        /// </summary>
        private DataGraphNode node;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="inNode">The <see cref="DataGraphNode"/> being added or removed.</param>
        public NodeEventArgs(DataGraphNode inNode)
        {
            this.node = inNode;
        }

        /// <summary>
        /// Gets the <see cref="DataGraphNode"/> being added or removed.
        /// </summary>
        public DataGraphNode Node { get { return this.node; } }
    }
}
