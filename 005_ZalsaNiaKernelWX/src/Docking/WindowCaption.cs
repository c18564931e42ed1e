/*
 * Draws and drives the title bar of a docked content window: a title strip with close and pin
 * buttons, an optional lock icon, and mouse handling that starts a drag-to-redock operation. The
 * constructor attaches the caller's handlers to the Close, Restore, InvertAutoHide and Context
 * events, creates both buttons and sizes the bar from the manager's caption font. Button clicks,
 * double-clicks and right mouse-ups are turned into those events. Whenever the parent, its docking
 * state or a button flag changes, RecalculateButtons lays out the visible buttons from right to
 * left. A Redocker lives from a left mouse-down until mouse-up, another mouse-down or Escape;
 * Escape is caught because the control registers itself as a message filter when created and
 * unregisters on disposal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Resources;
using System.Text;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Drawing;
using Math = System.Math;


namespace ZalsaNia.Kernel.WX.Docking {
    /// <summary>
    /// Kept out of the designer toolbox; the control is only built in code, because the constructor
    /// needs a DockingManager.
    /// </summary>
    [ToolboxItem(false)]
    internal sealed class WindowCaption : Controls.UserControl, IMessageFilter {
        /// <summary>
        /// Vertical padding added above and below the font height in UpdateCaptionHeight: (0 + 1)
        /// &lt;&lt; 1 gives 2 pixels in total. YInsetExtra also lifts the text by one pixel in
        /// OnPaint.
        /// </summary>
        private const int YInset = 0;
        private const int YInsetExtra = 1;
        /// <summary>
        /// Gap between the right edge and the close button, left margin of the title text, and
        /// extra width reserved after the buttons when truncating text.
        /// </summary>
        private const int ButtonSpacer = 3;
        /// <summary>
        /// Static, so every caption shares one bar height. Building a caption with another font
        /// changes the value used by all others for layout and minimal-size adjustments.
        /// </summary>
        private static int fixedLength;

        private WindowZone parentZone;
        private ContentWindow parentWindow;

        private bool showsPinButton;
        private bool showsCloseButton;
        /// <summary>
        /// True while the parent is floating; hides the pin button whatever showsPinButton says.
        /// </summary>
        private bool ignoresPinButton;
        private bool pinnedImage;
        private DockingManager manager;
        /// <summary>
        /// Non-null only while a drag started by a left mouse-down is in progress.
        /// </summary>
        private Redocker redocker;

        private IconButton iconButtonPin;
        private IconButton iconButtonClose;

        /// <summary>
        /// Shared by all captions; each constructor rewrites its remap table, so the most recently
        /// built manager's ActiveTextColor applies to every caption's buttons.
        /// </summary>
        private static ImageAttributes activeAttr = new ImageAttributes();
        internal event EventHandler Close;
        internal event EventHandler Restore;
        internal event EventHandler InvertAutoHide;
        internal event ContextMenuRequestedHandler Context;

        public WindowCaption(DockingManager inManager, EventHandler inCloseHandler,
            EventHandler inRestoreHandler, EventHandler inInvertAutoHideHandler,
            ContextMenuRequestedHandler inContextHandler) {
            parentZone = null;
            parentWindow = null;
            manager = inManager;
            BackColor = manager.BackColor;
            ForeColor = manager.InactiveTextColor;
            // Must run before CreateButtons, which hands activeAttr to both buttons.
            DefineButtonRemapping();
            iconButtonPin = null;
            redocker = null;
            showsCloseButton = true;
            showsPinButton = true;
            ignoresPinButton = false;
            pinnedImage = false;
            // Uses the current shared fixedLength, which is 0 for the first caption;
            // UpdateCaptionHeight below sets the real size.
            Size = new Size(fixedLength, fixedLength);
            if (inCloseHandler != null)
                Close += inCloseHandler;
            if (inRestoreHandler != null)
                Restore += inRestoreHandler;
            if (inInvertAutoHideHandler != null)
                InvertAutoHide += inInvertAutoHideHandler;
            if (inContextHandler != null)
                Context += inContextHandler;
            // Buttons must exist before UpdateCaptionHeight, because it calls RecalculateButtons,
            // which uses both buttons.
            CreateButtons();
            UpdateCaptionHeight(inManager.CaptionFont);
        }

        internal WindowZone ParentZone {
            get { return (parentZone); }
            set {
                parentZone = value;
                RecalculateButtons();
            }
        }

        internal ContentWindow ParentWindow {
            get { return (parentWindow); }
            // Moves the caption between parents and keeps their minimal sizes in step: the old
            // parent shrinks by fixedLength in both dimensions and the new one grows by it.
            // Example: a new parent with minimal size 100x50 and fixedLength 18 becomes 118x68.
            set {
                RemovedFromParent(parentWindow);
                if (value == null) {
                    if (parentWindow != null) {
                        Tools.RemoveControl(parentWindow, this);
                    }
                } else {
                    if ((parentWindow != null) && (parentWindow != value)) {
                        RemovedFromParent(parentWindow);
                        Tools.RemoveControl(parentWindow, this);
                    }
                    value.Controls.Add(this);
                }
                parentWindow = value;
                AddedToParent(parentWindow);
                // Syncs pin visibility with the new parent's docking state and docks the caption
                // to its top.
                if (parentWindow != null)
                    ParentStateChanged(parentWindow.State);
            }
        }

        public bool ShowsCloseButton {
            get { return (showsCloseButton); }
            set {
                // Skips the relayout when the value is unchanged.
                if (showsCloseButton == value)
                    return;
                showsCloseButton = value;
                RecalculateButtons();
            }
        }

        public bool ShowsPinButton {
            get { return (showsPinButton); }
            set {
                // A parent window must already be set, since its State is read. The floating check
                // is refreshed even when the flag itself does not change.
                ignoresPinButton = parentWindow.State == DockingState.Floating;
                if (showsPinButton == value)
                    return;
                showsPinButton = value;
                RecalculateButtons();
            }
        }

        /// <summary>
        /// Both notifications do nothing; focus reaches the parent through OnGotFocus and
        /// OnLostFocus instead.
        /// </summary>
        public void WindowGotFocus() {
        }

        public void WindowLostFocus() {
        }

        public void NotifyAutoHideImage(bool autoHidden) {
            pinnedImage = autoHidden;
            UpdateAutoHideImage();
        }

        public void NotifyShowCaptionBar(bool show) {
            IsShown = show;
        }

        /// <summary>
        /// Repaints so OnPaint can truncate the new title to the current width.
        /// </summary>
        public void NotifyFullTitleText(string title) {
            Text = title;
            Invalidate();
        }

        public void ParentStateChanged(DockingState newState) {
            // Entering Floating hides the pin button; leaving it shows the button again if
            // showsPinButton is set.
            ignoresPinButton = parentWindow.State == DockingState.Floating;
            Dock = DockStyle.Top;
            RecalculateButtons();
            Invalidate();
        }

        /// <summary>
        /// Reverses AddedToParent by subtracting the bar height from both dimensions of the
        /// parent's minimal size.
        /// </summary>
        public void RemovedFromParent(ContentWindow parent) {
            if (parent != null) {
                var minSize = parent.MinimalSize;
                minSize.Height -= fixedLength;
                minSize.Width -= fixedLength;
                parent.MinimalSize = minSize;
            }
        }

        public void AddedToParent(ContentWindow parent) {
            if (parent != null) {
                var minSize = parent.MinimalSize;
                minSize.Height += fixedLength;
                minSize.Width += fixedLength;
                parent.MinimalSize = minSize;
            }
        }

        private void DefineButtonRemapping() {
            // Black pixels in the button bitmaps are drawn in the manager's ActiveTextColor.
            var texRemap = new ColorMap { OldColor = Color.Black, NewColor = manager.ActiveTextColor };
            activeAttr.SetRemapTable(new[] { texRemap }, ColorAdjustType.Bitmap);
        }

        private void UpdateAutoHideImage() {
            if (pinnedImage) {
                // Image index 2 with the "Expand" tooltip while auto-hidden, index 1 with
                // "Collapse" otherwise.
                iconButtonPin.ImageIndexEnabled = 2;
                iconButtonPin.ToolTipText = Resources.Manager.GetString("Expand");
            } else {
                iconButtonPin.ImageIndexEnabled = 1;
                iconButtonPin.ToolTipText = Resources.Manager.GetString("Collapse");
            }
        }

        private void RecalculateButtons() {
            // Example: Width 200, 16x16 buttons, fixedLength 20. The close button lands at (181,
            // 2) and the pin at (165, 2), with no spacer between them. If close is hidden, the pin
            // takes x = 181.
            var x = Width - Tools.ButtonSize.Width - ButtonSpacer;
            var y = (fixedLength - Tools.ButtonSize.Height) / 2;
            if (showsCloseButton) {
                iconButtonClose.Bounds = new Rectangle(x, y,
                    Tools.ButtonSize.Width, Tools.ButtonSize.Height);
                // Right anchoring keeps the buttons at the right edge when the docked width
                // changes.
                iconButtonClose.Anchor = AnchorStyles.Right;
                iconButtonClose.Show();
                x -= Tools.ButtonSize.Width;
            } else {
                iconButtonClose.Hide();
            }
            if (showsPinButton && !ignoresPinButton) {
                iconButtonPin.Bounds = new Rectangle(x, y,
                    Tools.ButtonSize.Width, Tools.ButtonSize.Height);
                iconButtonPin.Anchor = AnchorStyles.Right;
                iconButtonPin.Show();
                x -= Tools.ButtonSize.Width;
                // The pin image is refreshed only when the pin is visible.
                UpdateAutoHideImage();
            } else {
                iconButtonPin.Hide();
            }
        }

        private void UpdateCaptionHeight(Font captionFont) {
            // Example: a font height of 15.6 truncates to 15, plus 2 padding gives 17; with
            // 18-pixel buttons the height is raised to 18.
            fixedLength = ((int)captionFont.GetHeight()) + ((YInset + YInsetExtra) << 1);
            var buttonHeight = Tools.ButtonSize.Height;
            if (fixedLength < buttonHeight)
                fixedLength = buttonHeight;
            // Square at first; DockStyle.Top, set in ParentStateChanged, later stretches the
            // width.
            Size = new Size(fixedLength, fixedLength);
            RecalculateButtons();
            Invalidate();
        }

        private void CreateButtons() {
            iconButtonPin = Tools.CreateCollapseButton();
            iconButtonClose = Tools.CreateCloseButton();
            iconButtonClose.Anchor = AnchorStyles.Right;
            iconButtonPin.Anchor = AnchorStyles.Right;
            // Provisional positions for a square control; UpdateCaptionHeight's call to
            // RecalculateButtons overwrites them through Bounds.
            iconButtonClose.Location = new Point(
                fixedLength - Tools.ButtonSize.Width - ButtonSpacer,
                (fixedLength - Tools.ButtonSize.Height) / 2);
            iconButtonPin.Location = new Point(
                fixedLength - ((Tools.ButtonSize.Width - ButtonSpacer) << 1),
                (fixedLength - Tools.ButtonSize.Height) / 2);
            iconButtonClose.ImageAttributes = activeAttr;
            iconButtonPin.ImageAttributes = activeAttr;
            Controls.Add(iconButtonClose);
            Controls.Add(iconButtonPin);
            // Both buttons report GotFocus through the same handler, so focusing either one tells
            // the parent window that its caption has focus.
            if (iconButtonClose != null) {
                iconButtonClose.Click += iconButtonClose_Click;
                iconButtonClose.GotFocus += iconButtonPin_GotFocus;
            }
            if (iconButtonPin != null) {
                iconButtonPin.Click += iconButtonPin_Click;
                iconButtonPin.GotFocus += iconButtonPin_GotFocus;
            }
        }

        /// <summary>
        /// Consumes an Escape key-down only while a drag is active, cancelling it with no mouse
        /// event. Returning true keeps the key from its target; every other message passes on.
        /// </summary>
        public bool PreFilterMessage(ref Message m) {
            //add esc key filter
            if ((m.Msg == (int)Messages.WM_KEYDOWN) && (m.WParam == (IntPtr)(Keys.Escape))) {
                if (redocker != null) {
                    redocker.Cancel(null);
                    redocker = null;
                    return (true);
                }
            }
            return (false);
        }

        protected override void OnPaint(PaintEventArgs e) {
            var size = ClientSize;
            // Width and height are reduced by one so the border from DrawRectangle stays inside
            // the client area.
            var captionWidth = size.Width - 1;
            var captionHeight = size.Height - 1;
            var backgroundRect = new Rectangle(0, 0, captionWidth, captionHeight);

            using (var buttonBrush = new SolidBrush(manager.InactiveTextColor)) {
                Renderer.FillTitleBackground(e.Graphics, backgroundRect);
                e.Graphics.DrawRectangle(Renderer.TitleBorderPen, backgroundRect);
                backgroundRect.X += ButtonSpacer;
                // Draw the text
                using (var font = new Font(manager.CaptionFont, FontStyle.Bold)) {
                    Size textSize = TextRenderer.MeasureText(Text, font);
                    // Example: Height 20, text height 15 gives Y = 2 - 1 = 1 and Height = max(15,
                    // 20 - 1 - 1) = 18.
                    backgroundRect.Y = ((Height - textSize.Height) / 2) - YInsetExtra; // Center text vertically
                    backgroundRect.Height = Math.Max(textSize.Height, Height - backgroundRect.Y - YInsetExtra); // Center text vertically

                    // Space for both buttons is reserved whether or not they are visible.
                    backgroundRect.Width -= (iconButtonClose.Width + iconButtonPin.Width + ButtonSpacer);

                    var textBuilder = new StringBuilder(Text);
                    // Drops one trailing character at a time until the text fits or is empty. The
                    // first width comes from TextRenderer, later ones from Graphics.MeasureString.
                    while (textSize.Width > backgroundRect.Width) {
                        if (textBuilder.Length == 0)
                            break;
                        textBuilder.Remove(textBuilder.Length - 1, 1);
                        textSize.Width = e.Graphics.MeasureString(textBuilder.ToString(), font).ToSize().Width;
                    }
                    // If the text was shortened, two more characters go and "..." is added, and
                    // the full title becomes the tooltip. Example: "Properties" cut to "Propert"
                    // is drawn as "Prope...". Text that fits clears the tooltip.
                    if (textBuilder.ToString() != Text) {
                        if (textBuilder.Length >= 2)
                            textBuilder.Remove(textBuilder.Length - 2, 2);
                        textBuilder.Append("...");
                        ToolTipText = Text;
                    } else
                        ToolTipText = null;

                    using (var captionFont = new Font(manager.CaptionFont, FontStyle.Bold)) {
                        e.Graphics.DrawString(textBuilder.ToString(), captionFont, Drawing.Brushes.White, backgroundRect);
                    }
                }
            }

            var dockingManager = Application.Window.DockingManager;
            // The lock icon is shown only when the manager locks windows without the forced lock.
            // It sits just left of the pin button, else the close button, else two icon widths
            // from the right edge.
            if (dockingManager != null && dockingManager.LocksWindows && !dockingManager.ForceLockDockedWindows) {
                var lockIcon = ResourceDictionary.GetIconWithExtension(typeof(Tools), "Lock.ico", Tools.ButtonImageSize);
                var iconX = Width - lockIcon.Width;
                if (ShowsPinButton)
                    iconX = iconButtonPin.Left;
                else if (ShowsCloseButton)
                    iconX = iconButtonClose.Left;
                iconX -= lockIcon.Width;
                using (var bitmap = lockIcon.ToBitmap()) {
                    e.Graphics.DrawImage(bitmap, iconX, (Height - lockIcon.Height) / 2);
                }
            }

            RaisePaintEvent(this, e);
        }

        protected override void OnCreateControl() {
            // Registers with the main window's child filter list when the main window contains
            // this control, otherwise as an application-wide filter; Dispose removes it from the
            // matching list.
            base.OnCreateControl();
            if (Application.Window.Contains(this))
                Application.Window.AddChildControlMessageFilter(this);
            else
                System.Windows.Forms.Application.AddMessageFilter(this);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (Application.Window.ContainsChildControlMessageFilter(this))
                    Application.Window.RemoveChildControlMessageFilter(this);
                else
                    System.Windows.Forms.Application.RemoveMessageFilter(this);
                // Detaches the button handlers attached in CreateButtons.
                if (iconButtonClose != null) {
                    iconButtonClose.Click -= iconButtonClose_Click;
                    iconButtonClose.GotFocus -= iconButtonPin_GotFocus;
                }
                if (iconButtonPin != null) {
                    iconButtonPin.Click -= iconButtonPin_Click;
                    iconButtonPin.GotFocus -= iconButtonPin_GotFocus;
                }
            }
            base.Dispose(disposing);
        }

        #region Raising events

        /// <summary>
        /// Each raiser does nothing when no handler is attached.
        /// </summary>
        private void OnClose() {
            if (Close != null)
                Close(this, EventArgs.Empty);
        }

        private void OnInvertAutoHide() {
            if (InvertAutoHide != null)
                InvertAutoHide(this, EventArgs.Empty);
        }

        private void OnRestore() {
            if (Restore != null)
                Restore(this, EventArgs.Empty);
        }

        private void OnContext(Point screenPos) {
            if (Context != null)
                Context(screenPos);
        }

        #endregion

        #region Event handlers

        private void iconButtonClose_Click(object sender, EventArgs e) {
            // Closing is ignored while application messages are locked.
            if (SX.UI.Application.AreMessagesLocked)
                return;
            if (showsCloseButton) {
                var selectedContent = ParentWindow.SelectedContent;
                // Content that is kept when hidden cannot be closed while windows are locked;
                // content removed when hidden can still be closed.
                if (selectedContent != null && selectedContent.IsRemovedWhenHidden == false) {
                    var dockingManager = Application.Window.DockingManager;
                    if (dockingManager.LocksWindows || dockingManager.ForceLockDockedWindows)
                        return;
                }
                OnClose();
            }
        }

        private void iconButtonPin_Click(object sender, EventArgs e) {
            // Any window lock blocks toggling auto-hide, and so does a floating parent, through
            // ignoresPinButton.
            var dockingManager = Application.Window.DockingManager;
            if (dockingManager.LocksWindows || dockingManager.ForceLockDockedWindows)
                return;
            if (showsPinButton && !ignoresPinButton)
                OnInvertAutoHide();
        }

        private void iconButtonPin_GotFocus(object sender, EventArgs e) {
            if (ParentWindow != null)
                ParentWindow.NotifyWindowCaptionGotFocus(this);
        }

        /// <summary>
        /// Fires after a double-click
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDoubleClick(EventArgs e) {
            // Under a lock, or once disposed, a double-click does nothing. Otherwise any pending
            // drag is dropped without Cancel and Restore is raised.
            var dockingManager = Application.Window.DockingManager;
            if (dockingManager.LocksWindows || dockingManager.ForceLockDockedWindows
                || IsDisposed)
                return;
            if (redocker != null)
                redocker = null;
            OnRestore();
        }

        /// <summary>
        /// Fires after a mouse has clicked
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e) {
            var dockingManager = Application.Window.DockingManager;
            if (dockingManager.LocksWindows || dockingManager.ForceLockDockedWindows
                || IsDisposed)
                return;
            // A second mouse-down during a drag cancels it instead of starting another one.
            if (redocker != null) {
                redocker.Cancel(e);
                redocker = null;
            }
            else {
                // A left press starts a Redocker with the press point in caption coordinates, if
                // the parent allows redocking.
                if (e.Button == MouseButtons.Left && ParentWindow.RedockAllowed) {
                    var parentWindow = ParentWindow;
                    if (parentWindow != null)
                        redocker = new Redocker(this, parentWindow, e.Location);
                }
                // Taking focus also runs OnGotFocus, which notifies the parent window.
                Focus();
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Fires after the mouse was moved
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e) {
            if (IsDisposed)
                return;
            // Mouse moves are forwarded only while a drag is active.
            if (redocker != null)
                redocker.OnMouseMove(e);
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Fires after a mouse button goes up
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e) {
            if (IsDisposed)
                return;
            // Any button release ends the drag; a right release also raises Context with screen
            // coordinates.
            if (redocker != null) {
                redocker.OnMouseUp(e);
                redocker = null;
            }
            if (e.Button == MouseButtons.Right) {
                var screenPos = PointToScreen(new Point(e.X, e.Y));
                OnContext(screenPos);
            }
            base.OnMouseUp(e);
        }

        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);
            // Repaints on resize because the title truncation depends on the width.
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e) {
            if (parentWindow != null) {
                // Reports focus changes to the parent window, which can then update its own state.
                parentWindow.NotifyWindowCaptionGotFocus(this);
            }
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e) {
            if (parentWindow != null) {
                parentWindow.NotifyWindowCaptionLostFocus(this);
            }

            base.OnLostFocus(e);
        }
        #endregion
    }
}
