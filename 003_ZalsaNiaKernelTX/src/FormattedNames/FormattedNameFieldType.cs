using System;
using System.Runtime.InteropServices;

using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.FormattedNames
{
  /// <summary>
  /// Field type.
  /// </summary>
  [Guid("4CE24383-A4D3-476C-B73F-BF74719A30B7")]
  public enum FormattedNameFieldType
  {
    /// <summary>
    /// String construction
    /// </summary>
    StringConstruction = 1,

    /// <summary>
    /// Counter construction.
    /// </summary>
    CounterConstruction = 2,

    /// <summary>
    /// Name other code uses for the counter field.
    /// </summary>
    Counter = CounterConstruction
  }
}
