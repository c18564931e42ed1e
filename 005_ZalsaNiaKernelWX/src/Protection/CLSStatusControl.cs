/*
 * Fills one label with the state of the licence service: once the control loads, it shows a
 * waiting mark, asks the service for its status, then shows the reply's text or the word for
 * unavailable.
 */
using System;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Protection.Cls.Api;
using ZalsaNia.Kernel.SX.Protection.Cls.Security.User;

namespace ZalsaNia.Kernel.WX.Protection
{
	/// <summary>
	/// Shows whether the cloud licence service answers, asked when the control is shown.
	/// </summary>
	public class CLSStatusControl : UserControl
	{
		private readonly Label labelStatus = new Label();

		public CLSStatusControl()
		{
			labelStatus.AutoSize = true;
			labelStatus.Dock = DockStyle.Fill;
			Controls.Add(labelStatus);
		}

		protected override async void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (DesignMode)
				return;

			labelStatus.Text = Resources.Manager.GetString("License service:") + " ...";
			Reply<string> lReply = await ServiceProvider.LicenseService.Status();
			// The await can end after the control is closed, so the reply is then dropped.
			if (IsDisposed)
				return;

			// A null reply and a failed one both show unavailable.
			labelStatus.Text = Resources.Manager.GetString("License service:") + " "
				+ (lReply != null && lReply.IsSucceed ? lReply.Result : Resources.Manager.GetString("unavailable"));
		}
	}
}
