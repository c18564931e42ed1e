using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.SX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Represents a cell that contains the value of a <see cref="bool" /> object.
    /// </summary>
    public class DataGridViewCheckableCell : System.Windows.Forms.DataGridViewCell, IDataGridViewCheckableCell
    {        
        private object defaultNewRowValue;
        private bool isMouseHovering;
        private bool isRadioButton;

        /// <summary>
        /// Constructs a new instance of the <see cref="DataGridViewCheckableCell" />
        /// class with default settings.
        /// </summary>
        public DataGridViewCheckableCell() : base()
        {
            // No radio button.
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="DataGridViewCheckableCell" />
        /// class with default settings.
        /// </summary>
        /// <param name="inRadioButton"><b>true</b> to draw a radio button; <b>false</b> to draw a check box.</param>
        public DataGridViewCheckableCell(bool inRadioButton) : base()
        {
            isRadioButton = inRadioButton;        
        }
        /// <summary>
        /// Gets or sets the data type of the values in the cell.
        /// </summary>
        public override Type ValueType
        {
            get
            {
                return typeof(bool);
            }

            set
            {
                // Assigning any type throws, even typeof(bool), so the cell type can never be
                // changed after construction.
                throw new ApplicationException("ValueType can only be boolean.");
            }
        }

        /// <summary>
        /// Gets the default value of the cell in the row for new records.
        /// </summary>
        public override object DefaultNewRowValue
        {
            get
            {
                // Stays null until SetDefaultNewRowValue is called, so new rows start with no
                // value, which Checked reads as false.
                return defaultNewRowValue;
            }
        }

        internal bool IsRadioButton
        {
            get
            {
                return isRadioButton;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the control is drawn in the cell.
        /// </summary>
        protected virtual bool DrawsControl
        {
            get
            {
                return true;
            }
        }

        internal bool IsMouseHovering
        {
            get
            {
                return isMouseHovering;
            }
        }

        /// <summary>
        /// Retrieves the value of this row.
        /// </summary>
        /// <param name="rowIndex">The zero-based row index of the cell.</param>
        /// <returns>A <see cref="object" /> which represents the value of this cell.</returns>
        protected override object GetValue(int rowIndex)
        {
            if (rowIndex == -1)
            {
                // Row index -1 denotes a shared row; it always reports false instead of asking the
                // base class for a value.
                return false;
            }

            return base.GetValue(rowIndex);
        }

        /// <summary>
        /// Returns the formatted value of the cell for the specified row index. Raises
        /// the <see cref="System.Windows.Forms.DataGridViewCell.Formatting" /> event.
        /// </summary>
        /// <param name="value">The cell value to be formatted.</param>
        /// <param name="rowIndex">The zero-based row index of the cell.</param>
        /// <param name="cellStyle">The cell style of the cell.</param>
        /// <param name="valueTypeConverter">A <see cref="System.ComponentModel.TypeConverter" /> for
        /// <see cref="object" /> which can format the value. Can be <b>null</b>.</param>
        /// <param name="formattedValueTypeConverter">A <see cref="System.ComponentModel.TypeConverter" />
        /// for <see cref="string" />. Can be <b>null</b>.</param>
        /// <param name="context">A bitwise combination of <see cref="System.Windows.Forms.DataGridViewDataErrorContexts" />
        /// values describing the context.</param>
        /// <returns>The cell value converted to the specified value type.</returns>
        protected override object GetFormattedValue(object value, int rowIndex, ref System.Windows.Forms.DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            if (value == null)
            {
                // A null value formats as an empty string; a bool formats as "True" or "False" by
                // ToString.
                return string.Empty;
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// Paints the cell.
        /// </summary>
        protected override void Paint(Graphics inGraphics, Rectangle inClipBounds, Rectangle inCellBounds,
            int inRowIndex, DataGridViewElementStates inCellState, object inValue,
            object inFormattedValue, string inErrorText, System.Windows.Forms.DataGridViewCellStyle inCellStyle,
            DataGridViewAdvancedBorderStyle inAdvancedBorderStyle, DataGridViewPaintParts inPaintParts)
        {
            // Clear cell
            using (SolidBrush cellBackground = new SolidBrush(((inCellState & DataGridViewElementStates.Selected) != 0) ? inCellStyle.SelectionBackColor : inCellStyle.BackColor))
            {
                // The whole cell is filled first with the selection or normal back color, so the
                // glyph is drawn on a cleared background.
                inGraphics.FillRectangle(cellBackground, inCellBounds);
            }
            
            // Paint the borders.
            PaintBorder(inGraphics, inClipBounds, inCellBounds, inCellStyle, inAdvancedBorderStyle);

            // Draw control
            if (DrawsControl)
            {
                // Subclasses can return false from DrawsControl to show only background and
                // borders; hover changes then cause no repaint.
                DrawControl(inGraphics, inCellBounds);
            }
        }

        internal virtual void DrawControl(Graphics inGraphics, Rectangle inCellBounds)
        {
            // Draw radio button or check box
            if (IsRadioButton)
            {
                RadioButtonState theRadioButtonState;

                // ReadOnly takes priority over hovering, so a read-only cell never shows a hot
                // glyph.
                if (Checked)
                {
                    if (ReadOnly)
                    {
                        theRadioButtonState = RadioButtonState.CheckedDisabled;
                    }
                    else if (isMouseHovering)
                    {
                        theRadioButtonState = RadioButtonState.CheckedHot;
                    }
                    else
                    {
                        theRadioButtonState = RadioButtonState.CheckedNormal;
                    }
                }
                else
                {
                    if (ReadOnly)
                    {
                        theRadioButtonState = RadioButtonState.UncheckedDisabled;
                    }
                    else if (isMouseHovering)
                    {
                        theRadioButtonState = RadioButtonState.UncheckedHot;
                    }
                    else
                    {
                        theRadioButtonState = RadioButtonState.UncheckedNormal;
                    }
                }

                // The radio glyph is centred by offsetting its top-left corner by 6 scaled pixels
                // in each direction; at a scale factor of 1 a 40x20 cell at the origin places it
                // at (14, 4).
                Tools.DrawRadioButton(inGraphics, new Point(inCellBounds.Left + inCellBounds.Width / 2 - DpiHelper.MultiplyByScaleFactor(6),
                    inCellBounds.Top + inCellBounds.Height / 2 - DpiHelper.MultiplyByScaleFactor(6)), theRadioButtonState);
            }
            else
            {
                CheckBoxState theCheckBoxState;

                if (Checked)
                {
                    if (ReadOnly)
                    {
                        theCheckBoxState = CheckBoxState.CheckedDisabled;
                    }
                    else if (isMouseHovering)
                    {
                        theCheckBoxState = CheckBoxState.CheckedHot;
                    }
                    else
                    {
                        theCheckBoxState = CheckBoxState.CheckedNormal;
                    }
                }
                else
                {
                    if (ReadOnly)
                    {
                        theCheckBoxState = CheckBoxState.UncheckedDisabled;
                    }
                    else if (isMouseHovering)
                    {
                        theCheckBoxState = CheckBoxState.UncheckedHot;
                    }
                    else
                    {
                        theCheckBoxState = CheckBoxState.UncheckedNormal;
                    }
                }

                // The glyph size is measured from the unchecked normal state and used for every
                // state, so checked and hot glyphs are placed identically.
                Size theCheckBoxSize = CheckBoxRenderer.GetGlyphSize(inGraphics, CheckBoxState.UncheckedNormal);
                // Centring uses the measured glyph size; a 40x20 cell with a 13x13 glyph places it
                // at (13, 3) relative to the cell, with integer division rounding down.
                Tools.DrawCheckBox(inGraphics, new Point(inCellBounds.Left + (inCellBounds.Width - theCheckBoxSize.Width) / 2,
                    inCellBounds.Top + (inCellBounds.Height - theCheckBoxSize.Height) / 2), theCheckBoxState);
            }
        }

        /// <summary>
        /// Creates an exact copy of this cell.
        /// </summary>
        /// <returns>An <see cref="object" /> which represents the cloned
        /// <see cref="DataGridViewCheckableCell" />.</returns>
        public override object Clone()
        {
            DataGridViewCheckableCell theCell = base.Clone() as DataGridViewCheckableCell;
            // Only the default new-row value is copied here; the radio-button flag and hover state
            // are not copied by this override.
            theCell.defaultNewRowValue = defaultNewRowValue;
            return theCell;
        }
        
        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="DataGridViewCheckableCell" />
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources;
        /// <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The context menu strip is disposed with the cell and then cleared so the reference
            // cannot be used afterwards.
            if (disposing && ContextMenuStrip != null)
            {
                ContextMenuStrip.Dispose();
                ContextMenuStrip = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.DataGridViewCell.MouseEnter" /> event.
        /// </summary>
        /// <param name="rowIndex">The zero-based row index of the cell.</param>
        protected override void OnMouseEnter(int rowIndex)
        {
            base.OnMouseEnter(rowIndex);
            // The flag is set after the base call and before invalidation so the repaint already
            // draws the hot state.
            isMouseHovering = true;

            // Invalidation is skipped when no glyph is drawn or the cell is not attached to a
            // grid.
            if (DrawsControl && DataGridView != null)
            {
                DataGridView.InvalidateCell(this);
            }
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.DataGridViewCell.MouseLeave" /> event.
        /// </summary>
        /// <param name="rowIndex">The zero-based row index of the cell.</param>
        protected override void OnMouseLeave(int rowIndex)
        {
            base.OnMouseLeave(rowIndex);
            isMouseHovering = false;

            if (DrawsControl && DataGridView != null)
            {
                DataGridView.InvalidateCell(this);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the cell is checked.
        /// </summary>
        public virtual bool Checked
        {
            get
            {
                // A missing value reads as unchecked; any non-null value must be a bool or the
                // cast throws.
                if (Value == null)
                {
                    return false;
                }

                return (bool)Value;
            }

            set
            {
                Value = value;
            }
        }
                                
        /// <summary>
        /// Sets the default new row value.
        /// </summary>
        /// <param name="inDefaultNewRowValue">The default new row value.</param>
        public virtual void SetDefaultNewRowValue(object inDefaultNewRowValue)
        {
            defaultNewRowValue = inDefaultNewRowValue;
        }    
    }
}
