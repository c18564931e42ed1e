/*
 * Shows one BaseUpdate's notes button as a grid cell: the cell's bitmap value is drawn as an icon
 * on a plain background. Mouse enter and leave toggle a hover flag and ask the grid to repaint the
 * cell, and Paint reads that flag to draw a highlight behind the icon. Paint draws everything into
 * a cell-sized bitmap first, then copies it onto the grid.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Deployment.Update.Updates;

namespace ZalsaNia.Deployment.Update.Forms
{
    class DataGridViewUpdatesNotesCell : DataGridViewImageCell
    {
        BaseUpdate update;
        /// <summary>
        /// Set only while the pointer is over the cell and the column is writable; Paint uses it to
        /// decide whether to draw the highlight.
        /// </summary>
        bool isHovered;

        public DataGridViewUpdatesNotesCell(BaseUpdate inUpdate)
        {
            update = inUpdate;

            Style.BackColor = Color.White;

            ToolTipText = Resources.Manager.GetString("Show Updates Notes");
        }

        public BaseUpdate Update
        {
            get { return update; }
        }

        protected override void OnMouseEnter(int rowIndex)
        {
            base.OnMouseEnter(rowIndex);

            // Read-only columns get no highlight, so the method returns before the flag is set or
            // a repaint is requested.
            if (OwningColumn.ReadOnly)
            {
                return;
            }

            isHovered = true;
            DataGridView.InvalidateCell(this);
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            base.OnMouseLeave(rowIndex);
            // This is cleared without checking ReadOnly, so leaving the cell always removes the
            // highlight.
            isHovered = false;
            DataGridView.InvalidateCell(this);
        }

        protected override void Paint(
            Graphics inGraphics,
            Rectangle inClipBounds,
            Rectangle inCellBounds,
            int inRowIndex,
            DataGridViewElementStates inElementState,
            object inValue,
            object inFormattedValue,
            string inErrorText,
            DataGridViewCellStyle inCellStyle,
            DataGridViewAdvancedBorderStyle inAdvancedBorderStyle,
            DataGridViewPaintParts inPaintParts)
        {
            // The bitmap's origin is the cell's top-left corner, so all drawing below uses
            // cell-relative coordinates starting at 0,0.
            Bitmap bitmap = new Bitmap(inCellBounds.Width, inCellBounds.Height);
            Graphics graphics = Graphics.FromImage(bitmap);

            Rectangle rect = new Rectangle(
                0,
                0,
                inCellBounds.Width,
                inCellBounds.Height);

            using (Brush brush = new SolidBrush(Style.BackColor))
            {
                graphics.FillRectangle(brush, rect);
            }

            Bitmap button = Value as Bitmap;
            if (button != null)
            {
                if (isHovered)
                {
                    // The highlight covers only a square at the left edge with the cell's height
                    // as its side, e.g. a 120x24 cell gets a 24x24 square.
                    rect.Width = rect.Height;

                    Tools.DrawSelectedBackground(
                        graphics,
                        rect,
                        Style.BackColor);
                }

                // The same offset is used on both axes, which centres the icon vertically and
                // indents it equally from the left, e.g. a 24-pixel-high cell with a 16-pixel icon
                // puts it at 4,4.
                int x = (inCellBounds.Height - button.Height) / 2;
                int y = x;

                // If the grid is disabled or the column is read-only, the icon is drawn greyed
                // instead.
                if (DataGridView.Enabled && !OwningColumn.ReadOnly)
                {
                    graphics.DrawImageUnscaled(button, y, x);
                }
                else
                {
                    ControlPaint.DrawImageDisabled(graphics, button, y, x, Style.BackColor);
                }
            }

            inGraphics.DrawImageUnscaled(bitmap, inCellBounds.Left, inCellBounds.Top);
            graphics.Dispose();
        }
    }
}
