/*
 * Handlers receive the sender and HierarchicalNodePropertiesEventArgs event data.
 */
namespace ZalsaNia.Kernel.WX.Controls
{
	public delegate void HierarchicalNodePropertiesEventHandler(object sender, HierarchicalNodePropertiesEventArgs e);
}
