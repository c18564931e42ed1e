using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// Shows the text of a result (a report, an error) that the user can read and copy, with an
	/// optional link below it and a Close button.
	/// </summary>
	public class ResultForm : Form
	{
		/// <summary>
		/// The read-only text.
		/// </summary>
		public RichTextBox richTextBox;

		/// <summary>
		/// A link below the text, hidden until the caller shows it.
		/// </summary>
		public LinkLabel linkLabel;

		public ResultForm()
		{
			richTextBox = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = SystemColors.Window };
			linkLabel = new LinkLabel { Dock = DockStyle.Bottom, Visible = false, Padding = new Padding(6) };
			Button lCloseButton = new Button { Text = "Close", DialogResult = System.Windows.Forms.DialogResult.OK, Anchor = AnchorStyles.Right };
			FlowLayoutPanel lButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(6) };
			lButtons.Controls.Add(lCloseButton);
			Controls.Add(richTextBox);
			Controls.Add(linkLabel);
			Controls.Add(lButtons);
			AcceptButton = lCloseButton;
			CancelButton = lCloseButton;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 200);
		}
	}
}
