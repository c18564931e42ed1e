/*
 * Edits a user enumeration property through an owner-drawn drop-down list of localized enumeration
 * values, and serves both as the factory that creates and prepares editors and as the editor
 * itself. Assigning PropertyType loads the values from the current PDM client for the type's
 * document revision and resets Property to the type's default. Assigning Property selects the
 * entry whose underlying value matches. A flag keeps selection changes made from code from feeding
 * back, while user selections rebuild the property from the chosen entry. Items are painted by
 * hand so that a disabled control gets its own background and gray text.
 */
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Properties;
using System;
using ZalsaNia.Kernel.WX.Controls;
using System.Globalization;
using System.ComponentModel;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.SX.Collections;
namespace ZalsaNia.Kernel.WX.Properties
{
	[ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
    public sealed class UserEnumerationPropertyEdit : ZalsaNia.Kernel.WX.Controls.ComboBox, IPropertyEditingControl, IPropertyEditingControlManager
    {
        #region IPropertyEditingControlManager Members

        public Type ControlType { get { return typeof(UserEnumerationPropertyEdit); } }
        public Type ValueType { get { return typeof(ZalsaNia.Kernel.TX.Properties.UserEnumerationProperty); } }

        public bool ManagesPropertyType(PropertyType inPropertyType)
        {
            // Picks this manager only for property types whose id marks them as user enumeration
            // properties.
            return inPropertyType.TypeId == PropertyTypeId.UserEnumerationProperty;
        }

        /// <summary>
        /// Type first, then value, so the value is matched against freshly loaded entries; a null
        /// value keeps what Property already holds, which is the type's default when the type has
        /// just changed.
        /// </summary>
        public void InitializeEditingControl(PropertyType inPropertyType, object inValue, IPropertyEditingControl ioEditingControl)
        {
            UserEnumerationPropertyEdit editor = (UserEnumerationPropertyEdit)ioEditingControl;
            editor.PresetsValue = false;
            editor.PropertyType = (UserEnumerationPropertyType)inPropertyType;
            if (inValue != null)
            {
                editor.Property = (UserEnumerationProperty)inValue;
            }
        }

        /// <summary>
        /// Assigning PropertyType to the new editor loads its entries and presets the default
        /// value; a read-only request disables the whole control.
        /// </summary>
        public IPropertyEditingControl MakeEditingControl(PropertyType inPropertyType, string inFieldName, CultureInfo inEditingCulture, bool inIsReadOnly)
        {
            UserEnumerationPropertyType propertyType = (UserEnumerationPropertyType)inPropertyType;

            UserEnumerationPropertyEdit editor = new UserEnumerationPropertyEdit();
            editor.PropertyType = propertyType;
            editor.PresetsValue = false;
            if (inIsReadOnly)
                editor.Enabled = false;

            return editor;
        }

        #endregion


        private UserEnumerationProperty property;
        private UserEnumerationPropertyType propertyType;
        /// <summary>
        /// Added to Items in the same order, so an index here is also a combo box index.
        /// </summary>
        private EnumerationValueList enumerationValues;
        /// <summary>
        /// Cleared while the selection is set from code, so OnSelectedIndexChanged does not rebuild
        /// the property from it.
        /// </summary>
        private bool isSensitiveToSelectedIndexChange = true;

        public UserEnumerationPropertyEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;

            // With owner drawing, all item painting goes through the DrawItem handler below.
            DrawMode = DrawMode.OwnerDrawFixed;
            DrawItem += UserEnumerationPropertyEdit_DrawItem;
            MeasureItem += UserEnumerationPropertyEdit_MeasureItem;
        }

        void UserEnumerationPropertyEdit_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Item height follows the control: a control 23 pixels high gives items 21 pixels
            // high.
            e.ItemHeight = this.Height - 2;
        }

