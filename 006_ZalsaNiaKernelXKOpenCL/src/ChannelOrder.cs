/*
 * Image channel orders as uint values 4272 through 4286, one per member, with no gaps in the
 * numbering.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum ChannelOrder : uint
  {
    R = 4272u,
    A = 4273u,
    RG = 4274u,
    RA = 4275u,
    RGB = 4276u,
    RGBA = 4277u,
    BGRA = 4278u,
    ARGB = 4279u,
    INTENSITY = 4280u,
    LUMINANCE = 4281u,
    /// <summary>
    /// Members tagged PlatformVersion continue the same numbering straight after LUMINANCE at 4281
    /// rather than starting a new range.
    /// </summary>
    [PlatformVersion(11)]
    Rx = 4282u,
    [PlatformVersion(11)]
    RGx = 4283u,
    [PlatformVersion(11)]
    RGBx = 4284u,
    [PlatformVersion(12)]
    DEPTH = 4285u,
    [PlatformVersion(12)]
    DEPTH_STENCIL = 4286u
  }
}
