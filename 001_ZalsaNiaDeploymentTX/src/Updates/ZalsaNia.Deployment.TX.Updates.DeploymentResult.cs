/*
 * Outcome of a deployment; numbering starts at 1, so 0 names no member.
 */
namespace ZalsaNia.Deployment.TX.Updates
{
    public enum DeploymentResult
    {
        Succeeded = 1,
        Canceled,
        Failed,
        TxtFileIsReserved,
    }
}
