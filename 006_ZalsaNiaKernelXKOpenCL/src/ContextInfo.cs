/*
 * Context query keys 4224 to 4227; only CONTEXT_NUM_DEVICES carries a PlatformVersion tag.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum ContextInfo : uint
  {
    CONTEXT_REFERENCE_COUNT = 4224u,
    CONTEXT_DEVICES = 4225u,
    CONTEXT_PROPERTIES = 4226u,
    [PlatformVersion(11)]
    CONTEXT_NUM_DEVICES = 4227u
  }
}
