using System;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    public partial class DeviceCommandQueue
    {
        /// <summary>
        /// Reads the device of the queue (CommandQueueInfo.QUEUE_DEVICE); null when the query fails.
        /// </summary>
        internal Result GetInfo(CommandQueueInfo inName, out Device outDevice)
        {
            IntPtr lDevice;
            Result lResult = GetInfoRaw(Cl.clGetCommandQueueInfo, Helper.__GET_COMMAND_QUEUE_INFO_ERR, (uint)inName, out lDevice);
            outDevice = lResult == Result.SUCCESS && lDevice != IntPtr.Zero ? new Device(lDevice) : null;
            return lResult;
        }
    }
}
