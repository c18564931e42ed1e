/*
 * Image channel data types numbered consecutively from 4304 to 4319; the SNORM and UNORM names
 * denote normalized integer formats.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum ChannelType : uint
  {
    SNORM_INT8 = 4304u,
    SNORM_INT16 = 4305u,
    UNORM_INT8 = 4306u,
    UNORM_INT16 = 4307u,
    UNORM_SHORT_565 = 4308u,
    UNORM_SHORT_555 = 4309u,
    UNORM_INT_101010 = 4310u,
    SIGNED_INT8 = 4311u,
    SIGNED_INT16 = 4312u,
    SIGNED_INT32 = 4313u,
    UNSIGNED_INT8 = 4314u,
    UNSIGNED_INT16 = 4315u,
    UNSIGNED_INT32 = 4316u,
    HALF_FLOAT = 4317u,
    FLOAT = 4318u,
    /// <summary>
    /// UNORM_INT24 is the only member tagged PlatformVersion and takes the next value, 4319.
    /// </summary>
    [PlatformVersion(12)]
    UNORM_INT24 = 4319u
  }
}
