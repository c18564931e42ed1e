/*
 * Collects the drop targets for a tab drag and finds the one under a point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Docking
{
  internal sealed class TabDragTargetList : ZalsaNia.Kernel.SX.Collections.Generic.List<TabDragTarget>
  {
    /// <summary>
    /// Returns the first target whose HotRect holds the point, so earlier targets win on overlap;
    /// null if none does.
    /// </summary>
    public TabDragTarget Contains(Point pt)
    {
      foreach (TabDragTarget tabDragTarget in (IEnumerable<TabDragTarget>) this)
      {
        if (tabDragTarget.HotRect.Contains(pt))
          return tabDragTarget;
      }
      return (TabDragTarget) null;
    }
  }
}
