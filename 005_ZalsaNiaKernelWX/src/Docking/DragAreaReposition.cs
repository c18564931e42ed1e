/*
 * Moves a dragged content window, single content or whole floating form into a newly created
 * docking zone placed at the inner or outer end of the docking container, or at a given child
 * index. ApplyChange leaves floating mode if needed, creates and adds the zone, orders it by the
 * stored position, moves the source content into it, then sizes the zone along the docked axis
 * from TargetBounds. DrawReversible previews the drop by drawing TargetBounds without the edge
 * opposite the docked side.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Docking
{
  internal sealed class DragAreaReposition : DragArea
  {
    /// <summary>
    /// Inner and Outer come from the bool constructor, Index from the int constructor.
    /// </summary>
    private enum Position
    {
      Inner,
      Index,
      Outer,
    }
    
    private int newIndex;
    private Position position;
    private DockingState state;

    public DragAreaReposition (Rectangle inHotBounds, Rectangle inTargetBounds, DockingState inState, bool inInner) :
      base (inHotBounds, inTargetBounds)
    {
      // -1 marks newIndex as unused; only Position.Index reads it.
      InternalConstruct (inInner ? Position.Inner : Position.Outer, inState, -1);
    }

    public DragAreaReposition (Rectangle inHotBounds, Rectangle inTargetBounds, DockingState inState, int inNewIndex) :
      base (inHotBounds, inTargetBounds)
    {
      InternalConstruct (Position.Index, inState, inNewIndex);
    }

    private void InternalConstruct (Position inPosition, DockingState inState, int inNewIndex)
    {
      position = inPosition;
      state = inState;
      newIndex = inNewIndex;
    }

    public override bool ApplyChange (Point inScreenPos, Redocker inRedocker)
    {
      DockingManager dockingManager = Application.Window.DockingManager;
      
      if (inRedocker.SourceType == RedockerSourceType.FloatingForm)
        inRedocker.FloatingForm.ExitFloating ();

      // Create a new zone
      WindowZone newZone = dockingManager.CreateZoneForContent (state);
      // The zone must already be a child of the container before the reorder calls or
      // SetChildIndex can place it.
      dockingManager.DockingContainer.Controls.Add (newZone);
      
      switch (position)
        {
          case Position.Inner :
            dockingManager.ReorderZoneToInnerMost (newZone);
            break;
          case Position.Index:
            dockingManager.RemoveShowingAutoHideWindows();
            // The stored index is shifted by one, so a newIndex of 0 puts the zone at child index
            // 1.
            dockingManager.DockingContainer.Controls.SetChildIndex (newZone, newIndex + 1);
            break;
          case Position.Outer :
            dockingManager.ReorderZoneToOuterMost (newZone);
            break;
        }

      ContentWindow newContentWindow = null;

      switch (inRedocker.SourceType)
        {
          case (RedockerSourceType.ContentWindow) :
            // The window is detached from its old zone before joining the new one, so it ends up
            // in exactly one zone.
            if (inRedocker.ContentWindow.WindowZone != null)
              {
                // Notify every content inside, because a moving is not firing a dragUp
                if (inRedocker.ContentWindow.State == DockingState.Floating)
                  foreach (DockedContent content in inRedocker.ContentWindow.Contents)
                    content.NotifyLeavingFloating();
                    
                inRedocker.ContentWindow.WindowZone.ContentWindows.Remove (inRedocker.ContentWindow);
              }

            newZone.ContentWindows.Add (inRedocker.ContentWindow);
            break;

          case (RedockerSourceType.ContentInsideWindow) :

            if (inRedocker.Content.ContentWindow != null)
              {
                // Notify the content, because a moving is not firing a dragUp
                if (inRedocker.Content.ContentWindow.State == DockingState.Floating)
                  inRedocker.Content.NotifyLeavingFloating();
                inRedocker.Content.ContentWindow.Contents.Remove (inRedocker.Content);
              }
            
            // A single content gets its own new window, which becomes the only window in the new
            // zone.
            newContentWindow = dockingManager.CreateWindowForContent (inRedocker.Content);
            newZone.ContentWindows.Add (newContentWindow);            
            break;

          case (RedockerSourceType.FloatingForm) :
            DockedContentList contents = inRedocker.FloatingForm.Zone.GetContents();
            foreach (DockedContent dockedContent in contents)
              {
                dockingManager.HideContentRaw (dockedContent, false);
                // The first content creates the window at index 0 of the new zone and later ones
                // join that same window, so a form with three contents yields one window holding
                // three contents.
                if (newContentWindow == null)
                  newContentWindow = dockingManager.AddContentToZone (dockedContent, newZone, 0);
                else
                  dockingManager.AddContentToContentWindow (dockedContent, newContentWindow);
              }
            break;
            
          default :
            throw new NotSupportedException();
        }

      // Only the size across the docked edge is set; any other state keeps the zone's default
      // size.
      switch (state)
        {
          case (DockingState.Left) :
          case (DockingState.Right) :
            newZone.Width = TargetBounds.Width;
            break;
          case (DockingState.Top) :
          case (DockingState.Bottom) :
            newZone.Height = TargetBounds.Height;
            break;
        }
      
      return true;
    }

    protected override void DrawReversible (Rectangle rect)
    {
      // Edge.None stays for states other than the four sides, so no edge is requested.
      Edge edge = Edge.None;
      switch (state)
        {
          case DockingState.Left :
            edge = Edge.Left | Edge.Top | Edge.Bottom;
            break;

          case DockingState.Right :
            edge = Edge.Right | Edge.Top | Edge.Bottom;
            break;

          case DockingState.Top :
            edge = Edge.Top | Edge.Left | Edge.Right;
            break;

          case DockingState.Bottom :
            edge = Edge.Bottom | Edge.Left | Edge.Right;
            break;
        }
      
      DrawTools.DrawDragRectangle (TargetBounds, 4, edge, HotBounds);
    }
  }
}
