namespace ZalsaNia.Kernel.WX.Docking
{
	using System;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using System.Collections.Generic;
	using Application = ZalsaNia.Kernel.WX.Application;

	/// <summary>
	/// Manages display of docking icons for drag operations
	/// for Docked Content class and FloatingForm class.
	/// </summary>
	internal sealed class Redocker
	{
		#region Constants

		/// <summary>
		/// Horizontal width for each drag area
		/// </summary>
		internal const int DragWidth = 70;

		#endregion

		#region None-Static Member Fields

		private Control callingControl;
		private RedockerSourceType sourceType;
		private DockedContent content;
		private ContentWindow contentWindow;
		private FloatingForm floatingForm;
		private bool tracking;
		private ContainerControl container;
		private Rectangle insideRect;
		private Rectangle outsideRect;
		private Point offset;
		private DragAreaList dragAreas;
		private DragArea currentDragArea;

		#endregion

		#region None-Static Constructors

		/// <summary>
		/// Each constructor fixes the source type and leaves the fields it does not use null.
		/// SourceSize and Contents rely on this.
		/// </summary>
		public Redocker(Control inCallingControl, DockedContent inContent, Point inOffset)
		{
			InternalConstruct(inCallingControl, RedockerSourceType.CentralContent, inContent, null, null, inOffset);
		}

		public Redocker(Control inCallingControl, DockedContent inContent, ContentWindow inContentWindow, Point inOffset)
		{
			InternalConstruct(inCallingControl, RedockerSourceType.ContentInsideWindow, inContent, inContentWindow, null, inOffset);
		}

		public Redocker(Control inCallingControl, ContentWindow inContentWindow, Point inOffset)
		{
			InternalConstruct(inCallingControl, RedockerSourceType.ContentWindow, null, inContentWindow, null, inOffset);
		}

		public Redocker(FloatingForm inFloatingForm, Point inOffset)
		{
			InternalConstruct(inFloatingForm, RedockerSourceType.FloatingForm, null, null, inFloatingForm, inOffset);
		}

		/// <summary>
		/// Start runs last because CreateDragAreas reads the source fields, the container and the
		/// offset set above.
		/// </summary>
		private void InternalConstruct(Control inCallingControl, RedockerSourceType inSourceType, DockedContent inContent, ContentWindow inContentWindow, FloatingForm inFloatingForm, Point inOffset)
		{
			callingControl = inCallingControl;
			sourceType = inSourceType;
			content = inContent;
			contentWindow = inContentWindow;
			// The container is always the application's docking container, whatever the source.
			container = Application.Window.DockingContainer;
			floatingForm = inFloatingForm;
			dragAreas = null;
			currentDragArea = null;
			insideRect = new Rectangle();
			outsideRect = new Rectangle();
			offset = inOffset;

			// Start tracking immediately
			Start();
		}

		#endregion

		#region Non-Static Properties

		internal RedockerSourceType SourceType
		{
			get { return sourceType; }
		}

		private Size SourceSize
		{
			get
			{
				switch (sourceType)
				{
					// The fields read here depend on the constructor. CentralContent needs
					// content, ContentWindow needs contentWindow, and FloatingForm needs
					// floatingForm.
					case RedockerSourceType.CentralContent:
						return content.Control.Size;

					case RedockerSourceType.ContentWindow:
						return contentWindow.Size;

					case RedockerSourceType.FloatingForm:
						return floatingForm.Size;

					default:
						// Only ContentInsideWindow reaches this branch, so it uses the content's
						// display size rather than its control size.
						return content.DisplaySize;
				}
			}
		}

		internal DockedContent Content
		{
			get { return content; }
		}

		internal ContentWindow ContentWindow
		{
			get { return contentWindow; }
		}

		internal FloatingForm FloatingForm
		{
			get { return floatingForm; }
		}

