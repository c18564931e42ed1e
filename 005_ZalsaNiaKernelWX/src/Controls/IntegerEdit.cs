using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Versioning;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.WX;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Represents a Windows integer box control.
    /// </summary>
    [ToolboxItem(true)]
    public class IntegerEdit : DataGridViewFavoriteValuesPresettableComboBox<int?, DataGridViewEditingTextBoxCell, int>, IDefaultValueProviderControl, IPresettableControl, IControl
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

        private int? value;

        /// <summary>
        /// Gets or sets the integer value of the control.
        /// </summary>
        public override int? Value
        {
            get
            {
                return value;
            }

            set
            {
                if (this.value == value)
                {
                    return;
                }

                this.value = value;

                // A value shows its formatted number; clearing it also clears the text and the
                // combo box selection.
                if (this.value.HasValue)
                {
                    Text = (string)FormatValue(this.value);
                }
                else
                {
                    Text = string.Empty;
                    ComboBox.SelectedValue = null;
                }

                OnValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The default allowed range is -1000 to 1000 inclusive, and min and max are not checked
        /// against each other.
        /// </summary>
        private int minimumValue = -1000;

        /// <summary>
        /// Gets or sets the minimal value.
        /// </summary>
        [Category("ZalsaNia"), Description("Gets or sets the minimal value."), DefaultValue(-1000)]
        public int MinimumValue
        {
            get
            {
                return minimumValue;
            }

            set
            {
                if (minimumValue == value)
                {
                    return;
                }

                minimumValue = value;
                // Changing a bound re-evaluates the current text at once, so an error shown for
                // the old range is updated without further input.
                UpdateCurrentError();
            }
        }

        private int maximumValue = 1000;
        
        /// <summary>
        /// Gets or sets the maximal value.
        /// </summary>
        [Category("ZalsaNia"), Description("Gets or sets the maximal value."), DefaultValue(1000)]
        public int MaximumValue
        {
            get
            {
                return maximumValue;
            }

            set
            {
                if (maximumValue == value)
                {
                    return;
                }

                maximumValue = value;
                UpdateCurrentError();
            }
        }

        private IntegerItemComparer itemComparer;

        /// <summary>
        /// Gets the implementation of the <see cref="System.Collections.Generic.IComparer{T}" /> interface that, when
        /// implemented by a class, creates comparer methods for sorting and comparing objects of type T.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected override IComparer<string> ItemComparer
        {
            get
            {
                return itemComparer;
            }
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="IntegerEdit" />
        /// class with default settings.
        /// </summary>
        public IntegerEdit()
        {
            itemComparer = new IntegerItemComparer();
        }
        
        /// <summary>
        /// Gets a value indicating whether the control displays recent values.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool PresetsRecentValues
        {
            get
            {
                return base.PresetsRecentValues;
            }

            set
            {
                if (base.PresetsRecentValues == value)
                {
                    return;
                }

                base.PresetsRecentValues = value;
                // With recent values on, the combo box becomes a drop-down list; otherwise it is a
                // plain edit field.
                DropDownStyle = PresetsRecentValues ? ComboBoxStyle.DropDownList : ComboBoxStyle.Simple;
            }
        }

        /// <summary>
        /// Takes the value text and supplies a value.
        /// </summary>
        /// <param name="inText">The text.</param>
        /// <param name="outValue">The value.</param>
        /// <param name="outErrIx">Index of the error.</param>
        /// <param name="outErrMsg">The error message.</param>
        /// <returns><b>true</b> if the text could be turned into a valid value; <b>false</b> otherwise.</returns>
        protected virtual bool MakeValue(string inText, out int? outValue, out int outErrIx, out string outErrMsg)
        {
            // Parsing and range checks go through the application window when one exists;
            // otherwise the static implementation is used with the same arguments.
            ApplicationWindow theApplicationWindow = Application.Window;

            if (theApplicationWindow != null)
            {
                return theApplicationWindow.MakeIntegerEditValue(this, inText, out outValue, out outErrIx, out outErrMsg);
            }

            return ApplicationWindow.MakeIntegerEditValueImpl(this, inText, out outValue, out outErrIx, out outErrMsg);
        }

        /// <summary>
        /// Pushes user input to <see cref="Value" />.
        /// </summary>
        public override void UpdateValue()
        {
            int? theValue;
            int theErrIx;
            string theErrMsg;

            if (!MakeValue(Text, out theValue, out theErrIx, out theErrMsg))
            {
                // On failure the whole text is selected, the error is reported and Value is left
                // unchanged.
                ComboBox.Select(0, Text.Length);
                Reporting.ReportError(theErrMsg);
                return;
            }

            Value = theValue;
        }        

        /// <summary>
        /// Creates the combo box.
        /// </summary>
        protected override void CreateComboBoxRaw()
        {
            base.CreateComboBoxRaw();
            // The handler is added whenever the combo box is created; Dispose removes it only if
            // the combo box exists.
            ComboBox.CompletionChecking += new CompletionCheckingEventHandler(ComboBox_CompletionChecking);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="IntegerEdit" />
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources;
        /// <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && IsComboBoxCreated)
            {
                ComboBox.CompletionChecking -= new CompletionCheckingEventHandler(ComboBox_CompletionChecking);
            }

            base.Dispose(disposing);
        }

        private void ComboBox_CompletionChecking(object sender, CompletionCheckingEventArgs e)
        {
            ApplicationWindow theApplicationWindow = Application.Window;

            // Without an application window no completion check is made and the event arguments
            // are left as given.
            if (theApplicationWindow == null)
            {
                return;
            }

            theApplicationWindow.CheckEditCompletion(this, e);
        }

        /// <summary>
        /// Formats a value.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <returns>The formatted value.</returns>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object FormatValue(object inValue)
        {
            if (inValue == null)
            {
                return string.Empty;
            }
            else
            {
                // The value must be an int or a boxed nullable int with a value; other types make
                // the cast throw.
                return ((int)inValue).ToString();
            }
        }

        /// <summary>
        /// Parses a value entered.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <returns>The parsed value.</returns>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object ParseValue(object inValue)
        {
            int? theValue;
            int theErrIx;
            string theErrMsg;

            // Text that cannot be made into a valid value parses to null, the same result as empty
            // input when that is not accepted.
            if (MakeValue((string)inValue, out theValue, out theErrIx, out theErrMsg))
            {
                return theValue;
            }
            else
            {
                return null;
            }
        }

        // =============================================================================       
        // INTERFACE                      IControl
        // =============================================================================

        /// <summary>
        /// Initializes the control from a template control.
        /// </summary>
        /// <param name="inTemplateControl">The template control.</param>
        public override void InitializeFromTemplate(Control inTemplateControl)
        {
            base.InitializeFromTemplate(inTemplateControl);
            IntegerEdit theTemplateControl = inTemplateControl as IntegerEdit;

            // The base initialisation runs before this type check, so a wrong template throws
            // after the base settings are already copied.
            if (theTemplateControl == null)
            {
                throw new Exception("Template control must inherit from IntegerEdit.");
            }

            // The maximum is copied before the minimum; each assignment re-evaluates the current
            // error against the partly updated range.
            MaximumValue = theTemplateControl.MaximumValue;
            MinimumValue = theTemplateControl.MinimumValue;
        }

        /// <summary>
        /// Gets or sets the editing value of the cell.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object EditingValue
        {
            get
            {
                // Reading parses the current text each time instead of returning Value, so
                // uncommitted typing is included.
                return ParseValue(Text);
            }
            set
            {
                Value = (int?)value;
            }
        }
        
        /// <summary>
        /// Gets or sets the DataGridView.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Windows.Forms.DataGridView EditingControlDataGridView
        {
            get
            {
                return base.EditingControlDataGridView;
            }
            set
            {
                base.EditingControlDataGridView = value;

                if (value != null)
                {
                    // Inside a grid the control leaves tab navigation to the grid.
                    TabStop = false;
                }
            }
        }
        
        // =============================================================================       
        // INTERFACE                      IDefaultValueProviderControl
        // =============================================================================
        
        /// <summary>
        /// Sets the default value.
        /// </summary>
        public void SetDefaultValue()
        {
            // With no default value set, the current value stays as it is instead of being
            // cleared.
            if (!DefaultValue.HasValue)
            {
                return;
            }

            Value = DefaultValue;
        }

        private int? defaultValue;

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        [Category("ZalsaNia"), Description("Gets or sets the default value."), DefaultValue(null)]
        public int? DefaultValue
        {
            get
            {
                return defaultValue;
            }

            set
            {
                defaultValue = value;
            }
        }

        /// <summary>
        /// Determines whether the specified value is valid.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <returns><b>true</b> if the specified value is valid; otherwise, <b>false</b>.</returns>
        internal override bool IsValueValid(string inValue)
        {
            int? theValue;
            int theErrIx;
            string theErrMsg;
            return MakeValue(inValue, out theValue, out theErrIx, out theErrMsg);
        }
        
        // =============================================================================       
        // INTERFACE                      IPresettableControl
        // =============================================================================

        /// <summary>
        /// Gets the preset value.
        /// </summary>
        /// <returns>The preset value.</returns>
        public override object GetPresetValue()
        {
            // The preset is the displayed text, so SetPresetValue receives it back as a string.
            return Text;
        }

        /// <summary>
        /// Sets the preset value.
        /// </summary>
        /// <param name="inValue">The preset value.</param>
        /// <returns><b>true</b> if the preset value has been set; otherwise, <b>false</b>.</returns>
        public override bool SetPresetValue(object inValue)
        {
            int theValue;
            string theString = inValue as string;

            if (string.IsNullOrEmpty(theString))
            {
                return false;
            }

            // Presets are parsed with int.TryParse, not MakeValue, so they are not checked against
            // MinimumValue and MaximumValue.
            if (int.TryParse(theString, out theValue))
            {
                Value = theValue;

                return true;
            }

            return false;
        }
                
        /// <summary>
        /// Updates the current err.
        /// </summary>
        protected override bool UpdateCurrentError(out string outError)
        {
            outError = null;
            if (string.IsNullOrEmpty(Text))
            {
                // Empty text returns true with no message, the same result TextEdit gives for
                // empty text.
                return true;
            }

            int? theValue;
            int theErrIx;
            // The result of MakeValue is ignored; any message it produces is passed out, and
            // non-empty text always returns false.
            MakeValue(Text, out theValue, out theErrIx, out outError);
            return false;
        }

        /// <summary>
        /// Formats the favorite value.
        /// </summary>
        protected override object FormatFavoriteValue(int inFavoriteValue)
        {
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
