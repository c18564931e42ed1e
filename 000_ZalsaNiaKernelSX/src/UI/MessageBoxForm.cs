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
		private const int margin = 12;
		private readonly Panel messagePanel = new Panel();
		private readonly PictureBox iconBox = new PictureBox();
		private readonly Label messageLabel = new Label();
		private readonly Panel bottomPanel = new Panel();
		private readonly FlowLayoutPanel buttonsPanel = new FlowLayoutPanel();
		private System.Windows.Forms.MessageBoxDefaultButton defaultButton;
		private bool showsCheckBox;

		public MessageBoxForm()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;

			messageLabel.Location = new Point(0, margin);
			messagePanel.Dock = DockStyle.Fill;
			messagePanel.AutoScroll = true;
			messagePanel.Controls.Add(messageLabel);
			iconBox.Dock = DockStyle.Left;
			iconBox.SizeMode = PictureBoxSizeMode.CenterImage;
			CheckBox = new CheckBox { Text = "Don't show this message again", AutoSize = true, Visible = false, Location = new Point(margin, 0) };
			buttonsPanel.Dock = DockStyle.Bottom;
			buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonsPanel.Height = 23 + margin;
			buttonsPanel.Padding = new Padding(margin / 2, 0, margin / 2, 0);
			bottomPanel.Dock = DockStyle.Bottom;
			bottomPanel.Controls.Add(CheckBox);
			bottomPanel.Controls.Add(buttonsPanel);

			// Docked last to first: the bottom strip spans the width, the icon takes the left of
			// the rest and the message fills what remains.
			Controls.Add(messagePanel);
			Controls.Add(iconBox);
			Controls.Add(bottomPanel);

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
			showsCheckBox = inType != null;
			CheckBox.Visible = showsCheckBox;
			FitToContent();
		}

		/// <summary>
		/// Sizes the window to the message (wrapped at 480 pixels), the icon, the check box and the buttons.
		/// </summary>
		private void FitToContent()
		{
			Size lText = TextRenderer.MeasureText(messageLabel.Text, Font, new Size(480, int.MaxValue), TextFormatFlags.WordBreak);
			messageLabel.Size = lText;
			iconBox.Width = iconBox.Image == null ? margin : iconBox.Image.Width + 2 * margin;
			int lIconHeight = iconBox.Image == null ? 0 : iconBox.Image.Height;
			bottomPanel.Height = buttonsPanel.Height + (showsCheckBox ? CheckBox.PreferredSize.Height + margin / 2 : 0);
			int lButtonsWidth = buttonsPanel.Controls.Count * 81 + margin;
			int lCheckBoxWidth = showsCheckBox ? CheckBox.PreferredSize.Width + 2 * margin : 0;
			ClientSize = new Size(System.Math.Max(iconBox.Width + lText.Width + margin, System.Math.Max(lButtonsWidth, lCheckBoxWidth)), System.Math.Max(lIconHeight, lText.Height) + 2 * margin + bottomPanel.Height);
		}
	}
}
