using System;

namespace ZalsaNia.Kernel.WX.Dialogs
{
    /// <summary>
    /// Event data for a wizard reload, telling handlers which navigation caused it.
    /// </summary>
    public sealed class WizardReloadEventArgs : EventArgs
    {
        private readonly Boolean fromPrevious;

        /// <summary>
        /// Returns whether of not the reload event was caused by pressin previous
        /// If true, the event was caused by pressing previous
        /// If false, the event was caused by pressing next, or anything else
        /// </summary>
        public Boolean FromPrevious
        {
            get { return fromPrevious; }
        }

        /// <summary>
        /// The value is fixed at construction; the event data is immutable.
        /// </summary>
        public WizardReloadEventArgs(Boolean inFromPrevious)
        {
            fromPrevious = inFromPrevious;
        }
    }
}
