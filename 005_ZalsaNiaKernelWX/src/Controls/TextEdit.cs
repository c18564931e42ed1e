using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Permissions;

using System.Threading;
using System.Windows.Forms;

using System.Windows.Forms.Design;
using System.Xml.Serialization;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.WX;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Represents a combo box that combines the behaviors of a <see cref="System.Windows.Forms.TextBox" /> and a <see
    /// cref="System.Windows.Forms.ComboBox" /> on a form. <see cref="TextEdit" /> is an advanced entry control.
    /// </summary>
    [ToolboxBitmap(typeof(TextBox))]
    [ToolboxItem(true)]
    public class TextEdit : DataGridViewFavoriteValuesPresettableComboBox<string, DataGridViewEditingTextBoxCell, string>
    {
        /// <summary>
        /// Gets the background color of the control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Gets the foreground color of the control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        private string value = string.Empty;

        /// <summary>
        /// Gets or sets the text value.
        /// </summary>
        [Category("ZalsaNia"), Description("Gets or sets the text value."), DefaultValue(""), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // The equality check makes assigning the current value a no-op, so Text is not
                // rewritten and ValueChanged is not raised again for the same string.
                if (this.value == value)
                {
                    return;
                }

                this.value = value;
                // Text is set before the event is raised, so handlers of ValueChanged already see
                // the box showing the new value.
                Text = value;
                OnValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="TextEdit" />
        /// class with default settings.
        /// </summary>
        public TextEdit()
        {
            // The comparer is built once from the UI culture current at construction and compares
            // case-sensitively; a later change of UI culture does not affect ordering of items in
            // this instance.
            itemComparer = StringComparer.Create(Thread.CurrentThread.CurrentUICulture, false);
        }
        
        /// <summary>
        /// Gets or sets the text value.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
        
        private StringComparer itemComparer;

        /// <summary>
        /// Gets the implementation of the <see cref="System.Collections.Generic.IComparer{T}" /> interface that, when
        /// implemented by a class, creates comparer methods for sorting and comparing objects of type T.
        /// </summary>
        protected override IComparer<string> ItemComparer
        {
            get
            {
                return itemComparer;
            }
        }

        /// <summary>
        /// Specifies whether or not to convert decimal separator.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ConvertsDecimalKeyToSeparatorKey
        {
            get
            {
                // This property holds no state of its own; it reads and writes the inner combo
                // box, so the setting is lost if that combo box is replaced.
                return ComboBox.ConvertsDecimalKeyToSeparatorKey;
            }

            set
            {
                ComboBox.ConvertsDecimalKeyToSeparatorKey = value;
            }
        }

        /// <summary>
        /// Determines whether the specified value is valid.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <returns><b>true</b> if the specified value is valid; otherwise, <b>false</b>.</returns>
        internal override bool IsValueValid(string inValue)
        {
            // Both null and the empty string count as invalid, so an empty entry is never accepted
            // as a favourite or recent value.
            return !string.IsNullOrEmpty(inValue);
        }

        /// <summary>
        /// Pushes user input to <see cref="Value" />.
        /// </summary>
        public override void UpdateValue()
        {
            // Assigning through Value keeps the unchanged-value check, so pushing identical text
            // raises no ValueChanged event.
            Value = Text;
        }

        /// <summary>
        /// Retrieves the formatted value of the cell.
        /// </summary>
        /// <returns>The value of the <see cref="System.Windows.Forms.DataGridViewCell.EditingControl" /> formattted for
        /// display or storage; for most cell types the type of the returned object is the same as the cell type.</returns>
        public override object GetEditingControlFormattedValue(DataGridViewDataErrorContexts inContext)
        {
            // The typed text is committed to Value before the formatted value is read, so the grid
            // receives what the user last entered rather than a stale value.
            UpdateValue();
            return EditingControlFormattedValue;
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.TextBoxBase.TextChanged" /> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs" /> that contains the event data.</param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The error state is recomputed on every keystroke, after the base class has raised
            // TextChanged.
            UpdateCurrentError();
        }

        /// <summary>
        /// Formats a value.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <returns>The formatted value.</returns>
        public override object FormatValue(object inValue)
        {
            // Null passes through as null rather than as an empty string, unlike IntegerEdit which
            // formats null as empty text.
            if (inValue == null)
            {
                return null;
            }

            return inValue.ToString();
        }
        
        /// <summary>
        /// Parses a value entered.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <returns>The parsed value.</returns>
        public override object ParseValue(object inValue)
        {
            if (inValue == null)
            {
                return null;
            }

            return inValue.ToString();
        }        

        // =============================================================================       
        // INTERFACE                      IPresettableControl
        // =============================================================================
                
        /// <summary>
        /// Gets the type of the preset value.
        /// </summary>
        public override Type PresetValueType
        {
            get
            {
                return typeof(string);
            }
        }

        /// <summary>
        /// Gets the preset value.
        /// </summary>
        /// <returns>The preset value.</returns>
        public override object GetPresetValue()
        {
            return Value;
        }
        
        /// <summary>
        /// Sets the preset value.
        /// </summary>
        /// <param name="inValue">The preset value.</param>
        /// <returns><c>true</c> if the preset value has been set; otherwise, <c>false</c>.</returns>
        public override bool SetPresetValue(object inValue)
        {
            string theValue = inValue as string;

            // Null, non-string and empty presets are refused and leave Value unchanged, matching
            // IsValueValid.
            if (string.IsNullOrEmpty(theValue))
            {
                return false;
            }

            Value = theValue;
            return true;
        }

        /// <summary>
        /// Updates the current err.
        /// </summary>
        protected override bool UpdateCurrentError(out string outError)
        {
            outError = null;
            // Returns true only for empty text and never supplies a message, so any non-empty text
            // is treated as error-free.
            return string.IsNullOrEmpty(Text);
        }

        /// <summary>
        /// Formats the favorite value.
        /// </summary>
        protected override object FormatFavoriteValue(string inFavoriteValue)
        {
            // The favourite is already a string; ToString throws if a null favourite is passed.
            return inFavoriteValue.ToString();
        }

        /// <summary>
        /// Gets the invariant string.
        /// </summary>
        protected override string GetInvariantString(string inValue)
        {
            return inValue;
        }
    }
}
