using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// A row of a virtual tree grid: its cells, and the rows under it.
	/// </summary>
	public interface IDataNode<T> : IDataList<T>
	{
		IEnumerable<IDataNode<T>> Nodes { get; }
	}
}
