/*
 * Event query keys 4560 to 4564, with EVENT_CONTEXT the only PlatformVersion-tagged member.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum EventInfo : uint
  {
    EVENT_COMMAND_QUEUE = 4560u,
    EVENT_COMMAND_TYPE = 4561u,
    EVENT_REFERENCE_COUNT = 4562u,
    EVENT_COMMAND_EXECUTION_STATUS = 4563u,
    [PlatformVersion(11)]
    EVENT_CONTEXT = 4564u
  }
}
