using System;

using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.DataExtraction
{
  /// <summary>
  /// Type of edited entity on command info.
  /// </summary>
  public enum EditedEntityType : byte
  {
    /// <summary>
    /// Unknown type.
    /// </summary>
    None = 0,

    /// <summary>
    /// Sketch 2d.
    /// </summary>
    Sketch2D = 1,

    /// <summary>
    /// Sketch 3d.
    /// </summary>
    Sketch3D = 2
  }
}
