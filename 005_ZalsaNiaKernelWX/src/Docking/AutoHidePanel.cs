using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Bar on one edge of the docking container listing the auto-hidden contents of that side as
	/// tabs, one group of tabs per window that was auto-hidden. Clicking a tab slides the window of
	/// its group out over the container in an <see cref="AutoHostPanel"/>; it slides back when it
	/// loses the focus or another one slides out. The bar hides itself while it holds nothing.
	/// </summary>
	[ToolboxItem(false)]
	internal sealed class AutoHidePanel : Control
	{
		/// <summary>Space around the text of a tab and between groups.</summary>
		private const int TabPadding = 6;
		private const int GroupSpacing = 8;

		private DockingManager manager;
		private DockingState state;
		private List<ContentWindow> groups;
		private AutoHostPanel host;
		private ContentWindow shownWindow;
		private StringList savedPreviousAllKeys;
		private StringList savedNextAllKeys;
		private List<KeyValuePair<Rectangle, DockedContent>> tabRectangles;

		public AutoHidePanel(DockingManager inManager, DockingState inState)
		{
			manager = inManager;
			state = inState;
			groups = new List<ContentWindow>();
			tabRectangles = new List<KeyValuePair<Rectangle, DockedContent>>();
			savedPreviousAllKeys = new StringList();
			savedNextAllKeys = new StringList();
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Selectable, false);
			BackColor = inManager.BackColor;
			Font = inManager.TabControlFont;
			int thickness = Font.Height + 2 * TabPadding;
			Size = new Size(thickness, thickness);
			switch (state)
			{
				case DockingState.Left:
					Dock = DockStyle.Left;
					break;
				case DockingState.Right:
					Dock = DockStyle.Right;
					break;
				case DockingState.Top:
					Dock = DockStyle.Top;
					break;
				default:
					Dock = DockStyle.Bottom;
					break;
			}
			Visible = false;
		}

		#region Properties

		public DockingState State
		{
			get { return state; }
		}

		/// <summary>The windows of the groups, one per group, in display order.</summary>
		public IEnumerable<ContentWindow> ContentWindows
		{
			get { return groups; }
		}

		/// <summary>The window slid out now; null when none is.</summary>
		public ContentWindow ShownWindow
		{
			get { return shownWindow; }
		}

		private bool IsVertical
		{
			get { return state == DockingState.Left || state == DockingState.Right; }
		}

		#endregion

		#region Contents

		/// <summary>Puts the contents on this bar as one new group, at its end.</summary>
		public void AddContents(DockedContentList inContents)
		{
			ContentWindow window = CreateGroup(groups.Count);
			foreach (DockedContent content in inContents)
				AddToGroup(window, content, window.Contents.Count);
		}

		/// <summary>
		/// Puts the content back into the group holding one of its saved tab neighbours, after the
		/// ones before it; else into a new group after the group holding one of the saved groups
		/// before, or before the one holding a saved group after, or else placed by the saved order of
		/// the whole bar.
		/// </summary>
		public void AddContent(DockedContent inContent, StringList inPreviousKeysInTabStub, StringList inNextKeysInTabStub,
			StringList inPreviousTabStubKeys, StringList inNextTabStubKeys)
		{
			foreach (ContentWindow window in groups)
			{
				if (ContainsAny(window, inPreviousKeysInTabStub) || ContainsAny(window, inNextKeysInTabStub))
				{
					int index = 0;
					for (int i = 0; i < window.Contents.Count; i++)
						if (inPreviousKeysInTabStub.Contains(window.Contents[i].Key))
							index = i + 1;
					AddToGroup(window, inContent, index);
					return;
				}
			}

			int groupIndex = FindGroupIndex(inPreviousTabStubKeys, inNextTabStubKeys);
			if (groupIndex < 0)
				groupIndex = FindGroupIndex(savedPreviousAllKeys, savedNextAllKeys);
			if (groupIndex < 0)
				groupIndex = groups.Count;
			AddToGroup(CreateGroup(groupIndex), inContent, 0);
		}

		/// <summary>Keeps the saved order of the keys of the whole bar for the next <see cref="AddContent"/>.</summary>
		public void RestoreAutoHidePanel(StringList inPreviousAllKeys, StringList inNextAllKeys)
		{
			savedPreviousAllKeys = inPreviousAllKeys;
			savedNextAllKeys = inNextAllKeys;
		}

		/// <summary>Takes the content off the bar; a group left empty goes too.</summary>
		public void RemoveContent(DockedContent inContent)
		{
			ContentWindow window = FindGroup(inContent);
			if (window == null)
				return;
			inContent.NotifyAutoHidden(false, state);
			// The last content leaving disposes the window, which drops the group.
			window.Contents.Remove(inContent);
			UpdateLayout();
		}

		/// <summary>Records the place of the content on this bar.</summary>
		public RestoreContent RecordRestore(DockedContent inContent)
		{
			StringList previousInTab = new StringList();
			StringList nextInTab = new StringList();
			StringList previousTabs = new StringList();
			StringList nextTabs = new StringList();
			StringList previousAll = new StringList();
			StringList nextAll = new StringList();
			ContentWindow contentGroup = FindGroup(inContent);
			bool after = false;
			foreach (ContentWindow window in groups)
			{
				foreach (DockedContent content in window.Contents)
				{
					if (content == inContent)
					{
						after = true;
						continue;
					}
					(after ? nextAll : previousAll).Add(content.Key);
					if (window == contentGroup)
						(after ? nextInTab : previousInTab).Add(content.Key);
					else
						(after ? nextTabs : previousTabs).Add(content.Key);
				}
			}
			return new RestoreAutoHidePanel(state, inContent, previousInTab, nextInTab, previousTabs, nextTabs, previousAll, nextAll);
		}

		private int FindGroupIndex(StringList inPreviousKeys, StringList inNextKeys)
		{
			for (int i = groups.Count - 1; i >= 0; i--)
				if (ContainsAny(groups[i], inPreviousKeys))
					return i + 1;
			for (int i = 0; i < groups.Count; i++)
				if (ContainsAny(groups[i], inNextKeys))
					return i;
			return -1;
		}

		private static bool ContainsAny(ContentWindow inWindow, StringList inKeys)
		{
			foreach (string key in inKeys)
				if (inWindow.Contents.Contains(key))
					return true;
			return false;
		}

		private ContentWindow FindGroup(DockedContent inContent)
		{
			foreach (ContentWindow window in groups)
				if (window.Contents.Contains(inContent))
					return window;
			return null;
		}

		private ContentWindow CreateGroup(int inIndex)
		{
			ContentWindow window = manager.CreateContentWindow(false);
			window.State = state;
			// An auto-hidden window is moved by unpinning it, not by dragging.
			window.RedockAllowed = false;
			window.Disposed += group_Disposed;
			window.Leave += group_Leave;
			groups.Insert(inIndex, window);
			return window;
		}

		private void AddToGroup(ContentWindow inWindow, DockedContent inContent, int inIndex)
		{
			inContent.NotifyAutoHidden(true, state);
			inWindow.Contents.Insert(inIndex, inContent);
			inWindow.NotifyAutoHideImage(true);
			UpdateLayout();
		}

		private void group_Disposed(object sender, EventArgs e)
		{
			ContentWindow window = (ContentWindow)sender;
			window.Disposed -= group_Disposed;
			window.Leave -= group_Leave;
			groups.Remove(window);
			if (window == shownWindow)
				RemoveShowingWindow();
			UpdateLayout();
		}

		private void group_Leave(object sender, EventArgs e)
		{
			if (sender == shownWindow)
				RemoveShowingWindow();
		}

		#endregion

		#region Sliding out

		/// <summary>Slides out the window of the group holding the content, with the content selected.</summary>
		public void BringContentIntoView(DockedContent inContent)
		{
			ContentWindow window = FindGroup(inContent);
			if (window == null)
				return;

			if (window != shownWindow)
			{
				manager.RemoveShowingAutoHideWindows();
				Edge edge = state == DockingState.Left ? Edge.Right : state == DockingState.Right ? Edge.Left : state == DockingState.Top ? Edge.Bottom : Edge.Top;
				host = new AutoHostPanel(manager, this, edge);
				host.Controls.Add(window);
				shownWindow = window;
				Parent.Controls.Add(host);
				UpdateSlideRect();
				host.BringToFront();
			}
			window.BringContentToFront(inContent);
			SetFocusToWCT();
		}

		/// <summary>Slides the shown window back.</summary>
		public void RemoveShowingWindow()
		{
			if (host == null)
				return;
			AutoHostPanel oldHost = host;
			ContentWindow window = shownWindow;
			host = null;
			shownWindow = null;
			if (window != null && !window.IsDisposed)
				Tools.RemoveControl(oldHost, window);
			Tools.RemoveControl(oldHost.Parent, oldHost);
			oldHost.Dispose();
		}

		/// <summary>Gives the focus to the tab control of the shown window.</summary>
		public void SetFocusToWCT()
		{
			if (shownWindow != null)
				shownWindow.TabControl.Focus();
		}

		/// <summary>Keeps the size the shown window was resized to as the size of its contents.</summary>
		public void UpdateContentSize(int inSize, bool inIsWidth)
		{
			if (shownWindow == null)
				return;
			foreach (DockedContent content in shownWindow.Contents)
			{
				Size size = content.DisplaySize;
				if (inIsWidth)
					size.Width = inSize;
				else
					size.Height = inSize;
				content.DisplaySize = size;
			}
		}

		/// <summary>Places the host of the shown window against this bar, as large as its contents.</summary>
		public void UpdateSlideRect()
		{
			if (host == null || shownWindow == null || Parent == null)
				return;

			Size contentSize = Size.Empty;
			foreach (DockedContent content in shownWindow.Contents)
			{
				contentSize.Width = Math.Max(contentSize.Width, content.DisplaySize.Width);
				contentSize.Height = Math.Max(contentSize.Height, content.DisplaySize.Height);
			}
			Size bar = host.ResizeBarSize();
			Rectangle inner = manager.InnerResizeRectangle(this);
			Rectangle hostBounds;
			switch (state)
			{
				case DockingState.Left:
					hostBounds = new Rectangle(Right, inner.Top, Math.Min(contentSize.Width + bar.Width, inner.Width), inner.Height);
					break;
				case DockingState.Right:
					int width = Math.Min(contentSize.Width + bar.Width, inner.Width);
					hostBounds = new Rectangle(Left - width, inner.Top, width, inner.Height);
					break;
				case DockingState.Top:
					hostBounds = new Rectangle(inner.Left, Bottom, inner.Width, Math.Min(contentSize.Height + bar.Height, inner.Height));
					break;
				default:
					int height = Math.Min(contentSize.Height + bar.Height, inner.Height);
					hostBounds = new Rectangle(inner.Left, Top - height, inner.Width, height);
					break;
			}
			host.Bounds = hostBounds;

			Rectangle windowBounds = host.ClientRectangle;
			switch (state)
			{
				case DockingState.Left:
					windowBounds.Width -= bar.Width;
					break;
				case DockingState.Right:
					windowBounds.X += bar.Width;
					windowBounds.Width -= bar.Width;
					break;
				case DockingState.Top:
					windowBounds.Height -= bar.Height;
					break;
				default:
					windowBounds.Y += bar.Height;
					windowBounds.Height -= bar.Height;
					break;
			}
			shownWindow.Bounds = windowBounds;
		}

		#endregion

		#region Tabs

		private void UpdateLayout()
		{
			Visible = groups.Count > 0;
			tabRectangles.Clear();
			int position = GroupSpacing;
			using (Graphics graphics = CreateGraphics())
			{
				foreach (ContentWindow window in groups)
				{
					foreach (DockedContent content in window.Contents)
					{
						int length = (int)graphics.MeasureString(content.Title ?? string.Empty, Font).Width + 2 * TabPadding;
						Rectangle rectangle = IsVertical
							? new Rectangle(0, position, Width, length)
							: new Rectangle(position, 0, length, Height);
						tabRectangles.Add(new KeyValuePair<Rectangle, DockedContent>(rectangle, content));
						position += length;
					}
					position += GroupSpacing;
				}
			}
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (Pen pen = new Pen(ControlPaint.Dark(BackColor)))
			using (Brush brush = new SolidBrush(ForeColor))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				if (IsVertical)
					format.FormatFlags = StringFormatFlags.DirectionVertical;
				foreach (KeyValuePair<Rectangle, DockedContent> tab in tabRectangles)
				{
					Rectangle rectangle = tab.Key;
					rectangle.Width -= 1;
					rectangle.Height -= 1;
					e.Graphics.DrawRectangle(pen, rectangle);
					e.Graphics.DrawString(tab.Value.Title ?? string.Empty, Font, brush, tab.Key, format);
				}
			}
			base.OnPaint(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
				return;
			foreach (KeyValuePair<Rectangle, DockedContent> tab in tabRectangles)
			{
				if (tab.Key.Contains(e.Location))
				{
					// A click on the tab of the content shown slides it back.
					if (shownWindow != null && shownWindow.SelectedContent == tab.Value)
						RemoveShowingWindow();
					else
						BringContentIntoView(tab.Value);
					return;
				}
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (IsHandleCreated)
				UpdateLayout();
		}

		#endregion
	}
}
