/*
 * Copies or zeroes raw unmanaged memory through pointers; the caller must own both blocks and give
 * a byte count that fits in them.
 */
using System;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Copies and clears blocks of unmanaged memory.
	/// </summary>
	public static class Memory
	{
		public static unsafe void Copy(IntPtr inSource, IntPtr inDestination, long inByteCount)
		{
			Buffer.MemoryCopy(inSource.ToPointer(), inDestination.ToPointer(), inByteCount, inByteCount);
		}

		public static unsafe void ZeroMemory(IntPtr inDestination, long inByteCount)
		{
			byte* lBytes = (byte*)inDestination.ToPointer();
			// A zero or negative count writes nothing.
			for (long i = 0; i < inByteCount; ++i)
				lBytes[i] = 0;
		}
	}
}
