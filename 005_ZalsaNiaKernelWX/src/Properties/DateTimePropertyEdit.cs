using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Properties
{
    /// <summary>
    /// Represents a date time property editing control.
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
    public sealed class DateTimePropertyEdit : ZalsaNia.Kernel.WX.Controls.DateTimePicker, IPropertyEditingControl, IPropertyEditingControlManager
    {
        /// <summary>
        /// Set only through the Property setter, which keeps the picker's Value in step with it.
        /// </summary>
        private DateTimeProperty _property;

        public DateTimePropertyEdit()
        {
            BackColor = Colors.DialogBackColor;
            ForeColor = Colors.DialogTextColor;

            // Format
            Format = DateTimePickerFormat.Short;
        }

        /// <summary>
        /// Gets or sets a <see cref="DateTimeProperty"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTimeProperty Property
        {
            get { return _property; }
            set
            {
                // Same instance means nothing changes, so the picker's Value is not reassigned.
                if (value == _property)
                    return;

                _property = value;

                // A null property shows DateTime.MinValue, because the picker always holds some
                // date rather than an empty value.
                if (_property == null)
                    Value = DateTime.MinValue;
                else
                    Value = _property.Value;
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.Validated"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the
        /// event data.</param>
        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            // Builds a new property from the picked date with date-only formatting, so any
            // time-of-day format the previous property carried is dropped after the control is
            // validated.
            Property = new DateTimeProperty(new DateTimeWithFormat(Value, new DateTimeFormat(DateTimeFormatFlags.Date)));
        }

        /// <summary>
        /// When implemented in a derived class, gets the cell's editing control's value property's type.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Type EditingValueType { get => typeof(DateTimeProperty); }

        /// <summary>
        /// When implemented in a derived class, gets or sets the value of the editing control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object EditingValue { get => ParseValue(Text); set => Property = (DateTimeProperty)ZalsaNia.Kernel.TX.Properties.Property.MakeClone((DateTimeProperty)value); }

        /// <summary>
        /// Returns the formatted string representation of the value property.
        /// </summary>
        /// <param name="inValue">The property to format as a string.</param>
        /// <returns>Property expressed as a string</returns>
        public override object FormatValue(object inValue)
        {
            // Anything that is not a DateTimeProperty, null included, formats as null rather than
            // throwing.
            DateTimeProperty property = inValue as DateTimeProperty;

            if (property == null)
                return null;

            return property.ToString();
        }

        /// <summary>
        /// Converts a <see cref="System.String"> (formatted as a property) into a property type.
        /// </summary>
        /// <param name="inValue">The property as a string.</param>
        /// <returns>A new <see cref="ZalsaNia.Kernel.TX.Properties.DateTimeProperty">.</returns>
        public override object ParseValue(object inValue)
        {
            // A non-string input throws InvalidCastException here; a null string only fails
            // TryParse and gives null.
            string propertyAsString = (string)inValue;
            // Text that does not parse as a date yields null, so callers must accept a null
            // property.
            if (!DateTime.TryParse(propertyAsString, out DateTime propertyValue))
                return null;

            return new DateTimeProperty(new DateTimeWithFormat(propertyValue, new DateTimeFormat(DateTimeFormatFlags.Date)));
        }

        /// <summary>
        /// Initializes this custom control from an edition template control.
        /// </summary>
        /// <param name="inTemplateControl">The control from which to initialize.</param>
        public override void InitializeFromTemplate(Control inTemplateControl)
        {
            // Only checks the template's type; no setting is copied from it.
            DateTimePropertyEdit template = inTemplateControl as DateTimePropertyEdit;

            if (template == null)
                throw new Exception("Template control must inherit from DateTimePropertyEdit.");
        }

        Property IPropertyEditingControl.Property
        {
            get => Property;
            set => Property = value as DateTimeProperty;
        }

        PropertyType IPropertyEditingControl.PropertyType => PropertyType.DateTime;

        void IPropertyEditingControl.ValidateProperty()
        {
            // Unparseable text sets Property to null, and the picker then shows DateTime.MinValue.
            Property = (DateTimeProperty)ParseValue(Text);
        }

        // **** IPropertyEditingControlManager ****

        public Type ControlType { get => typeof(DateTimePropertyEdit); }

        public Type ValueType { get => typeof(DateTimeProperty); }

        public bool ManagesPropertyType(PropertyType inPropertyType)
        {
            // Matches on the type id only, so every DateTime property type is handled by this one
            // editor.
            return inPropertyType.TypeId == PropertyTypeId.DateTime;
        }

        public void InitializeEditingControl(PropertyType inPropertyType, object inValue, IPropertyEditingControl ioEditingControl)
        {
            DateTimePropertyEdit editingControl = (DateTimePropertyEdit)ioEditingControl;

            // A null value leaves whatever date the control already holds.
            if (inValue != null)
            {
                editingControl.Property = (DateTimeProperty)inValue;
            }
        }

        public IPropertyEditingControl MakeEditingControl(PropertyType inPropertyType, string inFieldName, System.Globalization.CultureInfo inEditingCulture, bool inIsReadOnly)
        {
            DateTimePropertyEdit propertyEditingControl = new DateTimePropertyEdit();

            // Cleared so the cell's value is applied through InitializeEditingControl rather than
            // preset by the control.
            propertyEditingControl.PresetsValue = false;

            if (inIsReadOnly) propertyEditingControl.Enabled = false;

            return propertyEditingControl;
        }
    }
}
