using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.FormattedNames;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.FormattedNames
{
	/// <summary>
	/// Provides a dialog box to enter the parameters of a counter in a formatted name field.
	/// </summary>
	[ToolboxItem(false)]
	[Obfuscation(Exclude = true)]
	internal class FormattedNamedCounterFieldEditDialog : FormattedNameFieldEditDialog
	{
		private Label labelMinCharacters;

		private Label labelDefaultCharacter;

		private TextBox textBoxDefaultCharacter;

		private Label labelStartingValue;

		private TextBox textBoxStartingValue;

		private Label labelExample;

		private NumericUpDown numericUpDownMinCharacters;

		private Label labelCounterType;

		private ComboBoxEnum comboBoxEnumCounterType;

		/// <summary>
		/// Constructor ;
		/// should not be called (serializer only).
		/// </summary>
		public FormattedNamedCounterFieldEditDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FormattedNamedCounterFieldEditDialog"/> class.
		/// </summary>
		/// <param name="inCommand">The in command.</param>
		/// <param name="inCounterField">The in counter field.</param>
		public FormattedNamedCounterFieldEditDialog(Command inCommand, FormattedNameCounterField inCounterField)
			: base(inCommand, inCounterField)
		{
			InitializeComponent();

			// The None kind is hidden from the list, so CounterType should only yield a kind the
			// switches below handle; None would reach their default branches and throw.
			comboBoxEnumCounterType.SkippedValues = new IntList() { (int)FormattedNameCounterType.None };
			numericUpDownMinCharacters.ValueChanged += new EventHandler(numericUpDownCharactersNumber_ValueChanged);
			textBoxDefaultCharacter.TextChanged += new EventHandler(textBoxDefaultCharacter_TextChanged);
			textBoxStartingValue.TextChanged += new EventHandler(textBoxValue_TextChanged);
			textBoxStartingValue.UpdatingCurrentError += new UpdatingCurrentErrorEventHandler(textBoxValue_UpdatingCurrentError);
		}
		
		/// <summary>
		/// Gets or sets the counter field.
		/// </summary>
		/// <value>
		/// The counter field.
		/// </value>
		private FormattedNameCounterField CounterField
		{
			set
			{
				this.EditedField = value;
			}

			get
			{
				return this.EditedField as FormattedNameCounterField;
			}
		}

		/// <summary>
		/// Gets the type of the counter.
		/// </summary>
		/// <value>
		/// The type of the counter.
		/// </value>
		private FormattedNameCounterType CounterType
		{
			get
			{
				return (FormattedNameCounterType)comboBoxEnumCounterType.SelectedValue;
			}
		}

		/// <summary>
		/// Called when [load].
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// With no field to edit, a fresh field supplies the initial control values; the field
			// itself is created only in OnValidating.
			FormattedNameCounterField field = CounterField ?? new FormattedNameCounterField();
			comboBoxEnumCounterType.SelectedValue = (int)field.Type;
			numericUpDownMinCharacters.Value = field.MinCharacters;
			textBoxDefaultCharacter.Text = field.DefaultCharacter;
			textBoxStartingValue.Text = field.CurrentValue;

			// Subscribed only after the saved values are loaded, so setting the stored type does
			// not fire the handler and overwrite the saved start value with the default.
			comboBoxEnumCounterType.SelectedIndexChanged += new EventHandler(comboBoxEnumCounterType_SelectedIndexChanged);
		}

		/// <summary>
		/// Called when [accepting].
		/// </summary>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs" /> instance containing the event data.</param>
		protected override void OnAccepting(CancelEventArgs e)
		{
			base.OnAccepting(e);

			// The check runs only when editing an existing field; a new dialog with no field skips
			// it and relies on the error shown by the text box.
			if (CounterField != null)
			{
				// Check the value has the correct type 
				Regex matchPattern;
				string errorMessage;

				switch (CounterType)
				{
					case FormattedNameCounterType.Number:
					{
						matchPattern = new Regex("^[0-9]*$");
						errorMessage = Resources.Manager.GetString("Counter value must be numeric!");
						break;
					}
					case FormattedNameCounterType.AlphabeticalLower:
					{
						matchPattern = new Regex("^[a-z]*$");
						errorMessage = Resources.Manager.GetString("Counter value must be alphabetic lower case!");
						break;
					}
					case FormattedNameCounterType.AlphabeticalUpper:
					{
						matchPattern = new Regex("^[A-Z]*$");
						errorMessage = Resources.Manager.GetString("Counter value must be alphabetic upper case!");
						break;
					}

					default:
					{
						// Reached only if a kind other than the three listed is selected.
						throw new NotSupportedException(CounterField.ToString());
					}
				}

				// The patterns allow an empty string, so an empty start value is accepted here for
				// every kind.
				if (!matchPattern.IsMatch(textBoxStartingValue.Text))
				{
					Reporting.ReportError(errorMessage);
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Called when [validating].
		/// </summary>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs" /> instance containing the event data.</param>
		protected override void OnValidating(CancelEventArgs e)
		{
			base.OnValidating(e);

			// Read from the controls at validation time, so the field is written only when the
			// dialog validates.
			int minCharacters = System.Convert.ToInt32(numericUpDownMinCharacters.Value);
			string defaultCharacter = textBoxDefaultCharacter.Text;
			string currentCharacter = textBoxStartingValue.Text;

			// This creates the field when the dialog was opened without one, so EditedField is
			// non-null after validation in both cases.
			if (CounterField == null)
			{
				CounterField = new FormattedNameCounterField(CounterType, minCharacters, defaultCharacter, currentCharacter);
			}

			else
			{
				CounterField.Type = this.CounterType;
				CounterField.MinCharacters = minCharacters;
				CounterField.DefaultCharacter = defaultCharacter;
				CounterField.CurrentValue = currentCharacter;
			}
		}

		/// <summary>
		/// Displays the example.
		/// </summary>
		private void DisplayExample()
		{
			// The spin box bounds this to 1 through 10, so the conversion cannot overflow.
			int minCharacters = System.Convert.ToInt32(numericUpDownMinCharacters.Value);
			string currentValue = textBoxStartingValue.Text;

			// Prefixes the whole padding text once per missing character, so a padding text longer
			// than one character makes the example longer than the minimum. Example: start "7",
			// minimum 3, padding "0" gives "007".
			for (int i = currentValue.Length; i < minCharacters; i++)
			{
				currentValue = textBoxDefaultCharacter.Text + currentValue;
			}

			// The format string is fetched through the resource manager so the example label is
			// localized.
			labelExample.Text = Resources.Manager.GetString("Example: {0}");
			labelExample.Text = string.Format(labelExample.Text, currentValue);
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the comboBoxEnumCounterType control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void comboBoxEnumCounterType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Changing the kind resets the start value to the first value of that kind, since the
			// old value may not fit the new kind.
			switch (CounterType)
			{
				case FormattedNameCounterType.Number:
				{
					textBoxStartingValue.Text = "1";
					break;
				}
				case FormattedNameCounterType.AlphabeticalLower:
				{
					textBoxStartingValue.Text = "a";
					break;
				}
				case FormattedNameCounterType.AlphabeticalUpper:
				{
					textBoxStartingValue.Text = "A";
					break;
				}
				default:
				{
					// Reached only for a kind outside the three listed.
					throw new NotSupportedException(CounterField.ToString());
				}
			}
		}

		/// <summary>
		/// Handles the ValueChanged event of the numericUpDownMinCharacters control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void numericUpDownCharactersNumber_ValueChanged(object sender, EventArgs e)
		{
			DisplayExample();
		}

		/// <summary>
		/// Handles the TextChanged event of the textBoxDefaultCharacter control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void textBoxDefaultCharacter_TextChanged(object sender, EventArgs e)
		{
			DisplayExample();
		}

		/// <summary>
		/// Handles the TextChanged event of the textBoxStartingValue control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void textBoxValue_TextChanged(object sender, EventArgs e)
		{
			DisplayExample();
		}

		/// <summary>
		/// Handles the UpdatingCurrentError event of the textBoxStartingValue control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ZalsaNia.Kernel.WX.Controls.UpdatingCurrentErrorEventArgs" /> instance containing the event data.</param>
		private void textBoxValue_UpdatingCurrentError(object sender, UpdatingCurrentErrorEventArgs e)
		{
			// Skips validation while the controls are being filled, when the counter type may not
			// yet be set.
			if (!IsLoaded)
			{
				return;
			}

			// Setting e.Error marks the text box with the message; leaving it unset clears any
			// earlier error.
			if (!FormattedNameCounterField.IsValidStartString(this.textBoxStartingValue.Text, CounterType))
			{
				e.Error = Resources.Manager.GetString("Invalid value for this kind of counter.");
			}
		}

		/// <summary>
		/// Initializes the component.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormattedNamedCounterFieldEditDialog));
			this.labelMinCharacters = new ZalsaNia.Kernel.WX.Controls.Label();
			this.labelDefaultCharacter = new ZalsaNia.Kernel.WX.Controls.Label();
			this.textBoxDefaultCharacter = new ZalsaNia.Kernel.WX.Controls.TextBox();
			this.labelStartingValue = new ZalsaNia.Kernel.WX.Controls.Label();
			this.textBoxStartingValue = new ZalsaNia.Kernel.WX.Controls.TextBox();
			this.labelExample = new ZalsaNia.Kernel.WX.Controls.Label();
			this.numericUpDownMinCharacters = new ZalsaNia.Kernel.WX.Controls.NumericUpDown();
			this.labelCounterType = new ZalsaNia.Kernel.WX.Controls.Label();
			this.comboBoxEnumCounterType = new ZalsaNia.Kernel.WX.Controls.ComboBoxEnum();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinCharacters)).BeginInit();
			this.SuspendLayout();
			// 
			// labelMinCharacters
			// 
			this.labelMinCharacters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			resources.ApplyResources(this.labelMinCharacters, "labelMinCharacters");
			this.labelMinCharacters.Name = "labelMinCharacters";
			this.labelMinCharacters.TabIndex = 0;
			// 
			// labelDefaultCharacter
			// 
			this.labelDefaultCharacter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			resources.ApplyResources(this.labelDefaultCharacter, "labelDefaultCharacter");
			this.labelDefaultCharacter.Name = "labelDefaultCharacter";
			this.labelDefaultCharacter.TabIndex = 2;
			// 
			// textBoxDefaultCharacter
			// 
			this.textBoxDefaultCharacter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			resources.ApplyResources(this.textBoxDefaultCharacter, "textBoxDefaultCharacter");
			this.textBoxDefaultCharacter.Name = "textBoxDefaultCharacter";
			this.textBoxDefaultCharacter.TabIndex = 3;
			// 
			// labelStartingValue
			// 
			this.labelStartingValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			resources.ApplyResources(this.labelStartingValue, "labelStartingValue");
			this.labelStartingValue.Name = "labelStartingValue";
			this.labelStartingValue.TabIndex = 4;
			// 
			// textBoxStartingValue
			// 
			this.textBoxStartingValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			resources.ApplyResources(this.textBoxStartingValue, "textBoxStartingValue");
			this.textBoxStartingValue.Name = "textBoxStartingValue";
			this.textBoxStartingValue.TabIndex = 5;
			// 
			// labelExample
			// 
			this.labelExample.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			resources.ApplyResources(this.labelExample, "labelExample");
			this.labelExample.Name = "labelExample";
			this.labelExample.TabIndex = 6;
			// 
			// numericUpDownMinCharacters
			// 
			resources.ApplyResources(this.numericUpDownMinCharacters, "numericUpDownMinCharacters");
			this.numericUpDownMinCharacters.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.numericUpDownMinCharacters.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownMinCharacters.Name = "numericUpDownMinCharacters";
			this.numericUpDownMinCharacters.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// labelCounterType
			// 
			this.labelCounterType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			resources.ApplyResources(this.labelCounterType, "labelCounterType");
			this.labelCounterType.Name = "labelCounterType";
			this.labelCounterType.TabIndex = 9;
			// 
			// comboBoxEnumCounterType
			// 
			this.comboBoxEnumCounterType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.comboBoxEnumCounterType.EnumTypeFullName = "ZalsaNia.Kernel.TX.FormattedNames.FormattedNameCounterType";
			resources.ApplyResources(this.comboBoxEnumCounterType, "comboBoxEnumCounterType");
			this.comboBoxEnumCounterType.Name = "comboBoxEnumCounterType";
			this.comboBoxEnumCounterType.TabIndex = 10;
			// 
			// FormattedNamedCounterFieldEditDialog
			// 
			this.AcceptButtonState = ZalsaNia.Kernel.WX.Dialogs.DialogAcceptButtonState.OK;
			this.Controls.Add(this.comboBoxEnumCounterType);
			this.Controls.Add(this.labelCounterType);
			this.Controls.Add(this.numericUpDownMinCharacters);
			this.Controls.Add(this.labelExample);
			this.Controls.Add(this.textBoxStartingValue);
			this.Controls.Add(this.labelStartingValue);
			this.Controls.Add(this.textBoxDefaultCharacter);
			this.Controls.Add(this.labelDefaultCharacter);
			this.Controls.Add(this.labelMinCharacters);
			this.IsPreviousButtonVisible = ZalsaNia.Kernel.WX.Dialogs.DialogPreviousButtonVisibility.IfRequired;
			this.Name = "FormattedNamedCounterFieldEditDialog";
			this.PinButtonState = ZalsaNia.Kernel.WX.Dialogs.DialogPinButtonState.None;
			this.PreviewButtonState = ZalsaNia.Kernel.WX.Dialogs.DialogPreviewButtonState.None;
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinCharacters)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
