/*
 * Cache kinds with implicit values: NONE 0, READ_ONLY_CACHE 1, READ_WRITE_CACHE 2.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum DeviceMemCacheType : uint
  {
    NONE,
    READ_ONLY_CACHE,
    READ_WRITE_CACHE
  }
}
