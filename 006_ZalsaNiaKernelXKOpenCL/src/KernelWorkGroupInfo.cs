/*
 * Work-group query keys, consecutive from 4528 to 4533.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum KernelWorkGroupInfo : uint
  {
    KERNEL_WORK_GROUP_SIZE = 4528u,
    KERNEL_COMPILE_WORK_GROUP_SIZE = 4529u,
    KERNEL_LOCAL_MEM_SIZE = 4530u,
    /// <summary>
    /// Two members tagged 11 and one tagged 12 follow the three untagged keys.
    /// </summary>
    [PlatformVersion(11)]
    KERNEL_PREFERRED_WORK_GROUP_SIZE_MULTIPLE = 4531u,
    [PlatformVersion(11)]
    KERNEL_PRIVATE_MEM_SIZE = 4532u,
    [PlatformVersion(12)]
    KERNEL_GLOBAL_WORK_SIZE = 4533u
  }
}
