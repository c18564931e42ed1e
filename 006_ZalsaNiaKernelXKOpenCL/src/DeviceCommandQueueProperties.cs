/*
 * Flag set holding only profiling, at the same value 2 as in CommandQueueProperties.
 */
using System;
namespace ZalsaNia.Kernel.XK.OpenCL
{
  [Flags]
  public enum DeviceCommandQueueProperties : ulong
  {
    QUEUE_PROFILING_ENABLE = 2L
  }
}
