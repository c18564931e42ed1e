/*
 * Holds one drop target for a dragged tab as read-only values: the rectangle tested for hits, a
 * separate drawing rectangle, the affected tab group leaf and the TabDragAction to apply.
 */
using System;
using System.Drawing;

namespace ZalsaNia.Kernel.WX.Docking
{
  internal sealed class TabDragTarget
  {
    private Rectangle hotRect;
    private Rectangle drawRect;
    private TabGroupLeaf leaf;
    private TabDragAction action;

    public TabDragTarget(
      Rectangle inHotRect,
      Rectangle inDrawRect,
      TabGroupLeaf inTargetLeaf,
      TabDragAction inAction)
    {
      this.hotRect = inHotRect;
      this.drawRect = inDrawRect;
      this.leaf = inTargetLeaf;
      this.action = inAction;
    }

    public Rectangle HotRect => this.hotRect;

    public Rectangle DrawRect => this.drawRect;

    public TabGroupLeaf Leaf => this.leaf;

    public TabDragAction Action => this.action;
  }
}
