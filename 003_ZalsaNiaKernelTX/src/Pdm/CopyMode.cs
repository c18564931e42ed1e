using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Description of whether the node copy/paste is cut or copy.
  /// </summary>
  public enum CopyMode
  {
    /// <summary>
    /// The node will be removed at paste.
    /// </summary>
    Cut = 1,

    /// <summary>
    /// The node will not be removed at paste.
    /// </summary>
    Copy = 2
  }
}
