/*
 * Stages passed to ProgressDelegate, numbered 1 to 5 in declared order.
 */
namespace ZalsaNia.Deployment.TX.Updates
{
    public enum ProgressStatus
    {
        Initializing = 1,
        Uploading,
        Copying,
        Renaming,
        UpdatingTxt
    }
}
