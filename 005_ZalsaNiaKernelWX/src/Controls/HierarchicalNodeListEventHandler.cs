/*
 * Handlers receive the sender and HierarchicalNodeListEventArgs event data.
 */
namespace ZalsaNia.Kernel.WX.Controls
{
	public delegate void HierarchicalNodeListEventHandler(object sender, HierarchicalNodeListEventArgs e);
}
