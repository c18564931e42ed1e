using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Properties
{
    /// <summary>
    /// Represents an enumeration property editing control.
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
    public sealed class EnumerationPropertyEdit : ZalsaNia.Kernel.WX.Controls.ComboBox, IPropertyEditingControl, IPropertyEditingControlManager
    {
        private EnumerationProperty _property;
        private EnumerationPropertyType _propertyType;

        /// <summary>
        /// Cleared while the selection is set from code, so that change is not read back into the
        /// property.
        /// </summary>
        private bool _isSensitiveToSelectedIndexChange = true;

        /// <summary>
        /// Underlying values listed here are left out of the items; a null list means none are
        /// skipped.
        /// </summary>
        private IntList _skippedValues = new IntList();

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumerationPropertyEdit"/> class.
        /// </summary>
        public EnumerationPropertyEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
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

                // A property whose value is not among the shown items leaves no selection and
                // counts as empty.
                return (SelectedItem == null);
            }
        }

        /// <summary>
        /// Gets or sets an <see cref="EnumerationProperty"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EnumerationProperty Property
        {
            get { return _property; }
            set
            {
                if (value == _property)
                    return;

                // A property arriving before any type picks its type by the enumeration guid, so
                // the items exist before selecting.
                if (_propertyType == null && value != null)
                    PropertyType = EnumerationPropertyType.SearchEnumerationType(value.EnumGuid);

                _property = value;
                // The field is set before selecting so UpdateSelectedItem sees the new property.
                UpdateSelectedItem();
            }
        }

        /// <summary>
        /// Gets or sets an <see cref="EnumerationPropertyType"/>. Populates the controls from the
        /// values defined in the type.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EnumerationPropertyType PropertyType
        {
            get { return _propertyType; }
            set
            {
                if (value == _propertyType)
                    return;

                // Setting the type rebuilds the items and replaces the property with the type's
                // default, dropping any earlier value; a null type throws at MakeDefault.
                _propertyType = value;
                UpdateItems();
                Property = value.MakeDefault() as EnumerationProperty;
            }
        }

        /// <summary>
        /// Gets or sets the enumeration value to skipped.
        /// </summary>
        public IntList SkippedValues
        {
            // Changing the list's contents in place does not rebuild the items; only assigning the
            // property does.
            get { return _skippedValues; }
            set
            {
                _skippedValues = value;
                UpdateItems();
            }
        }

        /// <summary>
        /// Updates the items of the combo box.
        /// </summary>
        private void UpdateItems()
        {
            // Cleared first so a null type leaves an empty list.
            Items.Clear();

            if (_propertyType == null)
                return;

            foreach (var localizedValue in _propertyType.EnumerationLocalizedValues)
            {
                // Items keep the type's order, minus skipped values.
                if (_skippedValues == null || !_skippedValues.Contains(localizedValue.UnderlyingValue))
                    Items.Add(localizedValue);
            }
        }

        /// <summary>
        /// Updates the selected item using the current property stored in the control.
        /// </summary>
        public void UpdateSelectedItem()
        {
            try
            {
                _isSensitiveToSelectedIndexChange = false;

                if (_property == null)
                {
                    SelectedIndex = -1;
                    return;
                }

                // The index is looked up in the full value list, not the shown items, so when
                // values are skipped the index can point at a different item or past the end.
                SelectedIndex = _propertyType.EnumerationLocalizedValues.IndexOf(_property.Value);
            }
            finally
            {
                // Restored in finally so an exception while selecting does not leave the control
                // deaf to later user changes.
                _isSensitiveToSelectedIndexChange = true;
            }
        }

        /// <summary>
        /// When implemented in a derived class, gets the cell's editing control's value property's type.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Type EditingValueType { get => typeof(EnumerationProperty); }

        /// <summary>
        /// When implemented in a derived class, gets or sets the value of the editing control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object EditingValue { get => ParseValue(Text); set => Property = (EnumerationProperty)ZalsaNia.Kernel.TX.Properties.Property.MakeClone((EnumerationProperty)value); }

        /// <summary>
        /// When implemented in a derived class, gets the <see cref="Type"/> of the cell used
        /// when this editing control is displayed in <see cref="DataGridView"> cell.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Type CellType { get => typeof(DynamicPropertyEditingControlCell); }

        /// <summary>
        /// Returns the formatted string representation of the value property.
        /// </summary>
        /// <param name="inValue">The property to format as a string.</param>
        /// <returns>Property expressed as a string</returns>
        public override object FormatValue(object inValue)
        {
            EnumerationProperty property = inValue as EnumerationProperty;

            if (property == null)
                return null;

            return property.ToString();
        }

        /// <summary>
        /// Converts a <see cref="System.String"> (formatted as a property) into a property type.
        /// </summary>
        /// <param name="inValue">The property as a string.</param>
        /// <returns>A new <see cref="EnumerationProperty">.</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object ParseValue(object inValue)
        {
            // A non-string or null input gives null instead of throwing.
            string propertyAsString = inValue as string;
            if (propertyAsString == null)
                return null;

            // -1 marks no match, so an enumeration value whose underlying value is -1 cannot be
            // parsed.
            int underlyingValue = -1;
            for (int i = 0; i < _propertyType.EnumerationLocalizedValues.Count; i++)
            {
                EnumerationValue value = _propertyType.EnumerationLocalizedValues[i];
                // Compared to the displayed text with ordinal case-sensitive equality; the first
                // match wins.
                if (value.ValueText == propertyAsString)
                {
                    underlyingValue = value.UnderlyingValue;
                    break;
                }
            }

            if (underlyingValue != -1)
            {
                EnumerationProperty property = new EnumerationProperty(_propertyType.EnumerationGuid, underlyingValue);
                return property;
            }

            return null;
        }

        /// <summary>
        /// Initializes this custom control from an edition template control.
        /// </summary>
        /// <param name="inTemplateControl">The control from which to initialize.</param>
        public override void InitializeFromTemplate(Control inTemplateControl)
        {
            // NOTE: Must call base first to set up the basic data.
            base.InitializeFromTemplate(inTemplateControl);

            EnumerationPropertyEdit template = inTemplateControl as EnumerationPropertyEdit;

            if (template == null)
                throw new Exception("Template control must inherit from EnumerationPropertyEdit.");

            // Copies the template's type, which also rebuilds the items and resets the property to
            // its default.
            PropertyType = template.PropertyType;
        }

        /// <summary>
        /// Raises the <see cref="ComboBox.SelectedIndexChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the
        /// event data.</param>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Only user-driven selection changes rebuild the property; base runs afterwards so
            // handlers see the updated Property.
            if (_isSensitiveToSelectedIndexChange)
                ((IPropertyEditingControl)this).ValidateProperty();

            base.OnSelectedIndexChanged(e);
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Property"> is used as the initial value.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool PresetsValue { get => false; set { } }

        Property IPropertyEditingControl.Property
        {
            get => Property;
            set => Property = value as EnumerationProperty;
        }

        PropertyType IPropertyEditingControl.PropertyType => _propertyType;

        void IPropertyEditingControl.ValidateProperty()
        {
            // Update underlying integer value index.
            if (SelectedItem == null)
            {
                _property = null;
            }
            else
            {
                EnumerationValue enumerationValue = SelectedItem as EnumerationValue;
                // Without a type there is no guid for the property, so it is cleared.
                if ( _propertyType != null )
                    _property = new EnumerationProperty( _propertyType.EnumerationGuid, enumerationValue.UnderlyingValue );
                else
                    _property = null;
            }
        }

        // **** IPropertyEditingControlManager ****

        public Type ControlType { get => typeof(EnumerationPropertyEdit); }

        /// <summary>
        /// Gets the underlying value property type this editing control manages.
        /// </summary>
        public Type ValueType { get => typeof(EnumerationProperty); }

        /// <summary>
        /// Indicates if this property editing control manages the editing for
        /// the specified property type.
        /// </summary>
        /// <param name="inPropertyType">The property type to check against.</param>
        /// <returns><see langword="true"/> if this property editing control manages
        /// the editing for the specified property type, <see langword="false"/> otherwise.</returns>
        public bool ManagesPropertyType(PropertyType inPropertyType)
        {
            return inPropertyType.TypeId == PropertyTypeId.Enumeration;
        }

        public void InitializeEditingControl(PropertyType inPropertyType, object inValue, IPropertyEditingControl ioEditingControl)
        {
            EnumerationPropertyEdit editingControl = (EnumerationPropertyEdit)ioEditingControl;

            editingControl.PresetsValue = false;
            // The type is set before the value, because setting the type resets the property to
            // its default.
            editingControl.PropertyType = (EnumerationPropertyType)inPropertyType;

            if ( inValue != null)
            {
                editingControl.Property = (EnumerationProperty)inValue;
            }
        }

        public IPropertyEditingControl MakeEditingControl(PropertyType inPropertyType, string inFieldName, System.Globalization.CultureInfo inEditingCulture, bool inIsReadOnly)
        {
            EnumerationPropertyType editingPropertyType = (EnumerationPropertyType)inPropertyType;

            EnumerationPropertyEdit propertyEditingControl = new EnumerationPropertyEdit();
            // The type is set at creation so the items exist before any value arrives.
            propertyEditingControl.PropertyType = editingPropertyType;
            propertyEditingControl.PresetsValue = false;

            if (inIsReadOnly) propertyEditingControl.Enabled = false;

            return propertyEditingControl;
        }
    }
}
