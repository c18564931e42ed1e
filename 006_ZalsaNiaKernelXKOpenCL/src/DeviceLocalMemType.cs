/*
 * Local memory kinds; LOCAL is 1, so GLOBAL gets 2 implicitly and no member is 0.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum DeviceLocalMemType : uint
  {
    LOCAL = 1u,
    GLOBAL
  }
}