		/// <summary>
		/// This yields the single content, then every content of the window, then every content in
		/// every window of the floating form's zone. Whichever of these fields are null are
		/// skipped.
		/// </summary>
		internal IEnumerable<DockedContent> Contents
		{
			get
			{
				if (content != null)
					yield return content;
				if (contentWindow != null)
					foreach (DockedContent i_Content in contentWindow.Contents)
						yield return i_Content;
				if (floatingForm != null)
					foreach (ContentWindow i_ContentWindow in floatingForm.Zone.ContentWindows)
						foreach (DockedContent i_Content in i_ContentWindow.Contents)
							yield return i_Content;
			}
		}

		#endregion

		#region Non-Static Methods

		/// <summary>
		/// Start tracking the mouse.
		/// </summary>
		internal void Start()
		{
			// Start tracking
			if (!tracking)
			{
				// The tracking flag guards against building the drag areas twice if Start is
				// called again while a drag is already in progress.
				tracking = true;
				CreateDragAreas();
				DrawTools.StartDrag(false);
			}
		}

		/// <summary>
		/// End tracking the mouse.
		/// </summary>
		internal bool End(MouseEventArgs e)
		{
			// End tracking
			if (tracking)
			{
				tracking = false;
				DrawTools.EndDrag();

				// Raise event to notify of position change
				if (currentDragArea != null)
				{
					// The change is applied at the current cursor position, not at the position of
					// the last mouse move. Handles are updated only when a drag area exists.
					bool resu = currentDragArea.ApplyChange(Cursor.Position, this);
					Application.Window.DockingManager.UpdateHandles();
					return resu;
				}
			}
			// False is returned when tracking had already stopped or no drag area was under the
			// cursor.
			return false;
		}

		/// <summary>
		/// Cancel tracking the mouse.
		/// </summary>
		internal void Cancel(MouseEventArgs e)
		{
			// End tracking
			if (tracking)
			{
				// The indicator is only removed while the calling control still has a live handle.
				// Otherwise the drag just stops.
				if (!callingControl.IsDisposed && callingControl.IsHandleCreated && currentDragArea != null)
					currentDragArea.RemoveIndicator(Point.Empty);

				tracking = false;
				DrawTools.EndDrag();
			}
		}

		// Create dragging areas around edges.
		private void CreateDragAreas()
		{
			// Initialize local drag area list
			dragAreas = new DragAreaList();

			// Caption might be moved within container interior, or around edges to interior
			if (Contents.Any(c => c.IsCentral))
			{
				// Floating moves only occur in container window
				if (SourceType == RedockerSourceType.ContentInsideWindow || SourceType == RedockerSourceType.FloatingForm)
				{
					// Central content can only move between document tab groups. Each tab
					// control's screen client rectangle serves as both its mouse area and its clip
					// area. A CentralContent source gets no tab areas here.
					foreach (TabControl i_TabControl in Application.Window.DockingContainer.DocumentWindowsTabbedGroups.TabControls)
					{
						Rectangle i_Bounds = i_TabControl.RectangleToScreen(i_TabControl.ClientRectangle);
						dragAreas.Add(new DragAreaCentralTabControl(i_Bounds, i_Bounds, i_TabControl));
					}
				}
			}
			// Caption might be moved around the edge of the container, or to floating
			else
			{
				// Extract client rectangle for container form
				Rectangle formClient = container.RectangleToScreen(container.ClientRectangle);

				// Find index of first content that overlaps incoming one
				int outerIndex = FindOuterIndex();

				// Process all controls in the collection
				List<Control> topList = new List<Control>();
				List<Control> leftList = new List<Control>();
				List<Control> bottomList = new List<Control>();
				List<Control> rightList = new List<Control>();
				List<Control> fillList = new List<Control>();

				// Create client rectangle while building lists
				PreProcessControlsCollection(topList, leftList, rightList, bottomList, fillList, outerIndex);

				// Create the clipping adjustments that occur in each zone
				int vectorH;
				int vectorV;
				VectorDependsOnSourceAndState(out vectorH, out vectorV);

				// Create drag areas for top, left, right and bottom
				CreateDragAreasForTop(topList, formClient, vectorV, outerIndex);
				CreateDragAreasForLeft(leftList, formClient, vectorH, outerIndex);
				CreateDragAreasForRight(rightList, formClient, vectorH, outerIndex);
				CreateDragAreasForBottom(bottomList, formClient, vectorV, outerIndex);
				CreateDragAreasForFill(fillList, outerIndex);
			}

			// A floating drop area is added in every case, including when the source holds central
			// content.
			CreateDragAreasForFloating(SourceSize);
		}

