using System;
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
  /// <summary>
  /// The base of the image memory objects (Image2D, Image3D).
  /// </summary>
  public abstract class Image : Memory
  {
    protected Image( IntPtr inObject, [MarshalAs( UnmanagedType.U1 )] bool inIncrementReferenceCount ) :
      base( inObject, inIncrementReferenceCount )
    {
    }
  }
}
