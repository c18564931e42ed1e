/*
 * Runs an update check on a worker thread once the form is idle and reports the outcome back on
 * the UI thread. OnLoad subscribes to Application.Idle, and Application_Idle then starts a thread
 * running Check. Check reads the update files and, on 64-bit systems, may uninstall an X64 setup.
 * It then either copies a newer updater into a common-application-data folder and launches that
 * copy elevated, or fills the updates list through UpdateManager.CheckForUpdates. Each outcome
 * goes through Invoke to TreatDialogResult, which closes the form with OK or Abort or shows the
 * retry state. The aborted flag, the thread field and the static newerSetups dictionary are shared
 * between the worker and the UI handlers, and Retry and Options start a new check by subscribing
 * to Idle again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ServiceProcess;
using System.IO;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

using ZalsaNia.Kernel.WX;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;

using ZalsaNia.Deployment.TX;
using ZalsaNia.Deployment.Update.Updates;

using MessageBox = ZalsaNia.Kernel.WX.MessageBox;
using String = ZalsaNia.Kernel.SX.String;
using Version = ZalsaNia.Kernel.SX.Version;
using Environment = System.Environment;
using Application = System.Windows.Forms.Application;

namespace ZalsaNia.Deployment.Update.Forms
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
	internal class CheckForUpdatesForm : BaseForm
	{
		/// <summary>
		/// Static, so every instance shares one dictionary; this form only reads it, listing its
		/// entries after a successful check and then clearing it.
		/// </summary>
		public static Dictionary<string, Version> NewerSetups { get => newerSetups; }

		/// <summary>
		/// Check looks for a newer updater only while this is true and Program.StartMode lacks the
		/// AutoUpdated flag.
		/// </summary>
		bool checksForAutoUpdate = true;
		bool hasUpdateToShow;
		/// <summary>
		/// Worker running Check; it is replaced on each run and is waited for or aborted when the
		/// form closes.
		/// </summary>
		Thread thread;
		/// <summary>
		/// Filled on the worker thread by UpdateManager.CheckForUpdates and exposed through
		/// Updates.
		/// </summary>
		BaseUpdateList updates = new BaseUpdateList();
		/// <summary>
		/// Set by the Options button while the worker is alive, and reset by Retry. Check tests it
		/// after reading the update files and after checking updates, and returns without
		/// reporting, so no result closes the form behind the options dialog.
		/// </summary>
		bool aborted = false;

		/// <summary>
		/// Only the Options button starts visible; Retry, Cancel and the no-connection labels
		/// appear only when TreatDialogResult handles Retry.
		/// </summary>
		public CheckForUpdatesForm()
		{
			InitializeComponent();

			buttonRetry.ForeColor = TextColor;
			buttonCancel.ForeColor = TextColor;
			buttonOptions.ForeColor = TextColor;

			Icon = GetIcon();

			labelCheckingUpdates.ForeColor = TextColor;
			labelNoConnectFTP.Visible = false;
			labelNoConnectLocal.Visible = false;
			buttonRetry.Visible = false;
			buttonCancel.Visible = false;
			buttonOptions.Visible = true;
		}

		/// <summary>
		/// Written from the worker thread in Check; the setter logs each change.
		/// </summary>
		public bool HasUpdateToShow
		{
			get => hasUpdateToShow;
			set
			{
				hasUpdateToShow = value;
				Trace.WriteTimeAndLine("CheckForUpdatesForm.HasUpdateToShow: " + value);
			}
		}

		public BaseUpdateList Updates { get => updates; }

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Starts the check only once the message loop is idle, so the form is shown before the
			// worker calls Invoke on its controls.
			Application.Idle += Application_Idle;
		}

		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);

			// Gives a running worker up to ten waits of 250 ms, about 2.5 seconds, to finish
			// before it is aborted.
			for (int anI = 0; anI < 10; ++anI)
			{
				if (thread == null || !thread.IsAlive)
				{
					break;
				}

				Thread.Sleep(250);
			}

			if (null != thread && thread.IsAlive)
			{
				thread.Abort();
			}

			// A close through the window frame leaves Cancel; mapping it to Abort gives callers
			// the same result as the Cancel button.
			if (DialogResult == DialogResult.Cancel)
			{
				DialogResult = DialogResult.Abort;
			}
		}

		void closeButton_Click(object @object, EventArgs e)
		{
			Close();
		}

		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
		void Application_Idle(object @object, EventArgs args)
		{
			// Invoke needs a window handle, so the handler stays subscribed and tries again on a
			// later idle event until the handle exists.
			if (!IsHandleCreated)
			{
				return;
			}

			// Unsubscribing first means one idle event starts only one check; Retry subscribes
			// again.
			Application.Idle -= Application_Idle;

			if (null != thread && thread.IsAlive)
			{
				thread.Abort();
			}

			thread = new Thread(Check);

			thread.Name = "CheckForUpdatesForm.Check";
			// Copying both cultures keeps culture-dependent formatting and translation on the
			// worker the same as on the UI thread.
			thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
			thread.Start();
		}

		/// <summary>
		/// Runs on the worker thread, and every UI report goes through Invoke on
		/// labelCheckingUpdates. In silent mode TreatDialogResult is never invoked.
		/// </summary>
		public void Check()
		{
			Trace.WriteTimeAndLine("CheckForUpdatesForm.Check: Start");
			// A failed read is treated as a connection failure and shown as the Retry state.
			if (!UpdateManager.ReadUpdateFiles())
			{
				Trace.WriteTimeAndLine("CheckForUpdatesForm.Check: Unable to connect to remote server.");

				if (!Program.IsSilent)
				{
					labelCheckingUpdates.Invoke(new TreatDialogResultDelegate(TreatDialogResult), DialogResult.Retry);
				}

				return;
			}

			if (aborted)
			{
				return;
			}

			if (Environment.Is64BitOperatingSystem)
			{
				AutoUpdate autoUpdate = new AutoUpdate(Platform.X64);

				autoUpdate.UpdateLocalVersion(true);

				if (autoUpdate.IsSetupInstalled)
				{
					autoUpdate.UninstallMsi();
				}
			}

			try
			{
				// Flag test: this is true only when Program.StartMode does not include
				// AutoUpdated.
				if (checksForAutoUpdate && (StartMode.AutoUpdated != (Program.StartMode & StartMode.AutoUpdated)))
				{
					AutoUpdate autoUpdate = UpdateManager.GetBestAutoUpdate();

					if (null != autoUpdate)
					{
						Trace.WriteTimeAndLine("CheckForUpdatesForm.Check: AutoUpdate");
						// The copy folder is emptied and recreated on each run, so File.Copy
						// below, which does not overwrite, meets no leftover files.
						string destinationDirectory1 = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\ZALSANIA\\ZalsaNia'Update\\copy\\";

						try
						{
							if (Directory.Exists(destinationDirectory1))
							{
								Directory.Delete(destinationDirectory1, true);
							}
						}
						catch (Exception anException)
						{
							Trace.WriteTimeAndLine("CheckForUpdatesForm.Check: " + anException.ToString());

							if (!Program.IsSilent)
							{
								MessageBox.Show("Unable to delete the following directory:" + Environment.NewLine + Environment.NewLine + destinationDirectory1, "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}

							return;
						}

						try
						{
							Directory.CreateDirectory(destinationDirectory1);
						}
						catch (Exception anException)
						{
							Trace.WriteTimeAndLine("CheckForUpdatesForm.Check: " + anException.ToString());

							if (!Program.IsSilent)
							{
								MessageBox.Show("Unable to create the following directory:" + Environment.NewLine + Environment.NewLine + destinationDirectory1, "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}

							return;
						}

						// InstallationDirectory must contain bin\ZalsaNia.Update.exe; otherwise an
						// error is shown (unless silent) and the form closes with Abort.
						string sourceDirectory1 = autoUpdate.InstallationDirectory;
						string fileName1 = sourceDirectory1 + @"\bin\ZalsaNia.Update.exe";

						if (!File.Exists(fileName1))
						{
							Trace.WriteTimeAndLine("CheckForUpdatesForm.Check: File not found: " + fileName1);

							if (!Program.IsSilent)
							{
								MessageBox.Show("File not found:" + Environment.NewLine + Environment.NewLine + fileName1, "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
								labelCheckingUpdates.Invoke(new TreatDialogResultDelegate(TreatDialogResult), DialogResult.Abort);
							}

							return;
						}

						foreach (string path1 in Directory.GetFiles(sourceDirectory1, "*.*", SearchOption.AllDirectories))
						{
							// Maps each source file into the copy folder by replacing the source
							// directory text, which keeps its subfolder layout.
							string filePath1 = path1.Replace(sourceDirectory1, destinationDirectory1);
							string directoryPath1 = Path.GetDirectoryName(filePath1);

							if (!Directory.Exists(directoryPath1))
							{
								Directory.CreateDirectory(directoryPath1);
							}

							File.Copy(path1, filePath1);
						}

						Trace.WriteTimeAndLine("CheckForUpdatesForm.Check: Copied");
						// The copy always gets /autoupdate, then /startup or /scheduled (startup
						// wins if both flags are set), and /version when StartVersion is not null.
						string arguments = "/autoupdate";

						if (StartMode.Startup == (Program.StartMode & StartMode.Startup))
						{
							arguments += " /startup";
						}
						else if (StartMode.Scheduled == (Program.StartMode & StartMode.Scheduled))
						{
							arguments += " /scheduled";
						}

						if (null != Program.StartVersion)
						{
							arguments += " /version " + Program.StartVersion;
						}

						// Full path: one kind of separator, from which Mono takes the folder of the program and its assemblies.
						string fileName2 = Path.GetFullPath(destinationDirectory1 + @"bin\ZalsaNia.Update.exe");

						try
						{
							// A launch failure is only logged.
							Program.StartElevatedProcess(fileName2, arguments);
							Trace.WriteTimeAndLine("CheckForUpdatesForm.Check: Process.Start " + fileName2 + " " + arguments);
						}
						catch (Exception anException)
						{
							Trace.WriteTimeAndLine("CheckForUpdatesForm.Check: Process.Start " + fileName2 + " " + arguments + " Failed: " + anException.Message);
						}

						// The form closes with Abort whether or not the launch succeeded.
						if (!Program.IsSilent)
						{
							labelCheckingUpdates.Invoke(new TreatDialogResultDelegate(TreatDialogResult), DialogResult.Abort);
						}

						return;
					}
				}

				HasUpdateToShow = UpdateManager.CheckForUpdates(updates);

				if (aborted)
				{
					return;
				}
			}
			catch (Exception anException)
			{
				// A ThreadAbortException comes from thread.Abort in OnFormClosed or
				// Application_Idle; nothing is reported then, because the form is closing or a new
				// check replaces this one.
				Trace.WriteTimeAndLine("CheckForUpdatesForm.Check: " + anException.ToString());

				if (anException is ThreadAbortException)
				{
					return;
				}

				if (Program.IsSilent)
				{
					return;
				}

				labelCheckingUpdates.Invoke(new TreatDialogResultDelegate(TreatDialogResult), DialogResult.Retry);

				return;
			}

			Trace.WriteTimeAndLine("CheckForUpdatesForm.Check: Succeeded");

			if (Program.IsSilent)
			{
				return;
			}

			labelCheckingUpdates.Invoke(new TreatDialogResultDelegate(TreatDialogResult), DialogResult.OK);
		}

		/// <summary>
		/// Runs on the UI thread through Invoke. Abort and OK close the form with that result,
		/// while Retry keeps it open with the connection error, Retry and Cancel shown.
		/// </summary>
		void TreatDialogResult(DialogResult inDialogResult)
		{
			Trace.WriteTimeAndLine("CheckForUpdatesForm.TreatDialogResult: Start");
			switch (inDialogResult)
			{
				case DialogResult.Abort:
					{
						DialogResult = DialogResult.Abort;
						Close();
						Trace.WriteTimeAndLine("CheckForUpdatesForm.TreatDialogResult: Abort");
						break;
					}
				case DialogResult.OK:
					{
						DialogResult = DialogResult.OK;
						Hide();
						Close();
						Trace.WriteTimeAndLine("CheckForUpdatesForm.TreatDialogResult: Ok");
						// Each entry adds a line of the form "- key major.minor". The release name
						// and version in the heading come from the last entry enumerated; for
						// example, with entries A and B, B's version is named.
						if (newerSetups.Count > 0)
						{
							string releaseName = string.Empty;
							string version = string.Empty;
							string str = string.Empty;
							foreach (KeyValuePair<string, Version> anEntry in newerSetups)
							{
								str = str + Environment.NewLine + "- " + anEntry.Key + " " + anEntry.Value.GetMajorMinorString();
								releaseName = anEntry.Value.GetMajorMinorString();
								version = anEntry.Value.GetReadableString();
							}

							string format;

							// The French text is chosen when the UI culture's two-letter language
							// name is fr; otherwise the English text is used.
							if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "fr")
							{
								format = string.Format("Un nouveau Master {0} est disponible. Il est conseillé de désinstaller les produits suivants, et d'installer le Master {1} :", releaseName, version);
							}
							else
							{
								format = string.Format("A newer {0} Master is available. It is recommended to uninstall the following setups, and install the {1} Master:", releaseName, version);
							}

							// Cleared before the box is shown, so a later successful check does
							// not list the same setups again.
							newerSetups.Clear();

							MessageBox.Show(format + Environment.NewLine + str, "ZalsaNia'Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
						break;
					}
				case DialogResult.Retry:
					{
						labelCheckingUpdates.Visible = false;

						// Client mode shows the local-folder message with the current major.minor
						// version appended; any other mode shows the FTP label.
						if (UpdateManager.Mode == UpdateMode.Client)
						{
							labelNoConnectLocal.Text = String.TranslateAndFormat(Resources.Manager, "Unable to connect to server. Please ensure that server folder is available, and that ZalsaNia'Update version on server is at least equals to:") + " " + Version.Current.GetMajorMinorString();
							labelNoConnectLocal.Visible = true;
						}
						else
						{
							labelNoConnectFTP.Visible = true;
						}

						buttonRetry.Visible = true;
						buttonCancel.Visible = true;

						buttonRetry.Focus();

						this.FlashWindow(true);
						Trace.WriteTimeAndLine("CheckForUpdatesForm.TreatDialogResult: Retry");
						break;
					}
			}
		}

		/// <summary>
		/// Restores the checking state and subscribes to Idle again, so Application_Idle starts a
		/// fresh check and aborts any worker still alive.
		/// </summary>
		void buttonRetry_Click(object @object, EventArgs e)
		{
			aborted = false;

			labelCheckingUpdates.Visible = true;
			labelNoConnectFTP.Visible = false;
			labelNoConnectLocal.Visible = false;

			buttonRetry.Visible = false;
			buttonCancel.Visible = false;

			buttonOptions.Focus();

			Application.Idle += Application_Idle;
		}

		void buttonCancel_Click(object @object, EventArgs e)
		{
			DialogResult = DialogResult.Abort;
			Close();
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		void buttonOptions_Click(object @object, EventArgs e)
		{
			// The worker is not stopped here; aborted makes Check return without reporting, and
			// the Retry call after the dialog starts a new check.
			if (null != thread && thread.IsAlive)
			{
				aborted = true;
			}

			OptionsForm optionsForm = new OptionsForm();

			optionsForm.StartPosition = FormStartPosition.CenterScreen;
			optionsForm.ShowDialog();
			buttonRetry_Click(this, EventArgs.Empty);
		}

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckForUpdatesForm));
			this.labelCheckingUpdates = new System.Windows.Forms.Label();
			this.labelNoConnectFTP = new System.Windows.Forms.Label();
			this.buttonRetry = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOptions = new System.Windows.Forms.Button();
			this.labelNoConnectLocal = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelCheckingUpdates
			// 
			resources.ApplyResources(this.labelCheckingUpdates, "labelCheckingUpdates");
			this.labelCheckingUpdates.BackColor = System.Drawing.Color.Transparent;
			this.labelCheckingUpdates.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelCheckingUpdates.Name = "labelCheckingUpdates";
			// 
			// labelNoConnectFTP
			// 
			resources.ApplyResources(this.labelNoConnectFTP, "labelNoConnectFTP");
			this.labelNoConnectFTP.BackColor = System.Drawing.Color.Transparent;
			this.labelNoConnectFTP.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelNoConnectFTP.Name = "labelNoConnectFTP";
			// 
			// buttonRetry
			// 
			resources.ApplyResources(this.buttonRetry, "buttonRetry");
			this.buttonRetry.Name = "buttonRetry";
			this.buttonRetry.UseVisualStyleBackColor = true;
			this.buttonRetry.Click += new System.EventHandler(this.buttonRetry_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOptions
			// 
			resources.ApplyResources(this.buttonOptions, "buttonOptions");
			this.buttonOptions.Name = "buttonOptions";
			this.buttonOptions.UseVisualStyleBackColor = true;
			this.buttonOptions.Click += new System.EventHandler(this.buttonOptions_Click);
			// 
			// labelNoConnectLocal
			// 
			resources.ApplyResources(this.labelNoConnectLocal, "labelNoConnectLocal");
			this.labelNoConnectLocal.BackColor = System.Drawing.Color.Transparent;
			this.labelNoConnectLocal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelNoConnectLocal.Name = "labelNoConnectLocal";
			// 
			// CheckForUpdatesForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonRetry);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOptions);
			this.Controls.Add(this.labelCheckingUpdates);
			this.Controls.Add(this.labelNoConnectFTP);
			this.Controls.Add(this.labelNoConnectLocal);
			this.Name = "CheckForUpdatesForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		System.ComponentModel.IContainer components;
		System.Windows.Forms.Label labelCheckingUpdates;
		System.Windows.Forms.Label labelNoConnectFTP;
		System.Windows.Forms.Button buttonRetry;
		System.Windows.Forms.Button buttonCancel;
		System.Windows.Forms.Button buttonOptions;
		System.Windows.Forms.Label labelNoConnectLocal;
		/// <summary>
		/// Shared by all instances and exposed through NewerSetups.
		/// </summary>
		static Dictionary<string, Version> newerSetups = new Dictionary<string, Version>();

		/// <summary>
		/// Matches TreatDialogResult so the worker can pass it to Control.Invoke with a
		/// DialogResult argument.
		/// </summary>
		delegate void TreatDialogResultDelegate(DialogResult inDialogResult);

		#endregion
	}
}
