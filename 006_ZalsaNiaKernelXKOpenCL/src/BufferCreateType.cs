/*
 * Holds the single buffer creation type, region, as uint 4640.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum BufferCreateType : uint
  {
    BUFFER_CREATE_TYPE_REGION = 4640u
  }
}
