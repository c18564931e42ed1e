using System;
using System.IO;
using System.Linq;
using Xunit;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.WX.Statistics;

using Application = ZalsaNia.Kernel.WX.Application;
using ApplicationWindow = ZalsaNia.Kernel.WX.ApplicationWindow;
using Menu = ZalsaNia.Kernel.WX.Menus.Menu;
using MenuItem = ZalsaNia.Kernel.WX.Menus.MenuItem;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;

namespace ZalsaNia.Kernel.WX.Tests
{
	/// <summary>
	/// The application shell as a host starts it: initialized, its sessions started, its main window made. No licence
	/// is granted: the licence runtime stand-in refuses everything.
	/// </summary>
	public class ShellTests
	{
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
				System.Windows.Forms.Application.DoEvents();

				Assert.Same(lWindow, Application.Window);
				Menu lMenu = lWindow.InnerRibbonControl.Menu;
				Assert.NotNull(lMenu);
				Assert.Contains(typeof(SaveCommand).FullName, CommandNames(lMenu.SystemMenuStripItems));
				Assert.Contains(typeof(AboutCommand).FullName, CommandNames(lMenu.HelpMenuItems));
				Assert.StartsWith(Application.FullName, lWindow.Text);
			}
		}

		[Fact]
		public void LicensedCommandIsRefusedWithTheProductsMessage()
		{
			LicensedCommand lCommand = new LicensedCommand();

			lCommand.DoInvoke();

			Assert.False(lCommand.IsInvoked);
			Assert.Null(Command.ActiveCommand);
			Assert.Contains(Trace.GetLastEntries(), lLine => lLine.Contains(SX.Protection.Resources.Manager.GetString("UNLICENSED")) && lLine.Contains(lCommand.Name));
		}

		[Fact]
		public void StackableCommandSuspendsTheActiveOneUntilItEnds()
		{
			OuterCommand lOuter = new OuterCommand();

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
			StatisticsManager.IncrementValueUseCount("Tests", "Undeclared", "Value");

			StatisticsManager.Write();

			string lPath = StatisticsManager.GetStatisticsFilePath();
			Assert.EndsWith("WXTests.TopSta", lPath);
			using (BinaryReader lReader = new BinaryReader(File.OpenRead(lPath)))
				Assert.Equal("ZalsaNia Statistics Document", lReader.ReadString());
		}

		private static string[] CommandNames(MenuItemList inItems)
		{
			return inItems.SelectMany(lItem => lItem is SubMenuItem lSubMenu ? CommandNames(lSubMenu.MenuItems) :
				lItem is CommandMenuItem lCommandItem ? new[] { lCommandItem.CommandFullName } : new string[0]).ToArray();
		}

		/// <summary>
		/// A command needing the base licence.
		/// </summary>
		private sealed class LicensedCommand : MenuCommand
		{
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
				InvokingMode = CommandInvokingMode.Stackable;
			}

			public Command SuspendedAtInvoke { get; private set; }

			public Command ActiveAtInvoke { get; private set; }

			protected override bool NeedsCurrentDocument => false;

			protected override bool ModifiesCurrentDocument => false;

			protected override void Invoke()
			{
				SuspendedAtInvoke = SuspendedCommand;
				ActiveAtInvoke = ActiveCommand;
			}
		}
	}
}
