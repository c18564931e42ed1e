/*
 * Combo box editing a nullable Gun through its text: Value holds the parsed Gun and drives Text,
 * while typed text is checked on every change for the current error and committed to Value only by
 * UpdateValue. In a grid, GetEditingControlFormattedValue runs UpdateValue first, so typed text is
 * committed before the grid reads the value. Recent values are compared ordinally, and presets
 * accept only a non-empty Gun.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Edits a <see cref="Gun"/> as its formatted text ("domain:name"), in a form or in a grid cell.
    /// </summary>
    [ToolboxBitmap(typeof(TextBox))]
    [ToolboxItem(true)]
    public class GunEdit : DataGridViewFavoriteValuesPresettableComboBox<Gun?, DataGridViewEditingTextBoxCell, Gun>
    {
        private Gun? value;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Gun? Value
        {
            get
            {
                return value;
            }
            set
            {
                // An equal value returns early, so setting it again neither rewrites Text nor
                // raises ValueChanged.
                if (this.value == value)
                {
                    return;
                }

                this.value = value;
                Text = (string)FormatValue(value);
                OnValueChanged(EventArgs.Empty);
            }
        }

        protected override IComparer<string> ItemComparer
        {
            get
            {
                return StringComparer.Ordinal;
            }
        }

        internal override bool IsValueValid(string inValue)
        {
            // Valid means the parsed Gun is not empty; the same test serves UpdateValue, the
            // current error and the recent values.
            return !Gun.Parse(inValue).IsEmpty;
        }

        /// <summary>
        /// Empty text clears the value; a text that is not a formatted Gun is reported and kept for retyping.
        /// </summary>
        public override void UpdateValue()
        {
            if (string.IsNullOrEmpty(Text))
            {
                Value = null;
            }
            else if (IsValueValid(Text))
            {
                Value = Gun.Parse(Text);
            }
            else
            {
                // Invalid text leaves Value as it was and is selected whole, so the user can type
                // over it.
                ComboBox.Select(0, Text.Length);
                SX.UI.Reporting.ReportError(Kernel.WX.Resources.Manager.GetString("Value isn't a name of the form domain:name."));
            }
        }

        public override object GetEditingControlFormattedValue(DataGridViewDataErrorContexts inContext)
        {
            UpdateValue();
            return EditingControlFormattedValue;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Keeps the current error in step with every change of text rather than waiting for
            // UpdateValue.
            UpdateCurrentError();
        }

        public override object FormatValue(object inValue)
        {
            return inValue == null ? "" : ((Gun)inValue).Format();
        }

        public override object ParseValue(object inValue)
        {
            Gun lGun = Gun.Parse(inValue as string);
            // An empty parse result maps to null, the same as no value.
            return lGun.IsEmpty ? (Gun?)null : lGun;
        }

        public override Type PresetValueType
        {
            get
            {
                return typeof(Gun);
            }
        }

        public override object GetPresetValue()
        {
            return Value;
        }

        public override bool SetPresetValue(object inValue)
        {
            // Anything but a non-empty Gun is refused with false, leaving Value unchanged.
            if (!(inValue is Gun lGun) || lGun.IsEmpty)
            {
                return false;
            }

            Value = lGun;
            return true;
        }

        protected override bool UpdateCurrentError(out string outError)
        {
            outError = null;
            // Empty text is not an error, since it stands for no value.
            if (string.IsNullOrEmpty(Text) || IsValueValid(Text))
            {
                return false;
            }

            outError = Kernel.WX.Resources.Manager.GetString("Value isn't a name of the form domain:name.");
            return true;
        }

        protected override object FormatFavoriteValue(Gun inFavoriteValue)
        {
            return inFavoriteValue.Format();
        }

        protected override string GetInvariantString(string inValue)
        {
            return inValue;
        }
    }
}
