/*
 * Wraps an OpenCL memory object handle and supplies the retain and release calls that the base
 * wrapper uses for reference counting. It also queries the OpenGL object a memory object was
 * shared from, and registers a native destructor callback. Each native call's error code goes
 * through Helper.CheckError before being cast to Result.
 */
using System;
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
  public abstract class Memory : Wrapper
  {
    protected Memory( Memory inOriginal ) : base( inOriginal )
    {
    }

    /// <summary>
    /// When inIncrementReferenceCount is true and the handle is non-zero, the base constructor
    /// calls Retain.
    /// </summary>
    protected Memory( IntPtr inObject, [MarshalAs( UnmanagedType.U1 )] bool inIncrementReferenceCount ) :
      base( inObject, inIncrementReferenceCount )
    {
    }

    protected Memory( IntPtr inObject ) :
      base( inObject )
    {
    }

    public Result GetGLObjectInfo( Platform inPlatform, out GLObjectType outType, out UInt32 outName )
    {
      int result;
      UInt32 type;

      IntPtr fn = Inner;
      // The entry point comes from the platform's extension table, so the caller must pass the
      // platform the memory object belongs to.
      result = inPlatform.extensions.clGetGLObjectInfo( fn, out type, out outName );
      Helper.CheckError( result, "clGetGLObjectInfo" );
      // The raw numeric type is cast to GLObjectType only after the error check.
      outType = (GLObjectType)type;

      return (Result)result;
    }

    public Result SetDestructorCallback( Cl.MemObjectDestructorCallback inFnNotify, IntPtr inUserData )
    {
      int result;

      result = Cl.clSetMemObjectDestructorCallback( Inner, inFnNotify, inUserData );

      Helper.CheckError( result, "clSetMemObjectDestructorCallback" );

      return (Result)result;
    }

    protected override void Retain( IntPtr inObject )
    {
      int result;

      result = Cl.clRetainMemObject( inObject );

      Helper.CheckError( result, "clRetainMemObject" );
    }

    protected override void Release( IntPtr inObject )
    {
      int result;

      result = Cl.clReleaseMemObject( inObject );

      Helper.CheckError( result, "clReleaseMemObject" );
    }

  }

}
