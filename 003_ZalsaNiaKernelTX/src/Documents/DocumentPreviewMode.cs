using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Modes for document preview.
  /// </summary>
  public enum DocumentPreviewMode : byte
  {
    /// <summary>
    /// Default preview mode.
    /// </summary>
    Default = 0,

    /// <summary>
    /// Preview from an image file.
    /// </summary>
    ImageFromFile = 1
  }
}
