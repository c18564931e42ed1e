using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Controls;
using Object = System.Object;

namespace ZalsaNia.Kernel.WX.Properties
{
    /// <summary>
    /// Represents an integer property editing control.
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
    sealed class IntegerPropertyEdit : IntegerEdit, IPropertyEditingControl, IPropertyEditingControlManager
    {
        private IntegerProperty _property;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerPropertyEdit"/> class.
        /// </summary>
        public IntegerPropertyEdit()
        {
            // Simple style keeps the combo box as a plain text entry without a dropdown.
            DropDownStyle = ComboBoxStyle.Simple;

            // Set on the base because this class's PresetsValue setter ignores assignments.
            base.PresetsValue = false;
            Name = "IntegerPropertyEdit";

            // NOTE: Initialize range.
            MinimumValue = int.MinValue;
            // The full int range, so only parsing limits the accepted value.
            MaximumValue = int.MaxValue;
        }

        /// <summary>
        /// Gets whether this control is empty, i.e. its underlying property is null or
        /// has an invalid integer value.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (_property == null)
                    return true;

                // With a property present, emptiness falls back to the base's check of the text.
                return base.IsEmpty;
            }
        }

        /// <summary>
        /// Gets or sets an <see cref="IntegerProperty"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IntegerProperty Property
        {
            get { return _property; }
            set
            {
                if (value == _property)
                    return;

                _property = value;

                // The text is written from the property; ValueChanged is then raised by hand so
                // listeners see the new value.
                if (_property != null)
                    Text = _property.ToString();
                else
                    Text = "";

                OnValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the minimum allowable integer value.
        /// </summary>
        [DefaultValue(int.MinValue)]
        public new int MinimumValue
        {
            get { return base.MinimumValue; }
            set { base.MinimumValue = value; }
        }

        /// <summary>
        /// Gets or sets the maximum allowable integer value.
        /// </summary>
        [DefaultValue(int.MaxValue)]
        public new int MaximumValue
        {
            get { return base.MaximumValue; }
            set { base.MaximumValue = value; }
        }

        /// <summary>
        /// Updates <see cref="Property"> with the content of the edit part.
        /// This method is called when properties that will change the default conversion of <see cref="Text"> are changed.
        /// </summary>
        public override void UpdateValue()
        {
            ((IPropertyEditingControl)this).ValidateProperty();
        }

        /// <summary>
        /// When implemented in a derived class, gets the cell's editing control's value property's type.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Type EditingValueType { get => typeof(IntegerProperty); }

        /// <summary>
        /// When implemented in a derived class, gets or sets the value of the editing control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object EditingValue { get => ParseValue(Text); set => Property = (IntegerProperty)ZalsaNia.Kernel.TX.Properties.Property.MakeClone((IntegerProperty)value); }

        /// <summary>
        /// Returns the formatted string representation of the value property.
        /// </summary>
        /// <param name="inValue">The property to format as a string.</param>
        /// <returns>Property expressed as a string</returns>
        public override object FormatValue(object inValue)
        {
            IntegerProperty property = inValue as IntegerProperty;

            if (property == null)
                return null;

            return property.ToString();
        }

        /// <summary>
        /// Converts a <see cref="System.String"> (formatted as a property) into a property type.
        /// </summary>
        /// <param name="inValue">The property as a string.</param>
        /// <returns>A new <see cref="IntegerProperty">.</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object ParseValue(object inValue)
        {
            // A non-string input throws InvalidCastException; null or non-numeric text such as
            // "12a" yields null, and "-7" gives -7.
            string propertyAsString = (string)inValue;
            if (!int.TryParse(propertyAsString, out int propertyValue))
                return null;

            return new IntegerProperty(propertyValue);
        }

        /// <summary>
        /// Initializes this custom control from an edition template control.
        /// </summary>
        /// <param name="inTemplateControl">The control from which to initialize.</param>
        public override void InitializeFromTemplate(Control inTemplateControl)
        {
            // NOTE: must call base first to set up some base data.
            base.InitializeFromTemplate(inTemplateControl);

            IntegerPropertyEdit template = inTemplateControl as IntegerPropertyEdit;

            // Only checks the template's type; the range is set up by the base call above.
            if (template == null)
                throw new Exception("Template control must inherit from IntegerPropertyEdit.");
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Property"> is used as the initial value.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool PresetsValue
        {
            // Always false, and assignments are ignored, so callers' PresetsValue settings have no
            // effect here.
            get => false;
            set { }
        }

        Property IPropertyEditingControl.Property
        {
            get => Property;
            set => Property = value as IntegerProperty;
        }

        PropertyType IPropertyEditingControl.PropertyType => PropertyType.Integer;

        void IPropertyEditingControl.ValidateProperty()
        {
            // Assigning through the setter rewrites the text from the parsed value, so "007"
            // becomes "7".
            Property = (IntegerProperty)ParseValue(Text);
        }

        // **** IPropertyEditingControlManager ****

        public Type ControlType { get => typeof(IntegerPropertyEdit); }

        public Type ValueType { get => typeof(IntegerProperty); }

        public bool ManagesPropertyType(PropertyType inPropertyType)
        {
            return inPropertyType.TypeId == PropertyTypeId.Integer;
        }

        public void InitializeEditingControl(PropertyType inPropertyType, Object inValue, IPropertyEditingControl ioEditingControl)
        {
            IntegerPropertyEdit editingControl = (IntegerPropertyEdit)ioEditingControl;

            editingControl.PresetsValue = false;

            // A null value keeps whatever text the control already holds.
            if (inValue != null)
            {
                editingControl.Property = (IntegerProperty)inValue;
            }
        }
        
        public IPropertyEditingControl MakeEditingControl(PropertyType inPropertyType, string inFieldName, System.Globalization.CultureInfo inEditingCulture, bool inIsReadOnly)
        {
            IntegerPropertyEdit propertyEditingControl = new IntegerPropertyEdit();

            propertyEditingControl.PresetsValue = false;

            if (inIsReadOnly) propertyEditingControl.Enabled = false;

            return propertyEditingControl;
        }
    }
}
