/*
 * Creates 2D image objects that share storage with an OpenGL texture or renderbuffer, using the
 * platform's extension entry points. Each creator passes the context handle and the flags to the
 * native call and routes the error code through Helper.CheckError. It then copies the code to
 * outErr and returns null when the code is nonzero, or otherwise a new Image2D wrapping the
 * returned handle. The overloads without outErr discard the code.
 */
using System;

namespace ZalsaNia.Kernel.XK.OpenCL
{
	public partial class Image2D : Image
	{
		public static Image2D CreateFromGLTexture(Platform inPlatform, Context inContext, MemFlags inFlags, int inTextureTarget, int inMipLevel, uint inTexture, out Result outErr)
		{
			int errcode;
			IntPtr outObject = default(IntPtr);
			// A context whose PlatformVersion is 12 or more uses the generic texture call; a lower
			// value, such as 11, takes the else branch and the 2D-specific call.
			if (inContext.PlatformVersion >= 12)
			{
				IntPtr inner = inContext.Inner;
				outObject = inPlatform.extensions.clCreateFromGLTexture(inner, (ulong)inFlags, (uint)inTextureTarget, inMipLevel, inTexture, out errcode);
				Helper.CheckError(errcode, "clCreateFromGLTexture");
			}
			else
			{
				IntPtr inner2 = inContext.Inner;
				outObject = inPlatform.extensions.clCreateFromGLTexture2D(inner2, (ulong)inFlags, (uint)inTextureTarget, inMipLevel, inTexture, out errcode);
				Helper.CheckError(errcode, "clCreateFromGLTexture2D");
			}
			// The raw native code is cast to Result unchanged, so zero maps to success and
			// anything else is returned to the caller as is.
			outErr = (Result)errcode;
			if (errcode != 0)
			{
				return null;
			}
			// The handle comes straight from a create call, so it is wrapped with
			// inIncrementReferenceCount false, without an extra increment.
			return new Image2D(outObject, inIncrementReferenceCount: false);
		}

		public static Image2D CreateFromGLTexture(Platform inPlatform, Context inContext, MemFlags inFlags, int inTextureTarget, int inMipLevel, uint inTexture)
		{
			// The initial value is overwritten by the called overload. The code is then dropped,
			// leaving the caller only the null return and whatever Helper.CheckError does.
			Result outErr = Result.SUCCESS;
			return CreateFromGLTexture(inPlatform, inContext, inFlags, inTextureTarget, inMipLevel, inTexture, out outErr);
		}

		public static Image2D CreateFromGLRenderbuffer(Platform inPlatform, Context inContext, MemFlags inFlags, uint inRenderbuffer, out Result outErr)
		{
			int errcode;
			IntPtr outObject = default(IntPtr);
			IntPtr inner = inContext.Inner;
			outObject = inPlatform.extensions.clCreateFromGLRenderbuffer(inner, (ulong)inFlags, inRenderbuffer, out errcode);
			Helper.CheckError(errcode, "clCreateFromGLRenderbuffer");
			outErr = (Result)errcode;
			if (errcode != 0)
			{
				return null;
			}
			return new Image2D(outObject, inIncrementReferenceCount: false);
		}

		public static Image2D CreateFromGLRenderbuffer(Platform inPlatform, Context inContext, MemFlags inFlags, uint inRenderbuffer)
		{
			Result outErr = Result.SUCCESS;
			return CreateFromGLRenderbuffer(inPlatform, inContext, inFlags, inRenderbuffer, out outErr);
		}
	}
}
