/*
 * Edits a classification property through a drop-down list of classification classes, and serves
 * both as the factory that creates and prepares editors and as the editor itself. Assigning
 * PropertyType loads the classes from the current PDM client for that type's document revision,
 * then resets Property to the type's default. Assigning Property moves the selection to the
 * matching class. A flag keeps selection changes made from code from feeding back, while user
 * selections rebuild the property from the chosen class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX;

namespace ZalsaNia.Kernel.WX.Properties
{
    [ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
    internal sealed class ClassificationPropertyEdit : ZalsaNia.Kernel.WX.Controls.ComboBox, IPropertyEditingControl, IPropertyEditingControlManager
    {
        #region IPropertyEditingControlManager Members

        public Type ControlType { get { return typeof(ClassificationPropertyEdit); } }
        public Type ValueType { get { return typeof(ZalsaNia.Kernel.TX.Properties.ClassificationProperty); } }

        /// <summary>
        /// Picks this manager only for property types whose id marks them as classification
        /// properties.
        /// </summary>
        public bool ManagesPropertyType(PropertyType inPropertyType)
        {
            return inPropertyType.TypeId == PropertyTypeId.ClassificationProperty;
        }

        /// <summary>
        /// The type is assigned before the value so the class list is already loaded; a null value
        /// leaves whatever Property already holds, which is the type's default when the type has
        /// just changed.
        /// </summary>
        public void InitializeEditingControl(PropertyType inPropertyType, object inValue, IPropertyEditingControl ioEditingControl)
        {
            ClassificationPropertyEdit editor = (ClassificationPropertyEdit)ioEditingControl;
            editor.PresetsValue = false;
            editor.PropertyType = (ClassificationPropertyType)inPropertyType;
            if (inValue != null)
            {
                editor.Property = (ClassificationProperty)inValue;
            }
        }

        /// <summary>
        /// The PropertyType assignment on the fresh editor loads the classes and presets the
        /// default value; a read-only request disables the whole control.
        /// </summary>
        public IPropertyEditingControl MakeEditingControl(PropertyType inPropertyType, string inFieldName, CultureInfo inEditingCulture, bool inIsReadOnly)
        {
            var propertyType = (ClassificationPropertyType)inPropertyType;

            var editor = new ClassificationPropertyEdit();
            editor.PropertyType = propertyType;
            editor.PresetsValue = false;
            if (inIsReadOnly)
                editor.Enabled = false;

            return editor;
        }

        #endregion


        /// <summary>
        /// Kept in step with the selection in both directions: UpdateSelectedItem follows the
        /// value, and ValidateProperty follows the selection.
        /// </summary>
        private ClassificationProperty property;
        private ClassificationPropertyType propertyType;
        /// <summary>
        /// Filled in the same order as Items, so an index in this list is also a combo box index.
        /// </summary>
        private ZalsaNia.Kernel.TX.Properties.ClassificationClassList classificationClasses;
        /// <summary>
        /// Cleared while the selection is set from code, so OnSelectedIndexChanged does not rebuild
        /// the property from that selection.
        /// </summary>
        private bool isSensitiveToSelectedIndexChange = true;

        public ClassificationPropertyEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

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
        public ClassificationProperty Property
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
        public ClassificationPropertyType PropertyType
        {
            get { return propertyType; }
            set
            {
                if (value == propertyType)
                    return;
                propertyType = value;
                // Items are reloaded before the default is assigned so the default's class can be
                // found among them; a null type leaves the list empty and the value unchanged.
                UpdateItems();
                if (value != null)
                {
                    Property = value.MakeDefault() as ClassificationProperty;
                }
            }
        }

        private void UpdateItems()
        {
            this.Items.Clear();
            if (propertyType == null)
                return;
            // The classes come from the minor revision of the document that the property type
            // refers to.
            var revisionId = PdmClientStore.CurrentPdmClient.GetMinorRevisionId(propertyType.DocumentId);
            classificationClasses = PdmClientStore.CurrentPdmClient.GetLocalizedClassificationClasses(revisionId);
            foreach (var ClassificationClass in classificationClasses)
            {
                this.Items.Add(ClassificationClass);
            }
        }

        private void UpdateSelectedItem()
        {
            // The finally block restores the flag even if setting SelectedIndex throws, so later
            // user selections still update the property.
            try
            {
                isSensitiveToSelectedIndexChange = false;

                // Without a value or a loaded class list, index -1 clears the selection.
                if (property == null || classificationClasses == null)
                {
                    this.SelectedIndex = -1;
                    return;
                }

                IntList classificationTemplateIds = property.Value;
                if (classificationTemplateIds.Count == 0)
                {
                    this.SelectedIndex = -1;
                    return;
                }

                // Only the first id is shown: for ids [7, 12] the class with id 7 is selected, and
                // an id not in the list yields -1, which clears the selection.
                this.SelectedIndex = classificationClasses.IndexOf(classificationTemplateIds[0]);
            }
            finally
            {
                isSensitiveToSelectedIndexChange = true;
            }
        }

        #region IDataGridViewGenericEditingControl Members

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Type EditingValueType { get { return typeof(ClassificationProperty); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object EditingValue
        {
            // Reads the value back from the displayed text rather than from the property field.
            get { return ParseValue(this.Text); }
            set { Property = (ClassificationProperty)ZalsaNia.Kernel.TX.Properties.Property.MakeClone((ClassificationProperty)value); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Type CellType { get { return typeof(DynamicPropertyEditingControlCell); } }

        public override object FormatValue(object inValue)
        {
            ClassificationProperty propertyValue = inValue as ClassificationProperty;
            if (propertyValue == null)
                return null;
            if (classificationClasses == null)
                return null;
            return propertyValue.GetLocalizedValue(classificationClasses);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object ParseValue(object inValue)
        {
            string stringValue = inValue as string;
            if (stringValue == null)
                return null;

            // Pieces are not trimmed, and pieces matching no class are skipped: with classes A and
            // B, "A,X" gives a property holding only A's ClassId, while text matching nothing
            // gives null.
            string[] splitValue = stringValue.Split(',');
            var ids = new IntList();
            for (int i = 0; i < splitValue.Length; i++)
            {
                int index = classificationClasses.IndexOf(splitValue[i]);
                if (index != -1)
                {
                    ids.Add(classificationClasses[index].ClassId);
                }
            }

            if (ids.Count != 0)
            {
                ClassificationProperty result = new ClassificationProperty(ids);
                return result;
            }

            return null;
        }

        public override void InitializeFromTemplate(Control inTemplateControl)
        {
            base.InitializeFromTemplate(inTemplateControl);

            ClassificationPropertyEdit templateCombo = inTemplateControl as ClassificationPropertyEdit;
            // Only another editor of this type can act as template; copying its PropertyType
            // reloads the class list and resets the value to the default.
            if (templateCombo == null)
                throw new Exception("Template control must inherit from ClassificationPropertyEdit.");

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
            set { Property = value as ClassificationProperty; }
        }

        PropertyType IPropertyEditingControl.PropertyType
        {
            get { return propertyType; }
        }

        /// <summary>
        /// Builds a one-id property from the selected class, writing the field rather than Property
        /// so the selection it was just derived from is not re-synced. A null selection or a
        /// missing property type clears the value.
        /// </summary>
        void IPropertyEditingControl.ValidateProperty()
        {
            if (SelectedItem == null)
            {
                property = null;
                return;
            }

            ZalsaNia.Kernel.TX.Properties.ClassificationClass classificationClass = SelectedItem as ZalsaNia.Kernel.TX.Properties.ClassificationClass;
            if (propertyType != null)
            {
                var ids = new IntList(1);
                ids.Add(classificationClass.ClassId);
                property = new ClassificationProperty(ids);
            }
            else
            {
                property = null;
            }
        }

        #endregion
    }
}
