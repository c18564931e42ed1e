/*
 * Holds a native OpenCL handle and manages its reference count. Subclasses supply Retain and
 * Release for the concrete object type. Copying a wrapper, or constructing one with the increment
 * flag, retains the handle. Disposing releases it once, then zeroes it. The public Dispose
 * suppresses finalization, and the non-disposing path releases the handle the same way.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
  public abstract partial class Wrapper : IDisposable
  {
    protected Wrapper( Wrapper inOriginal )
    {
      _object = inOriginal._object;
      _isDisposed = false;

      if ( _object != IntPtr.Zero )
        Retain( _object );
    }

    protected Wrapper( IntPtr inObject, [MarshalAs( UnmanagedType.U1 )] bool inIncrementReferenceCount )
    {
      _object = inObject;
      _isDisposed = false;

      if ( inIncrementReferenceCount && _object != IntPtr.Zero )
        Retain( _object );
    }

    /// <summary>
    /// Takes over a reference the caller already holds without retaining, so the later release on
    /// dispose consumes that reference.
    /// </summary>
    protected Wrapper( IntPtr inObject )
    {
      _object = inObject;
      _isDisposed = false;
    }

    protected abstract void Retain( IntPtr inObject );
    protected abstract void Release( IntPtr inObject );

    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose( [MarshalAs( UnmanagedType.U1 )] bool inDisposing )
    {
      if ( inDisposing )
        DisposeObject();
      else
        ReleaseObject();
    }

    private void DisposeObject()
    {
      ReleaseObject();
    }

    private void ReleaseObject()
    {
      if ( _object != IntPtr.Zero )
        Release( _object );

      // Zeroing the handle makes a second Dispose skip Release, so the reference is never released
      // twice.
      _object = IntPtr.Zero;
      _isDisposed = true;
    }

    [return: MarshalAs( UnmanagedType.U1 )]
    public bool IsSameAs( Wrapper inOther )
    {
      // Compares handles rather than instances, so a copy made through the copy constructor counts
      // as the same object.
      return _object == inOther._object;
    }

    public bool IsDisposed
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return _isDisposed;
      }
    }

    internal IntPtr Inner
    {
      get
      {
        return _object;
      }
      // Replaces the handle without any retain or release.
      set
      {
        _object = value;
      }
    }

    internal Result GetInfoRaw( GetInfoCallback inCallback, string inErrorMsg, uint inName, out Context outParam )
    {
      Result result;
      IntPtr param;
      param = new System.IntPtr();
      // The out parameter stays null when the query fails or returns a zero handle.
      outParam = null;

      result = GetInfoRaw( inCallback, inErrorMsg, inName, out param );
      if ( result == 0 && param != IntPtr.Zero )
      {
        // Passing true makes the new Context retain the handle, so it holds its own reference and
        // releases it when it is disposed.
        outParam = new Context( param, true );
        return Result.SUCCESS;
      }

      return result;
    }

    private IntPtr _object;
    private bool _isDisposed;
  }

}
