using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Items
{
  /// <summary>
  /// Item moniker operation type.
  /// </summary>
  public enum ItemMonikerOperationType : byte
  {
    /// <summary>
    /// Unknown operation type.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Creation operation type.
    /// </summary>
    Creation = 1,

    /// <summary>
    /// Modification operation type.
    /// </summary>
    Modification = 2,

    /// <summary>
    /// Split operation type.
    /// </summary>
    Split = 3,

    /// <summary>
    /// Merge operation type.
    /// </summary>
    Merge = 4
  }
}
