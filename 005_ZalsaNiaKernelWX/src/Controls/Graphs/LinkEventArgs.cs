using System;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
    /// <summary>
    /// Provides data to DataGraphView.LinkAdded
    /// and DataGraphView.LinkRemoved events.
    /// </summary>
    public class LinkEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the two ends of a link being added or removed; the values are read-only.
        /// </summary>
        private OutputConnection outputConnection;
        private InputConnection inputConnection;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="inOutputConnection">Output <see cref="ConnectionBase"/> to link from.</param>
        /// <param name="inInputConnection">Input <see cref="ConnectionBase"/> to link to.</param>
        public LinkEventArgs(OutputConnection inOutputConnection, InputConnection inInputConnection)
        {
            this.outputConnection = inOutputConnection;
            this.inputConnection = inInputConnection;
        }

        /// <summary>
        /// Gets the <see cref="ConnectionBase"/> it links from.
        /// </summary>
        public OutputConnection OutputConnection { get { return this.outputConnection; } }

        /// <summary>
        /// Gets the <see cref="ConnectionBase"/> it links to.
        /// </summary>
        public InputConnection InputConnection { get { return this.inputConnection; } }
    }
}
