/*
 * Program build states: success is implicitly 0 and every other state is negative.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum BuildStatus
  {
    BUILD_SUCCESS,
    BUILD_NONE = -1,
    BUILD_ERROR = -2,
    BUILD_IN_PROGRESS = -3
  }
}
