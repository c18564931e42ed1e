/*
 * Bit flags for queue creation; both can be combined into the value 3.
 */
using System;
namespace ZalsaNia.Kernel.XK.OpenCL
{
  [Flags]
  public enum CommandQueueProperties : ulong
  {
    QUEUE_OUT_OF_ORDER_EXEC_MODE_ENABLE = 1L,
    QUEUE_PROFILING_ENABLE = 2L
  }
}
