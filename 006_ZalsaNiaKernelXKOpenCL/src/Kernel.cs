using System;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    /// <summary>
    /// Represents an OpenCL cl_kernel type
    /// </summary>
    public class Kernel : Wrapper
    {
        /// <summary>
        /// Creates an OpenCL kernel
        /// Equivalent to the OpenCL API cl_kernel::clCreateKernel call
        /// </summary>
        /// <param name="inProgram"></param>
        /// <param name="inName"></param>
        /// <param name="outErr"></param>
        public Kernel(Program inProgram, String inName, out Result outErr)
            : base(IntPtr.Zero)
        {
            // If any step below throws before lInitialized is set, the finally block disposes this
            // wrapper so no half-made kernel is left behind.
            bool lInitialized = false;
            try
            {
                int lError;
                IntPtr lInner = Cl.clCreateKernel(inProgram.Inner, inName, out lError);
                // Inner is stored before CheckError runs, so if the check throws, the Dispose in
                // the finally block sees whatever handle was returned.
                Inner = lInner;
                Helper.CheckError(lError, "clCreateKernel");
                outErr = (Result)lError;
                // Keeps the inProgram wrapper reachable until clCreateKernel has returned, so it
                // cannot be finalized while its handle is in use.
                GC.KeepAlive(inProgram);
                lInitialized = true;
            }
            finally
            {
                if (!lInitialized)
                    Dispose(true);
            }
        }

        public Kernel(Kernel inOriginal)
            : base(inOriginal)
        { }

        internal Kernel(IntPtr inObject, bool inIncrementReferenceCount)
            : base(inObject, inIncrementReferenceCount) { }

        internal Kernel(IntPtr inObject)
            : base(inObject) { }

        /// <summary>
        /// Carries the argument index and the raw kernel handle into the static
        /// SetArgFromObjectData callback.
        /// </summary>
        private struct SetArgData
        {
            public uint ArgIndex;
            public IntPtr Kernel;

            public SetArgData(uint inArgIndex, IntPtr inKernel)
            {
                ArgIndex = inArgIndex;
                Kernel = inKernel;
            }
        }

        /// <summary>
        /// Sets an OpenCL kernel argument value.
        /// Equivalent to the OpenCL API cl_kernel::clSetKernelArg call
        /// </summary>
        /// <param name="inArgIndex"></param>
        /// <param name="inArgSize"></param>
        /// <param name="inArgAddress"></param>
        public Result SetArg(uint inArgIndex, IntPtr inArgSize, IntPtr inArgAddress)
        {
            int lError = Cl.clSetKernelArg(Inner, inArgIndex, inArgSize, inArgAddress);
            Helper.CheckError(lError, "clSetKernelArg");
            return (Result)lError;
        }

        /// <summary>
        /// Sets an OpenCL kernel argument value.
        /// Equivalent to the OpenCL API cl_kernel::clSetKernelArg call
        /// </summary>
        /// <param name="inArgIndex"></param>
        /// <param name="inArgSize"></param>
        /// <param name="inArgAddress"></param>
        public Result SetArg(uint inArgIndex, int inArgSize, IntPtr inArgAddress)
        {
            // IntPtr matches the native size_t width, so inArgSize must be non-negative.
            IntPtr lArgSize = new IntPtr(inArgSize);
            return SetArg(inArgIndex, lArgSize, inArgAddress);
        }

        /// <summary>
        /// Sets the value of an OpenCL kernel argument.
        /// </summary>
        /// <param name="inArgIndex"></param>
        /// <param name="inArgValue"></param>
        public Result SetValueArg(uint inArgIndex, object inArgValue)
        {
            // The callback receives a pointer to the value's data and its size in bytes, and hands
            // both to clSetKernelArg.
            SetArgData lUserData = new SetArgData(inArgIndex, this.Inner);
            return Helper.ExecuteObjectData<Result, SetArgData>(inArgValue, new ObjectDataCallback<Result, SetArgData>(SetArgFromObjectData), lUserData);
        }

        /// <summary>
        /// Sets the size of a local space kernel argument.
        /// Equivalent to the OpenCL API cl_kernel::clSetKernelArg call
        /// </summary>
        /// <param name="inArgIndex"></param>
        /// <param name="inArgSize"></param>
        public Result SetLocalSpaceArg(uint inArgIndex, IntPtr inArgSize)
        {
            // A null value pointer with a nonzero size asks OpenCL to allocate that many bytes of
            // __local memory per work-group; a size of zero is rejected.
            int lError = Cl.clSetKernelArg(Inner, inArgIndex, inArgSize, IntPtr.Zero);
            Helper.CheckError(lError, "clSetKernelArg");
            return (Result)lError;
        }

        /// <summary>
        /// Sets the size of a local space kernel argument.
        /// Equivalent to the OpenCL API cl_kernel::clSetKernelArg call
        /// </summary>
        /// <param name="inArgIndex"></param>
        /// <param name="inArgSize"></param>
        public Result SetLocalSpaceArg(uint inArgIndex, int inArgSize)
        {
            IntPtr lArgSize = new IntPtr(inArgSize);
            return SetLocalSpaceArg(inArgIndex, lArgSize);
        }

        protected override void Retain(IntPtr inObject)
        {
            Helper.CheckError(Cl.clRetainKernel(inObject), "clRetainKernel");
        }

        protected override void Release(IntPtr inObject)
        {
            Helper.CheckError(Cl.clReleaseKernel(inObject), "clReleaseKernel");
        }

        private static Result SetArgFromObjectData(IntPtr inObjectPointer, int inSize, SetArgData inUserData)
        {
            IntPtr argSize = new IntPtr(inSize);
            // Uses the handle carried in inUserData, since this static method cannot read Inner.
            int status = Cl.clSetKernelArg(inUserData.Kernel, inUserData.ArgIndex, argSize, inObjectPointer);
            Helper.CheckError(status, "clSetKernelArg");
            return (Result)status;
        }
    }
}
