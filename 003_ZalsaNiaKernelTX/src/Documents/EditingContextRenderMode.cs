using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Render mode in editing context.
  /// </summary>
  public enum EditingContextRenderMode : byte
  {
    /// <summary>
    /// None mode. Means no editing context info or document is closed.
    /// </summary>
    None = 0,

    /// <summary>
    /// Wire frame mode.
    /// </summary>
    Wireframe = 1,

    /// <summary>
    /// Mixed render mode (shading + wireframe).
    /// </summary>
    Mixed = 2,

    /// <summary>
    /// Shading mode.
    /// </summary>
    Shading = 3
  }
}
