/*
 * Wraps a native OpenCL event handle, adds callback registration, and maps the base class's
 * reference counting onto clRetainEvent and clReleaseEvent.
 */
using System;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    /// <summary>
    /// Represents an OpenCL 1.1 'cl_event' type
    /// </summary>
    public class Event : Wrapper
    {
        internal Event(IntPtr inObject, bool inIncrementReferenceCount)
            : base(inObject, inIncrementReferenceCount) { }

        internal Event(IntPtr inObject)
            : base(inObject) { }

        /// <summary>
        /// Requires OpenCL 1.1
        /// </summary>
        /// <param name="inType"></param>
        /// <param name="inFnCallback"></param>
        /// <param name="inUserData"></param>
        [PlatformVersion(11)]
        public Result SetCallback(CommandExecutionStatus inType, Cl.EventCallback inFnCallback, IntPtr inUserData)
        {
            // The status enum is passed as its integer value. The returned code goes through
            // CheckError and is also handed back to the caller as a Result.
            int status = Cl.clSetEventCallback(Inner, (int)inType, inFnCallback, inUserData);
            Helper.CheckError(status, "clSetEventCallback");
            return (Result)status;
        }

        protected override void Retain(IntPtr inObject)
        {
            Helper.CheckError(Cl.clRetainEvent(inObject), "clRetainEvent");
        }

        protected override void Release(IntPtr inObject)
        {
            Helper.CheckError(Cl.clReleaseEvent(inObject), "clReleaseEvent");
        }
    }
}
