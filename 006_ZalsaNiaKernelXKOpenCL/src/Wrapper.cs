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
    /// Reads a value of the size of T: a handle (IntPtr), or an integer of up to 8 bytes (cl_uint, cl_ulong, size_t,
    /// cl_bool) widened to ulong.
    /// </summary>
    internal unsafe Result GetInfoRaw<T>( GetInfoCallback inCallback, string inErrorMsg, uint inName, out T outParam ) where T : unmanaged
    {
      T value = default( T );
      IntPtr size;
      int result = inCallback( Inner, inName, new IntPtr( sizeof( T ) ), new IntPtr( &value ), out size );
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
