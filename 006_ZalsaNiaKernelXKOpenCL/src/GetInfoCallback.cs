/*
 * Delegate shape for info queries: owner, key, buffer size and buffer, with the size returned as
 * an out value and an int result.
 */
using System;
using System.Runtime.Versioning;
namespace ZalsaNia.Kernel.XK.OpenCL
{
  internal delegate int GetInfoCallback(IntPtr owner, uint param_name, IntPtr param_value_size, IntPtr param_value, out IntPtr param_value_size_ret);
}
