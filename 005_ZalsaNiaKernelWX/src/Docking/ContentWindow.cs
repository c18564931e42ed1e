/*
 * Hosts a set of docked contents as pages of one tab control and keeps the tab pages, the captions
 * and the content objects in step. Changes to the contents list go through its Inserted, Removed
 * and Clearing events, which add or remove pages, hook each content's PropertyChanged and dispose
 * the window once it holds nothing. Whenever a page is selected, that content's title, buttons,
 * caption bar and auto-hide image are pushed to every WindowCaption in the list. Dragging a tab
 * removes only its page and hands the content to a Redocker. Ending the drag unhandled, cancelling
 * it, or pressing Escape (seen through a message filter registered when the control is created)
 * puts the page back at its old index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.Diagnostics;

using SizeF = System.Drawing.SizeF;
using System.ComponentModel;
using System.Linq;

namespace ZalsaNia.Kernel.WX.Docking
{
    [ToolboxItem(false)]
    internal sealed class ContentWindow: UserControl, IDragAreaSource, IMessageFilter
    {
		#region Members
		/// <summary>
		/// Taken from the application window at construction and used for fonts, colours, locking
		/// flags and for hiding and showing content.
		/// </summary>
		private DockingManager dockingManager;
        /// <summary>
        /// The authoritative list of contents; tab pages are created and removed only in reaction
        /// to its events.
        /// </summary>
        private DockedContentList contents;
        private TabControl tabControl;
        private DockingState state;
        private WindowZone windowZone;
        private string fullTitle;
        /// <summary>
        /// Every caption in this list gets its parent window and zone set on insert and cleared on
        /// removal or clearing, and receives each title, button and focus notification.
        /// </summary>
        private ListWithEvents<WindowCaption> windowCaptions;
        /// <summary>
        /// Specifies the ratio that this window occupies in its zone.
        /// </summary>
        private decimal ratioInZone;
        /// <summary>
        /// Specifies the minimal size in the zone.
        /// </summary>
        private Size minimalSize;
        /// <summary>
        /// Checked at drag start; when false a tab drag does nothing.
        /// </summary>
        private bool redockAllowed;
        /// <summary>
        /// True while captions are shown (ShowDetails) and false after HideDetails; while false,
        /// caption-bar requests are stored but not forwarded.
        /// </summary>
        private bool floatingCaption;
        /// <summary>
        /// Last caption-bar visibility asked for by the selected content, remembered so ShowDetails
        /// can re-apply a hidden bar.
        /// </summary>
        private bool contentCaption;
        #endregion Members

        #region Accessors

        public DockingManager DockingManager
        {
            get { return dockingManager; }
        }

        public DockedContentList Contents
        {
            get { return contents; }
            set { contents = value; }
        }

        /// <summary>
        /// Returns the content behind the selected tab, or null when no tab is selected.
        /// </summary>
        public DockedContent SelectedContent
        {
            get
            {
                TabPage page = tabControl.SelectedTab;
                if (page != null)
                    return page.DockedContent;
                
                return null;
            }
        }

        public TabControl TabControl
        {
            get { return tabControl; }
        }

        /// <summary>
        /// Setting the same value is a no-op; a new value is forwarded to every caption so they can
        /// restyle.
        /// </summary>
        public DockingState State
        {
            get { return state; }
            set
            {
                if (state == value) return;

                state = value;
                // Tell the captions so they can update their appearance
                foreach (WindowCaption wc in this.windowCaptions)
                {
                    wc.ParentStateChanged(state);
                }
            }
        }

        /// <summary>
        /// Captions get the new zone before WindowZoneChanged fires, so listeners see consistent
        /// captions; an unchanged value raises nothing.
        /// </summary>
        public WindowZone WindowZone
        {
            get { return windowZone; }
            set 
            { 
                if (windowZone == value) return;
                windowZone = value;

                // Change the zone of the captions
                foreach (WindowCaption wc in this.windowCaptions)
                {
                    wc.ParentZone = windowZone;
                }
                OnWindowZoneChanged(EventArgs.Empty);
            }
        }

        public ListWithEvents<WindowCaption> WindowCaptions
        {
            get { return windowCaptions; }
            set { windowCaptions = value; }
        }

        public decimal RatioInZone
        {
            get { return ratioInZone; }
            set { ratioInZone = value; }
        }

        public Size MinimalSize
        {
            get { return minimalSize; }
            set { minimalSize = value; }
        }

        /// <summary>
        /// Only set through NotifyFullTitleText, which updates the captions first; FullTitleChanged
        /// fires only when the text actually differs.
        /// </summary>
        public string FullTitle
        {
            get { return fullTitle; }
            private set 
            { 
                if (fullTitle == value) return;
                fullTitle = value;
                OnFullTitleChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Tells if the docked content is allowed to be moved by the user
        /// </summary>
        public bool RedockAllowed
        {
            get { return redockAllowed; }
            set { redockAllowed = value; }
        }

        #endregion
		#region Events
		public event EventHandler WindowZoneChanged;
        public event EventHandler FullTitleChanged;
		#endregion Events

		/// <summary>
		/// Selects the first page whose content is inContent; nothing happens if no page matches.
		/// </summary>
		public void BringContentToFront(DockedContent inContent)
        {
            foreach (TabPage tp in this.tabControl.TabPages)
            {
                if (tp.DockedContent == inContent)
                {
                    this.tabControl.SelectedTab = tp;
                    break;
                }
            }
        }

        #region Constructor

        /// <summary>
        /// Wraps to the first page after the last one: with 3 pages and index 2 selected, i becomes
        /// 0. The selection moves only if the target content has a control that can take focus.
        /// </summary>
        public void SelectNextContent()
        {
            int i = tabControl.SelectedIndex < tabControl.TabPages.Count - 1 ? tabControl.SelectedIndex + 1 : 0;

            DockedContent dockedContent = tabControl.TabPages[i].DockedContent;
            if (dockedContent.Control != null)
                if (dockedContent.Control.CanSelect)
                    tabControl.SelectedIndex = i;
        }

        /// <summary>
        /// Wraps to the last page before the first: with 3 pages and index 0 selected, i becomes 2.
        /// Same focusability check as SelectNextContent.
        /// </summary>
        public void SelectPreviousContent()
        {
            int i = tabControl.SelectedIndex > 0 ? tabControl.SelectedIndex - 1 : tabControl.TabPages.Count - 1;

            DockedContent dockedContent = tabControl.TabPages[i].DockedContent;
            if (dockedContent.Control != null)
                if (dockedContent.Control.CanSelect)
                    tabControl.SelectedIndex = i;
        }

        /// <summary>
        /// Hides the selected content through the docking manager and returns false, leaving the
        /// selection alone, if the manager refuses. The follow-up index is worked out from the page
        /// count before hiding: with 3 pages and index 2 selected, newIndex is 0. With a single
        /// page there is no follow-up, so focus goes to the docking container instead.
        /// </summary>
        internal bool HideCurrentContent()
        {
            TabPage currentPage = tabControl.SelectedTab;
            int count = tabControl.TabPages.Count;
            int currentIndex = tabControl.SelectedIndex;
            int newIndex = -1;

            if (count > 1)
            {
                newIndex = currentIndex + 1;
                if (newIndex == count)
                    newIndex = 0;
            }
            
            if (currentPage != null)
            {
                DockedContent currentContent = currentPage.DockedContent;
                if (!DockingManager.HideContent(currentContent))
                    return false;
            }

            if (newIndex != -1)
            {
                tabControl.SelectedIndex = newIndex;
            }
            else
            {
                DockingManager.DockingContainer.Focus();
            }
            return true;
        }


        public ContentWindow(): this(false) { }

        /// <summary>
        /// inCentral makes the tab control central, with tabs on the top edge; otherwise tabs sit
        /// on the bottom edge. The list handlers must be attached before any content is added, or
        /// pages would not be created.
        /// </summary>
        public ContentWindow(bool inCentral )
        {
            this.dockingManager = Application.Window.DockingManager;
            this.state = DockingState.Floating;
            this.windowZone = null;
            // A new window claims the whole of its zone (100) until the zone sets another ratio.
            this.ratioInZone = 100M;
            // Minimum width of 200 pixels and no minimum height.
            this.minimalSize = new Size(200, 000);
            this.fullTitle = string.Empty;

            this.redockAllowed = true;
            this.floatingCaption = true;
            this.contentCaption = true;
            // First create a container for our contents & telling it to
            // notify us if it changes
            this.Margin = new Padding(0);
            this.contents = new DockedContentList();
            this.contents.Clearing += new EventHandler(this.contents_Clearing);
            this.contents.Inserted += new ListWithEvents<DockedContent>.InsertedEventHandler(this.contents_Inserted);
            this.contents.Removed += new ListWithEvents<DockedContent>.RemovedEventHandler(this.contents_Removed);

            // Create the window captions
            this.windowCaptions = new ListWithEvents<WindowCaption>();
            this.windowCaptions.Clearing += new EventHandler(this.windowCaptions_Clearing);
            windowCaptions.Inserted += new ListWithEvents<WindowCaption>.InsertedEventHandler(this.windowCaptions_Inserted);
            windowCaptions.Removing += new ListWithEvents<WindowCaption>.RemovingEventHandler(this.windowCaptions_Removing);

            // Create a tab control to hold the contents
            this.tabControl = new TabControl(inCentral);
            this.tabControl.TabsEdge = inCentral ? Edge.Top : Edge.Bottom;
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.ShowsCloseButton = false;
            // The tab strip stays hidden while only one page is present.
            this.tabControl.HideTabsMode = TabControl.HideTabsModes.HideWithOnePage;
            this.tabControl.Enter += new EventHandler(tabControl_Enter);
            this.tabControl.Leave += new EventHandler(tabControl_Leave);
            this.tabControl.SelectedPageChanged += new EventHandler(tabControl_SelectedPageChanged);
            this.tabControl.PageDragStart += new MouseEventHandler(tabControl_PageDragStart);
            this.tabControl.PageDragMove += new MouseEventHandler(tabControl_PageDragMove);
            this.tabControl.PageDragEnd += new MouseEventHandler(tabControl_PageDragEnd);
            this.tabControl.PageDragCancel += new MouseEventHandler(this.tabControl_PageDragQuit);
            this.tabControl.LeftDoubleClickTab += new TabControl.DoubleClickTabHandler(this.tabControl_LeftDoubleClickTab);
            this.tabControl.Font = this.dockingManager.TabControlFont;
            this.tabControl.BackColor = this.dockingManager.BackColor;
            this.tabControl.ForeColor = this.dockingManager.InactiveTextColor;

            // Let the DockingManager know about the new tab control so it can
            // paint it correctly
            this.dockingManager.OnTabControlCreated(this.tabControl);
            this.Controls.Add(this.tabControl);
        }
        #endregion

        #region Notification Handlers
		#region contents_ZZZ
		/// <summary>
		/// Clears every page first, then detaches each content from this window and unhooks its
		/// handler, blanks the title, and disposes the window. Disposing runs the Dispose override
		/// below, which removes the window from its zone or parent.
		/// </summary>
		private void contents_Clearing(object sender, EventArgs e)
        {
            this.tabControl.TabPages.Clear();

            foreach (DockedContent content in this.contents)
            {
                content.ContentWindow = null;
                content.PropertyChanged -= new DockedContent.PropertyChangeHandler(this.content_PropertyChanged);
            }
            this.NotifyFullTitleText("");
            base.Dispose();
        }

        /// <summary>
        /// A window getting its first content takes that content's display size. Central content is
        /// itself a TabPage and is inserted directly; other content is wrapped in a new TabPage.
        /// The page goes at the same index as in the list and becomes selected.
        /// </summary>
        private void contents_Inserted(object sender, ListWithEvents<DockedContent>.InsertedEventArgs inEventArgs)
        {
            ListWithEvents<DockedContent> contents = sender as ListWithEvents<DockedContent>;
            DockedContent content = contents[inEventArgs.Index];
            
            if (contents.Count == 1)
            {
                Size = content.DisplaySize;
            }

            // Get notified for property changes
            content.ContentWindow = this;
            content.PropertyChanged += new DockedContent.PropertyChangeHandler(this.content_PropertyChanged);

            // Create a page for the content
            TabPage page = content.IsCentral ? (TabPage)content.Control : new TabPage( content );
            
            // Must set this so context menu is correct
            page.ShowsHideContextMenu = true;
            
            // Ok add it
            this.tabControl.TabPages.Insert(inEventArgs.Index, page);
            this.tabControl.SelectedIndex = inEventArgs.Index;
        }

        /// <summary>
        /// The page is found by its content rather than by index. Once the list is empty the window
        /// disposes itself, which also takes it out of its zone or parent.
        /// </summary>
        private void contents_Removed(object sender, ListWithEvents<DockedContent>.RemovedEventArgs inEventArgs)
        {
            DockedContent content = inEventArgs.Object as DockedContent;
            
            if (content == null) return;

            content.ContentWindow = null;
            content.PropertyChanged -= new DockedContent.PropertyChangeHandler(this.content_PropertyChanged);

            foreach (TabPage tabPage in this.tabControl.TabPages)
            {
                if (tabPage.DockedContent == content)
                {
                    // Remove it from tabControl
                    this.tabControl.TabPages.Remove(tabPage);
                    // And we're Done
                    break;
                }
            }

            // Remove this window from its display
            // if we're the last content
            if (contents.Count == 0)
            {
                this.Dispose();
            }
        }
		
		/// <summary>
		/// Property changes for content that has no page here are ignored. Title goes straight to
		/// the page. FullTitle, caption bar, close button and pin button are forwarded to the
		/// captions only when the page is selected, because the captions always show the selected
		/// content.
		/// </summary>
		private void content_PropertyChanged(DockedContent inContent, DockedContent.Property inProperty)
        {
            TabPage page = this.tabControl.TabPages.FirstOrDefault(t => t.DockedContent == inContent);
			if(page == null)	return;
			
			switch(inProperty)
			{
				case DockedContent.Property.Control:
					{
						// When the new control is a DocumentWindow, it is inserted as a page at
						// the old page's index, which moves the old page one place right, and the
						// old page is then told to remove itself. Any other control simply
						// replaces the page's control.
						int index = this.tabControl.TabPages.IndexOf(page);
						DocumentWindow document = inContent.Control as DocumentWindow;
						if(index != -1 && document != null)
						{
							this.tabControl.TabPages.Insert(index, document);
							((DocumentWindow)page).NotifyRemove();
						}
						else
						{
							page.Control = inContent.Control;
						}
					}
                    break;
					
				case DockedContent.Property.Title:
                    page.Title = inContent.Title;
                    break;
					
				case DockedContent.Property.FullTitle:
                    if (this.tabControl.SelectedTab == page)
                    {
                        this.NotifyFullTitleText(inContent.FullTitle);
                    }
                    break;
					
				case DockedContent.Property.CaptionBar:
                    if (this.tabControl.SelectedTab == page)
                    {
                        DockedContent c = page.DockedContent;
                        this.NotifyShowCaptionBar(c.CaptionBar);
                    }
                    break;
					
				case DockedContent.Property.CloseButton:
                    if (this.tabControl.SelectedTab == page)
                    {
                        DockedContent c = page.DockedContent;
                        this.ShowCloseButton(c.CloseButton);
                    }
                    break;
					
				case DockedContent.Property.PinButton:
                    if (this.tabControl.SelectedTab == page)
                    {
                        DockedContent c = page.DockedContent;
                        this.ShowPinButton(c.PinButton);
                    }
                    break;
					
				case DockedContent.Property.ImageList:
                case DockedContent.Property.ImageIndex:
                    // Not supported
                    break;
			}
        }
        #endregion
		#region windowCaptions_ZZZ
        /// <summary>
        /// Caption handlers keep each caption's parent window and zone pointing at this window only
        /// while the caption is in the list.
        /// </summary>
        private void windowCaptions_Clearing(object sender, EventArgs e)
        {
            foreach (WindowCaption wc in this.windowCaptions)
            {
                wc.ParentWindow = null;
                wc.ParentZone = null;
            }
        }

        private void windowCaptions_Inserted(object inSender, ListWithEvents<WindowCaption>.InsertedEventArgs inEventArgs)
        {
            ListWithEvents<WindowCaption> captions = inSender as ListWithEvents<WindowCaption>;
            WindowCaption wc = captions[inEventArgs.Index];

            wc.ParentWindow = this;
            wc.ParentZone = this.windowZone;
        }

        private void windowCaptions_Removing(object inSender, ListWithEvents<WindowCaption>.RemovingEventArgs inEventArgs)
        {
            ListWithEvents<WindowCaption> captions = inSender as ListWithEvents<WindowCaption>;
            WindowCaption wc = captions[inEventArgs.Index];

            wc.ParentWindow = null;
            wc.ParentZone = null;
        }
        #endregion
		#endregion

		/// <summary>
		/// Captions are updated before FullTitle is set, so FullTitleChanged listeners see captions
		/// that already match.
		/// </summary>
		internal void NotifyFullTitleText(string inTitle)
        {
            foreach (WindowCaption wd in this.windowCaptions)
            {
                wd.NotifyFullTitleText(inTitle);
            }
            this.FullTitle = inTitle;
        }

        public void NotifyAutoHideImage(bool inAutoHidden)
        {
            foreach (WindowCaption wc in this.windowCaptions)
            {
                wc.NotifyAutoHideImage(inAutoHidden);
            }
        }

        /// <summary>
        /// The request is always remembered in contentCaption but reaches the captions only while
        /// floatingCaption is true.
        /// </summary>
        public void NotifyShowCaptionBar(bool show)
        {
            contentCaption = show;
            if (floatingCaption)
            {
                foreach (WindowCaption wc in this.windowCaptions)
                {
                    wc.NotifyShowCaptionBar(show);
                }
            }
        }

        public void ShowCloseButton(bool show)
        {
            foreach (WindowCaption wc in this.windowCaptions)
            {
                wc.ShowsCloseButton = show;
            }
        }

        public void ShowPinButton(bool show)
        {
            foreach (WindowCaption wc in this.windowCaptions)
            {
                wc.ShowsPinButton = show;
            }
        }

        public void NotifyContentGotFocus()
        {
            foreach (WindowCaption wc in this.windowCaptions)
            {
                wc.WindowGotFocus();
            }
        }

        public void NotifyContentLostFocus()
        {
            foreach (WindowCaption wc in this.windowCaptions)
            {
                wc.WindowLostFocus();
            }
        }

        public void NotifyWindowCaptionGotFocus(WindowCaption wd)
        {
        }

        public void NotifyWindowCaptionLostFocus(WindowCaption wd)
        {
            NotifyContentLostFocus();
        }

        /// <summary>
        /// Hides every caption and stops caption-bar requests from reaching them until ShowDetails.
        /// </summary>
        public void HideDetails()
        {
            foreach (WindowCaption wc in this.windowCaptions)
            {
                wc.Hide();
            }
            this.floatingCaption = false;
        }

        /// <summary>
        /// Calling Show on the captions can bring back a bar the content asked to hide. If the last
        /// request was to hide it, that request is sent again.
        /// </summary>
        public void ShowDetails()
        {
            foreach (WindowCaption wc in this.windowCaptions)
            {
                wc.Show();
            }

            this.floatingCaption = true;
            if (!this.contentCaption)
                NotifyShowCaptionBar(contentCaption);
        }

        private void OnFullTitleChanged(EventArgs e)
        {
            if (FullTitleChanged != null)
                FullTitleChanged(this, e);
        }

        private void OnWindowZoneChanged(EventArgs e)
        {
            if (WindowZoneChanged != null)
                WindowZoneChanged(this, e);
        }

        /// <summary>
        /// Delegates to the zone; throws when the window is not in a zone, because the restore
        /// record is built by the zone.
        /// </summary>
        public RestoreContent RecordRestore(DockedContent inContent)
        {
            if (this.WindowZone == null)
            {
                throw new Exception("A WindowZone is required for saving restore.");
            }

            return this.WindowZone.RecordRestore(this, inContent);
        }

        #region Overriden Methods
		/// <summary>
		/// Registers this control as a message filter so PreFilterMessage can catch Escape during a
		/// drag. It goes on the application window's child-filter list when that window contains
		/// this control, otherwise on the process-wide list; Dispose removes it from the same
		/// place.
		/// </summary>
		protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if(Application.Window.Contains(this)) { Application.Window.AddChildControlMessageFilter(this); }
			else { System.Windows.Forms.Application.AddMessageFilter(this); }
         }

        /// <summary>
        /// On disposal the window leaves its zone's ContentWindows list, or its parent when it has
        /// no zone, and stops listening to the contents list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(Application.Window.ContainsChildControlMessageFilter(this)) { Application.Window.RemoveChildControlMessageFilter(this); }
				else { System.Windows.Forms.Application.RemoveMessageFilter(this); }
             
                if (this.WindowZone != null)
                {
                    this.WindowZone.ContentWindows.Remove(this);
                }
                else
                {
                    Tools.RemoveControl(Parent, this);
                }

                contents.Clearing -= new EventHandler(this.contents_Clearing);
                contents.Inserted -= new ListWithEvents<DockedContent>.InsertedEventHandler(this.contents_Inserted);
                contents.Removed -= new ListWithEvents<DockedContent>.RemovedEventHandler(this.contents_Removed);
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Zone Docking

        /// <summary>
        /// An empty tab control clears the title. Otherwise every caption-related setting of the
        /// selected content is pushed to the captions, and its control is invalidated so it
        /// repaints.
        /// </summary>
        private void tabControl_SelectedPageChanged(object sender, EventArgs e)
        {
            if (this.tabControl == null) return;

            if (this.tabControl.TabPages.Count == 0)
            {
                NotifyFullTitleText(string.Empty);
                return;
            }

            TabPage tp = this.tabControl.SelectedTab;
            if (tp != null)
            {
                DockedContent c = tp.DockedContent;

                NotifyAutoHideImage(c.AutoHidden);
                ShowCloseButton(c.CloseButton);
                ShowPinButton(c.PinButton);
                NotifyFullTitleText(c.FullTitle);
                NotifyShowCaptionBar(c.CaptionBar);

                if (c.Control != null) c.Control.Invalidate();
            }
        }

        void tabControl_Enter(object sender, EventArgs e)
        {
            NotifyContentGotFocus();
        }

        void tabControl_Leave(object sender, EventArgs e)
        {
            NotifyContentLostFocus();
        }
        #endregion

        #region IDragAreaSource Members

        /// <summary>
        /// Adds one drop target for a redock drag. isSender is true when the drag began in this
        /// window; if that content is then no longer in Contents, a null area is added so dropping
        /// back here stays possible without docking. rectangle2 is always the whole window on
        /// screen. rectangle1 is a strip of the zone inset by 70 pixels on the side facing the
        /// interior and by 70 at both ends. For a Left window 300 pixels tall it is 160 pixels tall
        /// and starts 70 pixels in from the zone's left edge. Other states keep rectangle1 as the
        /// whole window.
        /// </summary>
        public void AddDragAreas(Redocker inRedocker, DragAreaList ioDragAreas)
        {
            bool isSender = false;
            bool isNullArea = false;

            if (inRedocker.ContentWindow != null && inRedocker.ContentWindow == this)
            {
                isSender = true;
            }

            if (isSender && !this.Contents.Contains(inRedocker.Content))
            {
                // Ensure that we can always add back to source window
                isNullArea = true;
            }

            WindowZone windowZone = this.WindowZone;
            Rectangle zoneRectangle = windowZone.RectangleToScreen(windowZone.ClientRectangle);
            Rectangle windowRectangle = this.RectangleToScreen(this.ClientRectangle);
            Rectangle rectangle1 = windowRectangle;
            Rectangle rectangle2 = windowRectangle;
            switch (this.State)
            {
                case DockingState.Left:
                    rectangle1 = new Rectangle(zoneRectangle.Left + 70, windowRectangle.Top + 70, zoneRectangle.Width - 70, windowRectangle.Height - 140);
                    break;
                case DockingState.Right:
                    rectangle1 = new Rectangle(zoneRectangle.Left, windowRectangle.Top + 70, zoneRectangle.Width - 70, windowRectangle.Height - 140);
                    break;
                case DockingState.Top:
                    rectangle1 = new Rectangle(windowRectangle.Left + 70, zoneRectangle.Top + 70, windowRectangle.Width - 140, zoneRectangle.Height - 70);
                    break;
                case DockingState.Bottom:
                    rectangle1 = new Rectangle(windowRectangle.Left + 70, zoneRectangle.Top, windowRectangle.Width - 140, zoneRectangle.Height - 70);
                    break;
            }

            if (isNullArea)
            {
                ioDragAreas.Add(new DragAreaNull(rectangle1));
            }
            else
            {
                ioDragAreas.Add(new DragAreaContentWindow(rectangle1, rectangle2, this, isSender));
            }
        }
        #endregion

        /// <summary>
        /// Ignored while the manager locks windows. A central page is pulled out of this window,
        /// marked undocked and moved into the active document tab group, which is selected and its
        /// form activated. Activation notifications are suppressed only around the removal. Other
        /// content records its restore point, flips Docked, and is hidden and shown again so the
        /// manager places it according to the new flag.
        /// </summary>
        private void tabControl_LeftDoubleClickTab(TabControl inTabControl, TabPage inTabPage)
        {
            if (this.DockingManager.LocksWindows || this.DockingManager.ForceLockDockedWindows) return;

            DockedContent theDockedContent = inTabPage.DockedContent;
            if (this.TabControl.IsCentral)
            {
                TabPage.CanNotifyActivated = false;
                theDockedContent.ContentWindow.Contents.Remove(theDockedContent);
                TabPage.CanNotifyActivated = true;
                theDockedContent.Docked = false;
                TabControl theTabControl = Application.Window.ActiveDocumentTabGroupLeaf.TabControl;
                TabPage theTabPage = (TabPage)theDockedContent.Control;
                theTabControl.TabPages.Add(theTabPage);
                theTabControl.SelectedTab = theTabPage;
                theTabControl.FindForm().Activate();
            }
            else
            {
                theDockedContent.RecordRestore();
                theDockedContent.Docked = ! theDockedContent.Docked;
                this.DockingManager.HideContentRaw(theDockedContent, false);
                this.DockingManager.ShowContent(theDockedContent);
            }
        }

		#region Members
		/// <summary>
		/// Index the dragged page had before removal; RestoreDraggingPage puts it back there.
		/// </summary>
		private int dragPageIndex;
		#endregion Members
		/// <summary>
		/// Only the tab page is removed; the content stays in Contents. Activation notifications
		/// are suppressed so the removal does not report another page as activated. The Redocker is
		/// created after the refresh, so it starts with the tab strip already redrawn without the
		/// page.
		/// </summary>
		private void tabControl_PageDragStart(object sender, MouseEventArgs e)
        {
            if (this.DockingManager.LocksWindows || this.DockingManager.ForceLockDockedWindows || ! this.RedockAllowed) return;

            TabPage dragTabPage = this.tabControl.SelectedTab;
            DockedContent dragContent = dragTabPage.DockedContent;

            // Keep a note of which page it is, so we can give users a cancel option
            // by just dragging back.
            this.dragPageIndex = this.tabControl.TabPages.IndexOf(dragTabPage);

            // Remove it from the tabdisplay, not the content or the display
            // The TabDisplay will be automatically invalidated by the removal so it'll draw itself correctly
            TabPage.CanNotifyActivated = false;
            tabControl.TabPages.Remove(dragTabPage);
            TabPage.CanNotifyActivated = true;

            this.Refresh();
			redocker = new Redocker(this.tabControl,
									dragContent,
									this,
									e.Location);
        }

        private void tabControl_PageDragMove(object sender, MouseEventArgs e)
        {
            if (redocker != null)
            {
                redocker.OnMouseMove(e);
            }
        }

        /// <summary>
        /// When the Redocker does not accept the drop, the page is put back. The Redocker is
        /// cleared either way so later move events are ignored.
        /// </summary>
        private void tabControl_PageDragEnd(object sender, MouseEventArgs e)
        {
            if (redocker != null)
            {
                bool handled = redocker.OnMouseUp(e);
                if (!handled)
                {
                    // Redocker doesn't want us because we're the only one,
                    // put the page back
                    RestoreDraggingPage();
                }
                redocker = null;
            }
        }

        /// <summary>
        /// A cancelled drag always restores the page.
        /// </summary>
        private void tabControl_PageDragQuit(object sender, MouseEventArgs e)
        {
            if (redocker != null)
            {
                redocker.Cancel(e);
                RestoreDraggingPage();
                redocker = null;
            }
        }

		#region Members
		/// <summary>
		/// Non-null only between a drag start and its end, cancel or Escape; the move, end, cancel
		/// and Escape handlers all check it.
		/// </summary>
		private Redocker redocker;
		#endregion Members
        // Occurs when the user resizes ContentWindow.
        protected override void OnSizeChanged(EventArgs e)
        {
            foreach (DockedContent content in Contents)
            {
                switch (State)
                {
                    case DockingState.Left:
                    case DockingState.Right:
                        if (Dock != DockStyle.Fill)
                        {
                            content.DisplaySize = new Size(ClientSize.Width, content.DisplaySize.Height);
                        }
                        break;
                    case DockingState.Top:
                    case DockingState.Bottom:
                        if (Dock != DockStyle.Fill)
                        {
                            content.DisplaySize = new Size(content.DisplaySize.Width, ClientSize.Height);
                        }
                        break;
                    case DockingState.Floating:
                        {
                            Form form = FindForm();
                            if (form == null)
                            {
                                content.DisplaySize = ClientSize;
                            }
                            else
                            {
                                content.DisplaySize = form.Size;
                            }
                        }
                        break;
                }
            }
            
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Returning true consumes the Escape keystroke only while a drag is in progress; every
        /// other message, and Escape when no drag is running, passes on.
        /// </summary>
        public bool PreFilterMessage(ref System.Windows.Forms.Message m)
        {
            const int WM_KEYDOWN = 0x0100;
            const int VK_ESCAPE = 0x1B;

   			if(m.Msg == WM_KEYDOWN && m.WParam.ToInt32() == VK_ESCAPE)
			{
				if(this.redocker != null)
				{
					this.redocker.Cancel(null);
					this.RestoreDraggingPage();
					this.redocker = null;

					return true;
				}
			}
			return false;
        }

		/// <summary>
		/// Requires an active redocker, since the content comes from it. Central content reuses its
		/// control as the page, while other content gets a fresh TabPage filled from the content.
		/// </summary>
		private void RestoreDraggingPage()
		{
			// User has chosen to cancel, put the page back where it was
			DockedContent dragContent = redocker.Content;
			TabPage dragTabPage = dragContent.IsCentral? (TabPage)dragContent.Control: new TabPage();
			dragTabPage.Title = dragContent.Title;
			dragTabPage.Icon = dragContent.GetIcon(new Size(16, 16));
			dragTabPage.Control = dragContent.Control;
			dragTabPage.DockedContent = dragContent;
			this.tabControl.TabPages.Insert(this.dragPageIndex, dragTabPage);
			
			// This cannot be done by TabPages property changed (a change of index), since the page must be selected
			// after populating the window GraphicsCanvas otherwise the document is not refreshed (for unknown reason)
			this.tabControl.SelectedTab = dragTabPage;
			this.NotifyFullTitleText(dragContent.FullTitle);
		}

        /// <summary>
        /// Only logs when validation has been cancelled; the cancellation itself is left as it is.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (e.Cancel)
            {
                Trace.WriteTimeAndLine("ApplicationWindow Closure: ContentWindow.OnValidating cancels closure");
            }
        }
    }
}
