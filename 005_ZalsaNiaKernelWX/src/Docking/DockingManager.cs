using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Shows the docked contents of a container: zones of windows docked on its sides around its
	/// inner control, floating forms, and an auto-hide bar on each side. It moves contents between
	/// them, records where each was so that it can be put back, and saves and loads the whole
	/// layout as XML.
	/// </summary>
	internal sealed class DockingManager
	{
		/// <summary>Version of the layout XML written by <see cref="SaveConfigToXml"/>.</summary>
		private const int FormatVersion = 1;

		private ContainerControl dockingContainer;
		private Control innerControl;
		private DockedContentList contents;
		private System.Collections.Generic.Dictionary<DockingState, AutoHidePanel> autoHidePanels;
		private System.Collections.Generic.Dictionary<DockingState, Handle> handles;
		private System.Collections.Generic.List<FloatingForm> floatingForms;
		private bool locksWindows;
		private bool forceLockDockedWindows;
		private Color backColor;
		private Color activeTextColor;
		private Color inactiveTextColor;
		private Color resizeBarColor;
		private int resizeBarVector;
		private Font captionFont;
		private Font tabControlFont;
		private Size innerMinimum;

		/// <summary>Raised before a content is hidden; cancelling keeps it shown.</summary>
		public event CancelEventHandler ContentHiding;

		/// <summary>
		/// Manages the docking of inContainer, whose docked children surround inInnerControl (filling
		/// the rest of the container).
		/// </summary>
		public DockingManager(ContainerControl inContainer, Control inInnerControl)
		{
			dockingContainer = inContainer;
			innerControl = inInnerControl;
			backColor = SystemColors.Control;
			activeTextColor = SystemColors.ActiveCaptionText;
			inactiveTextColor = SystemColors.ControlText;
			resizeBarColor = SystemColors.Control;
			resizeBarVector = 4;
			captionFont = SystemFonts.MessageBoxFont;
			tabControlFont = SystemFonts.MessageBoxFont;
			innerMinimum = new Size(100, 100);
			floatingForms = new System.Collections.Generic.List<FloatingForm>();
			handles = new System.Collections.Generic.Dictionary<DockingState, Handle>();

			contents = new DockedContentList();
			contents.Inserted += contents_Inserted;
			contents.Removed += contents_Removed;

			autoHidePanels = new System.Collections.Generic.Dictionary<DockingState, AutoHidePanel>();
			foreach (DockingState state in new[] { DockingState.Left, DockingState.Right, DockingState.Top, DockingState.Bottom })
			{
				AutoHidePanel panel = new AutoHidePanel(this, state);
				autoHidePanels.Add(state, panel);
				dockingContainer.Controls.Add(panel);
			}
		}

		#region Properties

		/// <summary>The container whose sides hold the zones.</summary>
		public ContainerControl DockingContainer
		{
			get { return dockingContainer; }
		}

		/// <summary>The contents known to the manager, shown or not.</summary>
		public DockedContentList Contents
		{
			get { return contents; }
		}

		/// <summary>The zones docked in the container, innermost first.</summary>
		public IEnumerable<WindowZone> Zones
		{
			get { return dockingContainer.Controls.OfType<WindowZone>(); }
		}

		/// <summary>The floating forms, in the order they were made.</summary>
		public IEnumerable<FloatingForm> FloatingForms
		{
			get { return floatingForms; }
		}

		/// <summary>When set, the user cannot move, hide or resize docked windows.</summary>
		public bool LocksWindows
		{
			get { return locksWindows; }
			set
			{
				if (locksWindows == value)
					return;
				locksWindows = value;
				// The captions draw a lock while windows are locked.
				dockingContainer.Invalidate(true);
			}
		}

		/// <summary>Locks docked windows whatever <see cref="LocksWindows"/> says.</summary>
		public bool ForceLockDockedWindows
		{
			get { return forceLockDockedWindows; }
			set { forceLockDockedWindows = value; }
		}

		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; }
		}

		public Color ActiveTextColor
		{
			get { return activeTextColor; }
			set { activeTextColor = value; }
		}

		public Color InactiveTextColor
		{
			get { return inactiveTextColor; }
			set { inactiveTextColor = value; }
		}

		public Color ResizeBarColor
		{
			get { return resizeBarColor; }
			set { resizeBarColor = value; }
		}

		/// <summary>Thickness of the resize bars in pixels.</summary>
		public int ResizeBarVector
		{
			get { return resizeBarVector; }
			set { resizeBarVector = value; }
		}

		public Font CaptionFont
		{
			get { return captionFont; }
			set { captionFont = value; }
		}

		public Font TabControlFont
		{
			get { return tabControlFont; }
			set { tabControlFont = value; }
		}

		/// <summary>Size the inner control keeps when zones are resized.</summary>
		public Size InnerMinimum
		{
			get { return innerMinimum; }
			set { innerMinimum = value; }
		}

		#endregion

		#region Windows and zones

		/// <summary>Makes a content window with its caption, wired to this manager.</summary>
		public ContentWindow CreateContentWindow(bool inCentral)
		{
			ContentWindow window = new ContentWindow(inCentral);
			window.WindowCaptions.Add(new WindowCaption(this, caption_Close, caption_Restore, caption_InvertAutoHide, null));
			return window;
		}

		/// <summary>Makes a window showing the content.</summary>
		public ContentWindow CreateWindowForContent(DockedContent inContent)
		{
			ContentWindow window = CreateContentWindow(inContent.IsCentral);
			window.Contents.Add(inContent);
			return window;
		}

		/// <summary>Makes an empty zone for the side; the caller places it in the container.</summary>
		public WindowZone CreateZoneForContent(DockingState inState)
		{
			return new WindowZone(this, inState);
		}

		/// <summary>Shows the content in a new window inserted in the zone at inIndex.</summary>
		public ContentWindow AddContentToZone(DockedContent inContent, WindowZone inZone, int inIndex)
		{
			ContentWindow window = CreateWindowForContent(inContent);
			inZone.ContentWindows.Insert(Math.Min(inIndex, inZone.ContentWindows.Count), window);
			return window;
		}

		/// <summary>Shows the content as one more tab of the window.</summary>
		public void AddContentToContentWindow(DockedContent inContent, ContentWindow inContentWindow)
		{
			inContentWindow.Contents.Add(inContent);
		}

		/// <summary>Places the zone next to the inner control, inside every other zone.</summary>
		public void ReorderZoneToInnerMost(WindowZone inZone)
		{
			// Children with a higher index are docked first, so the one just above the inner
			// control is docked last before it.
			Control.ControlCollection controls = dockingContainer.Controls;
			int innerIndex = controls.IndexOf(innerControl);
			controls.SetChildIndex(inZone, controls.IndexOf(inZone) < innerIndex ? innerIndex : innerIndex + 1);
		}

		/// <summary>Places the zone against the container's edge, outside every other zone but inside the auto-hide bars.</summary>
		public void ReorderZoneToOuterMost(WindowZone inZone)
		{
			Control.ControlCollection controls = dockingContainer.Controls;
			controls.SetChildIndex(inZone, controls.Count - 1);
			foreach (AutoHidePanel panel in autoHidePanels.Values)
				controls.SetChildIndex(panel, controls.Count - 1);
		}

		/// <summary>The zone on the side (the innermost one) and its screen bounds; null and an empty rectangle when there is none.</summary>
		public WindowZone GetZoneOnSide(DockingState inState, out Rectangle outBounds)
		{
			WindowZone zone = Zones.FirstOrDefault(z => z.State == inState);
			outBounds = zone != null ? zone.RectangleToScreen(zone.ClientRectangle) : Rectangle.Empty;
			return zone;
		}

		/// <summary>
		/// The zone a restore puts a content in: for a side, the zone there holding one of its friends,
		/// else the innermost zone of the side, else a new zone as large as the content, just inside
		/// the zones holding the contents that were outside its zone (outermost when none is left);
		/// when floating, the floating form holding one of its friends, else a new one at the content's
		/// floating place.
		/// </summary>
		internal WindowZone GetZoneForRestore(DockingState inState, StringList inFriendKeys, StringList inOuterKeys, DockedContent inContent)
		{
			if (inState == DockingState.Floating)
			{
				foreach (FloatingForm form in floatingForms)
					if (form.Zone != null && inFriendKeys.Any(key => form.Zone.GetContents().Contains(key)))
						return form.Zone;
				FloatingForm newForm = CreateFloatingForm(inContent.FloatingLocation, inContent.DisplaySize);
				return newForm.Zone;
			}

			WindowZone zone = Zones.FirstOrDefault(z => z.State == inState && inFriendKeys.Any(key => z.GetContents().Contains(key)))
				?? Zones.FirstOrDefault(z => z.State == inState);
			if (zone != null)
				return zone;

			// The size of the content is the size of its window, the zone also holds its resize bar.
			zone = CreateZoneForContent(inState);
			if (inState == DockingState.Left || inState == DockingState.Right)
				zone.Width = inContent.DisplaySize.Width + resizeBarVector;
			else
				zone.Height = inContent.DisplaySize.Height + resizeBarVector;
			dockingContainer.Controls.Add(zone);
			ReorderZoneToOuterMost(zone);
			WindowZone outer = Zones.Where(z => z != zone && inOuterKeys.Any(key => z.GetContents().Contains(key)))
				.OrderBy(z => dockingContainer.Controls.IndexOf(z)).FirstOrDefault();
			if (outer != null)
				dockingContainer.Controls.SetChildIndex(zone, dockingContainer.Controls.IndexOf(outer));
			return zone;
		}

		private FloatingForm CreateFloatingForm(Point inLocation, Size inSize)
		{
			FloatingForm form = new FloatingForm(this, inLocation, inSize);
			floatingForms.Add(form);
			form.Show();
			return form;
		}

		internal void NotifyFloatingFormClosed(FloatingForm inForm)
		{
			floatingForms.Remove(inForm);
		}

		/// <summary>
		/// The area (in the container's client coordinates) the source may be resized in: the
		/// container less its auto-hide bars.
		/// </summary>
		public Rectangle InnerResizeRectangle(Control inSource)
		{
			Rectangle area = dockingContainer.DisplayRectangle;
			foreach (AutoHidePanel panel in autoHidePanels.Values)
			{
				if (!panel.Visible)
					continue;
				switch (panel.State)
				{
					case DockingState.Left:
						area = Rectangle.FromLTRB(Math.Max(area.Left, panel.Right), area.Top, area.Right, area.Bottom);
						break;
					case DockingState.Right:
						area = Rectangle.FromLTRB(area.Left, area.Top, Math.Min(area.Right, panel.Left), area.Bottom);
						break;
					case DockingState.Top:
						area = Rectangle.FromLTRB(area.Left, Math.Max(area.Top, panel.Bottom), area.Right, area.Bottom);
						break;
					case DockingState.Bottom:
						area = Rectangle.FromLTRB(area.Left, area.Top, area.Right, Math.Min(area.Bottom, panel.Top));
						break;
				}
			}
			return area;
		}

		/// <summary>Gives a new tab control of a window the look of the docked windows.</summary>
		public void OnTabControlCreated(TabControl inTabControl)
		{
			inTabControl.Font = tabControlFont;
			inTabControl.BackColor = backColor;
			inTabControl.ForeColor = inactiveTextColor;
		}

		#endregion

		#region Showing and hiding

		/// <summary>
		/// Shows the content where it was last: on its auto-hide bar if it was hidden from there,
		/// else at its docked or floating place as <see cref="DockedContent.Docked"/> says; docked on
		/// its side, or in a new floating form, when it has no such place yet.
		/// </summary>
		public void ShowContent(DockedContent inContent)
		{
			if (inContent.Visible)
				return;

			RestoreContent restore = inContent.CurrentRestore;
			if (restore == null)
			{
				DockingState state = inContent.Docked ? inContent.State : DockingState.Floating;
				if (state == DockingState.None || (inContent.Docked && state == DockingState.Floating))
					state = DockingState.Left;
				restore = new RestoreContentState(null, state, inContent);
			}
			restore.PerformRestore(this);
			UpdateHandles();
		}

		/// <summary>
		/// Hides the content unless a <see cref="ContentHiding"/> handler refuses; its place is
		/// recorded first. False when refused.
		/// </summary>
		public bool HideContent(DockedContent inContent)
		{
			if (!OnContentHiding(inContent))
				return false;
			HideContentRaw(inContent, true);
			OnContentHidden(inContent);
			return true;
		}

		/// <summary>Takes the content out of its window or auto-hide bar, recording its place first when asked, without asking or telling anyone.</summary>
		public void HideContentRaw(DockedContent inContent, bool inRecordsRestore)
		{
			if (inRecordsRestore)
				inContent.RecordRestore();

			if (inContent.AutoHidden)
				GetAutoHidePanelForState(inContent.State).RemoveContent(inContent);
			else if (inContent.ContentWindow != null)
				inContent.ContentWindow.Contents.Remove(inContent);
		}

		/// <summary>Asks the <see cref="ContentHiding"/> handlers whether the content may be hidden.</summary>
		public bool OnContentHiding(DockedContent inContent)
		{
			CancelEventArgs e = new CancelEventArgs();
			if (ContentHiding != null)
				ContentHiding(inContent, e);
			return !e.Cancel;
		}

		/// <summary>Tells the content it was hidden; one removed when hidden leaves the manager.</summary>
		public void OnContentHidden(DockedContent inContent)
		{
			inContent.OnHidden();
			if (inContent.IsRemovedWhenHidden)
				contents.Remove(inContent);
			UpdateHandles();
		}

		#endregion

		#region Auto-hide

		/// <summary>The auto-hide bar of the side; null for other states.</summary>
		public AutoHidePanel GetAutoHidePanelForState(DockingState inState)
		{
			AutoHidePanel panel;
			return autoHidePanels.TryGetValue(inState, out panel) ? panel : null;
		}

		/// <summary>Moves the contents, as one group, from their windows to the auto-hide bar of the side.</summary>
		public void AutoHideContents(DockedContentList inContents, DockingState inState)
		{
			AutoHidePanel panel = GetAutoHidePanelForState(inState);
			if (panel == null)
				return;
			RemoveShowingAutoHideWindows();
			foreach (DockedContent content in inContents)
			{
				// The docked place is kept, for unpinning.
				if (content.AutoHidden)
				{
					GetAutoHidePanelForState(content.State).RemoveContent(content);
				}
				else if (content.ContentWindow != null)
				{
					content.RecordRestore();
					content.ContentWindow.Contents.Remove(content);
				}
				content.Docked = true;
			}
			panel.AddContents(inContents);
			UpdateHandles();
		}

		/// <summary>Auto-hides those contents of the window on the window's side.</summary>
		public void AutoHideContentWindow(ContentWindow inContentWindow, DockedContentList inContents)
		{
			AutoHideContents(inContents, inContentWindow.State);
		}

		/// <summary>Slides back every auto-hidden window shown.</summary>
		public void RemoveShowingAutoHideWindows()
		{
			foreach (AutoHidePanel panel in autoHidePanels.Values)
				panel.RemoveShowingWindow();
		}

		#endregion

		#region Handles

		/// <summary>
		/// Shows the handle of each side that has contents: it shows them when none is shown, else it
		/// hides them.
		/// </summary>
		public void UpdateHandles()
		{
			foreach (DockingState state in new[] { DockingState.Left, DockingState.Right, DockingState.Bottom })
			{
				bool any = false;
				bool anyShown = false;
				foreach (DockedContent content in contents)
				{
					if (content.IsCentral || content.State != state)
						continue;
					any = true;
					if (content.Visible && !content.AutoHidden)
						anyShown = true;
				}

				Handle handle;
				handles.TryGetValue(state, out handle);
				if (!any)
				{
					if (handle != null)
						handle.Hide();
					continue;
				}
				if (handle == null)
				{
					handle = new Handle(state);
					handles.Add(state, handle);
				}
				handle.Show(!anyShown);
			}
		}

		#endregion

		#region Caption events

		private void caption_Close(object sender, EventArgs e)
		{
			ContentWindow window = ((WindowCaption)sender).ParentWindow;
			if (window != null)
				window.HideCurrentContent();
		}

		/// <summary>A double-click on the caption floats a docked window, or docks a floating one, back where it was.</summary>
		private void caption_Restore(object sender, EventArgs e)
		{
			ContentWindow window = ((WindowCaption)sender).ParentWindow;
			if (window == null || window.WindowZone == null)
				return;
			DockedContentList windowContents = new DockedContentList();
			windowContents.AddRange(window.Contents);
			foreach (DockedContent content in windowContents)
				content.RecordRestore();
			foreach (DockedContent content in windowContents)
			{
				content.Docked = !content.Docked;
				HideContentRaw(content, false);
				ShowContent(content);
			}
		}

		/// <summary>The pin button auto-hides a docked window, or docks an auto-hidden one back.</summary>
		private void caption_InvertAutoHide(object sender, EventArgs e)
		{
			ContentWindow window = ((WindowCaption)sender).ParentWindow;
			if (window == null)
				return;
			DockedContentList windowContents = new DockedContentList();
			windowContents.AddRange(window.Contents);
			if (window.WindowZone == null)
			{
				foreach (DockedContent content in windowContents)
					content.AutoHidden = false;
			}
			else
			{
				AutoHideContentWindow(window, windowContents);
			}
		}

		#endregion

		#region Contents

		private void contents_Inserted(object inSender, ListWithEvents<DockedContent>.InsertedEventArgs inEventArgs)
		{
			contents[inEventArgs.Index].DockingManager = this;
		}

		private void contents_Removed(object inSender, ListWithEvents<DockedContent>.RemovedEventArgs inEventArgs)
		{
			DockedContent content = inEventArgs.Object;
			if (content.Visible)
				HideContentRaw(content, false);
		}

		#endregion

		#region Layout XML

		/// <summary>
		/// Writes the layout: each content with its recorded places, the zones from the outermost in
		/// with their windows, the floating forms, the auto-hide groups and the handles.
		/// </summary>
		public void SaveConfigToXml(XmlTextWriter inWriter)
		{
			inWriter.WriteStartElement("DockingConfig");
			inWriter.WriteAttributeString("FormatVersion", FormatVersion.ToString(CultureInfo.InvariantCulture));

			inWriter.WriteStartElement("Contents");
			foreach (DockedContent content in contents)
			{
				inWriter.WriteStartElement("Content");
				inWriter.WriteAttributeString("Key", content.Key);
				inWriter.WriteAttributeString("Docked", content.Docked.ToString());
				inWriter.WriteAttributeString("State", content.State.ToString());
				inWriter.WriteAttributeString("DisplaySize", ConversionTools.SizeToString(content.DisplaySize));
				inWriter.WriteAttributeString("FloatingLocation", ConversionTools.PointToString(content.FloatingLocation));
				inWriter.WriteAttributeString("RestoresAutoHidden", content.RestoresAutoHidden.ToString());
				SaveRestoreToXml("DockedRestore", content.DockedRestore, inWriter);
				SaveRestoreToXml("FloatingRestore", content.FloatingRestore, inWriter);
				SaveRestoreToXml("AutoHideRestore", content.AutoHideRestore, inWriter);
				inWriter.WriteEndElement();
			}
			inWriter.WriteEndElement();

			inWriter.WriteStartElement("Zones");
			foreach (WindowZone zone in Zones.Reverse())
			{
				inWriter.WriteStartElement("Zone");
				inWriter.WriteAttributeString("State", zone.State.ToString());
				inWriter.WriteAttributeString("Size", ConversionTools.SizeToString(zone.Size));
				SaveWindowsToXml(zone, inWriter);
				inWriter.WriteEndElement();
			}
			inWriter.WriteEndElement();

			inWriter.WriteStartElement("FloatingForms");
			foreach (FloatingForm form in floatingForms)
			{
				if (form.Zone == null || !form.Visible)
					continue;
				inWriter.WriteStartElement("FloatingForm");
				inWriter.WriteAttributeString("Location", ConversionTools.PointToString(form.Location));
				inWriter.WriteAttributeString("Size", ConversionTools.SizeToString(form.Size));
				SaveWindowsToXml(form.Zone, inWriter);
				inWriter.WriteEndElement();
			}
			inWriter.WriteEndElement();

			inWriter.WriteStartElement("AutoHidePanels");
			foreach (AutoHidePanel panel in autoHidePanels.Values)
			{
				inWriter.WriteStartElement("AutoHidePanel");
				inWriter.WriteAttributeString("State", panel.State.ToString());
				foreach (ContentWindow window in panel.ContentWindows)
					ContentKeys(window).SaveToXml("Group", inWriter);
				inWriter.WriteEndElement();
			}
			inWriter.WriteEndElement();

			inWriter.WriteStartElement("Handles");
			foreach (Handle handle in handles.Values)
				handle.SaveToXml(inWriter);
			inWriter.WriteEndElement();

			inWriter.WriteEndElement();
		}

		/// <summary>
		/// Puts back the layout <see cref="SaveConfigToXml"/> wrote: every content is hidden first,
		/// then the zones, floating forms and auto-hide groups are made again with the contents known
		/// by their keys; contents no longer known are skipped. The next node must be the
		/// "DockingConfig" element.
		/// </summary>
		public void LoadConfigFromXml(XmlTextReader inReader)
		{
			inReader.WhitespaceHandling = WhitespaceHandling.None;
			ReadElement(inReader, "DockingConfig");
			int formatVersion = int.Parse(inReader.GetAttribute("FormatVersion"), CultureInfo.InvariantCulture);

			RemoveShowingAutoHideWindows();
			foreach (DockedContent content in contents.ToArray())
				HideContentRaw(content, false);

			if (ReadElement(inReader, "Contents"))
			{
				while (ReadChild(inReader, "Content"))
				{
					// A content no longer known is read into a content of its own, which is then dropped.
					DockedContent content = contents[inReader.GetAttribute("Key")] ?? new DockedContent(null, inReader.GetAttribute("Key"), DockedContentVisibility.Visible, null);
					content.Docked = bool.Parse(inReader.GetAttribute("Docked"));
					content.State = (DockingState)Enum.Parse(typeof(DockingState), inReader.GetAttribute("State"));
					content.DisplaySize = ConversionTools.StringToSize(inReader.GetAttribute("DisplaySize"));
					content.FloatingLocation = ConversionTools.StringToPoint(inReader.GetAttribute("FloatingLocation"));
					content.RestoresAutoHidden = bool.Parse(inReader.GetAttribute("RestoresAutoHidden"));
					content.DockedRestore = LoadRestoreFromXml("DockedRestore", inReader, formatVersion, content);
					content.FloatingRestore = LoadRestoreFromXml("FloatingRestore", inReader, formatVersion, content);
					content.AutoHideRestore = LoadRestoreFromXml("AutoHideRestore", inReader, formatVersion, content);
					ReadEndElement(inReader);
				}
			}

			if (ReadElement(inReader, "Zones"))
			{
				while (ReadChild(inReader, "Zone"))
				{
					WindowZone zone = CreateZoneForContent((DockingState)Enum.Parse(typeof(DockingState), inReader.GetAttribute("State")));
					zone.Size = ConversionTools.StringToSize(inReader.GetAttribute("Size"));
					dockingContainer.Controls.Add(zone);
					// Zones come from the outermost in, so each new one goes inside the ones before.
					ReorderZoneToInnerMost(zone);
					LoadWindowsFromXml(zone, inReader, formatVersion);
				}
			}

			if (ReadElement(inReader, "FloatingForms"))
			{
				while (ReadChild(inReader, "FloatingForm"))
				{
					FloatingForm form = CreateFloatingForm(ConversionTools.StringToPoint(inReader.GetAttribute("Location")), ConversionTools.StringToSize(inReader.GetAttribute("Size")));
					LoadWindowsFromXml(form.Zone, inReader, formatVersion);
					if (form.Zone.IsDisposed)
						form.Close();
				}
			}

			if (ReadElement(inReader, "AutoHidePanels"))
			{
				while (ReadChild(inReader, "AutoHidePanel"))
				{
					AutoHidePanel panel = GetAutoHidePanelForState((DockingState)Enum.Parse(typeof(DockingState), inReader.GetAttribute("State")));
					if (inReader.IsEmptyElement)
						continue;
					StringList keys = new StringList();
					while (true)
					{
						if (!inReader.Read())
							throw new ArgumentException("Could not read in next expected node");
						if (inReader.NodeType == XmlNodeType.EndElement)
							break;
						keys.Clear();
						ReadStringList(inReader, keys);
						DockedContentList group = KnownContents(keys);
						if (group.Count > 0)
							panel.AddContents(group);
					}
				}
			}

			if (ReadElement(inReader, "Handles"))
			{
				// Each handle reads its own element, which leaves the reader on the node after it.
				if (!inReader.Read())
					throw new ArgumentException("Could not read in next expected node");
				while (inReader.NodeType != XmlNodeType.EndElement)
				{
					DockingState state = (DockingState)Enum.Parse(typeof(DockingState), inReader.GetAttribute("DockState"));
					Handle handle;
					if (!handles.TryGetValue(state, out handle))
					{
						handle = new Handle(state);
						handles.Add(state, handle);
					}
					handle.Clear();
					ReadHandle(handle, inReader, formatVersion);
				}
			}

			ReadEndElement(inReader);
			UpdateHandles();
		}

		private void SaveWindowsToXml(WindowZone inZone, XmlTextWriter inWriter)
		{
			foreach (ContentWindow window in inZone.ContentWindows)
			{
				inWriter.WriteStartElement("Window");
				inWriter.WriteAttributeString("Ratio", window.RatioInZone.ToString(CultureInfo.InvariantCulture));
				DockedContent selected = window.SelectedContent;
				inWriter.WriteAttributeString("Selected", selected != null ? selected.Key : string.Empty);
				ContentKeys(window).SaveToXml("Contents", inWriter);
				inWriter.WriteEndElement();
			}
		}

		private void LoadWindowsFromXml(WindowZone inZone, XmlTextReader inReader, int inFormatVersion)
		{
			if (inReader.IsEmptyElement)
				return;
			while (ReadChild(inReader, "Window"))
			{
				decimal ratio = decimal.Parse(inReader.GetAttribute("Ratio"), CultureInfo.InvariantCulture);
				string selectedKey = inReader.GetAttribute("Selected");
				StringList keys = new StringList();
				keys.LoadFromXml("Contents", inReader);
				ReadEndElement(inReader);

				DockedContentList windowContents = KnownContents(keys);
				if (windowContents.Count == 0)
					continue;
				ContentWindow window = CreateContentWindow(windowContents[0].IsCentral);
				foreach (DockedContent content in windowContents)
					window.Contents.Add(content);
				inZone.SuppressReposition();
				inZone.ContentWindows.Add(window);
				inZone.ModifyWindowSpace(window, ratio);
				DockedContent selected = contents[selectedKey];
				if (selected != null && window.Contents.Contains(selected))
					window.BringContentToFront(selected);
			}
			// An empty zone (all its contents unknown) goes away.
			if (inZone.ContentWindows.Count == 0)
			{
				Tools.RemoveControl(inZone.Parent, inZone);
				inZone.Dispose();
			}
		}

		/// <summary>The known contents of the keys, left out when hidden elsewhere in the layout already shown.</summary>
		private DockedContentList KnownContents(StringList inKeys)
		{
			DockedContentList known = new DockedContentList();
			foreach (string key in inKeys)
			{
				DockedContent content = contents[key];
				if (content != null && !content.Visible)
					known.Add(content);
			}
			return known;
		}

		private static StringList ContentKeys(ContentWindow inWindow)
		{
			StringList keys = new StringList();
			foreach (DockedContent content in inWindow.Contents)
				keys.Add(content.Key);
			return keys;
		}

		private static void SaveRestoreToXml(string inName, RestoreContent inRestore, XmlTextWriter inWriter)
		{
			inWriter.WriteStartElement(inName);
			if (inRestore != null)
				inRestore.SaveToXml(inWriter);
			inWriter.WriteEndElement();
		}

		private static RestoreContent LoadRestoreFromXml(string inName, XmlTextReader inReader, int inFormatVersion, DockedContent inContent)
		{
			if (!ReadElement(inReader, inName))
				return null;
			RestoreContent restore = RestoreContent.LoadFromXml(inReader, inFormatVersion, inContent);
			ReadEndElement(inReader);
			return restore;
		}

		/// <summary>Handle reads from the node before its element; the reader is on that element here, so it gets a reader over it.</summary>
		private static void ReadHandle(Handle inHandle, XmlTextReader inReader, int inFormatVersion)
		{
			using (XmlTextReader handleReader = new XmlTextReader(new System.IO.StringReader(inReader.ReadOuterXml())))
			{
				handleReader.WhitespaceHandling = WhitespaceHandling.None;
				inHandle.LoadFromXml(handleReader, inFormatVersion);
			}
		}

		private static void ReadStringList(XmlTextReader inReader, StringList ioKeys)
		{
			if (inReader.IsEmptyElement)
				return;
			while (inReader.Read() && inReader.NodeType != XmlNodeType.EndElement)
				ioKeys.Add(inReader.ReadString());
		}

		/// <summary>Reads the next node, which must be the element inName; true when it has children.</summary>
		private static bool ReadElement(XmlTextReader inReader, string inName)
		{
			if (!inReader.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (inReader.NodeType != XmlNodeType.Element || inReader.Name != inName)
				throw new ArgumentException("Node '" + inName + "' expected but not found");
			return !inReader.IsEmptyElement;
		}

		/// <summary>Reads the next node: true on a child element inName, false on the end of the parent.</summary>
		private static bool ReadChild(XmlTextReader inReader, string inName)
		{
			if (!inReader.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (inReader.NodeType == XmlNodeType.EndElement)
				return false;
			if (inReader.Name != inName)
				throw new ArgumentException("Node '" + inName + "' expected but not found");
			return true;
		}

		private static void ReadEndElement(XmlTextReader inReader)
		{
			if (!inReader.Read() || inReader.NodeType != XmlNodeType.EndElement)
				throw new ArgumentException("End of node expected but not found");
		}

		#endregion
	}
}
