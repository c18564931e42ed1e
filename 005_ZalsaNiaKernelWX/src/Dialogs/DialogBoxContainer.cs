/*
 * Hosts a DialogBox in a top-level form, either as an ordinary bordered or borderless dialog or as
 * a pane. A pane either floats as a tool window or covers a side zone of the main window's docking
 * manager. Assigning the DialogBox property, after the border style is set, builds the layout; for
 * panes, SetDockingState then routes to MakePaneFloating or DockPaneOnZone. While a floating pane
 * is dragged, LocationChanged marks a hot side and WndProc docks onto it when the move ends.
 * Placement and docking side live in user-scoped configuration, and disposal after closing waits
 * for an idle pass.
 */
namespace ZalsaNia.Kernel.WX.Dialogs
{
    using Microsoft.Win32;
    using Label = ZalsaNia.Kernel.WX.Controls.Label;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using ZalsaNia.Kernel.SX;
    using ZalsaNia.Kernel.SX.Drawing;
    using ZalsaNia.Kernel.WX;
    using ZalsaNia.Kernel.WX.Commands;
    using ZalsaNia.Kernel.WX.Controls;
    using ZalsaNia.Kernel.WX.Docking;
    using ZalsaNia.Kernel.WX.Drawing;
    using Application = ZalsaNia.Kernel.WX.Application;
    using ZalsaNia.Kernel.WX.Win32;
    using Color = System.Drawing.Color;
    using Environment = System.Environment;
    using Font = System.Drawing.Font;
    using Icon = System.Drawing.Icon;
    using Math = System.Math;

    /// <summary>
    /// Form that owns one DialogBox at a time plus a bottom-docked DialogToolStrip; borderStyle
    /// decides whether the dialog fills the client area or, for a docked pane, sits inset under a
    /// painted header with a draggable right edge.
    /// </summary>
    internal sealed class DialogBoxContainer : Form
    {
        #region Fields

        /// <summary>
        /// Win32 message identifiers intercepted by WndProc: non-client double-click, pending
        /// position change, live sizing, and the start and end of a move or size loop.
        /// </summary>
        private const int WM_NCLBUTTONDBLCLK = 0x00A3;
        private const int WM_WINDOWPOSCHANGING = 0x0046;
        private const int WM_SIZING = 0x0214;
        private const int WM_ENTERSIZEMOVE = 0x0231;
        private const int WM_EXITSIZEMOVE = 0x0232;

        /// <summary>
        /// Layout mode read by the DialogBox setter, AutoScale, OnHandleCreated and OnPaint; the
        /// three-argument constructor stores it before assigning the dialog because the setter
        /// switches on it.
        /// </summary>
        private DialogBoxBorderStyle borderStyle = DialogBoxBorderStyle.Normal;
        /// <summary>
        /// Pixel thickness of the grab band along each edge used by the mouse hit tests, and the
        /// inset of a docked dialog from the form's left and right sides.
        /// </summary>
        private const int DragWidth = 3;
        private DialogBox dialogBox;
        private DialogToolStrip dialogToolStrip;
        /// <summary>
        /// Screen point the form is centred on when its control is created; null leaves the start
        /// position unchanged.
        /// </summary>
        private Point? centerLocation;
        /// <summary>
        /// Height of the painted title band of a docked pane; it stays 0 until DockPaneOnZone
        /// computes it from the title font.
        /// </summary>
        private int headerHeight = 0;
        private Label labelTitle = null;
        private IconButton closeButton = null;
        /// <summary>
        /// Current mouse drag, possibly several resize flags at once; set on mouse down and cleared
        /// on mouse up.
        /// </summary>
        private DragState dragState;
        /// <summary>
        /// Edges that may be dragged; DockPaneOnZone allows only the right edge, and before that no
        /// edge is allowed.
        /// </summary>
        private DragState supportedDrags;
        /// <summary>
        /// Cursor position at the previous mouse event, so each move applies only the delta since
        /// then.
        /// </summary>
        private System.Drawing.Point lastScreenPos;
        /// <summary>
        /// Side whose drop rectangle is highlighted while a floating pane is dragged, None when no
        /// side is hit; hotSideShown tracks whether DrawTools.StartDrag has been called for the
        /// current highlight.
        /// </summary>
        private DockingState hotSide;
        private bool hotSideShown;
        /// <summary>
        /// Last factor applied by AutoScale; comparing against it keeps repeated preference changes
        /// from scaling again by the same factor.
        /// </summary>
        private SizeF scaleFactor = new SizeF(1f, 1f);
        /// <summary>
        /// Zone a docked pane currently covers; null while floating or while docked to a side that
        /// has no zone yet.
        /// </summary>
        private WindowZone dockedZone;
        /// <summary>
        /// Raised around programmatic moves so DialogBoxContainer_LocationChanged does not treat
        /// them as the user dragging the pane.
        /// </summary>
        private bool ignoresLocationChanged = false;
        /// <summary>
        /// Set when a docked pane starts a move from its top strip, so the following
        /// WM_WINDOWPOSCHANGING tears it off.
        /// </summary>
        private bool enteredSizeMove = false;
        /// <summary>
        /// Makes only the first WM_SIZING of a sizing loop call WmEnterSizeMove; WM_EXITSIZEMOVE
        /// resets it.
        /// </summary>
        private bool isResizing = false;
        /// <summary>
        /// Set by ClosePane so OnFormClosing lets a pane really close instead of turning the close
        /// into NotifyClose.
        /// </summary>
        private bool closesPane = false;
        /// <summary>
        /// Keeps Application_Idle from being added twice when the docked zone hides more than once
        /// before the idle pass.
        /// </summary>
        private bool idleRegistered = false;
        /// <summary>
        /// Makes the cleanup in OnFormClosed run once even if that method is entered again.
        /// </summary>
        private bool isClosed = false;
        private bool isHandleAlreadyCreated = false;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Builds the empty form with no icon, caption buttons or taskbar entry, and with
        /// AutoScaleMode.None, which AutoScale requires. The handler attached to the static
        /// SystemEvents.UserPreferenceChanged stays attached until OnFormClosed removes it.
        /// </summary>
        public DialogBoxContainer()
        {
            this.dialogToolStrip = new DialogToolStrip(false);
            this.SuspendLayout();

            this.dialogToolStrip.Centered = true;
            this.dialogToolStrip.Dock = DockStyle.Bottom;
            this.dialogToolStrip.Name = "dialogToolStrip";
            this.Controls.Add(this.dialogToolStrip);
            this.AutoScaleMode = AutoScaleMode.None;
            this.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogBoxContainer";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
            SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
        }

        public DialogBoxContainer(DialogBox inDialog)
            : this(inDialog, DialogBoxBorderStyle.Normal, true)
        {
        }

