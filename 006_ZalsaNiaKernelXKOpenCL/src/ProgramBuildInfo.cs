/*
 * Build query keys from 4481 to 4484; PROGRAM_BINARY_TYPE alone is PlatformVersion-tagged.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum ProgramBuildInfo : uint
  {
    PROGRAM_BUILD_STATUS = 4481u,
    PROGRAM_BUILD_OPTIONS = 4482u,
    PROGRAM_BUILD_LOG = 4483u,
    [PlatformVersion(12)]
    PROGRAM_BINARY_TYPE = 4484u
  }
}
