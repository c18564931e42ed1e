using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Data.Generic
{
	/// <summary>
	/// Values reached by index, as a virtual grid reads its rows and the cells of a row.
	/// </summary>
	public interface IDataList<T> : IEnumerable<T>
	{
		int Count { get; }

		T this[int inIndex] { get; set; }
	}
}
