/*
 * A text cell whose value type and default new-row value are set from outside, whose display text
 * is just the value's ToString, and whose text color depends on read-only state and on whether the
 * grid sits inside a DataGridTreeView. Paint looks for a style of the library's
 * DataGridViewCellStyle type, first on the cell, then on its column, then
 * DataGridViewCellStyle.Current, and takes the read-only or editable fore color from it. Inside a
 * tree view both states use the control edit foreground color instead. EditType returns null, so
 * the cell names no editing control type. Clone copies the two externally set values, and Dispose
 * releases the context menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// DataGridView cell hosting a <see cref="TextBox"/>.
    /// </summary>
    public class DataGridViewTextBoxCell : System.Windows.Forms.DataGridViewTextBoxCell, IDataGridViewCell
    {
        /// <summary>
        /// Stays null until SetValueType is called. ValueType returns this field with no fallback
        /// to the base type.
        /// </summary>
        private Type valueType;
        private object defaultNewRowValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridViewTextBoxCell"/> class.
        /// </summary>
        public DataGridViewTextBoxCell()
            : base()
        {
        }

        /// <summary>
        /// Gets the column owning this cell.
        /// </summary>
        public DataGridViewColumn Column
        {
            get
            {
                // ColumnIndex is -1 for a cell not attached to a column, and then no grid lookup
                // is tried.
                if (ColumnIndex == -1)
                {
                    return null;
                }

                // The as-cast yields null when the grid column is not of the DataGridViewColumn
                // type named here.
                return DataGridView.Columns[ColumnIndex] as DataGridViewColumn;
            }
        }

        /// <summary>
        /// Gets the type of the value hosted by this cell.
        /// </summary>
        public override Type ValueType { get { return valueType; } }

        /// <summary>
        /// Gets the control type hosting this cell.
        /// </summary>
        public override Type EditType { get { return null; } }

        /// <summary>
        /// Gets the default new row value.
        /// </summary>
        public override object DefaultNewRowValue { get { return defaultNewRowValue; } }

        protected override object GetFormattedValue(object value, int rowIndex, ref System.Windows.Forms.DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // The style and converters are ignored. Any non-null value shows its ToString, so 42
            // shows "42", and null stays null.
            if (value is not null)
            {
                return value.ToString();
            }

            return null;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, System.Windows.Forms.DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The cast yields null when the cell's style is not this library's type. The column's
            // default style is tried next, then the shared current style, so defaultCellStyle is
            // not null below.
            var defaultCellStyle = Style as DataGridViewCellStyle;
            if (defaultCellStyle is null)
            {
                var column = Column;
                if (column is not null)
                {
                    defaultCellStyle = column.DefaultCellStyle as DataGridViewCellStyle;
                }

                if (defaultCellStyle is null)
                {
                    defaultCellStyle = DataGridViewCellStyle.Current;
                }
            }

            if (ReadOnly)
            {
                // A grid placed inside a DataGridTreeView uses the control edit foreground color
                // whether the cell is read-only or not.
                if (Tools.SearchControlParentFromType<DataGridTreeView>(DataGridView) is DataGridTreeView)
                {
                    cellStyle.ForeColor = Drawing.Colors.ControlEditForegroundColor;
                }
                else
                {
                    cellStyle.ForeColor = defaultCellStyle.ReadOnlyForeColor;
                }
            }
            else if (Tools.SearchControlParentFromType<DataGridTreeView>(DataGridView) is DataGridTreeView)
            {
                cellStyle.ForeColor = Drawing.Colors.ControlEditForegroundColor;
            }
            else
            {
                cellStyle.ForeColor = defaultCellStyle.EditableForeColor;
            }

            // Only the fore color of the passed cellStyle is changed before the base painter draws
            // the text.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }

        /// <summary>
        /// Returns a copy of this cell.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The cast works because the base clone creates an instance of this runtime type. The
            // two private settings are then copied over.
            var cell = base.Clone() as DataGridViewTextBoxCell;
            cell.SetValueType(valueType);
            cell.SetDefaultNewRowValue(defaultNewRowValue);
            return cell;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ContextMenuStrip is not null)
                {
                    ContextMenuStrip.Dispose();
                    // Setting the menu to null after disposal lets a repeated Dispose skip it.
                    ContextMenuStrip = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the type of the value hosted by this cell.
        /// </summary>
        /// <param name="inValueType"></param>
        public void SetValueType(Type inValueType)
        {
            valueType = inValueType;
        }

        /// <summary>
        /// Sets the default new row value.
        /// </summary>
        /// <param name="inDefaultNewRowValue"></param>
        public void SetDefaultNewRowValue(object inDefaultNewRowValue)
        {
            defaultNewRowValue = inDefaultNewRowValue;
        }
    }
}
