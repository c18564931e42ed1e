/*
 * Reads a handle-array property of a context, such as its devices, with the two-call size query,
 * then wraps each returned handle in a Device.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
	using System;
	using System.Collections.Generic;

	public partial class Context
	{
		/// <summary>
		/// Fills outDevices with the devices of the context (ContextInfo.CONTEXT_DEVICES).
		/// </summary>
		internal unsafe Result GetInfo(ContextInfo inName, List<Device> outDevices)
		{
			outDevices.Clear();
			IntPtr size;
			int err = Cl.clGetContextInfo(Inner, (uint) inName, IntPtr.Zero, IntPtr.Zero, out size);
			Helper.CheckError(err, Helper.__GET_CONTEXT_INFO_ERR);
			if (err != Result.CL_SUCCESS)
			{
				return (Result) err;
			}

			// size is a byte count, so dividing by IntPtr.Size gives the handle count; a zero size
			// yields an empty array, for which fixed gives a null pointer.
			IntPtr[] devices = new IntPtr[(long) size / IntPtr.Size];
			fixed (IntPtr* devicesPtr = devices)
			{
				err = Cl.clGetContextInfo(Inner, (uint) inName, size, new IntPtr(devicesPtr), out size);
			}
			Helper.CheckError(err, Helper.__GET_CONTEXT_INFO_ERR);
			if (err != Result.CL_SUCCESS)
			{
				return (Result) err;
			}

			foreach (IntPtr device in devices)
			{
				outDevices.Add(new Device(device));
			}
			return Result.SUCCESS;
		}
	}
}
