using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.ErrorReporting
{
	/// <summary>
	/// Shows a text of the error report: the report itself, the result of sending it, or why it was not sent.
	/// </summary>
	internal sealed class ResultForm : Form
	{
		/// <summary>
		/// The text shown.
		/// </summary>
		internal readonly RichTextBox richTextBox = new RichTextBox();

		/// <summary>
		/// A link under the text, hidden until a caller shows it.
		/// </summary>
		internal readonly LinkLabel linkLabel = new LinkLabel();

		public ResultForm()
		{
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(480, 200);

			Button lOkButton = new Button();
			lOkButton.Text = Resources.Manager.GetString("OK");
			lOkButton.DialogResult = DialogResult.OK;
			lOkButton.Dock = DockStyle.Bottom;
			AcceptButton = lOkButton;
			CancelButton = lOkButton;

			linkLabel.Dock = DockStyle.Bottom;
			linkLabel.Visible = false;

			richTextBox.Dock = DockStyle.Fill;
			richTextBox.ReadOnly = true;

			Controls.Add(richTextBox);
			Controls.Add(linkLabel);
			Controls.Add(lOkButton);
		}
	}
}
