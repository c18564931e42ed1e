using System;

namespace ZalsaNia.Kernel.XK.OpenCL
{
	public partial class Image2D
	{
		/// <summary>
		/// Creates a 2D image of inWidth x inHeight pixels; inHostPtr is the pixel data to use or
		/// copy (with MEM_USE_HOST_PTR or MEM_COPY_HOST_PTR) or IntPtr.Zero, inRowPitch its row
		/// length in bytes (0: packed rows).
		/// </summary>
		public Image2D(Context inContext, MemFlags inFlags, ImageFormat inFormat, int inWidth, int inHeight, int inRowPitch, IntPtr inHostPtr, out Result outErr)
			: base(IntPtr.Zero, false)
		{
			bool lInitialized = false;
			try
			{
				int errcode;
				// The generic image call exists from platform version 12; older platforms have the
				// 2D-specific one. The version is read before the flags are filtered by it.
				bool generic = inContext.PlatformVersion >= 12;
				ulong flags = (ulong)inContext.GetVersionedMemFlags(inFlags);
				if (generic)
				{
					ImageDescription description = new ImageDescription();
					description.image_type = MemObjectType.MEM_OBJECT_IMAGE2D;
					description.image_width = new IntPtr(inWidth);
					description.image_height = new IntPtr(inHeight);
					description.image_row_pitch = new IntPtr(inRowPitch);
					Inner = Cl.clCreateImage(inContext.Inner, flags, ref inFormat, ref description, inHostPtr, out errcode);
					Helper.CheckError(errcode, Helper.__CREATE_IMAGE_ERR);
				}
				else
				{
					Inner = Cl.clCreateImage2D(inContext.Inner, flags, ref inFormat, new IntPtr(inWidth), new IntPtr(inHeight), new IntPtr(inRowPitch), inHostPtr, out errcode);
					Helper.CheckError(errcode, Helper.__CREATE_IMAGE2D_ERR);
				}
				outErr = (Result)errcode;
				GC.KeepAlive(inContext);
				lInitialized = true;
			}
			finally
			{
				if (!lInitialized)
					Dispose(true);
			}
		}

		internal Image2D(IntPtr inObject, bool inIncrementReferenceCount)
			: base(inObject, inIncrementReferenceCount)
		{
		}
	}
}
