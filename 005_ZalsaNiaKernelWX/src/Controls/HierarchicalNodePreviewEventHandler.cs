/*
 * Handlers receive the sender and HierarchicalNodePreviewEventArgs event data.
 */
namespace ZalsaNia.Kernel.WX.Controls
{
	public delegate void HierarchicalNodePreviewEventHandler(object sender, HierarchicalNodePreviewEventArgs e);
}
