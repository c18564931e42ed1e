/*
 * Wraps an OpenCL 2.0 on-device command queue handle. Both public constructors build a
 * zero-terminated key/value property list and force the out-of-order and on-device bits into the
 * caller's properties. They then create the queue and dispose the half-built object if anything
 * throws. The platform version is not known at creation, so PlatformVersion looks it up from the
 * queue's device on first read and caches it. Retain and Release map the base class's reference
 * counting onto the native queue calls.
 */
using System;
using Int32 = System.Int32;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    /// <summary>
    /// Represents an OpenCL 2.0 'cl_device_command_queue' type
    /// </summary>
    [PlatformVersion(20)]
    public partial class DeviceCommandQueue : Wrapper
    {
        // CL_QUEUE_PROPERTIES
        private const ulong QueuePropertiesKey = 0x1093;

        // CL_QUEUE_SIZE
        private const ulong QueueSizeKey = 0x1094;

        // CL_QUEUE_OUT_OF_ORDER_EXEC_MODE_ENABLE | CL_QUEUE_ON_DEVICE
        private const ulong OnDeviceQueueFlags = 0x5;

        private int platformVersion;

        /// <summary>
        /// Requires OpenCL 2.0
        /// </summary>
        /// <param name="inPlatform"></param>
        /// <param name="inContext"></param>
        /// <param name="inDevice"></param>
        /// <param name="inProperties"></param>
        /// <param name="outErr"></param>
        public DeviceCommandQueue(
            Platform inPlatform,
            Context inContext,
            Device inDevice,
            DeviceCommandQueueProperties inProperties,
            Int32 inQueueSize,
            out Result outErr)
            : base(IntPtr.Zero)
        {
            bool lInitialized = false;
            try
            {
                // Two key/value pairs followed by zeros, since OpenCL reads pairs until it meets a
                // zero key. The flags are OR'd in, so the queue is always on-device and
                // out-of-order whatever the caller passes in inProperties.
                ulong[] lProperties = new ulong[6] {
                    QueuePropertiesKey,
                    (ulong) inProperties | OnDeviceQueueFlags,
                    QueueSizeKey,
                    (ulong) inQueueSize,
                    0, 0 };

                int error;
                IntPtr lInner = Cl.clCreateCommandQueueWithProperties(inContext.Inner, inDevice.Inner, lProperties, out error);
                // Inner is stored before the error check so that, if CheckError throws,
                // Dispose(true) in the finally block has the handle to act on.
                Inner = lInner;
                Helper.CheckError(error, "clCreateCommandQueueWithProperties");
                outErr = (Result)error;
                // Keeps the managed wrappers reachable until the native call has used their
                // handles, so a finalizer cannot release them during the call.
                GC.KeepAlive(inPlatform);
                GC.KeepAlive(inContext);
                GC.KeepAlive(inDevice);
                // Zero means the version is not known yet; PlatformVersion fills it in on first
                // read.
                this.platformVersion = 0;

                lInitialized = true;
            }
            finally
            {
                if (!lInitialized)
                    Dispose(true);
            }
        }

        public DeviceCommandQueue(
            Platform inPlatform,
            Context inContext,
            Device inDevice,
            DeviceCommandQueueProperties inProperties,
            out Result outErr)
            : base(IntPtr.Zero)
        {
            bool lInitialized = false;
            try
            {
                // Same as the sized constructor but without the CL_QUEUE_SIZE pair, so the queue
                // size is left to OpenCL.
                ulong[] lProperties = new ulong[4] {
                    QueuePropertiesKey,
                    (ulong) inProperties | OnDeviceQueueFlags,
                    0, 0};

                int error;
                IntPtr lInner = Cl.clCreateCommandQueueWithProperties(inContext.Inner, inDevice.Inner, lProperties, out error);
                Inner = lInner;
                Helper.CheckError(error, "clCreateCommandQueueWithProperties");
                outErr = (Result)error;
                GC.KeepAlive(inPlatform);
                GC.KeepAlive(inContext);
                GC.KeepAlive(inDevice);
                this.platformVersion = 0;

                lInitialized = true;
            }
            finally
            {
                if (!lInitialized)
                    Dispose(true);
            }
        }

        internal DeviceCommandQueue(IntPtr inObject, bool inIncrementReferenceCount)
            : base(inObject, inIncrementReferenceCount) { }

        internal DeviceCommandQueue(IntPtr inObject)
            : base(inObject) { }

        internal int PlatformVersion
        {
            get
            {
                // Resolved once. 20 is set first as the fallback, so if GetInfo fails or returns
                // no device the value stays 20 and, being non-zero, is never queried again.
                // Otherwise the device's version replaces it.
                if (this.platformVersion == 0)
                {
                    this.platformVersion = 20;

                    Device lDevice = null;
                    if (Result.Success == this.GetInfo(CommandQueueInfo.QUEUE_DEVICE, out lDevice))
                    {
                        if (null != lDevice)
                            this.platformVersion = lDevice.PlatformVersion;
                    }
                }
                return this.platformVersion;
            }
        }

        protected override void Retain(IntPtr inObject)
        {
            Helper.CheckError(Cl.clRetainCommandQueue(inObject), "clRetainCommandQueue");
        }

        protected override void Release(IntPtr inObject)
        {
            Helper.CheckError(Cl.clReleaseCommandQueue(inObject), "clReleaseCommandQueue");
        }
    }
}
