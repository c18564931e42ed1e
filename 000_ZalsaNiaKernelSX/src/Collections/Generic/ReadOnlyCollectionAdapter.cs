using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// Read-only view of a list or an array, handed out where an ICollection is expected.
	/// </summary>
	public class ReadOnlyCollectionAdapter<T> : ReadOnlyCollection<T>
	{
		public ReadOnlyCollectionAdapter(IList<T> inList) : base(inList)
		{
		}
	}
}
