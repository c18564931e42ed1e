/*
 * Memory object flag bits ranging from 1 to 512.
 */
using System;
namespace ZalsaNia.Kernel.XK.OpenCL
{
  [Flags]
  public enum MemFlags : ulong
  {
    MEM_READ_WRITE = 1L,
    MEM_WRITE_ONLY = 2L,
    MEM_READ_ONLY = 4L,
    MEM_USE_HOST_PTR = 8L,
    MEM_ALLOC_HOST_PTR = 16L,
    MEM_COPY_HOST_PTR = 32L,
    /// <summary>
    /// The value 64 is skipped; the three host-access flags take 128, 256 and 512.
    /// </summary>
    [PlatformVersion(12)]
    MEM_HOST_WRITE_ONLY = 128L,
    [PlatformVersion(12)]
    MEM_HOST_READ_ONLY = 256L,
    [PlatformVersion(12)]
    MEM_HOST_NO_ACCESS = 512L
  }
}
