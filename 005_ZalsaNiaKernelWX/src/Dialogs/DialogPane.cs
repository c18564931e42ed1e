/*
 * Implements a dialog whose content is a vertical stack of pane titles and their child controls.
 * It can be shown over the active document window, in the application's shared dialog-pane docked
 * content, in a temporary docked content shared by a sequence of panes, or in a hidden container.
 * Show resolves a docking state and stacks the dialog on its Command; InternalShow then picks the
 * host, inserts an automatic first pane title and attaches the pane, and InternalHide reverses
 * that choice. Layout requests go through InvalidateLayout to the top-most layout control, and
 * UpdateLayout recomputes positions, resizes the host and rebuilds the clipping Region from
 * expanded pane titles. The SuspendState setter drives showing and hiding, and the flags
 * IsUpdatingLayout, isUpdatingRegion and canUpdateRegion keep layout, region and painting from
 * re-entering one another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Designers;
using ZalsaNia.Kernel.WX.Docking;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.EnhancedContainers;
using ZalsaNia.Kernel.WX.Properties;
using ZalsaNia.Kernel.WX.Views;
using Guid = System.Guid;
using Math = System.Math;
using View = ZalsaNia.Kernel.WX.Views.View;
using MenuCommand = ZalsaNia.Kernel.WX.Commands.MenuCommand;

namespace ZalsaNia.Kernel.WX.Dialogs
{
    /// <summary>
    /// Represents a dialog based on a <see cref="PaneControl"/>.
    /// </summary>
    [ToolboxItem(false)]
    [Designer(typeof(PaneDesigner), typeof(IRootDesigner))]
    public class DialogPane : Dialog, IPaneLayoutControl
    {
        #region Constructors
        /// <summary>
        /// Creates a new instance of <see cref="DialogPane"/>.
        /// </summary>
        protected DialogPane() { }

        /// <summary>
        /// Creates a new instance of <see cref="DialogPane"/> with the
        /// specified <see cref="Command"/>.
        /// </summary>
        /// <param name="inCommand">The <see cref="Command"/> object to associate with this instance.</param>
        public DialogPane(Command inCommand) : this(inCommand, null, null) { }

        /// <summary>
        /// Creates a new instance of <see cref="DialogPane"/> with the
        /// specified <see cref="Command"/> and <see cref="IDocument"/>.
        /// </summary>
        /// <param name="inCommand">The <see cref="Command"/> object to associate with this instance.</param>
        /// <param name="inDocument">The <see cref="Document"/> used by the dialog.</param>
        public DialogPane(Command inCommand, IDocument inDocument) : this(inCommand, inDocument, null) { }

        /// <summary>
        /// Creates a new instance of <see cref="DialogPane"/> with the specified
        /// <see cref="Command"/>, document, and first sequence name.
        /// </summary>
        /// <param name="inCommand">The <see cref="Command"/> object to associate with this instance.</param>
        /// <param name="inDocument">The <see cref="Document"/> used by the dialog.</param>
        /// <param name="inFirstSequenceName">The dialog's default starting sequence.</param>
        public DialogPane(Command inCommand, IDocument inDocument, string inFirstSequenceName)
            : base(inCommand, inDocument, inFirstSequenceName) { }
        #endregion

        #region Properties
        /// <summary>
        /// Text is hidden from the property grid and not serialized by the designer, but it still
        /// reads and writes the base value.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// The setter discards any value, so MinimumSize always reports the base control's limit
        /// and assignments from code or the designer have no effect; MaximumSize below behaves the
        /// same way.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Size MinimumSize
        {
            get { return base.MinimumSize; }
            set { }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Size MaximumSize
        {
            get { return base.MaximumSize; }
            set { }
        }

        /// <summary>
        /// The scrolling members from here down to AutoScrollPosition are only hidden from
        /// designers and IntelliSense and pass straight through to the base; the host container's
        /// scroll bar is refreshed separately by UpdateLayout and InternalShow.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoScroll
        {
            get { return base.AutoScroll; }
            set { base.AutoScroll = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new HScrollProperties HorizontalScroll
        {
            get { return base.HorizontalScroll; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected new bool HScroll
        {
            get { return base.HScroll; }
            set { base.HScroll = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new VScrollProperties VerticalScroll
        {
            get { return base.VerticalScroll; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected new bool VScroll
        {
            get { return base.VScroll; }
            set { base.VScroll = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Size AutoScrollMargin
        {
            get { return base.AutoScrollMargin; }
            set { base.AutoScrollMargin = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Size AutoScrollMinSize
        {
            get { return base.AutoScrollMinSize; }
            set { base.AutoScrollMinSize = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Point AutoScrollPosition
        {
            get { return base.AutoScrollPosition; }
            set { base.AutoScrollPosition = value; }
        }

        /// <summary>
        /// These spacing values are exposed through the pane layout interface and are read-only
        /// after construction. TopMargin returns 0 because topMargin has no assignment.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int TopMargin
        {
            get { return topMargin; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int BottomMargin
        {
            get { return bottomMargin; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LeftMargin
        {
            get { return InternalLeftMargin; }
        }
        /// <summary>
        /// Because this field is static, it is computed once when the type is first used and shared
        /// by every DialogPane, so LeftMargin has no per-instance value.
        /// </summary>
        internal static int InternalLeftMargin = DpiHelper.MultiplyByScaleFactor(5);

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RightMargin
        {
            get { return rightMargin; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PaneTitleLeftMargin
        {
            get { return paneTitleLeftMargin; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PaneTitleRightMargin
        {
            get { return paneTitleRightMargin; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int IndentWidth
        {
            get { return indentWidth; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int VerticalSpacing
        {
            get { return verticalSpacing; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ShortVerticalSpacing
        {
            get { return shortVerticalSpacing; }
        }

        /// <summary>
        /// Each spacing is a pixel count passed through DpiHelper.MultiplyByScaleFactor, so the
        /// margins follow the display scaling.
        /// </summary>
        private int rightMargin = DpiHelper.MultiplyByScaleFactor(5);
        private int bottomMargin = DpiHelper.MultiplyByScaleFactor(5);
        /// <summary>
        /// At a scale factor of 1 the short spacing is 0, so controls that use it sit flush; only
        /// above 1 does it become the scaled value of 2.
        /// </summary>
        private int shortVerticalSpacing = DpiHelper.WindowsScaleFactor > 1 ? DpiHelper.MultiplyByScaleFactor(2) : 0;
        private int verticalSpacing = DpiHelper.MultiplyByScaleFactor(4);
        private int topMargin;
        private int paneTitleLeftMargin = DpiHelper.MultiplyByScaleFactor(5);
        private int paneTitleRightMargin = DpiHelper.MultiplyByScaleFactor(5);
        private int indentWidth = DpiHelper.MultiplyByScaleFactor(6);

        /// <summary>
        /// The as-cast succeeds because CreateControlsInstance supplies a PaneControlCollection for
        /// this pane.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public new PaneControlCollection Controls
        {
            get { return base.Controls as PaneControlCollection; }
        }

        /// <summary>
        /// CreateFirstPaneTitle reads this when InternalShow inserts the automatic title, so
        /// changing it after that title exists does not affect the title.
        /// </summary>
        [Category("ZalsaNia"),
        Description("Tells or sets whether the first pane title automatically created is by default expanded."),
        DefaultValue(true)]
        public bool IsFirstPaneTitleExpanded
        {
            get { return isFirstPaneTitleExpanded; }
            set { isFirstPaneTitleExpanded = value; }
        }
        private bool isFirstPaneTitleExpanded = true;
        #endregion

        #region ILayoutControl Members
        /// <summary>
        /// This only records the request and nothing moves until UpdateControlsOrder runs. Only the
        /// last request made before that call is kept.
        /// </summary>
        public void ChangeControlZOrder(Control inControl, int inNewZOrder)
        {
            controlToReorder = inControl;
            controlToReorderZOrder = inNewZOrder;
        }

        /// <summary>
        /// Applies the pending z-order change, then clears the pending pair so a second call does
        /// nothing. It returns early when no request is pending or the control has left the
        /// collection. Example: ChangeControlZOrder(title, 3) followed by UpdateControlsOrder moves
        /// title to child index 3 and resets the pair to null and -1.
        /// </summary>
        public void UpdateControlsOrder()
        {
            if ((controlToReorder == null) || (controlToReorderZOrder == -1) || (!this.Controls.Contains(controlToReorder)))
            {
                return;
            }

            this.Controls.SetChildIndex(controlToReorder, controlToReorderZOrder);
            controlToReorder = null;
            controlToReorderZOrder = -1;
        }

        private Control controlToReorder;
		/// <summary>
		/// Holds -1 once a request has been applied. Before the first request it is 0, but
		/// controlToReorder is still null then, so the guard returns.
		/// </summary>
		private int controlToReorderZOrder;

        /// <summary>
        /// The base pane treats no child as internal; derived panes can override this to mark
        /// controls they create themselves.
        /// </summary>
        public virtual bool IsInternalControl(Control inControl)
        {
            return false;
        }
        #endregion

        #region IPaneLayoutContainer Members
        /// <summary>
        /// Tells layout callers that this pane arranges its own children.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ManagesLayout
        {
            get { return true; }
        }

        /// <summary>
        /// The layout code sets this around a pass. While it is true, InvalidateLayout,
        /// UpdateRegion and OnPaintBackground return at once, which keeps a layout pass from
        /// triggering itself through size or region changes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsUpdatingLayout
        {
            get { return isUpdatingLayout; }
            set { isUpdatingLayout = value; }
        }

        private bool isUpdatingLayout;

        /// <summary>
        /// Requests a layout. It is ignored when Dialog is null or a pass is already running, only
        /// invalidates while painting is locked, and is skipped before load unless the suspend
        /// state is Default. Otherwise the request goes to the top-most layout control above this
        /// pane: if that control is this pane, the layout runs here; if not, the request is
        /// forwarded so the outer container lays out everything.
        /// </summary>
        public void InvalidateLayout()
        {
            if ((Dialog == null) || (IsUpdatingLayout))
            {
                return;
            }

            if (SX.UI.Application.IsPaintingLocked)
            {
                Invalidate();
                return;
            }

            if ((!Dialog.IsLoaded) && (Dialog.SuspendState != SuspendState.Default))
            {
                return;
            }

            ILayoutControl layoutControl = ZalsaNia.Kernel.WX.Controls.Tools.SearchTopMostLayoutControl(this);
            if (layoutControl == this)
            {
                UpdateLayout();
                Invalidate();
            }
            else if (layoutControl != null)
            {
                layoutControl.InvalidateLayout();
            }
            else
            {
                // A null result means no layout owner was found, not even this pane, and this is
                // treated as an error.
                throw new Exception("Unable to update the layout.");
            }
        }

        /// <summary>
        /// Runs one layout pass. UserPane.UpdatePaneLayout positions the children, then the host
        /// container is resized and its scroll bar updated, and finally the clipping region is
        /// rebuilt.
        /// </summary>
        internal void UpdateLayout()
        {
            UserPane.UpdatePaneLayout(this);
            if (DialogPaneContainer != null)
            {
                // Only a pane shown on the document has its container height follow the pane; for
                // example, a pane whose Bottom is 480 gets a container 480 pixels high. Docked
                // hosts keep their own height.
                if ((isShownOnDocument) && (DialogPaneContainer.Height != this.Bottom))
                {
                    DialogPaneContainer.Height = this.Bottom;
                }
                DialogPaneContainer.UpdateScrollBar();
            }
            // Region updates stay blocked until this first layout pass, so UpdateRegion never
            // works from children that have not been positioned yet.
            canUpdateRegion = true;
            UpdateRegion();
        }
        #endregion

        #region Instance
        /// <summary>
        /// Gets the container of this pane, if any.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal DialogPaneContainer DialogPaneContainer
        {
            // This is null whenever the pane's parent is not a DialogPaneContainer. Many members
            // use that to tell whether the pane is currently hosted.
            get { return Parent as DialogPaneContainer; }
        }

        /// <summary>
        /// Gets the current scale factor of this dialog.
        /// </summary>
        public sealed override SizeF ScaleFactor
        {
            // Follows the host container's scale and falls back to 1 by 1 when the pane is not
            // hosted.
            get
            {
                if (DialogPaneContainer == null)
                {
                    return new SizeF(1f, 1f);
                }
                else
                {
                    return DialogPaneContainer.ScaleFactor;
                }
            }
        }

        private DialogDisplayMode displayMode;

        /// <summary>
        /// Gets or sets the dialog display mode.
        /// Note that this value can only be set when the dialog is not loaded.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DialogDisplayMode DisplayMode
        {
            get { return displayMode; }
            // Changing the mode is refused once the pane has a DialogPaneContainer parent, because
            // InternalShow has already chosen a host from it.
            set
            {
                if (DialogPaneContainer != null)
                {
                    throw new Exception("Unable to change DisplayMode, dialog is already loaded: DisplayMode must be set in constructor.");
                }
                displayMode = value;
            }
        }

        /// <summary>
        /// InternalShow sets this: it is true for the on-document host and the hidden host, and
        /// false for docked hosts. UpdateLayout and InternalHide read it.
        /// </summary>
        private bool isShownOnDocument;

        /// <summary>
        /// Gets whether the dialog is shown on the document.
        /// </summary>
        internal bool IsShownOnDocument
        {
            get { return isShownOnDocument; }
        }

        private bool isUpdatingRegion;

        /// <summary>
        /// Gets whether the region is being updated.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool IsUpdatingRegion
        {
            get { return isUpdatingRegion; }
        }

        /// <summary>
        /// False until UpdateLayout first runs; UpdateRegion returns at once while it is false.
        /// </summary>
        private bool canUpdateRegion;
        #endregion

        #region IDialogPane implementation
        /// <summary>
        /// Gets whether the pane can be docked.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal virtual bool CanBeDocked
        {
            // When this returns false, InternalShow places the pane on the document instead of in
            // a docked content, provided the document window supports it.
            get { return true; }
        }

        /// <summary>
        /// InternalShow stores this value. Show() copies it from the active pane so the next or
        /// previous pane of a sequence uses the same host, and the SuspendState setter reuses it
        /// when the pane resumes.
        /// </summary>
        private DockingState dockingState;

        /// <summary>
        /// Gets the docking state of the dialog.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal DockingState DockingState
        {
            get { return dockingState; }
        }

        /// <summary>
        /// Set when the pane is shown with an explicit docking state. It is shared with
        /// neighbouring panes of a sequence, and InternalHide clears it only when the pane is not
        /// suspended.
        /// </summary>
        private DockedContent dialogTemporaryContent;

        /// <summary>
        /// Gets the content where the dialog pane is shown if its docking state does
        /// not target the document or floating.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal DockedContent DialogTemporaryContent
        {
            get { return dialogTemporaryContent; }
        }

        /// <summary>
        /// Set by Show(DockingState, bool) and read by CreateFirstPaneTitle.
        /// </summary>
        private bool hidesFirstPaneTitle;

        /// <summary>
        /// Gets whether the dialog extends its last control up to its bottom.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual bool ExtendsLastControl
        {
            // When a derived pane returns true, OnLoad and the parent's SizeChanged handler
            // stretch the last child to the bottom of the host; this requires a docked state.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the suspended state. When it is done
        /// before running the dialog for the first time,
        /// the dialog performs a reload as soon as it is shown.
        /// </summary>
        internal override SuspendState SuspendState
        {
            get { return base.SuspendState; }
            // Acts only on transitions, so setting the current value again returns at once. The
            // new value is stored before the switch, so InternalShow and InternalHide already see
            // it.
            set
            {
                if (base.SuspendState == value)
                {
                    return;
                }

                SuspendState oldSuspendState = base.SuspendState;
                base.SuspendState = value;

                switch (base.SuspendState)
                {
                    // On the way back to Default: coming from NotSuspended, only the event
                    // handlers are detached and the pane stays where it is; coming from Hidden,
                    // the pane is shown again with no docking state.
                    case SuspendState.Default:
                        if ((oldSuspendState == SuspendState.NotSuspended))
                        {
                            UnRegisterEvents();
                        }
                        else if (oldSuspendState == SuspendState.Hidden)
                        {
                            InternalShow(DockingState.None);
                        }
                        break;

                    // Resuming shows the pane again in its last docking state unless its host is
                    // already visible, then requests a layout either way.
                    case SuspendState.NotSuspended:
                        // The dialog is shown only if its container is not already visible.
                        if (DialogPaneContainer == null || !DialogPaneContainer.Visible)
                        {
                            InternalShow(dockingState);
                        }
                        InvalidateLayout();
                        break;

                    // Hiding goes through InternalHide. Because the state is no longer
                    // NotSuspended, a temporary docked content is kept for a later resume.
                    case SuspendState.Hidden:
                        InternalHide();
                        break;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the prefix used for serializing.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal virtual string SerializationPrefix
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets whether the dialog is shown with default width in <see cref="ILayoutDialog"/>,
        /// or whether it is scaled to fit the dialog width.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        protected internal virtual bool IsShownWithDefaultWidth
        {
            get { return true; }
        }

        /// <summary>
        /// Gets whether the dialog has automatically scrolling. If false, the scroll bars
        /// also won't appear when the dialog overflows, but the scrolling still functions using
        /// the mouse wheel and arrow keys.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        protected internal virtual bool AutoScrolls
        {
            get { return true; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsScaled
        {
            get { return scaled; }
            internal set { scaled = true; }
        }
        private bool scaled;

        /// <summary>
        /// Gets an offset to substract from the bottom.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal virtual int BottomOffset
        {
            get { return 0; }
        }

        /// <summary>
        /// Overriden to return a <see cref="PaneControlCollection"/>.
        /// </summary>
        /// <returns>The new <see cref="PaneControlCollection"/>.</returns>
        protected override ControlCollection CreateControlsInstance()
        {
            // Creating the pane-specific collection here is what makes the Controls property cast
            // succeed and gives InternalShow access to SetChildIndexRaw.
            return new PaneControlCollection(this);
        }

        /// <summary>
        /// Shows the dialog without specifying a <see cref="DockingState"/>,
        /// determined automatically in a possible sequence of dialog panes.
        /// </summary>
        public sealed override void Show()
        {
            // Starting from None lets InternalShow choose between the document and the shared
            // dialog-pane content.
            var inDockingState = DockingState.None;
            var activeDialogPane = Command.ActiveDialog as DialogPane;

            if (activeDialogPane != null)
            {
                // Only a direct neighbour of the active pane inherits its docking state; an
                // unrelated pane opened while another is active starts from None.
                if (activeDialogPane.NextDialog == this || activeDialogPane.PreviousDialog == this)
                {
                    // Here the targeted dialog pane is part of a sequence.
                    inDockingState = activeDialogPane.DockingState;
                }
            }

            // Through this overload the automatic first title is never hidden.
            Show(inDockingState, false);
        }

        /// <summary>
        /// Shows the dialog pane in the specified docking state.
        /// </summary>
        /// <param name="inDockingState">Indicates whether the dialog pane is shown in a dedicated docked container,
        /// on the document, or not docked at all.</param>
        /// <param name="inHideFirstPaneTitle">Whether to hide the first pane title.</param>
        public void Show(DockingState inDockingState, bool inHideFirstPaneTitle)
        {
            // This must be stored before InternalShow, because CreateFirstPaneTitle reads it
            // there.
            hidesFirstPaneTitle = inHideFirstPaneTitle;

            if (Command != null)
            {
                // The dialog is stacked on its command before any host is chosen; a pane without a
                // command throws instead of showing.
                Command.StackDialog(this);
            }
            else
            {
                throw new Exception("No command for the following dialog: " + GetType().FullName);
            }

            InternalShow(inDockingState);
        }

        /// <summary>
        /// Chooses a host in this order: the hidden container when DisplayMode is Hidden; the
        /// document when no docking state is requested, the document window supports it and one of
        /// the on-document conditions holds; otherwise a docked content. Afterwards the host's
        /// scroll bar is refreshed and the pane takes focus.
        /// </summary>
        internal virtual void InternalShow(DockingState inDockingState)
        {
            if (inDockingState == DockingState.Floating)
            {
                throw new ArgumentException("Floating state isn't supported.");
            }

            dockingState = inDockingState;

            ApplicationWindow applicationWindow = Application.Window;

            // Hidden display mode is the only mode that can continue without an application
            // window.
            if (applicationWindow == null && DisplayMode != DialogDisplayMode.Hidden)
            {
                throw new Exception("No ApplicationWindow for showing the dialog pane.");
            }

            // Inserts the automatic title at index 0 only when the pane has children and the first
            // child is not already a PaneTitle. Showing again therefore adds no second title, and
            // an empty pane gets none.
            if (Command != null && Controls.Count > 0 && !(Controls[0] is PaneTitle))
            {
                PaneTitle paneTitle = CreateFirstPaneTitle();
                Controls.Add(paneTitle);
                Controls.SetChildIndexRaw(paneTitle, 0);
            }

            DialogPaneContainer dialogPaneContainer = null;
            DocumentWindow activeDocumentWindow = Application.ActiveDocumentWindow;

            // In hidden mode the single shared HiddenDialogPaneContainer is added to the active
            // document window, so this path needs an active document window.
            if (DisplayMode == DialogDisplayMode.Hidden)
            {
                isShownOnDocument = true;
                Application.HiddenDialogPaneContainer.SetDialogPane(this);
                activeDocumentWindow.Controls.Add(Application.HiddenDialogPaneContainer);
                Application.HiddenDialogPaneContainer.Show();
            }
            else if (inDockingState == DockingState.None && activeDocumentWindow != null && activeDocumentWindow.SupportsDialogPaneOnDocument &&
                (Application.IsDialogPaneOnDocument || !CanBeDocked || applicationWindow.IsInFullScreen ||
                (activeDocumentWindow.DockedContent != null && activeDocumentWindow.DockedContent.State == DockingState.Floating)))
            {
                // This path is taken when dialogs are set to appear on the document, when the pane
                // cannot be docked, when the window is full screen, or when the document's own
                // docked content is floating.
                isShownOnDocument = true;
                dialogPaneContainer = activeDocumentWindow.DialogPaneContainer;
                dialogPaneContainer.SetDialogPane(this);
                // Offsets the container 2 pixels from the document window's top-left corner.
                dialogPaneContainer.Top = 2;
                dialogPaneContainer.Left = 2;
                // The handler is called once directly to capture the current views, then
                // subscribed so later view changes update the controls under the container;
                // UnRegisterEvents detaches it.
                ActiveDocumentWindowViews_Modified(activeDocumentWindow.Views, EventArgs.Empty);
                activeDocumentWindow.Views.Modified += ActiveDocumentWindowViews_Modified;
                dialogPaneContainer.Show();
                dialogPaneContainer.BringToFront();
                applicationWindow.DockingManager.RemoveShowingAutoHideWindows();
            }
            else
            {
                BufferContainer dialogPaneContainer2;
                DockedContent dialogPaneDockedContent;

                isShownOnDocument = false;

                // An explicit docking state uses a temporary docked content; None uses the
                // application's shared dialog-pane content.
                if (inDockingState != DockingState.None)
                {
                    if (dialogTemporaryContent == null)
                    {
                        // Reuses the temporary content of the previous pane, then of the next
                        // pane, so all panes of a sequence appear in one window; only the first
                        // pane of the sequence creates it.
                        DialogPane dialogPane = PreviousDialog as DialogPane;

                        if (dialogPane != null && dialogPane.DialogTemporaryContent != null)
                        {
                            dialogTemporaryContent = dialogPane.DialogTemporaryContent;
                        }
                        else
                        {
                            dialogPane = NextDialog as DialogPane;
                            if (dialogPane != null && dialogPane.DialogTemporaryContent != null)
                            {
                                dialogTemporaryContent = dialogPane.DialogTemporaryContent;
                            }
                            else
                            {
                                // Create floating window only on first content, the others are shown
                                // in this window.
                                string dialogPaneName = "TemporaryDockedDialogPane_" + Guid.NewGuid().ToString("N");
                                // The GUID in "N" format (32 hex digits, no hyphens) makes each
                                // created content name unique.
                                dialogTemporaryContent = applicationWindow.AddDockedContent(new BufferContainer(),
                                    dialogPaneName, DockedContentVisibility.All, Command.Name, null, null, false, inDockingState, false, true);
                            }
                        }
                    }

                    // When the content is hidden, dialogDockedContent_Hidden runs;
                    // UnRegisterEvents removes this handler again.
                    dialogTemporaryContent.Hidden += dialogDockedContent_Hidden;

                    dialogPaneContainer2 = dialogTemporaryContent.Control as BufferContainer;
                    dialogPaneDockedContent = dialogTemporaryContent;
                }
                else
                {
                    // No created dialogPaneContent before, we create or show it.
                    if (Application.IsDialogPaneOnDocument)
                    {
                        // When dialogs are normally placed on the document, the docked dialog-pane
                        // content does not exist yet and is added here; InternalHide removes it
                        // again.
                        applicationWindow.AddDialogPaneDockedContent();
                    }

                    // Returning here skips the scroll bar refresh and the focus call, so the pane
                    // is left unshown.
                    if (applicationWindow.DialogPaneContent == null)
                    {
                        // Here the dialog pane can't be shown.
                        return;
                    }

                    dialogPaneContainer2 = applicationWindow.DialogPaneContent.Control as BufferContainer;

                    if (dialogPaneContainer2 == null)
                    {
                        return;
                    }

                    dialogPaneDockedContent = applicationWindow.DialogPaneContent;
                }

                // The buffer's previous pane is sent to the back before this pane is attached and
                // brought forward, so only this pane is visible in the shared host.
                dialogPaneContainer2.SendToBackDialogPaneContainer();
                dialogPaneContainer2.DialogPane = this;
                ShowDialogPaneContent(dialogPaneDockedContent, dialogPaneContainer2);
                dialogPaneContainer2.BringToFrontDialogPaneContainer();
            }

            // Read again from Parent because the branches above have attached the pane to its
            // host.
            dialogPaneContainer = DialogPaneContainer;

            if (dialogPaneContainer != null)
            {
                dialogPaneContainer.UpdateScrollBar();
                dialogPaneContainer.Refresh();
            }

            Focus();
        }

        /// <summary>
        /// Runs when the user hides the temporary docked content and cancels the dialog. Once
        /// InternalHide has cleared dialogTemporaryContent it does nothing.
        /// </summary>
        private void dialogDockedContent_Hidden(object sender, EventArgs e)
        {
            if (dialogTemporaryContent == null)
            {
                return;
            }

            // We just have to call the dialog pane Cancel.
            // InternalHide is already done, then there is no unecessary
            // additional work.
            NotifyCancel();
        }

        /// <summary>
        /// For a content that is auto-hidden or has no content window, bringing it to the front is
        /// enough. Otherwise, if another content is selected in the same window, that content is
        /// remembered and this one is brought forward; if this content is already selected, the
        /// buffer container is simply shown.
        /// </summary>
        private void ShowDialogPaneContent(DockedContent inContent, BufferContainer inBufferContainer)
        {
            ContentWindow contentWindow = inContent.ContentWindow;

            if (inContent.AutoHidden || contentWindow == null)
            {
                inContent.BringToFront();
                return;
            }

            // Here the content is not in auto hidden mode.
            DockedContent dockedContent = contentWindow.SelectedContent;

            if (dockedContent != inContent)
            {
                // Only the first displaced content is kept, so a chain of panes restores the
                // content that was selected before any of them appeared.
                if (contentBeforeDockedDialogs == null)
                {
                    contentBeforeDockedDialogs = dockedContent;
                }

                inContent.BringToFront();
            }
            else
            {
                inBufferContainer.Show();
            }
        }
        /// <summary>
        /// Static, so it is shared by all panes: it survives moving between panes of a sequence and
        /// is restored and cleared by Application_Idle_ForRestoringLastContent.
        /// </summary>
        private static DockedContent contentBeforeDockedDialogs;

        /// <summary>
        /// Builds the list of controls that lie under the on-document container. For each view of
        /// the active document window it takes the first child docked with Fill, or the view itself
        /// when there is none. A sender that is empty or not a ViewList leaves the previous list in
        /// place.
        /// </summary>
        private void ActiveDocumentWindowViews_Modified(object sender, EventArgs e)
        {
            if (Application.Window == null && DisplayMode != DialogDisplayMode.Hidden)
            {
                throw new Exception("No ApplicationWindow for showing the dialog pane.");
            }

            ViewList viewList = sender as ViewList;

            if (viewList != null && viewList.Count > 0)
            {
                System.Collections.Generic.List<Control> controls = new System.Collections.Generic.List<Control>();

                foreach (View view in Application.ActiveDocumentWindow.Views)
                {
                    Control control = null;

                    foreach (Control viewControl in view.Controls)
                    {
                        // It is for example the case with Excel.
                        if (viewControl.Dock == DockStyle.Fill)
                        {
                            control = viewControl;
                            break;
                        }
                    }

                    if (control != null)
                    {
                        controls.Add(control);
                    }
                    else
                    {
                        controls.Add(view);
                    }
                }

                Application.ActiveDocumentWindow.DialogPaneContainer.SetUnderlyingControls(controls);
            }
        }

        /// <summary>
        /// Hides the pane first, then returns focus to the active view, else to the document
        /// window, else to the ribbon, and only then lets the base close the dialog.
        /// </summary>
        internal override void NotifyCloseRaw(DialogClosureType inClosureType)
        {
            InternalHide();

            DocumentWindow documentWindow = Application.ActiveDocumentWindow;

            if (documentWindow != null)
            {
                if (documentWindow.ActiveView != null)
                {
                    documentWindow.ActiveView.Focus();
                }
                else
                {
                    documentWindow.Focus();
                }
            }
            else
            {
                ApplicationWindow applicationWindow = Application.Window;

                if (applicationWindow != null)
                {
                    applicationWindow.InnerRibbonControl.Focus();
                }
            }
            base.NotifyCloseRaw(inClosureType);
        }

        /// <summary>
        /// Undoes InternalShow using the same branch order: hidden container, temporary docked
        /// content, on-document container, then shared dialog-pane content. Event handlers are
        /// detached first, and nothing else happens when the pane has no DialogPaneContainer
        /// parent.
        /// </summary>
        internal virtual void InternalHide()
        {
            ApplicationWindow applicationWindow = Application.Window;

            if (applicationWindow == null && DisplayMode != DialogDisplayMode.Hidden)
            {
                throw new Exception("No ApplicationWindow for showing the dialog pane.");
            }

            UnRegisterEvents();
            DialogPaneContainer dialogPaneContainer = DialogPaneContainer;

            if (dialogPaneContainer == null)
            {
                return;
            }

            DocumentWindow documentWindow = dialogPaneContainer.Parent as DocumentWindow;

            if (DisplayMode == DialogDisplayMode.Hidden)
            {
                // The shared hidden container may already hold another pane, and only its current
                // pane detaches it.
                if (this != Application.HiddenDialogPaneContainer.DialogPane)
                {
                    return;
                }

                documentWindow = Application.HiddenDialogPaneContainer.Parent as DocumentWindow;
                Application.HiddenDialogPaneContainer.Hide();

                if (documentWindow != null)
                {
                    documentWindow.Controls.Remove(Application.HiddenDialogPaneContainer);
                }

                Application.HiddenDialogPaneContainer.SetDialogPane(null);
            }
            else if (dialogTemporaryContent != null)
            {
                BufferContainer bufferContainerLocal = dialogTemporaryContent.Control as BufferContainer;

                if (bufferContainerLocal == null)
                {
                    return;
                }

                // When the buffer no longer shows this pane, the buffer container is disposed and
                // the method returns without removing the docked content.
                if (bufferContainerLocal.DialogPane != this)
                {
                    bufferContainerLocal.Dispose();
                    return;
                }

                bufferContainerLocal.DialogPane = null;

                // While the pane is suspended, the docked content and its buffer are kept so a
                // resume can reuse them through dialogTemporaryContent.
                if (SuspendState == SuspendState.NotSuspended)
                {
                    applicationWindow.RemoveDockedContent(dialogTemporaryContent);
                    dialogTemporaryContent = null;
                    bufferContainerLocal.Dispose();
                }
            }
            else if (IsShownOnDocument && documentWindow != null && documentWindow.SupportsDialogPaneOnDocument)
            {
                DocumentWindow documentWindowLocal = dialogPaneContainer.Parent as DocumentWindow;

                if (documentWindowLocal != null)
                {
                    dialogPaneContainer.SetDialogPane(null);
                    dialogPaneContainer.SetUnderlyingControls(null);
                    dialogPaneContainer.Hide();
                    dialogPaneContainer.SendToBack();
                }
                else
                {
                    throw new Exception("Cannot hide a dialog pane on document without a parent DocumentWindow.");
                }
            }
            else
            {
                // Shared dialog-pane content path. It returns unless this pane is the one the
                // buffer currently shows, so hiding a pane that another pane has replaced changes
                // nothing.
                BufferContainer bufferContainerLocal = applicationWindow.DialogPaneContent.Control as BufferContainer;
                if (bufferContainerLocal == null)
                {
                    return;
                }

                if (bufferContainerLocal.DialogPane == null)
                {
                    return;
                }

                if (bufferContainerLocal.DialogPane != this)
                {
                    return;
                }

                // Resets the docked content's title to the localized "Dialog" resource string.
                applicationWindow.DialogPaneContent.FullTitle = Resources.Manager.GetString("Dialog");
                bufferContainerLocal.DialogPane = null;

                if (Application.IsDialogPaneOnDocument)
                {
                    applicationWindow.RemoveDialogPaneDockedContent();
                }

                // Restoring the previously selected content is deferred to the next idle, so a
                // pane shown right after this one, such as the next in a sequence, can take the
                // slot first.
                System.Windows.Forms.Application.Idle += Application_Idle_ForRestoringLastContent;
            }
        }

        /// <summary>
        /// One-shot handler that unsubscribes itself at once. The remembered content is restored
        /// and forgotten only when dialogs are docked and no dialog pane became active in the
        /// meantime; otherwise it stays remembered for a later hide.
        /// </summary>
        private void Application_Idle_ForRestoringLastContent(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Idle -= Application_Idle_ForRestoringLastContent;

            if (!Application.IsDialogPaneOnDocument && !(Application.ActiveDialog is DialogPane))
            {
                if (contentBeforeDockedDialogs != null && contentBeforeDockedDialogs.Visible)
                {
                    contentBeforeDockedDialogs.BringToFront();
                }

                contentBeforeDockedDialogs = null;
            }
        }

        /// <summary>
        /// A layout is requested after the base reload so that it reflects the reloaded state.
        /// </summary>
        protected internal override void NotifyReload()
        {
            base.NotifyReload();
            InvalidateLayout();
        }

        /// <summary>
        /// Rebuilds the pane's Region as the union of the visible pane titles and the children
        /// rectangles of the expanded ones, so areas outside them are clipped out. The host
        /// container then updates its own region.
        /// </summary>
        internal void UpdateRegion()
        {
            // Skipped before the first layout, during a layout pass, and while a region update is
            // already running; isUpdatingRegion acts as a re-entrance guard.
            if ((!canUpdateRegion) || (IsUpdatingLayout) || (isUpdatingRegion))
            {
                return;
            }

            // Since this DialogPane must be transparent to be incrustable in
            // the Visualisation3D dialog in capture mode, we remove the region
            // settings when in designer.
            if (IsDesigned)
            {
                Region = null;
                return;
            }

            if (SX.UI.Application.IsPaintingLocked)
            {
                Invalidate();
                return;
            }

            isUpdatingRegion = true;
            Region region = new Region();
            region.MakeEmpty();

            // Only controls that implement IControl, are shown, and are not under a collapsed
            // title are considered, and of those only PaneTitle instances add area. For example, a
            // collapsed title adds its own rectangle but not its GetChildrenRectangle.
            for (int i = 0; i < Controls.Count; i++)
            {
                Control control = Controls[i];
                IControl iControl = control as IControl;

                if ((iControl != null) && (iControl.IsShown))
                {
                    if ((iControl.PaneTitle == null) || (iControl.PaneTitle.IsExpanded))
                    {
                        PaneTitle paneTitle = control as PaneTitle;

                        if (paneTitle != null)
                        {
                            if (control.Region == null)
                            {
                                region.Union(new Rectangle(control.Location, control.Size));
                            }
                            else
                            {
                                // A title that has its own region is cloned and shifted by its
                                // Left and Top, moving it from title coordinates to pane
                                // coordinates.
                                Region titleRegion = control.Region.Clone();
                                titleRegion.Translate(control.Left, control.Top);
                                region.Union(titleRegion);
                            }

                            if (paneTitle.IsExpanded)
                            {
                                region.Union(paneTitle.GetChildrenRectangle());
                            }
                        }
                    }
                }
            }
            // The new region is assigned before the old one is disposed, so the pane never holds a
            // disposed region.
            Region oldRegion = Region;
            Region = region;

            if (oldRegion != null)
            {
                oldRegion.Dispose();
            }

            isUpdatingRegion = false;

            if (DialogPaneContainer != null)
            {
                DialogPaneContainer.UpdateRegion();
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Runs once after initialization, outside the designer. It calls InitialMenuCommandReload
        /// when the command is its own initial menu command, then clears that command so the reload
        /// happens only once, and registers the pane titles for error display when the container
        /// allows it.
        /// </summary>
        protected override void PostInitialize()
        {
            base.PostInitialize();
            if (IsDesigned)
            {
                return;
            }

            if (Command.UsesInitialMenuCommand && Command.InitialMenuCommand == Command)
            {
                InitialMenuCommandReload();
                Command.InitialMenuCommand = null;
            }

            // We don't want to show an error controls in a dialog if the dialog
            // is not shown.
            if (EnhancedContainer.RegistersCurrentErrorControls(this))
            {
                CurrentErrorControlManager.RegisterPaneTitles(this);
                CurrentErrorControlManager.UpdatePaneTitles();
            }
        }

        /// <summary>
        /// Empty hook for derived panes, called from PostInitialize.
        /// </summary>
        protected virtual void InitialMenuCommandReload()
        {
        }

        /// <summary>
        /// Refreshes like the base; outside the designer it then requests a layout and repeats the
        /// error-control registration.
        /// </summary>
        public override void UpdateAll()
        {
            base.UpdateAll();

            if (IsDesigned)
            {
                return;
            }

            InvalidateLayout();

            // We don't want to show an error controls in a dialog if the dialog
            // is not shown.
            if (EnhancedContainer.RegistersCurrentErrorControls(this))
            {
                CurrentErrorControlManager.RegisterPaneTitles(this);
                CurrentErrorControlManager.UpdatePaneTitles();
            }
        }

        /// <summary>
        /// Builds the title that InternalShow inserts. A hidden title becomes a separator.
        /// Otherwise the text comes from the menu command with "..." removed ("Export..." becomes
        /// "Export") along with its image, or from Command.Name when the command is not a
        /// MenuCommand.
        /// </summary>
        protected virtual PaneTitle CreateFirstPaneTitle()
        {
            PaneTitle paneTitle = new PaneTitle();
            paneTitle.Name = "paneTitleAutomaticallyCreated";
            paneTitle.IsExpanded = IsFirstPaneTitleExpanded;

            if (hidesFirstPaneTitle)
            {
                paneTitle.Text = "HiddenFirstPaneTitle";
                paneTitle.IsSeparator = true;
            }
            else
            {
                MenuCommand menuCommand = Command as MenuCommand;
                if (menuCommand != null)
                {
                    paneTitle.Text = menuCommand.MenuText.Replace("...", string.Empty);
                    paneTitle.Image = menuCommand.GetRealBitmap(PaneTitle.DefaultImageSize);
                }
                else
                {
                    paneTitle.Text = Command.Name;
                }
                paneTitle.ToolTipText = paneTitle.Text;
            }

            return paneTitle;
        }

        /// <summary>
        /// Event handlers are detached only on runtime disposal, matching the designer guards used
        /// elsewhere.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((disposing) && !IsDesigned)
            {
                UnRegisterEvents();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Detaches the view-change handler from the current active document window and the Hidden
        /// handler from the temporary content; in .NET, removing a handler that is not attached has
        /// no effect.
        /// </summary>
        private void UnRegisterEvents()
        {
            DocumentWindow documentWindow = Application.ActiveDocumentWindow;
            if (documentWindow != null)
            {
                documentWindow.Views.Modified -= ActiveDocumentWindowViews_Modified;
            }

            if (dialogTemporaryContent != null)
            {
                dialogTemporaryContent.Hidden -= dialogDockedContent_Hidden;
            }
        }

        /// <summary>
        /// For a pane with ExtendsLastControl, sizes the last child once and then follows the size
        /// of the host's parent. It throws when the pane is undocked or when its container has no
        /// parent.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (ExtendsLastControl)
            {
                if (DockingState == DockingState.None)
                {
                    throw new Exception("The instance field extendsLastControl must be used with a docked dialog.");
                }

                containerParent_SizeChanged(null, null);
                DialogPaneContainer dialogPaneContainer = DialogPaneContainer;
                if (dialogPaneContainer == null)
                {
                    return;
                }

                Control containerParent = dialogPaneContainer.Parent;
                if (containerParent == null)
                {
                    throw new Exception("No parent for dialog to extend.");
                }

                containerParent.SizeChanged += containerParent_SizeChanged;
            }
        }

        protected override void OnWizardReload(WizardReloadEventArgs e)
        {
            base.OnWizardReload(e);
            if (ExtendsLastControl)
            {
                containerParent_SizeChanged(null, null);
            }
        }

        /// <summary>
        /// Stretches the last child to the bottom of the host. Example: with a parent height of
        /// 400, a last child at Top 120 and the pane at Top 2, the height is 400 - 120 - 2 - 8 =
        /// 270; a parent of 100 would give a negative value, which is clamped to 5.
        /// </summary>
        private void containerParent_SizeChanged(object sender, EventArgs e)
        {
            if (!ExtendsLastControl)
            {
                return;
            }

            DialogPaneContainer dialogPaneContainer = DialogPaneContainer;
            if (dialogPaneContainer == null)
            {
                return;
            }

            Control lastControl = Controls[Controls.Count - 1];
            lastControl.Height = Math.Max(5, dialogPaneContainer.Parent.Height - lastControl.Top - Top - 8);
            InvalidateLayout();
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
        }

        /// <summary>
        /// Skips painting during layout or region updates and when the container refuses drawing;
        /// while painting is locked it invalidates so painting happens later. The designer gets a
        /// flat brush fill, while at runtime the pane title backgrounds are drawn.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (IsUpdatingLayout || IsUpdatingRegion || (DialogPaneContainer != null && !DialogPaneContainer.CanBeDrawn))
            {
                return;
            }

            if (SX.UI.Application.IsPaintingLocked)
            {
                Invalidate();
                return;
            }

            if (IsDesigned)
            {
                e.Graphics.FillRectangle(Renderer.DialogBackBrush, ClientRectangle);
            }
            else
            {
                UserPane.DrawPaneTitleBackgrounds(this, e.Graphics);
            }
        }

        /// <summary>
        /// A size change requests a layout and a region update. Once the pane is loaded, the title
        /// backgrounds are also drawn at once on a temporary Graphics that the using block
        /// disposes.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            InvalidateLayout();
            UpdateRegion();

            if (IsLoaded)
            {
                using (Graphics graphics = CreateGraphics())
                {
                    UserPane.DrawPaneTitleBackgrounds(this, graphics);
                }
            }
        }
        #endregion
    }
}
