using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Data.Generic
{
	/// <summary>
	/// A row of values with child rows, as a virtual tree grid shows it.
	/// </summary>
	public interface IDataNode<T> : IDataList<T>
	{
		/// <summary>
		/// The child rows, null or empty for a leaf.
		/// </summary>
		IEnumerable<IDataNode<T>> Nodes { get; }
	}
}
