using System.ComponentModel;
using System.Reflection;
using ZalsaNia.Kernel.TX.FormattedNames;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.FormattedNames
{
	/// <summary>
	/// Provides a base dialog box to define a formatted name field.
	/// </summary>
	[ToolboxItem(false)]
	[Obfuscation(Exclude = true)]
	public class FormattedNameFieldEditDialog : DialogBox
	{
		/// <summary>
		/// The field being edited; it may be null when the dialog is used to create a new field.
		/// </summary>
		private FormattedNameField editedField;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructor ;
		/// should not be called (serializer only).
		/// </summary>
		public FormattedNameFieldEditDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="FormattedNameFieldEditDialog"/> class.
		/// </summary>
		/// <param name="inCommand">The command.</param>
		/// <param name="inEditedField">The edited field.</param>
		public FormattedNameFieldEditDialog(Command inCommand, FormattedNameField inEditedField) :
			base(inCommand)
		{
			InitializeComponent();

			// The reference passed in is kept, so derived dialogs that update its properties
			// change the caller's object.
			this.editedField = inEditedField;
		}

		/// <summary>
		/// Gets or sets the edited field.
		/// </summary>
		/// <value>The edited field.</value>
		public FormattedNameField EditedField
		{
			get
			{
				return this.editedField;
			}

			set
			{
				this.editedField = value;
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Form" /> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// components is created in InitializeComponent, so it is null only if disposal happens
			// before construction completes.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initializes the component.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
	}
}
