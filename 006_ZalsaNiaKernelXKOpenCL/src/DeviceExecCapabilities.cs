/*
 * Device execution capability bits: 1 for kernels, 2 for native kernels.
 */
using System;
namespace ZalsaNia.Kernel.XK.OpenCL
{
  [Flags]
  public enum DeviceExecCapabilities : ulong
  {
    EXEC_KERNEL = 1L,
    EXEC_NATIVE_KERNEL = 2L
  }
}
