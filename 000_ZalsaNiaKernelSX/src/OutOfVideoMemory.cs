using System;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// The graphics memory is exhausted.
	/// </summary>
	[Serializable]
	public class OutOfVideoMemory : OutOfMemoryException
	{
	}
}
