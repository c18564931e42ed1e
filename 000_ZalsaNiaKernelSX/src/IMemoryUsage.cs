namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// An object that can tell how many bytes of memory it holds (undo and rollback records sum it).
	/// </summary>
	public interface IMemoryUsage
	{
		long FindMemoryUsage();
	}
}
