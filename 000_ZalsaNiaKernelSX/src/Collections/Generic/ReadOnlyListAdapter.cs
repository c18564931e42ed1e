using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// Read-only view of a list or an array, handed out where an IReadOnlyList is expected.
	/// </summary>
	public class ReadOnlyListAdapter<T> : ReadOnlyCollection<T>
	{
		public ReadOnlyListAdapter(IList<T> inList) : base(inList)
		{
		}
	}
}
