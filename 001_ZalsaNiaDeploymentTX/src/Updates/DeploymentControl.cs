/*
 * Shows a deployment of update files in a grid, starts it through UpdateDeployer, and reports
 * progress and result in a label and a progress bar. BeginDeploy stores the deployment settings
 * and fills one row per update file. UpdateDeployer then calls UploadProgressHandler and
 * UploadResultHandler, which touch the controls only through Invoke so the work runs on the
 * control's thread. A single button either cancels the running deployment or, after a cancel or
 * failure, restarts it with the saved settings. The caller learns the outcome through the delegate
 * given to BeginDeploy.
 */
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Units;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Deployment.TX.Updates
{
	[ToolboxBitmap(typeof(ZalsaNia.Kernel.WX.Controls.DataGridView))]
	[ToolboxItem(true)]
	public partial class DeploymentControl : ZalsaNia.Kernel.WX.Controls.UserControl
	{
		/// <summary>
		/// Arguments kept from BeginDeploy so a retry can restart with the same values.
		/// </summary>
		string deploymentFolder;
		string deploymentFtpServer;
		string ftpAccount;
		string ftpPassword;
		UpdateFileList updateFiles;
		bool makeAvailable;
		ResultDelegate resultDelegate;

		private delegate void SetTextDelegate(Control inControl, string inText);
		private delegate void SetProgressValueDelegate(int inValue);
		private delegate void SetDataGridViewSelectedRowDelegate(UpdateFile inUpdateFile);
		private delegate void SetEnabledDelegate(Control inControl, bool inEnabled);

		/// <summary>
		/// True after a canceled or failed run, making the button restart instead of cancel;
		/// updateToRetry holds the update reported as failed.
		/// </summary>
		bool retry;
		UpdateFile updateToRetry;

		public DeploymentControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// A single column whose cells hold UpdateFile objects.
			dataGridView.AddColumn("Update Name", typeof(UpdateFile));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Forwards to the base colour but hides the property from the property grid and from
		/// designer serialization; ForeColor below does the same.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}

			set
			{
				base.BackColor = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}

			set
			{
				base.ForeColor = value;
			}
		}

		/// <summary>
		/// Begins deployment process.
		/// </summary>
		/// <param name="inDeploymentFolder"></param>
		/// <param name="inUpdateFiles"></param>
		public void BeginDeploy(string inDeploymentFolder, string inDeploymentFtpServer, string inFtpAccount, string inFtpPassword, UpdateFileList inUpdateFiles, bool inMakeAvailable, ResultDelegate inResultDelegate)
		{
			// Nothing starts and no state changes when both the folder and the FTP server are
			// blank.
			if (string.IsNullOrWhiteSpace(inDeploymentFolder) &&
				string.IsNullOrWhiteSpace(inDeploymentFtpServer))
				return;

			deploymentFolder = inDeploymentFolder;
			deploymentFtpServer = inDeploymentFtpServer;
			ftpAccount = inFtpAccount;
			ftpPassword = inFtpPassword;
			updateFiles = inUpdateFiles;
			makeAvailable = inMakeAvailable;
			resultDelegate = inResultDelegate;

			dataGridView.Clear();
			labelProgress.Text = Resources.Manager.GetString("Working...");

			buttonRetryOrCancel.Enabled = true;
			buttonRetryOrCancel.Text = "Cancel";

			retry = false;
			updateToRetry = null;

			// Rows follow list order, so a row index equals the file's index in updateFiles, which
			// SetDataGridViewSelectedRow relies on.
			foreach (UpdateFile file in updateFiles)
			{
				dataGridView.AddRow(new List<object>() { file });
			}

			progressBar.Value = 0;

			// A fresh start passes null where the retry path passes updateToRetry.
			UpdateDeployer.BeginDeploy(deploymentFolder, deploymentFtpServer, ftpAccount, ftpPassword, updateFiles, null, makeAvailable, UploadProgressHandler, UploadResultHandler);
		}

		/// <summary>
		/// Handles update progress.
		/// </summary>
		/// <param name="inStatus"></param>
		/// <param name="inUpdateFile"></param>
		/// <param name="inProgress"></param>
		/// <param name="inTotal"></param>
		/// <param name="inRemainingTime"></param>
		private void UploadProgressHandler(ProgressStatus inStatus, UpdateFile inUpdateFile, long inProgress, long inTotal, TimeSpan inRemainingTime)
		{
			// Keep item in list view visible.
			dataGridView.Invoke(new SetDataGridViewSelectedRowDelegate(SetDataGridViewSelectedRow), new object[] { inUpdateFile });

			// Refresh labelCurrentStatus.
			string labelCurrentStatusText = string.Empty;

			// Only these statuses update the display; any other status returns after the row is
			// selected, leaving the label and bar unchanged.
			switch (inStatus)
			{
				case ProgressStatus.Initializing:
					labelCurrentStatusText = Resources.Manager.GetString("Initializing:") + " " + inUpdateFile.ToString() + " - " + Tools.GetRemainingTimeString(inRemainingTime);
					break;

				case ProgressStatus.Uploading:
				case ProgressStatus.Copying:
					labelCurrentStatusText = (inStatus == ProgressStatus.Copying ? Resources.Manager.GetString("Copying:") : Resources.Manager.GetString("Uploading:")) + " " + inUpdateFile.ToString() + " - " + Tools.GetRemainingTimeString(inRemainingTime);
					break;

				case ProgressStatus.Renaming:
					labelCurrentStatusText = Resources.Manager.GetString("Renaming:") + " " + inUpdateFile.ToString() + " - " + Tools.GetRemainingTimeString(inRemainingTime);
					break;

				case ProgressStatus.UpdatingTxt:
					labelCurrentStatusText = Resources.Manager.GetString("Updating ZalsaNia'Update.txt...");
					break;

				default:
					return;
			}

			labelProgress.Invoke(new SetTextDelegate(SetText), new object[] { labelProgress, labelCurrentStatusText });

			// Refresh progressBar.
			if (inStatus != ProgressStatus.UpdatingTxt)
			{
				// Percent done, capped at 100: a progress of 512 out of 2048 gives 25, and
				// progress above the total still shows 100.
				int value = Math.Min((int)(inProgress * 100 / inTotal), 100);
				progressBar.Invoke(new SetProgressValueDelegate(SetProgressValue), new object[] { value });
			}
		}

		/// <summary>
		/// Sets data grid view selected row.
		/// </summary>
		/// <param name="inUpdateFile"></param>
		private void SetDataGridViewSelectedRow(UpdateFile inUpdateFile)
		{
			// Files not in updateFiles are ignored; otherwise the row is selected and scrolled to
			// the top of the grid.
			int index = updateFiles.IndexOf(inUpdateFile);

			if (index == -1)
				return;

			dataGridView.Rows[index].Selected = true;
			dataGridView.FirstDisplayedScrollingRowIndex = index;
		}

		/// <summary>
		/// Sets text of given control.
		/// </summary>
		/// <param name="inControl"></param>
		/// <param name="inText"></param>
		private void SetText(Control inControl, string inText)
		{
			inControl.Text = inText;
		}

		/// <summary>
		/// Sets value of progress bar.
		/// </summary>
		/// <param name="inValue"></param>
		private void SetProgressValue(int inValue)
		{
			progressBar.Value = inValue;
		}

		/// <summary>
		/// Sets enabled state of given control.
		/// </summary>
		/// <param name="inControl"></param>
		/// <param name="inEnabled"></param>
		private void SetEnabled(Control inControl, bool inEnabled)
		{
			inControl.Enabled = inEnabled;
		}

		private void buttonRetryOrCancel_Click(object sender, EventArgs e)
		{
			// In retry mode the button goes back to Cancel and the deployment restarts with the
			// saved settings and the failed update, which is then cleared; otherwise
			// UpdateDeployer is asked to cancel.
			if (retry)
			{
				retry = false;
				buttonRetryOrCancel.Invoke(new SetTextDelegate(SetText), new object[] { buttonRetryOrCancel, "Cancel" });

				UpdateDeployer.BeginDeploy(deploymentFolder, deploymentFtpServer, ftpAccount, ftpPassword, updateFiles, updateToRetry, makeAvailable, UploadProgressHandler, UploadResultHandler);

				updateToRetry = null;
			}
			else
			{
				UpdateDeployer.Cancel();
			}
		}

		/// <summary>
		/// Handles update result.
		/// </summary>
		/// <param name="inResult"></param>
		/// <param name="inFailedUpdate"></param>
		private void UploadResultHandler(DeploymentResult inResult, UpdateFile inFailedUpdate)
		{
			string labelCurrentStatusText = string.Empty;

			// Cancel, failure and a reserved update text file all switch to retry mode, while
			// success does not. The English texts are used as resource keys when the label is set.
			switch (inResult)
			{
				case DeploymentResult.Succeeded:
					labelCurrentStatusText = "Deployment completed";
					break;

				case DeploymentResult.Canceled:
					labelCurrentStatusText = "Deployment canceled";
					retry = true;
					break;

				case DeploymentResult.Failed:
					labelCurrentStatusText = "Deployment failure";
					retry = true;
					break;

				case DeploymentResult.TxtFileIsReserved:
					labelCurrentStatusText = "ZalsaNia'Update.txt cannot be reserved";
					retry = true;
					break;
			}

			labelProgress.Invoke(new SetTextDelegate(SetText), new object[] { labelProgress, Resources.Manager.GetString(labelCurrentStatusText) });
			progressBar.Invoke(new SetProgressValueDelegate(SetProgressValue), new object[] { 0 });

			// On retry the failed update is kept and the button, still enabled, reads Retry; on
			// success the button is disabled and the file list released.
			if (retry)
			{
				updateToRetry = inFailedUpdate;
				buttonRetryOrCancel.Invoke(new SetTextDelegate(SetText), new object[] { buttonRetryOrCancel, "Retry" });
			}
			else
			{
				buttonRetryOrCancel.Invoke(new SetEnabledDelegate(SetEnabled), new object[] { buttonRetryOrCancel, false });
				updateFiles = null;
			}

			// The caller's delegate, when given, receives the same result and failed update after
			// the display is updated.
			if (resultDelegate != null)
			{
				resultDelegate(inResult, inFailedUpdate);
			}
		}
	}
}
