using System.Drawing;

namespace ZalsaNia.Kernel.WX.Docking
{
  /// <summary>
  /// Drag area that takes the place of the first drag area instance in the DragAreaList.
  /// As the closest area is determined by priority, this area may be the visible one when no object is targeted.
  /// It prevents the floating form from selecting another active screen.
  /// </summary>
  internal sealed class DragAreaNull : DragArea
  {
    /// <summary>
    /// Hot and target bounds are the same rectangle, and drawing does nothing, so hovering here
    /// shows no preview.
    /// </summary>
    public DragAreaNull (Rectangle hotArea) : base (hotArea, hotArea) {}

    public override void DrawIndicator (Point mousePos)
    {
    }
    
    public override void RemoveIndicator (Point mousePos)
    {
    }
  }
}