        /// <summary>
        /// Border style and tool strip visibility are set before DialogBox is assigned, since the
        /// setter reads both the style and the strip's height.
        /// </summary>
        public DialogBoxContainer(DialogBox inDialog, DialogBoxBorderStyle inBorderStyle, bool inShowsDialogToolStrip)
            : this()
        {
            this.borderStyle = inBorderStyle;
            // A hidden strip still exists; the setter counts its height only when the dialog
            // itself reports ShowsDialogToolStrip.
            this.DialogToolStrip.Visible = inShowsDialogToolStrip;
            this.DialogBox = inDialog;
        }
        #endregion Constructors

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DialogBox DialogBox
        {
            get
            {
                return this.dialogBox;
            }
            // Swaps the hosted dialog: detaches the previous one, takes over the new one's
            // caption, sizes the form for the current border style and adds the dialog as a child.
            // Assigning null or the instance already hosted does nothing.
            set
            {
                // Si on met la même boîte, on refait rien
                if (ReferenceEquals(this.DialogBox, value) || ReferenceEquals(value, null))
                    return;

                // On suspend les options de mise en page
                this.SuspendLayout();

                // If reused, unregister from event and set perspective to empty
                if (!ReferenceEquals(this.dialogBox, null))
                {
                    // Detaching before the swap stops the old dialog from still changing this
                    // form's caption.
                    this.dialogBox.TextChanged -= new EventHandler(this.dialogBox_TextChanged);
                    this.Text = string.Empty;
                    this.Controls.Remove(this.dialogBox);
                }

                // On affecte les informations sur la nouvelle boîte
                this.dialogBox = value;
                this.dialogToolStrip.Dialog = value;
                this.Text = this.dialogBox.Text;
                this.dialogBox.TextChanged += new EventHandler(this.dialogBox_TextChanged);

                // On calcule le nom que l'on doit utiliser pour la boîte
                if (string.IsNullOrEmpty(this.Text))
                {
                    MenuCommand menuCommand = value.Command as MenuCommand;

                    if (!ReferenceEquals(menuCommand, null))
                        this.Text = menuCommand.MenuText.Replace("...", string.Empty);
                }

                // Par défaut, on s'aligne sur le document
                this.DialogBox.Location = new Point(0, 0);

                // Texte + style bordures
                switch (this.borderStyle)
                {
                    // Borderless: the client area is exactly the dialog's size and the form's
                    // minimum is the dialog's minimum.
                    case DialogBoxBorderStyle.None:
                        this.FormBorderStyle = FormBorderStyle.None;
                        this.MinimumSize = new Size(this.DialogBox.MinimumSize.Width, this.DialogBox.MinimumSize.Height);
                        this.ClientSize = new Size(this.DialogBox.Width, this.DialogBox.Height);
                        this.DialogBox.Dock = DockStyle.Fill;
                        break;

                    // The form is resizable only when the dialog says so. E.g. a 200x100 dialog
                    // minimum with a shown 25 pixel strip gives a 220x155 form minimum, while the
                    // client area is the dialog size plus the strip height.
                    case DialogBoxBorderStyle.Normal:
                        this.FormBorderStyle = this.DialogBox.IsSizable
                            ? FormBorderStyle.Sizable
                            : FormBorderStyle.FixedDialog;

                        int toolStripSize = this.DialogBox.ShowsDialogToolStrip ? this.DialogToolStrip.Height : 0;

                        this.MinimumSize = new Size(20 + this.DialogBox.MinimumSize.Width, 30 + this.DialogBox.MinimumSize.Height + toolStripSize);
                        this.ClientSize = new Size(this.DialogBox.Width, this.DialogBox.Height + toolStripSize);

                        this.DialogBox.Dock = DockStyle.Fill;
                        break;

                    // Pane: it must stack on a DialogPane. The docked flag (default true) and the
                    // side come from user configuration saved by OnFormClosed, and the form is
                    // placed by SetDockingState rather than by Windows.
                    case DialogBoxBorderStyle.Pane:
                        {
                            Dialog parentDialog = this.DialogBox.SuspendedDialog;

                            if (!(parentDialog is DialogPane))
                                throw new Exception("IsPane must be used to stack a sub-dialog onto a DialogPane.\n" + "SuspendedDialog is: " + (parentDialog != null ? parentDialog.GetType().FullName : "null") + "\nCommand is: " + (this.DialogBox.Command != null ? this.DialogBox.Command.GetType().FullName : "null"));

                            this.StartPosition = FormStartPosition.Manual;
                            using (ConfigurationScopeSelector user = new ConfigurationScopeSelector(ConfigurationScope.User))
                            {
                                this.DialogBox.IsPaneDocked = Config.GetBoolValue(this.DialogBox.GetType(), "IsPaneDocked", true);
                                string dockedSideSet;
                                // The side is stored as the enum name written by
                                // DockingState.ToString, so Enum.Parse reverses it; without a
                                // stored value the dialog's own PaneDockedSide is kept.
                                if (Config.IsStringValue(this.DialogBox.GetType(), "PaneDockedSide", out dockedSideSet))
                                    this.DialogBox.PaneDockedSide = (DockingState)Enum.Parse(typeof(DockingState), dockedSideSet);
                            }

                            if (this.DialogBox.IsPaneDocked)
                                this.SetDockingState(this.DialogBox.PaneDockedSide);
                            else
                                this.SetDockingState(DockingState.Floating);

                            int paneToolStripSize = this.DialogBox.ShowsDialogToolStrip ? this.DialogToolStrip.Height : 0;

                            this.MinimumSize = new Size(this.DialogBox.MinimumSize.Width, this.DialogBox.MinimumSize.Height + paneToolStripSize);

                            // Only panes track their own moves, which is how drops onto a docking
                            // side are detected.
                            this.LocationChanged += new EventHandler(this.DialogBoxContainer_LocationChanged);
                            break;
                        }
                }

                this.ControlBox = this.DialogBox.ControlBox;

                // On rajoute le nouveau contrôle
                this.Controls.Add(this.DialogBox);
                // Bringing the dialog to the front puts it first in z-order, so WinForms docks the
                // bottom tool strip first and the Fill dialog takes the space that remains.
                this.DialogBox.BringToFront();
                this.dialogToolStrip.Dialog = this.DialogBox;
                this.ResumeLayout(false);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal DialogToolStrip DialogToolStrip
        {
            get { return this.dialogToolStrip; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Point? CenterLocation
        {
            get { return this.centerLocation; }
            set { this.centerLocation = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SizeF ScaleFactor
        {
            get { return this.scaleFactor; }
        }

        /// <summary>
        /// Expose state to children that just need to know if Handle was already created.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsHandleAlreadyCreated
        {
            get { return this.isHandleAlreadyCreated; }
        }

        #endregion Properties

        #region Private methods

        /// <summary>
        /// Docks or floats without keeping the current location.
        /// </summary>
        private void SetDockingState(DockingState inDockingState)
        {
            SetDockingState(inDockingState, false);
        }

        /// <summary>
        /// Applies a docking state to a pane. Floating restores saved or derived bounds in a tool
        /// window. Left, Top, Right or Bottom first saves floating bounds, then covers the side's
        /// zone or, with no zone yet, sits on a computed strip of that side. Any other state throws
        /// NotSupportedException.
        /// </summary>
        private void SetDockingState(DockingState inDockingState, bool inKeepLocation)
        {
            // Docked handlers are removed first because event += adds duplicates; each docked path
            // below subscribes them again.
            if (this.DialogBox.IsPaneDocked)
                RegisterDockedEvents(false);

            switch (inDockingState)
            {
                case DockingState.Floating:
                    this.dialogBox.IsPaneDocked = false;
                    Rectangle bounds = this.GetFloatingBounds();
                    // Used when a drag tears the pane off, so it stays under the cursor instead of
                    // jumping to its saved place.
                    if (inKeepLocation)
                        bounds.Location = this.Location;
                    this.MakePaneFloating(bounds);
                    break;

                case DockingState.Left:
                case DockingState.Top:
                case DockingState.Right:
                case DockingState.Bottom:
                    //// If we are already Floating, save our current Bounds.
                    if (!this.DialogBox.IsPaneDocked
                        && this.Visible
                        && !this.GetDockingBounds(inDockingState, true).Contains(Cursor.Position))
                    {
                        this.SaveLocation();
                        this.SaveSize();
                    }

                    //// Docked pane: dock it
                    this.DialogBox.IsPaneDocked = true;
                    this.DialogBox.PaneDockedSide = inDockingState;

                    Rectangle zoneBounds;
                    // The out rectangle from GetZoneOnSide is not used here; DockPaneOnZone takes
                    // the zone's own client rectangle.
                    WindowZone zone = Application.Window.DockingManager.GetZoneOnSide(inDockingState, out zoneBounds);
                    if (zone != null)
                    {
                        this.DockPaneOnZone(zone);
                    }
                    else
                    {
                        //// We'll dock the floating bounds with registered events until a zone is defined.
                        //// (Don't keep size as we don't know the zone to dock it.)
                        Rectangle dockingBounds = this.GetDockingBounds(inDockingState, false);
                        this.MakePaneFloating(dockingBounds);
                        this.RegisterDockedEvents(true);
                    }

                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the floating rectangle: saved location and size when both exist, otherwise a 500
        /// pixel wide rectangle beside the title of the nearest earlier DialogPane of the same
        /// command.
        /// </summary>
        private Rectangle GetFloatingBounds()
        {
            Rectangle bounds = Rectangle.Empty;
            Point? savedLocation = this.GetSavedLocation();
            Size? savedSize = this.GetSavedSize();

            if (savedLocation != null && savedSize != null)
            {
                bounds = new Rectangle(savedLocation.Value, savedSize.Value);
            }
            else
            {
                // New window that was never closed: present it at our position.
                int currentDialogIndex = this.DialogBox.Command.Dialogs.IndexOf(this.DialogBox);
                // Index 0, or -1 when the dialog is not in its command's list, leaves nothing to
                // place against, so Rectangle.Empty is returned.
                if (currentDialogIndex < 1)
                    return bounds;

                // Get a Location from the last visible dialog, and a Width from the main window.

                DialogPane lastVisibleDialog = null;
                // Walks backwards so the DialogPane closest before this dialog wins; non-pane
                // dialogs in between are skipped.
                for (int i = currentDialogIndex - 1; i >= 0; i--)
                {
                    lastVisibleDialog = this.DialogBox.Command.Dialogs[i] as DialogPane;
                    if (lastVisibleDialog != null)
                        break;
                }

                if (lastVisibleDialog == null)
                {
                    string message = "When IsPane is true, DialogBox must be shown onto a DialogPane: " + this.DialogBox.GetType().FullName + Environment.NewLine + " List of dialogs:" + Environment.NewLine;
                    foreach (Dialog dialog in this.DialogBox.Command.Dialogs)
                        message += dialog.GetType().FullName + Environment.NewLine;
                    throw new Exception(message);
                }

                // Only a PaneTitle as the pane's first child gives an offset; otherwise the pane's
                // client origin is used.
                PaneTitle title = lastVisibleDialog.Controls.Count > 0 ? lastVisibleDialog.Controls[0] as PaneTitle : null;
                Point screenPoint = title != null
                    ? new Point(title.Left + 44, title.Top + 2) // (44 is TreeDialog.Segment.TotalWidth + 1)
                    : new Point(0, 0);

                screenPoint = lastVisibleDialog.PointToScreen(screenPoint);

                // Height follows the active document minus 40, or three quarters of the main
                // window with integer division, e.g. a height of 1000 gives 1000/4*3 = 750.
                int height = Application.ActiveDocumentWindow != null // It would be null if called during Window initialization.
                    ? Application.ActiveDocumentWindow.Height - 40
                    : Application.Window.Height / 4 * 3;

                // The flag is left set here; when the bounds go through MakePaneFloating, that
                // method clears it after applying them.
                this.ignoresLocationChanged = true;
                bounds = new Rectangle(screenPoint.X, screenPoint.Y, 500, height);
            }

            return bounds;
        }

        /// <summary>
        /// Turns the form into a sizable tool window filled by the dialog at the given bounds,
        /// hiding the docked title and close button. It clears dockedZone first, and does nothing
        /// else when the command holds fewer than two dialogs.
        /// </summary>
        private void MakePaneFloating(Rectangle inBounds)
        {
            this.dockedZone = null;
            int dialogCount = this.DialogBox.Command.Dialogs.Count;

            if (dialogCount < 2)
                return;

            this.DialogBox.SuspendLayout();
            this.SuspendLayout();

            // Changing the border style and Bounds moves the form; the flag stops LocationChanged
            // from starting hot-side tracking for this move.
            this.ignoresLocationChanged = true;
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ControlBox = this.DialogBox.ControlBox;
            this.ShowInTaskbar = this.DialogBox.ShowInTaskbar;

            if (labelTitle != null)
                this.labelTitle.Visible = false;

            if (closeButton != null)
                this.closeButton.Visible = false;

            this.DialogBox.Dock = DockStyle.Fill;
            this.Bounds = inBounds;
            this.ignoresLocationChanged = false;

            this.DialogBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Docks onto a zone: the borderless form covers the zone's screen rectangle, with a
        /// painted header, a title and a close button that are created once and reused, and the
        /// dialog inset by DragWidth. E.g. a 250x600 zone, a 14 pixel title font and a 25 pixel
        /// strip give a header of 20 and dialog bounds (3, 20, 244, 555).
        /// </summary>
        private void DockPaneOnZone(WindowZone inZone)
        {
            this.dockedZone = inZone;
            this.DialogBox.SuspendLayout();
            this.SuspendLayout();
            this.FormBorderStyle = FormBorderStyle.None;
            // Only the right edge is draggable; the mouse-move handler passes the new width on to
            // the zone.
            this.supportedDrags = DragState.RightResize;

            int titleWidth = this.DialogBox.Width + 2 * DragWidth; // Keep some margin available to catch the border and resize the pane.

            if (closeButton == null)
            {
                this.closeButton = Docking.Tools.CreateCloseButton();
                closeButton.Click += closeButton_Click;
                this.Controls.Add(closeButton);
            }
            else
            {
                this.closeButton.Visible = true;
            }

            if (this.labelTitle == null)
            {
                this.labelTitle = new Label();
                this.labelTitle.Text = this.DialogBox.Text;
                this.labelTitle.Font = new Font("Tahoma", SystemInformation.MenuFont.SizeInPoints, FontStyle.Bold);
                this.labelTitle.BackColor = Color.Transparent;
                this.labelTitle.ForeColor = (Color)(WX.Drawing.Colors.TitleTextColor);
                this.labelTitle.AutoEllipsis = true;
                this.labelTitle.AutoSize = false;
                this.labelTitle.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                this.Controls.Add(labelTitle);
            }
            else
            {
                this.labelTitle.Visible = true;
            }

            this.headerHeight = this.labelTitle.Font.Height + 6;
            // RectangleToScreen converts the zone's client rectangle to screen coordinates, which
            // is what a top-level form's Bounds uses.
            this.Bounds = this.dockedZone.RectangleToScreen(this.dockedZone.ClientRectangle);
            int dockedToolSize = this.DialogBox.ShowsDialogToolStrip ? this.dialogToolStrip.Height : 0;

            this.DialogBox.Dock = DockStyle.None;
            this.DialogBox.SetBounds(DragWidth, this.headerHeight, this.Width - 2 * DragWidth, this.Height - this.headerHeight - dockedToolSize);
            this.DialogBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;

            // Subscribed after labelTitle exists, so the title also receives the mouse handlers.
            this.RegisterDockedEvents(true);
            this.DialogBox.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// Closes a pane for real, whereas a user close of a pane only notifies the dialog; a
        /// non-pane dialog throws.
        /// </summary>
        internal void ClosePane()
        {
            if (!this.DialogBox.IsPane)
                throw new NotSupportedException("Requires to be a pane dialog.");

            this.closesPane = true; // Bypass WmClose custom code.
            this.Close();
        }

        /// <summary>
        /// Adds or removes, as one set, the mouse handlers on the form and its title plus the
        /// handlers that follow the main window and zone bounds. The zone part depends on
        /// dockedZone at call time, so removal has to happen while dockedZone still names the
        /// subscribed zone.
        /// </summary>
        private void RegisterDockedEvents(bool inRegister)
        {
            if (inRegister)
            {
                this.MouseDown += this.DialogBoxContainer_MouseDown;
                this.MouseMove += this.DialogBoxContainer_MouseMove;
                this.MouseLeave += this.DialogBoxContainer_MouseLeave;
                this.MouseUp += this.DialogBoxContainer_MouseUp;
                this.MouseDoubleClick += this.DialogBoxContainer_MouseDoubleClick;

                if (this.labelTitle != null)
                {
                    this.labelTitle.MouseDown += this.DialogBoxContainer_MouseDown;
                    this.labelTitle.MouseMove += this.DialogBoxContainer_MouseMove;
                    this.labelTitle.MouseLeave += this.DialogBoxContainer_MouseLeave;
                    this.labelTitle.MouseUp += this.DialogBoxContainer_MouseUp;
                    this.labelTitle.MouseDoubleClick += this.DialogBoxContainer_MouseDoubleClick;
                }

                // Any main window move or resize re-fits the pane via WindowOrZone_BoundsChanged.
                Application.Window.LocationChanged += this.WindowOrZone_BoundsChanged;
                Application.Window.SizeChanged += this.WindowOrZone_BoundsChanged;
                if (this.dockedZone != null)
                {
                    this.dockedZone.LocationChanged += this.WindowOrZone_BoundsChanged;
                    this.dockedZone.SizeChanged += this.WindowOrZone_BoundsChanged;
                    // Hiding the zone makes the pane float on the next idle pass.
                    this.dockedZone.VisibleChanged += this.DockedZone_VisibleChanged;
                }
            }
            else
            {
                this.MouseDown -= this.DialogBoxContainer_MouseDown;
                this.MouseMove -= this.DialogBoxContainer_MouseMove;
                this.MouseLeave -= this.DialogBoxContainer_MouseLeave;
                this.MouseUp -= this.DialogBoxContainer_MouseUp;
                this.MouseDoubleClick -= this.DialogBoxContainer_MouseDoubleClick;

                if (this.labelTitle != null)
                {
                    this.labelTitle.MouseDown -= this.DialogBoxContainer_MouseDown;
                    this.labelTitle.MouseMove -= this.DialogBoxContainer_MouseMove;
                    this.labelTitle.MouseLeave -= this.DialogBoxContainer_MouseLeave;
                    this.labelTitle.MouseUp -= this.DialogBoxContainer_MouseUp;
                    this.labelTitle.MouseDoubleClick -= this.DialogBoxContainer_MouseDoubleClick;
                }

                Application.Window.LocationChanged -= this.WindowOrZone_BoundsChanged;
                Application.Window.SizeChanged -= this.WindowOrZone_BoundsChanged;
                if (this.dockedZone != null)
                {
                    this.dockedZone.LocationChanged -= this.WindowOrZone_BoundsChanged;
                    this.dockedZone.SizeChanged -= this.WindowOrZone_BoundsChanged;
                    this.dockedZone.VisibleChanged -= this.DockedZone_VisibleChanged;
                }
            }
        }

        /// <summary>
        /// Scales the form to the display factor, only for dialogs whose AutoScales is set; it
        /// throws if the form's AutoScaleMode is not None.
        /// </summary>
        private void AutoScale()
        {
            if (!this.DialogBox.AutoScales)
                return;

            if (this.AutoScaleMode != AutoScaleMode.None)
                throw new Exception("Automatic scaling requires AutoScaleMode to be set to None in control: " + this.GetType().FullName);

            // The factor is the larger of 1.3 and DpiHelper.WindowsScaleFactor, e.g. 1.5 at 150
            // percent and 1.3 at 100 percent.
            float scale = 1.3f;
            float scaleFactor = Math.Max(scale, (float)DpiHelper.WindowsScaleFactor);

            // Control.Scale multiplies the current size, so applying the same factor again would
            // grow the form a second time; an equal stored factor stops here.
            if (this.scaleFactor.Width == scaleFactor)
                return;

            // A factor between 0.9 and 1.1 only takes the application font and leaves sizes and
            // the stored factor unchanged.
            if (scaleFactor > 0.9f && scaleFactor < 1.1f)
            {
                this.Font = Application.Font;
                return;
            }

            this.scaleFactor = new SizeF(scaleFactor, scaleFactor);
            this.SuspendLayout();

            this.Font = Application.Font;

            // Borderless scales the dialog and sizes the form to it; Normal scales the whole form
            // with its children; Pane scales dialog and strip, then rebuilds the client size
            // around the dialog.
            switch (this.borderStyle)
            {
                case DialogBoxBorderStyle.None:
                    this.DialogBox.Scale(this.scaleFactor);
                    this.Size = this.DialogBox.Size;
                    break;
                case DialogBoxBorderStyle.Normal:
                    this.Scale(this.scaleFactor);
                    break;
                case DialogBoxBorderStyle.Pane:
                    this.DialogBox.Scale(this.scaleFactor);
                    this.DialogToolStrip.Scale(this.scaleFactor);

                    int toolStripSize = this.DialogBox.ShowsDialogToolStrip ? this.DialogToolStrip.Height : 0;

                    // Anchors are cleared while the client size changes so layout does not stretch
                    // the freshly scaled dialog, then restored so later resizes follow the form.
                    // E.g. a 260x520 dialog with header 20 and strip 25 gives a 266x565 client
                    // size.
                    this.DialogBox.Anchor = AnchorStyles.None;
                    this.DialogBox.SetBounds(DragWidth, this.headerHeight, this.DialogBox.Width, this.DialogBox.Height);
                    this.ClientSize = new Size(this.DialogBox.Width + 2 * DragWidth, this.DialogBox.Height + this.headerHeight + toolStripSize);
                    this.DialogBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;

                    break;
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Only window-metric changes trigger rescaling.
        /// </summary>
        private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            if (e.Category == UserPreferenceCategory.Window)
                this.AutoScale();
        }

        /// <summary>
        /// ApplicationWindow.ProcessKey sees each command key first, so application shortcuts work
        /// while this dialog has focus; base handling runs only when it declines.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (ApplicationWindow.ProcessKey(ref msg, false, false))
                return true;

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Enter accepts and Escape cancels the hosted dialog, and returning true ends the key's
        /// handling. While a message box is showing, returning false leaves the key unhandled.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (SX.UI.Application.IsShowingMessageBox)
                return false;

            switch (keyData)
            {
                case Keys.Return:
                    if (this.DialogBox != null)
                    {
                        this.DialogBox.NotifyAccept();
                        return true;
                    }

                    break;

                case Keys.Escape:
                    if (this.DialogBox != null)
                    {
                        this.DialogBox.NotifyCancel();
                        return true;
                    }

                    break;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Outside the designer, applies scaling and restores saved placement once the window
        /// handle exists, then flags the handle as created.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            if (!this.DesignMode)
            {
                // Bounds are captured before AutoScale; a pane gets them back, so scaling changes
                // its content but not the rectangle it was docked or floated to.
                Rectangle bounds = this.Bounds; // The bounds could match the SizeSet flag some day.
                this.AutoScale(); // Changes the Size property from what was set.
                if (this.borderStyle == DialogBoxBorderStyle.Pane)
                    this.Bounds = bounds;

                // Only normal non-pane dialogs restore saved placement here, panes get theirs
                // through GetFloatingBounds; the size is restored only for a sizable dialog and
                // only when it differs from the current one.
                if (this.borderStyle == DialogBoxBorderStyle.Normal && !this.DialogBox.IsPane)
                {
                    if (this.DialogBox.IsSizable)
                    {
                        Size? savedSize = this.GetSavedSize();

                        if (savedSize != null && savedSize != Size)
                            this.Size = savedSize.Value;
                    }

                    Point? savedLocation = this.GetSavedLocation();

                    if (savedLocation != null)
                        this.Location = savedLocation.Value;

                    this.BringToFront();
                }

                this.isHandleAlreadyCreated = true;
            }

            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Reads the saved top-left corner, or null when the dialog does not preset its location or
        /// either coordinate is missing. A coordinate outside the virtual screen, or within 30
        /// pixels of its right or bottom edge, becomes 50; e.g. on a 0..1920 wide screen a saved X
        /// of 1900 becomes 50, while Y is checked on its own.
        /// </summary>
        private Point? GetSavedLocation()
        {
            if (!this.DialogBox.PresetsLocation)
                return null;

            int x = -1;
            int y = -1;

            using (new ConfigurationScopeSelector(ConfigurationScope.User))
            {
                // Keys are the dialog's serialization prefix plus Location.X or Location.Y, stored
                // per dialog type; -1 marks a missing value.
                x = Config.GetIntValue(this.DialogBox.GetType(), this.DialogBox.SerializationPrefix + "Location.X", -1);
                y = Config.GetIntValue(this.DialogBox.GetType(), this.DialogBox.SerializationPrefix + "Location.Y", -1);
            }

            if (x != -1 && y != -1)
            {
                Rectangle virtualScreen = SystemInformation.VirtualScreen;

                if (x < virtualScreen.Left || x > virtualScreen.Right - 30)
                    x = 50;

                if (y < virtualScreen.Top || y > virtualScreen.Bottom - 30)
                    y = 50;

                return new Point(x, y);
            }

            return null;
        }

        /// <summary>
        /// Reads the saved outer size under the dialog's serialization prefix; null unless both
        /// width and height were stored. Unlike the location, it does not depend on
        /// PresetsLocation.
        /// </summary>
        private Size? GetSavedSize()
        {
            int width = -1;
            int height = -1;

            using (new ConfigurationScopeSelector(ConfigurationScope.User))
            {
                width = Config.GetIntValue(this.DialogBox.GetType(), this.DialogBox.SerializationPrefix + "Width", -1);
                height = Config.GetIntValue(this.DialogBox.GetType(), this.DialogBox.SerializationPrefix + "Height", -1);
            }

            if (width != -1 && height != -1)
                return new Size(width, height);

            return null;
        }

        /// <summary>
        /// Keeps the header controls placed after any resize: the close button 2 pixels from the
        /// right edge and centred in the header, e.g. a 250 wide form, a 16x16 button and header 20
        /// give (232, 2). The title starts after the icon space when the dialog has an icon, else
        /// at DragWidth.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (this.closeButton != null)
                this.closeButton.SetBounds(this.Width - this.closeButton.Width - 2, (this.headerHeight - this.closeButton.Height) / 2, this.closeButton.Width, this.closeButton.Height);

            if (labelTitle != null)
                this.labelTitle.SetBounds(this.DialogBox.Icon != null ? DpiHelper.MultiplyByScaleFactor(20) : DragWidth, 2, this.Width - this.closeButton.Width - 4, this.labelTitle.Font.Height);
        }

        /// <summary>
        /// For a floating pane moved by the user, checks the left, right and bottom hot strips in
        /// that order; the first that contains the cursor becomes the hot side. With none hit, an
        /// existing highlight is drawn once more, the drag drawing ends and the hot side is
        /// cleared, so WM_EXITSIZEMOVE docks nothing.
        /// </summary>
        private void DialogBoxContainer_LocationChanged(object sender, EventArgs e)
        {
            if (this.ignoresLocationChanged || this.DialogBox.IsPaneDocked)
                return;

            Rectangle verif;
            if (this.IsOnDockingSide(DockingState.Left, out verif))
                return;
            if (this.IsOnDockingSide(DockingState.Right, out verif))
                return;
            if (this.IsOnDockingSide(DockingState.Bottom, out verif))
                return;

            // Not enough on a side: display nothing.
            if (this.hotSide != DockingState.None)
            {
                this.DrawHotSide();
                DrawTools.EndDrag();
                this.hotSideShown = false;
                this.hotSide = DockingState.None;
            }
        }

        /// <summary>
        /// Draws the rectangle the pane would take on hotSide, starting the DrawTools drag drawing
        /// the first time.
        /// </summary>
        private void DrawHotSide()
        {
            if (this.hotSide == DockingState.None)
                return;

            Rectangle virtualBounds = this.GetDockingBounds(this.hotSide, false);

            if (!this.hotSideShown)
            {
                DrawTools.StartDrag(false);
                this.hotSideShown = true;
            }

            DrawTools.DrawDragRectangle(virtualBounds, DragWidth);
        }

        /// <summary>
        /// True when the cursor is inside the side's 80 pixel hot strip. On reaching a new side,
        /// the old side is drawn once more, hotSide switches and the new side is drawn; staying on
        /// the same side draws nothing.
        /// </summary>
        private bool IsOnDockingSide(DockingState inDockingState, out Rectangle outBounds)
        {
            outBounds = this.GetDockingBounds(inDockingState, true);

            if (outBounds.Contains(Cursor.Position))
            {
                if (this.hotSide != inDockingState)
                {
                    if (this.hotSide != DockingState.None)
                        this.DrawHotSide();

                    this.hotSide = inDockingState;
                    this.DrawHotSide();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Computes a side rectangle in screen coordinates. With inHotBounds false and an existing
        /// zone, it is the zone itself. Otherwise it starts from the zone, the active document or
        /// the main inner container, is widened over a visible auto-hide panel, and is cut to a
        /// strip 80 pixels (hot strip) or 250 (docking target) deep along the side. Top and None
        /// throw NotSupportedException.
        /// </summary>
        private Rectangle GetDockingBounds(DockingState inDockingState, bool inHotBounds)
        {
            // Get the DockingManager and check its current zones.
            DockingManager dockingManager = Application.Window.DockingManager;
            Rectangle targetPosition;

            WindowZone zone = dockingManager.GetZoneOnSide(inDockingState, out targetPosition);

            if (zone != null)
            {
                targetPosition = zone.RectangleToScreen(zone.ClientRectangle);
            }
            else
            {
                // Combine the currently active document area.
                ContainerControl container = Application.ActiveDocumentWindow;
                if (container == null)
                    container = Application.Window.InnerContainer; // Fill the whole inner area (no document).

                targetPosition = container.RectangleToScreen(container.ClientRectangle); // Windows bounds to Client of the main form.

                // Combine the AutoHideContainer in our rectangle bounds to not overlap them.
                AutoHidePanel autoHidePanel = dockingManager.GetAutoHidePanelForState(inDockingState);

                if (autoHidePanel != null && autoHidePanel.Visible)
                {
                    Rectangle auto = autoHidePanel.RectangleToScreen(autoHidePanel.ClientRectangle);

                    // A visible auto-hide panel sits outside the document area, so the rectangle
                    // grows over it; e.g. a document at X 100, width 800, with a 24 wide left
                    // panel becomes X 76, width 824.
                    switch (inDockingState)
                    {
                        case DockingState.Left:
                            targetPosition.X -= auto.Width; // Grow to the left.
                            targetPosition.Width += auto.Width;
                            break;
                        case DockingState.Bottom:
                            targetPosition.Height += auto.Height; // Grow to the bottom.
                            break;
                        case DockingState.Right:
                            targetPosition.Width += auto.Width; // Grow to the right.
                            break;
                        default:
                            break;
                    }
                }
            }

            // An existing zone already gives the bounds to dock onto.
            if (!inHotBounds && zone != null)
                return targetPosition;

            // Define the bounds as docking drawn rectangle (inHotBounds) or stuckTo zone (dock edit).
            int size = inHotBounds ? 80 : 250;

            // Hot strips are placed against the main window's outer edge, e.g. Right gives X =
            // Window.Right - 80 and width 80; docking targets take the last 250 pixels of the
            // area, e.g. an area ending at 1200 gives X 950.
            switch (inDockingState)
            {
                case DockingState.Left:
                    if (inHotBounds)
                        targetPosition.X = Application.Window.Left; // To React if we stick on left border.
                    targetPosition.Width = size;
                    break;
                case DockingState.Right:
                    if (inHotBounds)
                        targetPosition.X = Application.Window.Right - size; // To React if we stick on right border.
                    else
                        targetPosition.X = targetPosition.Right - size;
                    targetPosition.Width = size;
                    break;
                case DockingState.Bottom:
                    if (inHotBounds)
                        targetPosition.Y = Application.Window.Bottom - size; // To React if we stick on the bottom border.
                    else
                        targetPosition.Y = targetPosition.Bottom - size;
                    targetPosition.Height = size;
                    break;
                default:
                    throw new NotSupportedException();
            }

            return targetPosition;
        }

        /// <summary>
        /// Re-fits a docked pane after the main window or its zone moves or resizes: to the zone's
        /// screen rectangle, or with no zone to the 250 pixel side strip. The flag keeps these
        /// moves from starting hot-side tracking.
        /// </summary>
        private void WindowOrZone_BoundsChanged(object sender, EventArgs e)
        {
            this.ignoresLocationChanged = true;
            if (this.dockedZone != null)
            {
                if (!this.dockedZone.IsDisposed) // Could happen as we unregister events in DockedZone_Closing handler.
                    this.Bounds = this.dockedZone.RectangleToScreen(this.dockedZone.ClientRectangle);
            }
            else
            {
                this.Bounds = this.GetDockingBounds(this.DialogBox.PaneDockedSide, false);
            }

            this.ignoresLocationChanged = false;
        }

        /// <summary>
        /// Does not float at once; the switch waits for the next idle pass, which is registered at
        /// most once.
        /// </summary>
        private void DockedZone_VisibleChanged(object sender, EventArgs e)
        {
            // Auto-hide: this zone is closing, so float the pane.
            if (this.dockedZone != null && !this.dockedZone.Visible && !this.idleRegistered)
            {
                this.idleRegistered = true;
                System.Windows.Forms.Application.Idle += Application_Idle;
            }
        }

        /// <summary>
        /// One-shot: it unsubscribes before doing anything; if dockedZone was cleared before this
        /// idle pass, the pane stays as it is, otherwise it floats.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Idle -= Application_Idle;
            this.idleRegistered = false;

            //// If we quickly switched visibility from off to on, keep the zone.
            if (this.dockedZone == null)
                return;

            this.SetDockingState(DockingState.Floating);
        }

        /// <summary>
        /// For panes, docks onto the hot side at the end of a move, toggles docked and floating on
        /// a caption double-click, and tears a docked pane off when a move starts in its top 20
        /// pixels. For every dialog, the start and end of a sizing loop are forwarded once each to
        /// the dialog.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (this.DialogBox.IsPane)
            {
                if (m.Msg == WM_EXITSIZEMOVE)
                {
                    // enteredSizeMove is cleared at the end of every move or size loop.
                    this.enteredSizeMove = false;

                    // If a docking side was detected, dock the pane.
                    if (this.hotSide != DockingState.None)
                    {
                        // The drag drawing is ended before docking onto the recorded side, and
                        // hotSide is cleared afterwards so the next move starts with no side.
                        DrawTools.EndDrag();
                        this.hotSideShown = false;
                        this.SetDockingState(this.hotSide);
                        this.hotSide = DockingState.None;
                    }
                }
                else if (m.Msg == WM_NCLBUTTONDBLCLK)
                {
                    if (this.DialogBox.IsPaneDocked)
                    {
                        // Un-dock.
                        this.SetDockingState(DockingState.Floating);
                    }
                    else
                    {
                        // Move back to docked zone.
                        this.SetDockingState(this.DialogBox.PaneDockedSide);
                    }

                    this.hotSide = DockingState.None;
                    // Returning before base.WndProc keeps Windows from applying its own caption
                    // double-click action.
                    return;
                }
                else if (m.Msg == WM_ENTERSIZEMOVE)
                {
                    Point mouseLocation = Cursor.Position;

                    // Tear-off is armed only for a docked pane grabbed above Top + 20 and left of
                    // Right.
                    if (this.DialogBox.IsPaneDocked && mouseLocation.X < this.Right && mouseLocation.Y < this.Top + 20)
                        this.enteredSizeMove = true;
                }
                else if (m.Msg == WM_WINDOWPOSCHANGING)
                {
                    if (this.enteredSizeMove)
                    {
                        // Once the form is already a tool window in the same move, later position
                        // changes only drop the docked state.
                        if (this.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                        {
                            this.DialogBox.IsPaneDocked = false;
                            this.dockedZone = null;
                        }
                        else
                        {
                            // The first pass undocks keeping the location, then rewrites the
                            // pending WINDOWPOS so the window lands 50 pixels left of and 10 above
                            // the cursor, e.g. cursor (600, 300) gives (550, 290), with the
                            // floating width and height.
                            if (this.DialogBox.IsPaneDocked) // Undock.
                                this.SetDockingState(DockingState.Floating, true);

                            // Move at the right location.
                            unsafe
                            {
                                WINDOWPOS* wndPos = (WINDOWPOS*)m.LParam;
                                Point mouseLocation = Cursor.Position;
                                wndPos->x = mouseLocation.X - 50;
                                wndPos->y = mouseLocation.Y - 10;

                                Rectangle preferred = this.GetFloatingBounds();
                                wndPos->cx = preferred.Width;
                                wndPos->cy = preferred.Height;
                            }
                        }
                    }
                }
            }

            // isResizing pairs WmEnterSizeMove with WmExitSizeMove; an exit without a prior
            // WM_SIZING, such as after a plain move, is not forwarded.
            if (m.Msg == WM_SIZING)
            {
                if (!this.isResizing)
                {
                    this.isResizing = true;
                    this.DialogBox.WmEnterSizeMove(ref m);
                }
            }
            else if (m.Msg == WM_EXITSIZEMOVE && this.isResizing)
            {
                this.isResizing = false;
                this.DialogBox.WmExitSizeMove(ref m);
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Centres the form on CenterLocation and shifts it back inside the virtual screen. E.g.
        /// centre (1900, 500), a 400x300 form and a 1920x1080 screen: X 1700 becomes min(2100,
        /// 1920) - 400 = 1520, and Y 350 stays.
        /// </summary>
        protected override void OnCreateControl()
        {
            if (this.CenterLocation.HasValue)
            {
                Rectangle virtualScreen = SystemInformation.VirtualScreen;
                Rectangle bounds = new Rectangle(this.CenterLocation.Value.X - this.Width / 2, this.CenterLocation.Value.Y - this.Height / 2, this.Width, this.Height);

                bounds.X = Math.Max(bounds.Left, virtualScreen.Left);
                bounds.Y = Math.Max(bounds.Top, virtualScreen.Top);

                // The right and bottom clamp runs last, so it wins when the form is larger than
                // the virtual screen.
                bounds.X = Math.Min(bounds.Right, virtualScreen.Right) - bounds.Width;
                bounds.Y = Math.Min(bounds.Bottom, virtualScreen.Bottom) - bounds.Height;

                // A manual start position stops Windows from replacing this Location when the form
                // is shown.
                this.StartPosition = FormStartPosition.Manual;
                this.Location = bounds.Location;
            }

            base.OnCreateControl();
        }

        /// <summary>
        /// Paints the gradient header, the dialog icon and the borders of a docked pane (Pane style
        /// without a window border); other forms get no custom drawing. Before DockPaneOnZone
        /// creates the title label, painting returns without raising Paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.borderStyle == DialogBoxBorderStyle.Pane && this.FormBorderStyle == FormBorderStyle.None)
            {
                if (this.labelTitle == null)
                    return;

                Rectangle titleBounds = new Rectangle(0, 0, this.Width - 1, this.labelTitle.Height + 4);

                using (LinearGradientBrush brush = new LinearGradientBrush(titleBounds, PaneTitle.TopColor, PaneTitle.BottomColor, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(brush, titleBounds);
                }

                Icon icon = this.DialogBox.Icon;

                if (icon != null)
                    e.Graphics.DrawIcon(icon, DpiHelper.MultiplyByScaleFactor(new Rectangle(DragWidth - 1, DragWidth - 1, 16, 16)));

                this.DrawBorders(e.Graphics);
            }

            // Paint handlers run through RaisePaintEvent after the custom drawing.
            this.RaisePaintEvent(this, e);
        }

        /// <summary>
        /// Outlines the header band and the whole client area; widths and heights are reduced by 1
        /// because Graphics.DrawRectangle covers one pixel beyond the given size, e.g. width 249
        /// covers pixels 0 to 249 of a 250 wide form. labelTitle has to exist.
        /// </summary>
        private void DrawBorders(Graphics inGraphics)
        {
            Rectangle bounds = new Rectangle(0, 0, this.Width - 1, this.labelTitle.Height + 4);

            inGraphics.DrawRectangle(Renderer.TitleBorderPen, bounds);

            bounds = this.ClientRectangle;
            bounds.Width -= 1;
            bounds.Height -= 1;

            inGraphics.DrawRectangle(Renderer.TitleBorderPen, bounds);
        }

        /// <summary>
        /// For a pane, a user close that did not come from ClosePane is cancelled and reported
        /// through NotifyClose. For other dialogs, the dialog's own OnClosing runs if it has not
        /// yet been raised, and its Cancel decides whether the form closes.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (this.DialogBox.IsPane)
            {
                if (e.CloseReason == CloseReason.UserClosing && !this.closesPane)
                {
                    e.Cancel = true;
                    this.DialogBox.NotifyClose();
                }
            }
            else
            {
                //// The form may be closed without the dialog closing having been raised.
                if (!this.DialogBox.IsClosingRaised)
                {
                    CancelEventArgs ce = new CancelEventArgs();
                    this.DialogBox.OnClosing(ce);
                    e.Cancel = ce.Cancel;
                    // Marked as raised only when not cancelled, so a cancelled close raises
                    // OnClosing again next time.
                    this.DialogBox.IsClosingRaised = !ce.Cancel;
                }
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Cleanup after close, run once: it drops the preference handler, detaches pane handlers,
        /// cancels a non-pane dialog that is still open, saves placement and docking state, then
        /// queues disposal for an idle pass.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            if (this.isClosed)
                return;
            this.isClosed = true;
            // SystemEvents is static, so an attached handler would keep this closed form
            // referenced.
            SystemEvents.UserPreferenceChanged -= SystemEvents_UserPreferenceChanged;

            // Close the underlying dialog if it was not previously closed.
            if (this.DialogBox == null)
                return;

            if (this.DialogBox.IsPane)
                RegisterDockedEvents(false);

            if (!this.DialogBox.IsClosed && !this.DialogBox.IsPane)
                this.DialogBox.NotifyCancel(); // Pane dialogs hide, so don't fire.

            // Only save the size for non-docked pane.
            if (!this.DialogBox.IsPane || !this.DialogBox.IsPaneDocked)
            {
                if (this.DialogBox.IsSizable)
                    SaveSize();
                SaveLocation();
            }

            using (new ConfigurationScopeSelector(ConfigurationScope.User))
            {
                if (this.DialogBox.IsPane)
                {
                    Config.SetBoolValue(this.DialogBox.GetType(), "IsPaneDocked", this.DialogBox.IsPaneDocked);
                    // Written here and read back by the DialogBox setter when the pane is hosted
                    // next.
                    Config.SetStringValue(this.DialogBox.GetType(), "PaneDockedSide", this.DialogBox.PaneDockedSide.ToString());
                }
            }

            // Disposal waits for Application.Idle instead of running inside the close
            // notification.
            System.Windows.Forms.Application.Idle += Application_Idle_ForDispose;
        }

        /// <summary>
        /// While a message box is showing it stays subscribed and retries on later idle passes;
        /// otherwise it unsubscribes and disposes once.
        /// </summary>
        private void Application_Idle_ForDispose(object sender, EventArgs e)
        {
            if (SX.UI.Application.IsShowingMessageBox)
                return;

            System.Windows.Forms.Application.Idle -= Application_Idle_ForDispose;

            if (!this.IsDisposed)
                this.Dispose();
        }

        /// <summary>
        /// Stores the top-left corner unless the dialog does not preset its location or the form is
        /// maximized, so a maximized position is never saved as the normal one.
        /// </summary>
        private void SaveLocation()
        {
            if (!this.DialogBox.PresetsLocation)
                return;

            using (new ConfigurationScopeSelector(ConfigurationScope.User))
            {
                if (this.WindowState != FormWindowState.Maximized)
                {
                    Config.SetIntValue(this.DialogBox.GetType(), this.DialogBox.SerializationPrefix + "Location.X", -1, this.Location.X);
                    Config.SetIntValue(this.DialogBox.GetType(), this.DialogBox.SerializationPrefix + "Location.Y", -1, this.Location.Y);
                }
            }
        }

        /// <summary>
        /// Records whether the form is maximized and, only when it is not, its outer width and
        /// height, under the keys GetSavedSize reads.
        /// </summary>
        private void SaveSize()
        {
            using (new ConfigurationScopeSelector(ConfigurationScope.User))
            {
                Config.SetBoolValue(this.DialogBox.GetType(), this.DialogBox.SerializationPrefix + "Maximized", false, this.WindowState == FormWindowState.Maximized);

                if (this.WindowState != FormWindowState.Maximized)
                {
                    Config.SetIntValue(this.DialogBox.GetType(), this.DialogBox.SerializationPrefix + "Width", -1, this.Width);
                    Config.SetIntValue(this.DialogBox.GetType(), this.DialogBox.SerializationPrefix + "Height", -1, this.Height);
                }
            }
        }

        /// <summary>
        /// Starts a drag on a docked, borderless pane: edges within DragWidth that supportedDrags
        /// allows become resize flags combined with OR, and with no edge hit a press in the header
        /// starts Moving. E.g. on a 250 wide pane with RightResize allowed, X from 247 to 249
        /// starts a right resize.
        /// </summary>
        private void DialogBoxContainer_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.FormBorderStyle != FormBorderStyle.None)
                return;

            if ((e.Button & MouseButtons.Left) != 0)
            {
                // The press position seeds lastScreenPos, so the first move measures its delta
                // from here.
                this.lastScreenPos = Cursor.Position;
                this.dragState = DragState.None;

                // Resize a side.
                if ((this.supportedDrags & DragState.LeftResize) != 0 && e.X <= DragWidth)
                    this.dragState |= DragState.LeftResize;
                if ((this.supportedDrags & DragState.RightResize) != 0 && e.X >= this.Width - DragWidth)
                    this.dragState |= DragState.RightResize;
                if ((this.supportedDrags & DragState.TopResize) != 0 && e.Y < DragWidth)
                    this.dragState |= DragState.TopResize;
                if ((this.supportedDrags & DragState.BottomResize) != 0 && e.Y >= this.Height - DragWidth)
                    this.dragState |= DragState.BottomResize;

                // Move when on the header bounds.
                if (this.dragState == DragState.None)
                {
                    Rectangle headerBounds = new Rectangle(0, 0, this.Width, this.headerHeight);

                    if (headerBounds.Contains(e.Location))
                        this.dragState = DragState.Moving;
                }
            }
        }

        /// <summary>
        /// Moving undocks on the first move after a header press and keeps the location. With no
        /// drag, it sets the resize cursor for the edge under the mouse. While resizing, it applies
        /// the cursor delta since the last event to the flagged edges and passes the new width to
        /// the docked zone.
        /// </summary>
        private void DialogBoxContainer_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.FormBorderStyle != FormBorderStyle.None)
                return;

            Point mouseLocation = Cursor.Position;
            System.Drawing.Point pos = this.PointToClient(mouseLocation);

            if (this.dragState == DragState.Moving)
            {
                this.dragState = DragState.None;
                this.Cursor = System.Windows.Forms.Cursors.Default;
                this.hotSide = DockingState.None;

                this.SetDockingState(DockingState.Floating, true);
            }
            else if (this.dragState == DragState.None)
            {
                bool isTopResize = false;
                bool isBottomResize = false;
                bool isLeftResize = false;
                bool isRightResize = false;

                if ((this.supportedDrags & DragState.LeftResize) != 0 && e.X <= DragWidth)
                    isLeftResize = true;
                if ((this.supportedDrags & DragState.RightResize) != 0 && e.X >= this.Width - DragWidth)
                    isRightResize = true;
                if ((this.supportedDrags & DragState.TopResize) != 0 && e.Y < DragWidth)
                    isTopResize = true;
                if ((this.supportedDrags & DragState.BottomResize) != 0 && e.Y >= this.Height - DragWidth)
                    isBottomResize = true;

                // Corners need two flags; since supportedDrags is only ever RightResize or none,
                // SizeWE is the only resize cursor that occurs here.
                if ((isTopResize && isLeftResize) || (isBottomResize && isRightResize))
                    this.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                else if ((isTopResize && isRightResize) || (isBottomResize && isLeftResize))
                    this.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                else if (isTopResize || isBottomResize)
                    this.Cursor = System.Windows.Forms.Cursors.SizeNS;
                else if (isLeftResize || isRightResize)
                    this.Cursor = System.Windows.Forms.Cursors.SizeWE;
                else
                    this.Cursor = System.Windows.Forms.Cursors.Default;
            }
            else
            {
                // E.g. a right resize with the cursor moving from X 500 to 520 adds 20 to the
                // width; a left resize would move X right by 20 and shrink the width by 20.
                Rectangle newBounds = this.Bounds;

                if ((this.dragState & DragState.LeftResize) != 0)
                {
                    newBounds.X += mouseLocation.X - this.lastScreenPos.X;
                    newBounds.Width -= mouseLocation.X - this.lastScreenPos.X;
                }

                if ((this.dragState & DragState.RightResize) != 0)
                    newBounds.Width += mouseLocation.X - this.lastScreenPos.X;

                if ((this.dragState & DragState.TopResize) != 0)
                {
                    newBounds.Y += mouseLocation.Y - this.lastScreenPos.Y;
                    newBounds.Height -= mouseLocation.Y - this.lastScreenPos.Y;
                }

                if ((this.dragState & DragState.BottomResize) != 0)
                    newBounds.Height += mouseLocation.Y - this.lastScreenPos.Y;

                this.Bounds = newBounds;

                if (this.dockedZone != null)
                {
                    // The main window's LocationChanged handler is detached while the zone width
                    // changes and attached again afterwards.
                    Application.Window.LocationChanged -= WindowOrZone_BoundsChanged;
                    this.dockedZone.Width = this.Bounds.Width;
                    Application.Window.LocationChanged += WindowOrZone_BoundsChanged;
                }

                // Borders are redrawn at once on a temporary Graphics, without waiting for a paint
                // message.
                using (Graphics g = this.CreateGraphics())
                {
                    this.DrawBorders(g);
                }
            }

            // Stored after every move so the next resize step uses only the new delta.
            this.lastScreenPos = mouseLocation;
        }

        private void DialogBoxContainer_MouseLeave(object sender, EventArgs e)
        {
            if (this.FormBorderStyle != FormBorderStyle.None)
                return;

            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Ends any drag whatever the border style.
        /// </summary>
        private void DialogBoxContainer_MouseUp(object sender, MouseEventArgs e)
        {
            this.dragState = DragState.None;
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// A double-click in the header of a docked pane floats it, the borderless counterpart of
        /// the caption double-click handled in WndProc.
        /// </summary>
        private void DialogBoxContainer_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.FormBorderStyle != FormBorderStyle.None)
                return;

            Point mouseLocation = Cursor.Position;
            mouseLocation = this.PointToClient(mouseLocation);

            if (mouseLocation.Y < this.headerHeight)
            {
                this.hotSide = DockingState.None;
                this.SetDockingState(DockingState.Floating);
                this.dragState = DragState.None;
            }
        }

        /// <summary>
        /// Detaches the caption handler from the hosted dialog and disposes the tool strip before
        /// the base Form disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.dialogBox != null)
                    this.dialogBox.TextChanged -= new EventHandler(this.dialogBox_TextChanged);
                if (this.dialogToolStrip != null)
                    this.dialogToolStrip.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Private methods

        #region Event handling methods

        private void hiddenAcceptButton_Click(object sender, EventArgs e)
        {
            this.DialogBox.NotifyAccept();
        }

        private void hiddenCancelButton_Click(object sender, EventArgs e)
        {
            this.DialogBox.NotifyCancel();
        }

        /// <summary>
        /// The docked header's close button cancels the dialog.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.DialogBox.NotifyCancel();
        }

        /// <summary>
        /// Keeps the form caption in step with the dialog's text.
        /// </summary>
        private void dialogBox_TextChanged(object sender, EventArgs e)
        {
            if (this.dialogBox == null)
                return;

            this.Text = this.dialogBox.Text;
        }
        #endregion Event handling methods

        #region Nested classes

        /// <summary>
        /// Bit flags: each value has its own bit so resize edges combine, e.g. LeftResize |
        /// TopResize = 6 for the top-left corner; MouseDown sets Moving only when no resize flag
        /// was set.
        /// </summary>
        private enum DragState : byte
        {
            None = 0,
            Moving = 1,
            LeftResize = 2,
            TopResize = 4,
            RightResize = 8,
            BottomResize = 16,
        }
        #endregion Nested classes
    }
}
