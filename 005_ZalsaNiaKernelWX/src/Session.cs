using System;
using System.Threading;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX.UI;

using ZalsaNia.Kernel.WX.Cursors;
using ZalsaNia.Kernel.WX.Statistics;
using WaitCursor = ZalsaNia.Kernel.WX.Cursors.WaitCursor;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// Session.
	/// </summary>
	public static class Session
	{
		#region Error reporting

		/// <summary>
		/// Gets the web address a reported error's work item (bug) is shown at, its number appended: the
		/// configuration value "WebAccessAddressForWorkItem" of this class, empty when there is none.
		/// </summary>
		internal static string WebAccessAddressForWorkItem
		{
			get { return ZalsaNia.Kernel.SX.Config.GetStringValue(typeof(Session), "WebAccessAddressForWorkItem", string.Empty); }
		}

		#endregion Error reporting

		#region Initialization

		/// <summary>
		/// Set only at the end of InitializeSXUI. When the application allows no user interface, it
		/// stays false and later calls repeat the check.
		/// </summary>
		private static bool sxuiInitialized;
		/// <summary>
		/// InitializeSXUI
		/// </summary>
		public static void InitializeSXUI()
		{
			// Check if initialized.
			if (sxuiInitialized)
				return;

			// Is it desktop version.
			if (!SX.UI.Application.AllowsUserInterface)
				return;

			// Track idle events to process the view idle requests.
			EventHandler anIdleMethod = SX.UI.Session.Initialize(System.Windows.Forms.Application.DoEvents, MessageBox.InternalShow,
				WaitCursor.IncrementWaitCursor, WaitCursor.DecrementWaitCursor,
				System.Windows.Forms.Application.ExecutablePath);
			// The handler returned by SX.UI.Session.Initialize runs on every Windows Forms idle
			// event. It is subscribed once because of the guard above.
			System.Windows.Forms.Application.Idle += anIdleMethod.Invoke;
			// The progress displayer is a status strip built with a null argument. Its form title
			// follows the application name.
			ProgressDisplayer.CurrentDisplayer = new ApplicationWindowStatusStrip(null);
			ProgressDisplayer.CurrentDisplayer.ProgressFormTitle = SX.UI.Application.Name;

			// Set last, so a run that returns early for a non-desktop application never marks the
			// session as initialized.
			sxuiInitialized = true;
		}

		/// <summary>
		/// Start session.
		/// </summary>
		public static void Start()
		{
			// Initialize SXUI type.
			InitializeSXUI();

			// Start user interface session.
			StartControls();

			// Start have to be global (for every App Domain).
			ZalsaNia.Kernel.WX.Protection.Session.Start();
			// Protection and Settings start even when the application allows no user interface.
			// StartControls and the later steps return early in that case.
			ZalsaNia.Kernel.WX.Settings.Session.Start();

			// Initialize declaration of commands / dialogs.
			DeclareCommandsAndDialogs();

			// Initialize statistics
			StartAndDeclareStatistics();
		}

		/// <summary>
		/// End session.
		/// </summary>
		public static void End()
		{
			// Exit session.
			EndControls();

			// Start have to be global (for every App Domain).
			ZalsaNia.Kernel.WX.Protection.Session.End();
			// Protection and Settings end without any UI check, mirroring Start. Statistics end
			// only in the desktop case, because only that case started them.
			ZalsaNia.Kernel.WX.Settings.Session.End();
			if (!SX.UI.Application.AllowsUserInterface) return;
			ZalsaNia.Kernel.WX.Statistics.Session.End();
		}

		/// <summary>
		/// Start session for user interface.
		/// </summary>
		private static void StartControls()
		{
			// Is it desktop version.
			if (!SX.UI.Application.AllowsUserInterface) return;

			// Start have to be global (for every App Domain).
			ZalsaNia.Kernel.WX.Commands.Session.Start();
			// The UI sub-sessions start in this order, and EndControls ends them in the same
			// order, not in reverse.
			ZalsaNia.Kernel.WX.Controls.Session.Start();
			ZalsaNia.Kernel.WX.Documents.Session.Start();
			ZalsaNia.Kernel.WX.Menus.Session.Start();
			ZalsaNia.Kernel.WX.Options.Session.Start();
			ZalsaNia.Kernel.WX.Pdm.Session.Start();
			ZalsaNia.Kernel.WX.Properties.Session.Start();
			ZalsaNia.Kernel.WX.StartPage.Session.Start();
		}

		/// <summary>
		/// End session for user interface.
		/// </summary>
		private static void EndControls()
		{
			// Is it desktop version.
			if (!SX.UI.Application.AllowsUserInterface) return;

			// End session for user interface.

			ZalsaNia.Kernel.WX.Commands.Session.End();
			ZalsaNia.Kernel.WX.Controls.Session.End();
			ZalsaNia.Kernel.WX.Documents.Session.End();
			ZalsaNia.Kernel.WX.Menus.Session.End();
			ZalsaNia.Kernel.WX.Options.Session.End();
			ZalsaNia.Kernel.WX.Pdm.Session.End();
			ZalsaNia.Kernel.WX.Properties.Session.End();
			ZalsaNia.Kernel.WX.StartPage.Session.End();

			// Persists the dialog pane choice after the UI sessions end. DeclareCommandsAndDialogs
			// reads it back at the next start, defaulting to true.
			SX.Config.SetBoolValue(typeof(Application), "IsDialogPaneOnDocument", Application.IsDialogPaneOnDocument);
		}

		#endregion Initialization

		#region Declaration

		/// <summary>
		/// DeclareCommandsAndDialogs
		/// </summary>
		private static void DeclareCommandsAndDialogs()
		{
			// Is it desktop version.
			if (!SX.UI.Application.AllowsUserInterface) return;

			// Drag and drop
			SX.Reflection.Assembly.AddSearch(new SX.Reflection.ClassInstanceSearch(typeof(ZalsaNia.Kernel.WX.DragDrop.DragCommand), ZalsaNia.Kernel.WX.DragDrop.DragCommandStore.AddCommand));

			// Commands
			Commands.AboutCommand.DeclareAboutDialog(typeof(Commands.AboutDialog));

			// Options
			SX.Reflection.Assembly.AddSearch(new SX.Reflection.ClassInstanceSearch(typeof(ZalsaNia.Kernel.WX.Options.ApplicationOptionsBaseControl), ZalsaNia.Kernel.WX.Options.ApplicationOptionsControlStore.AddControl));

			// Settings used by kernel UI
			Application.IsDialogPaneOnDocument = SX.Config.GetBoolValue(typeof(Application), "IsDialogPaneOnDocument", true);
		}

		/// <summary>
		/// Start and declare statistics
		/// </summary>
		private static void StartAndDeclareStatistics()
		{
			// Is it desktop version.
			if (!SX.UI.Application.AllowsUserInterface) return;

			// Start session statistics
			ZalsaNia.Kernel.WX.Statistics.Session.Start();

			// Application language
			StatisticsManager.DeclareStatistic("General", "Application Language", "Language localizing the user interface of the application. It's the language declared in \"Help->About\" dialog. (For developers: it's Thread.UICulture)");
			// English US for example.
			System.Globalization.CultureInfo aCulture = Thread.CurrentThread.CurrentUICulture;
			// transform English US to English
			if (!aCulture.IsNeutralCulture)
				aCulture = aCulture.Parent;
			// A specific culture is reduced to its neutral parent, so "en-US" is recorded as
			// "English".
			StatisticsManager.SetUniqueValue("General", "Application Language", aCulture.EnglishName);

			// DialogPane user setting.
			StatisticsManager.DeclareStatistic("General", "DialogPane Use", "Whether user shows the dialog pane on document or as a docked window.");
			// Reads the value loaded by DeclareCommandsAndDialogs, which Start runs before this
			// method.
			StatisticsManager.SetUniqueValue("General", "DialogPane Use", Application.IsDialogPaneOnDocument ? "On Document" : "Docked");

			// Docked Windows use
			StatisticsManager.DeclareStatistic("General", "Docked Windows Use", "How many times a Docked Window is activated by the user (by giving focus to window).");

			// Application platform.
			StatisticsManager.DeclareStatistic("General", "Application Platform", "Application platform: 32-bit or 64-bit.");
			// This records the bitness of the running process, not of the operating system. A
			// 32-bit process on a 64-bit system reports "32-bit".
			StatisticsManager.SetUniqueValue("General", "Application Platform", System.Environment.Is64BitProcess ? "64-bit" : "32-bit");

			// Processors Features.
			ZalsaNia.Kernel.XK.CpuCaps.CpuInfo aCpuInfo = ZalsaNia.Kernel.SX.Diagnostics.Process.CpuInfo;
			// CPU Brand name
			string aCPUBrandString = aCpuInfo.CPUBrandString != null ? aCpuInfo.CPUBrandString : "No CPUBrandString";
			// Trim start and end
			aCPUBrandString = aCPUBrandString.TrimStart(' ').TrimEnd(' ');
			// Replace double spaces by single ones.
			System.Text.StringBuilder aNewCPUBrandString = new System.Text.StringBuilder();
			// Collapses runs of spaces into one: "Intel(R)  Core(TM)   i7" becomes "Intel(R)
			// Core(TM) i7". Only the space character is collapsed, not tabs. A null brand string
			// is replaced by a placeholder text first.
			bool isLastSpace = false;
			foreach (char aCharacter in aCPUBrandString)
			{
				if (aCharacter == ' ')
				{
					if (isLastSpace)
						continue;
					else
						isLastSpace = true;
				}
				else
					isLastSpace = false;
				aNewCPUBrandString.Append(aCharacter);
			}
			StatisticsManager.DeclareStatistic("Processor", "Processor Name", "Processor brand name.");
			StatisticsManager.SetUniqueValue("Processor", "Processor Name", aNewCPUBrandString.ToString());
			StatisticsManager.DeclareStatistic("Processor", "Processor is Intel", "Whether it's an Intel processor.");
			// A case-insensitive substring test on the cleaned brand name. Any name containing
			// "intel" counts as True.
			StatisticsManager.SetUniqueValue("Processor", "Processor is Intel", aNewCPUBrandString.ToString().IndexOf("intel", StringComparison.InvariantCultureIgnoreCase) != -1 ? "True" : "False");
			StatisticsManager.DeclareStatistic("Processor", "Core Count", "Core count.");
			StatisticsManager.SetUniqueValue("Processor", "Core Count", aCpuInfo.CoreCount.ToString());
			StatisticsManager.DeclareStatistic("Processor", "Logical Processor Count", "Logical processor count.");
			StatisticsManager.SetUniqueValue("Processor", "Logical Processor Count", aCpuInfo.LogicalProcessorCount.ToString());
			StatisticsManager.DeclareStatistic("Processor", "Processor SSE2", "Processor supports SSE2.");
			StatisticsManager.SetUniqueValue("Processor", "Processor SSE2", aCpuInfo.HasSSE2 ? "True" : "False");
			StatisticsManager.DeclareStatistic("Processor", "Processor SSE3", "Processor supports SSE3.");
			StatisticsManager.SetUniqueValue("Processor", "Processor SSE3", aCpuInfo.HasSSE3 ? "True" : "False");
			StatisticsManager.DeclareStatistic("Processor", "Processor SSSE3", "Processor supports SSSE3.");
			StatisticsManager.SetUniqueValue("Processor", "Processor SSSE3", aCpuInfo.HasSSSE3 ? "True" : "False");
			StatisticsManager.DeclareStatistic("Processor", "Processor SSE41", "Processor supports SSE41.");
			StatisticsManager.SetUniqueValue("Processor", "Processor SSE41", aCpuInfo.HasSSE41 ? "True" : "False");
			StatisticsManager.DeclareStatistic("Processor", "Processor SSE42", "Processor supports SSE42.");
			StatisticsManager.SetUniqueValue("Processor", "Processor SSE42", aCpuInfo.HasSSE42 ? "True" : "False");

			// OS Name
			StatisticsManager.DeclareStatistic("Operating System", "Operating System", "Name of Operating System.");
			// false leaves out the Service Pack; the next statistic passes true to include it.
			StatisticsManager.SetUniqueValue("Operating System", "Operating System", ZalsaNia.Kernel.SX.Environment.OSVersion.GetReadableName(false));

			// OS Name and Service Pack
			StatisticsManager.DeclareStatistic("Operating System", "Operating System with Service Pack", "Name of Operating System including the Service Pack number.");
			StatisticsManager.SetUniqueValue("Operating System", "Operating System with Service Pack", ZalsaNia.Kernel.SX.Environment.OSVersion.GetReadableName(true));

			// Country of OS (display language)
			StatisticsManager.DeclareStatistic("Operating System", "Country", "Country name, based on region settings of operating system.");
			// Uses the operating system UI culture, not the thread culture recorded under
			// Application Language.
			StatisticsManager.SetUniqueValue("Operating System", "Country", ZalsaNia.Kernel.SX.Globalization.CultureInfo.OperatingSystemUICulture.EnglishName);

			// Interop Importers/Exporters use
			StatisticsManager.DeclareStatistic("Interop", "Importers", "How many times an importer is used.");
			// Importers and Exporters are only declared here with no value set. They are counts
			// that are filled elsewhere.
			StatisticsManager.DeclareStatistic("Interop", "Exporters", "How many times an exporter is used.");
		}

		#endregion Declaration
	}
}
