namespace ZalsaNia.Kernel.TX.Undo
{
	/// <summary>
	/// A value kept by an undo action that knows how much memory it holds for the undo.
	/// </summary>
	public interface IUndoable
	{
		/// <summary>
		/// Finds the memory held for the undo, in bytes.
		/// </summary>
		/// <returns>memory</returns>
		long FindUndoMemoryUsage();
	}
}
