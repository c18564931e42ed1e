using System;

namespace ZalsaNia.Kernel.TX.Items
{
  /// <summary>
  /// Rehook mode.
  /// </summary>
  [Flags]
  public enum RehookMode : byte
  {
    /// <summary>
    /// No rehooking.
    /// </summary>
    None = 0,

    /// <summary>
    /// Default rehook type.
    /// </summary>
    Default = 1,

    /// <summary>
    /// Rehook after item modification.
    /// </summary>
    Modify = 1 << 1,

    /// <summary>
    /// Rehook after item split.
    /// </summary>
    Split = 1 << 2,

    /// <summary>
    /// Rehook after item merge.
    /// </summary>
    Merge = 1 << 3,

    /// <summary>
    /// Rehook after any item evolution.
    /// </summary>
    All = 254
  }
}
