/*
 * Shows an auto-hide panel's content next to a ResizeAutoBar docked on the side given by the edge,
 * and serves as that bar's IResizableControl. The bar's color and vector come from the
 * DockingManager. When the bar is dragged, StartResizeOperation narrows the screen area the bar
 * may move in. That keeps the panel at its minimum size and leaves the manager's inner area at
 * least InnerMinimum. EndResizeOperation then applies the drag delta to the hosted control and to
 * the host. It reports the new size to the AutoHidePanel and has it refresh its slide rectangle.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Drawing;
using Color = System.Drawing.Color;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Auto-hide panels are hosted by an AutoHostPanel object.
	/// </summary>
	[ToolboxItem(false)]
	sealed internal class AutoHostPanel :  ContainerControl, IResizableControl
	{
		private Edge borderEdge;
		private ResizeAutoBar resizeAutoBar;
		private AutoHidePanel autoHidePanel;
		private DockingManager manager;

		public AutoHostPanel(DockingManager manager, AutoHidePanel autoHidePanel, Edge borderEdge)
		{
			this.manager = manager;
			this.autoHidePanel = autoHidePanel;
			this.borderEdge = borderEdge;

			// Left and right edges give the bar Horizontal orientation; top and bottom give
			// Vertical.
			Orientation orientation =
				(borderEdge == Edge.Left || borderEdge == Edge.Right) ?
				Orientation.Horizontal : Orientation.Vertical;

			resizeAutoBar = new ResizeAutoBar(orientation, this);

			// The bar is added first, so EndResizeOperation treats Controls[1], added after it, as
			// the hosted content.
			Controls.Add(resizeAutoBar);
			switch(this.borderEdge)
			{
				case Edge.Left:
					resizeAutoBar.Dock = DockStyle.Left;
					break;
				case Edge.Right:
					resizeAutoBar.Dock = DockStyle.Right;
					break;
				case Edge.Top:
					resizeAutoBar.Dock = DockStyle.Top;
					break;
				case Edge.Bottom:
					resizeAutoBar.Dock = DockStyle.Bottom;
					break;
			}
		}

		public AutoHidePanel AutoHidePanel
		{
			get
			{
				return autoHidePanel;
			}
		}

		public Size ResizeBarSize()
		{
			return resizeAutoBar.Size;
		}

		public int MinimumWidth
		{
			get
			{
				// If the DpiHelper call returns 5, a 4-pixel bar gives a minimum width of 20;
				// StartResizeOperation keeps the panel from shrinking below this.
				return resizeAutoBar.Width * DpiHelper.MultiplyByScaleFactor(5);
			}
		}

		public int MinimumHeight
		{
			get
			{
				return resizeAutoBar.Height * DpiHelper.MultiplyByScaleFactor(6);
			}
		}

		public Color ResizeBarColor
		{
			get
			{
				return manager.ResizeBarColor;
			}
		}

		public int ResizeBarVector
		{
			get
			{
				return manager.ResizeBarVector;
			}
		}

		public Color BackgroundColor
		{
			get
			{
				return manager.BackColor;
			}
		}

		/// <summary>
		/// The answer is the same whichever bar asks.
		/// </summary>
		public bool CanBeResized(ResizeBar bar)
		{
			return true;
		}

		public bool StartResizeOperation(ResizeBar bar, ref Rectangle screenBoundary)
		{
			autoHidePanel.SetFocusToWCT();
			// The allowed area starts as the manager's inner resize rectangle, taken from the
			// parent's client coordinates into screen coordinates.
			screenBoundary = Parent.RectangleToScreen(manager.InnerResizeRectangle(this));
			Rectangle rect = RectangleToScreen(ClientRectangle);
			
			int minHeight = MinimumHeight;
			int minWidth = MinimumWidth;
			switch(borderEdge)
			{
				// The top is moved to the panel's top plus minHeight, keeping the bottom, and then
				// InnerMinimum.Height is cut from the bottom. Example: boundary 100..600, panel
				// top 150, minHeight 30 gives diff 80 and 180..600; an inner minimum of 50 leaves
				// 180..550.
				case Edge.Bottom:
					int diff = rect.Top - screenBoundary.Top + minHeight;
					screenBoundary.Y += diff;
					screenBoundary.Height -= diff;
					int minimumHeight = manager.InnerMinimum.Height;
					screenBoundary.Height -= minimumHeight;
					break;
				case Edge.Top:
					// The bottom is pulled up to the panel's bottom minus minHeight, and the top
					// is pushed down by InnerMinimum.Height; Right and Left below do the same
					// along X.
					diff = rect.Bottom - screenBoundary.Bottom - minHeight;
					screenBoundary.Height += diff;
					minimumHeight = manager.InnerMinimum.Height;
					screenBoundary.Y += minimumHeight;
					screenBoundary.Height -= minimumHeight;
					break;
				case Edge.Right:
					diff = rect.Left - screenBoundary.Left + minWidth;
					screenBoundary.X += diff;
					screenBoundary.Width -= diff;
					int minimumWidth = manager.InnerMinimum.Width;
					screenBoundary.Width -= minimumWidth;
					break;
				case Edge.Left:
					diff = rect.Right - screenBoundary.Right - minWidth;
					screenBoundary.Width += diff;
					minimumWidth = manager.InnerMinimum.Width;
					screenBoundary.X += minimumWidth;
					screenBoundary.Width -= minimumWidth;
					break;
			}

			return true;
		}

		public void EndResizeOperation(ResizeBar bar, int delta)
		{
			// Left and Top hosts keep their far edge fixed, so the origin moves by delta while the
			// size changes by minus delta. Example: a Left host 200 wide at 0 with delta -30
			// becomes 230 wide at -30, still ending at 200. Right and Bottom hosts just add delta.
			switch(borderEdge)
			{
				case Edge.Left:
					Controls[1].Width -= delta;
					Width -= delta;
					Left += delta;
					autoHidePanel.UpdateContentSize(Controls[1].Width, true);
					break;
				case Edge.Right:
					Controls[1].Width += delta;
					Width += delta;
					autoHidePanel.UpdateContentSize(Controls[1].Width, true);
					break;
				case Edge.Top:
					Controls[1].Height -= delta;
					Height -= delta;
					Top += delta;
					autoHidePanel.UpdateContentSize(Controls[1].Height, false);
					break;
				case Edge.Bottom:
					Controls[1].Height += delta;
					Height += delta;
					autoHidePanel.UpdateContentSize(Controls[1].Height, false);
					break;
			}

			// Runs after the size update so the slide rectangle reflects the new size.
			autoHidePanel.UpdateSlideRect();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Only raises Paint for handlers; the base painting is not called.
			RaisePaintEvent(this, e);
		}

		/// <summary>
		/// Left empty so nothing is erased behind the content.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{}
	}
}
