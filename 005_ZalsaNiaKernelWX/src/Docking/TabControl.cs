using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Tab control of the docking windows and of the document groups. Each page shows its
	/// <see cref="TabPage.Control"/>, or the page itself when it has none (a document page); every
	/// shown control is a child of this control and only the selected one is visible. Dragging a tab
	/// raises the PageDrag events for the window or group to move it; a double-click on a tab raises
	/// <see cref="LeftDoubleClickTab"/>.
	/// </summary>
	[ToolboxItem(false)]
	internal sealed class TabControl : Control
	{
		/// <summary>When the row of tabs is hidden.</summary>
		public enum HideTabsModes
		{
			/// <summary>The tabs always show.</summary>
			ShowAlways,

			/// <summary>The tabs hide while there is one page or none.</summary>
			HideWithOnePage
		}

		public delegate void DoubleClickTabHandler(TabControl inTabControl, TabPage inTabPage);

		/// <summary>Pages in the order of their tabs; changing it updates the control.</summary>
		public sealed class TabPageCollection : IEnumerable<TabPage>
		{
			private TabControl owner;
			private List<TabPage> pages = new List<TabPage>();

			internal TabPageCollection(TabControl inOwner)
			{
				owner = inOwner;
			}

			public int Count
			{
				get { return pages.Count; }
			}

			public TabPage this[int inIndex]
			{
				get { return pages[inIndex]; }
			}

			public void Add(TabPage inPage)
			{
				Insert(pages.Count, inPage);
			}

			public void Insert(int inIndex, TabPage inPage)
			{
				if (pages.Contains(inPage))
					return;
				pages.Insert(inIndex, inPage);
				owner.OnPageInserted(inIndex, inPage);
			}

			public void Remove(TabPage inPage)
			{
				int index = pages.IndexOf(inPage);
				if (index >= 0)
					RemoveAt(index);
			}

			public void RemoveAt(int inIndex)
			{
				TabPage page = pages[inIndex];
				pages.RemoveAt(inIndex);
				owner.OnPageRemoved(inIndex, page);
			}

			public void Clear()
			{
				while (pages.Count > 0)
					RemoveAt(pages.Count - 1);
			}

			public int IndexOf(TabPage inPage)
			{
				return pages.IndexOf(inPage);
			}

			public bool Contains(TabPage inPage)
			{
				return pages.Contains(inPage);
			}

			/// <summary>Moves the page at inIndex by inOffset places (negative to the left).</summary>
			public void Move(int inIndex, int inOffset)
			{
				TabPage page = pages[inIndex];
				pages.RemoveAt(inIndex);
				pages.Insert(inIndex + inOffset, page);
				owner.Recalculate();
				owner.Invalidate();
			}

			public IEnumerator<TabPage> GetEnumerator()
			{
				// A copy, so pages may be removed while they are listed.
				return new List<TabPage>(pages).GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}

		private const int TabPadding = 6;

		private static Size imageSize = new Size(16, 16);

		private bool isCentral;
		private TabPageCollection tabPages;
		private int selectedIndex = -1;
		private TabPage shownPage;
		private bool isActive;
		private bool delaysSelection;
		private Edge tabsEdge = Edge.Top;
		private bool showsCloseButton = true;
		private bool showsArrowButton;
		private HideTabsModes hideTabsMode = HideTabsModes.ShowAlways;
		private SX.Collections.Generic.List<Rectangle> tabHeaderRects = new SX.Collections.Generic.List<Rectangle>();
		private Point mouseDownPoint;
		private bool mouseDownOnTab;
		private bool dragging;

		public event EventHandler SelectedPageChanged;
		public event MouseEventHandler PageDragStart;
		public event MouseEventHandler PageDragMove;
		public event MouseEventHandler PageDragEnd;
		public event MouseEventHandler PageDragCancel;
		public event DoubleClickTabHandler LeftDoubleClickTab;

		/// <summary>Raised before the context menu of a tab shows; cancelling it keeps the menu closed.</summary>
		public event ContextMenuShowingEventHandler ContextMenuShowing;

		public TabControl() : this(false)
		{
		}

		public TabControl(bool inCentral)
		{
			isCentral = inCentral;
			tabPages = new TabPageCollection(this);
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		#region Properties

		/// <summary>Size of the page icons on the tabs.</summary>
		public static Size ImageSize
		{
			get { return imageSize; }
		}

		/// <summary>A tab control of the document groups.</summary>
		public bool IsCentral
		{
			get { return isCentral; }
		}

		public TabPageCollection TabPages
		{
			get { return tabPages; }
		}

		public int SelectedIndex
		{
			get { return selectedIndex; }
			set { SelectPage(value); }
		}

		public TabPage SelectedTab
		{
			get { return selectedIndex >= 0 && selectedIndex < tabPages.Count ? tabPages[selectedIndex] : null; }
			set
			{
				int index = tabPages.IndexOf(value);
				if (index >= 0)
					SelectPage(index);
			}
		}

		/// <summary>The tab control of the active group: its selected page is told when it is activated and deactivated.</summary>
		public bool IsActive
		{
			get { return isActive; }
			set
			{
				if (isActive == value)
					return;
				isActive = value;
				TabPage page = SelectedTab;
				if (page != null)
				{
					if (isActive)
					{
						page.NotifyActivated();
					}
					else
					{
						page.NotifyDeactivating();
						page.NotifyDeactivated();
					}
				}
				Invalidate();
			}
		}

		/// <summary>While set, selecting a page only records it; <see cref="SelectPage"/> shows it once cleared.</summary>
		public bool DelaysSelection
		{
			get { return delaysSelection; }
			set { delaysSelection = value; }
		}

		/// <summary>Side the tabs are on: Top, or Bottom.</summary>
		public Edge TabsEdge
		{
			get { return tabsEdge; }
			set
			{
				tabsEdge = value;
				Recalculate();
				PerformLayout();
				Invalidate();
			}
		}

		/// <summary>Whether the selected tab shows a close button.</summary>
		public bool ShowsCloseButton
		{
			get { return showsCloseButton; }
			set
			{
				showsCloseButton = value;
				Recalculate();
				Invalidate();
			}
		}

		/// <summary>Whether an arrow marks tabs that do not fit.</summary>
		public bool ShowsArrowButton
		{
			get { return showsArrowButton; }
			set
			{
				showsArrowButton = value;
				Invalidate();
			}
		}

		public HideTabsModes HideTabsMode
		{
			get { return hideTabsMode; }
			set
			{
				hideTabsMode = value;
				Recalculate();
				PerformLayout();
				Invalidate();
			}
		}

		/// <summary>Rectangles of the tabs, in client coordinates, in page order.</summary>
		public SX.Collections.Generic.List<Rectangle> TabHeaderRects
		{
			get { return tabHeaderRects; }
		}

		/// <summary>The row of tabs, in client coordinates; empty while hidden.</summary>
		public Rectangle TabsAreaRect
		{
			get
			{
				int height = GetHeaderHeight();
				return tabsEdge == Edge.Bottom
					? new Rectangle(0, ClientSize.Height - height, ClientSize.Width, height)
					: new Rectangle(0, 0, ClientSize.Width, height);
			}
		}

		/// <summary>Where the pages show, in client coordinates.</summary>
		private Rectangle PageAreaRect
		{
			get
			{
				int height = GetHeaderHeight();
				return tabsEdge == Edge.Bottom
					? new Rectangle(0, 0, ClientSize.Width, Math.Max(0, ClientSize.Height - height))
					: new Rectangle(0, height, ClientSize.Width, Math.Max(0, ClientSize.Height - height));
			}
		}

		#endregion

		#region Pages

		/// <summary>The control shown for the page.</summary>
		private static Control DisplayOf(TabPage inPage)
		{
			return inPage.Control ?? inPage;
		}

		private void OnPageInserted(int inIndex, TabPage inPage)
		{
			inPage.PropertyChanged += page_PropertyChanged;
			Control display = DisplayOf(inPage);
			display.Visible = false;
			display.Bounds = PageAreaRect;
			Controls.Add(display);
			if (selectedIndex >= inIndex && selectedIndex >= 0)
				selectedIndex++;
			Recalculate();
			PerformLayout();
			if (selectedIndex < 0)
				SelectPage(inIndex);
			Invalidate();
		}

		private void OnPageRemoved(int inIndex, TabPage inPage)
		{
			inPage.PropertyChanged -= page_PropertyChanged;
			bool wasSelected = inIndex == selectedIndex;
			if (wasSelected)
			{
				inPage.OnIsSelectedChanging(EventArgs.Empty);
				if (isActive)
				{
					inPage.NotifyDeactivating();
					inPage.NotifyDeactivated();
				}
			}
			if (shownPage == inPage)
				shownPage = null;
			Tools.RemoveControl(this, DisplayOf(inPage));

			if (wasSelected)
			{
				// The page after the removed one is selected, else the one before it.
				selectedIndex = -1;
				inPage.OnIsSelectedChanged(EventArgs.Empty);
				Recalculate();
				if (tabPages.Count > 0)
					SelectPage(Math.Min(inIndex, tabPages.Count - 1));
				else
					OnSelectedPageChanged(EventArgs.Empty);
			}
			else
			{
				if (selectedIndex > inIndex)
					selectedIndex--;
				Recalculate();
			}
			PerformLayout();
			Invalidate();
		}

		private void page_PropertyChanged(TabPage inPage, TabPage.Property inProperty, object inOldValue)
		{
			if (inProperty == TabPage.Property.Control)
			{
				// The new control takes the place of the old one.
				Control oldDisplay = (Control)inOldValue ?? inPage;
				bool visible = inPage == shownPage;
				Tools.RemoveControl(this, oldDisplay);
				Control display = DisplayOf(inPage);
				display.Bounds = PageAreaRect;
				display.Visible = visible;
				Controls.Add(display);
			}
			Recalculate();
			Invalidate();
		}

		/// <summary>Selects and shows the page at inIndex, telling the pages; only records it while <see cref="DelaysSelection"/> is set.</summary>
		public void SelectPage(int inIndex)
		{
			if (inIndex < -1 || inIndex >= tabPages.Count)
				throw new ArgumentOutOfRangeException("inIndex");

			if (delaysSelection)
			{
				selectedIndex = inIndex;
				Invalidate();
				return;
			}

			TabPage oldPage = shownPage;
			TabPage newPage = inIndex >= 0 ? tabPages[inIndex] : null;
			if (oldPage == newPage)
			{
				selectedIndex = inIndex;
				return;
			}

			if (oldPage != null)
			{
				oldPage.OnIsSelectedChanging(EventArgs.Empty);
				if (isActive)
				{
					oldPage.NotifyDeactivating();
					oldPage.NotifyDeactivated();
				}
			}
			if (newPage != null)
				newPage.OnIsSelectedChanging(EventArgs.Empty);

			selectedIndex = inIndex;
			shownPage = newPage;
			if (newPage != null)
			{
				Control display = DisplayOf(newPage);
				display.Bounds = PageAreaRect;
				display.Visible = true;
				newPage.Shown = true;
			}
			if (oldPage != null && tabPages.Contains(oldPage))
				DisplayOf(oldPage).Visible = false;

			if (oldPage != null)
				oldPage.OnIsSelectedChanged(EventArgs.Empty);
			if (newPage != null)
			{
				newPage.OnIsSelectedChanged(EventArgs.Empty);
				if (isActive)
					newPage.NotifyActivated();
			}
			Recalculate();
			Invalidate();
			OnSelectedPageChanged(EventArgs.Empty);
		}

		/// <summary>Sets the selected index without showing or telling anything, while tabs are reordered.</summary>
		public void SetSelectedIndexRaw(int inIndex)
		{
			selectedIndex = inIndex;
		}

		/// <summary>
		/// Closes the page: a page of a docked window hides its content, any other page closes
		/// itself. False when refused.
		/// </summary>
		public bool CloseTabPage(TabPage inPage)
		{
			ContentWindow window = Parent as ContentWindow;
			if (window != null && inPage.DockedContent != null && window.Contents.Contains(inPage.DockedContent))
				return window.DockingManager.HideContent(inPage.DockedContent);
			return inPage.NotifyClose();
		}

		private void OnSelectedPageChanged(EventArgs e)
		{
			if (SelectedPageChanged != null)
				SelectedPageChanged(this, e);
		}

		#endregion

		#region Tabs

		/// <summary>Height of the row of tabs; 0 while it is hidden.</summary>
		public int GetHeaderHeight()
		{
			if (hideTabsMode == HideTabsModes.HideWithOnePage && tabPages.Count <= 1)
				return 0;
			return Math.Max(Font.Height, imageSize.Height) + TabPadding;
		}

		/// <summary>Works out the rectangles of the tabs again.</summary>
		public void Recalculate()
		{
			tabHeaderRects.Clear();
			Rectangle area = TabsAreaRect;
			if (area.Height == 0)
			{
				for (int i = 0; i < tabPages.Count; i++)
					tabHeaderRects.Add(Rectangle.Empty);
				return;
			}

			int x = area.Left;
			for (int i = 0; i < tabPages.Count; i++)
			{
				TabPage page = tabPages[i];
				int width = TextRenderer.MeasureText(page.Title ?? string.Empty, Font).Width + 2 * TabPadding;
				if (page.Icon != null || page.HasErrorIcon)
					width += imageSize.Width + TabPadding / 2;
				if (showsCloseButton && i == selectedIndex)
					width += imageSize.Width;
				tabHeaderRects.Add(new Rectangle(x, area.Top, width, area.Height));
				x += width;
			}
		}

		/// <summary>Where the error icon of the tab at inIndex is drawn, in client coordinates.</summary>
		public Rectangle GetTabErrorIconRect(int inIndex)
		{
			if (inIndex < 0 || inIndex >= tabHeaderRects.Count)
				return Rectangle.Empty;
			Rectangle tab = tabHeaderRects[inIndex];
			return new Rectangle(tab.Left + TabPadding / 2, tab.Top + (tab.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
		}

		private Rectangle GetCloseButtonRect(int inIndex)
		{
			Rectangle tab = tabHeaderRects[inIndex];
			return new Rectangle(tab.Right - imageSize.Width - TabPadding / 2, tab.Top + (tab.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
		}

		private int TabIndexAt(Point inPoint)
		{
			for (int i = 0; i < tabHeaderRects.Count; i++)
				if (tabHeaderRects[i].Contains(inPoint))
					return i;
			return -1;
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			Rectangle pageArea = PageAreaRect;
			foreach (TabPage page in tabPages)
				DisplayOf(page).Bounds = pageArea;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Recalculate();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			Recalculate();
			PerformLayout();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle area = TabsAreaRect;
			if (area.Height > 0)
			{
				using (Brush back = new SolidBrush(ControlPaint.Dark(BackColor, 0.05f)))
					e.Graphics.FillRectangle(back, area);

				using (Brush selectedBack = new SolidBrush(BackColor))
				using (Brush text = new SolidBrush(ForeColor))
				using (Pen border = new Pen(ControlPaint.Dark(BackColor)))
				using (Pen activeLine = new Pen(SystemColors.Highlight, 2))
				{
					for (int i = 0; i < tabHeaderRects.Count; i++)
					{
						TabPage page = tabPages[i];
						Rectangle tab = tabHeaderRects[i];
						if (i == selectedIndex)
						{
							e.Graphics.FillRectangle(selectedBack, tab);
							if (isActive)
							{
								int y = tabsEdge == Edge.Bottom ? tab.Bottom - 1 : tab.Top + 1;
								e.Graphics.DrawLine(activeLine, tab.Left, y, tab.Right, y);
							}
						}
						e.Graphics.DrawRectangle(border, tab.X, tab.Y, tab.Width - 1, tab.Height - 1);

						int textLeft = tab.Left + TabPadding;
						if (page.Icon != null || page.HasErrorIcon)
						{
							Rectangle iconRect = GetTabErrorIconRect(i);
							if (page.HasErrorIcon)
								e.Graphics.DrawIcon(SystemIcons.Error, iconRect);
							else
								e.Graphics.DrawIcon(page.Icon, iconRect);
							textLeft = iconRect.Right + TabPadding / 2;
						}
						Rectangle textRect = new Rectangle(textLeft, tab.Top, tab.Right - textLeft, tab.Height);
						if (showsCloseButton && i == selectedIndex)
						{
							Rectangle close = GetCloseButtonRect(i);
							textRect.Width -= close.Width;
							using (Pen cross = new Pen(ForeColor, 1.5f))
							{
								close.Inflate(-4, -4);
								e.Graphics.DrawLine(cross, close.Left, close.Top, close.Right, close.Bottom);
								e.Graphics.DrawLine(cross, close.Left, close.Bottom, close.Right, close.Top);
							}
						}
						TextRenderer.DrawText(e.Graphics, page.Title ?? string.Empty, Font, textRect, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
					}
				}

				if (showsArrowButton && tabHeaderRects.Count > 0 && tabHeaderRects[tabHeaderRects.Count - 1].Right > area.Right)
					TextRenderer.DrawText(e.Graphics, "\u00bb", Font, new Rectangle(area.Right - 16, area.Top, 16, area.Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
			}
			base.OnPaint(e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (BackgroundImage == null)
			{
				using (Brush back = new SolidBrush(BackColor))
					e.Graphics.FillRectangle(back, ClientRectangle);
			}
			else
			{
				base.OnPaintBackground(e);
			}
		}

		#endregion

		#region Mouse

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int index = TabIndexAt(e.Location);
			mouseDownOnTab = false;
			if (index < 0 || e.Button != MouseButtons.Left)
				return;

			if (showsCloseButton && index == selectedIndex && GetCloseButtonRect(index).Contains(e.Location))
			{
				CloseTabPage(tabPages[index]);
				return;
			}

			if (index != selectedIndex)
				SelectPage(index);
			DisplayOf(tabPages[index]).Focus();
			mouseDownOnTab = true;
			mouseDownPoint = e.Location;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragging)
			{
				if (PageDragMove != null)
					PageDragMove(this, e);
				return;
			}

			if (!mouseDownOnTab || (e.Button & MouseButtons.Left) == 0)
				return;

			// The drag starts once the mouse leaves the system drag box around the press.
			Size dragSize = SystemInformation.DragSize;
			if (Math.Abs(e.X - mouseDownPoint.X) > dragSize.Width || Math.Abs(e.Y - mouseDownPoint.Y) > dragSize.Height)
			{
				dragging = true;
				mouseDownOnTab = false;
				Capture = true;
				if (PageDragStart != null)
					PageDragStart(this, new MouseEventArgs(e.Button, e.Clicks, mouseDownPoint.X, mouseDownPoint.Y, e.Delta));
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			mouseDownOnTab = false;
			if (!dragging)
			{
				int index = TabIndexAt(e.Location);
				if (e.Button == MouseButtons.Right && index >= 0)
					ShowContextMenu(index, e.Location);
				return;
			}
			dragging = false;
			Capture = false;
			if (PageDragEnd != null)
				PageDragEnd(this, e);
		}

		/// <summary>A right click on a tab selects it and opens the menu its page fills.</summary>
		private void ShowContextMenu(int inIndex, Point inLocation)
		{
			if (inIndex != selectedIndex)
				SelectPage(inIndex);
			TabPage page = tabPages[inIndex];
			ToolStrips.ContextMenuStrip menu = new ToolStrips.ContextMenuStrip();
			page.FillContextMenuStrip(menu);
			ContextMenuShowingEventArgs e = new ContextMenuShowingEventArgs(menu, page);
			if (ContextMenuShowing != null)
				ContextMenuShowing(this, e);
			if (e.Cancel || menu.Items.Count == 0)
			{
				menu.Dispose();
				return;
			}
			menu.Closed += (sender, args) => BeginInvoke(new MethodInvoker(menu.Dispose));
			menu.Show(this, inLocation);
		}

		protected override void OnMouseCaptureChanged(EventArgs e)
		{
			base.OnMouseCaptureChanged(e);
			if (!dragging || Capture)
				return;
			dragging = false;
			if (PageDragCancel != null)
				PageDragCancel(this, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			int index = TabIndexAt(e.Location);
			if (index >= 0 && e.Button == MouseButtons.Left && LeftDoubleClickTab != null)
				LeftDoubleClickTab(this, tabPages[index]);
		}

		#endregion
	}
}
