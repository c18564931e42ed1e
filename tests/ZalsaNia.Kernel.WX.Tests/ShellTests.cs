/*
 * Drives the application shell after Kernel.Start has set up the application once for the process:
 * the main window, commands, statistics, menu customization and the error report. Private dialog
 * fields and click handlers are reached by reflection through Field and Invoke. Modal file dialogs
 * are answered by a timer whose ticks run inside the dialog's own message loop while the test call
 * is blocked. Commands are built directly or through MenuCommandStore and run with DoInvoke.
 * Afterwards, Command.ActiveCommand is checked to be cleared again.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.WX.ErrorReporting;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.WX.Statistics;

using Application = ZalsaNia.Kernel.WX.Application;
using ApplicationWindow = ZalsaNia.Kernel.WX.ApplicationWindow;
using Menu = ZalsaNia.Kernel.WX.Menus.Menu;
using MenuItem = ZalsaNia.Kernel.WX.Menus.MenuItem;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;
using Form = System.Windows.Forms.Form;
using Timer = System.Windows.Forms.Timer;
using SForms = System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Tests
{
	/// <summary>
	/// The application shell as a host starts it: initialized, its sessions started, its main window made. No licence
	/// is granted: the licence runtime stand-in refuses everything.
	/// </summary>
	public class ShellTests
	{
		/// <summary>
		/// Calling the empty Start forces Kernel's static constructor to run, so setup happens
		/// once, whichever test class touches it first.
		/// </summary>
		static ShellTests()
		{
			Kernel.Start();
		}

		[Fact]
		public void MainWindowOpensWithTheKernelMenus()
		{
			using (ApplicationWindow lWindow = new ApplicationWindow())
			{
				lWindow.Show();
				// Processes the messages queued by Show before the window and its menu are
				// inspected.
				System.Windows.Forms.Application.DoEvents();

				Assert.Same(lWindow, Application.Window);
				Menu lMenu = lWindow.InnerRibbonControl.Menu;
				Assert.NotNull(lMenu);
				// CommandNames flattens submenus, so the save command may sit at any depth of the
				// system menu.
				Assert.Contains(typeof(SaveCommand).FullName, CommandNames(lMenu.SystemMenuStripItems));
				Assert.Contains(typeof(AboutCommand).FullName, CommandNames(lMenu.HelpMenuItems));
				Assert.StartsWith(Application.FullName, lWindow.Text);
			}
		}

		[Fact]
		public void LicensedCommandIsRefusedWithTheProductsMessage()
		{
			LicensedCommand lCommand = new LicensedCommand();

			// Without a licence the command must be refused before its Invoke runs. The refusal
			// shows only in the trace, as an entry holding both the localized UNLICENSED text and
			// the command's name.
			lCommand.DoInvoke();

			Assert.False(lCommand.IsInvoked);
			Assert.Null(Command.ActiveCommand);
			Assert.Contains(Trace.GetLastEntries(), lLine => lLine.Contains(SX.Protection.Resources.Manager.GetString("UNLICENSED")) && lLine.Contains(lCommand.Name));
		}

		[Fact]
		public void StackableCommandSuspendsTheActiveOneUntilItEnds()
		{
			OuterCommand lOuter = new OuterCommand();

			// OuterCommand's Invoke runs the stackable InnerCommand. While the inner command runs,
			// the outer one is suspended and the inner one is active; once both end, no command is
			// active.
			lOuter.DoInvoke();

			Assert.Same(lOuter, lOuter.Inner.SuspendedAtInvoke);
			Assert.Same(lOuter.Inner, lOuter.Inner.ActiveAtInvoke);
			Assert.Null(Command.ActiveCommand);
		}

		[Fact]
		public void StatisticsAreWrittenToTheApplicationFile()
		{
			StatisticsManager.DeclareStatistic("Tests", "Uses", "How many times the test counts.");
			StatisticsManager.IncrementValueUseCount("Tests", "Uses", "Value");
			// A use of an undeclared statistic is counted too, so the test passes only if neither
			// this call nor Write throws for it.
			StatisticsManager.IncrementValueUseCount("Tests", "Undeclared", "Value");

			StatisticsManager.Write();

			string lPath = StatisticsManager.GetStatisticsFilePath();
			// The file is named after the application name given to Initialize. It begins with a
			// length-prefixed header string, as BinaryReader.ReadString reads it.
			Assert.EndsWith("WXTests.TopSta", lPath);
			using (BinaryReader lReader = new BinaryReader(File.OpenRead(lPath)))
				Assert.Equal("ZalsaNia Statistics Document", lReader.ReadString());
		}

		[Fact]
		public void StatisticsDialogReadsTheApplicationFileAndExportsItsRowsAsCsv()
		{
			StatisticsManager.DeclareStatistic("Tests", "Exported", "What the export test counts.");
			StatisticsManager.IncrementValueUseCount("Tests", "Exported", "Counted");
			StatisticsManager.Write();
			string lCsv = Path.Combine(Path.GetTempPath(), "WXTests", "Statistics.csv");
			// Deleted first so that the final assertion sees only what this export writes.
			File.Delete(lCsv);

			using (StatisticsDialog lDialog = new StatisticsDialog(MenuCommandStore.CreateCommand(typeof(StatisticsCommand))))
			{
				// Showing the user's own statistics loads the application file just written, which
				// fills the application combo box.
				Invoke(lDialog, "buttonShowMyStatistics_Click");
				Assert.Contains(Application.Name, ((SForms.ComboBox)Field(lDialog, "comboBoxApplication")).Items.Cast<object>());
				((SForms.Control)Field(lDialog, "menuButtonStatistic")).Text = "Tests/Exported";

				// The file dialog of the export is answered with the path of the file to write.
				using (Timer lTimer = AnswerFileDialog(lCsv))
					Invoke(lDialog, "buttonExport_Click");
			}

			// Fields are separated by semicolons, and the counted value appears as a field of its
			// own.
			Assert.Contains(File.ReadAllLines(lCsv), lLine => lLine.Contains(";Counted;"));
		}

		[Fact]
		public void ManagedMenuAddedIsWrittenAndReadBack()
		{
			using (ApplicationWindow lWindow = new ApplicationWindow())
			{
				lWindow.Show();
				ManageMenuCommand lCommand = (ManageMenuCommand)MenuCommandStore.CreateCommand(typeof(ManageMenuCommand));
				lCommand.DoInvoke();
				// A unique name lets the Single below match only the menu made here, not menus
				// stored by earlier runs.
				string lName = "Tests " + System.Guid.NewGuid().ToString("N");
				// The new menu gets an id not used by any customized menu already stored for the
				// main window.
				int lId = Menu.GetNextAvailableId(Menu.GetCustomizedMenus(typeof(ApplicationWindow), lWindow).Select(lMenu => lMenu.Id).ToList());
				Forms.AddOrRenameMenuDialog lAdd = new Forms.AddOrRenameMenuDialog(lCommand, null, lId, new System.Collections.Generic.List<string>());
				((SForms.TextBox)Field(lAdd, "textBoxName")).Text = lName;
				lAdd.Show();
				// Accepting the add dialog and then the managing command's dialog stores the
				// menus. Reading them back must find the new menu with the chosen id and a system
				// menu holding the save command.
				lAdd.NotifyAccept();
				lCommand.ActiveDialog.NotifyAccept();

				Menu lRead = Menu.GetCustomizedMenus(typeof(ApplicationWindow), lWindow).Single(lMenu => lMenu.Name == lName);
				Assert.Equal(lId, lRead.Id);
				Assert.Contains(typeof(SaveCommand).FullName, CommandNames(lRead.SystemMenuStripItems));
			}
		}

		[Fact]
		public void UnhandledExceptionOpensTheErrorReportForm()
		{
			Form lShown = null;
			using (ApplicationWindow lWindow = new ApplicationWindow())
			using (Timer lContinue = new Timer { Interval = 50 })
			{
				lWindow.Show();
				// The tick runs from the message loop that shows the report form. It finds the
				// form and closes it with Ignore, so the call below can return.
				lContinue.Tick += (inSender, inE) =>
				{
					lShown = SForms.Application.OpenForms.OfType<ApplicationErrorForm>().FirstOrDefault();
					if (lShown != null)
						lShown.DialogResult = SForms.DialogResult.Ignore;
				};
				lContinue.Start();
				// Silent mode keeps message boxes from opening, so it is turned off to let the
				// report form open. It is turned back on in finally for the other tests sharing
				// the process.
				SX.UI.Application.IsSilent = false;
				try
				{
					// As the handler of the thread's unhandled exceptions hands it on.
					Application.ProcessUnhandledException(new InvalidOperationException("Test failure"), false);
				}
				finally
				{
					SX.UI.Application.IsSilent = true;
					// The report keeps the entries before the error: the kernel stopped gathering them.
					typeof(Trace).GetMethod("StartLastEntriesTraceListener", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
				}
			}

			Assert.NotNull(lShown);
			Assert.Contains("Test failure", ((ApplicationErrorForm)lShown).Exception.Message);
		}

		/// <summary>
		/// Reads a private instance field, which is how the dialogs' controls are reached. A wrong
		/// name makes GetField return null, and the call then fails with a NullReferenceException.
		/// </summary>
		private static object Field(object inObject, string inName)
		{
			return inObject.GetType().GetField(inName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(inObject);
		}

		private static void Invoke(object inObject, string inHandler)
		{
			// Calls a private click handler with a null sender and empty event arguments, as a
			// button click would.
			inObject.GetType().GetMethod(inHandler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(inObject, new object[] { null, EventArgs.Empty });
		}

		/// <summary>
		/// Answers the next file dialog (Mono's own form) with the given file path.
		/// </summary>
		private static Timer AnswerFileDialog(string inPath)
		{
			// While the file dialog is open the test call is blocked, so the timer ticks every 100
			// ms from the dialog's message loop until the dialog appears.
			Timer lTimer = new Timer { Interval = 100 };
			lTimer.Tick += (inSender, inE) =>
			{
				Form lForm = SForms.Application.OpenForms.Cast<Form>().FirstOrDefault(lOpen => lOpen.GetType().Name == "DialogForm");
				if (lForm == null)
					return;
				// Stopped before filling in, so a later tick cannot press Save a second time.
				lTimer.Stop();
				SForms.Control[] lControls = Descendants(lForm).ToArray();
				// The file name box is the combo box already holding a default name ending in
				// .csv. Its text is replaced by the full path.
				SForms.ComboBox lName = lControls.OfType<SForms.ComboBox>().First(lBox => lBox.Text.EndsWith(".csv"));
				lName.Text = inPath;
				// Buttons are matched by their text with the mnemonic ampersand removed.
				lControls.OfType<SForms.Button>().First(lButton => lButton.Text.Replace("&", "") == "Save").PerformClick();
			};
			lTimer.Start();
			return lTimer;
		}

		private static System.Collections.Generic.IEnumerable<SForms.Control> Descendants(SForms.Control inControl)
		{
			// Lists the controls depth first, each child followed by all of its descendants.
			return inControl.Controls.Cast<SForms.Control>().SelectMany(lChild => new[] { lChild }.Concat(Descendants(lChild)));
		}

		private static string[] CommandNames(MenuItemList inItems)
		{
			// Submenus are searched recursively. Items other than command items add nothing.
			return inItems.SelectMany(lItem => lItem is SubMenuItem lSubMenu ? CommandNames(lSubMenu.MenuItems) :
				lItem is CommandMenuItem lCommandItem ? new[] { lCommandItem.CommandFullName } : new string[0]).ToArray();
		}

		/// <summary>
		/// A command needing the base licence.
		/// </summary>
		private sealed class LicensedCommand : MenuCommand
		{
			/// <summary>
			/// Set only when Invoke runs, so false shows the licence check refused the command.
			/// </summary>
			public bool IsInvoked { get; private set; }

			protected override bool NeedsCurrentDocument => false;

			protected override bool ModifiesCurrentDocument => false;

			protected override LicenseModule RequiredLicenseModule => LicenseModule.Basic;

			protected override void Invoke()
			{
				IsInvoked = true;
			}
		}

		/// <summary>
		/// A command starting a stackable command while it runs.
		/// </summary>
		private sealed class OuterCommand : MenuCommand
		{
			public InnerCommand Inner { get; } = new InnerCommand();

			protected override bool NeedsCurrentDocument => false;

			protected override bool ModifiesCurrentDocument => false;

			protected override void Invoke()
			{
				Inner.DoInvoke();
			}
		}

		private sealed class InnerCommand : MenuCommand
		{
			public InnerCommand()
			{
				// The stackable mode lets this command start while another runs, suspending that
				// one rather than ending it, as the stacking test asserts.
				InvokingMode = CommandInvokingMode.Stackable;
			}

			public Command SuspendedAtInvoke { get; private set; }

			public Command ActiveAtInvoke { get; private set; }

			protected override bool NeedsCurrentDocument => false;

			protected override bool ModifiesCurrentDocument => false;

			protected override void Invoke()
			{
				// Both are captured during Invoke, since after the commands end no command is
				// active any more.
				SuspendedAtInvoke = SuspendedCommand;
				ActiveAtInvoke = ActiveCommand;
			}
		}
	}
}
