using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.FormattedNames;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.FormattedNames
{
	/// <summary>
	/// Represents a FormattedName in a compact way :
	/// the formatted name is represented by a example value, this example value changes according to the FormattedName selected.
	/// The user can pass to the button the Formatted name and it will show the default formattedName
	/// Other values can be use to change the button behaviour.
	/// This button is used to insert a formatted name in an inspector.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.Button))]
	[ToolboxItem(true)]
	public sealed class FormattedNameButton : RequirableEditingControl<FormattedName>
	{
		#region Private Fields

		private FormattedName value;
		private bool requiresCounter;
		private ZalsaNia.Kernel.WX.Controls.Button embeddedControl;
		private Func<FormattedName> makeDefaultFormattedName;
		private Func<Command, FormattedName, FormattedNameDialog> makeFormattedNameDialog;

		#endregion Private Fields

		#region Public Constructors

		public FormattedNameButton()
		{
			this.InitializeComponent();
			this.ManagesCurrentError = false;
			this.requiresCounter = true;
			this.embeddedControl.Click += new EventHandler(button_Click);
			this.makeDefaultFormattedName = null;
			this.makeFormattedNameDialog = (command, formattedName)=> new FormattedNameDialog(command, formattedName);
		}

		#endregion Public Constructors

		#region Public Properties

		/// <summary>
		/// Tells or sets whether a counter is required.
		/// </summary>
		/// <value>
		/// determines if %C or %C2 are valid characters.
		/// </value>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether a counter is required.")]
		[DefaultValue(true)]
		public bool RequiresCounter
		{
			get
			{
				return this.requiresCounter;
			}
			set
			{
				this.requiresCounter = value;
			}
		}

		/// <summary>
		/// Method to retrieve a default formatted name in case "Value" is null : can be null (then an exception is thrown if the value is null)
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Func<FormattedName> MakeDefaultFormattedName
		{
			get
			{
				return this.makeDefaultFormattedName;
			}
			set
			{
				this.makeDefaultFormattedName = value;
			}
		}

		/// <summary>
		/// Method to retrieve a formatted name dialog : cannot be null (then an nullReferenceException is thrown if the value is null)
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Func<Command, FormattedName, FormattedNameDialog> MakeFormattedNameDialog
		{
			get
			{
				return this.makeFormattedNameDialog;
			}
			set
			{
				this.makeFormattedNameDialog = value;
			}
		}

		/// <summary>
		/// The setter calls overridable members; the warning is suppressed deliberately.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2214") /* validated OK. Not our case but we are sure not to worry about this message. */]
		public override FormattedName Value
		{
			get
			{
				return this.value;
			}
			set
			{
				if (this.value == value)
					return;

				this.value = value;
				this.InvalidateButtonText();
				this.OnValueChanged(EventArgs.Empty);
			}
		}
		#endregion Public Properties

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unhooks the click handler attached in the constructor before the base disposes
				// the controls.
				this.embeddedControl.Click -= new EventHandler(button_Click);
			}
			base.Dispose(disposing);
		}

		#region Private Methods

		private void InvalidateButtonText()
		{
			this.embeddedControl.Text = Value?.GetExampleName() ?? string.Empty;
		}
		#endregion

		#region Private Methods

		private void button_Click(object sender, EventArgs e)
		{
			var dialog = this.Dialog;
			// Edits a clone so that cancelling the dialog leaves Value untouched; with no Value
			// and no default factory the click throws.
			var newFormattedName = Value?.Clone() as FormattedName ?? this.MakeDefaultFormattedName?.Invoke() ?? throw new InvalidOperationException("The Value is null and there is no method to create a FormattedName.");
			var formattedNameDialog = MakeFormattedNameDialog(dialog.Command, newFormattedName);
			formattedNameDialog.RequiresCounter = RequiresCounter;
			// Value changes only when the dialog is confirmed with OK.
			if (formattedNameDialog.ShowDialog() == DialogResult.OK)
			{
				Value = newFormattedName;
				InvalidateButtonText();
			}
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.embeddedControl = new ZalsaNia.Kernel.WX.Controls.Button();
			this.embeddedControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Controls.Add(this.embeddedControl);
			this.Name = "UnitFormatEdit";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
