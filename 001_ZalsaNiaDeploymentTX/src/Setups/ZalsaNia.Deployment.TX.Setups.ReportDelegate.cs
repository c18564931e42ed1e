/*
 * Callback that takes one text message for setup code to report.
 */
namespace ZalsaNia.Deployment.TX.Setups
{
    public delegate void ReportDelegate(string inMessage);
}
