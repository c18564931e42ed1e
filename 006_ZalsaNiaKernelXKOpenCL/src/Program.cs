/*
 * Wraps an OpenCL program object, which is created from source strings in a context and then built
 * for a set of devices. Construction stores the native handle before checking the error and
 * disposes the object if anything throws. Build marshals the devices into an unmanaged handle
 * array that is freed whether or not the build succeeds. Retain and Release map reference counting
 * onto the native program calls.
 */
using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    /// <summary>
    /// Represents an OpenCL 'cl_program' type
    /// </summary>
    public class Program : Wrapper
    {
        /// <summary>
        /// Creates an OpenCL program object.
        /// Equivalent to the OpenCL API cl_program::clCreateProgramWithSource call
        /// </summary>
        /// <param name="inContext"></param>
        /// <param name="inSources"></param>
        /// <param name="outErr"></param>
        public Program(Context inContext, IList<String> inSources, out Result outErr)
            : base(IntPtr.Zero)
        {
            bool lInitialized = false;
            try
            {
                int lError;
                int lSourcesCount = inSources.Count;
                // The list is copied into an array because the native call takes String[]. Passing
                // null lengths tells OpenCL that each source string is null-terminated.
                String[] lSources = new String[lSourcesCount];
                inSources.CopyTo(lSources, 0);
                IntPtr lInner = Cl.clCreateProgramWithSource(inContext.Inner, (uint)lSourcesCount, lSources, (IntPtr[])null, out lError);
                // Stored before the check so that Dispose(true) in the finally block has the
                // handle if CheckError throws.
                Inner = lInner;
                Helper.CheckError(lError, "clCreateProgramWithSource");
                outErr = (Result)lError;
                GC.KeepAlive(inContext);
                lInitialized = true;
            }
            finally
            {
                if (!lInitialized)
                    Dispose(true);
            }
        }

        public Program(Program inOriginal)
            : base(inOriginal)
        { }

        internal Program(IntPtr inObject, bool inIncrementReferenceCount)
            : base(inObject, inIncrementReferenceCount) { }

        internal Program(IntPtr inObject)
            : base(inObject) { }

        /// <summary>
        /// Builds (compiles and links) an OpenCL program.
        /// Equivalent to the OpenCL API cl_program::clBuildProgram call
        /// </summary>
        /// <param name="inDevices"></param>
        /// <param name="inOptions"></param>
        /// <param name="inFnNotify"></param>
        /// <param name="inUserData"></param>
        public unsafe Result Build(ICollection<Device> inDevices, String inOptions, Cl.BuildProgramCallback inFnNotify, IntPtr inUserData)
        {
            int lError;
            int lDevicesCount;
            List<System.Runtime.InteropServices.GCHandle> lHandles = null;
            // lHandles collects the GCHandles created while building the array. Both the array and
            // those handles must stay alive until clBuildProgram returns.
            long* lDevices = Helper.CreateObjectArray<Device>(inDevices, out lDevicesCount, ref lHandles);
            try
            {
                IntPtr lDevices2 = new IntPtr((void*)lDevices);
                lError = Cl.clBuildProgram(Inner, (uint)lDevicesCount, lDevices2, inOptions, inFnNotify, inUserData);
                Helper.CheckError(lError, "clBuildProgram");
                return (Result)lError;
            }
            finally
            {
                // Runs even when clBuildProgram or CheckError throws. The array is released with
                // FreeHGlobal, so CreateObjectArray must allocate it from the global heap.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr((void*)lDevices));
                Helper.FreeHandles(lHandles);
            }
        }

        protected override void Retain(IntPtr inObject)
        {
            Helper.CheckError(Cl.clRetainProgram(inObject), "clRetainProgram");
        }

        protected override void Release(IntPtr inObject)
        {
            Helper.CheckError(Cl.clReleaseProgram(inObject), "clReleaseProgram");
        }
    }
}
