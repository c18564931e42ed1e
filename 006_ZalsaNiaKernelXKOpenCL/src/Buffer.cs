namespace ZalsaNia.Kernel.XK.OpenCL
{

	using System;
	using ZalsaNia.Kernel.XK.OpenCL.Types.Mono;

	/// <summary>
	/// A sub-type of the abstract memory class that represents a view
	/// into a device or host memory.
	/// </summary>
	public partial class Buffer : Memory
	{
		/// <summary>
		/// Needs a version 1.1 platform. inBufferCreateInfo points to unmanaged data for the given
		/// create type, such as a BufferRegion.
		/// </summary>
		[PlatformVersion(11)]
		public Buffer CreateSubBuffer(Context inContext, MemFlags inFlags, BufferCreateType inType, IntPtr inBufferCreateInfo, out Result outErr)
		{
			inContext.GetVersionedMemFlags(inFlags);

			IntPtr buffer = default(IntPtr);

			// Create the buffer.
			int err = 0;
			// Inner is this buffer's handle, so the result is a view into this buffer's memory.
			buffer = Cl.clCreateSubBuffer(Inner, (ulong) inFlags, (uint) inType, inBufferCreateInfo, out err);
			Helper.CheckError(err, "clCreateSubBuffer");
			outErr = (Result) err;
			// Keeps this wrapper reachable until the native call has returned, so its parent
			// handle cannot be finalized during the call.
			GC.KeepAlive(this);

			// Return the buffer if everything went OK, because we are returning
			// a buffer object, that is what we mean by the (inout+out)s.
			if (outErr == Result.SUCCESS && buffer != IntPtr.Zero)
			{
				// false takes over the reference the create call returned without adding another
				// retain.
				return new Buffer(buffer, false);
			}

			return null;
		}

        [PlatformVersion(11)]
		public Buffer CreateSubBuffer(Context inContext, MemFlags inFlags, BufferCreateType inType, IntPtr inBufferCreateInfo)
		{
			Result outErr = Result.SUCCESS;
            return CreateSubBuffer(inContext, inFlags, inType, inBufferCreateInfo, out outErr);
		}

		/// <summary>
		/// The entry point comes from the platform's extension table (see
		/// Platform.SupportsGLShare). Returns null when the call reports an error.
		/// </summary>
		public static Buffer CreateFromGLBuffer(Platform inPlatform, Context inContext, MemFlags inFlags, uint inGlBufferObject, out Result outErr)
		{
			// Create the buffer.
			int err = 0;
			IntPtr buffer = default(IntPtr);
			IntPtr ctxPtr = inContext.Inner;
			buffer = inPlatform.extensions.clCreateFromGLBuffer(ctxPtr, (ulong) inFlags, inGlBufferObject, out err);
			Helper.CheckError(err, "clCreateFromGLBuffer");
			outErr = (Result) err;
			GC.KeepAlive(inContext);

			// Return the buffer if everything went OK.
			if (err != (int) Result.SUCCESS)
			{
				return null;
			}

			return new Buffer(buffer, false);
		}


		private struct BufferCreationData
		{
			public MemFlags Flags;
			public IntPtr Context;

			public BufferCreationData(MemFlags inFlags, IntPtr inContext)
			{
				Flags = inFlags;
				Context = inContext;
			}
		}

		private struct BufferCreationResult
		{
			public IntPtr Buffer;
			public Result Error;

			public BufferCreationResult(IntPtr inBuffer, Result inError)
			{
				this.Buffer = inBuffer;
				this.Error = inError;
			}

		}

		private static BufferCreationResult CreateBufferFromObjectData(IntPtr inObjectPointer, int inSize, BufferCreationData inUserData)
		{
			int err = 0;
			IntPtr buffer = default(IntPtr);
			BufferCreationResult res;

			// Create the buffer.
			IntPtr size = new IntPtr(inSize);
			buffer = Cl.clCreateBuffer(inUserData.Context, (ulong) inUserData.Flags, size, inObjectPointer, out err);
			Helper.CheckError(err, "clCreateBuffer");
			res = new BufferCreationResult(buffer, (Result) err);

			return res;
		}
	}
}
