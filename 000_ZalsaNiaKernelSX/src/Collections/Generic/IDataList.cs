using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// Indexed data a virtual grid shows: its rows, or the cells of a row.
	/// </summary>
	public interface IDataList<T> : IEnumerable<T>
	{
		int Count { get; }

		T this[int inIndex] { get; set; }
	}
}