		private void PreProcessControlsCollection(List<Control> ioTopList, List<Control> ioLeftList, List<Control> ioRightList, List<Control> ioBottomList, List<Control> ioFillList, int inOuterIndex)
		{
			// Start with client area inside caption
			insideRect = container.ClientRectangle;

			// Start with client area inside caption
			outsideRect = insideRect;

			foreach (Control i_Control in container.Controls)
			{
				// FindOuterIndex returns Controls.Count, so every index here is below it. As a
				// result outside is always false and outsideRect keeps the full client area.
				int i_ControlIndex = container.Controls.IndexOf(i_Control);

				// Outside is true when previous content is of greater index
				bool outside = (i_ControlIndex >= inOuterIndex);

				if (i_Control.Visible)
				{
					if (i_Control.Dock == DockStyle.Top)
					{
						// Inserting at index 0 leaves each list in the reverse of the Controls
						// collection order.
						ioTopList.Insert(0, i_Control);

						// Reduce inside rectangle if not reached
						if (insideRect.Y < i_Control.Bottom)
						{
							// Height must shrink before Y moves, because the reduction uses the
							// old Y. For example, Y 0 and Height 600 with a control whose Bottom
							// is 120 give Y 120 and Height 480.
							insideRect.Height -= (i_Control.Bottom - insideRect.Y);
							insideRect.Y = i_Control.Bottom;
						}

						// Reduce outside rectangle?
						if (outside && (outsideRect.Y < i_Control.Bottom))
						{
							outsideRect.Height -= (i_Control.Bottom - outsideRect.Y);
							outsideRect.Y = i_Control.Bottom;
						}
					}

					if (i_Control.Dock == DockStyle.Left)
					{
						ioLeftList.Insert(0, i_Control);

						// Reduce inside rectangle if not reached
						if (insideRect.X < i_Control.Right)
						{
							insideRect.Width -= (i_Control.Right - insideRect.X);
							insideRect.X = i_Control.Right;
						}

						// Reduce outside rectangle?
						if (outside && (outsideRect.X < i_Control.Right))
						{
							outsideRect.Width -= (i_Control.Right - outsideRect.X);
							outsideRect.X = i_Control.Right;
						}
					}

					// Bottom and right docking only shrink the size, because the rectangle's
					// origin does not move. For example, Bottom 600 against a control Top of 500
					// cuts the Height by 100.
					if (i_Control.Dock == DockStyle.Bottom)
					{
						ioBottomList.Insert(0, i_Control);

						// Reduce inside rectangle if not reached
						if (insideRect.Bottom > i_Control.Top)
							insideRect.Height -= (insideRect.Bottom - i_Control.Top);

						// Reduce outside rectangle?
						if (outside && (outsideRect.Bottom > i_Control.Top))
							outsideRect.Height -= (outsideRect.Bottom - i_Control.Top);
					}

					if (i_Control.Dock == DockStyle.Right)
					{
						ioRightList.Insert(0, i_Control);

						// Reduce inside rectangle if not reached
						if (insideRect.Right > i_Control.Left)
							insideRect.Width -= (insideRect.Right - i_Control.Left);

						// Reduce outside rectangle?
						if (outside && (outsideRect.Right > i_Control.Left))
							outsideRect.Width -= (outsideRect.Right - i_Control.Left);
					}

					if (i_Control.Dock == DockStyle.Fill)
						ioFillList.Insert(0, i_Control);
				}
			}

			// Map to screen coordinates instead of client
			insideRect = container.RectangleToScreen(insideRect);
			// Both rectangles are mapped to screen space so they match the control rectangles and
			// the cursor positions used for hit testing.
			outsideRect = container.RectangleToScreen(outsideRect);
		}

