/*
 * Program query keys consecutive from 4448 to 4456.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum ProgramInfo : uint
  {
    PROGRAM_REFERENCE_COUNT = 4448u,
    PROGRAM_CONTEXT = 4449u,
    PROGRAM_NUM_DEVICES = 4450u,
    PROGRAM_DEVICES = 4451u,
    PROGRAM_SOURCE = 4452u,
    PROGRAM_BINARY_SIZES = 4453u,
    PROGRAM_BINARIES = 4454u,
    /// <summary>
    /// The two tagged members, kernel count and kernel names, take 4455 and 4456 after
    /// PROGRAM_BINARIES.
    /// </summary>
    [PlatformVersion(12)]
    PROGRAM_NUM_KERNELS = 4455u,
    [PlatformVersion(12)]
    PROGRAM_KERNEL_NAMES = 4456u
  }
}
