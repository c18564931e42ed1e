using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Thin bar dragged to resize the control it belongs to (a zone, the windows of a zone, an
	/// auto-hide panel). A Horizontal bar moves along x, a Vertical one along y. While dragged, the
	/// new place is outlined on the drag overlay; the owner is told the distance when the mouse is
	/// released.
	/// </summary>
	[ToolboxItem(false)]
	internal class ResizeBar : Control
	{
		private Orientation orientation;
		private IResizableControl resizeSource;
		private Handle associatedHandle;
		private bool resizing;
		private Rectangle boundary;
		private Point startPoint;
		private Rectangle lastRectangle;
		private int lastDelta;

		public ResizeBar(Orientation inOrientation, IResizableControl resizeSource)
		{
			orientation = inOrientation;
			this.resizeSource = resizeSource;
			SetStyle(ControlStyles.Selectable, false);
			BackColor = resizeSource.ResizeBarColor;
			int vector = resizeSource.ResizeBarVector;
			Size = new Size(vector, vector);
			Cursor = orientation == Orientation.Horizontal ? System.Windows.Forms.Cursors.VSplit : System.Windows.Forms.Cursors.HSplit;
		}

		/// <summary>
		/// The edge handle that hands its own mouse drags on to this bar, so a drag started on the
		/// handle resizes the zone.
		/// </summary>
		public Handle AssociatedHandle
		{
			get { return associatedHandle; }
			set { associatedHandle = value; }
		}

		/// <summary>Tells whether a drag of the bar is running.</summary>
		public bool IsResizing
		{
			get { return resizing; }
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				NotifyStartResize(e);
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (resizing)
				NotifyResize(e);
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (resizing)
				NotifyEndResize(e);
			base.OnMouseUp(e);
		}

		/// <summary>Starts a drag at e, given in this bar's client coordinates.</summary>
		public void NotifyStartResize(MouseEventArgs e)
		{
			if (resizing || !resizeSource.CanBeResized(this))
				return;

			boundary = Rectangle.Empty;
			if (!resizeSource.StartResizeOperation(this, ref boundary))
				return;

			resizing = true;
			startPoint = PointToScreen(e.Location);
			lastDelta = 0;
			lastRectangle = RectangleToScreen(ClientRectangle);
			DrawTools.StartDrag(false);
			DrawBar(lastRectangle);
		}

		/// <summary>Moves the outline of the dragged bar to e.</summary>
		public void NotifyResize(MouseEventArgs e)
		{
			if (!resizing)
				return;

			int delta = ComputeDelta(PointToScreen(e.Location));
			if (delta == lastDelta)
				return;

			DrawBar(lastRectangle);
			lastDelta = delta;
			lastRectangle = RectangleToScreen(ClientRectangle);
			if (orientation == Orientation.Horizontal)
				lastRectangle.X += delta;
			else
				lastRectangle.Y += delta;
			DrawBar(lastRectangle);
		}

		/// <summary>Ends the drag at e and hands the distance moved to the owner.</summary>
		public void NotifyEndResize(MouseEventArgs e)
		{
			if (!resizing)
				return;

			resizing = false;
			DrawBar(lastRectangle);
			DrawTools.EndDrag();

			int delta = ComputeDelta(PointToScreen(e.Location));
			if (delta != 0)
				resizeSource.EndResizeOperation(this, delta);
		}

		/// <summary>
		/// Distance from the start of the drag along the bar's axis, kept so that the bar stays
		/// inside the boundary the owner gave.
		/// </summary>
		private int ComputeDelta(Point inScreenPoint)
		{
			Rectangle bar = RectangleToScreen(ClientRectangle);
			if (orientation == Orientation.Horizontal)
			{
				int delta = inScreenPoint.X - startPoint.X;
				if (!boundary.IsEmpty)
					delta = Math.Max(boundary.Left - bar.Left, Math.Min(boundary.Right - bar.Right, delta));
				return delta;
			}
			else
			{
				int delta = inScreenPoint.Y - startPoint.Y;
				if (!boundary.IsEmpty)
					delta = Math.Max(boundary.Top - bar.Top, Math.Min(boundary.Bottom - bar.Bottom, delta));
				return delta;
			}
		}

		private static void DrawBar(Rectangle inRectangle)
		{
			// The border drawn is half the thinner side wide, so it fills the bar.
			DrawTools.DrawDragRectangle(inRectangle, Math.Max(1, (Math.Min(inRectangle.Width, inRectangle.Height) + 1) / 2));
		}
	}
}
