/*
 * Tracks a tab page being dragged during a drag operation. It builds screen-rectangle drop targets
 * up front and, on each mouse move, highlights the target under the pointer; redrawing the same
 * rectangle erases it. Calls go Start, then NotifyMouseMove repeatedly, then End or Cancel. End
 * first runs Cancel to erase the highlight and stop drag drawing, then applies the chosen move.
 * Reordering is different: it happens live while the pointer is over the header band.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Handle mouse actions when a tab is displaced from its position to another tab group
	/// </summary>
	sealed internal class TabDragManager
	{
		private TabControl tabControl;

		private TabGroupLeaf leaf;

		private TabDragTarget currentTarget;

		private TabDragTargetList targets;

		/// <summary>
		/// Strip of header X positions where reordering is suspended right after a swap.
		/// </summary>
		private Rectangle excludedArea;

		const int RectWidth = 4;

		internal static void DrawDragRectangle(Rectangle inRectangle)
		{
			DrawTools.DrawDragRectangle(inRectangle, RectWidth);
		}

		public TabDragManager(TabControl inTabControl, TabbedGroups inTabbedGroups, TabGroupLeaf inLeaf)
		{
			leaf = inLeaf;
			tabControl = inTabControl;
			currentTarget = null;
			targets = new TabDragTargetList();

			// See if we are able to reorder the tabs
			switch(tabControl.TabsEdge)
			{
				case Edge.Top:
				case Edge.Bottom:
					Rectangle screenRect = tabControl.RectangleToScreen(tabControl.ClientRectangle);
					int height = tabControl.GetHeaderHeight();
					// The band starts two header heights above the client top and is five heights
					// tall. With a 20-pixel header and a top of 300, it covers 260 to 360.
					Rectangle dragRect = new Rectangle(screenRect.Left, screenRect.Top - 2 * height, screenRect.Width, 5 * height);
					targets.Add(new TabDragTarget(dragRect, Rectangle.Empty, null, TabDragAction.Reorder));
					break;
			}

			// Without tabbed groups only the reorder target exists.
			if(inTabbedGroups == null)
			{
				return;
			}

			// Create transfer target rectangles
			// Target an existing leaf
			for (TabGroupLeaf targetLeaf = inTabbedGroups.FirstLeaf(); targetLeaf != null; targetLeaf = inTabbedGroups.NextLeaf(targetLeaf))
			{
				CreateTargets(targetLeaf);
			}
		}

		public bool HasTarget
		{
			get
			{
				return currentTarget != null;
			}
		}

		private void CreateTargets(TabGroupLeaf inTargetLeaf)
		{
			// Adds the targets for one leaf: a tabs-area transfer, edge zones that split the leaf,
			// and a whole-control transfer. The two transfer targets are added only for leaves
			// other than the source.
			TabControl tabControl = inTargetLeaf.GroupControl as TabControl;
			if(tabControl == null)
			{
				// Nothing to do
				return;
			}

			Rectangle controlScreenRect = tabControl.RectangleToScreen(tabControl.ClientRectangle);
			Rectangle innerScreenRect = controlScreenRect;
			// For the source control the inner rectangles start two header heights lower; a
			// 20-pixel header trims 40 pixels from their top.
			if(tabControl == this.tabControl)
			{
				int height = tabControl.GetHeaderHeight();
				innerScreenRect.Y += 2 * height;
				innerScreenRect.Height -= 2 * height;
			}

			// drop on tabs always available
			// except if drag-n-drop source = target and one content only
			if(inTargetLeaf != leaf)
			{
				Rectangle tabsScreenRect = tabControl.RectangleToScreen(tabControl.TabsAreaRect);
				targets.Add(new TabDragTarget(tabsScreenRect, controlScreenRect, inTargetLeaf, TabDragAction.Transfer));
			}

			// drop on leaves: four parts, only if source <> target, or several leaves
			if(inTargetLeaf != leaf || (inTargetLeaf == leaf && leaf.TabPages.Count > 1))
			{
				// Edge zones are a sixth of the control; a 600×300 control gives zones 100 wide
				// and 50 tall.
				int hLeaveWidth = controlScreenRect.Width / 6;
				int hLeaveHeight = controlScreenRect.Height / 6;

				Rectangle leftOuterRect = new Rectangle(controlScreenRect.X, controlScreenRect.Y, hLeaveWidth, controlScreenRect.Height);
				Rectangle rightOuterRect = new Rectangle(controlScreenRect.Right - hLeaveWidth, controlScreenRect.Y, hLeaveWidth, controlScreenRect.Height);
				Rectangle topOuterRect = new Rectangle(controlScreenRect.X, controlScreenRect.Y, controlScreenRect.Width, hLeaveHeight);
				Rectangle bottomOuterRect = new Rectangle(controlScreenRect.X, controlScreenRect.Bottom - hLeaveHeight, controlScreenRect.Width, hLeaveHeight);

				Rectangle leftInnerRect = new Rectangle(innerScreenRect.X, innerScreenRect.Y, hLeaveWidth, innerScreenRect.Height);
				Rectangle rightInnerRect = new Rectangle(innerScreenRect.Right - hLeaveWidth, innerScreenRect.Y, hLeaveWidth, innerScreenRect.Height);
				Rectangle topInnerRect = new Rectangle(innerScreenRect.X, innerScreenRect.Y, innerScreenRect.Width, hLeaveHeight);
				Rectangle bottomInnerRect = new Rectangle(innerScreenRect.X, innerScreenRect.Bottom - hLeaveHeight, innerScreenRect.Width, hLeaveHeight);

				// The source leaf's parent sequence picks the sides. With a count of one or less,
				// all four sides are offered; a vertical sequence offers top and bottom, and any
				// other offers left and right.
				TabGroupSequence seq = leaf.Parent as TabGroupSequence;
				if(seq.Count <= 1)
				{
					targets.Add(new TabDragTarget(leftInnerRect, leftOuterRect, inTargetLeaf, TabDragAction.LeftLeaf));
					targets.Add(new TabDragTarget(rightInnerRect, rightOuterRect, inTargetLeaf, TabDragAction.RightLeaf));
					targets.Add(new TabDragTarget(topInnerRect, topOuterRect, inTargetLeaf, TabDragAction.TopLeaf));
					targets.Add(new TabDragTarget(bottomInnerRect, bottomOuterRect, inTargetLeaf, TabDragAction.BottomLeaf));
				}
				else if(seq.Orientation == Orientation.Vertical)
				{
					targets.Add(new TabDragTarget(topInnerRect, topOuterRect, inTargetLeaf, TabDragAction.TopLeaf));
					targets.Add(new TabDragTarget(bottomInnerRect, bottomOuterRect, inTargetLeaf, TabDragAction.BottomLeaf));
				}
				else
				{
					targets.Add(new TabDragTarget(leftInnerRect, leftOuterRect, inTargetLeaf, TabDragAction.LeftLeaf));
					targets.Add(new TabDragTarget(rightInnerRect, rightOuterRect, inTargetLeaf, TabDragAction.RightLeaf));
				}
			}

			// fill-zone: available only if not source/target
			if(inTargetLeaf != leaf)
			{
				targets.Add(new TabDragTarget(controlScreenRect, controlScreenRect, inTargetLeaf, TabDragAction.Transfer));
			}
		}

		public void NotifyMouseMove(Point inMousePos)
		{
			// Are we on a target ?
			TabDragTarget target = targets.Contains(inMousePos);

			// Over the reorder band, the selected page moves to the header under the pointer's X.
			// Pointers between headers or inside excludedArea change nothing.
			if(target != null && target.Action == TabDragAction.Reorder)
			{
				tabControl.Cursor = System.Windows.Forms.Cursors.Default;
				int selectedIndex = -1;
				Point clientRectangle = tabControl.PointToClient(inMousePos);

				if (clientRectangle.X > excludedArea.Left && clientRectangle.X < excludedArea.Right)
					return;

				SX.Collections.Generic.List<Rectangle> headerRects = tabControl.TabHeaderRects;
				for (int x = 0; x < headerRects.Count; ++x)
				{
					Rectangle rect = headerRects[x];
					if (clientRectangle.X > rect.Left && clientRectangle.X < rect.Right)
					{
						selectedIndex = x;
						break;
					}
				}

				int currentIndex = tabControl.SelectedIndex;
				if (currentIndex == -1)
					return;

				if (selectedIndex != -1 && selectedIndex != currentIndex)
				{
					Rectangle prevHeaderRect = headerRects[currentIndex];

					tabControl.TabPages.Move(currentIndex, selectedIndex - currentIndex);
					tabControl.SetSelectedIndexRaw(selectedIndex);
					tabControl.Recalculate();
					tabControl.Invalidate(false);

					// If the page now at the old index has a wider header, excludedArea covers the
					// extra width, so the pointer resting there does not swap the pages straight
					// back. Example: an old header at 0..60 and a new one at 0..90 share a left
					// edge, giving an excluded strip from 60 to 90.
					Rectangle newHeaderRect = headerRects[currentIndex];
					if (prevHeaderRect.Width < newHeaderRect.Width)
					{
						excludedArea = newHeaderRect;
						excludedArea.Width = newHeaderRect.Width - prevHeaderRect.Width;
						if (prevHeaderRect.Left == newHeaderRect.Left)
							excludedArea.X = prevHeaderRect.Right;
					}
				}
				else
					excludedArea = Rectangle.Empty;
			}

			// Did the target change ?
			if(target != currentTarget)
			{
				// Erase if any
				if (currentTarget != null)
				{
					DrawTools.DrawDragRectangle(currentTarget.DrawRect, RectWidth);
				}
				// Draw new if any
				if (target != null)
				{
					DrawTools.DrawDragRectangle(target.DrawRect, RectWidth);
				}
				currentTarget = target;
			}
		}

		public void Start()
		{
			DrawTools.StartDrag(false);
		}

		public void End()
		{
			// Erasing and ending the drag come before the layout change. A Reorder target needs no
			// action here because the move already happened.
			Cancel();
			if (currentTarget != null)
			{
				switch (currentTarget.Action)
				{
					case TabDragAction.Transfer:
						leaf.MovePageToLeaf(currentTarget.Leaf);
						break;
					case TabDragAction.LeftLeaf:
						// The bool passed to the new group is true for the left or top side and
						// false for the right or bottom.
						currentTarget.Leaf.NewHorizontalGroup(leaf, true);
						break;
					case TabDragAction.RightLeaf:
						currentTarget.Leaf.NewHorizontalGroup(leaf, false);
						break;
					case TabDragAction.TopLeaf:
						currentTarget.Leaf.NewVerticalGroup(leaf, true);
						break;
					case TabDragAction.BottomLeaf:
						currentTarget.Leaf.NewVerticalGroup(leaf, false);
						break;
				}
			}
		}

		public void Cancel()
		{
			if(currentTarget != null)
			{
				DrawTools.DrawDragRectangle(currentTarget.DrawRect, RectWidth);
			}
			DrawTools.EndDrag();
		}
	}
}
