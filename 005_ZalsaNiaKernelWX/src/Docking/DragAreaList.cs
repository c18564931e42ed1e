using System.Drawing;

namespace ZalsaNia.Kernel.WX.Docking
{
  /// <summary>
  /// List of all the drag area known to the drag manager.
  /// Some drag areas are defined locally on drag start and others are part of the docking framework.
  /// </summary>
  internal sealed class DragAreaList : System.Collections.Generic.List <DragArea>
  {
    /// <summary>
    /// Find the closest drag area at the given position.
    /// The closest area is determined by priority. Indeed several drag areas may overlap (with the same hot bounds) and
    /// the priority defines which one is visible. For instance, a centered docked content window and a node space.
    /// When the two are overlapping (when hovering this node), the content window has priority over the node space (it is more accurate).
    /// </summary>
    public DragArea Search (Point inPos)
    {
      // While the document tab drag manager has its own target, no docking area is offered, so the
      // two drop previews never compete.
      TabDragManager leafDragManager = Application.Window.ActiveDocumentTabGroupLeaf.TabDragManager;
      if (leafDragManager != null && leafDragManager.HasTarget)
        return null;
      
      DragArea area = null;
      DragAreaCentralTabControl areaTabCtrl = null;

      // The first containing area in list order wins, except that a central tab control area
      // anywhere in the list overrides it. An empty list or a miss gives null.
      foreach (DragArea area_i in this)
        {
          if (area_i.HotBounds.Contains (inPos))
            {
              if (areaTabCtrl == null)
                areaTabCtrl = area_i as DragAreaCentralTabControl;

              if (area == null)
                area = area_i;
            }
        }

      if (areaTabCtrl != null)
        return areaTabCtrl;

      return area;
    }
  }
}
