using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Strip docked on one side of the docking container (or filling a floating form) holding content
	/// windows one after the other: top to bottom on the left and right sides and when floating, left
	/// to right on the top and bottom sides. Each window takes its <see cref="ContentWindow.RatioInZone"/>
	/// share (in percent) of the length; bars between windows move the shares, and the bar on the
	/// inner edge of a docked zone resizes the zone. A zone whose last window leaves removes itself.
	/// </summary>
	[ToolboxItem(false)]
	internal sealed class WindowZone : ContainerControl, IResizableControl, IDragAreaSource
	{
		/// <summary>Smallest length a window keeps when a bar is dragged.</summary>
		private const int MinimumWindowLength = 24;

		private DockingManager dockingManager;
		private DockingState state;
		private ListWithEvents<ContentWindow> contentWindows;
		private ResizeBar resizeBar;
		private System.Collections.Generic.List<ResizeBar> windowBars;
		private bool suppressReposition;

		public WindowZone(DockingManager inDockingManager, DockingState inState)
		{
			dockingManager = inDockingManager;
			state = inState;
			windowBars = new System.Collections.Generic.List<ResizeBar>();
			BackColor = inDockingManager.BackColor;

			contentWindows = new ListWithEvents<ContentWindow>();
			contentWindows.Inserted += contentWindows_Inserted;
			contentWindows.Removed += contentWindows_Removed;

			switch (state)
			{
				case DockingState.Left:
					Dock = DockStyle.Left;
					resizeBar = new ResizeBar(Orientation.Horizontal, this) { Dock = DockStyle.Right };
					break;
				case DockingState.Right:
					Dock = DockStyle.Right;
					resizeBar = new ResizeBar(Orientation.Horizontal, this) { Dock = DockStyle.Left };
					break;
				case DockingState.Top:
					Dock = DockStyle.Top;
					resizeBar = new ResizeBar(Orientation.Vertical, this) { Dock = DockStyle.Bottom };
					break;
				case DockingState.Bottom:
					Dock = DockStyle.Bottom;
					resizeBar = new ResizeBar(Orientation.Vertical, this) { Dock = DockStyle.Top };
					break;
				default:
					Dock = DockStyle.Fill;
					break;
			}
			if (resizeBar != null)
				Controls.Add(resizeBar);
		}

		#region Properties

		public DockingManager DockingManager
		{
			get { return dockingManager; }
		}

		/// <summary>The side of the zone; Floating for the zone of a floating form.</summary>
		public DockingState State
		{
			get { return state; }
		}

		/// <summary>The windows of the zone, in display order.</summary>
		public ListWithEvents<ContentWindow> ContentWindows
		{
			get { return contentWindows; }
		}

		/// <summary>The bar on the inner edge that resizes the zone; null when floating.</summary>
		public ResizeBar ResizeBar
		{
			get { return resizeBar; }
		}

		/// <summary>True where windows follow each other from top to bottom.</summary>
		private bool StacksVertically
		{
			get { return state != DockingState.Top && state != DockingState.Bottom; }
		}

		#endregion

		#region Contents

		/// <summary>The contents of every window of the zone, in display order.</summary>
		public DockedContentList GetContents()
		{
			DockedContentList contents = new DockedContentList();
			foreach (ContentWindow window in contentWindows)
				foreach (DockedContent content in window.Contents)
					contents.Add(content);
			return contents;
		}

		/// <summary>
		/// Records where the content of the window sits: its side, the contents of the windows before
		/// and after it, its friends in the same window and the contents before it there.
		/// </summary>
		public RestoreContent RecordRestore(ContentWindow inContentWindow, DockedContent inContent)
		{
			int windowIndex = contentWindows.IndexOf(inContentWindow);
			StringList previousWindows = new StringList();
			StringList nextWindows = new StringList();
			for (int i = 0; i < contentWindows.Count; i++)
			{
				if (i == windowIndex)
					continue;
				foreach (DockedContent content in contentWindows[i].Contents)
					(i < windowIndex ? previousWindows : nextWindows).Add(content.Key);
			}

			StringList previousContents = new StringList();
			foreach (DockedContent content in inContentWindow.Contents)
			{
				if (content == inContent)
					break;
				previousContents.Add(content.Key);
			}

			// A window is joined again when it holds every best friend. A content alone in its window
			// names itself: no window holds it while it is away, so it gets a window of its own again.
			inContent.UpdateFriends();
			StringList bestFriends = new StringList(inContent.FriendKeys);
			if (bestFriends.Count == 0)
				bestFriends.Add(inContent.Key);
			RestoreContentWindow restoreWindow = new RestoreContentWindow(inContent, bestFriends,
				previousWindows, nextWindows, previousContents, inContentWindow.SelectedContent == inContent);
			// The contents of the zones outside this one tell where a new zone goes back.
			StringList outerKeys = new StringList();
			if (Parent != null && state != DockingState.Floating)
			{
				int index = Parent.Controls.IndexOf(this);
				foreach (Control control in Parent.Controls)
				{
					WindowZone zone = control as WindowZone;
					if (zone != null && Parent.Controls.IndexOf(zone) > index)
						foreach (DockedContent content in zone.GetContents())
							outerKeys.Add(content.Key);
				}
			}
			return new RestoreContentState(restoreWindow, state, inContent, outerKeys);
		}

		/// <summary>
		/// The next window inserted keeps the share it has instead of an equal share, so that
		/// <see cref="ModifyWindowSpace"/> can give it its recorded share.
		/// </summary>
		public void SuppressReposition()
		{
			suppressReposition = true;
		}

		/// <summary>
		/// Gives the window inRatio percent of the zone; the other windows share the rest in their
		/// current proportions.
		/// </summary>
		public void ModifyWindowSpace(ContentWindow inContentWindow, decimal inRatio)
		{
			inRatio = Math.Max(1M, Math.Min(100M, inRatio));
			decimal others = 0M;
			foreach (ContentWindow window in contentWindows)
				if (window != inContentWindow)
					others += window.RatioInZone;

			foreach (ContentWindow window in contentWindows)
			{
				if (window == inContentWindow)
					window.RatioInZone = contentWindows.Count == 1 ? 100M : inRatio;
				else if (others > 0M)
					window.RatioInZone = window.RatioInZone * (100M - inRatio) / others;
				else
					window.RatioInZone = (100M - inRatio) / (contentWindows.Count - 1);
			}
			RepositionControls();
		}

		private void contentWindows_Inserted(object inSender, ListWithEvents<ContentWindow>.InsertedEventArgs inEventArgs)
		{
			ContentWindow window = contentWindows[inEventArgs.Index];
			window.WindowZone = this;
			window.State = state;
			window.Dock = DockStyle.None;
			Controls.Add(window);

			if (suppressReposition)
			{
				suppressReposition = false;
				window.RatioInZone = 0M;
			}
			else
			{
				// The new window gets an equal share; the others give it up in proportion.
				decimal share = 100M / contentWindows.Count;
				decimal others = 0M;
				foreach (ContentWindow other in contentWindows)
					if (other != window)
						others += other.RatioInZone;
				foreach (ContentWindow other in contentWindows)
				{
					if (other == window)
						other.RatioInZone = share;
					else
						other.RatioInZone = others > 0M ? other.RatioInZone * (100M - share) / others : share;
				}
			}
			UpdateWindowBars();
			RepositionControls();
		}

		private void contentWindows_Removed(object inSender, ListWithEvents<ContentWindow>.RemovedEventArgs inEventArgs)
		{
			ContentWindow window = inEventArgs.Object;
			if (window.WindowZone == this)
				window.WindowZone = null;
			// While the zone itself is disposed with its windows, nothing is laid out again.
			if (Disposing || IsDisposed)
				return;
			Tools.RemoveControl(this, window);

			if (contentWindows.Count == 0)
			{
				// An empty zone has nothing to show: it leaves the container (a floating form closes
				// on it).
				UpdateWindowBars();
				Control parent = Parent;
				Tools.RemoveControl(parent, this);
				OnEmptied(EventArgs.Empty);
				Dispose();
				return;
			}

			// The others take over the share of the window that left, in proportion.
			decimal total = 0M;
			foreach (ContentWindow other in contentWindows)
				total += other.RatioInZone;
			foreach (ContentWindow other in contentWindows)
				other.RatioInZone = total > 0M ? other.RatioInZone * 100M / total : 100M / contentWindows.Count;
			UpdateWindowBars();
			RepositionControls();
		}

		/// <summary>Raised when the last window has left the zone.</summary>
		public event EventHandler Emptied;

		private void OnEmptied(EventArgs e)
		{
			if (Emptied != null)
				Emptied(this, e);
		}

		#endregion

		#region Layout

		private void UpdateWindowBars()
		{
			int needed = Math.Max(0, contentWindows.Count - 1);
			while (windowBars.Count > needed)
			{
				ResizeBar bar = windowBars[windowBars.Count - 1];
				windowBars.RemoveAt(windowBars.Count - 1);
				Tools.RemoveControl(this, bar);
				bar.Dispose();
			}
			while (windowBars.Count < needed)
			{
				ResizeBar bar = new ResizeBar(StacksVertically ? Orientation.Vertical : Orientation.Horizontal, this);
				windowBars.Add(bar);
				Controls.Add(bar);
			}
		}

		/// <summary>The area the windows share: the client area less the zone's own bar.</summary>
		private Rectangle WindowsArea
		{
			get
			{
				Rectangle area = DisplayRectangle;
				if (resizeBar != null)
				{
					switch (resizeBar.Dock)
					{
						case DockStyle.Right:
							area.Width -= resizeBar.Width;
							break;
						case DockStyle.Left:
							area.X += resizeBar.Width;
							area.Width -= resizeBar.Width;
							break;
						case DockStyle.Bottom:
							area.Height -= resizeBar.Height;
							break;
						case DockStyle.Top:
							area.Y += resizeBar.Height;
							area.Height -= resizeBar.Height;
							break;
					}
				}
				return area;
			}
		}

		private int BarsLength
		{
			get { return windowBars.Count * dockingManager.ResizeBarVector; }
		}

		/// <summary>Places the windows and the bars between them by the windows' shares.</summary>
		private void RepositionControls()
		{
			if (contentWindows.Count == 0)
				return;

			Rectangle area = WindowsArea;
			int vector = dockingManager.ResizeBarVector;
			int length = (StacksVertically ? area.Height : area.Width) - BarsLength;
			decimal total = 0M;
			foreach (ContentWindow window in contentWindows)
				total += window.RatioInZone;

			int position = StacksVertically ? area.Top : area.Left;
			int used = 0;
			for (int i = 0; i < contentWindows.Count; i++)
			{
				ContentWindow window = contentWindows[i];
				// The last window takes what rounding left over.
				int windowLength = i == contentWindows.Count - 1 || total <= 0M
					? Math.Max(0, length - used)
					: (int)(length * window.RatioInZone / total);
				used += windowLength;

				if (StacksVertically)
					window.Bounds = new Rectangle(area.Left, position, area.Width, windowLength);
				else
					window.Bounds = new Rectangle(position, area.Top, windowLength, area.Height);
				position += windowLength;

				if (i < windowBars.Count)
				{
					if (StacksVertically)
						windowBars[i].Bounds = new Rectangle(area.Left, position, area.Width, vector);
					else
						windowBars[i].Bounds = new Rectangle(position, area.Top, vector, area.Height);
					position += vector;
				}
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			RepositionControls();
		}

		#endregion

		#region IDragAreaSource

		/// <summary>Each window of the zone takes contents dropped on it.</summary>
		public void AddDragAreas(Redocker inRedocker, DragAreaList ioDragAreas)
		{
			foreach (ContentWindow window in contentWindows)
				window.AddDragAreas(inRedocker, ioDragAreas);
		}

		#endregion

		#region IResizableControl

		public Color ResizeBarColor
		{
			get { return dockingManager.ResizeBarColor; }
		}

		public int ResizeBarVector
		{
			get { return dockingManager.ResizeBarVector; }
		}

		public Color BackgroundColor
		{
			get { return dockingManager.BackColor; }
		}

		public bool CanBeResized(ResizeBar bar)
		{
			return !dockingManager.LocksWindows && !dockingManager.ForceLockDockedWindows;
		}

		public bool StartResizeOperation(ResizeBar bar, ref Rectangle screenBoundary)
		{
			if (bar == resizeBar)
			{
				// The zone may grow until the inner area keeps its minimum, and shrink to a window's
				// minimum length.
				Rectangle zone = RectangleToScreen(ClientRectangle);
				Rectangle inner = Parent.RectangleToScreen(dockingManager.InnerResizeRectangle(this));
				Size minimum = dockingManager.InnerMinimum;
				switch (state)
				{
					case DockingState.Left:
						screenBoundary = Rectangle.FromLTRB(zone.Left + MinimumWindowLength, zone.Top, inner.Right - minimum.Width, zone.Bottom);
						break;
					case DockingState.Right:
						screenBoundary = Rectangle.FromLTRB(inner.Left + minimum.Width, zone.Top, zone.Right - MinimumWindowLength, zone.Bottom);
						break;
					case DockingState.Top:
						screenBoundary = Rectangle.FromLTRB(zone.Left, zone.Top + MinimumWindowLength, zone.Right, inner.Bottom - minimum.Height);
						break;
					case DockingState.Bottom:
						screenBoundary = Rectangle.FromLTRB(zone.Left, inner.Top + minimum.Height, zone.Right, zone.Bottom - MinimumWindowLength);
						break;
				}
				return true;
			}

			int index = windowBars.IndexOf(bar);
			if (index < 0)
				return false;

			// A bar between two windows moves within them, each keeping its minimum length.
			Rectangle before = contentWindows[index].RectangleToScreen(contentWindows[index].ClientRectangle);
			Rectangle after = contentWindows[index + 1].RectangleToScreen(contentWindows[index + 1].ClientRectangle);
			if (StacksVertically)
				screenBoundary = Rectangle.FromLTRB(before.Left, before.Top + MinimumWindowLength, before.Right, after.Bottom - MinimumWindowLength);
			else
				screenBoundary = Rectangle.FromLTRB(before.Left + MinimumWindowLength, before.Top, after.Right - MinimumWindowLength, before.Bottom);
			return true;
		}

		public void EndResizeOperation(ResizeBar bar, int delta)
		{
			if (bar == resizeBar)
			{
				switch (state)
				{
					case DockingState.Left:
						Width += delta;
						break;
					case DockingState.Right:
						Width -= delta;
						break;
					case DockingState.Top:
						Height += delta;
						break;
					case DockingState.Bottom:
						Height -= delta;
						break;
				}
				return;
			}

			int index = windowBars.IndexOf(bar);
			if (index < 0)
				return;

			// The pixels moved change hands between the windows on either side of the bar.
			Rectangle area = WindowsArea;
			int length = (StacksVertically ? area.Height : area.Width) - BarsLength;
			if (length <= 0)
				return;
			decimal total = 0M;
			foreach (ContentWindow window in contentWindows)
				total += window.RatioInZone;
			decimal moved = total * delta / length;
			ContentWindow first = contentWindows[index];
			ContentWindow second = contentWindows[index + 1];
			moved = Math.Max(-first.RatioInZone, Math.Min(second.RatioInZone, moved));
			first.RatioInZone += moved;
			second.RatioInZone -= moved;
			RepositionControls();
		}

		#endregion
	}
}
