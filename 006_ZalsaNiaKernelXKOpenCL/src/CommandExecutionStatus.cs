/*
 * Execution states take implicit values: COMPLETE is 0, rising to QUEUED at 3.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum CommandExecutionStatus
  {
    COMPLETE,
    RUNNING,
    SUBMITTED,
    QUEUED
  }
}
