/*
 * Empty abstract base class with only a parameterless constructor.
 */
namespace ZalsaNia.Kernel.WX.DragDrop
{
	public abstract class DragData
	{
		public DragData()
		{
		}
	}
}
