/*
 * Wraps an existing native 3D image handle; Memory decides the reference counting.
 */
using System;

namespace ZalsaNia.Kernel.XK.OpenCL
{
	public partial class Image3D
	{
		internal Image3D(IntPtr inObject, bool inIncrementReferenceCount)
			: base(inObject, inIncrementReferenceCount)
		{
		}
	}
}
