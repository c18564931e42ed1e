/*
 * Handlers receive the sender and HierarchicalColumnValuesNeededEventArgs event data.
 */
namespace ZalsaNia.Kernel.WX.Controls
{
	public delegate void HierarchicalColumnValuesNeededEventHandler(object sender, HierarchicalColumnValuesNeededEventArgs e);
}
