/*
 * Kinds of setup build, numbered from 0 in declared order.
 */
namespace ZalsaNia.Deployment.TX.Setups
{
    enum SetupType
    {
        Setup,
        Patch,
        Master,

        PatchReference,
        TrialVersion,

        Hotfix,
    }
}
