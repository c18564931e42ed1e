/*
 * Lists the given updates in a grid and runs them through Run. Run downloads each update still
 * marked for download, with its notes file. When installing, it then closes the running
 * applications of the updates whose setup is installed, installs those updates one by one and
 * restarts the closed applications. Start calls Run directly in a silent run, or shows the dialog,
 * where the Install button runs the checked rows. SetStatus and SetProgress pump messages with
 * Application.DoEvents, so a Cancel click can set the flag that IsCanceled hands to the downloads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Deployment.Update.Updates;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Net;

using MessageBox = ZalsaNia.Kernel.WX.MessageBox;
using Process = System.Diagnostics.Process;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;

namespace ZalsaNia.Deployment.Update.Forms
{
	/// <summary>
	/// Downloads the updates found (with resume and MD5 check) into the download folder, closes the running applications
	/// they update, installs them and starts the closed applications again. Shown with the updates to choose from; a
	/// silent (startup or scheduled) run downloads without window, and installs when InstallUpdates is set.
	/// </summary>
	internal class UpdateForm : BaseForm
	{
		#region Fields
		/// <summary>
		/// True while a download waits for the connection to come back (set by BaseUpdate.DownloadUpdateFile).
		/// </summary>
		public static bool WaitsForReconnection;

		BaseUpdateList updates;
		/// <summary>
		/// True while buttonInstall_Click is inside Run, so that Cancel sets canceled instead of
		/// closing the form.
		/// </summary>
		bool running;
		bool canceled;

		Label labelUpdates;
		DataGridView dataGridView;
		Label labelStatus;
		ProgressBar progressBar;
		Button buttonInstall;
		Button buttonCancel;
		Timer timerReconnection;
		#endregion

		public UpdateForm(BaseUpdateList inUpdates)
		{
			updates = inUpdates;
			InitializeComponent();
			Icon = GetIcon();

			foreach (BaseUpdate update in updates)
			{
				// Cells follow the column order of InitializeComponent: the install box is checked
				// by default and the progress cell starts empty.
				int lRow = dataGridView.Rows.Add(true, update.ToString(), update.UpdateVersion.GetReadableString(), FormatSize(update.FileSize), string.Empty);
				DataGridViewUpdatesNotesCell lNotesCell = new DataGridViewUpdatesNotesCell(update);
				lNotesCell.Value = update.UpdatesNotesFile == null ? null : SystemIcons.Information.ToBitmap();
				// The notes cell carries its update and shows an information icon only when a
				// notes file exists. The row Tag holds the update, which buttonInstall_Click and
				// SetProgress find by reference.
				dataGridView.Rows[lRow].Cells[5] = lNotesCell;
				dataGridView.Rows[lRow].Tag = update;
			}
		}

		/// <summary>
		/// Runs the updates: shows the window, or works without one in a silent run.
		/// </summary>
		public void Start()
		{
			if (Program.IsSilent)
			{
				// No window is shown, the result of Run is not used, and installing depends on
				// UpdateManager.InstallUpdates.
				Run(updates, UpdateManager.InstallUpdates);
				return;
			}

			ShowDialog();
		}

		#region Work
		/// <summary>
		/// Downloads what is to be downloaded, then installs the updates of installed products when inInstall.
		/// </summary>
		bool Run(List<BaseUpdate> inUpdates, bool inInstall)
		{
			Trace.WriteTimeAndLine("UpdateForm.Run: " + inUpdates.Count.ToString() + " updates, install " + inInstall.ToString());
			// Reset here so that a Cancel from an earlier run does not stop this one.
			canceled = false;

			foreach (BaseUpdate update in inUpdates)
			{
				if (update.Retrieval != Retrieval.Download) continue;

				SetStatus(update, Resources.Manager.GetString("Downloading:") + " " + update.ToString());
				// The same text lines go to both downloads and are written back even when the
				// download failed.
				List<string> txtLines = UpdateManager.ReadTxtLines();
				Result result = update.DownloadUpdateFile(IsCanceled, (inProgress, inTransferedSize) => SetProgress(update, inProgress), txtLines);
				if (result == Result.Ok && update.UpdatesNotesFile != null)
				{
					update.DownloadUpdatesNotesFile(IsCanceled, null, txtLines, true);
				}
				UpdateManager.WriteTxtLines(txtLines);

				if (result != Result.Ok)
				{
					Trace.WriteTimeAndLine("UpdateForm.Run: download " + result.ToString() + " " + update.ToString());
					SetStatus(update, Resources.Manager.GetString("Download failure:") + " " + update.ToString());
					// The first failed download ends the run before anything is installed.
					return false;
				}
				// Marking the update as local means a later Run does not download it again.
				update.Retrieval = Retrieval.LocalFolder;
			}

			// Only updates whose setup is installed are installed; the others stay downloaded. For
			// example, with three selected and one installed, only that one is installed.
			List<BaseUpdate> toInstall = inUpdates.FindAll(inUpdate => inUpdate.IsSetupInstalled);
			if (!inInstall || toInstall.Count == 0)
			{
				SetStatus(null, Resources.Manager.GetString("Updates downloaded."));
				return true;
			}

			if (!CloseApplications(toInstall)) return false;

			bool succeeded = true;
			foreach (BaseUpdate update in toInstall)
			{
				SetStatus(update, Resources.Manager.GetString("Installing:") + " " + update.ToString());
				update.QuietMode = Program.IsSilent;
				InstallResult result = update.InstallUpdate();
				Trace.WriteTimeAndLine("UpdateForm.Run: install " + result.ToString() + " " + update.ToString());
				// A single failure makes succeeded false, but the remaining updates are still
				// installed, and restart follows all of them.
				SetProgress(update, result == InstallResult.Succeeded ? 100 : 0);
				succeeded &= result == InstallResult.Succeeded;
			}

			RestartApplications(toInstall);
			SetStatus(null, Resources.Manager.GetString(succeeded ? "Updates installed." : "Some updates could not be installed."));
			return succeeded;
		}

		/// <summary>
		/// Closes the applications the updates replace: asked in a window, or closed without asking in a silent run.
		/// </summary>
		bool CloseApplications(List<BaseUpdate> inUpdates)
		{
			using (ApplicationClosureForm form = new ApplicationClosureForm(inUpdates))
			{
				// No dialog is shown when none of the executables is running.
				if (!form.HasRunningExecutables) return true;

				if (Program.IsSilent)
				{
					form.CloseExecutables();
					return form.UpdateExecutables();
				}

				return form.ShowDialog(this) == DialogResult.OK;
			}
		}

		/// <summary>
		/// Starts again the applications that were closed for the install.
		/// </summary>
		void RestartApplications(List<BaseUpdate> inUpdates)
		{
			foreach (BaseUpdate update in inUpdates)
			{
				if (update.Executables == null) continue;

				foreach (Executable executable in update.Executables)
				{
					if (executable.FileNameToRestart == null || !executable.IsRestarted) continue;

					try
					{
						// The restart happens even after a failed install. A start failure is
						// traced and skipped.
						Process.Start(executable.FileNameToRestart);
					}
					catch (Exception ex)
					{
						Trace.WriteTimeAndLine("UpdateForm.RestartApplications: " + ex.Message);
					}
					// Cleared even when the start failed, so the executable is not started twice.
					executable.FileNameToRestart = null;
				}
			}
		}

		bool IsCanceled()
		{
			// Downloads call this as their cancel callback, and pumping messages lets a pending
			// Cancel click set the flag first.
			Application.DoEvents();
			return canceled;
		}

		void SetStatus(BaseUpdate inUpdate, string inText)
		{
			if (Program.IsSilent) return;

			labelStatus.Text = inText;
			Application.DoEvents();
		}

		void SetProgress(BaseUpdate inUpdate, int inProgress)
		{
			if (Program.IsSilent) return;

			// Clamped to the bar's range, so 120 shows as 100, while the grid cell shows the raw
			// number.
			progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, inProgress));
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if (row.Tag == inUpdate) row.Cells[4].Value = inProgress.ToString() + " %";
			}
			Application.DoEvents();
		}

		static string FormatSize(long inSize)
		{
			// For example, 5,242,880 bytes gives 5.0 MB, using the current culture's decimal
			// separator.
			return (inSize / (1024.0 * 1024.0)).ToString("0.0") + " MB";
		}
		#endregion

		#region Events
		void buttonInstall_Click(object sender, EventArgs e)
		{
			List<BaseUpdate> selected = new List<BaseUpdate>();
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if ((bool)row.Cells[0].Value) selected.Add((BaseUpdate)row.Tag);
			}
			if (selected.Count == 0) return;

			running = true;
			buttonInstall.Enabled = false;
			// Install stays disabled after the run, so each form runs the updates once.
			dataGridView.ReadOnly = true;
			buttonCancel.Text = Resources.Manager.GetString("Cancel");

			Run(selected, true);

			running = false;
			buttonCancel.Text = Resources.Manager.GetString("Close");
		}

		void buttonCancel_Click(object sender, EventArgs e)
		{
			if (running)
			{
				// Only sets the flag; the download stops when it next calls IsCanceled.
				canceled = true;
				return;
			}
			Close();
		}

		void dataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Header clicks have row index -1 and are ignored, as are clicks outside the notes
			// column or during a run.
			if (e.RowIndex < 0 || e.ColumnIndex != 5 || running) return;

			BaseUpdate update = ((DataGridViewUpdatesNotesCell)dataGridView.Rows[e.RowIndex].Cells[5]).Update;
			if (update.UpdatesNotesFile == null) return;

			List<string> txtLines = UpdateManager.Retrieval == Retrieval.Download ? UpdateManager.ReadTxtLines() : null;
			// The notes are fetched first only when both the manager and this update still
			// download; if that fetch fails, nothing opens.
			if (txtLines != null && update.Retrieval == Retrieval.Download)
			{
				if (update.DownloadUpdatesNotesFile(IsCanceled, null, txtLines, true) != Result.Ok) return;
				UpdateManager.WriteTxtLines(txtLines);
			}

			try
			{
				Process.Start(update.UpdatesNotesFilePath);
			}
			catch (Exception ex)
			{
				Trace.WriteTimeAndLine("UpdateForm.dataGridView_CellContentClick: " + ex.Message);
				// When the file cannot be opened, its path is shown instead.
				MessageBox.Show(update.UpdatesNotesFilePath, "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		void timerReconnection_Tick(object sender, EventArgs e)
		{
			// Polled every 500 ms; the earlier status text is not restored after reconnection.
			if (WaitsForReconnection) labelStatus.Text = Resources.Manager.GetString("Connection lost, waiting for reconnection...");
		}
		#endregion

		#region Layout
		/// <summary>
		/// The column order fixes the cell indexes used elsewhere: 0 is the checkbox, 4 the
		/// progress and 5 the notes. In server mode the Install button reads Download.
		/// </summary>
		void InitializeComponent()
		{
			labelUpdates = new Label();
			dataGridView = new DataGridView();
			labelStatus = new Label();
			progressBar = new ProgressBar();
			buttonInstall = new Button();
			buttonCancel = new Button();
			timerReconnection = new Timer();

			labelUpdates.Location = new Point(12, 12);
			labelUpdates.Size = new Size(596, 20);
			labelUpdates.ForeColor = TextColor;
			labelUpdates.Text = Resources.Manager.GetString("The following updates are available:");

			dataGridView.Location = new Point(12, 35);
			dataGridView.Size = new Size(596, 200);
			dataGridView.AllowUserToAddRows = false;
			dataGridView.AllowUserToDeleteRows = false;
			dataGridView.RowHeadersVisible = false;
			dataGridView.BackgroundColor = Color.White;
			dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridView.Columns.Add(new DataGridViewCheckBoxColumn() { HeaderText = Resources.Manager.GetString("Install"), Width = 50 });
			dataGridView.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = Resources.Manager.GetString("Update"), Width = 270, ReadOnly = true });
			dataGridView.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = Resources.Manager.GetString("Version"), Width = 80, ReadOnly = true });
			dataGridView.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = Resources.Manager.GetString("Size"), Width = 70, ReadOnly = true });
			dataGridView.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = Resources.Manager.GetString("Progress"), Width = 70, ReadOnly = true });
			dataGridView.Columns.Add(new DataGridViewImageColumn() { HeaderText = Resources.Manager.GetString("Notes"), Width = 50 });
			dataGridView.CellContentClick += dataGridView_CellContentClick;

			labelStatus.Location = new Point(12, 243);
			labelStatus.Size = new Size(596, 20);
			labelStatus.ForeColor = TextColor;

			progressBar.Location = new Point(12, 266);
			progressBar.Size = new Size(596, 16);

			buttonInstall.Location = new Point(452, 292);
			buttonInstall.Size = new Size(75, 25);
			buttonInstall.ForeColor = TextColor;
			buttonInstall.Text = UpdateManager.Mode == UpdateMode.Server ? Resources.Manager.GetString("Download") : Resources.Manager.GetString("Install");
			buttonInstall.Click += buttonInstall_Click;

			buttonCancel.Location = new Point(533, 292);
			buttonCancel.Size = new Size(75, 25);
			buttonCancel.ForeColor = TextColor;
			buttonCancel.Text = Resources.Manager.GetString("Close");
			buttonCancel.Click += buttonCancel_Click;

			timerReconnection.Interval = 500;
			timerReconnection.Tick += timerReconnection_Tick;
			timerReconnection.Enabled = true;

			ClientSize = new Size(620, 329);
			Controls.AddRange(new Control[] { labelUpdates, dataGridView, labelStatus, progressBar, buttonInstall, buttonCancel });
			AcceptButton = buttonInstall;
		}

		protected override void Dispose(bool disposing)
		{
			// The timer is not in Controls, so it is disposed here.
			if (disposing) timerReconnection.Dispose();
			base.Dispose(disposing);
		}
		#endregion
	}
}
