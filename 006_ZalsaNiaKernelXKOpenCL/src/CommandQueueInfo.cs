/*
 * Query keys for command queue properties, numbered 4240 to 4243.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum CommandQueueInfo : uint
  {
    QUEUE_CONTEXT = 4240u,
    QUEUE_DEVICE = 4241u,
    QUEUE_REFERENCE_COUNT = 4242u,
    QUEUE_PROPERTIES = 4243u
  }
}
