/*
 * A custom-drawn progress bar control that paints a two-pixel border and a gradient fill showing
 * Value against the Minimum to Maximum range. Each resize rebuilds the border outline and the two
 * gradient brushes to fit the client area. Painting draws both border rings and then the whole
 * bar. Setting Value redraws at once, through CreateGraphics, only the strip between the old and
 * new positions, while Minimum and Maximum changes invalidate the whole control. When IsActive is
 * false, OnPaint draws nothing.
 */
namespace ZalsaNia.Deployment.Update.Forms
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	[global::System.Drawing.ToolboxBitmap(typeof(global::System.Windows.Forms.ProgressBar))]
	[global::System.ComponentModel.ToolboxItem(true)]
	public class ProgressBar : UserControl
    {
		private int minimum;
		private int maximum = 100;
		private int value;
		private int step = 1;
		/// <summary>
		/// Eight points tracing the outer border with each corner cut by one pixel; set by
		/// UpdateSize.
		/// </summary>
		private Point[] borderPoints;
		private LinearGradientBrush gradientBrush;
		private LinearGradientBrush gradientbackBrush;
		/// <summary>
		/// Static, so every instance shares these two pens.
		/// </summary>
		private static Pen borderPen = new Pen(new SolidBrush(Color.FromArgb(50, 145, 50)));
		private static Pen borderInnerPen = new Pen(new SolidBrush(Color.FromArgb(224, 223, 227)));

		private bool blackStyle;
		private bool isActive = true;
		public ProgressBar()
        {
            BackColor = Color.White;
            UpdateSize();
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        internal bool IsActive
        {
            get =>
                this.isActive;
            set
            {
                // Refresh repaints at once, and only when the flag actually changes.
                if (this.isActive != value)
                {
                    this.isActive = value;
                    this.Refresh();
                }
            }
        }
        [global::System.ComponentModel.Category("ZalsaNia"), global::System.ComponentModel.Description("Gets or sets the minimum value."), global::System.ComponentModel.DefaultValue(0)]
        public int Minimum
        {
            get =>
                minimum;
            set
            {
                minimum = value;
                Invalidate();
            }
        }

        [global::System.ComponentModel.Category("ZalsaNia"), global::System.ComponentModel.Description("Gets or sets the maximum value."), global::System.ComponentModel.DefaultValue(100)]
        public int Maximum
        {
            get =>
                maximum;
            set
            {
                maximum = value;
                Invalidate();
            }
        }

        [global::System.ComponentModel.Category("ZalsaNia"), global::System.ComponentModel.Description("Gets or sets the current value."), global::System.ComponentModel.DefaultValue(0)]
        public int Value
        {
            get =>
                this.value;
            set
            {
                // Unchanged or out-of-range values are silently ignored rather than clamped: with
                // Value 98, Step 5 and Maximum 100, PerformStep tries 103 and Value stays 98.
                if (this.value != value && value >= minimum && value <= maximum)
                {
                    int oldValue = this.value;
                    this.value = value;
                    if (this.value > oldValue)
                    {
                        // The smaller value is always passed first, so DrawProgress gets an
                        // ordered span to repaint.
                        DrawProgress(CreateGraphics(), oldValue, this.value);
                    }
                    else
                    {
                        DrawProgress(CreateGraphics(), this.value, oldValue);
                    }
                }
            }
        }

        [global::System.ComponentModel.Category("ZalsaNia"), global::System.ComponentModel.Description("Gets or sets the step for incrementing."), global::System.ComponentModel.DefaultValue(1)]
        public int Step
        {
            get =>
                step;
            set =>
                step = value;
        }

        protected override global::System.Drawing.Size DefaultSize =>
            new global::System.Drawing.Size(150, 15);

        /// <summary>
        /// Only UpdateSize reads this flag, so a change shows up after the next resize rebuilds the
        /// brushes.
        /// </summary>
        internal bool BlackStyle
        {
            get =>
                blackStyle;
            set =>
                blackStyle = value;
        }

        public void PerformStep()
        {
            Value += step;
        }

        public void Increment(int inValue)
        {
            Value += inValue;
        }

        protected override void OnSizeChanged(global::System.EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateSize();
        }

        private void UpdateSize()
        {
            // With an empty client area no outline or brushes are built.
            if (Width != 0 && Height != 0)
            {
                Rectangle r = ClientRectangle;
                // Shrinking by one puts the outline on the last pixel column and row, so a 150 by
                // 15 control has corners at x 149 and y 14.
                r.Width--;
                r.Height--;
                borderPoints = new Point[] { new Point(1, 0), new Point(r.Width - 1, 0), new Point(r.Width, 1), new Point(r.Width, r.Height - 1), new Point(r.Width - 1, r.Height), new Point(1, r.Height), new Point(0, r.Height - 1), new Point(0, 1) };
                // Shrinking again makes the brushes cover the area inside the outline.
                r.Width--;
                r.Height--;
                if (blackStyle)
                {
                    gradientbackBrush = new LinearGradientBrush(r, Color.White, Color.White, LinearGradientMode.Vertical);
                    gradientBrush = new LinearGradientBrush(r, Color.FromArgb(90, 90, 90), Color.FromArgb(10, 10, 10), LinearGradientMode.Vertical);
                }
                else
                {
                    gradientbackBrush = new LinearGradientBrush(r, Color.FromArgb(185, 201, 202), Color.FromArgb(254, 254, 254), LinearGradientMode.Vertical);
                    gradientBrush = new LinearGradientBrush(r, Color.FromArgb(100, 160, 200), Color.FromArgb(40, 60, 120), LinearGradientMode.Vertical);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (IsActive)
            {
                e.Graphics.DrawLines(borderPen, borderPoints);
                Rectangle r = ClientRectangle;
                r.X++;
                r.Y++;
                // Minus 3 because DrawRectangle spans Width + 1 pixels, so this ring runs from
                // pixel 1 to pixel Width - 2.
                r.Width = r.Width - 3;
                r.Height = r.Height - 3;
                e.Graphics.DrawRectangle(borderInnerPen, r);
                // Passing Minimum and Maximum redraws both the filled part and the empty part.
                DrawProgress(e.Graphics, Minimum, Maximum);
                // Paint handlers are raised here after the custom drawing.
                RaisePaintEvent(this, e);
            }
        }

        private void DrawProgress(Graphics inGraphics, int inMinimum, int inMaximum)
        {
            // This guard skips an empty span and a zero-width range, which would otherwise divide
            // by zero below.
            if (inMinimum != inMaximum && Maximum != Minimum)
            {
                Rectangle r = ClientRectangle;
                r.X += 2;
                r.Y += 2;
                r.Width -= 4;
                r.Height -= 4;
                // The fill end is scaled by Value over the range width: with a 146-pixel interior,
                // range 0 to 100 and Value 50, cur is 73.
                int cur = (int)Math.Round((float)r.Width * (float)Value / (float)(Maximum - Minimum));
                if (inMinimum <= Value)
                {
                    int szmin = (int)Math.Round((float)r.Width * (float)inMinimum / (float)(Maximum - Minimum));
                    int voffset = 0;
                    // For an odd height such as 11, 5 * 2 = 10 < 11, so the fill is drawn one
                    // pixel taller.
                    if ((r.Height / 2) * 2 < r.Height) // Patch for height%2!=0. 
                        voffset = 1;
                    // This fills from the span start up to the current position with the
                    // foreground gradient.
                    inGraphics.FillRectangle(gradientBrush, r.Left + szmin, r.Top, cur - szmin, r.Height + voffset);
                }
                if (inMaximum >= Value)
                {
                    int szmax = (int)Math.Round((float)r.Width * (float)inMaximum / (float)(Maximum - Minimum));
                    // This fills with the background gradient from the current position to the
                    // span end, clearing any shrunken progress.
                    inGraphics.FillRectangle(gradientbackBrush, r.Left + cur, r.Top, szmax - cur, r.Height);
                }
            }
        }
    }
}
