using System;
using System.Drawing;
using System.Windows.Forms;

using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace ZalsaNia.Kernel.WX.UI.ToolWindows
{
	/// <summary>
	/// The window of <see cref="ZalsaNia.Kernel.WX.MessageBox"/>: an icon, the message, the buttons, and the
	/// "Don't show this message again" box when the message is identified.
	/// </summary>
	internal sealed class MessageBoxForm : Form
	{
		#region Fields

		private readonly PictureBox iconBox = new PictureBox();
		private readonly TextBox messageBox = new TextBox();
		private readonly CheckBox checkBox = new CheckBox();
		private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
		private MessageBoxButtons buttons = MessageBoxButtons.OK;
		private MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1;
		private MessageBoxIcon icon = MessageBoxIcon.None;

		#endregion Fields

		#region Constructors

		public MessageBoxForm()
		{
			FormBorderStyle = FormBorderStyle.Sizable;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(420, 150);
			Padding = new Padding(10);

			iconBox.Dock = DockStyle.Left;
			iconBox.Width = 48;
			iconBox.SizeMode = PictureBoxSizeMode.CenterImage;

			messageBox.Dock = DockStyle.Fill;
			messageBox.Multiline = true;
			messageBox.ReadOnly = true;
			messageBox.BorderStyle = BorderStyle.None;
			messageBox.ScrollBars = ScrollBars.Vertical;
			messageBox.TabStop = false;

			checkBox.Dock = DockStyle.Bottom;
			checkBox.Text = Resources.Manager.GetString("Don't show this message again");
			checkBox.Visible = false;

			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonPanel.AutoSize = true;

			Controls.Add(messageBox);
			Controls.Add(iconBox);
			Controls.Add(checkBox);
			Controls.Add(buttonPanel);
			messageBox.BackColor = BackColor;
			UpdateButtons();
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets the message shown.
		/// </summary>
		public string Message
		{
			get { return messageBox.Text; }
			set { messageBox.Text = value == null ? string.Empty : value.Replace("\r\n", "\n").Replace("\n", Environment.NewLine); }
		}

		public MessageBoxButtons MessageBoxButtons
		{
			get { return buttons; }
			set { buttons = value; UpdateButtons(); }
		}

		public MessageBoxDefaultButton MessageBoxDefaultButton
		{
			get { return defaultButton; }
			set { defaultButton = value; UpdateButtons(); }
		}

		public MessageBoxIcon MessageBoxIcon
		{
			get { return icon; }
			set
			{
				icon = value;
				Icon lIcon = GetSystemIcon(value);
				iconBox.Image = lIcon == null ? null : lIcon.ToBitmap();
				iconBox.Visible = lIcon != null;
			}
		}

		/// <summary>
		/// Gets the "Don't show this message again" box.
		/// </summary>
		public CheckBox CheckBox
		{
			get { return checkBox; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Shows the "Don't show this message again" box when the message is identified by a type and a key.
		/// </summary>
		public void SetDontShowAgain(Type inType, string inKey, DialogResult inDefaultResult)
		{
			checkBox.Visible = inType != null && !string.IsNullOrWhiteSpace(inKey);
		}

		private static Icon GetSystemIcon(MessageBoxIcon inIcon)
		{
			switch (inIcon)
			{
				case MessageBoxIcon.Error: return SystemIcons.Error;
				case MessageBoxIcon.Warning: return SystemIcons.Warning;
				case MessageBoxIcon.Question: return SystemIcons.Question;
				case MessageBoxIcon.Information: return SystemIcons.Information;
				default: return null;
			}
		}

		/// <summary>
		/// Rebuilds the buttons for the button set; each one closes the box with its result.
		/// </summary>
		private void UpdateButtons()
		{
			buttonPanel.Controls.Clear();
			DialogResult[] lResults;

			switch (buttons)
			{
				case MessageBoxButtons.OKCancel: lResults = new[] { DialogResult.OK, DialogResult.Cancel }; break;
				case MessageBoxButtons.AbortRetryIgnore: lResults = new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }; break;
				case MessageBoxButtons.YesNoCancel: lResults = new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }; break;
				case MessageBoxButtons.YesNo: lResults = new[] { DialogResult.Yes, DialogResult.No }; break;
				case MessageBoxButtons.RetryCancel: lResults = new[] { DialogResult.Retry, DialogResult.Cancel }; break;
				default: lResults = new[] { DialogResult.OK }; break;
			}

			int lDefault = Math.Min((int)defaultButton >> 8, lResults.Length - 1);
			Button lDefaultButton = null;

			// The panel flows right to left, so the buttons are added from the last one.
			for (int i = lResults.Length - 1; i >= 0; i--)
			{
				Button lButton = new Button();
				lButton.Text = Resources.Manager.GetString(lResults[i].ToString());
				lButton.DialogResult = lResults[i];
				buttonPanel.Controls.Add(lButton);

				if (i == lDefault)
					lDefaultButton = lButton;
				if (lResults[i] == DialogResult.Cancel || lResults.Length == 1)
					CancelButton = lButton;
			}

			AcceptButton = lDefaultButton;
			ActiveControl = lDefaultButton;
		}

		/// <summary>
		/// A box shown modelessly hides itself on its buttons, so that waiting callers see it closed.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			Visible = false;
		}

		#endregion Methods
	}
}
