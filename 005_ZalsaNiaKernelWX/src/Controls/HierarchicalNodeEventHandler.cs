/*
 * Handlers receive the sender and HierarchicalNodeEventArgs event data.
 */
namespace ZalsaNia.Kernel.WX.Controls
{
	public delegate void HierarchicalNodeEventHandler(object sender, HierarchicalNodeEventArgs e);
}
