/*
 * Bundles an integer index and an object item so event handlers receive both together.
 */
using System;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// A General Event Argument
    /// </summary>
    public class ItemEventArgs : EventArgs
    {
        public int Index;
        public object Item;
        /// <summary>
        /// Stores both values without range or null checks.
        /// </summary>
        public ItemEventArgs(int inIndex, object inItem)
        {
            Index = inIndex;
            Item = inItem;
        }
    }
}
