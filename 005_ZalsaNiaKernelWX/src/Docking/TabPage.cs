/*
 * A container page shown as one tab of a TabControl. Its title lives in a DockedContent, while its
 * hosted control and icon changes are reported through PropertyChanged. When Aero and the Windows
 * API Code Pack taskbar are available and the tab control is central, the page mirrors itself as a
 * taskbar tabbed thumbnail. It creates the thumbnail once its handle exists, serves preview
 * bitmaps on request, and reacts to activation or closing from the taskbar. Activation and
 * deactivation notifications are guarded against re-entry. Closing runs NotifyClose and
 * NotifyCloseRaw, which deactivate the page, drop its thumbnail, remove it from its tab control
 * and hide its docked content before FinalizeTabPageClosure repairs selection and focus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Taskbar;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.EnhancedContainers;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.WX.Views;
using GC = System.GC;

namespace ZalsaNia.Kernel.WX.Docking
{
    /// <summary>
    /// Represents a tab page control that can contain other controls.
    /// </summary>
    [ToolboxItem(false)]
    public class TabPage : EnhancedContainer
    {
        /// <summary>
        /// Starts empty, but InternalConstruct overwrites it, often with null. While it is null the
        /// getter follows Title live; an explicit empty string makes the next Title assignment
        /// become a fixed tool tip.
        /// </summary>
        private string titleToolTipText = string.Empty;
        /// <summary>
        /// The hosted control; the Control setter keeps a Disposed handler attached to whichever
        /// control is current.
        /// </summary>
        private Control control;
        /// <summary>
        /// Holds the title; the parameterless and title-only constructors make the page itself its
        /// control, the four-argument one uses the hosted control.
        /// </summary>
        private DockedContent dockedContent;
        private Icon icon;
        private bool shown;
        private bool isOffScreen;
        private string lastError;
        /// <summary>
        /// Together with lastError, caches the icon state last drawn so UpdateIcons can skip
        /// redundant repaints.
        /// </summary>
        private bool lastHasFirstExtraIcon;
        private bool lastHasSecondExtraIcon;
        private bool notifiesDeactivating;
        private bool notifiesDeactivated;
        /// <summary>
        /// Last captured preview image, owned by this page and disposed when replaced by a newer
        /// capture.
        /// </summary>
        private Bitmap thumbnailBitmap;
        /// <summary>
        /// Set after the first capture attempt, even a failed one, so unselected pages stop
        /// recapturing on every request.
        /// </summary>
        private bool thumbnailBitmapInitialized;
        /// <summary>
        /// True while an Application.Idle subscription is pending, so idle invalidations coalesce
        /// into one.
        /// </summary>
        private bool invalidateThumbnailNotified;
        /// <summary>
        /// Set when the taskbar closed the thumbnail, telling NotifyCloseRaw not to remove that
        /// preview a second time.
        /// </summary>
        private bool closedByThumbnail = false;

        /// <summary>
        /// Lets the context menu offer a Hide item when the tab control shows no close button.
        /// </summary>
        private bool showsHideContextMenu = false;

        #region Events

        /// <summary>
        /// Shared by all pages; while false, NotifyActivated raises nothing for any page.
        /// </summary>
        private static bool canNotifyActivated = true;
        /// <summary>
        /// oldValue carries the value the property had before the change, typed as object to serve
        /// all three properties.
        /// </summary>
        internal delegate void PropChangeHandler(TabPage page, Property prop, object oldValue);
        internal event PropChangeHandler PropertyChanged;
        public event EventHandler IsSelectedChanging;
        public event EventHandler IsSelectedChanged;
        public event CancelEventHandler Activating;
        public event EventHandler Activated;
        public event EventHandler Deactivating;
        public event EventHandler Deactivated;
        internal event EventHandler ErrorIconClick;
        public event EventHandler FirstExtraIconClick;
        public event EventHandler SecondExtraIconClick;

        #endregion Events

        #region Constructors
        
        /// <summary>
        /// Tells PropertyChanged subscribers which property changed.
        /// </summary>
        internal enum Property : byte
        {
            Title = 1,
            Control = 2,
            Icon = 3
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TabPage"/> class.
        /// </summary>
        protected internal TabPage()
        {
            // The docked content wraps the page itself and gets the default title "Page".
            DockedContent inDockedContent = new DockedContent(this, null, DockedContentVisibility.VisibleAndHidden, "Page");
            InternalConstruct(inDockedContent, null, null, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TabPage"/> class with
        /// the specified title.
        /// </summary>
        /// <param name="inTitle">Title of the page.</param>
        protected internal TabPage(string inTitle)
        {
            DockedContent inDockedContent = new DockedContent(this, null, DockedContentVisibility.VisibleAndHidden, inTitle);
            InternalConstruct(inDockedContent, null, null, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TabPage"/> class with
        /// the specified title, title tool tip, control and icon.
        /// </summary>
        /// <param name="inTitle">Title of the page.</param>
        /// <param name="inTitleToolTipText">Tool tip of the page title.</param>
        /// <param name="inControl">Control of the page.</param>
        /// <param name="inIcon">Icon of the page.</param>
        protected internal TabPage(string inTitle, string inTitleToolTipText, Control inControl, Icon inIcon)
        {
            // Here the docked content wraps the supplied control rather than the page.
            DockedContent inDockedContent = new DockedContent(inControl, null, DockedContentVisibility.VisibleAndHidden, inTitle);
            InternalConstruct(inDockedContent, inTitleToolTipText, inControl, inIcon);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TabPage"/> class with
        /// the specified <see cref="DockedContent"/>.
        /// </summary>
        /// <param name="inDockedContent">The <see cref="DockedContent"/>.</param>
        protected internal TabPage(DockedContent inDockedContent)
        {
            // Reuses the content's control and takes its icon at the tab image size; the tool tip
            // stays null, so it follows the title.
            InternalConstruct(inDockedContent, null, inDockedContent.Control, inDockedContent.GetIcon(TabControl.ImageSize));
        }

        /// <summary>
        /// Goes through the Control and Icon setters so the Disposed handler is attached; null
        /// arguments match the initial fields and change nothing. dockedContent must be set first
        /// because Title reads it.
        /// </summary>
        private void InternalConstruct(DockedContent inDockedContent, string inTitleToolTipText, Control inControl, Icon inIcon)
        {
            this.dockedContent = inDockedContent;
            titleToolTipText = inTitleToolTipText;
            Control = inControl;
            Icon = inIcon;
        }

        #endregion Constructors

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal static bool CanNotifyActivated
        {
            get { return canNotifyActivated; }
            set { canNotifyActivated = value; }
        }

        /// <summary>
        /// Gets the tab control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal TabControl TabControl
        {
            // Prefers the page's own parent and otherwise the hosted control's parent, so a
            // control placed straight into a tab control still finds it; either cast yields null
            // for a non-TabControl parent.
            get
            {
                if (Parent != null)
                    return Parent as TabControl; // Can be null
                else if (Control != null)
                    return Control.Parent as TabControl; // Can be null
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Gets or sets the title.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string Title
        {
            get { return dockedContent.Title; }
            set
            {
                // An unchanged title returns early, so no thumbnail update or PropertyChanged
                // fires.
                if (dockedContent.Title == value)
                    return;
                string oldValue = dockedContent.Title;
                dockedContent.Title = value;

                // Runs after the new title is stored; with a null tool tip the getter returns the
                // new title and nothing is copied. Only an explicitly empty tool tip gets the
                // title, e.g. "" then Title = "Report" leaves the tool tip fixed at "Report".
                if (TitleToolTipText == string.Empty)
                    TitleToolTipText = value;

                // Keeps the taskbar preview caption in step with the tab title.
                if (SupportsThumbnails)
                {
                    var thumbnail = GetTabbedThumbnail();
                    if (thumbnail != null)
                    {
                        thumbnail.Title = value;
                    }
                }
                OnPropertyChanged(Property.Title, oldValue);
            }
        }

        /// <summary>
        /// Gets or sets the title tool tip text.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Gets or sets the title tool tip text.")]
        [Localizable(true)]
        [DefaultValue("")]
        public virtual string TitleToolTipText
        {
            get
            {
                if (titleToolTipText == null)
                    return Title;
                else
                    return titleToolTipText;
            }
            set
            {
                if (titleToolTipText == value)
                    return;
                titleToolTipText = value;
            }
        }
 
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal Control Control
        {
            get { return control; }
            set
            {
                // Returning early for the same control avoids subscribing the Disposed handler
                // twice.
                if (control == value)
                    return;
                Control oldValue = control;
                // Moves the Disposed subscription from the old control to the new one, so a
                // replaced control no longer raises the guard in control_Disposed.
                if (control != null)
                    control.Disposed -= control_Disposed;
                control = value;
                if (control != null)
                    control.Disposed += control_Disposed;
                OnPropertyChanged(Property.Control, oldValue);
            }
        }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Gets or sets the icon.")]
        [DefaultValue(null)]
        public Icon Icon
        {
            get { return icon; }
            set
            {
                if (icon == value)
                    return;
                Icon oldValue = icon;
                icon = value;
                OnPropertyChanged(Property.Icon, oldValue);
            }
        }

        /// <summary>
        /// Gets whether the page is selected in its tab control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsSelected
        {
            // False when the page is outside any tab control.
            get { return TabControl != null && TabControl.SelectedTab == this; }
        }

        /// <summary>
        /// Gets whether menus of the control is activated.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool IsActive
        {
            // Needs both the tab control to be active and this page to be its selected tab.
            get { return TabControl != null && TabControl.IsActive && IsSelected; }
        }

        /// <summary>
        /// Gets or sets whether <see cref="OnDeactivating"/> event has been
        /// notified to the <see cref="TabPage"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool NotifiesDeactivating
        {
            // True only while OnDeactivating runs; NotifyDeactivating uses it to refuse nested
            // raises.
            get { return notifiesDeactivating; }
            set { notifiesDeactivating = value;}
        }

        /// <summary>
        /// Gets or sets whether <see cref="OnDeactivated"/> event has been
        /// notified to the <see cref="TabPage"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool NotifiesDeactivated
        {
            get { return notifiesDeactivated; }
            set { notifiesDeactivated = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool Shown
        {
            get { return shown; }
            set { shown = value; }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool IsOffScreen
        {
            get { return isOffScreen; }
            set { isOffScreen = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool HasErrorIcon
        {
            // Derived from the error cached by UpdateIcons, not from the live error state.
            get { return !string.IsNullOrEmpty(lastError); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal virtual bool HasFirstExtraIcon
        {
            // Subclasses override to show an extra tab icon; UpdateIcons compares it with its
            // cached value to decide on a repaint.
            get { return false; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal virtual string FirstExtraIconToolTipText
        { get { return null; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal virtual bool HasSecondExtraIcon
        {
            get { return false; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal virtual string SecondExtraIconToolTipText { get { return null; } }

        internal override bool IsDisposedOnClosure
        {
            get { return false; }
        }

        internal bool SupportsThumbnails
        {
            get
            {
                // Answers false from a thread other than the handle's owner, so taskbar work
                // guarded by this check runs only on the UI thread.
                if (InvokeRequired)
                    return false;
                // Needs Aero, taskbar support and a central tab control; pages in other tab
                // controls never get thumbnails.
                return SX.Environment.OSVersion.IsAeroActivated &&
                    TaskbarManager.IsPlatformSupported &&
                    TabControl != null &&
                    TabControl.IsCentral;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ShowsHideContextMenu
        {
            get { return showsHideContextMenu; }
            set { showsHideContextMenu = value; }
        }

        public override bool ManagesCurrentErrorControls
        {
            get { return false; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal DockedContent DockedContent
        {
            get { return dockedContent; }
            set { dockedContent = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal virtual bool HasContextMenuItems
        {
            // OnActivated and OnSizeChanged use this to set the ribbon's HideContextMenuItem flag.
            get { return true; }
        }

        #endregion Properties

        #region Methods

        protected override void Dispose(bool disposing)
        {
            // Only the disposing path is checked; callers must remove the page from its TabControl
            // first, which NotifyCloseRaw does.
            if (disposing && TabControl != null)
                throw new Exception("A TabPage cannot be disposed when it's still a child of a " +
                    "TabControl. You should remove it from TabControl first.");
            base.Dispose(disposing);
        }

        void control_Disposed(object sender, EventArgs e)
        {
            // Same rule for the hosted control: disposing it while the page still sits in a
            // TabControl throws from the Disposed event.
            if (TabControl != null)
                throw new Exception("The control of a TabPage cannot be disposed when it's still " +
                    "a child of a TabControl. You should remove TabPage from TabControl first.");
        }

        /// <summary>
        /// The thumbnail is created once the handle exists and never in design mode.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (IsDesigned)
                return;
            if (SupportsThumbnails)
                CreateTabbedThumbnail();
        }

        /// <summary>
        /// Returns quietly when the main window is disposed or has no handle, since the thumbnail
        /// is attached to that handle. The icon is a clone of the page icon, or of the application
        /// icon when the page has none. The preview is keyed by this page, which GetTabbedThumbnail
        /// relies on for lookups.
        /// </summary>
        private void CreateTabbedThumbnail()
        {
            if (Application.Window.IsDisposed || IsDisposed)
                return;
            if (!Application.Window.IsHandleCreated)
                return;

            var thumbnail = new TabbedThumbnail(Application.Window.Handle, this);
            thumbnail.Title = Title;
            Icon icon = (Icon)(Icon != null ? Icon.Clone() : Application.Icon.Clone());
            thumbnail.SetWindowIcon(icon);
            thumbnail.TabbedThumbnailBitmapRequested += thumbnail_TabbedThumbnailBitmapRequested;
            thumbnail.TabbedThumbnailActivated += thumbnail_TabbedThumbnailActivated;
            thumbnail.TabbedThumbnailClosed += thumbnail_TabbedThumbnailClosed;
            TaskbarManager.Instance.TabbedThumbnail.AddThumbnailPreview(thumbnail);
        }

        /// <summary>
        /// Returns null when thumbnails are unsupported, no preview is registered for this page, or
        /// the taskbar API throws, so callers need only a null check.
        /// </summary>
        private TabbedThumbnail GetTabbedThumbnail()
        {
            try
            {
                if (!SupportsThumbnails)
                    return null;
                if (!TaskbarManager.Instance.TabbedThumbnail.IsThumbnailPreviewAdded(this))
                    return null;
                return TaskbarManager.Instance.TabbedThumbnail.GetThumbnailPreview(this);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Ignored while a message box, modal dialog, locked DoEvents loop or PDM sequence is
        /// running. The handler is detached while it restores a minimized main window and activates
        /// the page, then reattached, so activation triggered here cannot re-enter it.
        /// </summary>
        void thumbnail_TabbedThumbnailActivated(object sender, TabbedThumbnailEventArgs e)
        {
            if (Application.IsShowingMessageBox ||
                Application.IsShowingModalDialog ||
                Application.IsDoingEventsAndLockUI ||
                (PdmClientStore.CurrentPdmClient != null && PdmClientStore.CurrentPdmClient.IsPdmSequenceRunning))
                return;

            var thumbnail = GetTabbedThumbnail();
            if (thumbnail == null)
                return;
            thumbnail.TabbedThumbnailActivated -= thumbnail_TabbedThumbnailActivated;
            thumbnail.TabbedThumbnailActivated -= thumbnail_TabbedThumbnailActivated;

            if (Application.Window.WindowState == FormWindowState.Minimized)
                Application.Window.RestoreLastWindowState();
            Activate();
            thumbnail.TabbedThumbnailActivated += thumbnail_TabbedThumbnailActivated;
        }

        /// <summary>
        /// Detaches all thumbnail handlers and marks the close as taskbar-driven. While a message
        /// box, modal dialog or command is active, the page stays and the thumbnail is recreated.
        /// Otherwise pending edits in the active document window are ended, and a NotifyClose
        /// returning false also brings the thumbnail back.
        /// </summary>
        void thumbnail_TabbedThumbnailClosed(object sender, TabbedThumbnailEventArgs e)
        {
            var thumbnail = GetTabbedThumbnail();
            if (thumbnail == null)
                return;

            closedByThumbnail = true;
            thumbnail.TabbedThumbnailBitmapRequested -= thumbnail_TabbedThumbnailBitmapRequested;
            thumbnail.TabbedThumbnailActivated -= thumbnail_TabbedThumbnailActivated;
            thumbnail.TabbedThumbnailClosed -= thumbnail_TabbedThumbnailClosed;

            if (SupportsThumbnails)
            {
                if (Application.IsShowingMessageBox || Application.IsShowingModalDialog || Application.ActiveCommand != null)
                {
                    RecreateThumbnail();
                    return;
                }
            }
            DocumentWindow documentWindow = Application.ActiveDocumentWindow;
            if (documentWindow != null)
                documentWindow.EndEditings();
            if (SupportsThumbnails && !NotifyClose())
                RecreateThumbnail();
        }

        /// <summary>
        /// Clears closedByThumbnail, because the recreated thumbnail must again be removed by a
        /// normal close. Recreation waits 200 ms on a Windows Forms timer, which ticks on the UI
        /// thread.
        /// </summary>
        private void RecreateThumbnail()
        {
            closedByThumbnail = false;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += recreateThumbnailTimer_Tick;
            timer.Start();
        }

        private void recreateThumbnailTimer_Tick(object sender, EventArgs e)
        {
            // Each timer fires once: it is unhooked and disposed on its first tick before the
            // thumbnail is rebuilt.
            System.Windows.Forms.Timer timer = sender as System.Windows.Forms.Timer;
            timer.Tick -= recreateThumbnailTimer_Tick;
            timer.Dispose();
            GC.Collect(); GC.Collect(); GC.Collect();
            CreateTabbedThumbnail();
        }

        /// <summary>
        /// Handled = false leaves the preview to the taskbar library during modal states, or when
        /// no usable bitmap exists. Only the selected page recaptures on each request; others reuse
        /// their last capture after the first attempt. A GDI+ ExternalException while setting the
        /// image is logged and triggers a fresh capture for the next request.
        /// </summary>
        void thumbnail_TabbedThumbnailBitmapRequested(object sender, TabbedThumbnailBitmapRequestedEventArgs e)
        {
            if (Application.IsShowingMessageBox ||
                Application.IsShowingModalDialog ||
                Application.IsDoingEventsAndLockUI ||
                (PdmClientStore.CurrentPdmClient != null && PdmClientStore.CurrentPdmClient.IsPdmSequenceRunning))
            {
                e.Handled = false;
                return;
            }

            if (IsSelected || !thumbnailBitmapInitialized)
                UpdateThumbnailBitmap();
            if (thumbnailBitmap == null || thumbnailBitmap.Width == 0 || thumbnailBitmap.Height == 0)
            {
                e.Handled = false;
                return;
            }
            e.Handled = true;
            try
            {
                var thumbnail = GetTabbedThumbnail();
                if (thumbnail == null)
                    return;
                thumbnail.SetImage(thumbnailBitmap);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                Trace.WriteTimeAndLine("thumbnail_TabbedThumbnailBitmapRequested: " + ex);
                UpdateThumbnailBitmap();
            }
        }

        /// <summary>
        /// A null capture keeps the previous bitmap, and the old bitmap is disposed only when a new
        /// one replaces it. thumbnailBitmapInitialized is set even when the capture fails.
        /// Catchable exceptions are reported rather than thrown.
        /// </summary>
        private void UpdateThumbnailBitmap()
        {
            try
            {
                var currentThumbnailBitmap = GetThumbnailBitmap();
                thumbnailBitmapInitialized = true;
                if (currentThumbnailBitmap != null)
                {
                    if (thumbnailBitmap != null)
                        thumbnailBitmap.Dispose();
                    thumbnailBitmap = currentThumbnailBitmap;
                }
            }
            catch (Exception ex)
            {
                if (ExceptionHelper.IsCatchable(ex))
                    Reporting.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Captures the page's own window at its current size; returns null for a zero width or
        /// height or on any capture failure. Subclasses may override it.
        /// </summary>
        public virtual Bitmap GetThumbnailBitmap()
        {
            if (Width == 0 || Height == 0)
                return null;
            try
            {
                return TabbedThumbnailScreenCapture.GrabWindowBitmap(
                    Handle,
                    Size);

            }
            catch { return null; }
        }

        internal void InvalidateThumbnail()
        {
            InvalidateThumbnail(false);
        }

        /// <summary>
        /// With inIdleInvalidate the first call subscribes to Application.Idle and later ones
        /// return until idle fires. Two idle calls before the queue empties give one subscription
        /// and one InvalidatePreview. An immediate call cancels a pending idle subscription and
        /// invalidates at once. The coalescing check runs before SupportsThumbnails.
        /// </summary>
        internal void InvalidateThumbnail(bool inIdleInvalidate)
        {
            if (inIdleInvalidate && invalidateThumbnailNotified)
                return;
            if (!SupportsThumbnails)
                return;
            if (inIdleInvalidate)
            {
                invalidateThumbnailNotified = true;
                System.Windows.Forms.Application.Idle += Application_Idle;
                return;
            }
            if (invalidateThumbnailNotified)
            {
                invalidateThumbnailNotified = false;
                System.Windows.Forms.Application.Idle -= Application_Idle;
            }
            var thumbnail = GetTabbedThumbnail();
            if (thumbnail == null)
                return;
            thumbnail.InvalidatePreview();
        }

        /// <summary>
        /// Clears the flag and unsubscribes before delegating, so the immediate path does not
        /// unsubscribe a second time.
        /// </summary>
        void Application_Idle(object sender, EventArgs e)
        {
            invalidateThumbnailNotified = false;
            System.Windows.Forms.Application.Idle -= Application_Idle;
            this.InvalidateThumbnail(false);
        }

        /// <summary>
        /// Activates this page.
        /// </summary>
        public void Activate()
        {
            // Does nothing while a document is executing or when the page is outside a tab
            // control.
            if (DocumentStore.ExecutingDocument != null)
                return;
            if (TabControl == null)
                return;
            // Silent mode selects the tab without bringing its form to the front; the tab control
            // is made active before the page is selected.
            if (!Application.IsSilent)
                TabControl.FindForm().Activate();
            TabControl.IsActive = true;
            TabControl.SelectedTab = this;
        }

        /// <summary>
        /// When CanAccept fails, its message is replaced by CurrentError. Nothing happens unless
        /// the error or either extra-icon flag differs from the cache. A document window with any
        /// out-of-date view returns before the cache is updated, so a later call tries again. On a
        /// change the tab control is recalculated and repainted.
        /// </summary>
        internal void UpdateIcons()
        {
            string error;
            if (!CanAccept(out error))
                error = CurrentError;
            if (lastError == error &&
                lastHasFirstExtraIcon == HasFirstExtraIcon &&
                lastHasSecondExtraIcon == HasSecondExtraIcon)
                return;
            DocumentWindow documentWindow = this as DocumentWindow;
            if (documentWindow != null)
            {
                foreach (Views.View view in documentWindow.Views)
                    if (!view.IsUpToDate)
                        return;
            }
            lastError = error;
            lastHasFirstExtraIcon = HasFirstExtraIcon;
            lastHasSecondExtraIcon = HasSecondExtraIcon;
            TabControl tabControl = TabControl;
            if (tabControl == null)
                return;
            tabControl.Recalculate();
            tabControl.Invalidate();
        }

        /// <summary>
        /// Notifies page closure.
        /// </summary>
        public override bool NotifyClose()
        {
            // Layout stays suspended across the base close and FinalizeTabPageClosure, and
            // ResumeLayout(false) does not force an immediate layout pass. The base result is
            // returned unchanged.
            SuspendLayout();
            bool result = base.NotifyClose();
            FinalizeTabPageClosure();
            ResumeLayout(false);
            return result;
        }

        internal override void NotifyCloseRaw()
        {
            // Captured up front because removing the page from TabPages clears its parent, and
            // TabControl would then return null.
            TabControl tabControl = TabControl;
            // An active page gets both deactivation notifications before it leaves its tab
            // control.
            if (IsActive)
            {
                NotifyDeactivating();
                NotifyDeactivated();
            }

            // A taskbar-initiated close skips this step, because that preview is already closed
            // and its handlers are detached.
            if (SupportsThumbnails && !closedByThumbnail)
            {
                var thumbnail = GetTabbedThumbnail();
                if (thumbnail != null)
                {
                    thumbnail.TabbedThumbnailBitmapRequested -= thumbnail_TabbedThumbnailBitmapRequested;
                    thumbnail.TabbedThumbnailActivated -= thumbnail_TabbedThumbnailActivated;
                    thumbnail.TabbedThumbnailClosed -= thumbnail_TabbedThumbnailClosed;

                    TaskbarManager.Instance.TabbedThumbnail.RemoveThumbnailPreview(thumbnail);
                }
            }

            if (tabControl != null)
            {
                tabControl.TabPages.Remove(this);
                // When the tab control sits in a ContentWindow, the docked content holding this
                // page or its control is hidden through the docking manager. OnContentHidden is
                // raised after the raw hide.
                if (tabControl.Parent is ContentWindow contentWindow)
                {
                    DockedContent content = contentWindow.Contents
                        .FirstOrDefault(c => c.Control == this || c.Control == Control);
                    if (content != null)
                    {
                        Application.Window.DockingManager.HideContentRaw(content, true);
                        Application.Window.DockingManager.OnContentHidden(content);
                    }
                }
            }
            base.NotifyCloseRaw();
        }

        /// <summary>
        /// Static because it repairs state across all document tab controls, not just this page's.
        /// Each delayed selection is applied once, and errors are traced so the remaining tab
        /// controls are still processed. Focus then goes to the active page, or to the main window
        /// when there is none; the default menu is activated when no document window is active.
        /// </summary>
        internal static void FinalizeTabPageClosure()
        {
            foreach (TabControl tabControl in Application.DocumentTabControls)
            {
                if (tabControl.DelaysSelection)
                {
                    tabControl.DelaysSelection = false;
                    try
                    {
                        tabControl.SelectPage(tabControl.SelectedIndex);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                    }
                }
            }
            TabPage activeTabPage = Application.ActiveTabPage;
            if (activeTabPage != null)
                activeTabPage.Focus();
            if (Application.ActiveDocumentWindow == null)
                Application.Window.ActivateMenu(Application.Window.DefaultMenu);
            if (activeTabPage == null)
                Application.Window.Focus();
        }

        /// <summary>
        /// Inverts the base result: when the base returns true, the message becomes a generic
        /// localized one and false is returned; otherwise true comes back with the base's message.
        /// </summary>
        protected override bool UpdateCurrentError(out string outError)
        {
            if (base.UpdateCurrentError(out outError))
            {
                outError = Resources.Manager.GetString("A control value has an error.");
                return false;
            }
            return true;
        }
        #endregion Methods

        #region Events

        internal virtual void OnPropertyChanged(Property prop, object oldValue)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, prop, oldValue);
        }

        /// <summary>
        /// Occurs when the value of the <see cref="IsSelected"/> property is about to change.
        /// </summary>
        protected internal virtual void OnIsSelectedChanging(EventArgs e)
        {
            if (IsSelectedChanging != null)
                IsSelectedChanging(this, e);
        }

        /// <summary>
        /// Occurs when the value of the <see cref="IsSelected"/> property changes.
        /// </summary>
        protected internal virtual void OnIsSelectedChanged(EventArgs e)
        {
            if (IsSelectedChanged != null)
                IsSelectedChanged(this, e);
            // Only a page becoming selected refreshes its preview.
            if (SupportsThumbnails && IsSelected)
            {
                InvalidateThumbnail();
            }
        }

        internal virtual void OnActivating(CancelEventArgs e)
        {
            if (Activating != null)
                Activating(this, e);
        }

        internal void NotifyActivated()
        {
            // The static CanNotifyActivated switch suppresses activation for every page at once.
            if (!CanNotifyActivated)
                return;
            OnActivated(EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when page is activated.
        /// </summary>
        protected virtual void OnActivated(EventArgs e)
        {
            // The ribbon flag is only set while it is false. A page without context menu items
            // turns it true, and no later activation here turns it back.
            if (Activated != null)
                Activated(this, e);
            if (Application.Window != null &&
                Application.Window.InnerRibbonControl != null &&
                !Application.Window.InnerRibbonControl.HideContextMenuItem)
                Application.Window.InnerRibbonControl.HideContextMenuItem = !HasContextMenuItems;
            // Only pages of the central tab control switch the main window menu.
            if (TabControl != null && TabControl.IsCentral)
                ActivateMenu();
            // Refreshes the preview and marks this page's thumbnail as the active taskbar tab.
            if (SupportsThumbnails)
            {
                InvalidateThumbnail();
                var thumbnail = GetTabbedThumbnail();
                if (thumbnail != null)
                    TaskbarManager.Instance.TabbedThumbnail.SetActiveTab(thumbnail);
            }
        }

        /// <summary>
        /// Activates the menu of the page.
        /// </summary>
        internal virtual void ActivateMenu()
        {
            // Defaults to the main window's default menu; subclasses override to show their own.
            Application.Window.ActivateMenu(Application.Window.DefaultMenu);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Same one-way ribbon update as in OnActivated, followed by a preview refresh for the
            // selected page.
            if (Application.Window != null && 
                Application.Window.InnerRibbonControl != null &&
                !Application.Window.InnerRibbonControl.HideContextMenuItem)
                Application.Window.InnerRibbonControl.HideContextMenuItem = !HasContextMenuItems;
            if (SupportsThumbnails && IsSelected)
            {
                InvalidateThumbnail();
            }
        }

        internal void NotifyDeactivating()
        {
            // A deactivation raised from inside a Deactivating handler for this page is dropped
            // instead of nesting.
            if (NotifiesDeactivating)
                return;

            NotifiesDeactivating = true;
            OnDeactivating(EventArgs.Empty);
            NotifiesDeactivating = false;
        }

        /// <summary>
        /// Occurs when this page is about to be deactivated due to activation of another page or form.
        /// </summary>
        protected virtual void OnDeactivating(EventArgs e)
        {
            if (Deactivating != null)
                Deactivating(this, e);
        }

        internal void NotifyDeactivated()
        {
            // Same re-entry guard as NotifyDeactivating, using the Deactivated flag.
            if (NotifiesDeactivated)
                return;

            NotifiesDeactivated = true;
            OnDeactivated(EventArgs.Empty);
            NotifiesDeactivated = false;
        }

        /// <summary>
        /// Occurs when this page is deactivated due to activation of another page or form.
        /// </summary>
        protected virtual void OnDeactivated(EventArgs e)
        {
            if (Deactivated != null)
                Deactivated(this, e);
        }

        protected internal override void OnClosing(CancelEventArgs e)
        {
            // The base runs first; the docking manager may then veto, and OnContentHiding
            // returning false cancels the close.
            base.OnClosing(e);
            TabControl tabControl = TabControl;
            if (tabControl != null)
            {
                if (tabControl.Parent is ContentWindow contentWindow)
                {
                    DockedContent content = contentWindow.Contents
                        .FirstOrDefault(c => c.Control == this || c.Control == Control);
                    if (content != null &&
                        !Application.Window.DockingManager.OnContentHiding(content))
                        e.Cancel = true;
                }
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        #endregion Events

        /// <summary>
        /// Fills a context menu strip.
        /// </summary>
        /// <param name="inContextMenuStrip">The
        /// <see cref="ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip"/>.</param>
        protected internal virtual void FillContextMenuStrip(ToolStrips.ContextMenuStrip inContextMenuStrip)
        {
            // Cleared first, so a tab without any allowed item leaves an empty strip.
            inContextMenuStrip.Items.Clear();
            if (TabControl == null)
                return;

            bool showsClose = TabControl.ShowsCloseButton;
            if (!showsClose && !ShowsHideContextMenu)
                return;
                
            // The first item reads Close when the tab control shows close buttons, else Hide; both
            // use the same close action.
            ToolStrips.ToolStripMenuItem closeItem = inContextMenuStrip.Add(showsClose ? Resources.Manager.GetString("Close") : Resources.Manager.GetString("Hide"));
            closeItem.Image = ResourceDictionary.GetResourceBitmap(
                typeof(TabPage), "Close.ico", ToolStrips.ToolStrip.DefaultImageSize);
            closeItem.Click += closeItem_Click;

            // The all-but-this item is offered only when at least one other page exists.
            if (TabControl.TabPages.Count > 1)
            {
                ToolStrips.ToolStripMenuItem closeAllButThisItem = inContextMenuStrip.Add(Resources.Manager.GetString(showsClose ? "Close All But This" : "Hide All But This"));
                closeAllButThisItem.Image = ResourceDictionary.GetResourceBitmap(
                    typeof(TabPage), "CloseAllButThis.ico", ToolStrips.ToolStrip.DefaultImageSize);
                closeAllButThisItem.Click += closeAllButThisItem_Click;
            }
        }

        /// <summary>
        /// Detaches itself so one menu item closes the page at most once.
        /// </summary>
        private void closeItem_Click(object sender, EventArgs e)
        {
            ToolStrips.ToolStripMenuItem item = sender as ToolStrips.ToolStripMenuItem;
            if (item == null)
                return;
            item.Click -= closeItem_Click;
            if (TabControl == null)
                return;
            TabControl.CloseTabPage(this);
        }

        /// <summary>
        /// Document windows are collected and closed together at the end; other pages are closed
        /// one at a time. A refused close returns immediately, so no collected document window is
        /// closed then.
        /// </summary>
        private void closeAllButThisItem_Click(object sender, EventArgs e)
        {
            ToolStrips.ToolStripMenuItem item = sender as ToolStrips.ToolStripMenuItem;
            if (item == null)
                return;
            item.Click -= closeAllButThisItem_Click;
            TabControl tabControl = TabControl;
            if (tabControl == null)
                return;
            SX.Collections.Generic.List<DocumentWindow> documentWindows = new SX.Collections.Generic.List<DocumentWindow>();
            for (int i = 0; i < tabControl.TabPages.Count; i++)
            {
                TabPage tabPage = tabControl.TabPages[i];
                if (tabPage == null)
                    continue;
                if (tabPage == this)
                    continue;
                DocumentWindow documentWindow = tabPage as DocumentWindow;
                if (documentWindow != null)
                    documentWindows.Add(documentWindow);
                else
                {
                    if (!tabControl.CloseTabPage(tabPage))
                        return;
                    // A successful close removes the page from TabPages and shifts later pages
                    // down. For pages [A, this, B, C], closing B at index 2 makes C the new index
                    // 2, which the next loop pass visits.
                    i -= 1;
                }
            }
            if (documentWindows.Count > 0)
                Application.CloseDocumentWindows(documentWindows);
        }

        /// <summary>
        /// Raised when the tab's error icon is clicked; subscribers decide how to show the error.
        /// </summary>
        internal virtual void OnErrorIconClick(EventArgs e)
        {
            if (ErrorIconClick != null)
                ErrorIconClick(this, e);
        }

        /// <summary>
        /// Raised for a click on the icon that HasFirstExtraIcon enables.
        /// </summary>
        protected internal virtual void OnFirstExtraIconClick(EventArgs e)
        {
            if (FirstExtraIconClick != null)
                FirstExtraIconClick(this, e);
        }

        /// <summary>
        /// Raised for a click on the icon that HasSecondExtraIcon enables.
        /// </summary>
        protected internal virtual void OnSecondExtraIconClick(EventArgs e)
        {
            if (SecondExtraIconClick != null)
                SecondExtraIconClick(this, e);
        }
    }
}
