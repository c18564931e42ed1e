using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Protection.Cls.Api;
using ZalsaNia.Kernel.SX.Protection.Cls.Security.User;
using ZalsaNia.Kernel.SX.UI;

using User = ZalsaNia.Kernel.SX.Protection.Cls.User.User;

namespace ZalsaNia.Kernel.WX.Protection
{
	/// <summary>
	/// The sign-in panel of the cloud licence service: its button asks the service for the user signed in on this
	/// computer.
	/// </summary>
	public class CLSConnectionControl : UserControl
	{
		private readonly Button buttonConnect = new Button();

		/// <summary>
		/// Raised when the service reports a user signed in.
		/// </summary>
		public event EventHandler<CLSConnectionEventArgs> IsConnected;

		public CLSConnectionControl()
		{
			buttonConnect.Text = Resources.Manager.GetString("Sign in");
			buttonConnect.AutoSize = true;
			buttonConnect.Click += buttonConnect_Click;
			Controls.Add(buttonConnect);
		}

		/// <summary>
		/// Gets or sets whether the panel is shown.
		/// </summary>
		public bool IsShown
		{
			get { return Visible; }
			set { Visible = value; }
		}

		private async void buttonConnect_Click(object sender, EventArgs e)
		{
			buttonConnect.Enabled = false;
			try
			{
				AuthenticatedUser lProfile = await Connector.IsConnected();
				if (lProfile == null)
				{
					Reporting.ReportWarning(Resources.Manager.GetString("Unable to sign in to the license service."));
					return;
				}

				IsConnected?.Invoke(this, new CLSConnectionEventArgs(new User(lProfile)));
			}
			finally
			{
				buttonConnect.Enabled = true;
			}
		}
	}
}
