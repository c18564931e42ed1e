namespace ZalsaNia.Kernel.XK.OpenCL
{
	using System;

	public partial class Buffer
	{
		/// <summary>
		/// Creates a buffer the size of inHostData (an array, an aligned list or a value). With
		/// MEM_COPY_HOST_PTR the buffer starts with a copy of the data; with MEM_USE_HOST_PTR it
		/// would keep using the data's memory, so pass an aligned list that outlives the buffer.
		/// </summary>
		public Buffer(Context inContext, MemFlags inFlags, object inHostData, out Result outErr) :
			base(IntPtr.Zero, false)
		{
			bool disposeSuppressed = false;
			try
			{
				BufferCreationData data = new BufferCreationData(inContext.GetVersionedMemFlags(inFlags), inContext.Inner);
				BufferCreationResult res = Helper.ExecuteObjectData<BufferCreationResult, BufferCreationData>(inHostData, CreateBufferFromObjectData, data);
				Inner = res.Buffer;
				outErr = res.Error;
				GC.KeepAlive(inContext);

				disposeSuppressed = true;
			}
			finally
			{
				if (!disposeSuppressed)
					base.Dispose(true);
			}
		}

		/// <summary>
		/// Wraps a buffer handle; with inIncrementReferenceCount false the wrapper takes over the
		/// reference the caller holds.
		/// </summary>
		internal Buffer(IntPtr inObject, bool inIncrementReferenceCount) :
			base(inObject, inIncrementReferenceCount)
		{
		}
	}
}
