using System;
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
  /// <summary>
  /// The info queries shared by the wrappers: inCallback is the native clGet*Info call of the
  /// wrapped object, asked for the parameter inName of this object.
  /// </summary>
  public abstract partial class Wrapper
  {
    /// <summary>
    /// Reads a pointer-sized value, such as a handle.
    /// </summary>
    internal unsafe Result GetInfoRaw( GetInfoCallback inCallback, string inErrorMsg, uint inName, out IntPtr outParam )
    {
      IntPtr value = IntPtr.Zero;
      IntPtr size;
      int result = inCallback( Inner, inName, new IntPtr( IntPtr.Size ), new IntPtr( &value ), out size );
      Helper.CheckError( result, inErrorMsg );
      outParam = value;
      return (Result)result;
    }

    /// <summary>
    /// Reads an integer value of up to 8 bytes (cl_uint, cl_ulong, size_t, cl_bool), widened.
    /// </summary>
    internal unsafe Result GetInfoRaw( GetInfoCallback inCallback, string inErrorMsg, uint inName, out ulong outParam )
    {
      ulong value = 0;
      IntPtr size;
      int result = inCallback( Inner, inName, new IntPtr( sizeof( ulong ) ), new IntPtr( &value ), out size );
      Helper.CheckError( result, inErrorMsg );
      outParam = value;
      return (Result)result;
    }

    /// <summary>
    /// Reads a text value: the first call asks for its length, the second fills it.
    /// </summary>
    internal Result GetInfoRaw( GetInfoCallback inCallback, string inErrorMsg, uint inName, out string outParam )
    {
      IntPtr size;
      outParam = null;
      int result = inCallback( Inner, inName, IntPtr.Zero, IntPtr.Zero, out size );
      Helper.CheckError( result, inErrorMsg );
      if ( result != Result.CL_SUCCESS )
        return (Result)result;

      IntPtr value = Marshal.AllocHGlobal( size );
      try
      {
        result = inCallback( Inner, inName, size, value, out size );
        Helper.CheckError( result, inErrorMsg );
        if ( result == Result.CL_SUCCESS )
          outParam = Marshal.PtrToStringAnsi( value );
      }
      finally
      {
        Marshal.FreeHGlobal( value );
      }
      return (Result)result;
    }
  }
}
