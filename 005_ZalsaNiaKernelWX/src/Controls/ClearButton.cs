/*
 * Draws a clear glyph in a square at the right edge of the control and raises OnClear when that
 * square is clicked. A size change calls UpdateControls, which sets the square's bounds from the
 * height, picks a bitmap size tier, and requests a repaint. OnPaint then draws the bitmap, adding
 * a highlighted background when hovered and a greyed image when disabled. Mouse move and leave
 * switch the hover state and tooltip, repainting only when the state actually changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
    [ToolboxBitmap(typeof(Button)), ToolboxItem(true)]
    public class ClearButton : UserControl
    {
        #region Events and delegates
        [Category("ZalsaNia"),Description("This event is raised when the button is clicked and the clear must be proceeded.")]
        public event EventHandler OnClear;
        #endregion
        
        #region Fields
        private Bitmap clearButtonBitmap;
        private Rectangle clearButtonBounds;
        /// <summary>
        /// Hover state; while it is ItemState.None, OnPaint draws no background behind the glyph.
        /// </summary>
        private ItemState clearButtonState;
        #endregion fields
        #region Constructor
        public ClearButton()
        {
            InitializeComponent();
        }
        #endregion Constructor
        #region properties
        internal Rectangle ClearButtonBounds
        {
            get { return clearButtonBounds; }
            set { clearButtonBounds = value; }
        }
        internal Bitmap ClearButtonBitmap
        {
            get { return clearButtonBitmap; }
            set { clearButtonBitmap = value; }
        }
        private ItemState ClearButtonState
        {
            get { return clearButtonState; }
            set { clearButtonState = value; }
        }
        #endregion properties
        #region Overrides
        protected override void OnPaint(PaintEventArgs e)
        {
            // Until UpdateControls has produced a bitmap (and it never does in design mode),
            // nothing is drawn.
            if (clearButtonBitmap == null)
                return;
            
            int imageSize = clearButtonBitmap.Width;
            // Offset that centres the image in the square of side Height, both vertically and,
            // added to Left, horizontally; e.g. Height 30 with a 24px image gives 3.
            int imageCenterion = (Height - imageSize) / 2;           
            if (Enabled)
            {
                if (ClearButtonState != ItemState.None)
                    Drawing.Renderer.DrawActiveItemBackground(e.Graphics, clearButtonBounds, ClearButtonState);
                e.Graphics.DrawImageUnscaled(clearButtonBitmap, clearButtonBounds.Left + imageCenterion, imageCenterion, imageSize, imageSize);
            }
            else
                ControlPaint.DrawImageDisabled(e.Graphics, clearButtonBitmap, clearButtonBounds.Left + imageCenterion, imageCenterion, BackColor);
            base.RaisePaintEvent(this, e);
        }
        protected override void OnMouseEnter(EventArgs e)
        {
            // MouseEnter carries no location, so the cursor's screen position is converted to
            // client coordinates before testing the glyph bounds.
            if (clearButtonBounds.Contains(PointToClient(Cursor.Position)))
                ToolTipText = SX.ResourceDictionary.GetString(typeof(Resources), "Clear");
            base.OnMouseEnter(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (clearButtonBounds.Contains(e.Location))
            {
                // Repaint and the tooltip update happen only on the transition into Hot, not on
                // every move inside the square.
                if (ClearButtonState != ItemState.Hot)
                {
                    ClearButtonState = ItemState.Hot;
                    Invalidate(false);
                    ToolTipText = SX.ResourceDictionary.GetString(typeof(Resources), "Clear");
                }
            }
            else if (ClearButtonState != ItemState.None)
            {
                ClearButtonState = ItemState.None;
                Invalidate(false);
            }
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if(ClearButtonState != ItemState.None)
            {
                ClearButtonState = ItemState.None;
                Invalidate(false);
            }
            // The tooltip is cleared whenever the pointer leaves, even if no hover state was set.
            ToolTipText = null;
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateControls();
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            
            // Clicks outside the glyph square are ignored; the mouse event args are passed as the
            // handler's EventArgs.
            if (clearButtonBounds.Contains(e.Location))
                OnClear?.Invoke(this, e);
        }
        #endregion

        #region inner functions
        internal virtual void UpdateControls()
        {
            // Skipped in the designer, so no bitmap is created there and OnPaint draws nothing.
            if (DesignMode)
                return;
            Size newButtonSize;
            // Height picks the bitmap tier: e.g. Height 30 gives 24x24, Height 40 gives 32x32;
            // given MaximumSize 52, the 48x48 tier needs a height of exactly 52.
            if (Height < 28)
                newButtonSize = new Size(16, 16);
            else if (Height < 36)
                newButtonSize = new Size(24, 24);
            else if (Height < 52)
                newButtonSize = new Size(32, 32);
            else
                newButtonSize = new Size(48, 48);

            SuspendLayout();
            // The glyph square sits flush with the right edge with side Height; at the default
            // 48x48 size it covers the whole control.
            clearButtonBounds = new Rectangle(Width - Height, 0, Height, Height);
            ResumeLayout(true);  
                       
            // A new bitmap is requested only when none exists yet or the size tier changed, so
            // resizes within one tier keep the existing bitmap.
            if (ClearButtonBitmap == null || newButtonSize != ClearButtonBitmap.Size)
            {
                ClearButtonBitmap = Tools.GetClearButtonBitmap(newButtonSize);
            }
            Invalidate(false);
        }
        #endregion inner functions
        #region Disposing
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Disposing
        #region Initialisation
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ClearButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MaximumSize = new System.Drawing.Size(52, 52);
            this.MinimumSize = new System.Drawing.Size(16, 16);
            this.Name = "ClearButton";
            this.Size = new System.Drawing.Size(48, 48);
            this.ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components;
        
        #endregion Initialisation
    }
}
