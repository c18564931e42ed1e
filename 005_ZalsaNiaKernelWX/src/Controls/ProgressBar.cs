/*
 * A custom-painted progress bar with a green double border and two vertical gradient brushes, one
 * for the filled part and one for the unfilled part. Setting Value draws only the strip between
 * the old and new positions, straight onto a new Graphics, while OnPaint redraws the whole
 * interior; both go through DrawProgress. Marquee mode fixes the range at 0 to 100 and, on each 50
 * ms timer tick or an UpdateMarquee call, sets Value from the system clock, so a block one third
 * of the width sweeps across and wraps around. UpdateSize rebuilds the gradient brushes whenever
 * the size changes. IsActive switches between drawing the bar and drawing only a background.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// A progress bar control.
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.ProgressBar))]
    [ToolboxItem(true)]
    public sealed class ProgressBar : UserControl
    {
        /// <summary>
        /// These pens are static, created once in the static constructor and shared by all
        /// instances.
        /// </summary>
        private static Pen borderPen;
        private static Pen borderInnerPen;
        /// <summary>
        /// Being static, this lock serializes drawing across every ProgressBar instance, not just
        /// one control.
        /// </summary>
        private static object valueLock;

        //Control Variables
        private bool isActive = true;
        private int minimum = 0;
        private int maximum = 100;
        private int value = 0;
        private int step = 1;
        private bool isMarquee = false;
        private Timer marqueeTimer;
        /// <summary>
        /// The gradient for the filled part; gradientbackBrush on the next line paints the unfilled
        /// part. Both are rebuilt by UpdateSize.
        /// </summary>
        private LinearGradientBrush gradientBrush;
        private LinearGradientBrush gradientbackBrush;
        /// <summary>
        /// Read only by UpdateSize, so a change through BlackStyle shows up the next time the size
        /// changes.
        /// </summary>
        private bool blackStyle;

        static ProgressBar()
        {
            valueLock = new object();

            using (Brush borderBrush = new SolidBrush(Color.FromArgb(50, 145, 50)))
            {
                borderPen = new Pen(borderBrush);
            }

            using (Brush borderInnerBrush = new SolidBrush(Color.FromArgb(224, 223, 227)))
            {
                borderInnerPen = new Pen(borderInnerBrush);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressBar"/> class.
        /// </summary>
        public ProgressBar()
        {
            BackColor = Drawing.Colors.DialogBackColor;
            ForeColor = Drawing.Colors.DialogTextColor;
            // Builds the brushes for the size at construction. The zero-size guard in UpdateSize
            // skips this if the control has no size yet.
            UpdateSize();
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor { get => base.BackColor; set => base.BackColor = value; }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor { get => base.ForeColor; set => base.ForeColor = value; }

        /// <summary>
        /// Tells or sets whether the progress bar is to be repainted.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                // An unchanged value returns early, so setting the same state again causes no
                // repaint.
                if (isActive == value)
                {
                    return;
                }

                isActive = value;

                // Refresh repaints right away, so OnPaint switches between the bar and the plain
                // background. Deactivating also stops the marquee.
                Refresh();

                if (!IsActive)
                {
                    IsMarquee = false;
                }
            }
        }

        /// <summary>
        /// Tells or sets whether the progress bar is in marquee-style: displays a
        /// block continuously scrolling across the progress bar.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Tells or sets whether the progress bar is in marquee-style: displays a block continuously scrolling across the progress bar.")]
        [DefaultValue(false)]
        internal bool IsMarquee
        {
            get
            {
                return isMarquee;
            }
            set
            {
                if (isMarquee == value)
                {
                    return;
                }

                isMarquee = value;

                if (isMarquee)
                {
                    // Marquee values are always computed in 0 to 100, so the range is forced to
                    // match. The earlier Minimum and Maximum are not restored when marquee ends.
                    minimum = 0;
                    maximum = 100;

                    // The timer is created on first use and reused on later switches; Dispose
                    // releases it.
                    if (marqueeTimer is null)
                    {
                        marqueeTimer = new Timer();
                        // A 50 ms interval gives 20 marquee updates per second.
                        marqueeTimer.Interval = 50;
                        marqueeTimer.Tick += new EventHandler(marqueeTimer_Tick);
                    }

                    marqueeTimer.Start();
                }
                else
                {
                    if (marqueeTimer is not null)
                    {
                        marqueeTimer.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Gets or sets the minimum value.")]
        [DefaultValue(0)]
        public int Minimum
        {
            get
            {
                return minimum;
            }
            set
            {
                // There is no check against Maximum or the current Value. A Value outside the new
                // range stays until it is set again.
                minimum = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Gets or sets the maximum value.")]
        [DefaultValue(100)]
        public int Maximum
        {
            get
            {
                return maximum;
            }
            set
            {
                maximum = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Gets or sets the current value.")]
        [DefaultValue(0)]
        public int Value
        {
            get
            {
                return value;
            }
            set
            {
                // Out-of-range values are ignored, not clamped. With range 0 to 100, setting 120
                // leaves Value unchanged, so a PerformStep past Maximum does nothing.
                if (this.value == value || value < minimum || value > maximum)
                {
                    return;
                }

                var oldValue = this.value;

                this.value = value;

                // While inactive the value is stored but not drawn. It appears at the Refresh done
                // when IsActive turns back on.
                if (!IsActive)
                {
                    return;
                }

                // Draws outside a paint cycle. The changed span is passed in ascending order, so
                // DrawProgress repaints only that strip.
                using (var graphics = CreateGraphics())
                {
                    if (this.value > oldValue)
                    {
                        DrawProgress(graphics, oldValue, this.value);
                    }
                    else
                    {
                        DrawProgress(graphics, this.value, oldValue);
                    }
                }
            }
        }

        [Category("ZalsaNia")]
        [Description("Gets or sets the step for incrementing.")]
        [DefaultValue(1)]
        public int Step
        {
            get
            {
                return step;
            }
            set
            {
                step = value;
            }
        }

        protected override Size DefaultSize
        {
            get
            {
                // 150 by 15 pixels gives an interior of 146 by 11 once the two border lines on
                // each side are removed.
                return new Size(150, 15);
            }
        }

        internal bool BlackStyle
        {
            get
            {
                return blackStyle;
            }
            set
            {
                blackStyle = value;
            }
        }

        /// <summary>
        /// Increments the current value of the control by the step value.
        /// </summary>
        public void PerformStep()
        {
            // unchecked lets int overflow wrap instead of throwing. The wrapped result is then
            // still subject to the setter's range check.
            unchecked { Value += step; }
        }

        /// <summary>
        /// A negative argument moves the bar back. Results outside the range are dropped by the
        /// Value setter.
        /// </summary>
        public void Increment(int inValue)
        {
            unchecked { Value += inValue; }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The gradients are built for a fixed rectangle, so they must be remade at every size
            // change.
            UpdateSize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (marqueeTimer is not null)
                {
                    marqueeTimer.Dispose();
                }

                if (gradientbackBrush is not null)
                {
                    gradientbackBrush.Dispose();
                }

                if (gradientBrush is not null)
                {
                    gradientBrush.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void UpdateSize()
        {

            // LinearGradientBrush cannot be built on an empty rectangle, so zero sizes, including
            // a 2-pixel side that shrinks to 0 below, keep the old brushes.
            if (Width == 0 || Height == 0)
            {
                return;
            }

            var clientRectangle = ClientRectangle;
            clientRectangle.Width -= 2;
            clientRectangle.Height -= 2;

            if (clientRectangle.Width == 0 || clientRectangle.Height == 0)
            {
                return;
            }

            // The old brushes are disposed before being replaced, so each size change does not
            // leave GDI objects behind.
            if (gradientbackBrush is not null)
            {
                gradientbackBrush.Dispose();
            }

            if (gradientBrush is not null)
            {
                gradientBrush.Dispose();
            }

            if (blackStyle)
            {
                gradientbackBrush = new LinearGradientBrush(clientRectangle, Drawing.Colors.White, Drawing.Colors.White, LinearGradientMode.Vertical);
                gradientBrush = new LinearGradientBrush(clientRectangle, Color.FromArgb(130, 130, 130), Color.FromArgb(15, 15, 15), LinearGradientMode.Vertical);
            }
            else
            {
                gradientbackBrush = new LinearGradientBrush(clientRectangle, Color.FromArgb(185, 201, 202), Color.FromArgb(254, 254, 254), LinearGradientMode.Vertical);
                gradientBrush = new LinearGradientBrush(clientRectangle, Color.FromArgb(100, 160, 200), Color.FromArgb(40, 60, 120), LinearGradientMode.Vertical);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (IsActive)
            {
                // Draw border.
                var borderRectangle = ClientRectangle;
                // DrawRectangle covers width plus one pixels, hence the minus one. For a 150 by 15
                // control, the outer frame is (0,0,149,14) and the inner frame is (1,1,147,12).
                borderRectangle.Width -= 1;
                borderRectangle.Height -= 1;

                e.Graphics.DrawRectangle(borderPen, borderRectangle);

                borderRectangle.X++;
                borderRectangle.Y++;
                borderRectangle.Width -= 2;
                borderRectangle.Height -= 2;

                e.Graphics.DrawRectangle(borderInnerPen, borderRectangle);

                // A full repaint passes the whole range, so both the filled and the unfilled parts
                // are drawn.
                DrawProgress(e.Graphics, Minimum, Maximum);
            }
            else if (Parent is ApplicationWindowStatusStrip toolStrip)
            {
                // When inactive inside the application status strip, the strip's background is
                // painted so the control blends into it.
                ToolStrips.ToolStripRenderer.RenderStatusStripBackground(e.Graphics, ClientRectangle);
            }
            else
            {
                base.OnPaintBackground(e);
            }

            // Manage paint.
            RaisePaintEvent(this, e);
        }

        /// <summary>
        /// Left empty so the background is not cleared before OnPaint. OnPaint calls the base
        /// background painter itself when it draws no bar.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Paints the interior strip between two values. Positions are scaled as width times value
        /// over (Maximum minus Minimum). With a 146-pixel interior and range 0 to 100, Value 30
        /// gives 43.8, which rounds to 44.
        /// </summary>
        private void DrawProgress(Graphics inGraphics, int inMinimum, int inMaximum)
        {
            // An empty span has nothing to draw, and equal Maximum and Minimum would divide by
            // zero in the width formula.
            if (inMinimum == inMaximum)
            {
                return;
            }

            if (Maximum == Minimum)
            {
                return;
            }

            lock (valueLock)
            {
                // The interior sits inside the two border lines: for a 150 by 15 control it is 146
                // by 11 at (2,2).
                var clientRectangle = ClientRectangle;
                clientRectangle.X += 2;
                clientRectangle.Y += 2;
                clientRectangle.Width -= 4;
                clientRectangle.Height -= 4;

                // Update TRect
                var valueWidth = ((int)Math.Round((float)clientRectangle.Width * (float)Value / (Maximum - Minimum)));

                // Marquee progress bar
                if (IsMarquee)
                {
                    // The block is one third of the width. try1 is the block's end, and
                    // clippedAbove is how far the block runs past the right edge; that part wraps
                    // around to the left. With width 146 and Value 80, the block width is 48 and
                    // valueWidth is 117, so try1 is 165 and clippedAbove is 19.
                    var chunckWidth = clientRectangle.Width / 3;
                    var try1 = valueWidth + chunckWidth;
                    var clippedAbove = Math.Max(0, try1 - clientRectangle.Width);

                    if (clippedAbove > 0)
                    {
                        if (Enabled)
                        {
                            inGraphics.FillRectangle(gradientBrush, clientRectangle.Left, clientRectangle.Top, clippedAbove, clientRectangle.Height);
                        }
                        else
                        {
                            using (Brush brush = new SolidBrush(Color.FromArgb(150, 150, 150)))
                            {
                                inGraphics.FillRectangle(brush, clientRectangle.Left, clientRectangle.Top, clippedAbove, clientRectangle.Height);
                            }
                        }
                    }

                    // Unfilled background between the wrapped part and the block's start; for the
                    // example above, that is pixels 19 to 117. When disabled, solid greys replace
                    // the gradients.
                    if (Enabled)
                    {
                        inGraphics.FillRectangle(gradientbackBrush, clientRectangle.Left + clippedAbove, clientRectangle.Top, valueWidth - clippedAbove, clientRectangle.Height);
                    }
                    else
                    {
                        using (Brush backBrush = new SolidBrush(Color.FromArgb(200, 200, 200)))
                        {
                            inGraphics.FillRectangle(backBrush, clientRectangle.Left + clippedAbove, clientRectangle.Top, valueWidth - clippedAbove, clientRectangle.Height);
                        }
                    }

                    if (Enabled)
                    {
                        // The block is cut at the right edge. In the example, Right is 148, so the
                        // width is min(48, 148 - 117 - 2) = 29.
                        inGraphics.FillRectangle(gradientBrush, clientRectangle.Left + valueWidth, clientRectangle.Top, Math.Min(chunckWidth, clientRectangle.Right - valueWidth - 2), clientRectangle.Height);
                    }
                    else
                    {
                        using (Brush brush = new SolidBrush(Color.FromArgb(150, 150, 150)))
                        {
                            inGraphics.FillRectangle(brush, clientRectangle.Left + valueWidth, clientRectangle.Top, Math.Min(chunckWidth, clientRectangle.Right - valueWidth - 2), clientRectangle.Height);
                        }
                    }

                    // Background after the block is drawn only when the block ends inside the bar.
                    // In the example try1 is 165, so this is skipped.
                    if (try1 < clientRectangle.Width)
                    {
                        if (Enabled)
                        {
                            inGraphics.FillRectangle(gradientbackBrush, clientRectangle.Left + try1, clientRectangle.Top, clientRectangle.Width - try1, clientRectangle.Height);
                        }
                        else
                        {
                            using (Brush backBrush = new SolidBrush(Color.FromArgb(200, 200, 200)))
                            {
                                inGraphics.FillRectangle(backBrush, clientRectangle.Left + try1, clientRectangle.Top, clientRectangle.Width - try1, clientRectangle.Height);
                            }
                        }
                    }
                }
                else
                {
                    // Draw background where we are replacing it with the new one.
                    if (inMinimum <= Value)
                    {
                        // Fills with the filled-part brush from the lower bound up to Value. On a
                        // full repaint the lower bound is Minimum, so with Value 30 the fill
                        // covers pixels 0 to 44.
                        var minimumWidth = ((int)Math.Round((float)clientRectangle.Width * (float)inMinimum / (Maximum - Minimum)));
                        if (minimumWidth != valueWidth)
                        {
                            if (Enabled)
                            {
                                inGraphics.FillRectangle(gradientBrush, clientRectangle.Left + minimumWidth, clientRectangle.Top, valueWidth - minimumWidth, clientRectangle.Height);
                            }
                            else
                            {
                                using (Brush brush = new SolidBrush(Color.FromArgb(150, 150, 150)))
                                {
                                    inGraphics.FillRectangle(brush, clientRectangle.Left + minimumWidth, clientRectangle.Top, valueWidth - minimumWidth, clientRectangle.Height);
                                }
                            }
                        }
                    }

                    // Draw new value
                    if (inMaximum >= Value)
                    {
                        // Fills with the unfilled brush from Value up to the upper bound. When
                        // Value drops from 60 to 30, the call passes (30, 60); the branch above
                        // finds minimumWidth equal to valueWidth and draws nothing, and this one
                        // clears pixels 44 to 88.
                        var maximumWidth = ((int)Math.Round((float)clientRectangle.Width * (float)inMaximum / (Maximum - Minimum)));
                        if (maximumWidth != valueWidth)
                        {
                            if (Enabled)
                            {
                                inGraphics.FillRectangle(gradientbackBrush, clientRectangle.Left + valueWidth, clientRectangle.Top, maximumWidth - valueWidth, clientRectangle.Height);
                            }
                            else
                            {
                                using (Brush brush = new SolidBrush(Color.FromArgb(200, 200, 200)))
                                {
                                    inGraphics.FillRectangle(brush, clientRectangle.Left + valueWidth, clientRectangle.Top, maximumWidth - valueWidth, clientRectangle.Height);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void marqueeTimer_Tick(object sender, EventArgs e)
        {
            // Timer ticks arrive on the UI thread, so the update runs directly.
            UpdateMarqueeRaw();
        }

        public void UpdateMarquee()
        {
            // Background and thread-pool threads update directly; any other thread goes through
            // Invoke, which needs the control's handle to exist.
            var currentThread = System.Threading.Thread.CurrentThread;
            if (currentThread.IsBackground || currentThread.IsThreadPoolThread)
            {
                UpdateMarqueeRaw();
            }
            else
            {
                Invoke(new Action(UpdateMarqueeRaw));
            }
        }

        private void UpdateMarqueeRaw()
        {
            if (!IsActive || !IsMarquee)
            {
                return;
            }

            // Keeps the low 24 bits of the clock ticks, which count in 100 ns units, and scales
            // them to 0 to 100. One sweep therefore takes about 1.68 seconds, and the product
            // stays below int.MaxValue.
            Value = (int)(DateTime.Now.Ticks & 0xFFFFFF) * 100 / 0xFFFFFF;
        }
    }
}
