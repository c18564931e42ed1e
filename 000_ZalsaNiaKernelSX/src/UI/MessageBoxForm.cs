using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// The message box window of the application: an icon, the message, an optional "don't show
	/// this message again" check box and the buttons. The size follows the content each time a
	/// part is set, so the caller may still change it before showing the box.
	/// </summary>
	public class MessageBoxForm : Form
	{
		private readonly TableLayoutPanel panel = new TableLayoutPanel();
		private readonly PictureBox iconBox = new PictureBox();
		private readonly Label messageLabel = new Label();
		private readonly FlowLayoutPanel buttonsPanel = new FlowLayoutPanel();
		private System.Windows.Forms.MessageBoxDefaultButton defaultButton;

		public MessageBoxForm()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;

			CheckBox = new CheckBox { Text = "Don't show this message again", AutoSize = true, Visible = false, Margin = new Padding(12, 6, 12, 0) };
			iconBox.SizeMode = PictureBoxSizeMode.AutoSize;
			iconBox.Margin = new Padding(12);
			messageLabel.AutoSize = true;
			messageLabel.MaximumSize = new Size(480, 0);
			messageLabel.Margin = new Padding(0, 12, 12, 12);
			buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonsPanel.AutoSize = true;
			buttonsPanel.Dock = DockStyle.Fill;
			buttonsPanel.Padding = new Padding(6);

			panel.Dock = DockStyle.Fill;
			panel.AutoScroll = true;
			panel.ColumnCount = 2;
			panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			panel.Controls.Add(iconBox, 0, 0);
			panel.Controls.Add(messageLabel, 1, 0);
			panel.Controls.Add(CheckBox, 0, 1);
			panel.SetColumnSpan(CheckBox, 2);
			panel.Controls.Add(buttonsPanel, 0, 2);
			panel.SetColumnSpan(buttonsPanel, 2);
			Controls.Add(panel);

			MessageBoxButtons = System.Windows.Forms.MessageBoxButtons.OK;
		}

		/// <summary>
		/// The "don't show this message again" check box, shown by <see cref="SetDontShowAgain"/>.
		/// </summary>
		public CheckBox CheckBox { get; }

		public string Message
		{
			get { return messageLabel.Text; }
			set
			{
				messageLabel.Text = value;
				FitToContent();
			}
		}

		public System.Windows.Forms.MessageBoxIcon MessageBoxIcon
		{
			set
			{
				switch (value)
				{
					case System.Windows.Forms.MessageBoxIcon.Error:
						iconBox.Image = SystemIcons.Error.ToBitmap();
						break;
					case System.Windows.Forms.MessageBoxIcon.Question:
						iconBox.Image = SystemIcons.Question.ToBitmap();
						break;
					case System.Windows.Forms.MessageBoxIcon.Warning:
						iconBox.Image = SystemIcons.Warning.ToBitmap();
						break;
					case System.Windows.Forms.MessageBoxIcon.Information:
						iconBox.Image = SystemIcons.Information.ToBitmap();
						break;
					default:
						iconBox.Image = null;
						break;
				}
				FitToContent();
			}
		}

		/// <summary>
		/// The buttons, laid out right to left in reverse so they read left to right; Cancel, or No
		/// without Cancel, answers the Escape key.
		/// </summary>
		public System.Windows.Forms.MessageBoxButtons MessageBoxButtons
		{
			set
			{
				System.Windows.Forms.DialogResult[] lResults;
				switch (value)
				{
					case System.Windows.Forms.MessageBoxButtons.OKCancel:
						lResults = new[] { System.Windows.Forms.DialogResult.OK, System.Windows.Forms.DialogResult.Cancel };
						break;
					case System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore:
						lResults = new[] { System.Windows.Forms.DialogResult.Abort, System.Windows.Forms.DialogResult.Retry, System.Windows.Forms.DialogResult.Ignore };
						break;
					case System.Windows.Forms.MessageBoxButtons.YesNoCancel:
						lResults = new[] { System.Windows.Forms.DialogResult.Yes, System.Windows.Forms.DialogResult.No, System.Windows.Forms.DialogResult.Cancel };
						break;
					case System.Windows.Forms.MessageBoxButtons.YesNo:
						lResults = new[] { System.Windows.Forms.DialogResult.Yes, System.Windows.Forms.DialogResult.No };
						break;
					case System.Windows.Forms.MessageBoxButtons.RetryCancel:
						lResults = new[] { System.Windows.Forms.DialogResult.Retry, System.Windows.Forms.DialogResult.Cancel };
						break;
					default:
						lResults = new[] { System.Windows.Forms.DialogResult.OK };
						break;
				}
				buttonsPanel.Controls.Clear();
				CancelButton = null;
				for (int lIndex = lResults.Length - 1; lIndex >= 0; lIndex--)
				{
					Button lButton = new Button { Text = lResults[lIndex] == System.Windows.Forms.DialogResult.OK ? "OK" : "&" + lResults[lIndex], DialogResult = lResults[lIndex], Tag = lIndex };
					buttonsPanel.Controls.Add(lButton);
					if (lResults[lIndex] == System.Windows.Forms.DialogResult.Cancel || (lResults[lIndex] == System.Windows.Forms.DialogResult.No && CancelButton == null) || lResults.Length == 1)
					{
						CancelButton = lButton;
					}
				}
				MessageBoxDefaultButton = defaultButton;
			}
		}

		/// <summary>
		/// The button focused first and pressed by Enter (the first one when there are fewer).
		/// </summary>
		public System.Windows.Forms.MessageBoxDefaultButton MessageBoxDefaultButton
		{
			set
			{
				defaultButton = value;
				int lIndex = value == System.Windows.Forms.MessageBoxDefaultButton.Button3 ? 2 : value == System.Windows.Forms.MessageBoxDefaultButton.Button2 ? 1 : 0;
				foreach (Button lButton in buttonsPanel.Controls)
				{
					if ((int)lButton.Tag == System.Math.Min(lIndex, buttonsPanel.Controls.Count - 1))
					{
						AcceptButton = lButton;
						ActiveControl = lButton;
					}
				}
				FitToContent();
			}
		}

		/// <summary>
		/// Shows the "don't show this message again" check box when the message has a type and key.
		/// </summary>
		public void SetDontShowAgain(Type inType, string inKey, System.Windows.Forms.DialogResult inDefaultResult)
		{
			CheckBox.Visible = inType != null;
			FitToContent();
		}

		private void FitToContent()
		{
			ClientSize = panel.GetPreferredSize(Size.Empty);
		}
	}
}
