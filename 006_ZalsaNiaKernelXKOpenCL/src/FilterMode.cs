/*
 * Sampler filter modes: nearest at 4416, linear at 4417.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum FilterMode : uint
  {
    FILTER_NEAREST = 4416u,
    FILTER_LINEAR = 4417u
  }
}
