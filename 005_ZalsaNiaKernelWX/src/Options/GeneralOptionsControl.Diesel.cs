/*
 * Shows and edits general application options on one options page: toolbar icon size, skin, help
 * location, units, document checks, undo limits, reserved processors, recent-document count and
 * TCP automation. Each setting has a private property that reads and writes the Config store when
 * CurrentConfigScopeIsCompany is true, and the live static setting otherwise. OnLoad and
 * OnOverridenStateReset copy those properties into the controls, OnReset fills the controls with
 * built-in defaults, and OnDialogAccepted writes the controls back and may ask for a restart. The
 * unit, document, undo, processor, history and automation groups are used only with a PDM client
 * that is not a PdmDummyClient, and the undo, processor and history groups only in server client
 * mode.
 */
using System;
using System.ComponentModel;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Threading;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Units;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.WX;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.WX.Units;

namespace ZalsaNia.Kernel.WX.Options
{
	/// <summary>
	/// Summary description for GeneralOptionControl.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal sealed class GeneralOptionsControl : ApplicationOptionsControl
	{
		/// <summary>
		/// Stays null unless something assigns it; Dispose checks for null before disposing it.
		/// </summary>
		private System.ComponentModel.Container components=null;

		/// <summary>
		/// Holds the icon size and skin controls; OnLoad shrinks it when the skin row is hidden.
		/// </summary>
		private ZalsaNia.Kernel.WX.Controls.GroupBox groupBoxIcons;
		private ZalsaNia.Kernel.WX.Controls.ComboBox comboBoxIconsSize;
		private ZalsaNia.Kernel.WX.Controls.Label label8;
		private ZalsaNia.Kernel.WX.Controls.GroupBox groupBoxDefaultUnit;
		private ZalsaNia.Kernel.WX.Controls.RadioButton radioButtonImperial;
		private ZalsaNia.Kernel.WX.Controls.RadioButton radioButtonMetric;
		private ZalsaNia.Kernel.WX.Controls.CheckBox checkBoxDisplayLengthUnit;
		/// <summary>
		/// Undo group count, limited by the designer to 1 through 40.
		/// </summary>
		private ZalsaNia.Kernel.WX.Controls.IntegerEditableTrackBar trackUndoCount;
		private ZalsaNia.Kernel.WX.Controls.Label labelUndoCount;
		private ZalsaNia.Kernel.WX.Controls.GroupBox groupBoxAutomation;
		private ZalsaNia.Kernel.WX.Controls.Label labelAutomationRestart;
		private ZalsaNia.Kernel.WX.Controls.CheckBox checkBoxManagesTcp;
		/// <summary>
		/// Port for TCP automation, limited by the designer to 1 through 65535 with 8090 as its
		/// default; it starts disabled and follows checkBoxManagesTcp.
		/// </summary>
		private ZalsaNia.Kernel.WX.Controls.IntegerEdit integerEditTcpPort;
		private ZalsaNia.Kernel.WX.Controls.Label labelTcpPort;
		private ZalsaNia.Kernel.WX.Controls.GroupBox groupBoxUndo;
		private ZalsaNia.Kernel.WX.Controls.GroupBox groupBoxDocuments;
		/// <summary>
		/// Undo memory limit in megabytes, limited by the designer to 100 through 5000.
		/// </summary>
		private ZalsaNia.Kernel.WX.Controls.IntegerEditableTrackBar trackUndoSize;
		private ZalsaNia.Kernel.WX.Controls.CheckBox checkBoxUndoOnlyCurrentDocument;
		private ZalsaNia.Kernel.WX.Controls.Label labelMB;
		private ZalsaNia.Kernel.WX.Controls.Label labelUndoSize;
		private ZalsaNia.Kernel.WX.Controls.GroupBox groupBoxProcessors;
		/// <summary>
		/// Number of processors left unused; OnLoad replaces the designer maximum of 4 with the
		/// machine's processor count minus one.
		/// </summary>
		private ZalsaNia.Kernel.WX.Controls.IntegerEditableTrackBar trackProcessorsUnusedCount;
		private ZalsaNia.Kernel.WX.Controls.Label labelProcessorsUnusedCount;
		private ZalsaNia.Kernel.WX.Controls.CheckBox checkBoxUsesEnglishNames;
		private ZalsaNia.Kernel.WX.Controls.CheckBox checkBoxChecksSavedFileIntegrity;
		private ZalsaNia.Kernel.WX.Controls.Label labelSkin;
		private ZalsaNia.Kernel.WX.Controls.Label labelIconsSize;
		private ZalsaNia.Kernel.WX.Controls.ComboBox comboBoxSkin;
		private ZalsaNia.Kernel.WX.Controls.Label label1;
		private ZalsaNia.Kernel.WX.Controls.CheckBox checkBoxIsUpdateTolerantForbidden;
		private ZalsaNia.Kernel.WX.Controls.CheckBox checkBoxIsUpdateHealingForbidden;
		private ZalsaNia.Kernel.WX.Controls.GroupBox groupBoxHelp;
		private ZalsaNia.Kernel.WX.Controls.ComboBoxEnum comboBoxEnumHelpLocationType;
		private ZalsaNia.Kernel.WX.Controls.Label labelHelpChoice;
		private ZalsaNia.Kernel.WX.Controls.GroupBox groupBoxDocumentsHistory;
		/// <summary>
		/// Recent-document count; OnLoad sets both of its maximums to 20 in server mode.
		/// </summary>
		private ZalsaNia.Kernel.WX.Controls.IntegerEditableTrackBar integerEditableTrackBarDocumentsHistory;
		private ZalsaNia.Kernel.WX.Controls.Label labelDocumentsHistory;

		/// <summary>
		/// Icon size combo index as loaded, -1 until OnLoad runs; OnDialogAccepted compares against
		/// it to decide whether an icon size change needs a restart.
		/// </summary>
		private int prevIconsSizeIndex = -1;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ZalsaNia.Kernel.WX.Options.GeneralOptionsControl class.
		/// </summary>
		public GeneralOptionsControl()
		{
			// This call is required by the SX.Win.Controls Form Designer.
			InitializeComponent();

			// Some initializations
			comboBoxEnumHelpLocationType.MinimumValue = 0;
			// This must run after InitializeComponent, which sets EnumTypeFullName to null;
			// Type.ToString gives the namespace-qualified name the combo is given here.
			comboBoxEnumHelpLocationType.EnumTypeFullName = typeof(ZalsaNia.Kernel.WX.Commands.HelpLocationType).ToString();
		}

		#endregion

		#region Properties

		protected internal override int Priority
		{
			// Constant order value given to the base options page.
			get { return 0; }
		}

		protected internal override System.Type ParentTreeNodeType
		{
			// Returns null, so no parent node type is given for this page.
			get { return null; }
		}

		protected internal override bool CanReset
		{
			// Returns true, declaring that the page supports a reset; OnReset supplies the default
			// values.
			get { return true; }
		}

		protected internal override bool CanBeInCompanyConfig
		{
			// Returns true, so the page can be edited in company scope, where every property below
			// goes to Config instead of the live setting.
			get { return true; }
		}

		private bool OldSkinMode
		{
			get
			{
				// In company scope the value comes from Config with false as the default;
				// otherwise from the live application setting.
				if (CurrentConfigScopeIsCompany)
					return Config.GetBoolValue(typeof(ZalsaNia.Kernel.SX.UI.Application), "OldSkinMode", false);
				else
					return ZalsaNia.Kernel.SX.UI.Application.OldSkinMode;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetBoolValue(typeof(ZalsaNia.Kernel.SX.UI.Application), "OldSkinMode", value);
				else
					ZalsaNia.Kernel.SX.UI.Application.OldSkinMode = value;
			}
		}

		private ZalsaNia.Kernel.WX.Commands.HelpLocationType ChoosesHelpLocation
		{
			get
			{
				// The company default depends on the UI culture: 0 when its two-letter language
				// name is "ja", 1 for any other language.
				if (CurrentConfigScopeIsCompany)
					return (ZalsaNia.Kernel.WX.Commands.HelpLocationType)(Config.GetIntValue(typeof(ZalsaNia.Kernel.WX.Commands.HelpCommand), "HelpLocation", (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ja") ? 0 : 1));
				else
					return ZalsaNia.Kernel.WX.Commands.HelpCommand.HelpLocation;
			}
			set
			{
				// The enum is stored in Config as its integer value and cast back when read.
				if (CurrentConfigScopeIsCompany)
					Config.SetIntValue(typeof(ZalsaNia.Kernel.WX.Commands.HelpCommand), "HelpLocation", (int)value);
				else
					ZalsaNia.Kernel.WX.Commands.HelpCommand.HelpLocation = value;
			}
		}

		private bool UsesImperialDefault
		{
			get
			{
				// With no stored company value, the default follows the current region, so
				// imperial when the region is not metric.
				if (CurrentConfigScopeIsCompany)
					return Config.GetBoolValue(typeof(ZalsaNia.Kernel.TX.Units.Session), "UsesImperialDefault", !System.Globalization.RegionInfo.CurrentRegion.IsMetric);
				else
					return ZalsaNia.Kernel.TX.Units.Session.UsesImperialDefault;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetBoolValue(typeof(ZalsaNia.Kernel.TX.Units.Session), "UsesImperialDefault", value);
				else
					ZalsaNia.Kernel.TX.Units.Session.UsesImperialDefault = value;
			}
		}

		private bool ShowsLengthUnit
		{
			get
			{
				// The company default of true matches the value OnReset puts in
				// checkBoxDisplayLengthUnit.
				if (CurrentConfigScopeIsCompany)
					return Config.GetBoolValue(typeof(ZalsaNia.Kernel.WX.Units.RealEdit), "ShowsLengthUnit", true);
				else
					return ZalsaNia.Kernel.WX.Units.RealEdit.ShowsLengthUnit;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetBoolValue(typeof(ZalsaNia.Kernel.WX.Units.RealEdit), "ShowsLengthUnit", value);
				else
					ZalsaNia.Kernel.WX.Units.RealEdit.ShowsLengthUnit = value;
			}
		}

		private bool UsesEnglishForNewElementsAutoNames
		{
			get
			{
				// All four document flags below share this pattern and a company default of false,
				// matching what OnReset puts in their check boxes.
				if (CurrentConfigScopeIsCompany)
					return Config.GetBoolValue(typeof(ZalsaNia.Kernel.TX.Documents.Session), "UsesEnglishForNewElementsAutoNames", false);
				else
					return ZalsaNia.Kernel.TX.Documents.Session.UsesEnglishForNewElementsAutoNames;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetBoolValue(typeof(ZalsaNia.Kernel.TX.Documents.Session), "UsesEnglishForNewElementsAutoNames", value);
				else
					ZalsaNia.Kernel.TX.Documents.Session.UsesEnglishForNewElementsAutoNames = value;
			}
		}

		private bool ChecksSavedFileIntegrity
		{
			get
			{
				if (CurrentConfigScopeIsCompany)
					return Config.GetBoolValue(typeof(ZalsaNia.Kernel.TX.Documents.Session), "ChecksSavedFileIntegrity", false);
				else
					return ZalsaNia.Kernel.TX.Documents.Session.ChecksSavedFileIntegrity;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetBoolValue(typeof(ZalsaNia.Kernel.TX.Documents.Session), "ChecksSavedFileIntegrity", value);
				else
					ZalsaNia.Kernel.TX.Documents.Session.ChecksSavedFileIntegrity = value;
			}
		}

		private bool IsUpdateHealingForbidden
		{
			get
			{
				if (CurrentConfigScopeIsCompany)
					return Config.GetBoolValue(typeof(ZalsaNia.Kernel.TX.Documents.Session), "IsUpdateHealingForbidden", false);
				else
					return ZalsaNia.Kernel.TX.Documents.Session.IsUpdateHealingForbidden;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetBoolValue(typeof(ZalsaNia.Kernel.TX.Documents.Session), "IsUpdateHealingForbidden", value);
				else
					ZalsaNia.Kernel.TX.Documents.Session.IsUpdateHealingForbidden = value;
			}
		}

		private bool IsUpdateTolerantForbidden
		{
			get
			{
				if (CurrentConfigScopeIsCompany)
					return Config.GetBoolValue(typeof(ZalsaNia.Kernel.TX.Documents.Session), "IsUpdateTolerantForbidden", false);
				else
					return ZalsaNia.Kernel.TX.Documents.Session.IsUpdateTolerantForbidden;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetBoolValue(typeof(ZalsaNia.Kernel.TX.Documents.Session), "IsUpdateTolerantForbidden", value);
				else
					ZalsaNia.Kernel.TX.Documents.Session.IsUpdateTolerantForbidden = value;
			}
		}

		private bool AcceptsUndoWhenEditingEnded
		{
			get
			{
				if (CurrentConfigScopeIsCompany)
					return Config.GetBoolValue(typeof(ZalsaNia.Kernel.TX.Documents.Session), "AcceptsUndoWhenEditingEnded", false);
				else
					return ZalsaNia.Kernel.TX.Documents.Session.AcceptsUndoWhenEditingEnded;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetBoolValue(typeof(ZalsaNia.Kernel.TX.Documents.Session), "AcceptsUndoWhenEditingEnded", value);
				else
					ZalsaNia.Kernel.TX.Documents.Session.AcceptsUndoWhenEditingEnded = value;
			}
		}

		private int MaximumNonGhostGroupCountForNewUndoManagers
		{
			get
			{
				// Company default of 10 undo groups, also the OnReset value.
				if (CurrentConfigScopeIsCompany)
					return Config.GetIntValue(typeof(ZalsaNia.Kernel.TX.Undo.Session), "MaximumNonGhostGroupCountForNewUndoManagers", 10);
				else
					return ZalsaNia.Kernel.TX.Undo.Session.MaximumNonGhostGroupCountForNewUndoManagers;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetIntValue(typeof(ZalsaNia.Kernel.TX.Undo.Session), "MaximumNonGhostGroupCountForNewUndoManagers", value);
				else
					ZalsaNia.Kernel.TX.Undo.Session.MaximumNonGhostGroupCountForNewUndoManagers = value;
			}
		}

		private int MaximumMemoryMegabytesForNewUndoManagers
		{
			get
			{
				// Company default of 1000 megabytes, also the OnReset value.
				if (CurrentConfigScopeIsCompany)
					return Config.GetIntValue(typeof(ZalsaNia.Kernel.TX.Undo.Session), "MaximumMemoryMegabytesForNewUndoManagers", 1000);
				else
					return ZalsaNia.Kernel.TX.Undo.Session.MaximumMemoryMegabytesForNewUndoManagers;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetIntValue(typeof(ZalsaNia.Kernel.TX.Undo.Session), "MaximumMemoryMegabytesForNewUndoManagers", value);
				else
					ZalsaNia.Kernel.TX.Undo.Session.MaximumMemoryMegabytesForNewUndoManagers = value;
			}
		}

		private int UnusedProcessorCount
		{
			get
			{
				// Returns early in company scope; otherwise falls through to the live threading
				// setting.
				if (CurrentConfigScopeIsCompany)
					return Config.GetIntValue(typeof(ZalsaNia.Kernel.SX.Threading.Session), "UnusedProcessorCount", 0);

				return ZalsaNia.Kernel.SX.Threading.Session.UnusedProcessorCount;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetIntValue(typeof(ZalsaNia.Kernel.SX.Threading.Session), "UnusedProcessorCount", value);
				else
					ZalsaNia.Kernel.SX.Threading.Session.UnusedProcessorCount = value;
			}
		}

		private int DocumentsHistoryCount
		{
			get
			{
				// Stored under the key "DocumentsUsingCount" with a company default of 5, the same
				// as the OnReset value.
				if (CurrentConfigScopeIsCompany)
					return Config.GetIntValue(typeof(Application), "DocumentsUsingCount", 5);

				return Application.DocumentsUsingCount;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetIntValue(typeof(Application), "DocumentsUsingCount", value);
				else
					Application.DocumentsUsingCount = value;
			}
		}

		private bool ManagesTcp
		{
			get
			{
				if (CurrentConfigScopeIsCompany)
					return Config.GetBoolValue(typeof(ZalsaNia.Kernel.SX.Automating), "ManagesTcp", false);
				else
					return ZalsaNia.Kernel.SX.Automating.ManagesTcp;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetBoolValue(typeof(ZalsaNia.Kernel.SX.Automating), "ManagesTcp", value);
				else
					ZalsaNia.Kernel.SX.Automating.ManagesTcp = value;
			}
		}

		private int TcpPort
		{
			get
			{
				if (CurrentConfigScopeIsCompany)
					return Config.GetIntValue(typeof(ZalsaNia.Kernel.SX.Automating), "TcpPort", 8090);
				else
					return ZalsaNia.Kernel.SX.Automating.TcpPort;
			}
			set
			{
				if (CurrentConfigScopeIsCompany)
					Config.SetIntValue(typeof(ZalsaNia.Kernel.SX.Automating), "TcpPort", value);
				else
					ZalsaNia.Kernel.SX.Automating.TcpPort = value;
			}
		}

		#endregion

		#region Overridables

		protected override void OnLoad(System.EventArgs e)
		{
			// Base loading runs first, then the controls are filled from the stored settings.
			base.OnLoad(e);

			// Int Controls.
			switch
			 (Config.GetIntValue(typeof(ToolStrip), "DefaultImageSize", 24))
			{
				case 16 :
					comboBoxIconsSize.SelectedIndex = 0;
					break;
				case 24 :
					comboBoxIconsSize.SelectedIndex = 1;
					break;
				case 32 :
					comboBoxIconsSize.SelectedIndex = 2;
					break;
				case 48 :
					comboBoxIconsSize.SelectedIndex = 3;
					break;
				default :
					comboBoxIconsSize.SelectedIndex = 1;
					break;
			}
			// Taken after the switch so a later change of selection can be detected on accept.
			prevIconsSizeIndex = comboBoxIconsSize.SelectedIndex;


			// Outside obsolete mode the skin row is hidden and every group below it is moved up by
			// the freed height.
			if (!ZalsaNia.Kernel.SX.UI.Application.IsInObsoleteMode)
			{
				// The freed height adds up the label and combo heights with their margins; for
				// example margins 3, 3 and 3 with heights 13 and 21 give 43 pixels, taken off the
				// icons group height and off each group's Y.
				int sizeReductionAmount = (labelSkin.Margin.Top + labelSkin.Height + comboBoxSkin.Margin.Top + comboBoxSkin.Height + comboBoxSkin.Margin.Bottom);
				groupBoxIcons.Size = new System.Drawing.Size(groupBoxIcons.Width, groupBoxIcons.Height - sizeReductionAmount);
				labelSkin.IsShown = false;
				comboBoxSkin.IsShown = false;
				label1.IsShown = false;

				groupBoxHelp.Location = new System.Drawing.Point(groupBoxHelp.Location.X, groupBoxHelp.Location.Y - sizeReductionAmount);
				groupBoxDefaultUnit.Location = new System.Drawing.Point(groupBoxDefaultUnit.Location.X, groupBoxDefaultUnit.Location.Y - sizeReductionAmount);
				groupBoxDocuments.Location = new System.Drawing.Point(groupBoxDocuments.Location.X, groupBoxDocuments.Location.Y - sizeReductionAmount);
				groupBoxUndo.Location = new System.Drawing.Point(groupBoxUndo.Location.X, groupBoxUndo.Location.Y - sizeReductionAmount);
				groupBoxProcessors.Location = new System.Drawing.Point(groupBoxProcessors.Location.X, groupBoxProcessors.Location.Y - sizeReductionAmount);
				groupBoxDocumentsHistory.Location = new System.Drawing.Point(groupBoxDocumentsHistory.Location.X, groupBoxDocumentsHistory.Location.Y - sizeReductionAmount);
				groupBoxAutomation.Location = new System.Drawing.Point(groupBoxAutomation.Location.X, groupBoxAutomation.Location.Y - sizeReductionAmount);
			}
			// The combo is filled even when hidden; index 0 stands for OldSkinMode true, index 1
			// for false.
			comboBoxSkin.SelectedIndex = OldSkinMode ? 0 : 1;

			comboBoxEnumHelpLocationType.SelectedValue = (int)ChoosesHelpLocation;


			// Boolean controls... end of the story.
			if (PdmClientStore.CurrentPdmClient == null || PdmClientStore.CurrentPdmClient is PdmDummyClient)
			{
				// Without a real PDM client these groups are hidden and their controls are not
				// loaded; OnDialogAccepted checks the same condition and does not save them.
				this.groupBoxDefaultUnit.IsShown = false;
				this.groupBoxDocuments.IsShown = false;
				this.groupBoxUndo.IsShown = false;
				this.groupBoxProcessors.IsShown = false;
				this.groupBoxDocumentsHistory.IsShown = false;
				this.groupBoxAutomation.IsShown = false;
			}
			else
			{
				// Both radio buttons are set explicitly from the single stored flag.
				radioButtonMetric.Checked = !UsesImperialDefault;
				radioButtonImperial.Checked = UsesImperialDefault;

				checkBoxDisplayLengthUnit.Checked = ShowsLengthUnit;
				checkBoxUsesEnglishNames.Checked = UsesEnglishForNewElementsAutoNames;
				checkBoxChecksSavedFileIntegrity.Checked = ChecksSavedFileIntegrity;
				checkBoxIsUpdateHealingForbidden.Checked = IsUpdateHealingForbidden;
				checkBoxIsUpdateTolerantForbidden.Checked = IsUpdateTolerantForbidden;

				// Undo settings are loaded only in server client mode; in other modes the group is
				// hidden.
				if (PdmClientStore.ClientMode == PdmClientMode.Server)
				{
					checkBoxUndoOnlyCurrentDocument.Checked = AcceptsUndoWhenEditingEnded;
					trackUndoCount.Value = MaximumNonGhostGroupCountForNewUndoManagers;
					trackUndoSize.Value = MaximumMemoryMegabytesForNewUndoManagers;
				}
				else
					this.groupBoxUndo.IsShown = false;

				// Config pour l'utilisation parallèle --> Le nombre de processeurs réservé
				if (PdmClientStore.ClientMode == PdmClientMode.Server)
				{
					// Both the track and its typed value get the same limit, so with 8 processors
					// at most 7 can be left unused; with one processor the limit is 0.
					this.trackProcessorsUnusedCount.TrackBarMaximum = System.Environment.ProcessorCount - 1;
					this.trackProcessorsUnusedCount.MaximumValue = System.Environment.ProcessorCount - 1;

					trackProcessorsUnusedCount.Value = this.UnusedProcessorCount;
				}
				// le groupBox n'est pas en ClientMode
				else
					this.groupBoxProcessors.IsShown = false;

				// Config pour l'historique pour l'affichage du menu des documents utilisés
				if (PdmClientStore.ClientMode == PdmClientMode.Server)
				{
					// Both limits are set to 20 here, replacing the designer value of 4 for
					// MaximumValue.
					this.integerEditableTrackBarDocumentsHistory.TrackBarMaximum = 20;
					this.integerEditableTrackBarDocumentsHistory.MaximumValue = 20;
					// Le count d'historique de Doc
					integerEditableTrackBarDocumentsHistory.Value = this.DocumentsHistoryCount;
				}
				// le groupBox n'est pas en ClientMode
				else
					this.groupBoxDocumentsHistory.IsShown = false;

				// Automation
				checkBoxManagesTcp.Checked = ManagesTcp;
				// Setting the port after the check box leaves its enabled state to
				// checkBoxManagesTcp_CheckedChanged.
				integerEditTcpPort.Value = TcpPort;
			}
		}

		protected internal override void OnDialogAccepted()
		{
			// Set by any change that needs a restart; acted on only at the end, once every setting
			// is written.
			bool doesRestart = false;

			// graphics.
			int imageSize;
			// Inverse of the OnLoad mapping: index 0 to 3 gives 16, 24, 32 or 48, and any other
			// index gives 24.
			switch
				(comboBoxIconsSize.SelectedIndex)
			{
				case 0 :
					imageSize = 16;
					break;
				case 1 :
					imageSize = 24;
					break;
				case 2 :
					imageSize = 32;
					break;
				case 3 :
					imageSize = 48;
					break;
				default :
					imageSize = 24;
					break;
			}
			// Icon size is written to Config in every scope, unlike the properties below.
			ZalsaNia.Kernel.SX.Config.SetIntValue(typeof(ZalsaNia.Kernel.WX.ToolStrips.ToolStrip), "DefaultImageSize", imageSize);
			// An icon size change asks for a restart only in user scope.
			if ((comboBoxIconsSize.SelectedIndex != prevIconsSizeIndex) && !this.CurrentConfigScopeIsCompany)
				doesRestart = true;

			bool oldSkinMode = comboBoxSkin.SelectedIndex == 0;
			// The previous skin mode must be read before the setter runs, or the comparison would
			// always find them equal.
			bool prevOldSkinMode = OldSkinMode;
			OldSkinMode = oldSkinMode;
			if (prevOldSkinMode != oldSkinMode)
				doesRestart = true;

			// Compared as integers; the setter and the restart request run only when the help
			// location really changed.
			if ((int)ChoosesHelpLocation != (int)comboBoxEnumHelpLocationType.SelectedValue)
			{
				ChoosesHelpLocation = (ZalsaNia.Kernel.WX.Commands.HelpLocationType)comboBoxEnumHelpLocationType.SelectedValue;
				doesRestart = true;
			}

			// pdm, i.e. bool options, which have no need to restart app.
			if (PdmClientStore.CurrentPdmClient != null && !(PdmClientStore.CurrentPdmClient is PdmDummyClient))
			{
				// Only the imperial button is read; metric is stored as its opposite.
				UsesImperialDefault = radioButtonImperial.Checked;

				ShowsLengthUnit = checkBoxDisplayLengthUnit.Checked;
				UsesEnglishForNewElementsAutoNames = checkBoxUsesEnglishNames.Checked;
				ChecksSavedFileIntegrity = checkBoxChecksSavedFileIntegrity.Checked;
				IsUpdateHealingForbidden = checkBoxIsUpdateHealingForbidden.Checked;
				IsUpdateTolerantForbidden = checkBoxIsUpdateTolerantForbidden.Checked;

				// These three server-mode blocks match the groups shown in OnLoad; in other modes
				// the stored values are left as they were.
				if (PdmClientStore.ClientMode == PdmClientMode.Server)
				{
					AcceptsUndoWhenEditingEnded = checkBoxUndoOnlyCurrentDocument.Checked;
					MaximumNonGhostGroupCountForNewUndoManagers = (int)trackUndoCount.Value;
					MaximumMemoryMegabytesForNewUndoManagers = (int)trackUndoSize.Value;
				}

				if (PdmClientStore.ClientMode == PdmClientMode.Server)
				{
					this.UnusedProcessorCount = (int)trackProcessorsUnusedCount.Value;
				}

				if (PdmClientStore.ClientMode == PdmClientMode.Server)
				{
					this.DocumentsHistoryCount = (int)integerEditableTrackBarDocumentsHistory.Value;
				}

				// Automation
				bool oldManagesTcp = ManagesTcp;
				ManagesTcp = checkBoxManagesTcp.Checked;
				if (oldManagesTcp != checkBoxManagesTcp.Checked)
					doesRestart = true;

				int oldTcpPort = TcpPort;
				TcpPort = (int)integerEditTcpPort.Value;
				if (oldTcpPort!= (int)integerEditTcpPort.Value)
					doesRestart = true;
			}

			// In company scope nothing restarts; the values are only written to Config.
			if (doesRestart && !this.CurrentConfigScopeIsCompany)
				Application.RestartOnIdle();
		}

		/// <summary>
		/// Puts built-in defaults into the controls only; the settings themselves change when
		/// OnDialogAccepted reads the controls back.
		/// </summary>
		protected internal override void OnReset()
		{
			// ints.
			comboBoxIconsSize.SelectedIndex = 1;
			// Index 1 means OldSkinMode false, as in OnLoad.
			comboBoxSkin.SelectedIndex = 1;
			// The help combo is set through its integer value, the form SelectedValue uses
			// everywhere in this page.
			comboBoxEnumHelpLocationType.SelectedValue = (int)ZalsaNia.Kernel.WX.Commands.HelpLocationType.LocalCompany;	// the more suitable among company + local, depending on what is available

			// bool controls, pdm only.
			if (PdmClientStore.CurrentPdmClient != null && !(PdmClientStore.CurrentPdmClient is PdmDummyClient))
			{
				// Metric follows the current region, matching the company default of
				// UsesImperialDefault.
				radioButtonMetric.Checked = System.Globalization.RegionInfo.CurrentRegion.IsMetric;
				checkBoxDisplayLengthUnit.Checked = true;
				checkBoxUsesEnglishNames.Checked = false;
				checkBoxChecksSavedFileIntegrity.Checked = false;
				checkBoxIsUpdateHealingForbidden.Checked = false;
				checkBoxIsUpdateTolerantForbidden.Checked = false;
				// Defaults also go into the undo, processor and history controls when their groups
				// are hidden outside server mode.
				checkBoxUndoOnlyCurrentDocument.Checked = false;
				trackUndoCount.Value = 10;
				trackUndoSize.Value = 1000;
				trackProcessorsUnusedCount.Value = 0;
				integerEditableTrackBarDocumentsHistory.Value = 5;
				checkBoxManagesTcp.Checked = false;
				integerEditTcpPort.Value = 8090;
			}
		}

		/// <summary>
		/// Keeps the port edit usable only while TCP management is checked; the designer wires this
		/// handler to CheckedChanged.
		/// </summary>
		private void checkBoxManagesTcp_CheckedChanged(object sender, System.EventArgs e)
		{
			integerEditTcpPort.Enabled = checkBoxManagesTcp.Checked;
		}

		/// <summary>
		/// Reloads the controls from the stored values the way OnLoad does, without the layout
		/// changes or the server-mode checks, and without touching prevIconsSizeIndex.
		/// </summary>
		protected internal override void OnOverridenStateReset()
		{
			// ints.
			switch
			 (Config.GetIntValue(typeof(ToolStrip), "DefaultImageSize", 24))
			{
				case 16 :
					comboBoxIconsSize.SelectedIndex = 0;
					break;
				case 24 :
					comboBoxIconsSize.SelectedIndex = 1;
					break;
				case 32 :
					comboBoxIconsSize.SelectedIndex = 2;
					break;
				case 48 :
					comboBoxIconsSize.SelectedIndex = 3;
					break;
				default :
					comboBoxIconsSize.SelectedIndex = 1;
					break;
			}
			comboBoxSkin.SelectedIndex = OldSkinMode ? 0 : 1;

			comboBoxEnumHelpLocationType.SelectedValue = (int)this.ChoosesHelpLocation;

			// bool controls, pdm only.
			if (PdmClientStore.CurrentPdmClient != null && !(PdmClientStore.CurrentPdmClient is PdmDummyClient))
			{
				radioButtonMetric.Checked = !UsesImperialDefault;
				radioButtonImperial.Checked = UsesImperialDefault;
				checkBoxDisplayLengthUnit.Checked = ShowsLengthUnit;
				checkBoxUsesEnglishNames.Checked = UsesEnglishForNewElementsAutoNames;
				checkBoxChecksSavedFileIntegrity.Checked = ChecksSavedFileIntegrity;
				checkBoxIsUpdateHealingForbidden.Checked = IsUpdateHealingForbidden;
				checkBoxIsUpdateTolerantForbidden.Checked = IsUpdateTolerantForbidden;
				// Undo, processor and history values are reloaded here whether or not their groups
				// are shown.
				checkBoxUndoOnlyCurrentDocument.Checked = AcceptsUndoWhenEditingEnded;
				trackUndoCount.Value = MaximumNonGhostGroupCountForNewUndoManagers;
				trackUndoSize.Value = MaximumMemoryMegabytesForNewUndoManagers;
				trackProcessorsUnusedCount.Value = this.UnusedProcessorCount;
				integerEditableTrackBarDocumentsHistory.Value = this.DocumentsHistoryCount;
				checkBoxManagesTcp.Checked = ManagesTcp;
				integerEditTcpPort.Value = TcpPort;
			}
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// This method is required to add support for the SX.Win.Controls Form Designer.
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralOptionsControl));
			this.groupBoxIcons = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.label1 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.comboBoxSkin = new ZalsaNia.Kernel.WX.Controls.ComboBox();
			this.labelSkin = new ZalsaNia.Kernel.WX.Controls.Label();
			this.labelIconsSize = new ZalsaNia.Kernel.WX.Controls.Label();
			this.comboBoxIconsSize = new ZalsaNia.Kernel.WX.Controls.ComboBox();
			this.label8 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.groupBoxDefaultUnit = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.radioButtonImperial = new ZalsaNia.Kernel.WX.Controls.RadioButton();
			this.checkBoxDisplayLengthUnit = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.radioButtonMetric = new ZalsaNia.Kernel.WX.Controls.RadioButton();
			this.trackUndoCount = new ZalsaNia.Kernel.WX.Controls.IntegerEditableTrackBar();
			this.labelUndoCount = new ZalsaNia.Kernel.WX.Controls.Label();
			this.groupBoxAutomation = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.labelTcpPort = new ZalsaNia.Kernel.WX.Controls.Label();
			this.labelAutomationRestart = new ZalsaNia.Kernel.WX.Controls.Label();
			this.checkBoxManagesTcp = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.integerEditTcpPort = new ZalsaNia.Kernel.WX.Controls.IntegerEdit();
			this.groupBoxUndo = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.trackUndoSize = new ZalsaNia.Kernel.WX.Controls.IntegerEditableTrackBar();
			this.checkBoxUndoOnlyCurrentDocument = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.labelMB = new ZalsaNia.Kernel.WX.Controls.Label();
			this.labelUndoSize = new ZalsaNia.Kernel.WX.Controls.Label();
			this.groupBoxDocuments = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.checkBoxIsUpdateTolerantForbidden = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.checkBoxIsUpdateHealingForbidden = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.checkBoxChecksSavedFileIntegrity = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.checkBoxUsesEnglishNames = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.groupBoxProcessors = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.trackProcessorsUnusedCount = new ZalsaNia.Kernel.WX.Controls.IntegerEditableTrackBar();
			this.labelProcessorsUnusedCount = new ZalsaNia.Kernel.WX.Controls.Label();
			this.groupBoxHelp = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.comboBoxEnumHelpLocationType = new ZalsaNia.Kernel.WX.Controls.ComboBoxEnum();
			this.labelHelpChoice = new ZalsaNia.Kernel.WX.Controls.Label();
			this.groupBoxDocumentsHistory = new ZalsaNia.Kernel.WX.Controls.GroupBox();
			this.integerEditableTrackBarDocumentsHistory = new ZalsaNia.Kernel.WX.Controls.IntegerEditableTrackBar();
			this.labelDocumentsHistory = new ZalsaNia.Kernel.WX.Controls.Label();
			this.groupBoxIcons.SuspendLayout();
			this.groupBoxDefaultUnit.SuspendLayout();
			this.groupBoxAutomation.SuspendLayout();
			this.groupBoxUndo.SuspendLayout();
			this.groupBoxDocuments.SuspendLayout();
			this.groupBoxProcessors.SuspendLayout();
			this.groupBoxHelp.SuspendLayout();
			this.groupBoxDocumentsHistory.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxIcons
			// 
			this.groupBoxIcons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.groupBoxIcons, "groupBoxIcons");
			this.groupBoxIcons.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.groupBoxIcons.Controls.Add(this.label1);
			this.groupBoxIcons.Controls.Add(this.comboBoxSkin);
			this.groupBoxIcons.Controls.Add(this.labelSkin);
			this.groupBoxIcons.Controls.Add(this.labelIconsSize);
			this.groupBoxIcons.Controls.Add(this.comboBoxIconsSize);
			this.groupBoxIcons.Controls.Add(this.label8);
			this.groupBoxIcons.Name = "groupBoxIcons";
			this.groupBoxIcons.TabIndex = 1;
			this.groupBoxIcons.TabStop = false;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.label1.TabIndex = 6;
			this.label1.UseMnemonic = false;
			// 
			// comboBoxSkin
			// 
			this.comboBoxSkin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxSkin, "comboBoxSkin");
			this.comboBoxSkin.Items.AddRange(new object[] {
            resources.GetString("comboBoxSkin.Items"),
            resources.GetString("comboBoxSkin.Items1")});
			this.comboBoxSkin.Name = "comboBoxSkin";
			this.comboBoxSkin.PresetsValue = false;
			this.comboBoxSkin.TabIndex = 5;
			// 
			// labelSkin
			// 
			this.labelSkin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelSkin, "labelSkin");
			this.labelSkin.Name = "labelSkin";
			this.labelSkin.TabIndex = 4;
			this.labelSkin.UseMnemonic = false;
			// 
			// labelIconsSize
			// 
			this.labelIconsSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelIconsSize, "labelIconsSize");
			this.labelIconsSize.Name = "labelIconsSize";
			this.labelIconsSize.TabIndex = 1;
			this.labelIconsSize.UseMnemonic = false;
			// 
			// comboBoxIconsSize
			// 
			this.comboBoxIconsSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxIconsSize, "comboBoxIconsSize");
			this.comboBoxIconsSize.Items.AddRange(new object[] {
            resources.GetString("comboBoxIconsSize.Items"),
            resources.GetString("comboBoxIconsSize.Items1"),
            resources.GetString("comboBoxIconsSize.Items2"),
            resources.GetString("comboBoxIconsSize.Items3")});
			this.comboBoxIconsSize.Name = "comboBoxIconsSize";
			this.comboBoxIconsSize.PresetsValue = false;
			this.comboBoxIconsSize.TabIndex = 2;
			// 
			// label8
			// 
			this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			this.label8.TabIndex = 3;
			this.label8.UseMnemonic = false;
			// 
			// groupBoxDefaultUnit
			// 
			this.groupBoxDefaultUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.groupBoxDefaultUnit, "groupBoxDefaultUnit");
			this.groupBoxDefaultUnit.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.groupBoxDefaultUnit.Controls.Add(this.radioButtonImperial);
			this.groupBoxDefaultUnit.Controls.Add(this.checkBoxDisplayLengthUnit);
			this.groupBoxDefaultUnit.Controls.Add(this.radioButtonMetric);
			this.groupBoxDefaultUnit.Name = "groupBoxDefaultUnit";
			this.groupBoxDefaultUnit.TabIndex = 3;
			this.groupBoxDefaultUnit.TabStop = false;
			// 
			// radioButtonImperial
			// 
			this.radioButtonImperial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.radioButtonImperial, "radioButtonImperial");
			this.radioButtonImperial.Name = "radioButtonImperial";
			this.radioButtonImperial.TabIndex = 2;
			this.radioButtonImperial.UseMnemonic = false;
			// 
			// checkBoxDisplayLengthUnit
			// 
			this.checkBoxDisplayLengthUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.checkBoxDisplayLengthUnit, "checkBoxDisplayLengthUnit");
			this.checkBoxDisplayLengthUnit.Name = "checkBoxDisplayLengthUnit";
			this.checkBoxDisplayLengthUnit.TabIndex = 3;
			this.checkBoxDisplayLengthUnit.UseMnemonic = false;
			// 
			// radioButtonMetric
			// 
			resources.ApplyResources(this.radioButtonMetric, "radioButtonMetric");
			this.radioButtonMetric.Name = "radioButtonMetric";
			this.radioButtonMetric.TabIndex = 1;
			this.radioButtonMetric.UseMnemonic = false;
			// 
			// trackUndoCount
			// 
			resources.ApplyResources(this.trackUndoCount, "trackUndoCount");
			this.trackUndoCount.MaximumValue = 40;
			this.trackUndoCount.MinimumValue = 1;
			this.trackUndoCount.Name = "trackUndoCount";
			this.trackUndoCount.PresetsValue = false;
			this.trackUndoCount.TabIndex = 2;
			this.trackUndoCount.TrackBarMaximum = 40;
			this.trackUndoCount.TrackBarMinimum = 1;
			// 
			// labelUndoCount
			// 
			this.labelUndoCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelUndoCount, "labelUndoCount");
			this.labelUndoCount.Name = "labelUndoCount";
			this.labelUndoCount.TabIndex = 20;
			this.labelUndoCount.UseMnemonic = false;
			// 
			// groupBoxAutomation
			// 
			this.groupBoxAutomation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.groupBoxAutomation, "groupBoxAutomation");
			this.groupBoxAutomation.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.groupBoxAutomation.Controls.Add(this.labelTcpPort);
			this.groupBoxAutomation.Controls.Add(this.labelAutomationRestart);
			this.groupBoxAutomation.Controls.Add(this.checkBoxManagesTcp);
			this.groupBoxAutomation.Controls.Add(this.integerEditTcpPort);
			this.groupBoxAutomation.Name = "groupBoxAutomation";
			this.groupBoxAutomation.TabIndex = 6;
			this.groupBoxAutomation.TabStop = false;
			// 
			// labelTcpPort
			// 
			resources.ApplyResources(this.labelTcpPort, "labelTcpPort");
			this.labelTcpPort.Name = "labelTcpPort";
			this.labelTcpPort.TabIndex = 8;
			this.labelTcpPort.UseMnemonic = false;
			// 
			// labelAutomationRestart
			// 
			this.labelAutomationRestart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelAutomationRestart, "labelAutomationRestart");
			this.labelAutomationRestart.Name = "labelAutomationRestart";
			this.labelAutomationRestart.TabIndex = 8;
			this.labelAutomationRestart.UseMnemonic = false;
			// 
			// checkBoxManagesTcp
			// 
			resources.ApplyResources(this.checkBoxManagesTcp, "checkBoxManagesTcp");
			this.checkBoxManagesTcp.Name = "checkBoxManagesTcp";
			this.checkBoxManagesTcp.TabIndex = 1;
			this.checkBoxManagesTcp.UseMnemonic = false;
			this.checkBoxManagesTcp.CheckedChanged += new System.EventHandler(this.checkBoxManagesTcp_CheckedChanged);
			// 
			// integerEditTcpPort
			// 
			resources.ApplyResources(this.integerEditTcpPort, "integerEditTcpPort");
			this.integerEditTcpPort.DefaultValue = new int?(8090);
			this.integerEditTcpPort.Enabled = false;
			this.integerEditTcpPort.FavoriteValuesColor = System.Drawing.SystemColors.Window;
			this.integerEditTcpPort.MaximumValue = 65535;
			this.integerEditTcpPort.MinimumValue = 1;
			this.integerEditTcpPort.Name = "integerEditTcpPort";
			this.integerEditTcpPort.TabIndex = 2;
			// 
			// groupBoxUndo
			// 
			this.groupBoxUndo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.groupBoxUndo, "groupBoxUndo");
			this.groupBoxUndo.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.groupBoxUndo.Controls.Add(this.trackUndoSize);
			this.groupBoxUndo.Controls.Add(this.checkBoxUndoOnlyCurrentDocument);
			this.groupBoxUndo.Controls.Add(this.trackUndoCount);
			this.groupBoxUndo.Controls.Add(this.labelMB);
			this.groupBoxUndo.Controls.Add(this.labelUndoSize);
			this.groupBoxUndo.Controls.Add(this.labelUndoCount);
			this.groupBoxUndo.Name = "groupBoxUndo";
			this.groupBoxUndo.TabIndex = 4;
			this.groupBoxUndo.TabStop = false;
			// 
			// trackUndoSize
			// 
			resources.ApplyResources(this.trackUndoSize, "trackUndoSize");
			this.trackUndoSize.MaximumValue = 5000;
			this.trackUndoSize.MinimumValue = 100;
			this.trackUndoSize.Name = "trackUndoSize";
			this.trackUndoSize.PresetsValue = false;
			this.trackUndoSize.TabIndex = 3;
			this.trackUndoSize.TickFrequency = 100;
			this.trackUndoSize.TrackBarMaximum = 5000;
			this.trackUndoSize.TrackBarMinimum = 100;
			// 
			// checkBoxUndoOnlyCurrentDocument
			// 
			this.checkBoxUndoOnlyCurrentDocument.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.checkBoxUndoOnlyCurrentDocument, "checkBoxUndoOnlyCurrentDocument");
			this.checkBoxUndoOnlyCurrentDocument.Name = "checkBoxUndoOnlyCurrentDocument";
			this.checkBoxUndoOnlyCurrentDocument.TabIndex = 1;
			this.checkBoxUndoOnlyCurrentDocument.UseMnemonic = false;
			// 
			// labelMB
			// 
			this.labelMB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelMB, "labelMB");
			this.labelMB.Name = "labelMB";
			this.labelMB.TabIndex = 20;
			this.labelMB.UseMnemonic = false;
			// 
			// labelUndoSize
			// 
			this.labelUndoSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelUndoSize, "labelUndoSize");
			this.labelUndoSize.Name = "labelUndoSize";
			this.labelUndoSize.TabIndex = 20;
			this.labelUndoSize.UseMnemonic = false;
			// 
			// groupBoxDocuments
			// 
			this.groupBoxDocuments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.groupBoxDocuments, "groupBoxDocuments");
			this.groupBoxDocuments.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.groupBoxDocuments.Controls.Add(this.checkBoxIsUpdateTolerantForbidden);
			this.groupBoxDocuments.Controls.Add(this.checkBoxIsUpdateHealingForbidden);
			this.groupBoxDocuments.Controls.Add(this.checkBoxChecksSavedFileIntegrity);
			this.groupBoxDocuments.Controls.Add(this.checkBoxUsesEnglishNames);
			this.groupBoxDocuments.Name = "groupBoxDocuments";
			this.groupBoxDocuments.TabIndex = 3;
			this.groupBoxDocuments.TabStop = false;
			// 
			// checkBoxIsUpdateTolerantForbidden
			// 
			this.checkBoxIsUpdateTolerantForbidden.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.checkBoxIsUpdateTolerantForbidden, "checkBoxIsUpdateTolerantForbidden");
			this.checkBoxIsUpdateTolerantForbidden.Name = "checkBoxIsUpdateTolerantForbidden";
			this.checkBoxIsUpdateTolerantForbidden.TabIndex = 6;
			this.checkBoxIsUpdateTolerantForbidden.UseMnemonic = false;
			// 
			// checkBoxIsUpdateHealingForbidden
			// 
			this.checkBoxIsUpdateHealingForbidden.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.checkBoxIsUpdateHealingForbidden, "checkBoxIsUpdateHealingForbidden");
			this.checkBoxIsUpdateHealingForbidden.Name = "checkBoxIsUpdateHealingForbidden";
			this.checkBoxIsUpdateHealingForbidden.TabIndex = 5;
			this.checkBoxIsUpdateHealingForbidden.UseMnemonic = false;
			// 
			// checkBoxChecksSavedFileIntegrity
			// 
			this.checkBoxChecksSavedFileIntegrity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.checkBoxChecksSavedFileIntegrity, "checkBoxChecksSavedFileIntegrity");
			this.checkBoxChecksSavedFileIntegrity.Name = "checkBoxChecksSavedFileIntegrity";
			this.checkBoxChecksSavedFileIntegrity.TabIndex = 4;
			this.checkBoxChecksSavedFileIntegrity.UseMnemonic = false;
			// 
			// checkBoxUsesEnglishNames
			// 
			this.checkBoxUsesEnglishNames.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.checkBoxUsesEnglishNames, "checkBoxUsesEnglishNames");
			this.checkBoxUsesEnglishNames.Name = "checkBoxUsesEnglishNames";
			this.checkBoxUsesEnglishNames.TabIndex = 3;
			this.checkBoxUsesEnglishNames.UseMnemonic = false;
			// 
			// groupBoxProcessors
			// 
			this.groupBoxProcessors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.groupBoxProcessors, "groupBoxProcessors");
			this.groupBoxProcessors.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.groupBoxProcessors.Controls.Add(this.trackProcessorsUnusedCount);
			this.groupBoxProcessors.Controls.Add(this.labelProcessorsUnusedCount);
			this.groupBoxProcessors.Name = "groupBoxProcessors";
			this.groupBoxProcessors.TabIndex = 5;
			this.groupBoxProcessors.TabStop = false;
			// 
			// trackProcessorsUnusedCount
			// 
			resources.ApplyResources(this.trackProcessorsUnusedCount, "trackProcessorsUnusedCount");
			this.trackProcessorsUnusedCount.MaximumValue = 4;
			this.trackProcessorsUnusedCount.Name = "trackProcessorsUnusedCount";
			this.trackProcessorsUnusedCount.PresetsValue = false;
			this.trackProcessorsUnusedCount.TabIndex = 2;
			this.trackProcessorsUnusedCount.TrackBarMaximum = 4;
			// 
			// labelProcessorsUnusedCount
			// 
			this.labelProcessorsUnusedCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelProcessorsUnusedCount, "labelProcessorsUnusedCount");
			this.labelProcessorsUnusedCount.Name = "labelProcessorsUnusedCount";
			this.labelProcessorsUnusedCount.TabIndex = 20;
			this.labelProcessorsUnusedCount.UseMnemonic = false;
			// 
			// groupBoxHelp
			// 
			this.groupBoxHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.groupBoxHelp, "groupBoxHelp");
			this.groupBoxHelp.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.groupBoxHelp.Controls.Add(this.comboBoxEnumHelpLocationType);
			this.groupBoxHelp.Controls.Add(this.labelHelpChoice);
			this.groupBoxHelp.Name = "groupBoxHelp";
			this.groupBoxHelp.TabIndex = 7;
			this.groupBoxHelp.TabStop = false;
			// 
			// comboBoxEnumHelpLocationType
			// 
			this.comboBoxEnumHelpLocationType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxEnumHelpLocationType.EnumTypeFullName = null;
			resources.ApplyResources(this.comboBoxEnumHelpLocationType, "comboBoxEnumHelpLocationType");
			this.comboBoxEnumHelpLocationType.Name = "comboBoxEnumHelpLocationType";
			this.comboBoxEnumHelpLocationType.TabIndex = 1;
			// 
			// labelHelpChoice
			// 
			this.labelHelpChoice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelHelpChoice, "labelHelpChoice");
			this.labelHelpChoice.Name = "labelHelpChoice";
			this.labelHelpChoice.TabIndex = 0;
			this.labelHelpChoice.UseMnemonic = false;
			// 
			// groupBoxDocumentsHistory
			// 
			this.groupBoxDocumentsHistory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.groupBoxDocumentsHistory, "groupBoxDocumentsHistory");
			this.groupBoxDocumentsHistory.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.groupBoxDocumentsHistory.Controls.Add(this.integerEditableTrackBarDocumentsHistory);
			this.groupBoxDocumentsHistory.Controls.Add(this.labelDocumentsHistory);
			this.groupBoxDocumentsHistory.Name = "groupBoxDocumentsHistory";
			this.groupBoxDocumentsHistory.TabIndex = 21;
			this.groupBoxDocumentsHistory.TabStop = false;
			// 
			// integerEditableTrackBarDocumentsHistory
			// 
			resources.ApplyResources(this.integerEditableTrackBarDocumentsHistory, "integerEditableTrackBarDocumentsHistory");
			this.integerEditableTrackBarDocumentsHistory.MaximumValue = 4;
			this.integerEditableTrackBarDocumentsHistory.Name = "integerEditableTrackBarDocumentsHistory";
			this.integerEditableTrackBarDocumentsHistory.PresetsValue = false;
			this.integerEditableTrackBarDocumentsHistory.TabIndex = 2;
			this.integerEditableTrackBarDocumentsHistory.TrackBarMaximum = 20;
			// 
			// labelDocumentsHistory
			// 
			this.labelDocumentsHistory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelDocumentsHistory, "labelDocumentsHistory");
			this.labelDocumentsHistory.Name = "labelDocumentsHistory";
			this.labelDocumentsHistory.TabIndex = 20;
			this.labelDocumentsHistory.UseMnemonic = false;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.groupBoxDocumentsHistory);
			this.Controls.Add(this.groupBoxHelp);
			this.Controls.Add(this.groupBoxProcessors);
			this.Controls.Add(this.groupBoxAutomation);
			this.Controls.Add(this.groupBoxUndo);
			this.Controls.Add(this.groupBoxDocuments);
			this.Controls.Add(this.groupBoxIcons);
			this.Controls.Add(this.groupBoxDefaultUnit);
			this.Name = "GeneralOptionsControl";
			this.groupBoxIcons.ResumeLayout(false);
			this.groupBoxDefaultUnit.ResumeLayout(false);
			this.groupBoxAutomation.ResumeLayout(false);
			this.groupBoxUndo.ResumeLayout(false);
			this.groupBoxDocuments.ResumeLayout(false);
			this.groupBoxProcessors.ResumeLayout(false);
			this.groupBoxHelp.ResumeLayout(false);
			this.groupBoxDocumentsHistory.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit dispose, not from a finalizer.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// Base disposal always runs, whatever the value of disposing.
			base.Dispose( disposing );
		}
	}
}
