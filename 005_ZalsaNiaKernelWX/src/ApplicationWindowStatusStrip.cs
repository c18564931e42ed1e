/*
 * Shows the application's status message and reports progress on a status strip, either inline
 * (bar, cancel button and remaining-time label) or in a separate centered progress form when a
 * form title has been set first. Changes to item visibility, text and bar state go through
 * InvokeSetProperty, which marshals them to the strip's UI thread whenever an application window
 * exists. A progress run is started by setting IsActive to true, fed through Text and Value, and
 * ended by setting IsActive to false. Ending a run restores the status text saved when progress
 * text was first set, closes any form and hides the cancel button. Value updates are throttled to
 * one per 0.05 s; each update refreshes the taskbar progress and the remaining-time estimate, and
 * may pump messages.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Taskbar;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Units;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Win32;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.WX.Views;
using Label = System.Windows.Forms.Label;
using Pens = ZalsaNia.Kernel.WX.Drawing.Pens;
using ProgressBar = ZalsaNia.Kernel.WX.Controls.ProgressBar;
using StatusStrip = ZalsaNia.Kernel.WX.ToolStrips.StatusStrip;
using ToolStripButton = ZalsaNia.Kernel.WX.ToolStrips.ToolStripButton;
using ToolStripLabel = ZalsaNia.Kernel.WX.ToolStrips.ToolStripLabel;
using ToolStripProgressBar = ZalsaNia.Kernel.WX.ToolStrips.ToolStripProgressBar;
using ToolStripSeparator = ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparator;

namespace ZalsaNia.Kernel.WX
{
    /// <summary>
    /// Hidden from the designer toolbox. It is built only with its owning window, whose SizeChanged
    /// event drives the width of the status label.
    /// </summary>
    [ToolboxItem(false)]
    sealed class ApplicationWindowStatusStrip : StatusStrip, IStatusDisplayer, IProgressDisplayer
    {
        /// <summary>
        /// Selects what SetPropertyHandler changes. Visible and Text apply to any Control or
        /// ToolStripItem, while IsActive and Value apply only to the kernel ProgressBar control.
        /// </summary>
        private enum Property : int
        {
            Visible, Text, IsActive, Value
        }

        /// <summary>
        /// Matches SetPropertyHandler's signature so that Invoke can run the handler on the UI
        /// thread with the three arguments.
        /// </summary>
        private delegate void SetPropertyDelegate(object inObject, Property inProperty, object inValue);

        /// <summary>
        /// Mutable box for a tick count. The lock statements use the holder object itself as the
        /// monitor, so the reference stays fixed while Ticks changes.
        /// </summary>
        class TicksHolder
        {
            public long Ticks;
        }

        /// <summary>
        /// Static, so it reads no instance state while it runs on the UI thread. Any target that is
        /// neither a Control nor a ToolStripItem throws NotImplementedException.
        /// </summary>
        private static void SetPropertyHandler(object inObject, Property inProperty, object inValue)
        {
            var inControl = inObject as Control;
            var inItem = inObject as ToolStripItem;

            if (inControl == null && inItem == null)
            {
                throw new NotImplementedException();
            }

            switch (inProperty)
            {
                case Property.Visible:
                    {
                        // The boxed value must be a bool, or the unboxing cast throws. Nothing is
                        // written when the value is already current, which avoids needless layout
                        // and repaint.
                        var inValue_ = (bool)inValue;
                        if (inControl != null)
                        {
                            if (inControl.Visible != inValue_)
                            {
                                inControl.Visible = inValue_;
                            }
                        }
                        else
                        {
                            if (inItem.Visible != inValue_)
                            {
                                inItem.Visible = inValue_;
                                // A ToolStripItem has no window of its own, so the owning strip is
                                // refreshed to repaint the change at once.
                                inItem.Owner.Refresh();
                            }
                        }
                        break;
                    }
                case Property.Text:
                    {
                        // The as cast turns any non-string value into null instead of throwing.
                        var inValue_ = inValue as string;
                        if (inControl != null)
                        {
                            if (inControl.Text != inValue_)
                            {
                                inControl.Text = inValue_;
                                // Refresh repaints at once rather than waiting for the message
                                // loop, which matters when the UI thread is busy with the task
                                // being reported.
                                inControl.Refresh();
                            }
                        }
                        else
                        {
                            if (inItem.Text != inValue_)
                            {
                                inItem.Text = inValue_;
                                inItem.Owner.Refresh();
                            }
                        }

                        break;
                    }
                case Property.IsActive:
                    {
                        // Only the kernel progress bar control has IsActive; a
                        // ToolStripProgressBar item must be unwrapped first, as the ProgressBar
                        // property does.
                        var barControl = inObject as ProgressBar;
                        if (barControl == null)
                        {
                            throw new NotImplementedException();
                        }
                        barControl.IsActive = (bool)inValue;
                        break;
                    }
                case Property.Value:
                    {
                        var barControl = inObject as ProgressBar;
                        if (barControl == null)
                        {
                            throw new NotImplementedException();
                        }
                        // The value must be a boxed int. No range check is made here because the
                        // Value setter has already checked it.
                        barControl.Value = (int)inValue;
                        break;
                    }
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Items are added in a fixed left-to-right order: status label, spacer, progress bar,
        /// cancel button, time label, spacer. With a null window the label never gets the
        /// window-based width.
        /// </summary>
        public ApplicationWindowStatusStrip(ApplicationWindow inApplicationWindow)
        {
            BackColor = Colors.DialogBackColor;
            ForeColor = Colors.DialogTextColor;

            statusLabel = new StatusLabel();
            // AutoSize is off so that the width set by applicationWindow_SizeChanged holds
            // regardless of the text length.
            statusLabel.AutoSize = false;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            statusLabel.Visible = true;

            if (inApplicationWindow != null)
            {
                inApplicationWindow.SizeChanged += applicationWindow_SizeChanged;
            }

            spacingItem1 = new ToolStripSeparator(true, ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparatorStyle.None);

            toolStripProgressBar = new ToolStripProgressBar();
            toolStripProgressBar.Visible = true;
            // The inline bar item is visible but inactive at start; IsActive turns it on during a
            // run.
            toolStripProgressBar.ProgressBar.IsActive = false;
            toolStripProgressBar.Margin = new Padding(5, 2, 5, 2);
            toolStripProgressBar.VisibleChanged += toolStripProgressBar_VisibleChanged;

            // The cancel icon is 16x16 scaled by DPI. The button stays hidden until
            // ProgressCancelVisible shows it during active inline progress.
            toolStripButtonCancel = new ToolStripButton(Dialogs.Tools.GetCancelBitmap(
                DpiHelper.GetScaledBitmapSize(new Size(16, 16))), Resources.Manager.GetString("Cancel"));
            toolStripButtonCancel.Click += toolStripButtonCancel_Click;
            toolStripButtonCancel.Visible = false;

            toolStripLabelTime = new ToolStripLabel();
            toolStripLabelTime.Visible = false;

            spacingItem2 = new ToolStripSeparator(true, ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparatorStyle.None);

            Items.Add(statusLabel);
            Items.Add(spacingItem1);
            Items.Add(toolStripProgressBar);
            Items.Add(toolStripButtonCancel);
            Items.Add(toolStripLabelTime);
            Items.Add(spacingItem2);
        }

        /// <summary>
        /// The strip's text is held by the status label, not by the base ToolStrip, so every path
        /// that sets the strip's Text lands here through virtual dispatch.
        /// </summary>
        public override string Text
        {
            get
            {
                // Mono reads the text while the base constructor runs, before the label exists, and refuses a null title.
                return statusLabel?.Text ?? string.Empty;
            }
            set
            {
                if (statusLabel.Text == value)
                {
                    return;
                }

                statusLabel.Text = value;
                // This calls the StatusLabel override of Update. When no prompt control is
                // selected, no command is active and progress is inactive, that override replaces
                // the text just set with the default text.
                statusLabel.Update();
            }
        }

        /// <summary>
        /// Forwards to the label; a null or empty value makes the label fall back to its localized
        /// "Ready." text.
        /// </summary>
        internal string DefaultText
        {
            get
            {
                return statusLabel.DefaultText;
            }
            set
            {
                statusLabel.DefaultText = value;
            }
        }

        /// <summary>
        /// While a progress form exists, this returns the form's bar, so the Minimum, Maximum, Step
        /// and marquee members act on whichever bar is currently shown. It returns null only when
        /// the inline item has not been created yet.
        /// </summary>
        public Controls.ProgressBar ProgressBar
        {
            get
            {
                if (progressForm != null)
                {
                    return progressForm.ProgressBar;
                }

                if (toolStripProgressBar == null)
                {
                    return null;
                }

                return toolStripProgressBar.ProgressBar;
            }
        }

        /// <summary>
        /// Showing the cancel button takes effect only during an active inline run, since the
        /// progress form has no cancel button. Hiding always applies. Any change also clears the
        /// clicked flag, so a click from an earlier run is not reported for the next one.
        /// </summary>
        internal bool ProgressCancelVisible
        {
            get
            {
                return progressCancelVisible;
            }
            set
            {
                if (progressCancelVisible == value)
                {
                    return;
                }

                progressCancelVisible = value;

                if (value)
                {
                    if (ProgressBar.IsActive && progressForm == null)
                    {
                        InvokeSetProperty(toolStripButtonCancel, Property.Visible, true);
                    }
                }
                else
                {
                    InvokeSetProperty(toolStripButtonCancel, Property.Visible, false);
                }

                progressCancelClicked = false;
            }
        }

        /// <summary>
        /// Set to true only by the cancel button's Click handler. Callers read it to learn that a
        /// cancel was requested and can clear it themselves.
        /// </summary>
        internal bool ProgressCancelClicked
        {
            get
            {
                return progressCancelClicked;
            }
            set
            {
                progressCancelClicked = value;
            }
        }

        /// <summary>
        /// ToolStripItem.Bounds is relative to the owning strip, so these bounds are in strip
        /// coordinates.
        /// </summary>
        internal Rectangle ProgressCancelButtonBounds
        {
            get
            {
                return toolStripButtonCancel.Bounds;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // This applies only when the bottom desktop edge has an auto-hiding taskbar and the
            // main window is maximized over it.
            if (Application.HasAutoHideBarOnEdge(Shell32.DesktopEdge.Bottom) && Application.Window.WindowState == FormWindowState.Maximized)
            {
                // Uses the same two-pixel bottom band that OnPaint marks with a line. Moving the
                // mouse into it asks the window of class Shell_traywnd, the taskbar, to show.
                if (e.Y >= Height - 2)
                {
                    var hWnd = User32.FindWindow("Shell_traywnd", "");
                    User32.SetWindowPos(hWnd, IntPtr.Zero, 0, 0, 0, 0, (uint)User32.SetWindowPosFlags.SWP_SHOWWINDOW);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // While painting is locked, the strip invalidates itself again so it repaints once the
            // lock is released, and skips the overlay line.
            if (ZalsaNia.Kernel.SX.UI.Application.IsPaintingLocked)
            {
                Invalidate();
                return;
            }

            if (Application.HasAutoHideBarOnEdge(Shell32.DesktopEdge.Bottom))
            {
                if (Application.Window.WindowState == FormWindowState.Maximized)
                {
                    // Marks the two-pixel band at the bottom that OnMouseMove treats as the
                    // trigger for showing the taskbar.
                    e.Graphics.DrawLine(Pens.Black, 0, Height - 2, Width, Height - 2);
                }
            }
        }

        /// <summary>
        /// Only records the request; nothing here stops the running task.
        /// </summary>
        private void toolStripButtonCancel_Click(object sender, EventArgs e)
        {
            progressCancelClicked = true;
        }

        private void applicationWindow_SizeChanged(object sender, EventArgs e)
        {
            var inApplicationWindow = sender as ApplicationWindow;
            if (inApplicationWindow == null)
            {
                return;
            }

            statusLabel.AutoSize = false;
            // The label takes 35% of the window width, multiplied before dividing so integer math
            // keeps precision: a 1199 px window gives 41965 / 100 = 419 px.
            statusLabel.Width = inApplicationWindow.Width * 35 / 100;
        }

        private void toolStripProgressBar_VisibleChanged(object sender, EventArgs e)
        {
            if (toolStripProgressBar.Visible)
            {
                // ProgressBar may return the form's bar, but this handler runs only when the
                // inline bar item changes visibility.
                statusLabel.Text = ProgressBar.Text;
            }
            else
            {
                // base.Text is the ToolStrip's own text, not the Text override, which would read
                // back the label itself.
                statusLabel.Text = base.Text;
            }

            statusLabel.Invalidate();
        }

        /// <summary>
        /// When an application window exists, Invoke runs the handler synchronously on the thread
        /// owning this strip's handle and blocks the caller until it finishes. Otherwise the
        /// handler runs directly on the calling thread.
        /// </summary>
        private void InvokeSetProperty(object inObject, Property inProperty, object inValue)
        {
            if (Application.Window != null)
            {
                Invoke(new SetPropertyDelegate(SetPropertyHandler), inObject, inProperty, inValue);
            }
            else
            {
                SetPropertyHandler(inObject, inProperty, inValue);
            }
        }

        /// <summary>
        /// The setter goes through InvokeSetProperty, so worker threads can post status messages.
        /// That path still ends in the Text override, including its label Update call.
        /// </summary>
        string IStatusDisplayer.StatusMessage
        {
            get
            {
                return Text;
            }
            set
            {
                InvokeSetProperty(this, Property.Text, value);
            }
        }

        /// <summary>
        /// Turning progress on resets the message-pump counter, stamps both tick holders with the
        /// current time, sets the wait cursor and shows either the progress form or the inline bar.
        /// Turning it off undoes each of these steps.
        /// </summary>
        bool IProgressDisplayer.IsActive
        {
            get
            {
                return ProgressBar.IsActive;
            }
            set
            {
                if (value)
                {
                    interactCount = 0;

                    long ticks = System.DateTime.Now.Ticks;
                    lock (progressStartTime) { progressStartTime.Ticks = ticks; }
                    lock (progressPreviousTime) { progressPreviousTime.Ticks = ticks; }

                    Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    if (progressForm != null)
                    {
                        // Showing and positioning a form must happen on its owning thread, so
                        // calls from other threads leave the form as it is and return early.
                        if (InvokeRequired)
                        {
                            //Here we can't manage progression from another thread...
                            return;
                        }

                        if (!progressForm.Visible)
                        {
                            progressForm.Font = Application.Font;
                            progressForm.StartPosition = FormStartPosition.Manual;
                            Rectangle parentRectangle;
                            if (Application.Window != null)
                            {
                                parentRectangle = Application.Window.Bounds;
                            }
                            else
                            {
                                parentRectangle = Screen.PrimaryScreen.Bounds;
                            }

                            // Centers the form on the parent bounds. With a parent at Left 100 and
                            // Width 1600 and a form 800 wide, x = 100 + 800 - 400 = 500.
                            progressForm.Location = new Point(parentRectangle.Left + parentRectangle.Width / 2 - progressForm.Width / 2, parentRectangle.Top + parentRectangle.Height / 2 - progressForm.Height / 2);
                            progressForm.Show(Application.Window);
                        }

                        progressForm.BringToFront();
                        Application.DoEventsAndLockUI();
                    }
                    else
                    {
                        InvokeSetProperty(ProgressBar, Property.IsActive, true);
                    }

                    // Taskbar progress needs the main window handle and is set only from the UI
                    // thread.
                    if (InvokeRequired || Application.Window == null)
                    {
                        return;
                    }

                    //Show the progress in the windows toolbar
                    if (SX.Environment.OSVersion.IsAeroActivated && TaskbarManager.IsPlatformSupported)
                    {
                        TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal, Application.Window.Handle);
                    }
                }
                else
                {
                    // A start tick of zero is what UpdateRemainingTime checks to skip any
                    // estimate.
                    lock (progressStartTime) { progressStartTime.Ticks = 0; }
                    lock (progressPreviousTime) { progressPreviousTime.Ticks = 0; }

                    InvokeSetProperty(toolStripLabelTime, Property.Visible, false);
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                    // Restores the status text captured by the first IProgressDisplayer.Text
                    // assignment of this run. Clearing it afterwards lets the next run capture
                    // afresh.
                    InvokeSetProperty(this, Property.Text, textBeforeProgress);
                    textBeforeProgress = null;

                    if (progressForm != null)
                    {
                        if (InvokeRequired)
                        {
                            //Here we can't manage progression from another thread...
                            return;
                        }

                        progressForm.Close();
                        progressForm = null;
                    }
                    else
                    {
                        InvokeSetProperty(ProgressBar, Property.IsActive, false);
                    }

                    // Goes through the property so the cancel button is hidden and the clicked
                    // flag is cleared together.
                    ProgressCancelVisible = false;

                    if (InvokeRequired || Application.Window == null)
                    {
                        return;
                    }

                    //Reinit. progression in the windows toolbar
                    if (SX.Environment.OSVersion.IsAeroActivated && TaskbarManager.IsPlatformSupported)
                    {
                        TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress, Application.Window.Handle);
                    }
                }
            }
        }

        /// <summary>
        /// The getter reads the form's message label when a form exists. The setter saves the
        /// current status text once per run before replacing it, so IsActive = false can restore
        /// it.
        /// </summary>
        string IProgressDisplayer.Text
        {
            get
            {
                if (progressForm != null)
                {
                    return progressForm.Label.Text;
                }

                return Text;
            }
            set
            {
                if (textBeforeProgress == null)
                {
                    textBeforeProgress = Text;
                }

                if (progressForm != null)
                {
                    InvokeSetProperty(progressForm.Label, Property.Text, value);
                }
                else
                {
                    InvokeSetProperty(this, Property.Text, value);
                }
            }
        }

        int IProgressDisplayer.Minimum
        {
            get
            {
                return ProgressBar.Minimum;
            }
            set
            {
                ProgressBar.Minimum = value;
            }
        }

        int IProgressDisplayer.Maximum
        {
            get
            {
                return ProgressBar.Maximum;
            }
            set
            {
                ProgressBar.Maximum = value;
            }
        }

        /// <summary>
        /// The getter returns the last accepted value, which can be ahead of what the bar shows
        /// because display updates are throttled.
        /// </summary>
        int IProgressDisplayer.Value
        {
            get
            {
                return progressValue;
            }
            set
            {
                // Out-of-range values are ignored rather than clamped: with Minimum 0 and Maximum
                // 100, setting 150 leaves the stored value and the display unchanged.
                if (progressValue == value)
                {
                    return;
                }

                if (value < ProgressBar.Minimum || value > ProgressBar.Maximum)
                {
                    return;
                }

                // The value is stored before the throttle check, so the getter and Increment
                // always work from the latest accepted value.
                progressValue = value;

                long ticks = System.DateTime.Now.Ticks;

                //Update display every minimum 0.05 second...
                TimeSpan timeSpan = new TimeSpan(ticks - progressPreviousTime.Ticks);
                // 0.05 s is 500,000 ticks; a change arriving sooner after the last display update
                // is stored but not drawn.
                if (timeSpan.TotalSeconds < 0.05)
                {
                    return;
                }

                progressPreviousTime.Ticks = ticks;
                InvokeSetProperty(ProgressBar, Property.Value, progressValue);
                UpdateRemainingTime();

                if (InvokeRequired)
                {
                    return;
                }

                if (!ProgressBar.IsActive)
                {
                    return;
                }

                if (Application.Window == null)
                {
                    return;
                }

                //Update progression in the windows toolbar
                if (SX.Environment.OSVersion.IsAeroActivated && TaskbarManager.IsPlatformSupported)
                {
                    // Taskbar progress is relative to Minimum: with Minimum 10, Maximum 110 and
                    // Value 60, it reports 50 out of 100.
                    var range = ProgressBar.Maximum - ProgressBar.Minimum;
                    var current = ProgressBar.Value - ProgressBar.Minimum;
                    TaskbarManager.Instance.SetProgressValue(current, range, Application.Window.Handle);
                }

                // AllowedMessages filters which messages are processed. A true result counts one
                // interaction round, and every third round may raise the busy balloon.
                if (Application.DoEventsAndLockUI(allowedMessages))
                {
                    //When messages are processed, we increment interact count.
                    interactCount++;

                    if (interactCount >= 3)
                    {
                        interactCount = 0;

                        // Only one balloon exists at a time. Its Closed handler disposes it and
                        // clears the field, so a later busy period can show a new one.
                        if (notifyIconBusy == null)
                        {
                            notifyIconBusy = new NotifyIcon();
                            notifyIconBusy.BalloonTipIcon = ToolTipIcon.Info;
                            notifyIconBusy.BalloonTipText = SX.String.TranslateAndFormat(Resources.Manager, "Application is busy. A task is currently performed, it will be completed in a while.", Application.Name);
                            notifyIconBusy.BalloonTipTitle = Application.FullName;
                            notifyIconBusy.Icon = Application.Icon;
                            notifyIconBusy.Visible = true;
                            notifyIconBusy.BalloonTipClosed += notifyIconBusy_BalloonTipClosed;
                            notifyIconBusy.ShowBalloonTip(2000);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Estimates the remaining time from the time since the run started and the value the bar
        /// currently shows, and updates whichever time label belongs to the current display mode.
        /// </summary>
        private void UpdateRemainingTime()
        {
            if (progressForm != null && !InvokeRequired)
            {
                //Donne le focus (ne pas le faire dans un autre thread !)
                progressForm.BringToFront();
            }

            lock (progressStartTime)
            {
                var range = ProgressBar.Maximum - ProgressBar.Minimum;
                var current = ProgressBar.Value - ProgressBar.Minimum;
                // With range 200 and current 30, percent is 3000 / 200 = 15.
                int percent = current * 100 / range;

                long ticks = System.DateTime.Now.Ticks - progressStartTime.Ticks;
                long seconds = ticks / TimeSpan.TicksPerSecond;

                // No estimate is made until the run has started, some progress exists, and either
                // more than 5% is done or more than 5 s have passed.
                if (progressStartTime.Ticks != 0 && current != 0 && (percent > 5 || seconds > 5))
                {
                    //Compute remaining and elapsed time
                    TimeSpan remainingTimeSpan = new TimeSpan(ticks * (range - current) / current);
                    // This is the projected total duration: the same example gives 60 * 200 / 30 =
                    // 400 s. The time label first appears only when this exceeds 20 s, and once
                    // visible it is updated on every call.
                    TimeSpan elapsedTimeSpan = new TimeSpan(ticks * range / current);
                    string timeString = TX.Units.Tools.GetRemainingTimeString(remainingTimeSpan);

                    if (progressForm != null)
                    {
                        if (!progressForm.LabelElapsedTime.Visible && elapsedTimeSpan.TotalSeconds > 20d)
                        {
                            InvokeSetProperty(progressForm.LabelElapsedTime, Property.Visible, true);
                        }

                        if (progressForm.LabelElapsedTime.Visible)
                        {
                            InvokeSetProperty(progressForm.LabelElapsedTime, Property.Text, timeString);
                        }
                    }
                    else
                    {
                        if (!toolStripLabelTime.Visible && elapsedTimeSpan.TotalSeconds > 20d)
                        {
                            InvokeSetProperty(toolStripLabelTime, Property.Visible, true);
                        }

                        if (toolStripLabelTime.Visible)
                        {
                            InvokeSetProperty(toolStripLabelTime, Property.Text, timeString);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides and disposes the tray icon, then clears the field so the Value setter can create a
        /// new one.
        /// </summary>
        private void notifyIconBusy_BalloonTipClosed(object sender, EventArgs e)
        {
            notifyIconBusy.Visible = false;
            notifyIconBusy.Dispose();
            notifyIconBusy = null;
        }

        int IProgressDisplayer.Step
        {
            get
            {
                return ProgressBar.Step;
            }
            set
            {
                ProgressBar.Step = value;
            }
        }

        /// <summary>
        /// Goes through the Value setter, so the range check and throttle apply: from 98 with
        /// Maximum 100, adding 5 gives 103, which is ignored.
        /// </summary>
        void IProgressDisplayer.Increment(int inValue)
        {
            ((IProgressDisplayer)this).Value += inValue;
        }

        void IProgressDisplayer.PerformStep()
        {
            ((IProgressDisplayer)this).Value += ProgressBar.Step;
        }

        /// <summary>
        /// Set a non-null title before IsActive = true to report progress in a separate form
        /// instead of the strip. Setting null closes and drops the form; calls from another thread
        /// are ignored.
        /// </summary>
        string IProgressDisplayer.ProgressFormTitle
        {
            get
            {
                if (progressForm == null)
                {
                    return null;
                }

                return progressForm.Text;
            }
            set
            {
                if (InvokeRequired)
                {
                    return;
                }

                // Without a main window, an existing form is only hidden; it stays referenced, so
                // ProgressBar and Text keep targeting it.
                if (Application.Window == null && progressForm != null)
                {
                    progressForm.Hide();
                    return;
                }

                if (value != null)
                {
                    progressForm = new ProgressForm();
                    progressForm.Text = value;
                }
                else
                {
                    if (progressForm != null)
                    {
                        progressForm.Close();
                        progressForm = null;
                    }
                }
            }
        }

        /// <summary>
        /// The filter passed to DoEventsAndLockUI on each displayed Value update; the default is
        /// AllButRawHardware.
        /// </summary>
        Messages IProgressDisplayer.AllowedMessages
        {
            get
            {
                return allowedMessages;
            }
            set
            {
                allowedMessages = value;
            }
        }

        /// <summary>
        /// Forwarded to whichever bar the ProgressBar property currently returns.
        /// </summary>
        bool IProgressDisplayer.IsMarquee
        {
            get
            {
                return ProgressBar.IsMarquee;
            }
            set
            {
                ProgressBar.IsMarquee = value;
            }
        }

        void IProgressDisplayer.UpdateMarquee()
        {
            ProgressBar.UpdateMarquee();
        }

        /// <summary>
        /// Status item whose default text falls back to the localized "Ready." whenever it is given
        /// an empty value.
        /// </summary>
        sealed class StatusLabel : ToolStripLabel
        {
            private string defaultText;
            private string readyText;

            public StatusLabel()
            {
                readyText = Resources.Manager.GetString("Ready.");
                defaultText = readyText;
            }

            internal string DefaultText
            {
                get
                {
                    return defaultText;
                }
                set
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        defaultText = readyText;
                    }
                    else
                    {
                        defaultText = value;
                    }
                }
            }

            /// <summary>
            /// Resets the text to the default only when nothing else owns the status line. A
            /// selected prompt control in any prompt-managing view, an active command or an active
            /// progress run each leave the current text in place.
            /// </summary>
            public override void Update()
            {
                var documentWindow = Application.ActiveDocumentWindow;
                if (documentWindow != null)
                {
                    foreach (var view in documentWindow.Views)
                    {
                        if ((view.ManagesPrompts) && (view.PromptManager.SelectedControl != null))
                            return;
                    }
                }

                if (Application.ActiveCommand == null)
                {
                    var applicationWindow = Application.Window;
                    if (applicationWindow == null)
                    {
                        return;
                    }

                    // The cast is needed because IsActive is implemented explicitly on the strip.
                    IProgressDisplayer statusStrip = applicationWindow.StatusStrip;
                    if (statusStrip == null)
                    {
                        return;
                    }

                    if (!statusStrip.IsActive)
                    {
                        if (Text != defaultText)
                        {
                            Text = defaultText;
                            ToolTipText = defaultText;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fixed tool window with no control box and no taskbar button, sized 800 x 115 client
        /// pixels scaled by DPI. OnSizeChanged lays out its message label, time label and bar.
        /// </summary>
        sealed class ProgressForm : Form
        {
            public ProgressForm()
            {
                Label = new Label();
                Label.Anchor = AnchorStyles.None;
                Label.TextAlign = ContentAlignment.TopLeft;
                Label.UseMnemonic = false;
                Label.ForeColor = Colors.DialogTextColor;

                LabelElapsedTime = new Label();
                LabelElapsedTime.Anchor = AnchorStyles.None;
                LabelElapsedTime.TextAlign = ContentAlignment.TopRight;
                LabelElapsedTime.UseMnemonic = false;
                LabelElapsedTime.Visible = false;
                LabelElapsedTime.ForeColor = Colors.DialogTextColor;

                ProgressBar = new Controls.ProgressBar();
                ProgressBar.Anchor = AnchorStyles.None;
                ProgressBar.Height = DpiHelper.MultiplyByScaleFactor(ProgressBar.Height);

                Controls.Add(Label);
                Controls.Add(LabelElapsedTime);
                Controls.Add(ProgressBar);

                BackColor = Colors.DialogBackColor;
                ControlBox = false;
                FormBorderStyle = FormBorderStyle.FixedToolWindow;
                ShowInTaskbar = false;
                ClientSize = DpiHelper.MultiplyByScaleFactor(new Size(800, 115));
            }

            public Label Label
            {
                get;
                set;
            }

            public Label LabelElapsedTime
            {
                get;
                set;
            }

            public Controls.ProgressBar ProgressBar
            {
                get;
                set;
            }

            /// <summary>
            /// Lays out the controls in scaled pixels: the message fills the top left above the
            /// bar, the time label is 140 wide and starts 145 from the right at the message's top,
            /// and the bar spans the bottom with 5-pixel margins. At scale 1 and an 800-wide
            /// client, the message is 640 wide.
            /// </summary>
            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);

                Label.SetBounds(
                    DpiHelper.MultiplyByScaleFactor(5),
                    DpiHelper.MultiplyByScaleFactor(5),
                    ClientSize.Width - DpiHelper.MultiplyByScaleFactor(160),
                    ClientSize.Height - ProgressBar.Height - DpiHelper.MultiplyByScaleFactor(10));

                LabelElapsedTime.SetBounds(
                    ClientSize.Width - DpiHelper.MultiplyByScaleFactor(145),
                    Label.Top,
                    DpiHelper.MultiplyByScaleFactor(140),
                    LabelElapsedTime.Height);

                ProgressBar.SetBounds(
                    DpiHelper.MultiplyByScaleFactor(5),
                    ClientSize.Height - ProgressBar.Height - DpiHelper.MultiplyByScaleFactor(5),
                    ClientSize.Width - DpiHelper.MultiplyByScaleFactor(10),
                    ProgressBar.Height);
            }
        }

        private StatusLabel statusLabel;
        private ToolStripSeparator spacingItem1;
        private ToolStripProgressBar toolStripProgressBar;
        private ToolStripLabel toolStripLabelTime;
        private ToolStripButton toolStripButtonCancel;
        private ToolStripSeparator spacingItem2;
        private NotifyIcon notifyIconBusy;
        /// <summary>
        /// Status text saved before the first progress text of a run; null means nothing has been
        /// saved yet.
        /// </summary>
        private string textBeforeProgress;
        private int progressValue;
        /// <summary>
        /// Counts message-pumping rounds during Value updates; reset to zero when a run starts and
        /// after each third round.
        /// </summary>
        private int interactCount;

        /// <summary>
        /// Start time of the current run, or zero when idle; also the lock that serialises the
        /// remaining-time calculation.
        /// </summary>
        private TicksHolder progressStartTime = new TicksHolder();
        /// <summary>
        /// Time of the last displayed Value update, used by the 0.05 s throttle.
        /// </summary>
        private TicksHolder progressPreviousTime = new TicksHolder();

        /// <summary>
        /// Non-null means progress is shown in the separate form rather than inline.
        /// </summary>
        private ProgressForm progressForm;
        private bool progressCancelVisible;
        private bool progressCancelClicked;
        private Messages allowedMessages = Messages.AllButRawHardware;
    }
}
