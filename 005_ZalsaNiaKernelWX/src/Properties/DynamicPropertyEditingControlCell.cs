using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Controls;
using DataGridViewCellStyle = System.Windows.Forms.DataGridViewCellStyle;

namespace ZalsaNia.Kernel.WX.Properties
{
    /// <summary>
    /// Represents a dynamic property edition table cell.
    /// </summary>
    public sealed class DynamicPropertyEditingControlCell : DataGridViewEditingTextBoxCell
    {
        /// <summary>
        /// Together with _controlManager, this is kept consistent only by the PropertyType setter.
        /// </summary>
        private PropertyType _propertyType;
        private IPropertyEditingControlManager _controlManager;

        public DynamicPropertyEditingControlCell()
        {
            // Runs the PropertyType setter so _controlManager is never null once the cell exists;
            // EditType and ValueType depend on it.
            PropertyType = PropertyType.Text; // NOTE: Initialize default type.
        }

        /// <summary>
        /// Gets the <see cref="Type"/> of the control this cell uses.
        /// </summary>
        /// <value>
        /// The control type of the editing control manager of the current property type.
        /// </value>
        public override Type EditType { get => _controlManager.ControlType; }

        /// <summary>
        /// Gets and sets the Property type.
        /// </summary>
        public PropertyType PropertyType
        {
            get { return _propertyType; }
            set
            {
                _propertyType = value;
                // The manager found for the type decides the editor control and the value type;
                // the order here matters because SetEditType reads it.
                _controlManager = PropertyEditingControlManagerStore.FindControlManager(value);
                SetEditType(_controlManager.ControlType);
            }
        }

        /// <summary>
        /// Gets the underlying value property type.
        /// </summary>
        public override Type ValueType { get => _controlManager.ValueType; }

        /// <summary>
        /// Gets the column wher this cell is located.
        /// </summary>
        public DataGridViewEditingColumn Column
        {
            get
            {
                // A cell not yet placed in a column has index -1 and no column.
                if (ColumnIndex == -1)
                    return null;
                else
                    return DataGridView.Columns[ColumnIndex] as DataGridViewEditingColumn;
            }
        }

        /// <summary>
        /// Clones this cell, making sure PropertyType member is
        /// also copied.
        /// </summary>
        /// <returns>A clone of this cell.</returns>
        public override Object Clone()
        {
            // NOTE: We have to also copy the PropertyType member.
            DynamicPropertyEditingControlCell clone = (DynamicPropertyEditingControlCell)base.Clone();
            // Assigned through the setter so the clone also gets its own control manager and edit
            // type, not just the field.
            clone.PropertyType = _propertyType;

            return clone;
        }

        /// <summary>
        /// Gets the formatted value.
        /// </summary>
        /// <param name="value">The value currently stored for the cell.</param>
        /// <param name="rowIndex">The index of the cell's parent row.</param>
        /// <param name="cellStyle">A <see cref="DataGridViewCellStyle"/> in effect for the cell.</param>
        /// <param name="valueTypeConverter">A TypeConverter for the value property.</param>
        /// <param name="formattedValueTypeConverter">A TypeConverter for the formatted value type.</param>
        /// <param name="context">Data error context.</param>
        /// <returns></returns>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // Column is null for a detached cell, so this line throws NullReferenceException in
            // that case.
            IPropertyEditingControl control = Column.EditingControlTemplate as IPropertyEditingControl;

            if (control == null)
            {
                // Without an editing template, the manager itself may act as a control, since the
                // editors implement both interfaces.
                control = _controlManager as IPropertyEditingControl;
                if (control != null)
                {
                    // Loads the value into that shared manager-control first so its formatting can
                    // depend on the loaded state, such as an enumeration's type.
                    _controlManager.InitializeEditingControl(_propertyType, value, control);
                    return control.FormatValue(value);
                }
            }

            if (control == null)
                return null;
            else
                return control.FormatValue(value);
        }

        /// <summary>
        /// Converts the formatted value into a property type.
        /// </summary>
        /// <param name="formattedValue">The formatted value.</param>
        /// <param name="cellStyle">A <see cref="DataGridViewCellStyle"/> in effect for the cell.</param>
        /// <param name="valueTypeConverter">A TypeConverter for the value property.</param>
        /// <param name="formattedValueTypeConverter">A TypeConverter for the formatted value type.</param>
        /// <returns></returns>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            // Parsing goes through the grid's live editing control; outside an edit there is none
            // and the result is null.
            IPropertyEditingControl control = DataGridView.EditingControl as IPropertyEditingControl;
            if (control == null)
                return null;

            return control.ParseValue(formattedValue);
        }

        /// <summary>
        /// Initialize the editing control.
        /// </summary>
        /// <param name="rowIndex">The index of the cell's parent row.</param>
        /// <param name="initialFormattedValue">The formatted value.</param>
        /// <param name="dataGridViewCellStyle">A <see cref="DataGridViewCellStyle"/> in effect for the cell.</param>
        public override void InitializeEditingControl(int rowIndex, Object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Base setup runs first, then the manager loads the cell's stored Value rather than
            // the formatted text.
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            _controlManager.InitializeEditingControl(_propertyType, Value, DataGridView.EditingControl as IPropertyEditingControl);
        }
    }
}
