using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Deployment.Update.Forms
{
	/// <summary>
	/// Shows the progress of the update of ZalsaNia'Update itself.
	/// </summary>
	internal class AutoUpdateForm : BaseForm
	{
		Label label;
		ProgressBar progressBar;

		public AutoUpdateForm()
		{
			label = new Label() { Location = new Point(12, 15), Size = new Size(336, 20), ForeColor = TextColor };
			label.Text = Resources.Manager.GetString("Updating ZalsaNia'Update...");
			progressBar = new ProgressBar() { Location = new Point(12, 45), Size = new Size(336, 16) };

			ClientSize = new Size(360, 80);
			ControlBox = false;
			Controls.AddRange(new Control[] { label, progressBar });
			Icon = GetIcon();
		}

		/// <summary>
		/// Progress from 0 to 100, drawn at once.
		/// </summary>
		public int ProgressBarValue
		{
			get { return progressBar.Value; }
			set
			{
				progressBar.Value = value;
				progressBar.Refresh();
			}
		}
	}
}
