/*
 * Handlers receive the sender and HierarchicalColumnCategoriesNeededEventArgs event data.
 */
namespace ZalsaNia.Kernel.WX.Controls
{
	public delegate void HierarchicalColumnCategoriesNeededEventHandler(object sender, HierarchicalColumnCategoriesNeededEventArgs e);
}
