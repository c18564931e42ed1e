using System;
using System.Windows.Forms;

using User = ZalsaNia.Kernel.SX.Protection.Cls.User.User;

namespace ZalsaNia.Kernel.WX.Protection
{
	/// <summary>
	/// The panel of the user signed in to the cloud licence service, with the button signing out of this dialog.
	/// </summary>
	public class CLSConnectedControl : UserControl
	{
		private readonly Label labelUser = new Label();
		private readonly Button buttonDisconnect = new Button();

		/// <summary>
		/// Raised when the user signs out.
		/// </summary>
		public event EventHandler IsDisconnected;

		public CLSConnectedControl(User inUser)
		{
			labelUser.AutoSize = true;
			labelUser.Dock = DockStyle.Top;
			buttonDisconnect.Text = Resources.Manager.GetString("Sign out");
			buttonDisconnect.AutoSize = true;
			buttonDisconnect.Dock = DockStyle.Top;
			buttonDisconnect.Click += buttonDisconnect_Click;
			Controls.Add(buttonDisconnect);
			Controls.Add(labelUser);
			SetUser(inUser);
		}

		/// <summary>
		/// Gets or sets whether the panel is shown.
		/// </summary>
		public bool IsShown
		{
			get { return Visible; }
			set { Visible = value; }
		}

		/// <summary>
		/// Shows the user signed in.
		/// </summary>
		public void SetUser(User inUser)
		{
			labelUser.Text = Resources.Manager.GetString("Signed in:") + " " + (inUser == null ? string.Empty : inUser.Id);
		}

		private void buttonDisconnect_Click(object sender, EventArgs e)
		{
			Application.ConnectedUser = null;
			IsDisconnected?.Invoke(this, EventArgs.Empty);
		}
	}
}
