/*
 * Callback that takes one text message while an update is deployed.
 */
namespace ZalsaNia.Deployment.TX.Updates
{
    public delegate void MessageDelegate(string inMessage);
}
