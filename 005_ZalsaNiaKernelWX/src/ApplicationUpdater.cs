using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Protection.Cls.Api;
using ZalsaNia.Kernel.SX.UI;

using ZalsaNia.Kernel.WX.Cursors;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Commands.Prediction;
using ZalsaNia.Kernel.WX.Docking;
using ZalsaNia.Kernel.WX.DragDrop;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.EnhancedContainers;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.WX.Win32;

using ToolStrip = System.Windows.Forms.ToolStrip;
using TabPage = ZalsaNia.Kernel.WX.Docking.TabPage;
using ToolStripMenuItem = ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;
using MenuStrip = ZalsaNia.Kernel.WX.ToolStrips.MenuStrip;
using String = System.String;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// Management class of the ApplicationUpdater.
	/// </summary>
	public static class ApplicationUpdater
	{
		#region Events
		/// <summary>
		/// Raised when application has been Updated
		/// </summary>
		public static event EventHandler Updated;

		/// <summary>
		/// Raised when the command prediction of the IDE is changed.
		/// </summary>
		public static event EventHandler<CommandPredictionChangedEventArgs> CommandPredictionChanged;

		/// <summary>
		/// Event arguments.
		/// </summary>
		public class CommandPredictionChangedEventArgs : EventArgs
		{
			/// <summary>
			/// Predicted Command list.
			/// </summary>
			public IList<String> CommandNames;

			/// <summary>
			/// CommandPredictionChangedEventArgs constructor
			/// </summary>
			/// <param name="inCommandNames">Command names</param>
			public CommandPredictionChangedEventArgs(IList<string> inCommandNames)
			{
				CommandNames = inCommandNames;
			}
		}
		#endregion Events

		#region Fields
		// Timer window.
		private static TimerWindow timerWindow;

		// Flag indicating updating.
		private static bool updating = false;

		// List of tool strips.
		private static SX.Collections.Generic.List<WeakReference> refToolStrips;

		// List of tab pages.
		private static SX.Collections.Generic.List<WeakReference> refTabPages;

		// Blink timer.
		private static Timer blinkTimer;
		private static bool blinkOn;

		// CLS Timer
		private static Timer clsTimer;
		#endregion Fields

		#region Constructor
		/// <summary>
		/// ApplicationUpdater
		/// </summary>
		static ApplicationUpdater()
		{
			refToolStrips = new SX.Collections.Generic.List<WeakReference>();
			refTabPages = new SX.Collections.Generic.List<WeakReference>();
			blinkTimer = new Timer();
			clsTimer = new Timer();

			timerWindow = new TimerWindow();
			timerWindow.CreateControl();
		}
		#endregion Constructor

		#region Accessors
		/// <summary>
		/// TimerWindowHandle
		/// </summary>
		internal static IntPtr TimerWindowHandle
		{
			get  {  return timerWindow.Handle;  }
		}

		/// <summary>
		/// BlinkTimer
		/// </summary>
		internal static Timer BlinkTimer
		{
			get  {  return blinkTimer;  }
		}

		/// <summary>
		/// IsBlinkOn
		/// </summary>
		internal static bool IsBlinkOn
		{
			get {  return blinkOn;  }
		}

		/// <summary>
		/// Command predictions to get the next one.
		/// </summary>
		private static IList<String> predictedCommandNames = new SX.Collections.Generic.List<String>();
		#endregion Accessors

		#region Update

		/// <summary>
		/// Update. If inFull it's a full update else it's simple.
		/// </summary>
		internal static void Update(bool inFull)
		{
			if (updating
			|| SX.UI.Application.IsShowingMessageBox)
				return;

			// Is it the application main window.
			if (Application.Window != null
			&& Application.Window.IsDisposed)
				return;
			if (Application.Window != null
			&& Application.Window.InnerRibbonControl != null
			&& Application.Window.InnerRibbonControl.IsDisposed)
				return;

			// Don't propagate CommandPredictionChanged if it didn't change.
			Boolean predictedCommandsChanged = false;
			updating = true;
			try
			{
				for (int i = 0; i < refToolStrips.Count; i++)
				{
					WeakReference aRef = refToolStrips[i];
					ToolStrip aToolStrip = aRef.Target as ToolStrip;
					if ((aToolStrip == null)
					|| (aToolStrip.IsDisposed))
					{
						refToolStrips.Remove(aRef); i--;
						continue;
					}

					IToolStrip anIToolStrip = aRef.Target as IToolStrip;
					switch (anIToolStrip.AutoUpdateMode)
					{
						case AutoUpdateMode.None:
							break;

						case AutoUpdateMode.Visible:
							if (aToolStrip.Visible && inFull)
								UpdateToolStrip(aToolStrip);
							break;

						default:
						case AutoUpdateMode.All:
							UpdateToolStrip(aToolStrip);
							break;
					}
				}

				// Get the odds to the predicted command to execute next.
				IList<String> tempPredictedCommandNames = CommandPredictionManager.CurrentCommandPrediction;
				if ((tempPredictedCommandNames != null) && (tempPredictedCommandNames.Count > 0)){
					// Set the predicted command name as static member.
					predictedCommandNames = tempPredictedCommandNames;
					predictedCommandsChanged = true;
				}

				// Skip the end of the method if we want no full update.
				if (!inFull)
					return;

				for (int i = 0; i < refTabPages.Count; i++)
				{
					WeakReference aRef = refTabPages[i];
					TabPage aTabPage = aRef.Target as TabPage;
					if ((aTabPage == null)
					|| (aTabPage.IsDisposed))
					{
						refTabPages.Remove(aRef); i--;
						continue;
					}

					if (aTabPage.IsShown)
						aTabPage.UpdateIcons();
				}
				CurrentErrorControlManager.RefreshPaneTitles();

				ApplicationWindow aWindow = ZalsaNia.Kernel.WX.Application.Window;
				if (aWindow != null)
					aWindow.UpdateTitle();
				foreach (DocumentWindow aDocumentWindow in Application.DocumentWindows)
					aDocumentWindow.UpdateTitle();
			}
			finally
			{
				if (predictedCommandsChanged && CommandPredictionChanged != null){
					CommandPredictionChangedEventArgs aCommandPredictionArgs = new CommandPredictionChangedEventArgs(predictedCommandNames);
					CommandPredictionChanged.Invoke(null, aCommandPredictionArgs);
				}
				updating = false;
				if (Updated != null)
					Updated(null, EventArgs.Empty);
			}
		}

		/// <summary>
		/// UpdateCLS
		/// </summary>
		internal static async void UpdateCLS()
		{
			AuthenticatedUser aUpdatedProfile = await SX.Protection.Cls.Security.User.Connector.IsConnected();
			if (aUpdatedProfile == null)
			{
				Application.ConnectedUser = null;
			}
			else
			{
				// if the user is the same, just update his profile
				if (Application.ConnectedUser != null
				&& !String.IsNullOrEmpty(aUpdatedProfile.Id)
				&& !String.IsNullOrEmpty(Application.ConnectedUser.Id)
				&& aUpdatedProfile.Id.StartsWith(Application.ConnectedUser.Id)) //It's a user, not the class ZalsaNiaUser
				{
					try
					{
						Application.ConnectedUser.UpdateProfile(aUpdatedProfile);
						return;
					}
					// A client version of ZalsaNia 7.11 sent to the CLS (for availability/refreshing) will be constructed on the CLS with its previous constructor. Then, when update comes, it needs this catch.
					catch (MissingMethodException)
					{
						Application.ConnectedUser = null;
					}
				}
				Application.ConnectedUser = new SX.Protection.Cls.User.User(aUpdatedProfile);
			}

			if (Updated != null)
				Updated(null, EventArgs.Empty);
		}

		/// <summary>
		/// Update a toolstrip
		/// </summary>
		public static void UpdateToolStrip(ToolStrip inToolStrip)
		{
			DialogToolStrip aDialogToolStrip = inToolStrip as DialogToolStrip;
			if (aDialogToolStrip != null)
			{
				aDialogToolStrip.UpdateStates(false);
				return;
			}

			inToolStrip.SuspendLayout();

			MenuCommand aCommand;

			ToolStripItem anItem;
			ICommandsProviderToolStripItem aCommandsProviderItem;
			CommandsProviderMenuItem aCommandsProviderMenuItem = null;

			bool existsVisibleCommandItem = false;
			RegionedToolStrip aRegionedToolStrip = null;
			for (int i = 0; i < inToolStrip.Items.Count; i++)
			{
				anItem = inToolStrip.Items[i];

				#region Replace univers menu items by the commands item list.

				aCommandsProviderItem = anItem as ICommandsProviderToolStripItem;
				if (aCommandsProviderItem != null)
				{
					CommandsProviderMenuItem aMenuItem = aCommandsProviderItem.CommandsProviderMenuItem;
					if ((aMenuItem != null) && (aMenuItem != aCommandsProviderMenuItem))
					{
						// Remove all the items linked to the same univers menu item.
						do
						{
							inToolStrip.Items.RemoveAt(i);
							if (i == inToolStrip.Items.Count)
								break;
							aCommandsProviderItem = inToolStrip.Items[i] as ICommandsProviderToolStripItem;
						} while ((aCommandsProviderItem != null) && (aCommandsProviderItem.CommandsProviderMenuItem == aMenuItem));

						// Insert the new command items.
						SX.Collections.Generic.List<ToolStripItem> aNewItemList = aMenuItem.CreateItemsForMenuStrip();
						if (aNewItemList.Count > 0)
						{
							int ii = i;
							foreach (ToolStripItem aNewItem in aNewItemList)
								inToolStrip.Items.Insert(ii++, aNewItem);
						}
						else
						{
							//add the command product menu item and remove either a pair of separators or a last separator
							inToolStrip.Items.Insert(i, aMenuItem.CreateItemForMenuStrip(MenuStrip.DefaultImageSize));

							if (i > 0
							&& i < inToolStrip.Items.Count - 1
							&& inToolStrip.Items[i - 1] is ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparator
							&& inToolStrip.Items[i + 1] is ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparator)
								inToolStrip.Items.RemoveAt(i = i - 1);
							if (i > 0
							&& i == inToolStrip.Items.Count - 1
							&& inToolStrip.Items[i - 1] is ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparator)
								inToolStrip.Items.RemoveAt(i = i - 1);
						}
						anItem = inToolStrip.Items[i];
						aCommandsProviderMenuItem = aMenuItem;
					}
				}

				#endregion Replace univers menu items by the commands item list.

				#region Update the command menu item.

				ICommandToolStripItem aCommandToolStripItem = anItem as ICommandToolStripItem;
				if (aCommandToolStripItem != null)
				{
					aCommand = aCommandToolStripItem.Command;
					if (aCommand != null)
					{
						bool aVisible = (aCommand.IsShown && (!aCommand.IsHiddenWhenDisabled || aCommand.IsEnabled));
						if (anItem.Visible != aVisible)
						{
							anItem.Visible = aVisible;
							RegionedToolStrip aRegionedToolbar = inToolStrip as RegionedToolStrip;
							if (aRegionedToolbar != null)
								aRegionedToolStrip = aRegionedToolbar;
						}
						if (aVisible)
							existsVisibleCommandItem = true;

						if (aVisible)
						{
							// Update text
							if (aCommand.NeedsMenuTextChanging)
								anItem.ToolTipText = aCommand.GetMenuText();

							// Update image
							if (aCommand.NeedsIconChanging)
							{
								anItem.Image = aCommand.GetBitmap(ToolStrips.ToolStrip.DefaultImageSize);
								RegionedToolStrip aRegionedToolbar = inToolStrip as RegionedToolStrip;
								if (aRegionedToolbar != null)
									aRegionedToolStrip = aRegionedToolbar;
							}
						}
					}
				}

				#endregion Update the command menu item.

				if (anItem is IUpdatableToolStripItem)
					((IUpdatableToolStripItem)anItem).Update();
			}

			if (inToolStrip.Items.ContainsKey("Empty"))
				inToolStrip.Items.RemoveByKey("Empty");
			if (aCommandsProviderMenuItem != null && !existsVisibleCommandItem)
			{
				ToolStripMenuItem aDummyItem = new ToolStripMenuItem(Resources.Manager.GetString("Empty"));
				aDummyItem.Name = "Empty";
				aDummyItem.Enabled = false;
				inToolStrip.Items.Add(aDummyItem);
			}

			// Remove separators that don't make sense
			RemoveUselessSeparators(inToolStrip);

			inToolStrip.ResumeLayout(true);

			if (aRegionedToolStrip != null)
			{
				aRegionedToolStrip.IsRegionUpToDate = false;
				aRegionedToolStrip.UpdateRegion();
			}
		}

		/// <summary>
		/// Remove separators that don't make sense.
		/// </summary>
		/// <param name="inToolStrip">Toolstrip</param>
		internal static void RemoveUselessSeparators(ToolStrip inToolStrip)
		{
			ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparator aLatestSeparator = null;
			ToolStripItem anItemThatIsDisplayed = null;

			// Setup a dictionary that will contain, by default, the value to assign to the separator's bool member.
			Dictionary<System.Windows.Forms.ToolStripSeparator, bool> separatorShowBoolDico = new Dictionary<System.Windows.Forms.ToolStripSeparator, bool>();

			// Fill the dictionary of separator/bool member with the toolstrip items.
			foreach (ToolStripItem aItem in inToolStrip.Items)
			{
				if (aItem != null)
				{
					if (aItem.Visible && anItemThatIsDisplayed == null)
						anItemThatIsDisplayed = aItem;

					ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparator aCurrentItemAsSeparatorItem = aItem as ZalsaNia.Kernel.WX.ToolStrips.ToolStripSeparator;

					if (aCurrentItemAsSeparatorItem != null)
					{
						if (aCurrentItemAsSeparatorItem.FillsRemainingSpace)
							aLatestSeparator = null;
						else
						{
							if (aLatestSeparator != null)
								separatorShowBoolDico[aCurrentItemAsSeparatorItem] = false;
							else
							{
								if (aCurrentItemAsSeparatorItem == anItemThatIsDisplayed)
								{
									separatorShowBoolDico[aCurrentItemAsSeparatorItem] = false;
									anItemThatIsDisplayed = null;
								}
								else
								{
									if (anItemThatIsDisplayed != null)
									{
										separatorShowBoolDico[aCurrentItemAsSeparatorItem] = true;
										aLatestSeparator = aCurrentItemAsSeparatorItem;
									}
								}
							}
						}
					}
					else
					{
						if (aItem.Visible || aItem.IsOnOverflow)
							aLatestSeparator = null;
					}
				}
			}
			if (aLatestSeparator != null)
				separatorShowBoolDico[aLatestSeparator] = false;

			// Define the value of every separator's bool member.
			inToolStrip.SuspendLayout();
			foreach (System.Collections.Generic.KeyValuePair<System.Windows.Forms.ToolStripSeparator, bool> non_useless_separator_pair in separatorShowBoolDico)
			{
				non_useless_separator_pair.Key.Visible = non_useless_separator_pair.Value;
			}
			inToolStrip.ResumeLayout(true);
		}

		/// <summary>
		/// Remove sections that don't make sense.
		/// </summary>
		/// <param name="inToolStrip">Toolstrip</param>
		internal static void RemoveUselessSections(ToolStrip inToolStrip)
		{
			ToolStripSectionItem anLatestSection = null;
			bool foundVisibleItemInSection = false;

			// Setup a dictionary that will contain, by default, the value to assign to the separator's bool member.
			Dictionary<ToolStripSectionItem, bool> sectionCloseBoolDico = new Dictionary<ToolStripSectionItem, bool>();
			Dictionary<System.Windows.Forms.ToolStripSeparator, bool> separatorShowBoolDico = new Dictionary<System.Windows.Forms.ToolStripSeparator, bool>();

			// Fill the dictionary of separator/bool member with the toolstrip items.
			for (int i = 0; i < inToolStrip.Items.Count; ++i)
			{
				if (inToolStrip.Items[i] != null)
				{
					ToolStripItem anItem = inToolStrip.Items[i];

					ZalsaNia.Kernel.WX.ToolStrips.ToolStripSectionItem aSectionItem = anItem as ZalsaNia.Kernel.WX.ToolStrips.ToolStripSectionItem;
					if (aSectionItem != null
					&& anLatestSection == null)
						anLatestSection = aSectionItem;
					else
					{
						System.Windows.Forms.ToolStripSeparator aSeparatorItem = anItem as System.Windows.Forms.ToolStripSeparator;
						if (aSeparatorItem != null)
						{
							if (anLatestSection == null)
								foundVisibleItemInSection = false;
							else
							{
								if (!foundVisibleItemInSection)
								{
									sectionCloseBoolDico[anLatestSection] = false;
									separatorShowBoolDico[aSeparatorItem] = false;
								}
								anLatestSection = null;
								foundVisibleItemInSection = false;
							}
						}
						else
						{
							ToolStripMenuItem aToolStripMenuItem = anItem as ToolStripMenuItem;
							if (aToolStripMenuItem != null)
							{
								if (aToolStripMenuItem.Visible
								|| (aToolStripMenuItem.Command != null && aToolStripMenuItem.Command.IsShown)
								|| (aToolStripMenuItem.Visible && aToolStripMenuItem.Command == null))
									foundVisibleItemInSection = true;
							}
						}
					}
				}
			}
			if (anLatestSection != null
			&& !foundVisibleItemInSection)
				sectionCloseBoolDico[anLatestSection] = false;

			// Define the value of every section's and separators's bool member.
			inToolStrip.SuspendLayout();
			foreach (KeyValuePair<ToolStripSectionItem, bool> useless_section_pair in sectionCloseBoolDico)
			{
				useless_section_pair.Key.Visible = useless_section_pair.Value;
			}
			foreach (KeyValuePair<System.Windows.Forms.ToolStripSeparator, bool> useless_separator_pair in separatorShowBoolDico)
			{
				useless_separator_pair.Key.Visible = useless_separator_pair.Value;
			}
			inToolStrip.ResumeLayout(true);
		}

		/// <summary>
		/// Add a toolstrip
		/// </summary>
		internal static void AddToolStrip(IToolStrip inToolStrip)
		{
			foreach (WeakReference aRef in refToolStrips)
			{
				if (aRef.Target == inToolStrip)
					return;
			}
			refToolStrips.Add(new WeakReference(inToolStrip));
		}

		/// <summary>
		/// RemoveToolStrip
		/// </summary>
		internal static void RemoveToolStrip(IToolStrip inToolStrip)
		{
			foreach (WeakReference aRef in refToolStrips)
			{
				if (aRef.Target == inToolStrip)
					refToolStrips.Remove(aRef);
			}
		}

		/// <summary>
		/// GetNameForTrace.
		/// </summary>
		private static string GetNameForTrace(ToolStrip inToolStrip)
		{
			System.Text.StringBuilder aStringBuilder = new System.Text.StringBuilder(inToolStrip.GetType().FullName);
			if (!aStringBuilder.ToString().Contains("."))
				aStringBuilder.Append(" (obfuscated name)");
			if (!String.IsNullOrEmpty(inToolStrip.Name))
			{
				aStringBuilder.Append(" - ");
				aStringBuilder.Append(inToolStrip.Name);
			}
			return aStringBuilder.ToString();
		}

		/// <summary>
		/// Add a tabpage
		/// </summary>
		internal static void AddTabPage(TabPage inTabPage)
		{
			foreach (WeakReference aRef in refTabPages)
			{
				if (aRef.Target == inTabPage)
					return;
			}
			refTabPages.Add(new WeakReference(inTabPage));
		}

		/// <summary>
		/// RemoveTabPage
		/// </summary>
		internal static void RemoveTabPage(TabPage inTabPage)
		{
			for (int i = 0; i < refTabPages.Count; i++)
			{
				if (refTabPages[i].Target == inTabPage)
				{
					refTabPages.RemoveAt(i);
					return;
				}
			}
		}
		#endregion Update

		#region Start / Stop
		internal static void Start()
		{
			if (Controls.Tools.IsDesigned(null))
				return;

			// Arm the 1/4 s timer.
			User32.SetTimer(timerWindow.Handle, new UIntPtr(1), 250, IntPtr.Zero);

			// Start the blink timer.
			blinkTimer.Interval = 1000;
			blinkTimer.Start();
			blinkTimer.Tick += new EventHandler(blinkTimer_Tick);

			// Start the CLS timer
			clsTimer.Interval = 4000;
			clsTimer.Start();
			clsTimer.Tick += new EventHandler(clsTimer_Tick);
		}

		internal static void Stop()
		{
			// Kill the 1/4 s timer.
			User32.KillTimer(timerWindow.Handle, new UIntPtr(1));

			// Stop the blink timer.
			blinkTimer.Stop();
			blinkTimer.Tick -= new EventHandler(blinkTimer_Tick);

			// Stop the CLS timer
			clsTimer.Stop();
			clsTimer.Tick -= new EventHandler(clsTimer_Tick);
		}

		private static void blinkTimer_Tick(object sender, EventArgs e)
		{
			blinkOn = !blinkOn;
		}

		private static void clsTimer_Tick(object sender, EventArgs e)
		{
			UpdateCLS();
			if (Application.Window != null)
				Application.Window.InnerRibbonControl.Invalidate();
		}

		#endregion Start / Stop

		#region TimerWindow
		/// <summary>
		/// Timer window.
		/// </summary>
		private class TimerWindow : Control
		{
			/// <summary>
			/// WndProc.
			/// </summary>
			protected override void WndProc(ref Message m)
			{
				if (m.Msg == (int)WindowsMessage.WM_TIMER && m.WParam == new IntPtr(1))
					ApplicationUpdater.Update(true);
				base.WndProc(ref m);
			}
		}
		#endregion TimerWindow
	}
}
