/*
 * A combo box cell whose editing control type can be swapped through SetEditType, with the new
 * control's settings copied from a template. When the grid's static lookup finds an editing
 * control tied to this cell, formatting and parsing go to that control; otherwise the base combo
 * box conversion runs. InitializeEditingControl lets the base set up the combo first and adjusts
 * its item height. Only when an edit type has been set does it then check the template's type,
 * copy the template into the control, notify the owning grid and push the cell value. Clone
 * carries the edit type, value type and default new-row value into the copy, and Dispose releases
 * the context menu and the template control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// DataGridView cell hosting a <see cref="ComboBox"/>.
    /// </summary>
    public sealed class DataGridViewComboBoxCell : System.Windows.Forms.DataGridViewComboBoxCell, IDataGridViewEditingCell
    {
        private Type valueType;
        /// <summary>
        /// Returned as-is by DefaultNewRowValue. It stays null until SetDefaultNewRowValue is
        /// called, so new rows start empty by default.
        /// </summary>
        private object defaultNewRowValue;
        /// <summary>
        /// The cell owns this template: Dispose disposes it when it is a Control, then clears the
        /// reference.
        /// </summary>
        private IDataGridViewGenericEditingControl editingControlTemplate;
        /// <summary>
        /// Null means the base combo box editing control is used, and InitializeEditingControl
        /// stops after the item height step.
        /// </summary>
        private Type editType;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridViewComboBoxCell"/> class.
        /// </summary>
        public DataGridViewComboBoxCell()
            : base()
        {
            AutoComplete = false;
            FlatStyle = FlatStyle.Flat;
        }

        /// <summary>
        /// Gets the control type hosting this cell.
        /// </summary>
        public override Type EditType
        {
            get
            {
                // Falls back to the base combo box editing control type when no custom type has
                // been set.
                if (editType is not null)
                {
                    return editType;
                }
                return base.EditType;
            }
        }

        /// <summary>
        /// Gets the default new row value.
        /// </summary>
        public override object DefaultNewRowValue { get { return defaultNewRowValue; } }

        protected override object GetFormattedValue(object value, int rowIndex, ref System.Windows.Forms.DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // If the grid has an editing control tied to this cell, that control decides the
            // display text, for example for a custom edit type. The style and converters passed in
            // are then not used.
            var editingControl = ZalsaNia.Kernel.WX.Controls.DataGridView.GetEditingControlForCell(this);
            if (editingControl is not null)
            {
                return editingControl.FormatValue(value);
            }

            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        public override object ParseFormattedValue(object formattedValue, System.Windows.Forms.DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            // Mirrors GetFormattedValue: an editing control tied to this cell turns the text back
            // into a value; otherwise the base parses it.
            var editingControl = ZalsaNia.Kernel.WX.Controls.DataGridView.GetEditingControlForCell(this);
            if (editingControl is not null)
            {
                return editingControl.ParseValue(formattedValue);
            }

            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        public override void InitializeEditingControl(int inRowIndex, object inInitialFormattedValue, System.Windows.Forms.DataGridViewCellStyle inDataGridViewCellStyle)
        {
            base.InitializeEditingControl(inRowIndex, inInitialFormattedValue, inDataGridViewCellStyle);

            // Use a proper height for dark theme items.
            var comboBox = DataGridView.EditingControl as ComboBox;
            // Owner-drawn combo boxes get an item height 7 pixels less than the cell height. For
            // example, a 22-pixel-high cell gives items 15 pixels high.
            if (comboBox is not null
            && comboBox.DrawMode != DrawMode.Normal)
            {
                comboBox.ItemHeight = Size.Height - 7;
            }

            // Without a custom edit type, the base setup and the height step above are all that is
            // needed.
            if (editType is null)
            {
                return;
            }

            var genericControl = DataGridView.EditingControl as IDataGridViewGenericEditingControl;

            var column = (DataGridViewEditingColumn)DataGridView.Columns[ColumnIndex];

            var template = ZalsaNia.Kernel.WX.Controls.DataGridView.GetEditingControlTemplateForCell(this);
            if (template is not null)
            {
                // The template and the live control must be the exact same runtime type, because
                // InitializeFromTemplate copies one into the other. A mismatch throws
                // InvalidDataException.
                if (genericControl.GetType() != template.GetType())
                {
                    throw new InvalidDataException("Editing control type does not match editing control template type.");
                }

                genericControl.InitializeFromTemplate(template as Control);
            }

            var zalsaNiaDataGridView = DataGridView as DataGridView;
            // The grid is notified after the template copy and before the cell value is pushed, so
            // handlers see the template's settings. The cast yields null when the owning grid is
            // not this library's DataGridView, and the ?. then skips the notification.
            zalsaNiaDataGridView?.OnEditingControlInitializedFromCellTemplate(new DataGridViewCellEventArgs(ColumnIndex, RowIndex));

            // A null cell value leaves the control's current editing value unchanged, for example
            // the one copied from the template.
            if (Value is not null)
            {
                genericControl.EditingValue = Value;
            }

            // Used to ask the editing control to not overwrite it's value when the cell is re-displayed on the grid (it can occur when using a filter).
            if (genericControl is IPresettableControl presettableControl)
            {
                presettableControl.PresetsValue = false;
            }
        }

        public override void DetachEditingControl()
        {
            // Clear 'suggest' mode to avoid raising exception after it. 
            if (DataGridView.EditingControl is ComboBox comboBox)
            {
                comboBox.AutoCompleteMode = AutoCompleteMode.None;
            }

            base.DetachEditingControl();
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, System.Windows.Forms.DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // A null formatted value becomes an empty string, so the base painter always receives
            // a string.
            var strFormattedValue = formattedValue is not null ? formattedValue.ToString() : "";

            if (Application.IsUsingDarkTheme)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, strFormattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentBackground);

                // Draw a dark drop down icon.
                var imageSize = SX.Drawing.DpiHelper.MultiplyByScaleFactor(17);
                // The arrow is drawn by the system combo renderer into an off-screen bitmap as
                // high as the cell. The bitmap's colors are then inverted to turn the normal-style
                // button dark.
                using var image = new Bitmap(imageSize, Size.Height);
                using (var imageGraphics = Graphics.FromImage(image))
                {
                    ComboBoxRenderer.DrawDropDownButton(imageGraphics, new Rectangle(0, 0, imageSize, Size.Height), System.Windows.Forms.VisualStyles.ComboBoxState.Normal);
                }
                SX.Drawing.Bitmap.InvertColors(image);
                // The button image is placed flush against the right edge of the cell, at its top.
                graphics.DrawImageUnscaled(image, cellBounds.X + cellBounds.Width - imageSize, cellBounds.Y);
                // The frame around the arrow uses the cell height minus one for both its width and
                // its height.
                graphics.DrawRectangle(Drawing.Renderer.DialogBorderPen, new Rectangle(cellBounds.X + cellBounds.Width - imageSize, cellBounds.Y, cellBounds.Height - 1, cellBounds.Height - 1));
            }
            else
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, strFormattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            }
        }

        /// <summary>
        /// Returns a copy of this cell.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The private edit type, value type and default value are copied to the clone through
            // the setters. ValueType here is the inherited property.
            var cell = base.Clone() as DataGridViewComboBoxCell;
            cell.SetEditType(EditType);
            cell.SetValueType(ValueType);
            cell.SetDefaultNewRowValue(DefaultNewRowValue);
            return cell;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Context menu and template are cleared after disposal, so a second Dispose call
                // finds null and skips them.
                if (ContextMenuStrip is not null)
                {
                    ContextMenuStrip.Dispose();
                    ContextMenuStrip = null;
                }

                if (EditingControlTemplate is Control editingControlTemplateControl)
                {
                    editingControlTemplateControl.Dispose();
                    EditingControlTemplate = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets the editing control template.
        /// </summary>
        public IDataGridViewGenericEditingControl EditingControlTemplate
        {
            get => editingControlTemplate;
            set
            {
                editingControlTemplate = value;
            }
        }

        /// <summary>
        /// Sets the type hosting this cell.
        /// </summary>
        /// <param name="inEditType"></param>
        public void SetEditType(Type inEditType)
        {
            editType = inEditType;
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
