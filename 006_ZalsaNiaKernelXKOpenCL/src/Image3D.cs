/*
 * Creates 3D image objects backed by an OpenGL texture, following the same pattern as the 2D
 * creators. The context's PlatformVersion picks the generic or the 3D-specific native call. The
 * error code goes through Helper.CheckError and into outErr, and a nonzero code yields null.
 */
using System;

namespace ZalsaNia.Kernel.XK.OpenCL
{
	public partial class Image3D : Image
	{
		public static Image3D CreateFromGLTexture(Platform inPlatform, Context inContext, MemFlags inFlags, int inTextureTarget, int inMipLevel, uint inTexture, out Result outErr)
		{
			int errcode;
			IntPtr outObject = default(IntPtr);
			// At 12 or above the generic call is used; below 12 the 3D-specific entry point is
			// used.
			if (inContext.PlatformVersion >= 12)
			{
				IntPtr inner = inContext.Inner;
				outObject = inPlatform.extensions.clCreateFromGLTexture(inner, (ulong)inFlags, (uint)inTextureTarget, inMipLevel, inTexture, out errcode);
				Helper.CheckError(errcode, "clCreateFromGLTexture");
			}
			else
			{
				IntPtr inner2 = inContext.Inner;
				outObject = inPlatform.extensions.clCreateFromGLTexture3D(inner2, (ulong)inFlags, (uint)inTextureTarget, inMipLevel, inTexture, out errcode);
				Helper.CheckError(errcode, "clCreateFromGLTexture3D");
			}
			outErr = (Result)errcode;
			if (errcode != 0)
			{
				return null;
			}
			return new Image3D(outObject, inIncrementReferenceCount: false);
		}

		public static Image3D CreateFromGLTexture(Platform inPlatform, Context inContext, MemFlags inFlags, int inTextureTarget, int inMipLevel, uint inTexture)
		{
			// This overload drops the result code, so a failure shows only as a null return.
			Result outErr = Result.SUCCESS;
			return CreateFromGLTexture(inPlatform, inContext, inFlags, inTextureTarget, inMipLevel, inTexture, out outErr);
		}
	}
}
