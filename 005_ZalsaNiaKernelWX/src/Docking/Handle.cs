/*
 * A small child form sits centred on the left, right or bottom side of the application's inner
 * container. Clicking it hides the visible docked contents of that side, or brings them back.
 * UpdateHandle runs on Show and whenever the container moves or resizes. It places the form, links
 * it to the resize bar of the front-most WindowZone in the same state, and shows it only while
 * shown and the container is over 160 pixels along the relevant axis. A drag that leaves a 6×6 box
 * around the press point goes to that bar, and a release inside the box is a click. The keys
 * hidden by a click are kept in contentsHiddenByMe and saved to and loaded from XML, so a later
 * show can restore the same set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using System.Resources;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// A small window used to hide and show docked windows
	/// </summary>
	[Obfuscation(Exclude=true)]
	sealed internal class Handle : Form
	{
		private DockingState dockState;
		private ContainerControl container;
		private bool shown;
		private bool showsContents;
		private Pen borderPen;
		private Pen gridPen;
		private ResizeBar resizeBar;
		private System.Windows.Forms.ToolTip toolTip;

		private Rectangle mouseDownRect;
		/// <summary>
		/// Keys of contents hidden by the last hide click. The show path reads it, the hide path
		/// and Clear empty it, and LoadFromXml appends to it.
		/// </summary>
		private List<string> contentsHiddenByMe = new List<string>();

		public Handle(DockingState inDockState)
		{
			BackColor = Color.DarkRed;
			FormBorderStyle = FormBorderStyle.None;
			// As a non-top-level form it can be a child of the inner container, so its Location is
			// in container client coordinates.
			TopLevel = false;
			container = Application.Window.InnerContainer;
			Parent = container;
			StartPosition = FormStartPosition.Manual;

			dockState = inDockState;

			borderPen = ZalsaNia.Kernel.WX.Drawing.Renderer.ViewBorderPen;
			
			gridPen = new Pen(SX.Drawing.Color.Darken(ZalsaNia.Kernel.WX.Drawing.Colors.ViewBorderColor, 0.1));

			// The region trims the two corner pixels on the side away from the container edge. For
			// Left, that is (5,0) and (5,79) of the 6×80 form.
			Region region = null;
			
			switch(dockState)
			{
				case DockingState.Left:
					Size = new Size(6, 80);

					region = new Region(new Rectangle(0, 0, 6, 80));
					region.Exclude(new Rectangle(5, 0, 1, 1));
					region.Exclude(new Rectangle(5, 79, 1, 1));
					break;
				case DockingState.Right:
					Size = new Size(6, 80);

					region = new Region(new Rectangle(0, 0, 6, 80));
					region.Exclude(new Rectangle(0, 0, 1, 1));
					region.Exclude(new Rectangle(0, 79, 1, 1));
					break;
				case DockingState.Bottom:
					Size = new Size(80, 6);

					region = new Region(new Rectangle(0, 0, 80, 6));
					region.Exclude(new Rectangle(0, 0, 1, 1));
					region.Exclude(new Rectangle(79, 0, 1, 1));
					break;
			}

			Region = region;

			// These handlers keep the position and visibility in step with the container.
			container.LocationChanged += new EventHandler(container_LocationChanged);
			container.SizeChanged += new EventHandler(container_SizeChanged);
		}

		/// <summary>
		/// inShowsContents decides what the next click does: true shows contents, false hides them.
		/// UpdateHandle then decides the actual visibility.
		/// </summary>
		public void Show(bool inShowsContents)
		{
			shown = true;
			showsContents = inShowsContents;

			UpdateHandle();
			BringToFront();
		}

		public new void Hide()
		{
			// Clearing shown first means later container resizes keep the form hidden.
			shown = false;
			base.Hide();
		}

		private void container_LocationChanged(object sender, EventArgs e)
		{
			UpdateHandle();
		}

		private void container_SizeChanged(object sender, EventArgs e)
		{
			UpdateHandle();
		}

		private void UpdateHandle()
		{
			ApplicationWindow win = Application.Window;

			// Cannot rely on 'ContainerControl.Closing', because it's not raised all the time 
			// (only through user actions. Other part of the app, especially addins, can close 
			// before all the ressources.
			if (win == null || win.IsInFullScreen)
				return;

			// The position is computed in container coordinates. For Left with a 600-high
			// container and an 80-high form, it is (0, 260). It then passes through screen
			// coordinates into the parent's client coordinates.
			Point point = Point.Empty;

			switch(dockState)
			{
				case DockingState.Left:
					point = new Point((0), (container.Height - Height) / 2);
					break;
				case DockingState.Right:
					point = new Point((container.Width - Width), (container.Height - Height) / 2);
					break;
				case DockingState.Bottom:
					point = new Point((container.Width - Width) / 2, (container.Height - Height));
					break;
			}

			point = container.PointToScreen(point);
			point = Parent.PointToClient(point);

			Location = point;

			// The previous bar is unlinked before searching, so a bar no longer chosen stops
			// pointing at this handle.
			if(resizeBar != null)
			{
				resizeBar.AssociatedHandle = null;
			}
			resizeBar = null;

			// find the most top window's resize bar
			int z = int.MaxValue;
			Control.ControlCollection controlCollection = Application.Window.DockingContainer.Controls;
			foreach(Control control in controlCollection)
			{
				WindowZone windowZone = control as WindowZone;
				if(windowZone != null && windowZone.State == dockState)
				{
					// In a Windows Forms control collection a lower index is nearer the front, so
					// the zone with the smallest index in this state wins.
					int index = controlCollection.IndexOf(windowZone);
					if(index < z)
					{
						z = index;
						resizeBar = windowZone.ResizeBar;
					}
				}
			}

			if(resizeBar != null)
			{
				resizeBar.AssociatedHandle = this;
			}

			// The threshold is strict: a container exactly 160 wide (or high) hides the form even
			// when shown.
			switch(dockState)
			{
				case DockingState.Left:
				case DockingState.Right:
					if(shown && container.Width > 160)
					{
						base.Show();
					}
					else
					{
						base.Hide();
					}
					break;
				case DockingState.Top:
				case DockingState.Bottom:
					if(shown && container.Height > 160)
					{
						base.Show();
					}
					else
					{
						base.Hide();
					}
					break;
			}
			
			Cursor = System.Windows.Forms.Cursors.Hand;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Fills the background, then draws a border on three sides and three grip lines (grid,
			// light, grid) along the middle. The coordinates are fixed to the 6×80 or 80×6 size
			// set in the constructor.
			Graphics g = e.Graphics;

			g.FillRectangle(ZalsaNia.Kernel.WX.Drawing.Renderer.DialogBackBrush, ClientRectangle);

			using (Pen lightBorderPen = new Pen(SX.Drawing.Color.Lighten(ZalsaNia.Kernel.WX.Drawing.Colors.ViewBorderColor, 0.7)))
			{
				switch (dockState)
				{
					case DockingState.Left:
						g.DrawLine(borderPen, 0, 0, 4, 0);
						g.DrawLine(borderPen, 5, 1, 5, 78);
						g.DrawLine(borderPen, 4, 79, 0, 79);
						g.DrawLine(gridPen, 2, 3, 2, 76);
						g.DrawLine(lightBorderPen, 1, 3, 1, 76);
						g.DrawLine(gridPen, 0, 3, 0, 76);
						break;
					case DockingState.Right:
						g.DrawLine(borderPen, 5, 0, 1, 0);
						g.DrawLine(borderPen, 0, 1, 0, 78);
						g.DrawLine(borderPen, 1, 79, 5, 79);
						g.DrawLine(gridPen, 3, 3, 3, 76);
						g.DrawLine(lightBorderPen, 4, 3, 4, 76);
						g.DrawLine(gridPen, 5, 3, 5, 76);
						break;
					case DockingState.Bottom:
						g.DrawLine(borderPen, 0, 5, 0, 1);
						g.DrawLine(borderPen, 1, 0, 78, 0);
						g.DrawLine(borderPen, 79, 1, 79, 5);
						g.DrawLine(gridPen, 3, 3, 76, 3);
						g.DrawLine(lightBorderPen, 3, 4, 76, 4);
						g.DrawLine(gridPen, 3, 5, 76, 5);
						break;
				}
			}

			RaisePaintEvent(this, e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{}

		internal void NotifyClick()
		{
			// Clicks do nothing while the manager locks windows or force-locks docked windows.
			if(Application.Window.DockingManager.LocksWindows)
			{
				return;
			}

			if (Application.Window.DockingManager.ForceLockDockedWindows)
				return;

			// After any accepted click, OnMouseEnter stops adding the tooltip.
			Config.SetBoolValue(typeof(Handle), "ShowToolTip", false);

			// is the action show?
			if(showsContents)
			{
				DockedContentList dockContentList = new DockedContentList();

				DockingManager manager = Application.Window.DockingManager;

				// Remembered keys take priority; a lookup giving null is skipped. The list is not
				// cleared here, so repeated show clicks use the same keys.
				if(contentsHiddenByMe.Count > 0)
				{
					// if we already have know of what content the user was using, use that to restore
					// but first, check that it's not removed due to other factors
					foreach(string contentKey in contentsHiddenByMe)
					{
						DockedContent dockedContent = manager.Contents[contentKey];
						if(dockedContent != null)
						{
							dockContentList.Add(dockedContent);
						}
					}
				}
				else
				{
					// Without remembered keys, the contents in this state are scanned. Auto-hidden
					// ones are chosen if there are any; otherwise the non-visible, non-auto-hidden
					// ones are chosen.
					DockedContentList autoHideContentList = new DockedContentList();
					DockedContentList hiddenContentList = new DockedContentList();

					foreach(DockedContent content in manager.Contents)
					{
						if(content.State == dockState)
						{
							if(content.AutoHidden)
							{
								autoHideContentList.Add(content);
							}
							else if(!content.Visible)
							{
								hiddenContentList.Add(content);
							}
						}
					}

					if(autoHideContentList.Count > 0)
					{
						dockContentList = autoHideContentList;
					}
					else
					{
						dockContentList = hiddenContentList;
					}
				}

				for(int i = 0; i < dockContentList.Count; i++)
				{
					DockedContent content = dockContentList[i];
					// Auto-hidden content is brought into view in this side's auto-hide panel
					// before AutoHidden is cleared; other content is shown by the manager.
					if(content.AutoHidden)
					{
						AutoHidePanel panel = manager.GetAutoHidePanelForState(dockState);
						panel.BringContentIntoView(content);
						content.AutoHidden = false;
					}
					else
					{
						manager.ShowContent(content);
					}
				}
			}
			else // hide
			{
				DockedContentList dockedContents = new DockedContentList();

				DockingManager manager = Application.Window.DockingManager;

				// Contents removed when hidden are grouped by their ContentWindow so each window
				// is auto-hidden in one call.
				Dictionary<ContentWindow, DockedContentList> candidatesCW = new Dictionary<ContentWindow, DockedContentList>();

				try
				{
					contentsHiddenByMe.Clear();
					foreach(DockedContent content in manager.Contents)
					{
						if(content.Visible && content.State == dockState)
						{
							if(content.IsRemovedWhenHidden)
							{
								DockedContentList candidates;
								if(!candidatesCW.TryGetValue(content.ContentWindow, out candidates))
								{
									candidates = new DockedContentList();
									candidatesCW.Add(content.ContentWindow, candidates);
								}
								candidates.Add(content);
							}
							else
							{
								dockedContents.Add(content);
							}

							// Restore state is recorded first and further recording is turned off,
							// so the hide calls below cannot overwrite it. The finally block turns
							// recording back on for every content even if hiding throws.
							content.UpdateFriends();
							content.RecordRestore();
							content.CanRecordRestore = false;
							contentsHiddenByMe.Add(content.Key);
						}
					}

					// When both kinds exist, plain contents join their window's group too, so
					// every collected content is auto-hidden and none is hidden individually.
					if(candidatesCW.Count > 0 && dockedContents.Count > 0)
					{
						foreach(DockedContent content in dockedContents)
						{
							DockedContentList candidates;
							if(!candidatesCW.TryGetValue(content.ContentWindow, out candidates))
							{
								candidates = new DockedContentList();
								candidatesCW.Add(content.ContentWindow, candidates);
							}
							candidates.Add(content);
						}
						dockedContents.Clear();
					}

					foreach(var p in candidatesCW)
					{
						manager.AutoHideContentWindow(p.Key, p.Value);
					}

					foreach (var content in dockedContents)
					{
						manager.HideContent(content);
					}
				}
				finally
				{
					foreach(DockedContent content in manager.Contents)
					{
						content.CanRecordRestore = true;
					}
				}
			}
		}

		internal void SaveToXml(XmlTextWriter inXmlWriter)
		{
			// Writes a Handle element with a DockState attribute and one ContentHiddenByMe child
			// per remembered key.
			inXmlWriter.WriteStartElement("Handle");

			// Version 2
			inXmlWriter.WriteAttributeString("DockState", dockState.ToString());
			foreach(string contentKey in contentsHiddenByMe)
			{
				inXmlWriter.WriteStartElement("ContentHiddenByMe");
				inXmlWriter.WriteValue(contentKey);
				inXmlWriter.WriteEndElement();
			}
			// End Version 2

			inXmlWriter.WriteEndElement();
		}

		internal void LoadFromXml(XmlTextReader inXmlReader, int inFormatVersion)
		{
			// Each Read moves to the next node. An end element stops the loop, and any other
			// node's text is read by ReadString and appended as a key, so loading keeps any keys
			// already present.
			inXmlReader.Read();

			if(inXmlReader.IsEmptyElement)
			{
				return;
			}

			for(; ; )
			{
				inXmlReader.Read();

				if(inXmlReader.NodeType == XmlNodeType.EndElement)
				{
					break;
				}

				string contentKey =  inXmlReader.ReadString();
				contentsHiddenByMe.Add(contentKey);
			}
		}

		// needs to have mouse messages sent from ResizeBar, because it doesn't have the mouse
		// captured (in order to allow other mouse events from reaching it).
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// The 6×6 box is centred on the press point. Moves inside it are ignored, and a
			// release inside it counts as a click.
			mouseDownRect = new Rectangle(e.X - 3, e.Y - 3, 6, 6);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// The release is passed to the linked bar in its own client coordinates, even when no
			// drag moved past the box.
			if(resizeBar != null)
			{
				Point point = e.Location;
				point = PointToScreen(point);
				point = resizeBar.PointToClient(point);

				MouseEventArgs resizeBarArgs = new MouseEventArgs(
					e.Button,
					e.Clicks,
					point.X,
					point.Y,
					e.Delta);

				resizeBar.NotifyEndResize(resizeBarArgs);
			}

			if(mouseDownRect.Contains(e.Location))
			{
				NotifyClick();
			}
			// Resetting the box makes moves after the release return early until the next press.
			mouseDownRect = Rectangle.Empty;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Example: a press at (3,40) gives the box (0,37,6,6), so a move to (3,50) starts a
			// resize through the bar. The first such move starts it and later ones continue it.
			if(mouseDownRect.IsEmpty || mouseDownRect.Contains(e.Location))
			{
				return;
			}

			if(resizeBar != null)
			{
				Point point = e.Location;
				point = PointToScreen(point);
				point = resizeBar.PointToClient(point);

				MouseEventArgs resizeBarArgs = new MouseEventArgs(
					e.Button,
					e.Clicks,
					point.X,
					point.Y,
					e.Delta);

				if(resizeBar.IsResizing)
				{
					resizeBar.NotifyResize(resizeBarArgs);
				}
				else
				{
					resizeBar.NotifyStartResize(resizeBarArgs);
				}
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);

			// The tooltip is created once and its text is looked up from resources on each entry,
			// with a 100 ms initial delay.
			if(Config.GetBoolValue(typeof(Handle), "ShowToolTip", true))
			{
				if(toolTip == null)
				{
					toolTip = new System.Windows.Forms.ToolTip();
				}
				toolTip.InitialDelay = 100;
				toolTip.SetToolTip(this, Resources.Manager.GetString("Click for showing or hiding windows."));
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if(toolTip != null)
			{
				toolTip.RemoveAll();
			}
		}

		internal void Clear()
		{
			// With no remembered keys, the next show click falls back to scanning contents by
			// state.
			contentsHiddenByMe.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			// The tooltip is removed and disposed before the base form is disposed.
			if(toolTip != null)
			{
				toolTip.RemoveAll();
				toolTip.Dispose();
				toolTip = null;
			}

			base.Dispose(disposing);
		}
	}
}
