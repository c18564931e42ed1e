/*
 * Image query keys numbered consecutively from 4368 to 4378.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum ImageInfo : uint
  {
    IMAGE_FORMAT = 4368u,
    IMAGE_ELEMENT_SIZE = 4369u,
    IMAGE_ROW_PITCH = 4370u,
    IMAGE_SLICE_PITCH = 4371u,
    IMAGE_WIDTH = 4372u,
    IMAGE_HEIGHT = 4373u,
    IMAGE_DEPTH = 4374u,
    /// <summary>
    /// The four PlatformVersion(12) members continue on from IMAGE_DEPTH at 4374, running 4375
    /// through 4378.
    /// </summary>
    [PlatformVersion(12)]
    IMAGE_ARRAY_SIZE = 4375u,
    [PlatformVersion(12)]
    IMAGE_BUFFER = 4376u,
    [PlatformVersion(12)]
    IMAGE_NUM_MIP_LEVELS = 4377u,
    [PlatformVersion(12)]
    IMAGE_NUM_SAMPLES = 4378u
  }
}