		/// <summary>
		/// This is the index from which controls count as outside. Here it is the control count,
		/// which is one past the last index.
		/// </summary>
		private int FindOuterIndex()
		{
			// Find this window in the collection
			int index = container.Controls.Count;

			// Return the outer index
			return index;
		}

		private void CreateDragAreasForLeft(List<Control> ioLeftList, Rectangle formClient, int vector, int outerIndex)
		{
			Rectangle clipRectangle;
			Rectangle mouseRectangle;
			bool anyControl = false;

			// Docking strip at the left of each docked window?
			foreach (Control i_Control in ioLeftList)
			{
				// Extract control index for comparison with outer index
				int controlIndex = container.Controls.IndexOf(i_Control);

				// Is the control before the outside index?
				if (controlIndex < outerIndex)
				{
					// Remember that at least one control is before the outside index
					anyControl = true;

					// Extract client rectangle for control
					Rectangle controlClient = i_Control.RectangleToScreen(i_Control.ClientRectangle);

					mouseRectangle = new Rectangle(controlClient.Left, controlClient.Top, DragWidth, controlClient.Height);
					clipRectangle = new Rectangle(controlClient.X, controlClient.Y, vector, controlClient.Height);
					dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Left, controlIndex));
					mouseRectangle = new Rectangle(controlClient.Right, controlClient.Top, DragWidth, controlClient.Height);
					clipRectangle = new Rectangle(controlClient.Right, controlClient.Y, vector, controlClient.Height);
					// The strip on the far side of the control carries controlIndex - 1, one below
					// the control's own index, as the placement index.
					dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Left, controlIndex - 1));

					// Create additional drag areas required by the caption control
					IDragAreaSource provider = i_Control as IDragAreaSource;

