using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.FormattedNames;
using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.FormattedNames
{
	/// <summary>
	/// Provides a dialog box to enter the fixed text of a formatted name field.
	/// </summary>
	[ToolboxItem(false)]
	[Obfuscation(Exclude = true)]
	internal class FormattedNameStringFieldEditDialog : FormattedNameFieldEditDialog
	{
		private readonly TextBox textBoxValue = new TextBox();

		/// <summary>
		/// Initializes a new instance of the <see cref="FormattedNameStringFieldEditDialog"/> class.
		/// </summary>
		/// <param name="inCommand">The command.</param>
		/// <param name="inStringField">The field edited, or null to make one.</param>
		public FormattedNameStringFieldEditDialog(Command inCommand, FormattedNameStringField inStringField)
			: base(inCommand, inStringField)
		{
			textBoxValue.Dock = DockStyle.Top;
			Controls.Add(textBoxValue);
		}

		private FormattedNameStringField StringField
		{
			get { return EditedField as FormattedNameStringField; }
			set { EditedField = value; }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			textBoxValue.Text = StringField == null ? string.Empty : StringField.Value;
		}

		/// <summary>
		/// Writes the text into the field, made when the dialog was opened without one.
		/// </summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			base.OnValidating(e);

			if (StringField == null)
				StringField = new FormattedNameStringField(textBoxValue.Text);
			else
				StringField.Value = textBoxValue.Text;
		}
	}
}
