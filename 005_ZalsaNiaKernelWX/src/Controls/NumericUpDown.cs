using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Represents a Windows spinner (also known as an up-down control) control that
    /// displays numeric values.
    /// </summary>
    public sealed class NumericUpDown : System.Windows.Forms.NumericUpDown, IControl
    {
        /// <summary>
        /// Optional; the control keeps no other reference to it.
        /// </summary>
        private PaneTitle paneTitle;
        private bool isShown = true;
        private bool convertsDecimalKeyToSeparatorKey = true;

        public NumericUpDown()
        {
        }

        /// <summary>
        /// Tells or sets whether the decimal key of numerical pad is converted to the localized decimal separator char.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Tells or sets whether the decimal key of numerical pad is converted to the localized decimal separator char.")]
        [DefaultValue(true)]
        public bool ConvertsDecimalKeyToSeparatorKey
        {
            get
            {
                return this.convertsDecimalKeyToSeparatorKey;
            }
            set
            {
                this.convertsDecimalKeyToSeparatorKey = value;
            }
        }

        /// <summary>
        /// This event is raised when the IsShown property has changed.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("This event is raised when the IsShown property has changed.")]
        public event EventHandler IsShownChanged;

        /// <summary>
        /// Raises the IsShownChanged event.
        /// </summary>
        private void OnIsShownChanged(EventArgs e)
        {
            // With no subscribers the event is simply not raised.
            if (this.IsShownChanged is { })
            {
                this.IsShownChanged(this, e);
            }
        }

        /// <summary>
        /// Tells or sets whether the control is displayed.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Tells or sets whether the control is displayed.")]
        [DefaultValue(true)]
        public bool IsShown
        {
            get
            {
                return this.isShown;
            }
            set
            {
                // Assigning the current value does nothing and raises no event.
                if (this.isShown == value)
                {
                    return;
                }

                // The new value is stored before the designer check, so a designed control keeps
                // the setting without being hidden.
                this.isShown = value;

                // In a designer the control stays visible and no IsShownChanged is raised.
                if (this.IsDesigned)
                {
                    return;
                }

                // Visible is updated before the event, so handlers already see the new visibility.
                this.Visible = value;
                this.OnIsShownChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the first containing <see cref="Dialog"/> instance in the control hierarchy
        /// or null if none, taking into account designed dialogs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dialog Dialog
        {
            get
            {
                return Dialogs.Tools.SearchParentDialog(this);
            }
        }

        /// <summary>
        /// Gets whether this control is instanciated inside a designer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDesigned
        {
            get
            {
                // DesignMode covers a directly sited control; otherwise Tools.IsDesigned decides.
                if (this.DesignMode)
                    return true;
                else
                {
                    return Tools.IsDesigned(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets if set, <see cref="PaneTitle"/> to use on the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PaneTitle PaneTitle
        {
            get
            {
                return this.paneTitle;
            }
            set
            {
                this.paneTitle = value;
            }
        }

        /// <summary>
        /// Handles control enabled.
        /// </summary>
        bool IControl.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        /// <summary>
        /// Processes keys on the control.
        /// </summary>
        /// <param name="e"><see cref="KeyEventArgs"/> describing the key to process.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Numeric pad decimal key must be converted to C# CurrentInfo.NumberDecimalSeparator
            if ((e.KeyCode == Keys.Decimal) && this.ConvertsDecimalKeyToSeparatorKey)
            {
                // Find text box child control by searching Controls collection
                TextBox textBox = null;
                // The base spinner hosts its edit area as a child control; the first TextBox found
                // is used. If there is none, the key falls through unchanged to the base handler.
                foreach (Control theControl in this.Controls)
                {
                    textBox = theControl as TextBox;
                    if (textBox is { })
                    {
                        break;
                    }
                }

                // If found, change text, move caret and suppress key
                if (textBox is { })
                {
                    var decimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                    // The caret position is taken before Text is assigned, because assigning Text
                    // moves the caret. The caret always advances by one from the original
                    // selection start.
                    var newSelectionStart = textBox.SelectionStart + 1;
                    string newText = textBox.Text;
                    // Any selected text is replaced by the separator. For example, with "12345"
                    // and 3 characters selected from index 1, "15" remains; the separator goes in
                    // at 1, giving "1,5" with a comma separator, and the caret moves to 2.
                    if (textBox.SelectionStart != -1 && textBox.SelectionLength > 0)
                    {
                        newText = newText.Remove(textBox.SelectionStart, textBox.SelectionLength);
                    }
                    // SelectionStart still refers to the old text here, which is the position
                    // where the separator is inserted.
                    textBox.Text = newText.Insert(textBox.SelectionStart, decimalSeparator);
                    textBox.SelectionStart = newSelectionStart;
                    // This suppresses the key's own character so that only the separator is typed.
                    e.SuppressKeyPress = true;
                    // Text was changed directly, so TextChanged is raised so that listeners see
                    // the edit.
                    this.OnTextChanged(new EventArgs());
                }
            }

            // The base handler still runs, including after a conversion, so KeyDown subscribers
            // are notified.
            base.OnKeyDown(e);
        }
    }
}
