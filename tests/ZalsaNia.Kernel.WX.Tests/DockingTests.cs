/*
 * Drives the docking manager of a real application window as a user would. It raises caption, tab,
 * handle and menu events by reflection and moves the cursor, then checks the result through the
 * one-line text of DescribeLayout. Each instance shows a 900×700 window set as Application.Window,
 * and Dispose closes any floating forms first, then the window. The class belongs to the Docking
 * collection, so xUnit runs its tests one at a time. Layouts are also saved to XML and loaded
 * back, including a layout naming a pane that is no longer known and one with a renamed element.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using ZalsaNia.Kernel.WX.Docking;
using Application = ZalsaNia.Kernel.WX.Application;
using TabPage = ZalsaNia.Kernel.WX.Docking.TabPage;
using TabControl = ZalsaNia.Kernel.WX.Docking.TabControl;

namespace ZalsaNia.Kernel.WX.Tests
{
	/// <summary>
	/// The docking engine in the application window, under Xvfb: panes docked, floated and docked
	/// back, auto-hidden and brought back, tabbed together, and a layout saved and loaded.
	/// </summary>
	[Collection("Docking")]
	public class DockingTests : IDisposable
	{
		private readonly ApplicationWindow window;
		private readonly DockingManager manager;

		public DockingTests()
		{
			Kernel.Start();
			window = new ApplicationWindow { Size = new Size(900, 700) };
			Application.Window = window;
			window.Show();
			manager = window.DockingManager;
			// Lets the window finish showing before the first pane is added.
			System.Windows.Forms.Application.DoEvents();
		}

		public void Dispose()
		{
			foreach (FloatingForm form in manager.FloatingForms.ToArray())
				form.Dispose();
			window.Dispose();
		}

		/// <summary>A pane with a text box, known to the manager and shown on inState.</summary>
		private DockedContent AddPane(string inKey, DockingState inState)
		{
			// The key also serves as the pane's title, and DescribeLayout prints keys.
			DockedContent content = new DockedContent(new TextBox { Multiline = true }, inKey, DockedContentVisibility.Visible, inKey);
			// The state is set before the content is added and shown, so the pane opens on that
			// side.
			content.State = inState;
			manager.Contents.Add(content);
			manager.ShowContent(content);
			System.Windows.Forms.Application.DoEvents();
			return content;
		}

		private static void Raise(object inTarget, string inMethod, params object[] inArguments)
		{
			// The method is found by the runtime types of the arguments, so the same helper
			// reaches public and non-public handlers. DoEvents afterwards lets the layout settle
			// before the test asserts.
			inTarget.GetType().GetMethod(inMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
				null, inArguments.Select(a => a.GetType()).ToArray(), null).Invoke(inTarget, inArguments);
			System.Windows.Forms.Application.DoEvents();
		}

		private static WindowCaption CaptionOf(DockedContent inContent)
		{
			// A pane's caption is the first caption of its content window.
			return inContent.ContentWindow.WindowCaptions[0];
		}

		/// <summary>One line a zone (side, windows with their contents), then floating forms and auto-hide groups.</summary>
		private string DescribeLayout()
		{
			StringBuilder text = new StringBuilder();
			// For example, one left zone holding Explorer and Search in one window with Explorer
			// selected gives "Left:Explorer,Search@Explorer;". Windows within a zone are separated
			// by "|".
			foreach (WindowZone zone in manager.Zones)
				text.Append(zone.State).Append(':').Append(string.Join("|", zone.ContentWindows.Select(w => string.Join(",", w.Contents.Select(c => c.Key)) + "@" + w.SelectedContent.Key))).Append(';');
			// Floating forms without a zone are left out of the text.
			foreach (FloatingForm form in manager.FloatingForms.Where(f => f.Zone != null))
				text.Append("Floating:").Append(string.Join(",", form.Zone.GetContents().Select(c => c.Key))).Append(';');
			// Auto-hide groups are listed in the fixed order left, right, top, bottom, with one
			// entry per group.
			foreach (DockingState state in new[] { DockingState.Left, DockingState.Right, DockingState.Top, DockingState.Bottom })
				foreach (ContentWindow group in manager.GetAutoHidePanelForState(state).ContentWindows)
					text.Append("Auto").Append(state).Append(':').Append(string.Join(",", group.Contents.Select(c => c.Key))).Append(';');
			return text.ToString();
		}

		[Fact]
		public void PaneDockedLeftIsFloatedAndDockedBackByDoubleClicksOnItsCaption()
		{
			DockedContent pane = AddPane("Properties", DockingState.Left);
			WindowZone leftZone = pane.ContentWindow.WindowZone;
			Assert.Equal(DockingState.Left, leftZone.State);
			Assert.Equal(DockStyle.Left, leftZone.Dock);
			Assert.Same(window.DockingContainer, leftZone.Parent);

			// The first double click floats the pane into one visible floating form and leaves no
			// docked zone at all.
			Raise(CaptionOf(pane), "OnDoubleClick", EventArgs.Empty);
			Assert.Equal(DockingState.Floating, pane.State);
			Assert.False(pane.Docked);
			FloatingForm form = Assert.Single(manager.FloatingForms);
			Assert.True(form.Visible);
			Assert.Same(form, pane.ContentWindow.FindForm());
			Assert.Empty(manager.Zones);

			// The second double click docks the pane back on the left and removes the floating
			// form.
			Raise(CaptionOf(pane), "OnDoubleClick", EventArgs.Empty);
			Assert.Equal(DockingState.Left, pane.State);
			Assert.True(pane.Docked);
			Assert.Equal(DockingState.Left, Assert.Single(manager.Zones).State);
			Assert.Empty(manager.FloatingForms);
		}

		[Fact]
		public void PinnedPaneGoesToTheAutoHideBarSlidesOutAndComesBackToItsSide()
		{
			DockedContent pane = AddPane("Output", DockingState.Bottom);
			AddPane("Errors", DockingState.Left);
			// The height is kept so the test can check that the pane comes back at the same size.
			int height = pane.ContentWindow.WindowZone.Height;

			// The pin button's click handler is called with the test object as sender.
			Raise(CaptionOf(pane), "iconButtonPin_Click", this, EventArgs.Empty);
			Assert.True(pane.AutoHidden);
			Assert.True(pane.Visible);
			Assert.DoesNotContain(manager.Zones, z => z.State == DockingState.Bottom);
			AutoHidePanel bar = manager.GetAutoHidePanelForState(DockingState.Bottom);
			Assert.True(bar.Visible);
			Assert.Null(bar.ShownWindow);

			// Bringing an auto-hidden pane to front slides its window out of the bar.
			pane.BringToFront();
			Assert.Same(pane, bar.ShownWindow.SelectedContent);
			Assert.True(bar.ShownWindow.Visible);
			// Removing the shown windows hides the slid-out window again, while the pane stays
			// auto-hidden.
			manager.RemoveShowingAutoHideWindows();
			Assert.Null(bar.ShownWindow);

			// Unpinning hides the emptied bottom bar and docks the pane back at its earlier
			// height.
			pane.AutoHidden = false;
			Assert.False(pane.AutoHidden);
			Assert.False(bar.Visible);
			Assert.Equal(DockingState.Bottom, pane.State);
			Assert.Equal(height, pane.ContentWindow.WindowZone.Height);
		}

		[Fact]
		public void AutoHiddenPaneHiddenAndShownAgainGoesBackToItsPlaceOnTheBar()
		{
			DockedContent help = AddPane("Help", DockingState.Right);
			DockedContent index = AddPane("Index", DockingState.Right);
			DockedContent search = AddPane("Search", DockingState.Right);
			// Each pane gets its own group on the right bar, in the order the panes were pinned.
			help.AutoHidden = true;
			index.AutoHidden = true;
			search.AutoHidden = true;
			Assert.Equal("AutoRight:Help;AutoRight:Index;AutoRight:Search;", DescribeLayout());

			Assert.True(manager.HideContent(index));
			Assert.False(index.Visible);
			Assert.Equal("AutoRight:Help;AutoRight:Search;", DescribeLayout());

			// Shown again, Index goes back auto-hidden to its place between Help and Search, not
			// to the end of the bar.
			manager.ShowContent(index);
			Assert.True(index.AutoHidden);
			Assert.Equal("AutoRight:Help;AutoRight:Index;AutoRight:Search;", DescribeLayout());
		}

		[Fact]
		public void PaneDraggedByItsCaptionOntoAnotherPaneJoinsItsTabs()
		{
			DockedContent explorer = AddPane("Explorer", DockingState.Left);
			DockedContent search = AddPane("Search", DockingState.Bottom);
			WindowCaption caption = CaptionOf(search);
			Rectangle target = explorer.ContentWindow.RectangleToScreen(explorer.ContentWindow.ClientRectangle);

			Raise(caption, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
			// The drop target is taken from the cursor's screen position, not from the event's
			// coordinates. The cursor is put 100 pixels inside Explorer's window, halfway down.
			Cursor.Position = new Point(target.Left + 100, target.Top + target.Height / 2);
			Raise(caption, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 5, 5, 0));
			Raise(caption, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));

			Assert.Same(explorer.ContentWindow, search.ContentWindow);
			// Search becomes a selected tab in Explorer's window, and the bottom zone goes away.
			Assert.Equal("Left:Explorer,Search@Search;", DescribeLayout());
		}

		/// <summary>Drags the tab of the pane from its window's tab control and drops it at inScreenPoint.</summary>
		private static void DragTab(DockedContent inPane, Point inScreenPoint)
		{
			TabControl tabs = inPane.ContentWindow.TabControl;
			// The header rectangle is found through the index of the page that holds the pane.
			Rectangle tab = tabs.TabHeaderRects[tabs.TabPages.IndexOf(tabs.TabPages.First(p => p.DockedContent == inPane))];
			Point start = new Point(tab.Left + 5, tab.Top + 5);
			Raise(tabs, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, start.X, start.Y, 0));
			// Two moves are raised, one away from the press point and one after the cursor is put
			// on the target, before the release.
			Raise(tabs, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, start.X + 20, start.Y + 20, 0));
			Cursor.Position = inScreenPoint;
			Raise(tabs, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, start.X + 20, start.Y + 20, 0));
			Raise(tabs, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, start.X + 20, start.Y + 20, 0));
		}

		[Fact]
		public void PaneDraggedByItsTabOntoAnotherWindowBecomesItsSecondTab()
		{
			DockedContent explorer = AddPane("Explorer", DockingState.Left);
			DockedContent output = AddPane("Output", DockingState.Bottom);
			DockedContent tasks = AddPane("Tasks", DockingState.Right);
			// Tasks is taken out of its right zone and added as a tab to Output's window, so that
			// window holds two tabs before the drag.
			manager.HideContentRaw(tasks, false);
			manager.AddContentToContentWindow(tasks, output.ContentWindow);
			System.Windows.Forms.Application.DoEvents();
			Rectangle target = explorer.ContentWindow.RectangleToScreen(explorer.ContentWindow.ClientRectangle);

			DragTab(tasks, new Point(target.Left + 100, target.Top + target.Height / 2));

			// The dragged tab leaves Output's window with one tab and becomes the selected second
			// tab of Explorer's window.
			Assert.Equal("Left:Explorer,Tasks@Tasks;Bottom:Output@Output;", DescribeLayout());
			Assert.Equal(2, explorer.ContentWindow.TabControl.TabPages.Count);
			Assert.Equal(1, output.ContentWindow.TabControl.TabPages.Count);
		}

		[Fact]
		public void TabDroppedBackOnItsOwnWindowReturnsToItsPlace()
		{
			DockedContent output = AddPane("Output", DockingState.Bottom);
			DockedContent tasks = AddPane("Tasks", DockingState.Right);
			manager.HideContentRaw(output, false);
			manager.AddContentToContentWindow(output, tasks.ContentWindow);
			// Tasks is brought to front so it is the tab that is dragged and the one that must
			// remain selected.
			tasks.ContentWindow.BringContentToFront(tasks);
			ContentWindow window = tasks.ContentWindow;
			Rectangle own = window.RectangleToScreen(window.ClientRectangle);

			// A drop on the tab's own window keeps the order Tasks, Output, and keeps Tasks
			// selected.
			DragTab(tasks, new Point(own.Left + 100, own.Top + own.Height / 2));

			Assert.Same(window, tasks.ContentWindow);
			Assert.Equal(new[] { "Tasks", "Output" }, window.TabControl.TabPages.Select(p => p.DockedContent.Key));
			Assert.Same(tasks, window.SelectedContent);
		}

		[Fact]
		public void SavedLayoutIsLoadedBackTheSameAfterChanges()
		{
			DockedContent explorer = AddPane("Explorer", DockingState.Left);
			DockedContent search = AddPane("Search", DockingState.Right);
			manager.HideContentRaw(search, false);
			manager.AddContentToContentWindow(search, explorer.ContentWindow);
			explorer.ContentWindow.BringContentToFront(explorer);
			AddPane("Output", DockingState.Bottom);
			DockedContent tasks = AddPane("Tasks", DockingState.Bottom);
			DockedContent help = AddPane("Help", DockingState.Right);
			help.AutoHidden = true;
			DockedContent tools = AddPane("Tools", DockingState.Top);
			Raise(CaptionOf(tools), "OnDoubleClick", EventArgs.Empty);
			string saved = DescribeLayout();
			// Explorer and Search share one left window with Explorer selected. Output and Tasks
			// are two windows in the bottom zone. Tools floats, and Help sits on the right bar.
			Assert.Equal("Left:Explorer,Search@Explorer;Bottom:Output@Output|Tasks@Tasks;Floating:Tools;AutoRight:Help;", saved);

			StringWriter xml = new StringWriter();
			using (XmlTextWriter writer = new XmlTextWriter(xml))
				manager.SaveConfigToXml(writer);

			// Three changes are made after saving: Tasks is hidden, Help is unpinned and Explorer
			// is floated. Together they make the layout differ from the saved one.
			manager.HideContent(tasks);
			help.AutoHidden = false;
			Raise(CaptionOf(explorer), "OnDoubleClick", EventArgs.Empty);
			Assert.NotEqual(saved, DescribeLayout());

			using (XmlTextReader reader = new XmlTextReader(new StringReader(xml.ToString())))
				manager.LoadConfigFromXml(reader);
			// Loading restores every pane to its saved place, including the floating pane and the
			// auto-hidden one.
			Assert.Equal(saved, DescribeLayout());
		}

		[Fact]
		public void DocumentTabDroppedOnTheRightOfItsGroupOpensAGroupBesideItAndGoesBack()
		{
			TabbedGroups groups = window.DockingContainer.DocumentWindowsTabbedGroups;
			TabGroupLeaf first = groups.FirstLeaf();
			// The start page opens with the window; the two drawings are the group's only pages.
			first.TabPages.Clear();
			TabPage drawing1 = new TabPage("Drawing 1");
			TabPage drawing2 = new TabPage("Drawing 2");
			first.TabPages.Add(drawing1);
			first.TabPages.Add(drawing2);
			// Drawing 2 is the selected page, so it is the page the drag manager moves.
			first.TabControl.SelectedTab = drawing2;
			System.Windows.Forms.Application.DoEvents();

			Rectangle screen = first.TabControl.RectangleToScreen(first.TabControl.ClientRectangle);
			TabDragManager drag = new TabDragManager(first.TabControl, groups, first);
			drag.Start();
			// A point 5 pixels inside the right edge, at mid-height, targets a new group to the
			// right of the first.
			drag.NotifyMouseMove(new Point(screen.Right - 5, screen.Top + screen.Height / 2));
			Assert.True(drag.HasTarget);
			drag.End();
			System.Windows.Forms.Application.DoEvents();

			TabGroupLeaf second = groups.NextLeaf(first);
			Assert.NotNull(second);
			Assert.Null(groups.NextLeaf(second));
			Assert.Equal(new[] { drawing1 }, first.TabPages.ToArray());
			Assert.Equal(new[] { drawing2 }, second.TabPages.ToArray());
			// The horizontal parent puts the new group beside the first rather than below it, and
			// its tab control starts to the right of the first one.
			Assert.Equal(Orientation.Horizontal, second.Parent.Orientation);
			Assert.True(second.TabControl.Left > first.TabControl.Right);

			// Dropped on the tabs of the first group, the page goes back and its emptied group goes away.
			Rectangle tabs = first.TabControl.RectangleToScreen(first.TabControl.TabsAreaRect);
			drag = new TabDragManager(second.TabControl, groups, second);
			drag.Start();
			// The drop point is 5 pixels inside the right end of the first group's tabs area.
			drag.NotifyMouseMove(new Point(tabs.Right - 5, tabs.Top + tabs.Height / 2));
			drag.End();
			Assert.Same(first, groups.FirstLeaf());
			Assert.Null(groups.NextLeaf(first));
			Assert.Equal(new[] { drawing1, drawing2 }, first.TabPages.ToArray());
			// Drawing 2 returns after Drawing 1 and is selected again.
			Assert.Same(drawing2, first.TabControl.SelectedTab);
		}

		[Fact]
		public void LayoutNamingAPaneNoLongerKnownLoadsWithoutIt()
		{
			AddPane("Explorer", DockingState.Left);
			DockedContent output = AddPane("Output", DockingState.Bottom);
			StringWriter xml = new StringWriter();
			using (XmlTextWriter writer = new XmlTextWriter(xml))
				manager.SaveConfigToXml(writer);
			// Output is removed from the known contents after saving, so the saved layout names a
			// pane the manager no longer has.
			manager.Contents.Remove(output);

			using (XmlTextReader reader = new XmlTextReader(new StringReader(xml.ToString())))
				manager.LoadConfigFromXml(reader);
			// The entry for Output is skipped, and the rest of the layout loads.
			Assert.Equal("Left:Explorer@Explorer;", DescribeLayout());
		}

		[Fact]
		public void LayoutWithAnElementOutOfPlaceIsRefused()
		{
			AddPane("Explorer", DockingState.Left);
			StringWriter xml = new StringWriter();
			using (XmlTextWriter writer = new XmlTextWriter(xml))
				manager.SaveConfigToXml(writer);
			// Renaming both the opening and closing Zones tags keeps the XML well formed, so only
			// the unexpected element name is wrong. Loading that layout throws ArgumentException.
			string broken = xml.ToString().Replace("<Zones>", "<Zonez>").Replace("</Zones>", "</Zonez>");

			using (XmlTextReader reader = new XmlTextReader(new StringReader(broken)))
				Assert.Throws<ArgumentException>(() => manager.LoadConfigFromXml(reader));
		}

		[Fact]
		public void HiddenPaneComesBackNextToItsFriendsInItsZone()
		{
			DockedContent top = AddPane("Top", DockingState.Left);
			DockedContent middle = AddPane("Middle", DockingState.Left);
			WindowZone zone = top.ContentWindow.WindowZone;
			manager.HideContentRaw(middle, false);
			// Middle and later Bottom are moved into the left zone at positions 1 and 2, each as
			// its own window under Top.
			manager.AddContentToZone(middle, zone, 1);
			DockedContent bottom = AddPane("Bottom", DockingState.Left);
			manager.HideContentRaw(bottom, false);
			manager.AddContentToZone(bottom, zone, 2);
			Assert.Equal("Left:Top@Top|Middle@Middle|Bottom@Bottom;", DescribeLayout());

			Assert.True(manager.HideContent(middle));
			Assert.False(middle.Visible);
			Assert.Equal("Left:Top@Top|Bottom@Bottom;", DescribeLayout());

			// Shown again, Middle returns between Top and Bottom at its earlier position.
			manager.ShowContent(middle);
			Assert.Equal("Left:Top@Top|Middle@Middle|Bottom@Bottom;", DescribeLayout());
		}

		[Fact]
		public void HandleOfASideHidesItsPanesAndShowsThemBackWhereTheyWere()
		{
			DockedContent explorer = AddPane("Explorer", DockingState.Left);
			DockedContent properties = AddPane("Properties", DockingState.Left);
			AddPane("Output", DockingState.Bottom);
			string layout = DescribeLayout();
			// The handle of the left side is the one at x 0 that is taller than it is wide.
			Handle leftHandle = window.InnerContainer.Controls.OfType<Handle>().Single(h => h.Left == 0 && h.Height > h.Width);

			// The first click hides every pane of the left side, and the second click shows them
			// back in the same layout.
			leftHandle.NotifyClick();
			Assert.False(explorer.Visible);
			Assert.False(properties.Visible);
			Assert.Equal("Bottom:Output@Output;", DescribeLayout());

			leftHandle.NotifyClick();
			Assert.Equal(layout, DescribeLayout());
		}

		[Fact]
		public void HideOnTheTabMenuHidesThatPane()
		{
			DockedContent output = AddPane("Output", DockingState.Bottom);
			DockedContent tasks = AddPane("Tasks", DockingState.Right);
			manager.HideContentRaw(tasks, false);
			manager.AddContentToContentWindow(tasks, output.ContentWindow);
			TabControl tabs = output.ContentWindow.TabControl;
			ContextMenuStrip menu = null;
			// The menu is captured when the tab control raises ContextMenuShowing.
			tabs.ContextMenuShowing += (sender, e) => menu = e.ContextMenuStrip;

			Rectangle tab = tabs.TabHeaderRects[tabs.TabPages.IndexOf(tabs.TabPages.First(p => p.DockedContent == tasks))];
			// A right-button release on the Tasks tab opens the menu, and its first item hides
			// that pane.
			Raise(tabs, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, tab.Left + 5, tab.Top + 5, 0));
			menu.Items[0].PerformClick();

			Assert.False(tasks.Visible);
			Assert.Equal("Bottom:Output@Output;", DescribeLayout());
		}

		[Fact]
		public void HidingRefusedByTheHostKeepsThePaneShown()
		{
			DockedContent pane = AddPane("Explorer", DockingState.Left);
			// The handler cancels hiding only for this pane. HideContent reports the refusal by
			// returning false, and the pane stays visible.
			manager.ContentHiding += (sender, e) => e.Cancel = sender == pane;
			Assert.False(manager.HideContent(pane));
			Assert.True(pane.Visible);
		}
	}
}
