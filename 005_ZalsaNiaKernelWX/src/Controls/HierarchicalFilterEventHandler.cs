/*
 * Handlers receive the sender and HierarchicalFilterEventArgs event data.
 */
namespace ZalsaNia.Kernel.WX.Controls
{
	public delegate void HierarchicalFilterEventHandler(object sender, HierarchicalFilterEventArgs e);
}
