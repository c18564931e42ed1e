/*
 * Memory object query keys, consecutive from 4352 to 4360, none tagged with PlatformVersion.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum MemInfo : uint
  {
    MEM_TYPE = 4352u,
    MEM_FLAGS = 4353u,
    MEM_SIZE = 4354u,
    MEM_HOST_PTR = 4355u,
    MEM_MAP_COUNT = 4356u,
    MEM_REFERENCE_COUNT = 4357u,
    MEM_CONTEXT = 4358u,
    MEM_ASSOCIATED_MEMOBJECT = 4359u,
    MEM_OFFSET = 4360u
  }
}
