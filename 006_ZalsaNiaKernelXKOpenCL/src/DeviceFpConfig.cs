/*
 * Floating-point capability bits; each member is a distinct power of two from 1 to 128.
 */
using System;
namespace ZalsaNia.Kernel.XK.OpenCL
{
  [Flags]
  public enum DeviceFpConfig : ulong
  {
    FP_DENORM = 1L,
    FP_INF_NAN = 2L,
    FP_ROUND_TO_NEAREST = 4L,
    FP_ROUND_TO_ZERO = 8L,
    FP_ROUND_TO_INF = 16L,
    FP_FMA = 32L,
    /// <summary>
    /// The two tagged members occupy 64 and 128, above all the untagged bits.
    /// </summary>
    [PlatformVersion(11)]
    FP_SOFT_FLOAT = 64L,
    [PlatformVersion(12)]
    FP_CORRECTLY_ROUNDED_DIVIDE_SQRT = 128L
  }
}
