/*
 * Number of earlier updates to keep: None is 0, LastUpdate 1 up to Last5Updates 5, and AllUpdates
 * 6.
 */
namespace ZalsaNia.Deployment.TX.Updates
{
    public enum UpdatesToKeep : byte
    {
        None,
        LastUpdate,
        Last2Updates,
        Last3Updates,
        Last4Updates,
        Last5Updates,
        AllUpdates,

        /// <summary>
        /// Last is an alias equal to LastUpdate, which is 1.
        /// </summary>
        Last = LastUpdate
    }
}
