/*
 * Platform query keys 2304 to 2308, below every other info range here.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum PlatformInfo : uint
  {
    PLATFORM_PROFILE = 2304u,
    PLATFORM_VERSION = 2305u,
    PLATFORM_NAME = 2306u,
    PLATFORM_VENDOR = 2307u,
    PLATFORM_EXTENSIONS = 2308u
  }
}
