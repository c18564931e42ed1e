/*
 * Shows the licenses known to LicenseManager in a grid, with three tabs below it: standalone
 * license files and downloads, floating licenses from network servers, and licenses acquired from
 * the CLS service. A 250 ms timer keeps matching the grid rows, row colors and status label to
 * LicenseManager.SortedLicenses, and keeps the CLS login and connected panels in step with the
 * authentication state. Handlers on the tabs add, activate, commute, steal or remove licenses
 * through LicenseManager, FloatingLicense and ServiceProvider.LicenseService, then refresh the
 * list they affect. The updatingDataGridView counter and the isUpToDate flag are the state these
 * handlers share with the timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Net;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.SX.Protection.Cls.Api;
using ZalsaNia.Kernel.SX.Protection.Cls.Security;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.Cursors;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.Win32;
using Button = ZalsaNia.Kernel.WX.Controls.Button;
using ComboBox = ZalsaNia.Kernel.WX.Controls.ComboBox;
using ContextMenuStrip = ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip;
using DataGridView = ZalsaNia.Kernel.WX.Controls.DataGridView;
using DataGridViewRow = ZalsaNia.Kernel.WX.Controls.DataGridViewRow;
using DialogResult = System.Windows.Forms.DialogResult;
using DpiHelper = ZalsaNia.Kernel.SX.Drawing.DpiHelper;
using GroupBox = ZalsaNia.Kernel.WX.Controls.GroupBox;
using Label = ZalsaNia.Kernel.WX.Controls.Label;
using License = ZalsaNia.Kernel.SX.Protection.License;
using LicenseManager = ZalsaNia.Kernel.SX.Protection.LicenseManager;
using LicenseService = ZalsaNia.Kernel.SX.Protection.Cls.License.LicenseService;
using LinkLabel = ZalsaNia.Kernel.WX.Controls.LinkLabel;
using ListBox = ZalsaNia.Kernel.WX.Controls.ListBox;
using Path = ZalsaNia.Kernel.SX.IO.Path;
using RichTextBox = ZalsaNia.Kernel.WX.Controls.RichTextBox;
using ServiceProvider = ZalsaNia.Kernel.SX.Protection.Cls.Security.User.ServiceProvider;
using SplitContainer = ZalsaNia.Kernel.WX.Controls.SplitContainer;
using TabControl = ZalsaNia.Kernel.WX.Controls.TabControl;
using TabPage = ZalsaNia.Kernel.WX.Controls.TabPage;
using TextBox = ZalsaNia.Kernel.WX.Controls.TextBox;
using ThemeManager = ZalsaNia.Kernel.SX.Drawing.ThemeManager;
using ToolStripMenuItem = ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;
using ToolStripSeparator = ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparator;
using Version = ZalsaNia.Kernel.SX.Version;
using Cursor = System.Windows.Forms.Cursor;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using WaitCursor = ZalsaNia.Kernel.WX.Cursors.WaitCursor;

namespace ZalsaNia.Kernel.WX.Protection.Commands
{
	/// <summary>
	/// Dialog that holds the license grid and the standalone, floating and CLS tabs. It receives
	/// its LicensesCommand in the constructor, and its handlers cast Command back to
	/// LicensesCommand when they open child dialogs.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude=true)]
	internal sealed class LicensesDialog : DialogBox, IWindowProvider
	{
		private delegate void UpdateListBoxFloatingLicensesDelegate(); 
		
		#region Fields
		/// <summary>
		/// Hint balloon shown over the server address box. serverTimer_Tick creates it, and it is
		/// disposed when the user edits or enters that box, when the first tab is selected, or when
		/// the dialog closes.
		/// </summary>
		private ToolTip networkServerToolTip;
		/// <summary>
		/// Created on the first CLS connection and placed over clsConnectionControl with the same
		/// location and size. After that, only its user and its IsShown flag change.
		/// </summary>
		private CLSConnectedControl clsConnectedPanel;
		/// <summary>
		/// Set by the caller before the dialog is shown; OnLoad then selects the CLS tab.
		/// </summary>
		private bool isCLSTabShown;
		/// <summary>
		/// True when the constructor found either a machine identifier or a dongle identifier.
		/// Without one, the unlicensed status message asks the user to check the network adapter or
		/// the dongle.
		/// </summary>
		private bool identifierAvailable;
		/// <summary>
		/// Drives updateTimer_Tick every 250 ms. Each tick stops the timer and restarts it at the
		/// end, so two ticks never run at once, even when a tick takes longer than the interval.
		/// </summary>
		private Timer updateTimer;
		/// <summary>
		/// One-shot 5-second timer, started on the first paint of the floating tab when no server
		/// is declared. Its tick shows the hint balloon.
		/// </summary>
		private Timer serverTimer;
		/// <summary>
		/// Server modules and groups from the last UpdateAvailableFloatingLicenses call.
		/// ActivateLicenses checks whether a floating license's module or group is in them to
		/// decide whether to list the users holding it.
		/// </summary>
		private System.Collections.Generic.Dictionary<LicenseModuleDefinition, string> availableModules;
		private System.Collections.Generic.Dictionary<LicenseGroupDefinition, string> availableGroups;
		/// <summary>
		/// Holds the modules and groups in the same order as the floating list box items, so a list
		/// box index also indexes this list.
		/// </summary>
		private List<object> availableModulesAndGroups = new List<object>();
		/// <summary>
		/// A nesting counter, not a flag. It is non-zero while the code writes check box values
		/// itself, and the mouse-up handlers ignore clicks during that time, so programmatic
		/// changes are not taken as user activations.
		/// </summary>
		private int updatingDataGridView;
		/// <summary>
		/// When false, the next tick rebuilds the contents of every row. Each tick sets it to true,
		/// and the commute handlers set it back to false.
		/// </summary>
		private bool isUpToDate;
		/// <summary>
		/// Set once the user chooses to quit from the Japanese license prompt, so the close caused
		/// by Application.Quit is not prompted again.
		/// </summary>
		bool closing;
		/// <summary>
		/// Theme colors, with fallbacks, for row text and the status label: valid, warning and
		/// error.
		/// </summary>
		private Color colorValid = (Color)ThemeManager.CurrentTheme.GetColor("license_valid", ZalsaNia.Kernel.SX.Drawing.Color.Blue);
		private Color colorWarning = (Color)ThemeManager.CurrentTheme.GetColor("license_warning", new ZalsaNia.Kernel.SX.Drawing.Color(255, 100, 0));
		private Color colorError = (Color)ThemeManager.CurrentTheme.GetColor("license_error", ZalsaNia.Kernel.SX.Drawing.Color.Red);
		private List<DataGridViewRow> uncheckingRows = new List<DataGridViewRow>();
		#endregion Fields

		#region Methods
		
		#region Constructors
		// Required designer variable.
		private global::System.ComponentModel.Container components = null;
		private LinkLabel linkLabelLicenseAgreement;
		private LinkLabel linkLabelReducedFunctionalities;
        private TabPage tabPageCloudLicenses;
        private CLSStatusControl clsStatusControl;
        private SplitContainer splitContainer;
        private GroupBox groupBoxLicenses;
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn columnHeaderDescription;
        private DataGridViewTextBoxColumn columnHeaderVersion;
        private DataGridViewTextBoxColumn columnHeaderStatus;
        private DataGridViewTextBoxColumn columnHeaderLicenseType;
        private DataGridViewTextBoxColumn columnHeaderExpiration;
        private DataGridViewTextBoxColumn columnHeaderLicensedTo;
        private GroupBox groupBoxStatus;
        private Label labelStatus;
        private TabControl tabControlMain;
        private TabPage tabPageStandaloneLicenses;
        private GroupBox groupBoxIdentifiers;
        private Button buttonCopyUUID;
        private Label labelUUID;
        private TextBox textBoxUUID;
        private Button buttonCopyDongle;
        private TextBox textBoxDongle;
        private Label labelDongle;
        private GroupBox groupBoxAddLicense;
        private Label label2;
        private Button buttonDownloadStandaloneLicense;
        private Button buttonAddLicense;
        private Label labelAddLicense;
        private TabPage tabPageFloatingLicenses;
        private GroupBox groupBoxCommuter;
        private Label labelCommuterDelayDescription;
        private Label labelCommuterDelay;
        private ComboBox comboBoxCommuterDelay;
        private Button buttonRemoveNetworkServers;
        private Button buttonApplyNetworkServers;
        private GroupBox groupBox1;
        private Button buttonSearchUsedFloatingLicense;
        private Button buttonRefreshFloatingLicenses;
        private ListBox listBoxFloatingLicenses;
        private Button buttonAddFloatingLicense;
        private Label label1;
        private TextBox textBoxNetworkServersAddresses;
        private CLSConnectionControl clsConnectionControl;
        private GroupBox groupBoxCLSAvailableLicenses;
        private Button buttonRefreshClsLicenses;
        private Button buttonAddCLSLicenses;
        private DataGridView dataGridViewCLSLicenses;
        private DataGridViewTextBoxColumn columnHeaderCLSDescription;
        private DataGridViewTextBoxColumn columnHeaderCLSVersion;
        private DataGridViewTextBoxColumn columnHeaderCLSProvider;
        private DataGridViewTextBoxColumn columnHeaderCLSType;
        private DataGridViewTextBoxColumn columnHeaderCLSExpiration;
        private CLSStatusControl clsStatusControl1;
        private DataGridViewTextBoxColumn columnHeaderCLSAttributed;
        private Button buttonAddCLSCommutedLicenses;
        private Button buttonWlmAdmin;
		
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Read only by OnLoad, so setting it after the dialog has loaded does not change the
		/// selected tab.
		/// </summary>
		internal bool IsCLSTabShown
		{
			get
			{
				return isCLSTabShown;
			}
			set
			{
				this.isCLSTabShown = value;
			}
		}

		#endregion Properties

		#region Event handlers

		/// <summary>
		/// Replaces the login control with the connected panel. It unsubscribes from IsConnected,
		/// which ClsConnectedPanel_IsDisconnected subscribes again, so one handler is attached at a
		/// time. It then reuses or creates the connected panel for e.User, subscribes to
		/// IsDisconnected, reloads the CLS license list and calls ApplicationUpdater.UpdateCLS. The
		/// update tick also calls it directly when a user is already authenticated.
		/// </summary>
		private void ClsConnectionPanel_IsConnected(object sender, CLSConnectionEventArgs e)
		{
			this.SuspendLayout();
			this.clsConnectionControl.IsConnected -= this.ClsConnectionPanel_IsConnected;
			this.clsConnectionControl.IsShown = false;
			// On the first connection the panel is created with the login control's bounds and
			// added to the same parent, so it takes that control's place on the tab.
			if (this.clsConnectedPanel == null)
			{
				this.clsConnectedPanel = new CLSConnectedControl(e.User);
				this.clsConnectedPanel.Location = this.clsConnectionControl.Location;
				this.clsConnectedPanel.Size = this.clsConnectionControl.Size;
				this.clsConnectionControl.Parent.Controls.Add(this.clsConnectedPanel);
                this.clsConnectedPanel.IsShown = true;
			}
			else
			{
                this.clsConnectedPanel.SetUser(e.User);
                this.clsConnectedPanel.IsShown = true;
                this.clsConnectedPanel.Update();
			}
			// Each connection adds this handler once and the disconnect handler removes it, which
			// keeps the pair balanced.
			this.clsConnectedPanel.IsDisconnected += this.ClsConnectedPanel_IsDisconnected;
			this.RefreshCLSLicenses();
			ApplicationUpdater.UpdateCLS();
			this.ResumeLayout();
		}

		/// <summary>
		/// Does the reverse of the connect handler. It reloads the CLS list, which disables the add
		/// buttons when no user is authenticated, hides the connected panel and re-attaches the
		/// login control's IsConnected event.
		/// </summary>
		private void ClsConnectedPanel_IsDisconnected(object sender, EventArgs e)
		{
			this.SuspendLayout();
			this.RefreshCLSLicenses();
			this.clsConnectedPanel.IsDisconnected -= this.ClsConnectedPanel_IsDisconnected;
            this.clsConnectedPanel.IsShown = false;
			this.clsConnectionControl.IsConnected += this.ClsConnectionPanel_IsConnected;
			this.clsConnectionControl.IsShown = true;
			ApplicationUpdater.UpdateCLS();
			this.ResumeLayout();
		}

		/// <summary>
		/// The machine identifier sent to CLS is the text the constructor put in textBoxUUID, so it
		/// is empty when no identifier was found.
		/// </summary>
		private string GetClsMachineId()
		{
			return this.textBoxUUID.Text;
		}

		/// <summary>
		/// Acquires every checked CLS license for this machine in one AcquireMultipleAsync call. It
		/// installs the returned tokens in place of any installed CLS license with the same id,
		/// reports all failures in one message, then reloads the list. Both add buttons are
		/// disabled while it runs; RefreshCLSLicenses sets them again.
		/// </summary>
		private async void buttonAddCLSLicenses_Click(object sender, System.EventArgs e)
		{
			if (!this.CanAddLicense())
			{
				return;
			}
			// Failures are collected as " - code" lines. For codes c1 and c2 the report is the
			// header, a newline, " - c1", a newline and " - c2", with the final newline trimmed.
			var lErrors = string.Empty;
			// The finally block turns off the application-wide wait cursor, even after the early
			// return or an exception.
			System.Windows.Forms.Application.UseWaitCursor = true;
			try
			{
				var lMachineId = this.GetClsMachineId();
				// This check only rejects an empty identifier, while RefreshCLSLicenses also
				// requires the "3-" prefix. Returning here runs the finally block but skips the
				// error report and the list refresh below.
				if (string.IsNullOrEmpty(lMachineId))
				{
					Reporting.ReportError(Resources.Manager.GetString("No identifier available to use with CLS."));
					return;
				}
				this.buttonAddCLSLicenses.Enabled = false;
				this.buttonAddCLSCommutedLicenses.Enabled = false;
				var lLicensesHeap = new System.Collections.Generic.Dictionary<string, ZalsaNia.Kernel.SX.Protection.Cls.Api.License>();
				var lLicenseIds = new List<string>();
				foreach (DataGridViewRow lRow in this.dataGridViewCLSLicenses.Rows)
				{
					if ((bool)lRow.Cells[0].Value)
					{
						var lLicense = lRow.Tag as ZalsaNia.Kernel.SX.Protection.Cls.Api.License;
						if (lLicense != null)
						{
							// The dictionary keeps one entry per LicenseId, so several checked
							// rows for the same license are acquired once.
							if (!lLicensesHeap.ContainsKey(lLicense.LicenseId))
							{
								//if we are using a used license, we have to take it before using it
								bool lSucceed = true;
								//try to know if the wanted license is a used license
								var lResult = await ServiceProvider.LicenseService.UsedLicenses(this.GetClsMachineId(), lLicense.LicenseId);
								// A non-empty result means the license is held somewhere.
								// StealLicense lets the user pick or confirm the copy to take, and
								// the id joins the acquire list only when it returns true.
								if (lResult != null && lResult.Result.Count > 0)
								{
									lSucceed = await this.StealLicense(null, lResult.Result);
								}
								if (lSucceed)
								{
									lLicensesHeap.Add(lLicense.LicenseId, lLicense);
									lLicenseIds.Add(lLicense.LicenseId);
								}
							}
						}
					}
				}
				if (!lLicenseIds.IsEmpty)
				{
					var lResult = await ServiceProvider.LicenseService.AcquireMultipleAsync(ServiceProvider.AuthenticationService.User.Id, lMachineId, lLicenseIds, LicenseService.AcquireUseCase.Default);
					if (lResult != null)
					{
						var lLicenseStrings = new List<string>();
						foreach (var lReplyLicense in lResult)
						{
							if (lReplyLicense.IsSucceed)
							{
								// Tokens are trimmed of trailing CR and LF before they are
								// installed. Failed replies contribute only their code.
								lLicenseStrings.Add(lReplyLicense.Result.LicenseToken.TrimEnd('\r', '\n'));
							}
							else if (lReplyLicense != null)
							{
								lErrors += " - " + lReplyLicense.Code + Environment.NewLine;
							}
						}
						//Before adding them, we have to remove the user licenses
						foreach (var lLicense in LicenseManager.Licenses)
						{
							var lClsLicense = lLicense as ClsStandaloneLicense;
							if (lClsLicense != null)
							{
								if (lLicenseIds.Contains(lClsLicense.ClsId))
								{
									LicenseManager.RemoveLicenses(new List<License> { lLicense }, false);
								}
							}
						}
						string lAddError = null;
						// AddClsLicenses reports problems through the ref string, and any text
						// there is appended to the collected errors.
						LicenseManager.AddClsLicenses(lLicenseStrings, DateTime.Now, ref lAddError);
						if (!String.IsNullOrEmpty(lAddError))
						{
							lErrors += lAddError;
						}
					}
				}
			}
			finally
			{
				System.Windows.Forms.Application.UseWaitCursor = false;
			}
			// Runs after the finally block. An empty error string means nothing is reported, and
			// the list is reloaded either way.
			if (!String.IsNullOrEmpty(lErrors))
			{
				lErrors = Resources.Manager.GetString("The following errors occured:") + Environment.NewLine + lErrors;
				Reporting.ReportError(lErrors.TrimEnd('\r', '\n'));
			}
			this.RefreshCLSLicenses();
		}

		/// <summary>
		/// Reloads the CLS grid from LicenseService.Get for the signed-in user, this machine and
		/// the current major.minor version, and enables the add buttons when a row is checked. As
		/// an async void method it returns to its caller at the first await. The finally block
		/// re-enables the main grid and disposes the wait cursor when the method finishes,
		/// including after the early returns.
		/// </summary>
		private async void RefreshCLSLicenses()
		{
			var lWaitCursor = new WaitCursor();
			try
			{
				this.dataGridViewCLSLicenses.SuspendLayout();
                this.dataGridView.SuspendLayout();
				this.dataGridView.Enabled = false;
				// Rows are cleared before any check, so a failed check leaves the grid empty
				// rather than stale.
				this.dataGridViewCLSLicenses.Rows.Clear();
				var lMachineId = this.GetClsMachineId();
				// Only identifiers that begin with "3-" are sent to CLS. Any other text, including
				// an empty box, reports that no identifier is available.
				if (!lMachineId.StartsWith("3-"))
				{
					Reporting.ReportError(Resources.Manager.GetString("No identifier available to use with CLS."));
					return;
				}
				// Without an authenticated user there is nothing to fetch, so the add buttons are
				// disabled and the grid stays empty.
				if (ServiceProvider.AuthenticationService == null || ServiceProvider.AuthenticationService.User == null)
				{
					this.buttonAddCLSLicenses.Enabled = false;
					this.buttonAddCLSCommutedLicenses.Enabled = false;
					return;
				}
				var lLicenses = await ServiceProvider.LicenseService.Get(ServiceProvider.AuthenticationService.User.Id, lMachineId, Version.Current.GetMajorMinorString());
				if (lLicenses == null || !lLicenses.IsSucceed)
				{
					this.buttonAddCLSLicenses.Enabled = false;
					this.buttonAddCLSCommutedLicenses.Enabled = false;
					return;
				}
				// License type strings are localized through the LicensesCommand resources, keyed
				// by the raw LicenseType value.
				var lResources = new ResourceManager(typeof(LicensesCommand));
				foreach (var item in lLicenses.Result)
				{
					var lModuleDefinition = item.GetModuleDefinition();
					var lGroupDefinition = item.GetGroupDefinition();
					// An entry is skipped when an equivalent CLS license is already installed,
					// when its module or group is incompatible, or when its module or group does
					// not support the running application. A null module or group skips only its
					// own checks.
					if (LicenseManager.HasClsEquivalentLicense(lModuleDefinition, lGroupDefinition, item.GetVersion(), item.LicenseType))
					{
						continue;
					}
					if (lModuleDefinition != null && !LicenseManager.IsModuleCompatible(lModuleDefinition))
					{
						continue;
					}
					if (lGroupDefinition != null && !LicenseManager.IsGroupCompatible(lGroupDefinition))
					{
						continue;
					}
					if (lModuleDefinition != null && !lModuleDefinition.SupportsApplication(ZalsaNia.Kernel.SX.UI.Application.Name))
					{
						continue;
					}
					if (lGroupDefinition != null && !lGroupDefinition.SupportsApplication(ZalsaNia.Kernel.SX.UI.Application.Name))
					{
						continue;
					}
					// Cell order matches the columns the constructor adds: check box (unchecked),
					// description, version, provider, type, expiration, attributed.
					// DateTime.MinValue marks no expiration and shows an empty cell.
					var lObjects = new List<object>
					{
						false,
						item.ModuleName,
						item.Version,
						item.Publisher,
						lResources.GetString(item.LicenseType),
						(item.ExpiresAt == DateTime.MinValue) ? string.Empty : item.ExpiresAt.ToLocalTime().ToShortDateString(),
						(item.AdminAttributed) ? Resources.Manager.GetString("Yes") : Resources.Manager.GetString("No")
					};
					var lIndex = this.dataGridViewCLSLicenses.AddRow(lObjects);
					// The API license object is kept in the row Tag, and the add and double-click
					// handlers read it back from there.
					this.dataGridViewCLSLicenses.Rows[lIndex].Tag = item;
				}
				this.buttonAddCLSLicenses.Enabled = this.AreLicensesChecked();
				this.buttonAddCLSCommutedLicenses.Enabled = this.AreLicensesChecked();
			}
			finally
			{
				this.dataGridViewCLSLicenses.ResumeLayout();
				this.dataGridView.Enabled = true;
                this.dataGridView.ResumeLayout();
				lWaitCursor.Dispose();
			}
		}

		private void buttonRefreshClsLicenses_Click(object sender, EventArgs e)
		{
			RefreshCLSLicenses();
		}

		/// <summary>
		/// Acquires the single selected CLS license directly, ignoring the check boxes. If the
		/// license is in use, StealLicense runs first, and the handler ends there when it returns
		/// true. Otherwise AcquireAsync runs, any installed CLS license with the same id is
		/// removed, and the new token is added.
		/// </summary>
		private async void listViewCLSLicenses_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (!this.CanAddLicense())
			{
				return;
			}
			var lErrors = string.Empty;
			System.Windows.Forms.Application.UseWaitCursor = true;
			try
			{
				if (this.dataGridViewCLSLicenses.SelectedRows.Count == 0)
				{
					return;
				}
				var lSelectedRow = this.dataGridViewCLSLicenses.SelectedRows[0];
				var lLicense = lSelectedRow.Tag as ZalsaNia.Kernel.SX.Protection.Cls.Api.License;
				if (lLicense == null)
				{
					return;
				}
				var lMachineId = this.GetClsMachineId();
				if (!lMachineId.StartsWith("3-"))
				{
					Reporting.ReportError(Resources.Manager.GetString("No identifier available to use with CLS."));
					return;
				}
				//if we are using a used license, we have to take it before using it
				bool lSucceed = true;
				//try to know if the wanted license is a used license
				var lResult = await ServiceProvider.LicenseService.UsedLicenses(this.GetClsMachineId(), lLicense.LicenseId);
				if (lResult != null && lResult.Result.Count > 0)
				{
					lSucceed = await this.StealLicense(null, lResult.Result);
					if (lSucceed)
					{
						return;
					}
				}
				var lAcquiredLicense = await ServiceProvider.LicenseService.AcquireAsync(ServiceProvider.AuthenticationService.User.Id, lMachineId, lLicense.LicenseId, LicenseService.AcquireUseCase.Default);
				if (lAcquiredLicense == null || !lAcquiredLicense.IsSucceed)
				{
					// A failure is reported as "publisher module - code"; a null reply leaves the
					// code part empty.
					lErrors += lLicense.Publisher + " " + lLicense.ModuleName + " - " + (lAcquiredLicense != null ? lAcquiredLicense.Code : string.Empty) + Environment.NewLine;
				}
				else
				{
					var lUsedLicense = lAcquiredLicense.Result;
					//replace used license if needed
					foreach (var lLicense2 in LicenseManager.Licenses)
					{
						var lClsLicense = lLicense2 as ClsStandaloneLicense;
						if (lClsLicense != null)
						{
							if (lLicense.LicenseId.Equals(lClsLicense.ClsId))
							{
								LicenseManager.RemoveLicenses(new List<License> { lLicense2 }, false);
							}
						}
					}
					var lLicenseStrings = new List<string>();
					lLicenseStrings.Add(lUsedLicense.LicenseToken.TrimEnd('\r', '\n'));
					string lAddError = null;
					LicenseManager.AddClsLicenses(lLicenseStrings, DateTime.Now, ref lAddError);
					if (!String.IsNullOrEmpty(lAddError))
					{
						lErrors += lLicense.Publisher + " " + lLicense.ModuleName + " - " + lAddError + Environment.NewLine;
					}
				}
			}
			finally
			{
				System.Windows.Forms.Application.UseWaitCursor = false;
			}
			if (!String.IsNullOrEmpty(lErrors))
			{
				lErrors = Resources.Manager.GetString("The following errors occured:") + Environment.NewLine + lErrors;
				Reporting.ReportError(lErrors.TrimEnd('\r', '\n'));
			}
			this.RefreshCLSLicenses();
		}

		/// <summary>
		/// Follows the same flow as the plain add button, with two differences: there is no in-use
		/// check, and a lease length is added. CLSCommutedDialog supplies Days, which is passed to
		/// AcquireMultipleAsync. Cancelling the dialog returns before the wait cursor is set and
		/// skips the list refresh.
		/// </summary>
		private async void buttonAddCLSCommutedLicenses_Click(object sender, EventArgs e)
		{
			if (!this.CanAddLicense())
			{
				return;
			}
			var lErrors = string.Empty;
			try
			{
				var lMachineId = this.GetClsMachineId();
				if (string.IsNullOrEmpty(lMachineId))
				{
					Reporting.ReportError(Resources.Manager.GetString("No identifier available to use with CLS."));
					return;
				}
				this.buttonAddCLSLicenses.Enabled = false;
				this.buttonAddCLSCommutedLicenses.Enabled = false;
				var lLicensesHeap = new System.Collections.Generic.Dictionary<string, ZalsaNia.Kernel.SX.Protection.Cls.Api.License>();
				var lLicenseIds = new List<string>();
				foreach (DataGridViewRow lRow in this.dataGridViewCLSLicenses.Rows)
                {
                    if((bool)lRow.Cells[0].Value)
                    {
						var lLicense = lRow.Tag as ZalsaNia.Kernel.SX.Protection.Cls.Api.License;
						if (lLicense != null)
						{
							if (!lLicensesHeap.ContainsKey(lLicense.LicenseId))
							{
								lLicensesHeap.Add(lLicense.LicenseId, lLicense);
								lLicenseIds.Add(lLicense.LicenseId);
							}
						}
					}
				}
				if (!lLicenseIds.IsEmpty)
				{
					var lCommutedDialog = new CLSCommutedDialog((LicensesCommand)this.Command);
					if (lCommutedDialog.ShowDialog(FormStartPosition.CenterParent) == DialogResult.Cancel)
					{
						return;
					}
					// The wait cursor is set only after the modal dialog closes, so the dialog
					// itself shows the normal cursor.
					System.Windows.Forms.Application.UseWaitCursor = true;
					var lResult = await ServiceProvider.LicenseService.AcquireMultipleAsync(ServiceProvider.AuthenticationService.User.Id, lMachineId, lLicenseIds, LicenseService.AcquireUseCase.Default, lCommutedDialog.Days);
					if (lResult != null)
					{
						var lLicenseStrings = new List<string>();
						foreach (var lReplyLicense in lResult)
						{
							if (lReplyLicense.IsSucceed)
							{
								lLicenseStrings.Add(lReplyLicense.Result.LicenseToken.TrimEnd('\r', '\n'));
							}
							else if (lReplyLicense != null)
							{
								lErrors += " - " + lReplyLicense.Code + Environment.NewLine;
							}
						}
						//Before adding them, we have to remove the user licenses
						foreach (var lLicense in LicenseManager.Licenses)
						{
							var lClsLicense = lLicense as ClsStandaloneLicense;
							if (lClsLicense != null)
							{
								if (lLicenseIds.Contains(lClsLicense.ClsId))
								{
									LicenseManager.RemoveLicenses(new List<License> { lLicense }, false);
								}
							}
						}
						string lAddError = null;
						LicenseManager.AddClsLicenses(lLicenseStrings, DateTime.Now, ref lAddError);
						if (!String.IsNullOrEmpty(lAddError))
						{
							lErrors += lAddError;
						}
					}
				}
			}
			finally
			{
				System.Windows.Forms.Application.UseWaitCursor = false;
			}
			if (!String.IsNullOrEmpty(lErrors))
			{
				lErrors = Resources.Manager.GetString("The following errors occured:") + Environment.NewLine + lErrors;
				Reporting.ReportError(lErrors.TrimEnd('\r', '\n'));
			}
			this.RefreshCLSLicenses();
		}

		/// <summary>
		/// Takes over a CLS license that is already in use. inUsedLicenses must hold at least one
		/// entry. With several holders the user picks one in CLSUsedLicensesDialog; with one holder
		/// on another computer the user is asked to confirm. The chosen copy is acquired with the
		/// Steal use case, its token is installed and the CLS list is reloaded. When inUserLicense
		/// is given, it is removed before acquiring. Returns false when the selection dialog is
		/// cancelled or the acquisition fails.
		/// </summary>
		private async Task<bool> StealLicense(ClsUserLicense inUserLicense, List<UsedLicense> inUsedLicenses)
		{
			UsedLicense lUsedLicense = null;
			if (inUsedLicenses.Count > 1)
			{
				//there are multiple licenses, so the user has to choose one
				var lTakeLicense = new CLSUsedLicensesDialog((LicensesCommand)this.Command, inUsedLicenses);
				if (lTakeLicense.ShowDialog(FormStartPosition.CenterParent) == DialogResult.Cancel)
				{
					return false;
				}
				lUsedLicense = lTakeLicense.UsedLicense;
			}
			else
			{
				if (!string.IsNullOrEmpty(inUsedLicenses[0].ComputerName) && !inUsedLicenses[0].ComputerName.Equals(Environment.MachineName))
				{
					if (Asking.AskConfirmation(ZalsaNia.Kernel.SX.String.TranslateAndFormat(Resources.Manager, "You are taking the used license '{0}' from the computer '{1}', are you sure to continue?", inUsedLicenses[0].ModuleName, inUsedLicenses[0].ComputerName), this.Text) == ZalsaNia.Kernel.SX.UI.DialogResult.No)
					{
						return true;
					}
				}
				// A single copy already held by this machine under this process's identifier needs
				// no steal, so the method reports success without calling the service.
				if (!string.IsNullOrEmpty(inUsedLicenses[0].ComputerName) && inUsedLicenses[0].ComputerName.Equals(Environment.MachineName) && inUsedLicenses[0].ApplicationIds.Contains(LicenseService.ProcessIdentifier))
				{
					return true;
				}
				lUsedLicense = inUsedLicenses[0];
			}
			// A null choice from the selection dialog counts as failure.
			if (lUsedLicense == null)
			{
				return false;
			}
			//remove user license
			if (inUserLicense != null)
			{
				LicenseManager.RemoveLicenses(new List<License> { inUserLicense }, true);
			}
			var lResult = await ServiceProvider.LicenseService.AcquireAsync(ServiceProvider.AuthenticationService.User.Id, this.GetClsMachineId(), lUsedLicense.LicenseId, LicenseService.AcquireUseCase.Steal);
			if (lResult == null || !lResult.IsSucceed || lResult.Result.LicenseToken == null)
			{
				// The message names the module, and falls back to its id when the name is null.
				Reporting.ReportInformation(ZalsaNia.Kernel.SX.String.TranslateAndFormat(Resources.Manager, "Unable to take the choosen license: {0}", (lUsedLicense.ModuleName != null) ? lUsedLicense.ModuleName : lUsedLicense.ModuleId));
				return false;
			}
			var lAcquiredLicense = lResult.Result;
			var lStringLicense = new List<string>();
			lStringLicense.Add(lAcquiredLicense.LicenseToken.TrimEnd('\r', '\n'));
			string lErrorMessage = null;
			LicenseManager.AddClsLicenses(lStringLicense, DateTime.Now, ref lErrorMessage);
			this.RefreshCLSLicenses();
			return true;
		}

		/// <summary>
		/// Recomputes the add buttons only for clicks on the check box column of a real row
		/// (RowIndex 0 or more), and only while no programmatic update is running.
		/// </summary>
		private void dataGridViewCLSLicenses_MouseUp(object sender, MouseEventArgs e)
		{
			//update button only when mouse up and if we are not updating
			var lHitTest = this.dataGridViewCLSLicenses.HitTest(e.X, e.Y);
			if (lHitTest == null)
			{
				return;
			}
			if (this.updatingDataGridView != 0 || lHitTest.RowIndex < 0 || lHitTest.ColumnIndex != 0)
			{
				return;
			}
			this.buttonAddCLSLicenses.Enabled = this.AreLicensesChecked();
			this.buttonAddCLSCommutedLicenses.Enabled = this.AreLicensesChecked();
		}

		/// <summary>
		/// Space sets every selected row to the opposite of the first selected row's state. If the
		/// first is unchecked and the second is checked, both end up checked.
		/// </summary>
		private void dataGridViewCLSLicenses_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				if (this.dataGridViewCLSLicenses.SelectedRows.Count == 0)
				{
					return;
				}
				var lCheck = ! (bool)this.dataGridViewCLSLicenses.SelectedRows[0].Cells[0].Value;
				foreach (DataGridViewRow lRow in this.dataGridViewCLSLicenses.SelectedRows)
                {
                    lRow.Cells[0].Value = lCheck;
                }
				this.buttonAddCLSLicenses.Enabled = this.AreLicensesChecked();
				this.buttonAddCLSCommutedLicenses.Enabled = this.AreLicensesChecked();
			}

		}

		/// <summary>
		/// Returns true as soon as any row in the CLS grid is checked, and false for an empty grid.
		/// </summary>
		private bool AreLicensesChecked()
		{
			foreach (DataGridViewRow lRow in this.dataGridViewCLSLicenses.Rows)
				if ((bool)lRow.Cells[0].Value)
				{
					return true;
				}
			return false;
		}
		
		/// <summary>
		/// Clearing the box and then applying removes all declared servers, through the same path
		/// as the apply button.
		/// </summary>
		private void buttonRemoveNetworkServers_Click(object sender, EventArgs e)
		{
			this.textBoxNetworkServersAddresses.Text = string.Empty;
			this.ApplyNetworkServers();
		}

		/// <summary>
		/// Saves the server list the user typed to FloatingLicense.NetworkServersString. It then
		/// redraws the box with availability marks, showing an error when a server cannot be
		/// reached, reloads licenses and refreshes the floating list. The apply button, the remove
		/// button and Enter in the box all lead here.
		/// </summary>
		private void ApplyNetworkServers()
		{
			Trace.WriteTimeAndLine("LicensesDialog.ApplyNetworkServers: Start");
			using (new WaitCursor())
			{
				var lInputs = this.textBoxNetworkServersAddresses.Text;
				//remove "unavailable" text
				lInputs = lInputs.Replace(" (" + Resources.Manager.GetString("Unavailable") + ")", string.Empty);
				//remove all space for users to be able to write "pc1; pc2" or "pc1;pc2"
				lInputs = lInputs.Replace(" ", string.Empty);
				FloatingLicense.NetworkServersString = lInputs;
				this.UpdateNetworkServersTextBox(true);
				LicenseManager.UpdateLicenses();
				this.UpdateAvailableFloatingLicenses();
			}
			Trace.WriteTimeAndLine("LicensesDialog.ApplyNetworkServers: End");
		}

		/// <summary>
		/// Rewrites the box from the declared servers joined by ";". It adds " (Unavailable)" after
		/// each server missing from the effective list, or after every server when SlmStatus is not
		/// SlmStarted. Declared [a, b] with only a effective gives "a;b (Unavailable)". The error
		/// box appears only when inShowMessage is true; the constructor passes false.
		/// </summary>
		private void UpdateNetworkServersTextBox(bool inShowMessage)
		{
			Trace.WriteTimeAndLine("LicensesDialog.UpdateNetworkServersTextBox: Start");
			var lEffectiveNetworkServers = FloatingLicense.NetworkServers;
			var lDeclaredNetworkServers = FloatingLicense.DeclaredNetworkServers;
			var lOneServerIsNotAvailable = false;
			var lServersStringBuilder = new StringBuilder();
			foreach (var lServer in lDeclaredNetworkServers)
			{
				if (lServersStringBuilder.Length > 0)
				{
					lServersStringBuilder.Append(";");
				}
				lServersStringBuilder.Append(lServer);
				if ((FloatingLicense.SlmStatus != SlmStatus.SlmStarted) || (!lEffectiveNetworkServers.Contains(lServer)))
				{
					//if the server is not available, we must inform the user that the server was unavailable, but only if the user have clicked on the button
					lOneServerIsNotAvailable = true;
					lServersStringBuilder.Append(" (" + Resources.Manager.GetString("Unavailable") + ")");
				}
			}
			this.textBoxNetworkServersAddresses.Text = lServersStringBuilder.ToString();
			if (lOneServerIsNotAvailable & inShowMessage)
			{
				Reporting.ReportError(Resources.Manager.GetString("Unable to connect to server."));
			}
			Trace.WriteTimeAndLine("LicensesDialog.UpdateNetworkServersTextBox: End");
		}

		/// <summary>
		/// Refills the floating list box with the modules and groups the servers offer, sorted with
		/// the logical string comparer, and selects the first entry. The "Working..." item is
		/// painted at once with Refresh because the server queries run synchronously on this
		/// thread.
		/// </summary>
		private void UpdateAvailableFloatingLicenses()
		{
			Trace.WriteTimeAndLine("LicensesDialog.UpdateAvailableFloatingLicenses: Start");
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			this.listBoxFloatingLicenses.Items.Clear();
			this.listBoxFloatingLicenses.Items.Add(Resources.Manager.GetString("Working..."));
			this.listBoxFloatingLicenses.Refresh();
			this.availableModules = FloatingLicense.GetServerLicenseModules(true);
			this.availableGroups = FloatingLicense.GetServerLicenseGroups(true);
			// The two lists are filled in step, modules first and then groups. The code relies on
			// the list box order taken from lStrings matching availableModulesAndGroups after the
			// sort, because AddSelectedFloatingLicense indexes this list with the list box index.
			this.availableModulesAndGroups.Clear();
			List<string> lStrings = new List<string>();
			foreach (var lModule in this.availableModules.Keys)
			{
				this.availableModulesAndGroups.Add(lModule);
				lStrings.Add(lModule.Name);
			}
			foreach (var lGroup in this.availableGroups.Keys)
			{
				this.availableModulesAndGroups.Add(lGroup);
				lStrings.Add(lGroup.Name);
			}
			this.availableModulesAndGroups.Sort(lStrings, ZalsaNia.Kernel.SX.String.LogicalComparer);
			this.listBoxFloatingLicenses.BeginUpdate();
			this.listBoxFloatingLicenses.Items.Clear();
			foreach (var lString in lStrings)
			{
				this.listBoxFloatingLicenses.Items.Add(lString);
			}
			// Selecting index 0 raises SelectedIndexChanged, which enables the add button once
			// that handler is attached.
			if (this.listBoxFloatingLicenses.Items.Count != 0)
			{
				this.listBoxFloatingLicenses.SelectedIndex = 0;
			}
			this.listBoxFloatingLicenses.EndUpdate();
			Cursor.Current = System.Windows.Forms.Cursors.Default;
			Trace.WriteTimeAndLine("LicensesDialog.UpdateAvailableFloatingLicenses: End");
		}
		#endregion Constructors

		#region Event handlers

		//When user click on a TAB
		private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
		{
			//if we leave the floating tab page, we discard the balloon
			if (tabControlMain.SelectedIndex == 0)
			{
				// Index 0 is the standalone tab; selecting it is the only tab change that disposes
				// the balloon.
				if (networkServerToolTip != null)
				{
					networkServerToolTip.RemoveAll();
					networkServerToolTip.Dispose();
					networkServerToolTip = null;
				}
			}
		}

		private void textBoxNetworkServersAddresses_TextChanged(object sender, EventArgs e)
		{
			// Apply and remove are enabled only while the box holds text, and any edit also
			// dismisses the hint balloon.
			this.buttonApplyNetworkServers.Enabled = !String.IsNullOrEmpty(this.textBoxNetworkServersAddresses.Text);
            this.buttonRemoveNetworkServers.Enabled= !String.IsNullOrEmpty(this.textBoxNetworkServersAddresses.Text);

            if (networkServerToolTip != null)
			{
				networkServerToolTip.RemoveAll();
				networkServerToolTip.Dispose();
				networkServerToolTip = null;
			}
		}

		private void textBoxNetworkServersAddresses_Enter(object sender, EventArgs e)
		{
			// Focusing the box also dismisses the hint balloon.
			if (networkServerToolTip != null)
			{
				networkServerToolTip.RemoveAll();
				networkServerToolTip.Dispose();
				networkServerToolTip = null;
			}
		}

		private void listBoxFloatingLicenses_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The add button follows the selection; SelectedIndex is -1 when nothing is selected.
			this.buttonAddFloatingLicense.Enabled = !(this.listBoxFloatingLicenses.SelectedIndex == -1);
		}

		/// <summary>
		/// A right press first moves the selection to the item under the cursor, so the context
		/// menu acts on that item. Pressing below the last item gives an index of -1 and clears the
		/// selection.
		/// </summary>
		private void listBoxFloatingLicenses_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
			{
				return;
			}
			int lNewSelectedIndex = this.listBoxFloatingLicenses.IndexFromPoint(this.listBoxFloatingLicenses.PointToClient(Cursor.Position));
			this.listBoxFloatingLicenses.SelectedIndex = lNewSelectedIndex;
		}

		/// <summary>
		/// Builds a new one-item context menu each time and disposes the previous one. The menu
		/// appears only when an item is selected after the right press.
		/// </summary>
		private void listBoxFloatingLicenses_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
			{
				return;
			}
			if (this.listBoxFloatingLicenses.SelectedIndex == -1)
			{
				return;
			}
			if (this.listBoxFloatingLicenses.ContextMenuStrip != null)
			{
				this.listBoxFloatingLicenses.ContextMenuStrip.Dispose();
			}
			this.listBoxFloatingLicenses.ContextMenuStrip = new ContextMenuStrip();
			var lContextMenuStrip = (ContextMenuStrip)this.listBoxFloatingLicenses.ContextMenuStrip;
			lContextMenuStrip.AddMenuItem(this.buttonAddFloatingLicense.Text, null, new ToolStripMenuItem.MenuItemClicked(this.MenuItem_AddSelectedFloatingLicense));
			this.listBoxFloatingLicenses.ContextMenuStrip.Show(Cursor.Position);
		}

		private void MenuItem_AddSelectedFloatingLicense(object inSender)
		{
			this.AddSelectedFloatingLicense();
		}

		private void buttonAddFloatingLicense_Click(object sender, EventArgs e)
		{
			this.AddSelectedFloatingLicense();
		}

		private void listBoxFloatingLicenses_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			this.AddSelectedFloatingLicense();
		}

		/// <summary>
		/// Creates a permanent floating license for the current major.minor version, with build and
		/// revision zero, covering the selected module or group. It adds the license through
		/// LicenseManager unless an equal license is already installed, then refreshes the floating
		/// list.
		/// </summary>
		private void AddSelectedFloatingLicense()
		{
			if (!this.CanAddLicense())
			{
				return;
			}
			var lSelectedIndex = this.listBoxFloatingLicenses.SelectedIndex;
			if (lSelectedIndex == -1)
			{
				return;
			}
			var lFloatingLicense = new FloatingLicense();
			lFloatingLicense.Version = new Version(Version.Current.Major, Version.Current.Minor, 0, 0);
			lFloatingLicense.IsPermanent = true;
			var lObject = this.availableModulesAndGroups[lSelectedIndex];
			var lModule = lObject as LicenseModuleDefinition;
			if (lModule != null)
			{
				lFloatingLicense.Module = lModule;
			}
			else
			{
				var lGroup = lObject as LicenseGroupDefinition;
				if (lGroup == null)
				{
					// Anything in availableModulesAndGroups other than a module or group
					// definition stops the method with an exception.
					throw new NotSupportedException("Must be a group or a module.");
				}
				lFloatingLicense.Group = lGroup;
			}
			//test if the license is not the same as the one who is installed
			foreach (var lLicense in LicenseManager.Licenses)
			{
				// If an equal license is already installed, the method ends silently, without a
				// message or a refresh.
				if (lFloatingLicense.Equals(lLicense))
				{
					return;
				}
			}
			if (!LicenseManager.AddNewLicense(lFloatingLicense))
			{
				Reporting.ReportError(Resources.Manager.GetString("Unable to add license."));
				return;
			}
			this.UpdateAvailableFloatingLicenses();
		}

		private void buttonUpdateFloatingLicenses_Click(object sender, EventArgs e)
		{
			this.UpdateAvailableFloatingLicenses();
		}

		private void tabPageFloatingLicenses_Paint(object sender, PaintEventArgs e)
		{
			// Runs once: the handler detaches itself on the first paint of the floating tab, and
			// starts the hint timer only when no server has been declared.
			this.tabPageFloatingLicenses.Paint -= new System.Windows.Forms.PaintEventHandler(this.tabPageFloatingLicenses_Paint);
			if (textBoxNetworkServersAddresses.Text != string.Empty)
			{
				return;
			}
            serverTimer = new System.Windows.Forms.Timer();
			serverTimer.Interval = (int)5000;
			serverTimer.Tick += this.serverTimer_Tick;
			serverTimer.Start();
		}

		/// <summary>
		/// Stopping the timer makes the hint a one-shot. Index 1 is the floating tab, so the
		/// balloon appears only if the user is still on that tab and has neither focused nor filled
		/// the server box.
		/// </summary>
		private void serverTimer_Tick(object sender, EventArgs e)
		{
			Trace.WriteTimeAndLine("LicensesDialog.serverTimer_Tick: Start");
			this.serverTimer.Stop();
			//if this is not the active tab page, we are exiting
			if (tabControlMain.SelectedIndex != 1)
			{
				return;
			}
			//if the user as entered any informations in the textbox since the dialog opening, we are exiting
			if (textBoxNetworkServersAddresses.ContainsFocus || textBoxNetworkServersAddresses.Text != "")
			{
				return;
			}
			//create tooltip if needed
			if (networkServerToolTip != null)
			{
				networkServerToolTip.RemoveAll();
			}
			else
			{
                networkServerToolTip = new System.Windows.Forms.ToolTip();
				networkServerToolTip.IsBalloon =true;
			}
			ResourceManager lResources = new ResourceManager(typeof(LicensesCommand));
			string lTipText = lResources.GetString("Floating licenses can be added once a license server has been defined.") + Environment.NewLine + lResources.GetString("The IP address or the local network name can be used for declaring a server.");
			// The balloon is placed 200 px right of and 50 px above the box's origin and stays for
			// 15000 ms. An existing balloon is cleared and reused instead of creating another.
			networkServerToolTip.Show(lTipText, textBoxNetworkServersAddresses, 200, -50, 15000);
			Trace.WriteTimeAndLine("LicensesDialog.serverTimer_Tick: End");
		}

		/// <summary>
		/// Lists each server module and group with the user text in its dictionary value, in a
		/// message box. When both dictionaries are empty, it says that all floating licenses are
		/// free. It calls the server queries with false, whereas the list refresh passes true.
		/// </summary>
		private void buttonSearchFloatingLicense_Click(object sender, EventArgs e)
		{
			//cannot do that unless the slm service is used with sentinel drivers
			if (FloatingLicense.SlmStatus != SlmStatus.SlmStarted)
			{
				return;
			}
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			System.Collections.Generic.Dictionary<LicenseModuleDefinition, string> lListedUsedModules = FloatingLicense.GetServerLicenseModules(false);
			System.Collections.Generic.Dictionary<LicenseGroupDefinition, string> lListedUsedGroups = FloatingLicense.GetServerLicenseGroups(false);
			var lResources = new ResourceManager(typeof(LicensesCommand));
			var lString = " - " + lResources.GetString("Used by:") + " ";
			StringBuilder lMessages = new StringBuilder();
			foreach (var lPair in lListedUsedModules)
			{
				var lKey = lPair.Key;
				var lValue = lPair.Value;
				// Each line reads "- name - Used by: value", with "Used by:" localized.
				lMessages.Append("- " + lKey.Name + lString + lValue + Environment.NewLine);
			}
			foreach (var lPair in lListedUsedGroups)
			{
				var lKey = lPair.Key;
				var lValue = lPair.Value;
				lMessages.Append("- " + lKey.Name + lString + lValue + Environment.NewLine);
			}
			if (lMessages.Length == 0)
			{
				lMessages.Append(lResources.GetString("All the server floating licenses are available, no users are currently using them."));
			}
			else
			{
				lMessages.Insert(0, lResources.GetString("List of floating licenses already used:") + Environment.NewLine + Environment.NewLine);
			}
			Cursor.Current = System.Windows.Forms.Cursors.Default;
			MessageBox.Show(lMessages.ToString(), this.buttonSearchUsedFloatingLicense.Text);
		}

		 

		#region Common
		/// <summary>
		/// Opens the admin tool from its subfolder next to the executable. If a window with the
		/// tool's title already exists, it brings that window to the front instead of starting
		/// another instance.
		/// </summary>
		private void buttonWlmAdmin_Click(object sender, EventArgs e)
		{
			var lExeName = "WlmAdmin.exe";
			var lWindowName = "WlmAdmin";


			//get the path of the folder containing the installed sentinel
			var lPath = System.IO.Path.Combine(Path.ExeDirectory, @"Sentinel", lExeName);
			
			// Nothing happens when the file cannot be started through the shell.
			if (!Process.CanStartWithShellExecute(lPath))
			{
				return;
			}
			var lHandler = User32.FindWindow(null, lWindowName);
			if (lHandler != IntPtr.Zero)
			{
				User32.SetForegroundWindow(lHandler);
				return;
			}
			Process.StartWithShellExecute(lPath);
		}
		#endregion Common

		private void buttonCopyDongle_Click(object sender, EventArgs e)
		{
			this.CopyTextToClipboard(this.textBoxDongle.Text);
		}

		private void buttonCopyUUID_Click(object sender, EventArgs e)
		{
			this.CopyTextToClipboard(this.textBoxUUID.Text);
		}

		/// <summary>
		/// Puts text on the clipboard without keeping it after the process exits (copy false),
		/// retrying twice 200 ms apart. Any failure is swallowed without a message.
		/// </summary>
		private void CopyTextToClipboard(string inText)
		{
			try
			{
				//close the clipboard before any copy/paste operation, if not this process will not be able to use it on ZalsaNia's side
				User32.CloseClipboard();
				System.Windows.Forms.Clipboard.Clear();
				System.Windows.Forms.Clipboard.SetDataObject(inText, /* Copy */ false, /* Retries */ 2, /* Delay */ 200);
			}
			catch { }
		}

		/// <summary>
		/// Lets the user pick a license file and installs each of its lines as a standalone
		/// license, then reports success or failure. Cancelling the file dialog leaves FileName
		/// empty, which ends the method.
		/// </summary>
		private void buttonAddStandaloneLicense_Click(object sender, EventArgs e)
		{
			if (!this.CanAddLicense())
			{
				return;
			}
			OpenFileDialog lOpenFileDialog = new OpenFileDialog();
			lOpenFileDialog.Title = this.buttonAddLicense.Text;
			lOpenFileDialog.Filter = "(*.TopLic)|*.TopLic;*.ZalsaNia.lic";
			lOpenFileDialog.FilterIndex = 0;
			lOpenFileDialog.ShowDialog();
			string lFileName = lOpenFileDialog.FileName;
			if (String.IsNullOrEmpty(lFileName))
			{
				return;
			}
			if (AddLicenseFile(lFileName))
			{
				Reporting.ReportInformation(Resources.Manager.GetString("Licenses successfully added."));
			}
			else
				Reporting.ReportInformation(Resources.Manager.GetString("Unable to add license."));
		}

		/// <summary>
		/// Matches the grid to LicenseManager.SortedLicenses row by row, then rebuilds the status
		/// label and syncs the CLS panels. Row i is reused when its Tag is the same license object;
		/// otherwise it is removed and a new row is inserted at i. Rows past the last license are
		/// deleted, so an empty license list clears the grid.
		/// </summary>
		private void updateTimer_Tick(object sender, EventArgs e)
		{
			// Raised for the whole row pass, so the mouse-up handlers ignore check box changes
			// made here. It is lowered again before the CLS panel sync.
			updatingDataGridView ++;
			this.updateTimer.Stop();
			//a warning has priority over a valid license, which has priority over an error
			var lPriority = LicenseStatus.Error;
			//allow to remove items from the table not at its end
			int lIndex = -1;
			// lIndex ends at the last row written, so rows from lIndex + 1 onward are leftovers.
			DataGridViewRow lRow;
			var lResources1 = new ResourceManager(typeof(IdentifierType));
			var lResources2 = new ResourceManager(typeof(LicenseStatus));
			foreach (License lLicense in LicenseManager.SortedLicenses)
			{
				++lIndex;
				LicenseStatus lStatus = lLicense.GetStatus();
				// Japanese localization licenses never affect the priority, and once a warning is
				// seen, the remaining licenses cannot change it.
				if (!lLicense.IsJapaneseLocalizationLicense && lPriority != LicenseStatus.Warning)
				{
					if (lStatus == LicenseStatus.Warning)
					{
						lPriority = LicenseStatus.Warning;
					}
					else if (lPriority != LicenseStatus.Active && lStatus == LicenseStatus.Active)
					{
						lPriority = LicenseStatus.Active;
					}
				}
				//if the row already exists and represent the same license no need to do something
				if (lIndex < dataGridView.Rows.Count)
				{
					// This is a reference comparison, so a license object reuses only its own row.
					if (dataGridView.Rows[lIndex].Tag == lLicense)
					{
						//update the row in edit mode
						lRow = (DataGridViewRow)dataGridView.Rows[lIndex];
						// Status text comes from the LicenseStatus resources, keyed "$" plus the
						// enum name. Column 3 is written only when the text has changed.
						string lString = lResources2.GetString("$" + Enum.GetName(typeof(LicenseStatus), lStatus));
						if ((string)lRow.Cells[3].Value != lString)
						{
							lRow.Cells[3].Value = lString;
						}
						UpdateRowState(lRow, lLicense);
						//don't update the row if it's not really necessary
						if (isUpToDate)
						{
							continue;
						}
					}
					else
					{
						//the row at this location is not the good one it mus be removed
						dataGridView.Rows.RemoveAt(lIndex);
					}
				}
				StandaloneLicense lStandaloneLicense = lLicense as StandaloneLicense;
				FloatingLicense lFloatingLicense = lLicense as FloatingLicense;
				var lObjects = new List<Object>(dataGridView.Columns.Count);
				lObjects.Add(lLicense.IsActive);
				// Licenses from provider ZALSANIA show only their name; others show "provider -
				// name". Non-professional licenses add " - EDUCATION".
				string lTypeText = lLicense.Provider == "ZALSANIA" ? lLicense.Name : lLicense.Provider + " - " + lLicense.Name;
				if (!lLicense.IsProfessional)
				{
					lTypeText+=" - "+Resources.Manager.GetString("EDUCATION");
				}
				lObjects.Add(lTypeText);

				// Floating licenses show their RequestedVersion rather than their Version.
				lObjects.Add((lFloatingLicense != null) ? lFloatingLicense.RequestedVersion.GetMajorMinorString() : lLicense.Version.GetMajorMinorString());

				lObjects.Add(lResources2.GetString("$" + Enum.GetName(typeof(LicenseStatus), lStatus)));
				var lResources3 = new ResourceManager(typeof(LicensesCommand));

				ClsStandaloneLicense lClsLicense = lLicense as ClsStandaloneLicense;
				// In the type column, a non-CLS license that is not a StandaloneLicense is treated
				// as a FloatingLicense. Its text gets " (Not permanent)" appended when IsPermanent
				// is false.
				if (lClsLicense == null)
				{
					if (lStandaloneLicense != null)
					{
						lObjects.Add(lResources3.GetString("Standalone") + " (" + lResources1.GetString("$" + Enum.GetName(typeof(IdentifierType), lStandaloneLicense.IdentifierType)) + ")");
					}
					else
					{
						var lBefore = (lFloatingLicense.IsPermanent) ? string.Empty : " (" + lResources3.GetString("Not permanent") + ")";
						if (lFloatingLicense.IsCommuted)
						{
							lObjects.Add(lResources3.GetString("Commuter License") + lBefore);
						}
						else
						{
							lObjects.Add(lResources3.GetString("Floating") + lBefore);
						}
					}
				}
				else
				{
					// CLS licenses show "CLS / " followed by Floating, User or Standalone, tested
					// in that order, plus " (Commuted)" when commuted.
					var lString = Resources.Manager.GetString("CLS") + " / ";
					if (lLicense is ClsFloatingLicense)
					{
						lString += lResources3.GetString("Floating");
					}
					else if (lLicense is ClsUserLicense)
					{
						lString += lResources3.GetString("User");
					}
					else
					{
						lString += lResources3.GetString("Standalone");
					}
					lString += (lClsLicense.IsCommuted) ? " (" + lResources3.GetString("Commuted") + ")" : string.Empty;
					lObjects.Add(lString);
				}
				//non commuted cls licenses show their finish date instead of their expiration date
				var lCommutedLicense = lLicense as ClsStandaloneLicense;
				DateTime? lExpirationDate;
				if (lCommutedLicense != null && !lCommutedLicense.IsCommuted)
				{
					lExpirationDate = lCommutedLicense.FinishDate;
				}
				else
				{
					lExpirationDate = lLicense.ExpirationDate;
				}
				//get expiration date and expiration hour
				if (lExpirationDate != null && (lExpirationDate.Value.ToLocalTime().Hour > 0 || lExpirationDate.Value.ToLocalTime().Minute > 0 || lExpirationDate.Value.ToLocalTime().Second > 0))
				{
					lObjects.Add(lExpirationDate.Value.ToLocalTime().ToShortDateString() + " " + lExpirationDate.Value.ToLocalTime().ToShortTimeString());
				}
				else if (lExpirationDate != null)
				{
					lObjects.Add(lExpirationDate.Value.ToLocalTime().ToShortDateString());
				}
				else
				{
					lObjects.Add(string.Empty);
				}
				//get licensed to
				if (lStandaloneLicense != null)
				{
					// Double quotes are stripped from the licensee name; non-standalone licenses
					// leave the cell empty.
					lObjects.Add(lStandaloneLicense.LicensedTo.Replace("\"", ""));
				}
				else
				{
					lObjects.Add(string.Empty);
				}
				// Inserting at lIndex keeps the grid in SortedLicenses order; the Tag and the
				// colors are set right after.
				dataGridView.InsertRow(lIndex, lObjects);
				dataGridView.Rows[lIndex].Tag = lLicense;
				this.UpdateRowState((DataGridViewRow)dataGridView.Rows[lIndex], lLicense);
			}
			// Clears the "Working..." text set by the constructor.
			dataGridView.BackgroundText = string.Empty;
			while (dataGridView.Rows.Count > lIndex + 1)
			{
				dataGridView.Rows.RemoveAt(lIndex + 1);
			}
			var lMessages = new StringBuilder();
			//add a label if there is an education license
			if (LicenseManager.HasEducationLicense)
			{
				lMessages.Append(ZalsaNia.Kernel.SX.Protection.Resources.Manager.GetString("EDUCATION LICENSE") + " - ");
			}
			//update reduced fucntionalities link label
			if (LicenseManager.IsReducedFunctionalityModeEnabled)
			{
				// The link text is refreshed on each tick, so toggling the mode through the link
				// shows the new label on the next tick.
				linkLabelReducedFunctionalities.Text = Resources.Manager.GetString("Toggle off reduced functionalities mode");
			}
			else
			{
				linkLabelReducedFunctionalities.Text = Resources.Manager.GetString("Toggle on reduced functionalities mode");
			}
			// In the unlicensed Standalone status, the checks run in this order: no identifier; an
			// Active priority (reduced-functionality mode, or no base license); an invalid system
			// date; an expired evaluation; and finally plain UNLICENSED. Each of these uses the
			// error color.
			switch (LicenseManager.Status)
			{
				//unlicensed
				case ProtectionStatus.Standalone:
					if (!identifierAvailable)
					{						
						lMessages.Append(Resources.Manager.GetString("UNLICENSED: Machine identifier not found. Please check your network adapter activation or your dongle."));
						this.labelStatus.ForeColor = colorError;
						break;
					}
					else if (lPriority == LicenseStatus.Active)
					{
						if (LicenseManager.IsReducedFunctionalityModeEnabled)
						{
							lMessages.Append(Resources.Manager.GetString("UNLICENSED: Reduced functionalities mode is active."));
						}
						else
						{
							lMessages.Append(Resources.Manager.GetString("UNLICENSED: Base license isn't available."));
						}
						this.labelStatus.ForeColor = colorError;
						break;
					}
					if (!SystemDateVerifier.IsDateValid)
					{
						lMessages.Append(Resources.Manager.GetString("UNLICENSED: System date is invalid."));
						this.labelStatus.ForeColor = colorError;
						break;
					}
					else if (LicenseManager.EvaluationModules.Count > 0 && !DateManager.IsInEvaluationSpan)
					{
						lMessages.Append(Resources.Manager.GetString("UNLICENSED: Evaluation version has expired."));
						this.labelStatus.ForeColor = colorError;
						break;
					}
					else
					{
						lMessages.Append(ZalsaNia.Kernel.SX.Protection.Resources.Manager.GetString("UNLICENSED"));
						this.labelStatus.ForeColor = colorError;
						break;
					}
				case ProtectionStatus.Evaluation:
					lMessages.Append(ZalsaNia.Kernel.SX.Protection.Resources.GetEvaluationMessage());
					this.labelStatus.ForeColor = colorValid;
					break;
				case ProtectionStatus.Authorized:
					// lPriority can only be Active, Warning or its starting value Error. Error
					// means no active or warning license was found, and that shows the
					// expired-evaluation message.
					switch (lPriority)
					{
						case LicenseStatus.Active:
							lMessages.Append(Resources.Manager.GetString("One valid license is available."));
							this.labelStatus.ForeColor = colorValid;
							break;
						case LicenseStatus.Warning:
							lMessages.Append(Resources.Manager.GetString("WARNING: One license is about to expire."));
							this.labelStatus.ForeColor = colorWarning;
							break;
						default:
							lMessages.Append(Resources.Manager.GetString("UNLICENSED: Evaluation version has expired."));
							this.labelStatus.ForeColor = colorError;
							break;
					}
					break;
			}
			labelStatus.Text = lMessages.ToString();
			updatingDataGridView --;
			//initialize cls connection
			if (ServiceProvider.AuthenticationService == null || ServiceProvider.AuthenticationService.User == null)
			{
				//we have to remove the CLS control connected, since the user disconnect himself
				if (this.clsConnectedPanel != null && this.clsConnectedPanel.IsShown)
				{
					this.clsConnectionControl.IsShown = true;
					this.clsConnectedPanel.IsShown = false;
				}
			}
			else if (ServiceProvider.AuthenticationService.User != null)
			{
				if (this.clsConnectedPanel == null || !this.clsConnectedPanel.IsShown)
				{
					var lUser = new ZalsaNia.Kernel.SX.Protection.Cls.User.User(ServiceProvider.AuthenticationService.User);
					this.ClsConnectionPanel_IsConnected(this, new CLSConnectionEventArgs(lUser));
				}
			}
			// From here on, matching rows are reused. Restarting the timer schedules the next pass
			// 250 ms later.
			this.isUpToDate = true;
			updateTimer.Start();
		}

		/// <summary>
		/// Syncs the check box with IsActive under the updatingDataGridView guard, then colors the
		/// row text by status. Unavailable or inactive rows are gray. An active commuted floating
		/// license uses the commuted theme color, and other active licenses use the valid color.
		/// Warning and error statuses use their own colors, and statuses not listed keep the
		/// current color.
		/// </summary>
		private void UpdateRowState(DataGridViewRow inRow, License inLicense)
		{
			updatingDataGridView ++;
			inRow.Cells[0].Value = inLicense.IsActive;
			updatingDataGridView --;
			switch (inLicense.GetStatus())
			{
				case LicenseStatus.Unavailable:
				case LicenseStatus.Inactive:
					inRow.DefaultCellStyle.ForeColor = (Color)ThemeManager.CurrentTheme.GetColor("license_disabled", ZalsaNia.Kernel.SX.Drawing.Color.Gray);
					return;
				case LicenseStatus.Active:
					var lLicense = inLicense as FloatingLicense;
					if (lLicense != null && lLicense.IsCommuted)
					{
						inRow.DefaultCellStyle.ForeColor = (Color)ThemeManager.CurrentTheme.GetColor("license_commuted", ZalsaNia.Kernel.SX.Drawing.Color.Green);
					}
					else
					{
						inRow.DefaultCellStyle.ForeColor = colorValid;
					}
					return;
				case LicenseStatus.Warning:
					inRow.DefaultCellStyle.ForeColor = colorWarning;
					return;
				case LicenseStatus.Error:
				case LicenseStatus.Expired:
				case LicenseStatus.SystemDateInvalid:
				case LicenseStatus.DuplicateLicense:
					inRow.DefaultCellStyle.ForeColor = colorError;
					return;
			}
		}

		/// <summary>
		/// A second MouseUp handler on the main grid, attached in the constructor alongside
		/// dataGridView_MouseUp. On a right release it rebuilds the context menu: Remove for a
		/// selection, Remove All for a non-empty grid, License Details for exactly one selected
		/// row, and a check-in or check-out item when the selected rows allow it. The menu is shown
		/// only when it has at least one item.
		/// </summary>
		private void listView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
			{
				return;
			}
			if (this.dataGridView.ContextMenuStrip != null)
			{
				this.dataGridView.ContextMenuStrip.Hide();
				dataGridView.ContextMenuStrip.Dispose();
				dataGridView.ContextMenuStrip = null;
			}
			dataGridView.ContextMenuStrip = new ContextMenuStrip();
			if (this.dataGridView.SelectedRows.Count > 0)
			{
				var lCount = new ToolStripMenuItem(Resources.Manager.GetString("Remove"), new EventHandler(removeMenuItem_Click));
				this.dataGridView.ContextMenuStrip.Items.Add(lCount);
			}
			if (this.dataGridView.Rows.Count > 0)
			{
				var lRemoveAllMenuItem = new ToolStripMenuItem(Resources.Manager.GetString("Remove All"), new EventHandler(removeAllMenuItem_Click));
				this.dataGridView.ContextMenuStrip.Items.Add(lRemoveAllMenuItem);
			}
			if (this.dataGridView.SelectedRows.Count == 1)
			{
				this.dataGridView.ContextMenuStrip.Items.Add(new ToolStripSeparator());
				var lInformationMenuItem = new ToolStripMenuItem(Resources.Manager.GetString("License Details..."), new EventHandler(informationMenuItem_Click));
				this.dataGridView.ContextMenuStrip.Items.Add(lInformationMenuItem);
			}
			//if every selected rows are commutable, we allow the user to commute or uncommute the license
			if (this.dataGridView.SelectedRows.Count > 0)
			{
				// Null means the selection is mixed or not allowed. Each selected row must be a
				// commutable FloatingLicense, and all must share the same IsCommuted value. One
				// commuted and one uncommuted commutable row give no item; two commuted rows give
				// Check In.
				bool? lAllRowsAreCommuted = null;
				foreach (DataGridViewRow lRow in this.dataGridView.SelectedRows)
				{
					var lLicense = lRow.Tag as FloatingLicense;
					if (lLicense != null && lLicense.IsCommutable)
					{
						if (lAllRowsAreCommuted.HasValue && lAllRowsAreCommuted.Value != lLicense.IsCommuted)
						{
							lAllRowsAreCommuted = default(bool?);
							break;
						}
						lAllRowsAreCommuted = lLicense.IsCommuted;
					}
					else
					{
						lAllRowsAreCommuted = default(bool?);
						break;
					}
				}
				if (lAllRowsAreCommuted.HasValue)
				{
					var lResources = new ResourceManager(typeof(LicensesCommand));
					ToolStripMenuItem lAllRowsAreCommutedItem;
					if (lAllRowsAreCommuted.Value)
					{
						lAllRowsAreCommutedItem = new ToolStripMenuItem(lResources.GetString("Check In Commuter License"), new EventHandler(this.OnUncommuteLicense));
					}
					else
					{
						lAllRowsAreCommutedItem = new ToolStripMenuItem(lResources.GetString("Check Out Commuter License"), new EventHandler(this.OnCommuteLicense));
					}
					dataGridView.ContextMenuStrip.Items.Add(lAllRowsAreCommutedItem);
				}
			}
			if (this.dataGridView.ContextMenuStrip.Items.Count > 0)
			{
				this.dataGridView.ContextMenuStrip.Show(Cursor.Position);
			}
		}

		/// <summary>
		/// Checks out each selected floating license for the number of days chosen in the combo box
		/// (1 to 7, 14 or 30, with 7 as the default). It then clears isUpToDate so the next tick
		/// rebuilds every row.
		/// </summary>
		private void OnCommuteLicense(object sender, EventArgs args)
		{
			using (new WaitCursor())
			{
				if (this.dataGridView.SelectedRows.Count == 0)
				{
					return;
				}
				foreach (DataGridViewRow lDataGridViewRow in this.dataGridView.SelectedRows)
				{
					var lLicense = lDataGridViewRow.Tag as FloatingLicense;
					if (lLicense == null)
					{
						return;
					}
					lLicense.Commute((int)this.comboBoxCommuterDelay.SelectedItem);
				}
				this.isUpToDate = false;
			}
		}

		/// <summary>
		/// Checks in each selected floating license with Uncommute(true) and forces a full row
		/// rebuild on the next tick.
		/// </summary>
		private void OnUncommuteLicense(object sender, EventArgs args)
		{
			using (new WaitCursor())
			{
				if (this.dataGridView.SelectedRows.Count == 0)
				{
					return;
				}
				foreach (DataGridViewRow lDataGridViewRow in this.dataGridView.SelectedRows)
				{
					var lLicense = lDataGridViewRow.Tag as FloatingLicense;
					if (lLicense == null)
					{
						return;
					}
					lLicense.Uncommute(true);
				}
				this.isUpToDate = false;
			}
		}
		
		/// <summary>
		/// A click on the check box column of a row, while no programmatic update is running, is
		/// treated as an activation change for the selected rows.
		/// </summary>
		private void dataGridView_MouseUp(object sender, MouseEventArgs e)
		{
			//update button only when mouse up and if we are not updating
			var lHitTest = this.dataGridView.HitTest(e.X, e.Y);
			if (lHitTest == null)
			{
				return;
			}
			if (this.updatingDataGridView != 0 || lHitTest.RowIndex < 0 || lHitTest.ColumnIndex != 0)
			{
				return;
			}
			this.ActivateLicenses(false);
		}

		/// <summary>
		/// Asks for confirmation with No as the default, then removes the licenses attached to the
		/// selected rows. The Delete key also leads here.
		/// </summary>
		private void removeMenuItem_Click(object sender, EventArgs args)
		{
			if (this.dataGridView.SelectedRows.Count == 0)
			{
				return;
			}
			if (MessageBox.Show(Resources.Manager.GetString("$RemoveLicenseWarning"), ZalsaNia.Kernel.WX.Resources.Manager.GetString("Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, typeof(LicensesDialog), "Remove", DialogResult.Yes) == DialogResult.Yes)
			{
				var lRemovedLicenses = new List<License>();
				for (int i = 0; i < this.dataGridView.SelectedRows.Count; i++)
				{
					License lLicense = this.dataGridView.SelectedRows[i].Tag as License;
					if (lLicense != null)
					{
						lRemovedLicenses.Add(lLicense);
					}
				}
				if (!lRemovedLicenses.IsEmpty)
				{
					this.RemoveLicenses(lRemovedLicenses);
				}
			}
		}

		/// <summary>
		/// Works like removing the selection, but collects the license from every row of the grid.
		/// </summary>
		private void removeAllMenuItem_Click(object sender, EventArgs args)
		{
			if (this.dataGridView.Rows.Count == 0)
			{
				return;
			}
			if (MessageBox.Show(Resources.Manager.GetString("$RemoveLicensesWarning"), ZalsaNia.Kernel.WX.Resources.Manager.GetString("Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, typeof(LicensesDialog), "Remove", DialogResult.Yes) == DialogResult.Yes)
			{
				var lRemovedLicenses = new List<License>();
				for (int i = 0; i < this.dataGridView.Rows.Count; i++)
				{
					License lLicense = this.dataGridView.Rows[i].Tag as License;
					if (lLicense != null)
					{
						lRemovedLicenses.Add(lLicense);
					}
				}
				if (!lRemovedLicenses.IsEmpty)
				{
					this.RemoveLicenses(lRemovedLicenses);
				}
			}
		}

		/// <summary>
		/// Removes non-CLS licenses locally, and releases CLS licenses on the server, removing them
		/// locally only when the server reply allows it. A null entry aborts the whole call before
		/// anything is removed. Any CLS license also requires a signed-in user; otherwise nothing
		/// at all is removed.
		/// </summary>
		private async void RemoveLicenses(List<License> inLicenses)
		{
			bool updateFloating = false;
			var licenses = new List<License>();
			var clsLicenses = new System.Collections.Generic.Dictionary<string, License>();
			var clsLicenseIds = new List<string>();
			for (var i = 0; i < inLicenses.Count; i++)
			{
				License license = inLicenses[i];
				if (license == null)
				{
					return;
				}
				var clsLicense = license as ClsStandaloneLicense;
				if (clsLicense != null)
				{
					//we must choose how to manage cls licenses depends on their type
					var lStatusReply = await ServiceProvider.LicenseService.Status();
					if (clsLicense.IsCommuted == false || lStatusReply != null)
					{
						// Keyed by ClsId, so each license appears once in the release request.
						if (!clsLicenses.ContainsKey(clsLicense.ClsId))
						{
							clsLicenses.Add(clsLicense.ClsId, license);
							clsLicenseIds.Add(clsLicense.ClsId);
						}
					}
				}
				else
				{
					licenses.Add(license);
					if (license is FloatingLicense)
					{
						updateFloating = true;
					}
				}
			}
			//if needed remove the cls licenses
			if (clsLicenses.Count > 0 && ServiceProvider.AuthenticationService.User == null)
			{
				Reporting.ReportError(Resources.Manager.GetString("You must be connected with the CLS to be able to remove the licenses."));
				return;
			}
			LicenseManager.RemoveLicenses(licenses, true);
			if (updateFloating)
			{
				// The floating list is refreshed only when a floating license was removed.
				this.UpdateAvailableFloatingLicenses();
			}
			if (clsLicenses.Count > 0)
			{
				var lMachineId = this.GetClsMachineId();
				if (String.IsNullOrEmpty(lMachineId))
				{
					Reporting.ReportError(Resources.Manager.GetString("No identifier available to use with CLS."));
					return;
				}
				var lResults = await ServiceProvider.LicenseService.ReleaseMultipleAsync(ServiceProvider.AuthenticationService.User.Id, lMachineId, clsLicenseIds);
				if (lResults != null)
				{
					var lLicensesToRemove = new List<License>();
					foreach (var item in lResults)
					{
						// Only the codes licence_notfound, succeed and forbidden lead to local
						// removal; any other code keeps the license installed. The reply's
						// LicenseId picks the installed license from the dictionary.
						if (item.Code.Equals("licence_notfound") || item.Code.Equals("succeed") || item.Code.Equals("forbidden"))
						{
							lLicensesToRemove.Add(clsLicenses[item.Result.LicenseId]);
						}
					}
					if (lLicensesToRemove.Count > 0)
					{
						LicenseManager.RemoveLicenses(lLicensesToRemove, false);
						this.RefreshCLSLicenses();
					}
				}
			}
		}

		/// <summary>
		/// Shows the name and identifier of the single selected license. For a group, it lists each
		/// non-zero module id with its name, sorted logically. For a CLS license, it appends the
		/// CLS id, the acquisition date and, when set, the lease end date, all in local time.
		/// </summary>
		private void informationMenuItem_Click(object sender, EventArgs args)
		{
			if (dataGridView.SelectedRows.Count != 1)
			{
				return;
			}
			var lLicense = dataGridView.SelectedRows[0].Tag as License;
			string lMesage = null;
			if (lLicense.Group != null)
			{
				lMesage = String.Format("{0} ({1})", lLicense.Name, lLicense.Group.Identifier) + Environment.NewLine + Environment.NewLine + Resources.Manager.GetString("This license group contains the following licenses:") + Environment.NewLine + Environment.NewLine;
				var lMesages = new List<string>();
				foreach (var lModuleId in lLicense.Group.ModuleIds)
				{
					if (lModuleId != 0u)
					{
						lMesages.Add(String.Format(" - {0} ({1})", LicenseManager.GetModuleName(lLicense.Group.Provider, lModuleId), lModuleId));
					}
				}
				lMesages.Sort(ZalsaNia.Kernel.SX.String.LogicalComparer);
				foreach (var lMessage in lMesages)
				{
					lMesage += lMessage + Environment.NewLine;
				}
			}
			else
			{
				lMesage = String.Format("{0} ({1})", lLicense.Name, lLicense.Module.Identifier) + Environment.NewLine + Environment.NewLine + Resources.Manager.GetString("This license is not a license group.");
			}
			var lClsLicense = lLicense as ClsStandaloneLicense;
			if (lClsLicense != null)
			{
				lMesage += Environment.NewLine + Environment.NewLine;
				lMesage += Resources.Manager.GetString("CLS License identifier:") + " " + lClsLicense.ClsId + Environment.NewLine;
				lMesage += Resources.Manager.GetString("CLS License acquisition date:") + " " + lClsLicense.AcquisitionDate.ToLocalTime().ToString();
				if (lClsLicense.ExpirationDate.HasValue)
				{
					lMesage += Environment.NewLine + Resources.Manager.GetString("CLS License end lease date:") + " " + lClsLicense.ExpirationDate.Value.ToLocalTime().ToString();
				}
			}
			Reporting.ReportInformation(lMesage, lLicense.Name);
		}


	
		
		/// <summary>
		/// Delete removes the selection after confirmation. Space toggles activation of the
		/// selected rows, inverted from the first row's check box.
		/// </summary>
		private void dataGridView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				this.removeMenuItem_Click(this.dataGridView, EventArgs.Empty);
				return;
			}
			if (e.KeyCode == Keys.Space)
			{
				this.ActivateLicenses(true);
			}
		}

		/// <summary>
		/// Applies one target state to all selected rows: the first row's check box XOR
		/// inInvertActivation. A click passes false, so the box is taken as shown; Space passes
		/// true, so a checked first row means deactivate. Licenses are saved with WriteLicenses at
		/// the end, and the CLS list is reloaded when a CLS license was involved.
		/// </summary>
		private async void ActivateLicenses(bool inInvertActivation)
		{
			bool containsClsLicense = false;
			if (this.dataGridView.SelectedRows.Count == 0)
			{
				return;
			}
			var lActivate = ((bool)this.dataGridView.SelectedRows[0].Cells[0].Value ^ inInvertActivation);
			foreach (DataGridViewRow lDataGridViewRow in this.dataGridView.SelectedRows)
			{
				var lLicense = lDataGridViewRow.Tag as License;
				if (lLicense != null)
				{
					if (!lActivate)
					{
						// The timer is paused while the modal question is open, so no tick
						// rewrites the row beneath it. Answering No restores the check mark under
						// the update guard and stops processing the remaining rows.
						this.updateTimer.Stop();
						var lMessageResult = MessageBox.Show(lLicense.Name + Environment.NewLine + Environment.NewLine + Resources.Manager.GetString("$RemoveLicenseWarning"), ZalsaNia.Kernel.WX.Resources.Manager.GetString("Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, typeof(LicensesDialog), "Remove", DialogResult.Yes);
						this.updateTimer.Start();
						if (lMessageResult == DialogResult.No)
						{
							updatingDataGridView ++;
							lDataGridViewRow.Cells[0].Value = true;
							updatingDataGridView --;
							return;
						}
					}
					// CLS licenses can be changed only while signed in to CLS. The first such row
					// found without a user ends the method.
					if (lLicense is ClsStandaloneLicense && ServiceProvider.AuthenticationService.User == null)
					{
						Reporting.ReportError(Resources.Manager.GetString("You must be connected with the CLS to be able to remove the licenses."));
						return;
					}
					ClsUserLicense lUserLicense = lLicense as ClsUserLicense;
					//we are checking in a user license
					if (lUserLicense != null && (((bool)lDataGridViewRow.Cells[0].Value ^ inInvertActivation) && (!lUserLicense.IsCommuted)))
					{
						this.updateTimer.Stop();
						//try to know if the wanted license is a used license
						var lResult = await ServiceProvider.LicenseService.UsedLicenses(this.GetClsMachineId(), lUserLicense.ClsId);
						if (lResult != null && lResult.Result.Count > 0)
						{
							await StealLicense(lUserLicense, lResult.Result);
							this.updateTimer.Start();
							return;
						}
						this.updateTimer.Start();
					}
					if (lLicense is ClsStandaloneLicense)
					{
						containsClsLicense = true;
					}
					// When SetActive fails for a floating license, the license is deactivated
					// without the second flag and the server list is refreshed. If its module or
					// group is no longer offered, the message lists the user strings from the
					// server query.
					if (!lLicense.SetActive(lActivate, true))
					{
						var lFloatingLicense = lLicense as FloatingLicense;
						if (lFloatingLicense != null)
						{
							lFloatingLicense.SetActive(false, false);
							this.UpdateAvailableFloatingLicenses();
							var lUsedLicensedUsers = string.Empty;
							if (lFloatingLicense.Module != null && !this.availableModules.ContainsKey(lFloatingLicense.Module))
							{
								foreach (var lString in FloatingLicense.GetServerLicenseModules(false).Values)
								{
									lUsedLicensedUsers = lUsedLicensedUsers + "- " + lString + Environment.NewLine;
								}
							}
							else if (lFloatingLicense.Group != null && !this.availableGroups.ContainsKey(lFloatingLicense.Group))
							{
								foreach (var lString in FloatingLicense.GetServerLicenseGroups(false).Values)
								{
									lUsedLicensedUsers = lUsedLicensedUsers + "- " + lString + Environment.NewLine;
								}
							}
							var lFloatingLicenseNotAvailableErrorString = Resources.Manager.GetString("This license is unavailable on server.") + (!string.IsNullOrEmpty(lUsedLicensedUsers) ? Environment.NewLine + Environment.NewLine + Resources.Manager.GetString("List of users currently using this license:") + Environment.NewLine + lUsedLicensedUsers : string.Empty);
							Reporting.ReportInformation(lFloatingLicenseNotAvailableErrorString);
						}
					}
				}
			}
			LicenseManager.WriteLicenses();
			if (containsClsLicense)
			{
				this.RefreshCLSLicenses();
			}
		}

		/// <summary>
		/// Open the License Agreement text.
		/// </summary>
		private void linkLabelLicenseAgreement_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Shows the localized license agreement text, read-only, in a 700 by 500 dialog.
			// Nothing happens when no localized file is found.
			var lDialog = new DialogBox(this.Command);
			//here we use a rich text box because it's easier to read
			//and --we hope-- more international
			var lRichTextBoxLicense = new RichTextBox();
			lRichTextBoxLicense.ManagesCurrentError = false;
			var lPathResources = Path.GetLocalizedDocumentationPath("LicenseAgreement.txt");
			if (lPathResources == null) return;
			var lReader = File.ReadAllLines(lPathResources, Encoding.UTF7);
			var lValue = string.Empty;
			foreach (var lLine in lReader)
			{
				lValue += lLine + Environment.NewLine;
			}
			lRichTextBoxLicense.Dock = DockStyle.Fill;
			lRichTextBoxLicense.ReadOnly = true;
			lRichTextBoxLicense.Text = lValue; 
			lDialog.Controls.Add(lRichTextBoxLicense);
			lDialog.IsCancelButtonVisible = false;
			lDialog.IsHelpButtonVisible = false;
			lDialog.Size = new Size(700, 500);
			lDialog.Text = Resources.Manager.GetString("License Agreement");
			lDialog.ShowDialog(FormStartPosition.CenterParent);
		}

		private void linkLabelReducedFunctionalities_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Flips reduced-functionality mode; the link text follows on the next update tick.
			LicenseManager.IsReducedFunctionalityModeEnabled = (!LicenseManager.IsReducedFunctionalityModeEnabled);
		}
		
		/// <summary>
		/// Installs each line of the file as a standalone license and stops at the first line
		/// LicenseManager rejects, reporting its error. Lines installed before that one stay
		/// installed. A missing or empty file returns false.
		/// </summary>
		private bool AddLicenseFile(string inFileName)
		{
			var lReader = ReadLicenseStrings(inFileName);
			if (lReader == null || lReader.Length == 0)
			{
				return false;
			}
			string lErrorMessage = default(string);
			foreach (var lString in lReader)
			{
				var lStandaloneLicense = LicenseManager.AddStandaloneLicense(lString, ref lErrorMessage);
				if (lStandaloneLicense == null)
				{
					Reporting.ReportError(lErrorMessage);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reports an error and returns null when the file does not exist; otherwise returns all of
		/// its lines.
		/// </summary>
		private static string[] ReadLicenseStrings(string inFileName)
		{
			if (!File.Exists(inFileName))
			{
				Reporting.ReportError(Resources.Manager.GetString("Unable to read license file:") + " " + inFileName);
				return null;
			}
			var lTextLines = File.ReadAllLines(inFileName);
			return lTextLines;
		}

		/// <summary>
		/// Lists the license files for the current major.minor version on the licensing server and
		/// downloads those whose names match an identifier of this machine. It then offers the
		/// usable licenses from them for installation after one confirmation. When nothing usable
		/// is found, the user is told that no new license is available.
		/// </summary>
		private void buttonDownloadStandaloneLicense_Click(object sender, EventArgs e)
		{
			if (!this.CanAddLicense())
			{
				return;
			}
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			var lResources = new ResourceManager(typeof(LicensesCommand));
			string downloadUrl = "ftp://ftp.licensing.example:21/" + Version.Current.GetMajorMinorString();
			const string ftpUserName = "<FTP_USER_NAME>";
			const string ftpPassword = "<FTP_PASSWORD>";
			var lFilesName = FtpWebRequest.GetDirectoryFiles(downloadUrl, ftpUserName, ftpPassword);
			if (lFilesName != null)
			{
				var lAddedLicenses = new List<StandaloneLicense>();
				var lDownloadedFilePathLists = new List<string>();
				var lIdentifierList = new List<string>();
				// Builds one pattern per main MAC address, one for the first dongle only, and one
				// for the system UUID when present.
				StringList lMainMacAdresses = NetworkAdapters.GetMainPhysicalAddresses();
				
				foreach (var lItem in lMainMacAdresses)
				{
					lIdentifierList.Add((IdentifierType.MacAddress).ToString() + " * " + lItem);
				}
				var lDongleIds = StandaloneLicense.GetDongleIdentifiers(true);
				if (lDongleIds.Count != 0)
				{
					lIdentifierList.Add((IdentifierType.Usb).ToString() + " { " + lDongleIds[0] + " }");
				}
				var lSystemUuid = StandaloneLicense.GetSystemUuidIdentifier();
				if (!string.IsNullOrEmpty(lSystemUuid))
				{
					lIdentifierList.Add((IdentifierType.SystemUuid).ToString() + " { " + lSystemUuid + " }");
				}
				foreach (var lFileName in lFilesName)
				{
					// Only names ending in .TopLic that pass IsPlainFileName are used, so the
					// remote name serves only as a single file name inside the data directory.
					if (lFileName.EndsWith(".TopLic") && IsPlainFileName(lFileName))
					{
						foreach (var lIdentifier in lIdentifierList)
						{
							// Each pattern is split on '*', and every piece must occur in the file
							// name, spaces included. For example, "MacAddress * M" needs both
							// "MacAddress " and " M". Patterns without '*' must appear whole.
							var lIdentifiers = lIdentifier.Split(new[] { '*' });
							var i = 0;
							for (; i < lIdentifiers.Length; i++)
							{
								//test if all lIdentifiers are in the file name
								if (!lFileName.Contains(lIdentifiers[i]))
								{
									break;
								}
							}
							//if there is not a break, the for has complete, and i==lIdentifiers.Length;
							if (i == lIdentifiers.Length)
							{
								string lDownloadUrl = downloadUrl + "/" + lFileName;
								string lFilePath = Path.ApplicationDataDirectoryWithVersion + @"\" + lFileName;

								if (!Directory.Exists(Path.ApplicationDataDirectoryWithVersion))
								{
									Directory.CreateDirectory(Path.ApplicationDataDirectoryWithVersion);
								}
								if (FtpWebRequest.DownloadFile(lDownloadUrl, lFilePath, ftpUserName, ftpPassword, null, null, -1) == Result.Success)
								{
									Application.DoEventsAndLockUI();
									var lTextLines = ReadLicenseStrings(lFilePath);
									if (lTextLines != null)
									{
										foreach (var line in lTextLines)
										{
											string lErrorMessage = null;
											StandaloneLicense lLicense = StandaloneLicense.CreateFromKeyAndCodeString(Version.Current.Major, Version.Current.Minor, line, ref lErrorMessage, ref lErrorMessage);
											//add new license
											if (lLicense != null && (lLicense.Module == null || LicenseManager.IsModuleCompatible(lLicense.Module)) && (lLicense.Group == null || LicenseManager.IsGroupCompatible(lLicense.Group)) && (lLicense.Module == null || lLicense.Module.SupportsApplication(ZalsaNia.Kernel.SX.UI.Application.Name)) && (lLicense.Group == null || lLicense.Group.SupportsApplication(ZalsaNia.Kernel.SX.UI.Application.Name)) && lLicense.IsExpiredDateToShow())
											{
												lAddedLicenses.Add(lLicense);
											}
										}
										lDownloadedFilePathLists.Add(lFilePath);
										// A file is used for the first identifier that matches it,
										// and this break moves on to the next file name. If
										// reading fails, the next identifier is tried instead.
										break;
									}
								}
							}
						}
					}
				}
				//add new licenses
				if (lDownloadedFilePathLists.Count != 0 && lAddedLicenses.Count != 0)
				{
					Cursor.Current = System.Windows.Forms.Cursors.Default;
					string lMessage = lResources.GetString("Would you like to add the following licenses?");
					lMessage += "\n\n";
					foreach (var lAddedLicense in lAddedLicenses)
					{
						lMessage += "- " + lAddedLicense.Name + "\n";
					}
					if (MessageBox.Show(lMessage, this.groupBoxAddLicense.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
					{
						return;
					}
					foreach (var lAddedLicense in lAddedLicenses)
					{
						// Each license that AddNewLicense rejects gets its own message, and the
						// others are still added.
						if (!LicenseManager.AddNewLicense(lAddedLicense))
						{
							Reporting.ReportInformation(Resources.Manager.GetString("Unable to add license."));
						}
					}
					return;
				}
			}
			Reporting.ReportInformation(lResources.GetString("No new license is available for download."), this.groupBoxAddLicense.Text);
		}

		/// <summary>
		/// True for a non-empty name that contains no characters invalid in file names (which
		/// include path separators) and is not "." or "..".
		/// </summary>
		private static bool IsPlainFileName(string inFileName)
		{
			return !string.IsNullOrEmpty(inFileName) && inFileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0 && inFileName != "." && inFileName != "..";
		}

		/// <summary>
		/// Adding a license is blocked only in the unlicensed Standalone status, and only while an
		/// open document has unsaved changes; the user is then warned to save first. Any other
		/// status allows it at once.
		/// </summary>
		private bool CanAddLicense()
		{
			if (LicenseManager.Status != ProtectionStatus.Standalone)
			{
				return true;
			}
			var lCanSave = true;
			foreach (var lDocumentWindow in Application.DocumentWindows)
			{
				if (lDocumentWindow.Document != null && lDocumentWindow.Document.IsDirty)
				{
					lCanSave = false;
					break;
				}
			}
			if (!lCanSave)
			{
				var lResources = new ResourceManager(typeof(LicensesCommand));
				Reporting.ReportWarning(lResources.GetString("You must save your documents in order to add a new license."));
			}
			return lCanSave;
		}

		/// <summary>
		/// Returning true marks Enter as handled, so the base dialog does not act on it as well.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// We can't apply network servers if the textfields don't contain focus, unless enter has been pressed.
			if (this.textBoxNetworkServersAddresses.ContainsFocus && keyData == Keys.Return)
			{
				this.ApplyNetworkServers();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}
		#endregion Event handlers

		/// <summary>
		/// Builds the layout: the license grid and status label on top, the three tabs below, and
		/// the two links at the bottom. The grid columns are created here, but the constructor adds
		/// them to both grids after a check box column, so column 0 is the check box in both.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LicensesDialog));
			DataGridViewCellStyle dataGridViewCellStyleCloudLicences = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyleCloudLicences2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyleCloudLicences3 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			splitContainer = new SplitContainer();
			groupBoxLicenses = new GroupBox();
			dataGridView = new DataGridView();
			groupBoxStatus = new GroupBox();
			labelStatus = new Label();
			tabControlMain = new TabControl();
			tabPageStandaloneLicenses = new TabPage();
			groupBoxIdentifiers = new GroupBox();
			buttonCopyUUID = new Button();
			labelUUID = new Label();
			textBoxUUID = new TextBox();
			buttonCopyDongle = new Button();
			textBoxDongle = new TextBox();
			labelDongle = new Label();
			groupBoxAddLicense = new GroupBox();
			label2 = new Label();
			buttonDownloadStandaloneLicense = new Button();
			buttonAddLicense = new Button();
			labelAddLicense = new Label();
			tabPageFloatingLicenses = new TabPage();
			groupBoxCommuter = new GroupBox();
			labelCommuterDelayDescription = new Label();
			labelCommuterDelay = new Label();
			comboBoxCommuterDelay = new ComboBox();
			buttonRemoveNetworkServers = new Button();
			buttonApplyNetworkServers = new Button();
			groupBox1 = new GroupBox();
			buttonWlmAdmin = new Button();
			buttonSearchUsedFloatingLicense = new Button();
			buttonRefreshFloatingLicenses = new Button();
			listBoxFloatingLicenses = new ListBox();
			buttonAddFloatingLicense = new Button();
			label1 = new Label();
			textBoxNetworkServersAddresses = new TextBox();
			tabPageCloudLicenses = new TabPage();
			clsConnectionControl = new CLSConnectionControl();
			groupBoxCLSAvailableLicenses = new GroupBox();
			buttonAddCLSCommutedLicenses = new Button();
			buttonRefreshClsLicenses = new Button();
			buttonAddCLSLicenses = new Button();
			dataGridViewCLSLicenses = new DataGridView();
			clsStatusControl1 = new CLSStatusControl();
			columnHeaderDescription = new DataGridViewTextBoxColumn();
			columnHeaderVersion = new DataGridViewTextBoxColumn();
			columnHeaderStatus = new DataGridViewTextBoxColumn();
			columnHeaderLicenseType = new DataGridViewTextBoxColumn();
			columnHeaderExpiration = new DataGridViewTextBoxColumn();
			columnHeaderLicensedTo = new DataGridViewTextBoxColumn();
			columnHeaderCLSDescription = new DataGridViewTextBoxColumn();
			columnHeaderCLSVersion = new DataGridViewTextBoxColumn();
			columnHeaderCLSProvider = new DataGridViewTextBoxColumn();
			columnHeaderCLSType = new DataGridViewTextBoxColumn();
			columnHeaderCLSExpiration = new DataGridViewTextBoxColumn();
			columnHeaderCLSAttributed = new DataGridViewTextBoxColumn();
			linkLabelLicenseAgreement = new LinkLabel();
			clsStatusControl = new CLSStatusControl();
			linkLabelReducedFunctionalities = new LinkLabel();
			((ISupportInitialize)splitContainer).BeginInit();
			splitContainer.Panel1.SuspendLayout();
			splitContainer.Panel2.SuspendLayout();
			splitContainer.SuspendLayout();
			groupBoxLicenses.SuspendLayout();
			((ISupportInitialize)dataGridView).BeginInit();
			groupBoxStatus.SuspendLayout();
			tabControlMain.SuspendLayout();
			tabPageStandaloneLicenses.SuspendLayout();
			groupBoxIdentifiers.SuspendLayout();
			groupBoxAddLicense.SuspendLayout();
			tabPageFloatingLicenses.SuspendLayout();
			groupBoxCommuter.SuspendLayout();
			groupBox1.SuspendLayout();
			tabPageCloudLicenses.SuspendLayout();
			groupBoxCLSAvailableLicenses.SuspendLayout();
			((ISupportInitialize)dataGridViewCLSLicenses).BeginInit();
			SuspendLayout();
			// 
			// splitContainer
			// 
			splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(splitContainer, "splitContainer");
			splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			splitContainer.Panel1.Controls.Add(groupBoxLicenses);
			splitContainer.Panel1.Controls.Add(groupBoxStatus);
			// 
			// splitContainer.Panel2
			// 
			splitContainer.Panel2.Controls.Add(tabControlMain);
			splitContainer.TabIndex = 13;
			// 
			// groupBoxLicenses
			// 
			groupBoxLicenses.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxLicenses.CheckState = CheckState.Unchecked;
			groupBoxLicenses.Controls.Add(dataGridView);
			resources.ApplyResources(groupBoxLicenses, "groupBoxLicenses");
			groupBoxLicenses.Name = "groupBoxLicenses";
			groupBoxLicenses.TabIndex = 11;
			groupBoxLicenses.TabStop = false;
			// 
			// dataGridView
			// 
			dataGridView.AllowUserToAddRows = false;
			dataGridView.AllowUserToDeleteRows = false;
			dataGridView.AllowUserToResizeRows = false;
			dataGridView.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
			dataGridViewCellStyleCloudLicences.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyleCloudLicences.BackColor = SystemColors.Control;
			dataGridViewCellStyleCloudLicences.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.World);
			dataGridViewCellStyleCloudLicences.ForeColor = SystemColors.WindowText;
			dataGridViewCellStyleCloudLicences.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyleCloudLicences.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyleCloudLicences.WrapMode = DataGridViewTriState.False;
			dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyleCloudLicences;
			dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyleCloudLicences2.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyleCloudLicences2.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.World);
			dataGridViewCellStyleCloudLicences2.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyleCloudLicences2.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyleCloudLicences2.WrapMode = DataGridViewTriState.False;
			dataGridView.DefaultCellStyle = dataGridViewCellStyleCloudLicences2;
			resources.ApplyResources(dataGridView, "dataGridView");
			dataGridView.Name = "dataGridView";
			dataGridView.RequiresValue = false;
			dataGridView.RowHeadersVisible = false;
			dataGridView.RowsDefaultCellStyle = dataGridViewCellStyleCloudLicences3;
			dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridView.TabIndex = 4;
			dataGridView.KeyDown += dataGridView_KeyDown;
			dataGridView.MouseUp += dataGridView_MouseUp;
			// 
			// groupBoxStatus
			// 
			groupBoxStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxStatus.CheckState = CheckState.Unchecked;
			groupBoxStatus.Controls.Add(labelStatus);
			resources.ApplyResources(groupBoxStatus, "groupBoxStatus");
			groupBoxStatus.Name = "groupBoxStatus";
			groupBoxStatus.TabIndex = 10;
			groupBoxStatus.TabStop = false;
			// 
			// labelStatus
			// 
			labelStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(labelStatus, "labelStatus");
			labelStatus.Name = "labelStatus";
			labelStatus.TabIndex = 8;
			labelStatus.UseMnemonic = false;
			// 
			// tabControlMain
			// 
			tabControlMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tabControlMain.Controls.Add(tabPageStandaloneLicenses);
			tabControlMain.Controls.Add(tabPageFloatingLicenses);
			tabControlMain.Controls.Add(tabPageCloudLicenses);
			resources.ApplyResources(tabControlMain, "tabControlMain");
			tabControlMain.Name = "tabControlMain";
			tabControlMain.PresetsValue = true;
			tabControlMain.SelectedIndex = 0;
			tabControlMain.TabIndex = 6;
			// 
			// tabPageStandaloneLicenses
			// 
			tabPageStandaloneLicenses.Controls.Add(groupBoxIdentifiers);
			tabPageStandaloneLicenses.Controls.Add(groupBoxAddLicense);
			resources.ApplyResources(tabPageStandaloneLicenses, "tabPageStandaloneLicenses");
			tabPageStandaloneLicenses.Name = "tabPageStandaloneLicenses";
			// 
			// groupBoxIdentifiers
			// 
			groupBoxIdentifiers.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxIdentifiers.CheckState = CheckState.Unchecked;
			groupBoxIdentifiers.Controls.Add(buttonCopyUUID);
			groupBoxIdentifiers.Controls.Add(labelUUID);
			groupBoxIdentifiers.Controls.Add(textBoxUUID);
			groupBoxIdentifiers.Controls.Add(buttonCopyDongle);
			groupBoxIdentifiers.Controls.Add(textBoxDongle);
			groupBoxIdentifiers.Controls.Add(labelDongle);
			resources.ApplyResources(groupBoxIdentifiers, "groupBoxIdentifiers");
			groupBoxIdentifiers.Name = "groupBoxIdentifiers";
			groupBoxIdentifiers.TabIndex = 6;
			groupBoxIdentifiers.TabStop = false;
			// 
			// buttonCopyUUID
			// 
			buttonCopyUUID.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonCopyUUID.Enabled = false;
			resources.ApplyResources(buttonCopyUUID, "buttonCopyUUID");
			buttonCopyUUID.Name = "buttonCopyUUID";
			buttonCopyUUID.TabIndex = 13;
			buttonCopyUUID.UseMnemonic = false;
			buttonCopyUUID.Click += buttonCopyUUID_Click;
			// 
			// labelUUID
			// 
			resources.ApplyResources(labelUUID, "labelUUID");
			labelUUID.Name = "labelUUID";
			labelUUID.TabIndex = 12;
			labelUUID.UseMnemonic = false;
			// 
			// textBoxUUID
			// 
			textBoxUUID.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(textBoxUUID, "textBoxUUID");
			textBoxUUID.Name = "textBoxUUID";
			textBoxUUID.ReadOnly = true;
			textBoxUUID.RequiresValue = false;
			textBoxUUID.TabIndex = 11;
			// 
			// buttonCopyDongle
			// 
			buttonCopyDongle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonCopyDongle.Enabled = false;
			resources.ApplyResources(buttonCopyDongle, "buttonCopyDongle");
			buttonCopyDongle.Name = "buttonCopyDongle";
			buttonCopyDongle.TabIndex = 3;
			buttonCopyDongle.UseMnemonic = false;
			buttonCopyDongle.Click += buttonCopyDongle_Click;
			// 
			// textBoxDongle
			// 
			textBoxDongle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(textBoxDongle, "textBoxDongle");
			textBoxDongle.Name = "textBoxDongle";
			textBoxDongle.ReadOnly = true;
			textBoxDongle.RequiresValue = false;
			textBoxDongle.TabIndex = 0;
			// 
			// labelDongle
			// 
			resources.ApplyResources(labelDongle, "labelDongle");
			labelDongle.Name = "labelDongle";
			labelDongle.TabIndex = 7;
			labelDongle.UseMnemonic = false;
			// 
			// groupBoxAddLicense
			// 
			groupBoxAddLicense.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxAddLicense.CheckState = CheckState.Unchecked;
			groupBoxAddLicense.Controls.Add(label2);
			groupBoxAddLicense.Controls.Add(buttonDownloadStandaloneLicense);
			groupBoxAddLicense.Controls.Add(buttonAddLicense);
			groupBoxAddLicense.Controls.Add(labelAddLicense);
			resources.ApplyResources(groupBoxAddLicense, "groupBoxAddLicense");
			groupBoxAddLicense.Name = "groupBoxAddLicense";
			groupBoxAddLicense.TabIndex = 5;
			groupBoxAddLicense.TabStop = false;
			// 
			// label2
			// 
			label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			label2.TabIndex = 12;
			label2.UseMnemonic = false;
			// 
			// buttonDownloadStandaloneLicense
			// 
			buttonDownloadStandaloneLicense.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			resources.ApplyResources(buttonDownloadStandaloneLicense, "buttonDownloadStandaloneLicense");
			buttonDownloadStandaloneLicense.Name = "buttonDownloadStandaloneLicense";
			buttonDownloadStandaloneLicense.TabIndex = 11;
			buttonDownloadStandaloneLicense.UseMnemonic = false;
			buttonDownloadStandaloneLicense.Click += buttonDownloadStandaloneLicense_Click;
			// 
			// buttonAddLicense
			// 
			buttonAddLicense.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			resources.ApplyResources(buttonAddLicense, "buttonAddLicense");
			buttonAddLicense.Name = "buttonAddLicense";
			buttonAddLicense.TabIndex = 2;
			buttonAddLicense.UseMnemonic = false;
			buttonAddLicense.Click += buttonAddStandaloneLicense_Click;
			// 
			// labelAddLicense
			// 
			labelAddLicense.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(labelAddLicense, "labelAddLicense");
			labelAddLicense.Name = "labelAddLicense";
			labelAddLicense.TabIndex = 10;
			labelAddLicense.UseMnemonic = false;
			// 
			// tabPageFloatingLicenses
			// 
			tabPageFloatingLicenses.Controls.Add(groupBoxCommuter);
			tabPageFloatingLicenses.Controls.Add(buttonRemoveNetworkServers);
			tabPageFloatingLicenses.Controls.Add(buttonApplyNetworkServers);
			tabPageFloatingLicenses.Controls.Add(groupBox1);
			tabPageFloatingLicenses.Controls.Add(label1);
			tabPageFloatingLicenses.Controls.Add(textBoxNetworkServersAddresses);
			resources.ApplyResources(tabPageFloatingLicenses, "tabPageFloatingLicenses");
			tabPageFloatingLicenses.Name = "tabPageFloatingLicenses";
			// 
			// groupBoxCommuter
			// 
			groupBoxCommuter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			groupBoxCommuter.CheckState = CheckState.Unchecked;
			groupBoxCommuter.Controls.Add(labelCommuterDelayDescription);
			groupBoxCommuter.Controls.Add(labelCommuterDelay);
			groupBoxCommuter.Controls.Add(comboBoxCommuterDelay);
			resources.ApplyResources(groupBoxCommuter, "groupBoxCommuter");
			groupBoxCommuter.Name = "groupBoxCommuter";
			groupBoxCommuter.TabIndex = 12;
			groupBoxCommuter.TabStop = false;
			// 
			// labelCommuterDelayDescription
			// 
			labelCommuterDelayDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(labelCommuterDelayDescription, "labelCommuterDelayDescription");
			labelCommuterDelayDescription.Name = "labelCommuterDelayDescription";
			labelCommuterDelayDescription.TabIndex = 14;
			labelCommuterDelayDescription.UseMnemonic = false;
			// 
			// labelCommuterDelay
			// 
			labelCommuterDelay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(labelCommuterDelay, "labelCommuterDelay");
			labelCommuterDelay.Name = "labelCommuterDelay";
			labelCommuterDelay.TabIndex = 13;
			labelCommuterDelay.UseMnemonic = false;
			// 
			// comboBoxCommuterDelay
			// 
			comboBoxCommuterDelay.DropDownStyle = ComboBoxStyle.DropDownList;
			resources.ApplyResources(comboBoxCommuterDelay, "comboBoxCommuterDelay");
			comboBoxCommuterDelay.Name = "comboBoxCommuterDelay";
			comboBoxCommuterDelay.TabIndex = 0;
			// 
			// buttonRemoveNetworkServers
			// 
			buttonRemoveNetworkServers.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonRemoveNetworkServers.Enabled = false;
			resources.ApplyResources(buttonRemoveNetworkServers, "buttonRemoveNetworkServers");
			buttonRemoveNetworkServers.Name = "buttonRemoveNetworkServers";
			buttonRemoveNetworkServers.TabIndex = 12;
			buttonRemoveNetworkServers.UseMnemonic = false;
			buttonRemoveNetworkServers.Click += buttonRemoveNetworkServers_Click;
			// 
			// buttonApplyNetworkServers
			// 
			buttonApplyNetworkServers.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonApplyNetworkServers.Enabled = false;
			resources.ApplyResources(buttonApplyNetworkServers, "buttonApplyNetworkServers");
			buttonApplyNetworkServers.Name = "buttonApplyNetworkServers";
			buttonApplyNetworkServers.TabIndex = 4;
			buttonApplyNetworkServers.UseMnemonic = false;
			buttonApplyNetworkServers.Click += buttonApplyNetworkServers_Click;
			// 
			// groupBox1
			// 
			groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBox1.CheckState = CheckState.Unchecked;
			groupBox1.Controls.Add(buttonWlmAdmin);
			groupBox1.Controls.Add(buttonSearchUsedFloatingLicense);
			groupBox1.Controls.Add(buttonRefreshFloatingLicenses);
			groupBox1.Controls.Add(listBoxFloatingLicenses);
			groupBox1.Controls.Add(buttonAddFloatingLicense);
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Name = "groupBox1";
			groupBox1.TabIndex = 11;
			groupBox1.TabStop = false;
			// 
			// buttonWlmAdmin
			// 
			buttonWlmAdmin.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			resources.ApplyResources(buttonWlmAdmin, "buttonWlmAdmin");
			buttonWlmAdmin.Name = "buttonWlmAdmin";
			buttonWlmAdmin.TabIndex = 13;
			buttonWlmAdmin.UseMnemonic = false;
			buttonWlmAdmin.Click += buttonWlmAdmin_Click;
			// 
			// buttonSearchUsedFloatingLicense
			// 
			buttonSearchUsedFloatingLicense.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			resources.ApplyResources(buttonSearchUsedFloatingLicense, "buttonSearchUsedFloatingLicense");
			buttonSearchUsedFloatingLicense.Name = "buttonSearchUsedFloatingLicense";
			buttonSearchUsedFloatingLicense.TabIndex = 5;
			buttonSearchUsedFloatingLicense.UseMnemonic = false;
			buttonSearchUsedFloatingLicense.Click += buttonSearchFloatingLicense_Click;
			// 
			// buttonRefreshFloatingLicenses
			// 
			buttonRefreshFloatingLicenses.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			resources.ApplyResources(buttonRefreshFloatingLicenses, "buttonRefreshFloatingLicenses");
			buttonRefreshFloatingLicenses.Name = "buttonRefreshFloatingLicenses";
			buttonRefreshFloatingLicenses.TabIndex = 4;
			buttonRefreshFloatingLicenses.UseMnemonic = false;
			buttonRefreshFloatingLicenses.Click += buttonUpdateFloatingLicenses_Click;
			// 
			// listBoxFloatingLicenses
			// 
			listBoxFloatingLicenses.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(listBoxFloatingLicenses, "listBoxFloatingLicenses");
			listBoxFloatingLicenses.Name = "listBoxFloatingLicenses";
			listBoxFloatingLicenses.TabIndex = 3;
			// 
			// buttonAddFloatingLicense
			// 
			buttonAddFloatingLicense.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			resources.ApplyResources(buttonAddFloatingLicense, "buttonAddFloatingLicense");
			buttonAddFloatingLicense.Name = "buttonAddFloatingLicense";
			buttonAddFloatingLicense.TabIndex = 2;
			buttonAddFloatingLicense.UseMnemonic = false;
			buttonAddFloatingLicense.Click += buttonAddFloatingLicense_Click;
			// 
			// label1
			// 
			label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			label1.TabIndex = 11;
			label1.UseMnemonic = false;
			// 
			// textBoxNetworkServersAddresses
			// 
			textBoxNetworkServersAddresses.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(textBoxNetworkServersAddresses, "textBoxNetworkServersAddresses");
			textBoxNetworkServersAddresses.Name = "textBoxNetworkServersAddresses";
			textBoxNetworkServersAddresses.RequiresValue = false;
			textBoxNetworkServersAddresses.TabIndex = 11;
			textBoxNetworkServersAddresses.TextChanged += textBoxNetworkServersAddresses_TextChanged;
			textBoxNetworkServersAddresses.Enter += textBoxNetworkServersAddresses_Enter;
			// 
			// tabPageCloudLicenses
			// 
			tabPageCloudLicenses.Controls.Add(clsConnectionControl);
			tabPageCloudLicenses.Controls.Add(groupBoxCLSAvailableLicenses);
			tabPageCloudLicenses.Controls.Add(clsStatusControl1);
			resources.ApplyResources(tabPageCloudLicenses, "tabPageCloudLicenses");
			tabPageCloudLicenses.Name = "tabPageCloudLicenses";
			// 
			// clsConnectionControl
			// 
			resources.ApplyResources(clsConnectionControl, "clsConnectionControl");
			clsConnectionControl.Name = "clsConnectionControl";
			clsConnectionControl.TabIndex = 1;
			// 
			// groupBoxCLSAvailableLicenses
			// 
			groupBoxCLSAvailableLicenses.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxCLSAvailableLicenses.CheckState = CheckState.Unchecked;
			groupBoxCLSAvailableLicenses.Controls.Add(buttonAddCLSCommutedLicenses);
			groupBoxCLSAvailableLicenses.Controls.Add(buttonRefreshClsLicenses);
			groupBoxCLSAvailableLicenses.Controls.Add(buttonAddCLSLicenses);
			groupBoxCLSAvailableLicenses.Controls.Add(dataGridViewCLSLicenses);
			resources.ApplyResources(groupBoxCLSAvailableLicenses, "groupBoxCLSAvailableLicenses");
			groupBoxCLSAvailableLicenses.Name = "groupBoxCLSAvailableLicenses";
			groupBoxCLSAvailableLicenses.TabIndex = 0;
			groupBoxCLSAvailableLicenses.TabStop = false;
			// 
			// buttonAddCLSCommutedLicenses
			// 
			buttonAddCLSCommutedLicenses.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			resources.ApplyResources(buttonAddCLSCommutedLicenses, "buttonAddCLSCommutedLicenses");
			buttonAddCLSCommutedLicenses.Name = "buttonAddCLSCommutedLicenses";
			buttonAddCLSCommutedLicenses.TabIndex = 6;
			buttonAddCLSCommutedLicenses.UseMnemonic = false;
			buttonAddCLSCommutedLicenses.Click += buttonAddCLSCommutedLicenses_Click;
			// 
			// buttonRefreshClsLicenses
			// 
			buttonRefreshClsLicenses.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			resources.ApplyResources(buttonRefreshClsLicenses, "buttonRefreshClsLicenses");
			buttonRefreshClsLicenses.Name = "buttonRefreshClsLicenses";
			buttonRefreshClsLicenses.TabIndex = 5;
			buttonRefreshClsLicenses.UseMnemonic = false;
			buttonRefreshClsLicenses.Click += buttonRefreshClsLicenses_Click;
			// 
			// buttonAddCLSLicenses
			// 
			buttonAddCLSLicenses.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			resources.ApplyResources(buttonAddCLSLicenses, "buttonAddCLSLicenses");
			buttonAddCLSLicenses.Name = "buttonAddCLSLicenses";
			buttonAddCLSLicenses.TabIndex = 1;
			buttonAddCLSLicenses.UseMnemonic = false;
			buttonAddCLSLicenses.Click += buttonAddCLSLicenses_Click;
			// 
			// dataGridViewCLSLicenses
			// 
			dataGridViewCLSLicenses.AllowUserToAddRows = false;
			dataGridViewCLSLicenses.AllowUserToDeleteRows = false;
			dataGridViewCLSLicenses.AllowUserToResizeRows = false;
			dataGridViewCLSLicenses.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
			dataGridViewCLSLicenses.ColumnHeadersDefaultCellStyle = dataGridViewCellStyleCloudLicences;
			dataGridViewCLSLicenses.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle.BackColor = Color.FromArgb(255, 255, 255);
			dataGridViewCellStyle.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.World);
			dataGridViewCellStyle.ForeColor = Color.FromArgb(0, 0, 0);
			dataGridViewCellStyle.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle.WrapMode = DataGridViewTriState.False;
			dataGridViewCLSLicenses.DefaultCellStyle = dataGridViewCellStyle;
			resources.ApplyResources(dataGridViewCLSLicenses, "dataGridViewCLSLicenses");
			dataGridViewCLSLicenses.Name = "dataGridViewCLSLicenses";
			dataGridViewCLSLicenses.RequiresValue = false;
			dataGridViewCLSLicenses.RowHeadersVisible = false;
			dataGridViewCLSLicenses.RowsDefaultCellStyle = dataGridViewCellStyle2;
			dataGridViewCLSLicenses.RowTemplate.DefaultCellStyle.BackColor = Color.FromArgb(255, 255, 255);
			dataGridViewCLSLicenses.RowTemplate.DefaultCellStyle.ForeColor = Color.FromArgb(0, 0, 0);
			dataGridViewCLSLicenses.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridViewCLSLicenses.TabIndex = 4;
			dataGridViewCLSLicenses.KeyDown += dataGridViewCLSLicenses_KeyDown;
			dataGridViewCLSLicenses.MouseDoubleClick += listViewCLSLicenses_MouseDoubleClick;
			dataGridViewCLSLicenses.MouseUp += dataGridViewCLSLicenses_MouseUp;
			// 
			// clsStatusControl1
			// 
			clsStatusControl1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			resources.ApplyResources(clsStatusControl1, "clsStatusControl1");
			clsStatusControl1.Name = "clsStatusControl1";
			clsStatusControl1.TabIndex = 2;
			// 
			// columnHeaderDescription
			// 
			resources.ApplyResources(columnHeaderDescription, "columnHeaderDescription");
			columnHeaderDescription.Name = "columnHeaderDescription";
			columnHeaderDescription.ReadOnly = true;
			// 
			// columnHeaderVersion
			// 
			resources.ApplyResources(columnHeaderVersion, "columnHeaderVersion");
			columnHeaderVersion.Name = "columnHeaderVersion";
			columnHeaderVersion.ReadOnly = true;
			// 
			// columnHeaderStatus
			// 
			resources.ApplyResources(columnHeaderStatus, "columnHeaderStatus");
			columnHeaderStatus.Name = "columnHeaderStatus";
			columnHeaderStatus.ReadOnly = true;
			// 
			// columnHeaderLicenseType
			// 
			resources.ApplyResources(columnHeaderLicenseType, "columnHeaderLicenseType");
			columnHeaderLicenseType.Name = "columnHeaderLicenseType";
			columnHeaderLicenseType.ReadOnly = true;
			// 
			// columnHeaderExpiration
			// 
			resources.ApplyResources(columnHeaderExpiration, "columnHeaderExpiration");
			columnHeaderExpiration.Name = "columnHeaderExpiration";
			columnHeaderExpiration.ReadOnly = true;
			// 
			// columnHeaderLicensedTo
			// 
			resources.ApplyResources(columnHeaderLicensedTo, "columnHeaderLicensedTo");
			columnHeaderLicensedTo.Name = "columnHeaderLicensedTo";
			columnHeaderLicensedTo.ReadOnly = true;
			// 
			// columnHeaderCLSDescription
			// 
			resources.ApplyResources(columnHeaderCLSDescription, "columnHeaderCLSDescription");
			columnHeaderCLSDescription.Name = "columnHeaderCLSDescription";
			columnHeaderCLSDescription.ReadOnly = true;
			// 
			// columnHeaderCLSVersion
			// 
			resources.ApplyResources(columnHeaderCLSVersion, "columnHeaderCLSVersion");
			columnHeaderCLSVersion.Name = "columnHeaderCLSVersion";
			columnHeaderCLSVersion.ReadOnly = true;
			// 
			// columnHeaderCLSProvider
			// 
			resources.ApplyResources(columnHeaderCLSProvider, "columnHeaderCLSProvider");
			columnHeaderCLSProvider.Name = "columnHeaderCLSProvider";
			columnHeaderCLSProvider.ReadOnly = true;
			// 
			// columnHeaderCLSType
			// 
			resources.ApplyResources(columnHeaderCLSType, "columnHeaderCLSType");
			columnHeaderCLSType.Name = "columnHeaderCLSType";
			columnHeaderCLSType.ReadOnly = true;
			// 
			// columnHeaderCLSExpiration
			// 
			resources.ApplyResources(columnHeaderCLSExpiration, "columnHeaderCLSExpiration");
			columnHeaderCLSExpiration.Name = "columnHeaderCLSExpiration";
			columnHeaderCLSExpiration.ReadOnly = true;
			// 
			// columnHeaderCLSAttributed
			// 
			resources.ApplyResources(columnHeaderCLSAttributed, "columnHeaderCLSAttributed");
			columnHeaderCLSAttributed.Name = "columnHeaderCLSAttributed";
			columnHeaderCLSAttributed.ReadOnly = true;
			// 
			// linkLabelLicenseAgreement
			// 
			linkLabelLicenseAgreement.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			resources.ApplyResources(linkLabelLicenseAgreement, "linkLabelLicenseAgreement");
			linkLabelLicenseAgreement.Name = "linkLabelLicenseAgreement";
			linkLabelLicenseAgreement.TabIndex = 11;
			linkLabelLicenseAgreement.TabStop = true;
			linkLabelLicenseAgreement.LinkClicked += linkLabelLicenseAgreement_LinkClicked;
			// 
			// clsStatusControl
			// 
			clsStatusControl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			resources.ApplyResources(clsStatusControl, "clsStatusControl");
			clsStatusControl.Name = "clsStatusControl";
			clsStatusControl.TabIndex = 2;
			// 
			// linkLabelReducedFunctionalities
			// 
			linkLabelReducedFunctionalities.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			resources.ApplyResources(linkLabelReducedFunctionalities, "linkLabelReducedFunctionalities");
			linkLabelReducedFunctionalities.Name = "linkLabelReducedFunctionalities";
			linkLabelReducedFunctionalities.TabIndex = 12;
			linkLabelReducedFunctionalities.TabStop = true;
			linkLabelReducedFunctionalities.LinkClicked += linkLabelReducedFunctionalities_LinkClicked;
			// 
			// LicensesDialog
			// 
			Controls.Add(splitContainer);
			Controls.Add(linkLabelLicenseAgreement);
			Controls.Add(linkLabelReducedFunctionalities);
			IsCancelButtonVisible = false;
			Name = "LicensesDialog";
			resources.ApplyResources(this, "$this");
			splitContainer.Panel1.ResumeLayout(false);
			splitContainer.Panel2.ResumeLayout(false);
			((ISupportInitialize)splitContainer).EndInit();
			splitContainer.ResumeLayout(false);
			groupBoxLicenses.ResumeLayout(false);
			((ISupportInitialize)dataGridView).EndInit();
			groupBoxStatus.ResumeLayout(false);
			tabControlMain.ResumeLayout(false);
			tabPageStandaloneLicenses.ResumeLayout(false);
			groupBoxIdentifiers.ResumeLayout(false);
			groupBoxIdentifiers.PerformLayout();
			groupBoxAddLicense.ResumeLayout(false);
			tabPageFloatingLicenses.ResumeLayout(false);
			tabPageFloatingLicenses.PerformLayout();
			groupBoxCommuter.ResumeLayout(false);
			groupBox1.ResumeLayout(false);
			tabPageCloudLicenses.ResumeLayout(false);
			groupBoxCLSAvailableLicenses.ResumeLayout(false);
			((ISupportInitialize)dataGridViewCLSLicenses).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		
		
		/// <summary>
		/// Releases the designer container, both timers and the hint balloon. Each timer is stopped
		/// before it is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (updateTimer != null)
				{
					updateTimer.Stop();
					updateTimer.Dispose();
					updateTimer = null;
				}
				if (serverTimer != null)
				{
					serverTimer.Stop();
					serverTimer.Dispose();
					serverTimer = null;
				}
				if (networkServerToolTip != null)
				{
					networkServerToolTip.RemoveAll();
					networkServerToolTip.Dispose();
					networkServerToolTip = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Selects the CLS tab when IsCLSTabShown was set before the dialog loaded.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (this.isCLSTabShown)
			{
				this.tabControlMain.SelectedTab = this.tabPageCloudLicenses;
			}
		}
		
		#endregion Constructors

		#region Constructors
	
		/// <summary>
		/// Only builds the controls; no columns, identifiers, timers or event wiring are set up.
		/// </summary>
		public LicensesDialog()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Adds the grid columns, reads the protection identifiers, and fills the server box and
		/// the floating list. It then wires the remaining events and starts the update timer that
		/// fills the license grid. In design mode it stops after adding the columns.
		/// </summary>
		public LicensesDialog(LicensesCommand inCommand)
			: base(inCommand)
		{
			this.InitializeComponent();
			this.labelCommuterDelayDescription.AutoEllipsis = false;
			// With a scale factor above 1.0, the CLS group box moves right by the distance to the
			// login control's right edge and shrinks by the same amount, so its right edge stays
			// where it was. Left 300 with the control ending at 280 gives Left 320 and a width 20
			// smaller.
			if (DpiHelper.WindowsScaleFactor > 1.0)
			{
				//Move CLS groupbox
				int distance = System.Math.Abs(this.groupBoxCLSAvailableLicenses.Left - this.clsConnectionControl.Right);
				this.groupBoxCLSAvailableLicenses.Left += distance;
				this.groupBoxCLSAvailableLicenses.Width -= distance;
			}
			// Column 0 is the 30 px check box that the handlers read as Cells[0]. Status lands at
			// index 3, which the update tick writes directly.
			int lIndex = dataGridView.AddCheckableColumn(string.Empty, false);
			dataGridView.Columns[lIndex].Width = 30;
			dataGridView.Columns.Add(columnHeaderDescription);
			dataGridView.Columns.Add(columnHeaderVersion);
			dataGridView.Columns.Add(columnHeaderStatus);
			dataGridView.Columns.Add(columnHeaderLicenseType);
			dataGridView.Columns.Add(columnHeaderExpiration);
			dataGridView.Columns.Add(columnHeaderLicensedTo);
			this.columnHeaderLicensedTo.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

			lIndex = dataGridViewCLSLicenses.AddCheckableColumn(string.Empty, false);
			dataGridViewCLSLicenses.Columns[lIndex].Width = 30;
			dataGridViewCLSLicenses.Columns.Add(columnHeaderCLSDescription);
			dataGridViewCLSLicenses.Columns.Add(columnHeaderCLSVersion);
			dataGridViewCLSLicenses.Columns.Add(columnHeaderCLSProvider);
			dataGridViewCLSLicenses.Columns.Add(columnHeaderCLSType);
			dataGridViewCLSLicenses.Columns.Add(columnHeaderCLSExpiration);
			dataGridViewCLSLicenses.Columns.Add(columnHeaderCLSAttributed);
			this.columnHeaderCLSAttributed.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			if (this.IsDesigned)
            {
				return;
            }
			this.tabControlMain.SelectedIndexChanged += this.tabControlMain_SelectedIndexChanged;

			string lIdentifierString;
			string lDriverString;
			string lDongleString;
			// Call an intensive method. Show the wait cursor while the licenses are detected.
			using (new WaitCursor())
			{
				// Either out value may be null when that identifier is not found; the driver
				// string is not used here.
				Session.GetProtectionIdentifiers(out lIdentifierString, out lDriverString, out lDongleString);
			}
			if (lIdentifierString != null)
			{
				this.textBoxUUID.Text = lIdentifierString;
				this.textBoxUUID.Select();
				this.buttonCopyUUID.Enabled = true;
				this.buttonCopyUUID.Click += buttonCopyUUID_Click;
				this.identifierAvailable = true;
			}
			if (lDongleString != null)
			{
				this.textBoxDongle.Text = lDongleString;
				this.textBoxDongle.Select();
				this.buttonCopyDongle.Enabled = true;
				this.buttonCopyDongle.Click += buttonCopyDongle_Click;
				this.identifierAvailable = true;
			}
			
			// Passes false, so no error box appears at startup even when a declared server is
			// unavailable.
			this.UpdateNetworkServersTextBox(false);
			//display the amount of available floating licenses
			this.tabPageFloatingLicenses.Paint += this.tabPageFloatingLicenses_Paint;
			this.UpdateAvailableFloatingLicenses();
			this.listBoxFloatingLicenses.SelectedIndexChanged += this.listBoxFloatingLicenses_SelectedIndexChanged;
			this.listBoxFloatingLicenses.MouseDown += this.listBoxFloatingLicenses_MouseDown;
			this.listBoxFloatingLicenses.MouseUp += this.listBoxFloatingLicenses_MouseUp;
			this.listBoxFloatingLicenses.MouseDoubleClick += this.listBoxFloatingLicenses_MouseDoubleClick;
			// Day counts offered for checking out a commuter license. The items are boxed ints,
			// which OnCommuteLicense casts back.
			comboBoxCommuterDelay.Items.Add(1);
			comboBoxCommuterDelay.Items.Add(2);
			comboBoxCommuterDelay.Items.Add(3);
			comboBoxCommuterDelay.Items.Add(4);
			comboBoxCommuterDelay.Items.Add(5);
			comboBoxCommuterDelay.Items.Add(6);
			comboBoxCommuterDelay.Items.Add(7);
			comboBoxCommuterDelay.Items.Add(14);
			comboBoxCommuterDelay.Items.Add(30);
			comboBoxCommuterDelay.SelectedItem = 7;

			this.clsConnectionControl.IsConnected += this.ClsConnectionPanel_IsConnected;
			this.dataGridView.MouseUp += listView_MouseUp;
			// The grid and status label show "Working..." until the first tick fills them, 250 ms
			// later.
			this.dataGridView.BackgroundText = this.labelStatus.Text = (string)Resources.Manager.GetString("Working...");
			this.updateTimer = new System.Windows.Forms.Timer();
			this.updateTimer.Interval = 250;
			this.updateTimer.Tick += this.updateTimer_Tick;
			this.updateTimer.Start();
		}

		/// <summary>
		/// When the application still requires the Japanese license, OK cancels the close so the
		/// user can add it, and Cancel quits the application. The closing flag lets the close
		/// caused by quitting pass without asking again.
		/// </summary>
		protected internal override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			if (this.closing)
			{
				return;
			}
			if (Application.IsJapaneseLicenseRequired())
			{
				if (MessageBox.Show(Resources.Manager.GetString("You must add the Japanese license in order to continue. Click Ok to proceed, or Cancel to abort."), "ZalsaNia", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
				{
					e.Cancel = true;
					return;
				}
				this.closing = true;
				Application.Quit();
			}
		}
		
		/// <summary>
		/// Stops the update timer and drops the balloon once the dialog is closed. Dispose later
		/// repeats these null-guarded steps and also handles serverTimer.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (updateTimer != null)
			{
				updateTimer.Stop();
				updateTimer.Dispose();
				updateTimer = null;
			}
			if (networkServerToolTip != null)
			{
				networkServerToolTip.RemoveAll();
				networkServerToolTip.Dispose();
				networkServerToolTip = null;
			}
		}

		private void buttonApplyNetworkServers_Click(object sender, EventArgs e)
		{
			this.ApplyNetworkServers();
		}
		#endregion Constructors
	}
}
