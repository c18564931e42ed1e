/*
 * Migration option bits 1 and 2, which can be combined into 3.
 */
using System;
namespace ZalsaNia.Kernel.XK.OpenCL
{
  [Flags]
  public enum MemMigrationFlags : ulong
  {
    MIGRATE_MEM_OBJECT_HOST = 1L,
    MIGRATE_MEM_OBJECT_CONTENT_UNDEFINED = 2L
  }
}