        void UserEnumerationPropertyEdit_DrawItem(object sender, DrawItemEventArgs e)
        {
            // There is no item to paint for a negative index.
            if (e.Index < 0)
                return;

            e.DrawBackground();

            Color backgroundColor = this.BackColor;
            // When disabled, the background is filled with the parent's back color, unless the
            // control's own back color is yellow, which is then kept.
            if (!this.Enabled)
            {
                if (this.BackColor != Color.Yellow)
                    backgroundColor = this.Parent.BackColor;
                SolidBrush brushDisabledBackgroud = new SolidBrush(backgroundColor);
                Rectangle areaDisabledBackground = new Rectangle(3, 3, e.Bounds.Width, e.Bounds.Height);
                e.Graphics.FillRectangle(brushDisabledBackgroud, areaDisabledBackground);
                // Each brush is created for one paint and disposed right after use.
                brushDisabledBackgroud.Dispose();
            }

            // Print text 
            Color foreColor = this.ForeColor;
            if (!this.Enabled)
                foreColor = Color.Gray;
            SolidBrush brush = new SolidBrush(foreColor);
            // The item's ToString text is drawn from the top-left corner of its bounds, in gray
            // when the control is disabled.
            e.Graphics.DrawString(this.Items[e.Index].ToString(), e.Font, brush, new Point(e.Bounds.X, e.Bounds.Y));
            brush.Dispose();

            // The focus rectangle is drawn last, over the text.
            e.DrawFocusRectangle();
        }
        /// <summary>
        /// Behaves as the base property; the attributes only hide it from the property browser and
        /// from designer serialization.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        /// <summary>
        /// True when there is no value or nothing is selected.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (property == null)
                    return true;
                return SelectedItem == null;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserEnumerationProperty Property
        {
            get { return property; }
            set
            {
                // Assigning the value already held returns early and leaves the selection
                // untouched.
                if (value == property)
                    return;
                property = value;
                UpdateSelectedItem();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserEnumerationPropertyType PropertyType
        {
            get { return propertyType; }
            set
            {
                if (value == propertyType)
                    return;

                propertyType = value;
                // Entries are reloaded before the default is assigned so the default can be
                // matched among them; a null type leaves the list empty and the value unchanged.
                UpdateItems();

                if (value != null)
                {
                    Property = value.MakeDefault() as UserEnumerationProperty;
                }
            }
        }

        private void UpdateItems()
        {
            this.Items.Clear();
            if (propertyType == null)
                return;

            // The values come from the minor revision of the document that the property type
            // refers to.
            var revisionId = PdmClientStore.CurrentPdmClient.GetMinorRevisionId(propertyType.DocumentId);
            enumerationValues = PdmClientStore.CurrentPdmClient.GetUserEnumerationLocalizedValues(revisionId);
            foreach (var item in enumerationValues)
            {
                this.Items.Add(item);
            }
        }

        private void UpdateSelectedItem()
        {
            try
            {
                // The finally block restores the flag even if setting SelectedIndex throws, so
                // later user selections still update the property.
                isSensitiveToSelectedIndexChange = false;

                if (property == null || enumerationValues == null)
                {
                    this.SelectedIndex = -1;
                    return;
                }

                int selectedValue = property.Value;
                // With entries Low=1 and High=2, value 2 selects index 1; a value with no entry
                // gives -1, which clears the selection.
                this.SelectedIndex = enumerationValues.IndexOf(selectedValue);
            }
            finally
            {
                isSensitiveToSelectedIndexChange = true;
            }
        }


        #region IDataGridViewGenericEditingControl Members

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Type EditingValueType { get { return typeof(UserEnumerationProperty); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object EditingValue
        {
            // Reads the value back from the displayed text rather than from the property field.
            get { return ParseValue(this.Text); }
            set { Property = (UserEnumerationProperty)ZalsaNia.Kernel.TX.Properties.Property.MakeClone((UserEnumerationProperty)value); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Type CellType { get { return typeof(DynamicPropertyEditingControlCell); } }

        public override object FormatValue(object inValue)
        {
            UserEnumerationProperty propertyValue = inValue as UserEnumerationProperty;
            if (propertyValue == null)
                return null;

            // Null comes back for a missing value, an unloaded list, or a value with no entry, so
            // a stale value formats as empty text.
            if (enumerationValues == null)
                return null;

            int index = enumerationValues.IndexOf(propertyValue.Value);
            if (index == -1)
                return null;

            return enumerationValues[index].ValueText;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object ParseValue(object inValue)
        {
            string stringValue = inValue as string;
            if (stringValue == null || enumerationValues == null)
                return null;

            // -1 marks "no match", so an entry whose underlying value is -1 also parses to null.
            int value = -1;
            for (int i = 0; i < enumerationValues.Count; i++)
            {
                EnumerationValue enumValue = enumerationValues[i];
                // The comparison is exact and case-sensitive and the first match wins: with Low=1
                // and High=2, "High" gives a property with value 2, while "high" gives null.
                if (enumValue != null && enumValue.ValueText == stringValue)
                {
                    value = enumValue.UnderlyingValue;
                    break;
                }
            }

            if (value != -1)
            {
                UserEnumerationProperty result = new UserEnumerationProperty(value);
                return result;
            }

            return null;
        }

        public override void InitializeFromTemplate(Control inTemplateControl)
        {
            base.InitializeFromTemplate(inTemplateControl);

            UserEnumerationPropertyEdit templateCombo = inTemplateControl as UserEnumerationPropertyEdit;
            // Only another editor of this type can act as template; copying its PropertyType
            // reloads the entries and resets the value to the default.
            if (templateCombo == null)
                throw new Exception("Template control must inherit from UserEnumerationPropertyEdit.");

            this.PropertyType = templateCombo.PropertyType;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Skipped while UpdateSelectedItem runs; the base call raises SelectedIndexChanged in
            // both cases.
            if (isSensitiveToSelectedIndexChange)
            {
                ((IPropertyEditingControl)this).ValidateProperty();
            }
            base.OnSelectedIndexChanged(e);
        }

        /// <summary>
        /// Always reads false, and assignments are ignored.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool PresetsValue { get { return false; } set { } }

        #endregion


        #region IValueProviderEditingControl Members

        Property IPropertyEditingControl.Property
        {
            get { return Property; }
            set { Property = value as UserEnumerationProperty; }
        }

        PropertyType IPropertyEditingControl.PropertyType
        {
            get { return propertyType; }
        }

        /// <summary>
        /// Builds the property from the selected entry's underlying value, writing the field rather
        /// than Property so the selection is not re-synced from it. A null selection or a missing
        /// property type clears the value.
        /// </summary>
        void IPropertyEditingControl.ValidateProperty()
        {
            if (SelectedItem == null)
            {
                property = null;
                return;
            }

            EnumerationValue enumValue = SelectedItem as EnumerationValue;
            if (propertyType != null)
            {
                property = new UserEnumerationProperty(enumValue.UnderlyingValue);
            }
            else
            {
                property = null;
            }
        }

        #endregion
    }
}