					if (provider != null)
						provider.AddDragAreas(this, dragAreas);
				}
			}

			// No internal controls found?
			if (!anyControl)
			{
				// With no left-docked controls, the inner area spans insideRect.X+70 to X+210, and
				// the outer strip is the 70 pixels at outsideRect.X.
				mouseRectangle = new Rectangle(insideRect.X + DragWidth, insideRect.Y, DragWidth + 70, insideRect.Height);
				clipRectangle = new Rectangle(insideRect.X, insideRect.Y, vector, insideRect.Height);
				dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Left, true));

				mouseRectangle = new Rectangle(outsideRect.X, insideRect.Y, DragWidth, insideRect.Height);
				clipRectangle = new Rectangle(outsideRect.X, outsideRect.Y, vector, outsideRect.Height);
				dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Left, false));
			}
		}

		private void CreateDragAreasForRight(List<Control> ioRightList, Rectangle formClient, int vector, int outerIndex)
		{
			Rectangle clipRectangle;
			Rectangle mouseRectangle;
			bool anyControl = false;

			// Docking strip at the right of each docked window?
			foreach (Control i_Control in ioRightList)
			{
				// Extract control index for comparison with outer index
				int controlIndex = container.Controls.IndexOf(i_Control);

				// Is the control before the outside index?
				if (controlIndex < outerIndex)
				{
					// Remember that at least one control is before the outside index
					anyControl = true;

					// Extract client rectangle for control
					Rectangle controlClient = i_Control.RectangleToScreen(i_Control.ClientRectangle);

					mouseRectangle = new Rectangle(controlClient.Right - DragWidth, controlClient.Top, DragWidth, controlClient.Height);
					clipRectangle = new Rectangle(controlClient.Right - vector, controlClient.Y, vector, controlClient.Height);
					dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Right, controlIndex));
					mouseRectangle = new Rectangle(controlClient.Left - DragWidth, controlClient.Top, DragWidth, controlClient.Height);
					clipRectangle = new Rectangle(controlClient.Left - vector, controlClient.Y, vector, controlClient.Height);
					dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Right, controlIndex - 1));

					// Create additional drag areas required by the caption control
					IDragAreaSource provider = i_Control as IDragAreaSource;

					if (provider != null)
						provider.AddDragAreas(this, dragAreas);
				}
			}

			// No internal controls found?
			if (!anyControl)
			{
				// This mirrors the left case. It spans insideRect.Right-210 to Right-70, so the
				// inner band sits 70 pixels in from the edge.
				mouseRectangle = new Rectangle(insideRect.Right - (DragWidth * 2 + 70), insideRect.Y, DragWidth + 70, insideRect.Height);
				clipRectangle = new Rectangle(insideRect.Right - vector, insideRect.Y, vector, insideRect.Height);
				dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Right, true));

				mouseRectangle = new Rectangle(outsideRect.Right - DragWidth, insideRect.Y, DragWidth, insideRect.Height);
				clipRectangle = new Rectangle(outsideRect.Right - vector, outsideRect.Y, vector, outsideRect.Height);
				dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Right, false));
			}
		}

		private void CreateDragAreasForTop(List<Control> ioTopList, Rectangle formClient, int vector, int outerIndex)
		{
			Rectangle clipRectangle;
			Rectangle mouseRectangle;
			bool anyControl = false;

			// Docking strip at the top of each docked window?
			foreach (Control i_Control in ioTopList)
			{
				// Extract control index for comparison with outer index
				int controlIndex = container.Controls.IndexOf(i_Control);

				// Is the control before the outside index?
				if (controlIndex < outerIndex)
				{
					// Remember that at least one control is before the outside index
					anyControl = true;

					// Extract client rectangle for control
					Rectangle controlClient = i_Control.RectangleToScreen(i_Control.ClientRectangle);

					// The area in the zone for each cut is the same
					mouseRectangle = new Rectangle(controlClient.Left, controlClient.Top, controlClient.Width, DragWidth);
					clipRectangle = new Rectangle(controlClient.X, controlClient.Y, controlClient.Width, vector);
					dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Top, controlIndex));
					mouseRectangle = new Rectangle(controlClient.Left, controlClient.Bottom, controlClient.Width, DragWidth);
					clipRectangle = new Rectangle(controlClient.X, controlClient.Bottom, controlClient.Width, vector);
					dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Top, controlIndex - 1));

					// Create additional drag areas required by the caption control
					IDragAreaSource provider = i_Control as IDragAreaSource;

					if (provider != null)
						provider.AddDragAreas(this, dragAreas);
				}
			}

			// No internal controls found?
			if (!anyControl)
			{
				// The inner top area is inset 70 pixels on each side and starts 70 pixels below
				// the top, with a height of 140. Its width goes negative when insideRect is
				// narrower than 140.
				mouseRectangle = new Rectangle(insideRect.X + DragWidth, insideRect.Y + DragWidth, insideRect.Width - 70 * 2, 70 * 2);
				clipRectangle = new Rectangle(insideRect.X, insideRect.Y, insideRect.Width, vector);
				dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Top, true));

				mouseRectangle = new Rectangle(insideRect.X, outsideRect.Y, insideRect.Width, DragWidth);
				clipRectangle = new Rectangle(outsideRect.X, outsideRect.Y, outsideRect.Width, vector);
				dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Top, false));
			}
		}

		private void CreateDragAreasForBottom(List<Control> ioBottomList, Rectangle formClient, int vector, int outerIndex)
		{
			Rectangle clipRectangle;
			Rectangle mouseRectangle;
			bool anyControl = false;

			// Docking strip at the bottom of each docked window?
			foreach (Control i_Control in ioBottomList)
			{
				// Extract control index for comparison with outer index
				int controlIndex = container.Controls.IndexOf(i_Control);

				// Is the control before the outside index?
				if (controlIndex < outerIndex)
				{
					// Remember that at least one control is before the outside index
					anyControl = true;

					// Extract client rectangle for control
					Rectangle controlClient = i_Control.RectangleToScreen(i_Control.ClientRectangle);

					mouseRectangle = new Rectangle(controlClient.Left, controlClient.Bottom - DragWidth, controlClient.Width, DragWidth);
					clipRectangle = new Rectangle(controlClient.Left, controlClient.Bottom - vector, controlClient.Width, vector);
					dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Bottom, controlIndex));
					mouseRectangle = new Rectangle(controlClient.Left, controlClient.Top - DragWidth, controlClient.Width, DragWidth);
					clipRectangle = new Rectangle(controlClient.Left, controlClient.Top - vector, controlClient.Width, vector);
					dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Bottom, controlIndex - 1));

					// Create additional drag areas required by the caption control
					IDragAreaSource provider = i_Control as IDragAreaSource;

					if (provider != null)
						provider.AddDragAreas(this, dragAreas);
				}
			}

			// No internal controls found?
			if (!anyControl)
			{
				// This mirrors the top case. It spans insideRect.Bottom-210 to Bottom-70
				// vertically.
				mouseRectangle = new Rectangle(insideRect.Left + DragWidth, insideRect.Bottom - (DragWidth * 2 + 70), insideRect.Width - 70 * 2, 70 * 2);
				clipRectangle = new Rectangle(insideRect.Left, insideRect.Bottom - vector, insideRect.Width, vector);
				dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Bottom, true));

				mouseRectangle = new Rectangle(insideRect.Left, outsideRect.Bottom - DragWidth, insideRect.Width, DragWidth);
				clipRectangle = new Rectangle(outsideRect.Left, outsideRect.Bottom - vector, outsideRect.Width, vector);
				dragAreas.Add(new DragAreaReposition(mouseRectangle, clipRectangle, DockingState.Bottom, false));
			}
		}

		private void CreateDragAreasForFill(List<Control> ioFillList, int outerIndex)
		{
			// Docking strip at the left of each docked window?
			foreach (Control i_Control in ioFillList)
			{
				// Extract control index for comparison with outer index
				int controlIndex = container.Controls.IndexOf(i_Control);

				// Is the control before the outside index?
				if (controlIndex < outerIndex)
				{
					// Create additional drag areas required by the control
					IDragAreaSource provider = i_Control as IDragAreaSource;

					// Ask control if it would be willing to form a drag area
					if (provider != null)
						provider.AddDragAreas(this, dragAreas);
				}
			}
		}

		/// <summary>
		/// Other floating forms owned by the main form can add their own drop zones.
		/// </summary>
		private void CreateDragAreasForFloating(Size sourceSize)
		{
			// Extract client rectangle for container form
			// Dragging into floats on this form?
			ContainerControl cont = Application.Window.DockingContainer;

			// Find form where container is hosted
			if (cont != null)
			{
				Form   baseForm = cont.FindForm();
				if (baseForm != null)
				{
					foreach (Form floater in baseForm.OwnedForms)
					{
						// The form being dragged is skipped so it never offers drop zones on
						// itself.
						if (floater != floatingForm)
						{
							IDragAreaSource provider = floater as IDragAreaSource;

							// If the form derives from FloatingForm then it
							// should also implement IDragAreaSource interface
							if (provider != null)
								provider.AddDragAreas(this, dragAreas);
						}
					}
				}
			}

			// Create floating drag area for when mouse leaves any zone
			Rectangle screen = SystemInformation.VirtualScreen;
			// Only the size of the source matters for the floating outline, so its origin is zero.
			// The grab offset is passed on separately.
			Rectangle source = new Rectangle(0, 0, sourceSize.Width, sourceSize.Height);
			// This is added after every other area and covers the whole virtual screen across all
			// monitors.
			dragAreas.Add(new DragAreaFloating(screen, source, offset, this));
		}

		/// <summary>
		/// Calculate the horizontal and vertical clip sizes for the source content.
		/// </summary>
		private void VectorDependsOnSourceAndState(out int vectorH, out int vectorV)
		{
			// Find out the source of this redocker
			Size sourceSize = this.SourceSize;

			// Process element to be moved differently depending on source
			switch (sourceType)
			{
				case RedockerSourceType.ContentInsideWindow:
				case RedockerSourceType.ContentWindow:
					// A panel docked top or bottom uses its height for both vectors, and one
					// docked left or right uses its width. The clip strip thickness therefore
					// follows the panel's current depth, whatever edge it is dropped on.
					switch (contentWindow.State)
					{
						case DockingState.Top:
						case DockingState.Bottom:
							vectorH = sourceSize.Height;
							vectorV = vectorH;
							break;

						case DockingState.Left:
						case DockingState.Right:
							vectorH = sourceSize.Width;
							vectorV = vectorH;
							break;

						default:
							vectorV = sourceSize.Height;
							vectorH = sourceSize.Width;
							break;
					}
					break;

				case RedockerSourceType.FloatingForm:
					// The size is squared to its smaller side and then each side is capped at half
					// the container. For example, 400x300 in a 1000x500 container gives 300x300
					// and then 300x250, so the sides can differ again.
					if (sourceSize.Width > sourceSize.Height)
						sourceSize.Width = sourceSize.Height;
					if (sourceSize.Height > sourceSize.Width)
						sourceSize.Height = sourceSize.Width;

					if (sourceSize.Width > container.Width / 2)
						sourceSize.Width = container.Width / 2;
					if (sourceSize.Height > container.Height / 2)
						sourceSize.Height = container.Height / 2;

					vectorV = sourceSize.Height;
					vectorH = sourceSize.Width;
					break;

				default:
					vectorV = sourceSize.Height;
					vectorH = sourceSize.Width;
					break;
			}
		}

		/// <summary>
		/// Control a dragging operation in progress.
		/// </summary>
		internal void OnMouseMove(MouseEventArgs e)
		{
			// sanity check at early stage
			if (!callingControl.IsHandleCreated || callingControl.IsDisposed)
				return;

			// Find if we are in a new dragging area
			Point mousePos = Cursor.Position;
			// The cursor position is used rather than e, because all drag rectangles are in screen
			// coordinates while e is relative to callingControl.
			DragArea newDragArea = dragAreas.Search(mousePos);

			// Are we over a different dragging zone?
			if (newDragArea != currentDragArea)
			{
				// Tell the existing drag area to remove its effect
				if (currentDragArea != null)
					currentDragArea.RemoveIndicator(mousePos);

				// Change the currently active drag area
				currentDragArea = newDragArea;

				// Tell the existing drag area to draw its effect
				if (currentDragArea != null)
					currentDragArea.DrawIndicator(mousePos);
			}
			else
			{
				// Allow an existing area to update based on mouse position
				if (currentDragArea != null)
					currentDragArea.UpdateForMousePosition(mousePos, this);
			}
		}

		internal bool OnMouseUp(MouseEventArgs e)
		{
			// If we still have an indicator that needs removing?
			if (callingControl.IsHandleCreated)
			{
				// Tell the existing drag area to remove its effect
				if (currentDragArea != null)
					currentDragArea.RemoveIndicator(callingControl.PointToScreen(new Point(e.X, e.Y)));
			}

			// End the drag process
			if (tracking)
			{
				// Only a left-button release applies the placement, and any other button cancels.
				// In both cases the indicator was already removed above.
				if (e.Button == MouseButtons.Left)
					return End(e);
				else
					Cancel(e);
			}

			return false;
		}
		#endregion
	}
}
