using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Items
{
  /// <summary>
  /// Types of sub-items contained in a ZalsaNia item.
  /// Each sub-item created during the modification of a ZalsaNia item
  /// is uniquely identified by its type plus an integer (id).
  /// </summary>
  public enum ItemType : byte
  {
    /// <summary>
    /// Sketch vertex.
    /// </summary>
    SketchVertex = (byte)'v',

    /// <summary>
    /// Sketch segment or curve.
    /// </summary>
    SketchSegment = (byte)'s',

    /// <summary>
    /// Sketch surface.
    /// </summary>
    SketchSurface = (byte)'f',

    /// <summary>
    /// Sketch profile.
    /// </summary>
    SketchProfile = (byte)'p',

    /// <summary>
    /// Sketch group.
    /// </summary>
    SketchGroup = (byte)'g',

    /// <summary>
    /// Sketch block.
    /// </summary>
    SketchBlock = (byte)'b',

    /// <summary>
    /// Sketch section.
    /// </summary>
    SketchSection = (byte)'z',

    /// <summary>
    /// Shape vertex.
    /// </summary>
    ShapeVertex = (byte)'V',

    /// <summary>
    /// Shape edge or curve.
    /// </summary>
    ShapeEdge = (byte)'E',

    /// <summary>
    /// Shape face.
    /// </summary>
    ShapeFace = (byte)'F'
  }
}
