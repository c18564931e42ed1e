namespace ZalsaNia.Kernel.WX.Protection.Commands
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Resources;

	using ZalsaNia.Kernel.SX;
	using ZalsaNia.Kernel.SX.Protection;
	using ZalsaNia.Kernel.WX.Commands;
	using ZalsaNia.Kernel.WX.Statistics;
	using Environment = System.Environment;

	/// <summary>
	/// Command used to manage licenses.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public sealed class LicensesCommand : MenuCommand
	{
		#region Fields

		/// <summary>
		/// This is static, so it stops a second license dialog from opening anywhere in the process
		/// while one is already showing.
		/// </summary>
		private static bool isAlreadyCalled = false;

		private bool openForSignIn = false;
		private nint parentDialogHandle = 0;

		#endregion Fields

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="LicensesCommand"/> class.
		/// </summary>
		public LicensesCommand() => this.InvokingMode = CommandInvokingMode.Stackable;

		#endregion Constructor

		#region Properties

		/// <inheritdoc/>
		protected override bool SupportsPdmExplorerMode => true;

		/// <inheritdoc/>
		protected override bool SupportsViewerControlMode => true;

		/// <inheritdoc/>
		protected override bool SupportsAttachedDebugger => true;

		/// <inheritdoc/>
		protected override bool NeedsCurrentDocument => false;

		/// <inheritdoc/>
		protected override bool ModifiesCurrentDocument => false;

		/// <summary>
		/// Gets or sets a value indicating whether the Countable License Server (CLS) sign in tab should be open or not.
		/// </summary>
		/// <value><c>true</c> if open for sign in; otherwise, <c>false</c>.</value>
		public bool OpenForSignIn
		{
			get => this.openForSignIn;
			set => this.openForSignIn = value;
		}

		/// <summary>
		/// Sets the parent dialog HWND.
		/// </summary>
		/// <value>The parent dialog HWND.</value>
		public nint ParentDialogHandle
		{
			set => this.parentDialogHandle = value;
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Start protection.
		/// </summary>
		/// <param name="inRequiredProvider">The required provider.</param>
		/// <param name="inRequiredPublicKey">The required public key.</param>
		/// <param name="inRequiredModules">The required modules.</param>
		/// <param name="inEvaluationModules">The evaluation modules.</param>
		public static void StartProtection(string inRequiredProvider, string inRequiredPublicKey, IList<uint> inRequiredModules, IList<uint> inEvaluationModules)
		{
			// The status check is queued before protection starts, so it runs at first start once
			// LicenseManager has loaded its licenses.
			Application.InsertFirstStartAction(ShowLicenseStatus);

			LicenseManager.StartProtection(inRequiredProvider, inRequiredPublicKey, inRequiredModules, inEvaluationModules);
		}

		/// <summary>
		/// Start protection.
		/// </summary>
		/// <param name="inRequiredProvider">The required provider.</param>
		/// <param name="inRequiredPublicKey">The required public key.</param>
		/// <param name="inCheckRequiredModules">If set to <see langword="true"/> check required license modules.</param>
		/// <param name="outRequiredModulesValid">If set to <see langword="true"/> check required license modules are valid.
		/// If set to <see langword="false"/> check required license modules are invalid.</param>
		/// <param name="inRequiredModules">The required modules.</param>
		/// <param name="inEvaluationModules">The evaluation modules.</param>
		public static void StartProtection(string inRequiredProvider, string inRequiredPublicKey, bool inCheckRequiredModules, out bool outRequiredModulesValid, IList<uint> inRequiredModules, IList<uint> inEvaluationModules)
		{
			Application.InsertFirstStartAction(ShowLicenseStatus);

			LicenseManager.StartProtection(inRequiredProvider, inRequiredPublicKey, inCheckRequiredModules, out outRequiredModulesValid, inRequiredModules, inEvaluationModules);
		}

		/// <summary>
		/// Declare compatible licenses.
		/// </summary>
		/// <param name="inCompatibleModules">The compatible modules.</param>
		/// <param name="inCompatibleGroups">The compatible groups.</param>
		public static void DeclareCompatibleLicenses(IList<uint> inCompatibleModules, IList<uint> inCompatibleGroups) => LicenseManager.DeclareCompatibleLicenses(inCompatibleModules, inCompatibleGroups);

		/// <summary>
		/// Shows the license status.
		/// </summary>
		private static void ShowLicenseStatus()
		{
			// Reset counters to avoid retro-active counting for phantom user
			StatisticsManager.DeleteValues("Licenses", "Licenses");
			StatisticsManager.DeleteValues("Licenses", "License Type");

			foreach (License lLicense in LicenseManager.Licenses)
			{
				if (lLicense.IsActive)
				{
					StatisticsManager.IncrementValueUseCount("Licenses", "Licenses", lLicense.Name);

					// Standalone licenses are counted by identifier type, and every other active
					// license is counted as "Floating".
					if (lLicense is StandaloneLicense lStandaloneLicense)
					{
						StatisticsManager.IncrementValueUseCount("Licenses", "License Type", lStandaloneLicense.IdentifierType.ToString());
					}
					else
					{
						StatisticsManager.IncrementValueUseCount("Licenses", "License Type", "Floating");
					}
				}
			}

			StatisticsManager.SetUniqueValue("Licenses", "Education License", LicenseManager.HasEducationLicense ? "True" : "False");
			StatisticsManager.SetUniqueValue("Licenses", "ZALSANIA License", LicenseManager.HasZalsaNiaLicense ? "True" : "False");

			switch (LicenseManager.Status)
			{
				case ProtectionStatus.Unlicensed:
					{
						// On the first evaluation start the flag is cleared and nothing is shown,
						// so the evaluation prompt appears from the second start on.
						if (Config.GetBoolValue(typeof(ZalsaNia.Kernel.WX.Protection.Session), "EvaluationVersionFirstStart", false))
						{
							Config.SetBoolValue(typeof(ZalsaNia.Kernel.WX.Protection.Session), "EvaluationVersionFirstStart", false);

							return;
						}

						string message = ZalsaNia.Kernel.SX.Protection.Resources.GetEvaluationMessage() + Environment.NewLine + Environment.NewLine + Resources.Manager.GetString("Do you want to add a license?");

						if (MessageBox.Show(message, Application.FullName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.No)
						{
							// Answering Yes falls through to the checks below, which may open the
							// license dialog.
							return;
						}
					}

					break;
				case ProtectionStatus.UsableButLicensedForLessDaysThanExpected:
					{
						// A null message means there is nothing to report, but the Japanese
						// license check below still runs.
						string expiringMessage = LicenseManager.GetExpiringMessage();

						if (expiringMessage != null)
						{
							string fullMessage = expiringMessage + Environment.NewLine + Environment.NewLine + ZalsaNia.Kernel.SX.Protection.Resources.GetContactResellerMessage();

							ZalsaNia.Kernel.SX.UI.Reporting.ReportInformation(fullMessage);
						}
					}

					// Only a required Japanese license breaks out to open the license dialog;
					// otherwise an expiring license returns without it.
					if (Application.IsJapaneseLicenseRequired())
					{
						ZalsaNia.Kernel.SX.UI.Reporting.ReportWarning(ZalsaNia.Kernel.WX.Commands.Resources.Manager.GetString("Cannot switch to Japanese language, please first add the Japanese menu license."));
						break;
					}

					return;
				default:
					// Any other status opens the license dialog unless the application runs in
					// reduced functionality mode.
					if (LicenseManager.IsInReducedFunctionalityMode)
					{
						return;
					}

					break;
			}

			// This check comes after all status handling, so it suppresses the dialog for every
			// status that reaches it.
			if (LicenseManager.SilentLicenseDialogAtStartup)
			{
				return;
			}

			LicensesCommand command = new LicensesCommand();

			if (!command.IsEnabled)
			{
				// A disabled command at startup is treated as an error rather than skipped
				// silently.
				throw new Exception("Unable to invoke LicensesCommand, command is disabled.");
			}

			command.DoInvoke();
		}

		/// <summary>
		/// Invoke the command, display the license dialog.
		/// </summary>
		protected override void Invoke()
		{
			if (isAlreadyCalled)
			{
				return;
			}

			// The flag is cleared only after ShowDialog returns normally; if ShowDialog throws, it
			// stays set and later invocations return without showing the dialog.
			isAlreadyCalled = true;

			LicensesDialog dialog = new LicensesDialog(this);

			// These settings are copied before ShowDialog, so changing the command's properties
			// afterwards does not affect an open dialog.
			dialog.IsCLSTabShown = this.openForSignIn;
			dialog.ParentDialogHandle = this.parentDialogHandle;

			dialog.ShowDialog(System.Windows.Forms.FormStartPosition.CenterScreen);

			isAlreadyCalled = false;
		}

		#endregion Methods
	}
}
