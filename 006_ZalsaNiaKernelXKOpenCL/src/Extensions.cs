/*
 * Looks up the optional OpenCL entry points of one platform by name and turns each address into a
 * callable delegate. SetupExtensions reads the platform's extension text, and it asks GetFunction
 * for addresses only for the extensions it finds. GetFunction gives null for an address of zero,
 * so a field must be tested for null before it is called. The delegate fields and hasGLShare are
 * state written by SetupExtensions, so they hold nothing from the platform until it has run.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The extension entry points of a platform: GL sharing (cl_khr_gl_sharing) and context
	/// termination (cl_khr_terminate_context). An entry point the platform lacks stays null.
	/// </summary>
	internal partial class Extensions
	{
		/// <summary>
		/// Each delegate must mirror its native signature in parameter types and order.
		/// GetDelegateForFunctionPointer only wraps the address and cannot check that the signature
		/// matches.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		internal delegate IntPtr CreateFromGLBufferFunction(IntPtr inContext, ulong inFlags, uint inBufferObject, out int outErr);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		internal delegate IntPtr CreateFromGLRenderbufferFunction(IntPtr inContext, ulong inFlags, uint inRenderbuffer, out int outErr);

		/// <summary>
		/// One signature serves clCreateFromGLTexture and its 2D and 3D forms, since all three take
		/// the same arguments: target, mip level and texture name.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		internal delegate IntPtr CreateFromGLTextureFunction(IntPtr inContext, ulong inFlags, uint inTarget, int inMipLevel, uint inTexture, out int outErr);

		/// <summary>
		/// Returns the error code and writes the GL object type and name of a memory object into
		/// the out parameters.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		internal delegate int GetGLObjectInfoFunction(IntPtr inMemObject, out uint outType, out uint outName);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		internal delegate int TerminateContextKHRFunction(IntPtr inContext);

		internal CreateFromGLBufferFunction clCreateFromGLBuffer;
		internal CreateFromGLRenderbufferFunction clCreateFromGLRenderbuffer;
		internal CreateFromGLTextureFunction clCreateFromGLTexture;
		internal CreateFromGLTextureFunction clCreateFromGLTexture2D;
		internal CreateFromGLTextureFunction clCreateFromGLTexture3D;
		internal GetGLObjectInfoFunction clGetGLObjectInfo;
		internal TerminateContextKHRFunction clTerminateContextKHR;

		/// <summary>
		/// Reads the platform's extension names and looks up the entry points of those it has.
		/// </summary>
		private void SetupExtensions(Platform inPlatform)
		{
			string extensions;
			// When the extension text cannot be read, every field keeps its earlier value, which
			// is null on a fresh object.
			if (inPlatform.GetInfo(PlatformInfo.PLATFORM_EXTENSIONS, out extensions) != Result.SUCCESS)
			{
				return;
			}
			// Names are matched whole against the space-separated entries, so a name must equal an
			// entry exactly. A double space only adds an empty entry, which matches nothing.
			string[] names = extensions.Split(' ');

			// hasGLShare records only that the extension is advertised; it stays true even if some
			// of the entry points below come back null.
			hasGLShare = Array.IndexOf(names, "cl_khr_gl_sharing") >= 0;
			if (hasGLShare)
			{
				clCreateFromGLBuffer = GetFunction<CreateFromGLBufferFunction>(inPlatform, "clCreateFromGLBuffer");
				clCreateFromGLRenderbuffer = GetFunction<CreateFromGLRenderbufferFunction>(inPlatform, "clCreateFromGLRenderbuffer");
				clCreateFromGLTexture = GetFunction<CreateFromGLTextureFunction>(inPlatform, "clCreateFromGLTexture");
				clCreateFromGLTexture2D = GetFunction<CreateFromGLTextureFunction>(inPlatform, "clCreateFromGLTexture2D");
				clCreateFromGLTexture3D = GetFunction<CreateFromGLTextureFunction>(inPlatform, "clCreateFromGLTexture3D");
				clGetGLObjectInfo = GetFunction<GetGLObjectInfoFunction>(inPlatform, "clGetGLObjectInfo");
			}
			if (Array.IndexOf(names, "cl_khr_terminate_context") >= 0)
			{
				clTerminateContextKHR = GetFunction<TerminateContextKHRFunction>(inPlatform, "clTerminateContextKHR");
			}
		}

		private static T GetFunction<T>(Platform inPlatform, string inName) where T : class
		{
			IntPtr function = Cl.clGetExtensionFunctionAddressForPlatform(inPlatform.Inner, inName);
			// Zero means the platform exports no such name. It becomes null here instead of a
			// delegate over a null pointer.
			return function == IntPtr.Zero ? null : Marshal.GetDelegateForFunctionPointer(function, typeof(T)) as T;
		}
	}
}
