using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// The list of the kernel: a <see cref="ListBase{T}"/> that goes wherever an IList, a foreach or LINQ goes.
	/// </summary>
	[Serializable]
	public class List<T> : ListBase<T>
	{
		#region Constructors

		public List()
		{
		}

		public List(int inCapacity) : base(inCapacity)
		{
		}

		public List(IEnumerable<T> inItems) : base(inItems)
		{
		}

		/// <summary>
		/// inCount times inObject.
		/// </summary>
		public List(int inCount, T inObject) : base(inCount, inObject)
		{
		}

		/// <summary>
		/// Copies inOriginal; with copyMode the elements that are <see cref="ICloneable"/> are cloned, else shared.
		/// </summary>
		public List(IEnumerable<T> inOriginal, bool copyMode) : base(inOriginal, copyMode)
		{
		}

		/// <summary>
		/// Reads the list <see cref="ListBase{T}.Write"/> wrote; inParent is handed to each element's reading.
		/// </summary>
		public List(IReader inReader, object inParent) : base(inReader, inParent)
		{
		}

		#endregion
	}
}
