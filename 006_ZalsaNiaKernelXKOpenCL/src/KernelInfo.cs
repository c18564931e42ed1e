/*
 * Kernel query keys 4496 to 4501; only KERNEL_ATTRIBUTES carries a PlatformVersion tag.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum KernelInfo : uint
  {
    KERNEL_FUNCTION_NAME = 4496u,
    KERNEL_NUM_ARGS = 4497u,
    KERNEL_REFERENCE_COUNT = 4498u,
    KERNEL_CONTEXT = 4499u,
    KERNEL_PROGRAM = 4500u,
    [PlatformVersion(12)]
    KERNEL_ATTRIBUTES = 4501u
  }
}
