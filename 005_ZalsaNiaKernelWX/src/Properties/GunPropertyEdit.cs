/*
 * Edits a gun value by keeping a GunProperty in step with the nullable Value of the GunEdit base.
 * Setting Property pushes the property's value into the control. Validation, whether from
 * OnValidated or the interface's ValidateProperty, rebuilds the property from Value. The class
 * also acts as its own control manager: MakeEditingControl creates fresh instances and
 * InitializeEditingControl loads a value into one, with both turning PresetsValue off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Properties
{
    /// <summary>
    /// Represents an gun property editing control.
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
    public sealed class GunPropertyEdit : GunEdit, IPropertyEditingControl, IPropertyEditingControlManager
    {
        /// <summary>
        /// Null when the control holds no value; validation replaces it with a new instance instead
        /// of changing the existing one.
        /// </summary>
        private GunProperty _property;

        /// <summary>
        /// Initializes a new instance of the <see cref="GunPropertyEdit"/> class.
        /// </summary>
        public GunPropertyEdit()
        {
            Name = "GunPropertyEdit";
        }

        /// <summary>
        /// Forwards to the base color; the attributes keep it out of the property grid and out of
        /// designer-generated code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get => base.BackColor;
            set => base.BackColor = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get => base.ForeColor;
            set => base.ForeColor = value;
        }

        /// <summary>
        /// Gets or sets a <see cref="GunProperty"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GunProperty Property
        {
            get { return _property; }
            set
            {
                // Reference comparison: setting the same instance again skips the refresh, while a
                // different instance with an equal value still rewrites Value.
                if (value == _property)
                    return;

                _property = value;
                UpdateContentWithProperty();
            }
        }

        private void UpdateContentWithProperty()
        {
            // A null property clears the control by setting Value to null rather than to any
            // default gun.
            if (_property == null)
                Value = null;
            else
                Value = _property.Value;
        }

        private void UpdatePropertyWithContent()
        {
            // Value is nullable, so an empty control turns Property into null after validation.
            if (Value.HasValue)
                _property = new GunProperty(Value.Value);
            else
                _property = null;
        }

        /// <summary>
        /// Raises the <see cref="Control.Validated"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the
        /// event data.</param>
        protected override void OnValidated(EventArgs e)
        {
            // Base runs first so Value reflects the finished edit before the property is rebuilt
            // from it.
            base.OnValidated(e);
            ((IPropertyEditingControl)this).ValidateProperty();
        }

        /// <summary>
        /// Returns the formatted string representation of the value property.
        /// </summary>
        /// <param name="inValue">The property to format as a string.</param>
        /// <returns>Property expressed as a string</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object FormatValue(object inValue)
        {
            // Null formats as an empty string; a non-null value that is not a GunProperty makes
            // the cast below throw.
            if (inValue == null)
                return string.Empty;

            var gunProperty = (GunProperty)inValue;
            return gunProperty.ToString();
        }

        Property IPropertyEditingControl.Property
        {
            get => Property;
            // Any non-gun property becomes null through the as cast, which clears the control.
            set => Property = value as GunProperty;
        }

        PropertyType IPropertyEditingControl.PropertyType => PropertyType.Gun;

        void IPropertyEditingControl.ValidateProperty()
        {
            UpdatePropertyWithContent();
        }

        // **** IPropertyEditingControlManager ****

        public Type ControlType { get => typeof(GunPropertyEdit); }

        public Type ValueType { get => typeof(GunProperty); }

        public bool ManagesPropertyType(PropertyType inPropertyType)
        {
            return inPropertyType.TypeId == PropertyTypeId.Gun;
        }

        public void InitializeEditingControl(PropertyType inPropertyType, object inValue, IPropertyEditingControl ioEditingControl)
        {
            // Direct cast: passing an editing control of another type throws InvalidCastException.
            GunPropertyEdit editingControl = (GunPropertyEdit)ioEditingControl;

            editingControl.PresetsValue = false;

            // A null value leaves the control's current property untouched, so a reused control
            // keeps its earlier content.
            if (inValue != null)
            {
                editingControl.Property = (GunProperty)inValue;
            }
        }

        /// <summary>
        /// Property type, field name and culture are not used; only the read-only flag changes the
        /// result, by disabling the control.
        /// </summary>
        public IPropertyEditingControl MakeEditingControl(PropertyType inPropertyType, string inFieldName, System.Globalization.CultureInfo inEditingCulture, bool inIsReadOnly)
        {
            GunPropertyEdit propertyEditingControl = new GunPropertyEdit();

            propertyEditingControl.PresetsValue = false;

            if (inIsReadOnly) propertyEditingControl.Enabled = false;

            return propertyEditingControl;
        }
    }
}
