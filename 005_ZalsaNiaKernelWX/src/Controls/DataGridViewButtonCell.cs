/*
 * A button cell that raises its own Click event when clicked with the mouse, and that paints in
 * flat dialog colors when the application uses the dark theme. In dark theme the cell background
 * and border are drawn first, and then the base painter draws the button content over them. After
 * a click the cell is put through the grid's commit cycle: it is marked dirty, the edit is ended,
 * and the dirty mark is cleared.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// DataGridView cell representing a button.
    /// </summary>
    public class DataGridViewButtonCell : System.Windows.Forms.DataGridViewButtonCell
    {
        /// <summary>
        /// Occurs when the button is clicked.
        /// </summary>
        public event EventHandler Click;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridViewButtonCell"/> class.
        /// </summary>
        public DataGridViewButtonCell()
            : base()
        {
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, System.Windows.Forms.DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (Application.IsUsingDarkTheme)
            {
                graphics.FillRectangle(Drawing.Renderer.ControlEditBackgroundBrush, cellBounds);
                graphics.DrawRectangle(Drawing.Renderer.DialogBorderPen, cellBounds);
                // These assignments change the cell's own Style and FlatStyle, not the cellStyle
                // argument, so they stay in place after this paint call.
                FlatStyle = FlatStyle.Flat;
                Style.BackColor = Drawing.Colors.DialogBackColor;
                Style.ForeColor = Drawing.Colors.DialogTextColor;
                // Only the selected text color is changed for selected cells; other colors stay
                // the same as for unselected cells.
                if ((elementState & DataGridViewElementStates.Selected) > 0)
                {
                    Style.SelectionForeColor = Drawing.Colors.DialogSelectedTextColor;
                }
                // ContentBackground is masked out of paintParts so the base painter does not cover
                // the rectangle that was filled above.
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentBackground);
            }
            else
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            }
        }

        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            // A cell not attached to a grid has nothing to commit into, so no Click is raised.
            if (DataGridView is null)
            {
                return;
            }

            base.OnMouseClick(e);
            Click?.Invoke(this, EventArgs.Empty);
            // The cell is marked dirty and then the edit is ended so the grid commits it. The
            // dirty flag is then reset so the grid does not keep the cell pending.
            DataGridView.NotifyCurrentCellDirty(true);
            DataGridView.EndEdit();
            DataGridView.NotifyCurrentCellDirty(false);
        }
    }
}
