/*
 * Mapping access bits: read 1, write 2, and write-invalidate-region 4.
 */
using System;
namespace ZalsaNia.Kernel.XK.OpenCL
{
  [Flags]
  public enum MapFlags : ulong
  {
    MAP_READ = 1L,
    MAP_WRITE = 2L,
    [PlatformVersion(12)]
    MAP_WRITE_INVALIDATE_REGION = 4L
  }
}
