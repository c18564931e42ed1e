/*
 * Pipe query keys: packet size at 4384, maximum packets at 4385.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum PipeInfo : uint
  {
    PIPE_PACKET_SIZE = 4384u,
    PIPE_MAX_PACKETS = 4385u
  }
}
