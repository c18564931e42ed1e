/*
 * Callback giving the final DeploymentResult along with an UpdateFile passed as the failed update.
 */
namespace ZalsaNia.Deployment.TX.Updates
{
    public delegate void ResultDelegate(DeploymentResult inResult, UpdateFile inFailedUpdate);
}
