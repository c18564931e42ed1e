/*
 * Device type bits 1 to 8; DEVICE_TYPE_ALL sets all low 32 bits, covering every other member.
 */
using System;
namespace ZalsaNia.Kernel.XK.OpenCL
{
  [Flags]
  public enum DeviceType : ulong
  {
    DEVICE_TYPE_DEFAULT = 1L,
    DEVICE_TYPE_CPU = 2L,
    DEVICE_TYPE_GPU = 4L,
    DEVICE_TYPE_ACCELERATOR = 8L,
    DEVICE_TYPE_ALL = 4294967295L
  }
}
