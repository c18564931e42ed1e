/*
 * Builds a fixed-layout dialog that asks for a proxy account and password, with a prompt, two
 * labelled text boxes and OK and Cancel buttons. The buttons close the dialog with their result,
 * and the text fields are internal so other code in the assembly can read what was typed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Deployment.Update.Forms
{
	/// <summary>
	/// Asks the account and password of the proxy; OK keeps them.
	/// </summary>
	internal class CredentialsForm : BaseForm
	{
		/// <summary>
		/// The labels and text boxes are internal so that code elsewhere in the assembly can set or
		/// read them directly, for instance to read the typed values after the dialog returns.
		/// </summary>
		internal Label label;
		internal Label labelAccount;
		internal Label labelPassword;
		internal TextBox textBoxAccount;
		internal TextBox textBoxPassword;
		Button buttonOK;
		Button buttonCancel;

		public CredentialsForm()
		{
			label = new Label() { Location = new Point(12, 12), Size = new Size(336, 32), ForeColor = TextColor };
			labelAccount = new Label() { Location = new Point(12, 53), Size = new Size(90, 20), ForeColor = TextColor };
			labelPassword = new Label() { Location = new Point(12, 83), Size = new Size(90, 20), ForeColor = TextColor };
			textBoxAccount = new TextBox() { Location = new Point(108, 50), Size = new Size(240, 20) };
			// The system mask character is shown in place of the typed password.
			textBoxPassword = new TextBox() { Location = new Point(108, 80), Size = new Size(240, 20), UseSystemPasswordChar = true };
			// Because each button carries a DialogResult, a click closes a modal dialog with that
			// result without any click handler.
			buttonOK = new Button() { Location = new Point(192, 115), Size = new Size(75, 25), DialogResult = DialogResult.OK, ForeColor = TextColor };
			buttonCancel = new Button() { Location = new Point(273, 115), Size = new Size(75, 25), DialogResult = DialogResult.Cancel, ForeColor = TextColor };

			label.Text = Resources.Manager.GetString("The proxy server asks for an account and a password:");
			labelAccount.Text = Resources.Manager.GetString("Account:");
			labelPassword.Text = Resources.Manager.GetString("Password:");
			buttonOK.Text = Resources.Manager.GetString("OK");
			buttonCancel.Text = Resources.Manager.GetString("Cancel");

			ClientSize = new Size(360, 152);
			Controls.AddRange(new Control[] { label, labelAccount, textBoxAccount, labelPassword, textBoxPassword, buttonOK, buttonCancel });
			// Enter acts as OK and Escape as Cancel.
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ShowInTaskbar = false;
			Icon = GetIcon();
		}
	}
}
