/*
 * Profiling timestamp keys 4736 to 4739, in queued, submit, start, end order.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum ProfilingInfo : uint
  {
    PROFILING_COMMAND_QUEUED = 4736u,
    PROFILING_COMMAND_SUBMIT = 4737u,
    PROFILING_COMMAND_START = 4738u,
    PROFILING_COMMAND_END = 4739u
  }
}
