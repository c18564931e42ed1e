using System;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// A it em has been moved 
    /// </summary>
    public sealed class ItemMovedEventArgs : EventArgs
    {
        /// <summary>
        /// Fields are public and writable, so any handler can change them before later subscribers
        /// see the values; the constructor does no range check.
        /// </summary>
        public int OldIndex;
        public int NewIndex;
        public ItemMovedEventArgs(int inOldIndex, int inNewIndex)
        {
            OldIndex = inOldIndex;
            NewIndex = inNewIndex;
        }
    }
}
