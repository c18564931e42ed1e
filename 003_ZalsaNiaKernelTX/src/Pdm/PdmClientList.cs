/*
 * Holds the registered PDM clients in a list whose Add compares names first, so adding a duplicate
 * name raises a warning.
 */
using System.Collections.Generic;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
namespace ZalsaNia.Kernel.TX.Pdm
{
public sealed class PdmClientList : ZalsaNia.Kernel.SX.Collections.Generic.List<IPdmClient>
{
public PdmClientList()
{
}
public void Add(IPdmClient inPdmClient)
{
foreach (IPdmClient pdmClient in this) {
// A name clash only reports a warning; the client is still appended below, so two entries can
// share a name.
if (pdmClient.Name == inPdmClient.Name) {
ZalsaNia.Kernel.SX.UI.Reporting.ReportWarning("Invalid attempt to add two PDM clients with the same name: " + inPdmClient.Name);
}
}
base.Add(inPdmClient);
}
}
}
