/*
 * Memory object kinds numbered consecutively from 4336 to 4342.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum MemObjectType : uint
  {
    MEM_OBJECT_BUFFER = 4336u,
    MEM_OBJECT_IMAGE2D = 4337u,
    MEM_OBJECT_IMAGE3D = 4338u,
    /// <summary>
    /// The four image kinds tagged PlatformVersion(12) follow MEM_OBJECT_IMAGE3D at 4338 without a
    /// gap.
    /// </summary>
    [PlatformVersion(12)]
    MEM_OBJECT_IMAGE2D_ARRAY = 4339u,
    [PlatformVersion(12)]
    MEM_OBJECT_IMAGE1D = 4340u,
    [PlatformVersion(12)]
    MEM_OBJECT_IMAGE1D_ARRAY = 4341u,
    [PlatformVersion(12)]
    MEM_OBJECT_IMAGE1D_BUFFER = 4342u
  }
}
