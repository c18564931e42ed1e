using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Units;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Docking;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.WX.Units;

using Menu = ZalsaNia.Kernel.WX.Menus.Menu;
using TabControl = ZalsaNia.Kernel.WX.Docking.TabControl;
using TabPage = ZalsaNia.Kernel.WX.Docking.TabPage;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// The main window of an application: the ribbon of its menus at the top, the docking container with the document
	/// windows in the middle and the status strip at the bottom. The host program creates it; it becomes
	/// <see cref="Application.Window"/>.
	/// </summary>
	public partial class ApplicationWindow : Form, IMessageFilter
	{
		#region Fields

		private const int WmKeyDown = 0x0100;
		private const int WmSysKeyDown = 0x0104;

		private readonly RibbonControl ribbonControl;
		private readonly ApplicationWindowDockingContainer dockingContainer;
		private readonly ApplicationWindowStatusStrip statusStrip;
		private readonly DockingManager dockingManager;
		private readonly List<Control> childControlMessageFilters = new List<Control>();
		private Menu defaultMenu;
		private int currentMenuId;
		private MenuList customizedMenus;
		private TabPage startPage;
		private DockedContent dialogPaneContent;
		private bool isInFullScreen;
		private FormWindowState windowStateBeforeFullScreen;
		private FormBorderStyle borderStyleBeforeFullScreen;
		private Message lastWindowsMessage;
		private string prompt;

		#endregion Fields

		#region Constructors

		public ApplicationWindow()
		{
			Application.Window = this;

			SuspendLayout();
			Text = Application.FullName;
			if (Application.Icon != null)
				Icon = Application.Icon;
			Font = Application.Font;
			KeyPreview = true;
			StartPosition = FormStartPosition.WindowsDefaultBounds;
			// Mono keeps a form's default size for WindowsDefaultBounds, where Windows gives most of the screen.
			Size = new Size(Screen.PrimaryScreen.WorkingArea.Width * 3 / 4, Screen.PrimaryScreen.WorkingArea.Height * 3 / 4);

			dockingContainer = new ApplicationWindowDockingContainer();
			dockingContainer.Dock = DockStyle.Fill;
			dockingManager = new DockingManager(dockingContainer, dockingContainer.InnerContainer);

			ribbonControl = new RibbonControl();
			ribbonControl.Dock = DockStyle.Top;

			statusStrip = new ApplicationWindowStatusStrip(this);
			statusStrip.Dock = DockStyle.Bottom;

			Controls.Add(dockingContainer);
			Controls.Add(ribbonControl);
			Controls.Add(statusStrip);
			ResumeLayout(false);

			System.Windows.Forms.Application.AddMessageFilter(this);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the ribbon showing the active menu.
		/// </summary>
		public RibbonControl InnerRibbonControl
		{
			get { return ribbonControl; }
		}

		internal ApplicationWindowDockingContainer DockingContainer
		{
			get { return dockingContainer; }
		}

		/// <summary>
		/// Gets the area the documents fill.
		/// </summary>
		public ContainerControl InnerContainer
		{
			get { return dockingContainer.InnerContainer; }
		}

		internal DocumentWindowsTabbedGroups DocumentWindowsTabbedGroups
		{
			get { return dockingContainer.DocumentWindowsTabbedGroups; }
		}

		/// <summary>
		/// Gets the leaf of the document tab groups holding the active document window.
		/// </summary>
		internal TabGroupLeaf ActiveDocumentTabGroupLeaf
		{
			get { return DocumentWindowsTabbedGroups.ActiveLeaf ?? DocumentWindowsTabbedGroups.FirstLeaf(); }
		}

		/// <summary>
		/// Gets the manager of the docked windows.
		/// </summary>
		internal DockingManager DockingManager
		{
			get { return dockingManager; }
		}

		internal ApplicationWindowStatusStrip StatusStrip
		{
			get { return statusStrip; }
		}

		/// <summary>
		/// Gets the start page shown among the documents, or null.
		/// </summary>
		public TabPage StartPage
		{
			get { return startPage; }
		}

		/// <summary>
		/// Gets the docked content holding the dialog panes when they are not shown on the document.
		/// </summary>
		internal DockedContent DialogPaneContent
		{
			get { return dialogPaneContent; }
		}

		/// <summary>
		/// Gets or sets the menu shown when no document window is active; setting it keeps its id for the next start.
		/// </summary>
		public Menu DefaultMenu
		{
			get
			{
				if (defaultMenu == null)
				{
					currentMenuId = Config.GetIntValue(typeof(ApplicationWindow), "CurrentMenuId", 0);
					defaultMenu = Menus.Menu.ReadMenu(typeof(ApplicationWindow), this);
				}

				return defaultMenu;
			}
			set
			{
				defaultMenu = value;
				currentMenuId = value.Id;
				Config.SetIntValue(typeof(ApplicationWindow), "CurrentMenuId", 0, currentMenuId);
			}
		}

		/// <summary>
		/// Gets the id of the customized default menu, 0 for the reference one.
		/// </summary>
		internal int CurrentMenuId
		{
			get { return currentMenuId; }
		}

		/// <summary>
		/// Gets the customized versions of the default menu, the current one being <see cref="DefaultMenu"/> itself.
		/// </summary>
		internal MenuList CustomizedMenus
		{
			get
			{
				if (customizedMenus == null)
				{
					customizedMenus = Menus.Menu.GetCustomizedMenus(typeof(ApplicationWindow), this);
					if (currentMenuId != 0)
					{
						int lIndex = customizedMenus.IndexOf(currentMenuId);
						if (lIndex != -1)
							customizedMenus[lIndex] = DefaultMenu;
					}
				}

				return customizedMenus;
			}
		}

		/// <summary>
		/// Gets or sets the key of the active context of the ribbon.
		/// </summary>
		public string ActiveMenuContextKey
		{
			get { return ribbonControl.ActiveContextKey; }
			set { ribbonControl.ActiveContextKey = value; }
		}

		/// <summary>
		/// Gets or sets the key of the active sub-context of the ribbon.
		/// </summary>
		public string ActiveMenuSubContextKey
		{
			get { return ribbonControl.ActiveSubContextKey; }
			set { ribbonControl.ActiveSubContextKey = value; }
		}

		/// <summary>
		/// Gets or sets the prompt shown in the status strip.
		/// </summary>
		public string Prompt
		{
			get { return prompt; }
			set
			{
				prompt = value;
				statusStrip.DefaultText = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the window fills the screen, without border.
		/// </summary>
		public bool IsInFullScreen
		{
			get { return isInFullScreen; }
			set
			{
				if (isInFullScreen == value)
					return;

				isInFullScreen = value;
				if (value)
				{
					windowStateBeforeFullScreen = WindowState;
					borderStyleBeforeFullScreen = FormBorderStyle;
					WindowState = FormWindowState.Normal;
					FormBorderStyle = FormBorderStyle.None;
					WindowState = FormWindowState.Maximized;
				}
				else
				{
					FormBorderStyle = borderStyleBeforeFullScreen;
					WindowState = windowStateBeforeFullScreen;
				}
			}
		}

		/// <summary>
		/// Gets the last message the window received, for the error report.
		/// </summary>
		internal Message LastWindowsMessage
		{
			get { return lastWindowsMessage; }
		}

		/// <summary>
		/// Gets or sets the key of the last key message that <see cref="Application.DoEventsAndLockUI"/> let through.
		/// </summary>
		internal static int LastDoEventsAndLockUIKey { get; set; }

		#endregion Properties

		#region Menus

		/// <summary>
		/// Shows inMenu in the ribbon.
		/// </summary>
		public void ActivateMenu(Menu inMenu)
		{
			ribbonControl.Menu = inMenu;
		}

		/// <summary>
		/// Shows inMenu in the ribbon, with inContextGroup and the context at inSelectedContext active.
		/// </summary>
		public void ActivateMenu(Menu inMenu, ContextGroup inContextGroup, int inSelectedContext)
		{
			if (inSelectedContext >= 0)
				inMenu.ActiveContextIndex = inSelectedContext;

			ribbonControl.Menu = inMenu;

			if (inContextGroup != ContextGroup.None)
				Application.ActiveMenuContextGroup = inContextGroup;
		}

		/// <summary>
		/// Forgets the customized menus, read again at the next use.
		/// </summary>
		internal void ResetCustomizedMenus()
		{
			customizedMenus = null;
		}

		#endregion Menus

		#region Documents

		/// <summary>
		/// Activates the window of inDocument, making one when it has none.
		/// </summary>
		internal void ActivateDocument(IDocument inDocument)
		{
			foreach (TabControl lTabControl in DocumentWindowsTabbedGroups.TabControls)
			{
				foreach (TabPage lPage in lTabControl.TabPages)
				{
					if (lPage is DocumentWindow lWindow && lWindow.Document == inDocument)
					{
						lTabControl.SelectedTab = lWindow;
						lWindow.Focus();
						return;
					}
				}
			}

			AddNewDocumentWindow(inDocument);
		}

		/// <summary>
		/// Makes a new window of inDocument in the active tab group and activates it.
		/// </summary>
		public DocumentWindow AddNewDocumentWindow(IDocument inDocument)
		{
			DocumentWindow lWindow = Application.CreateNewDocumentWindow(inDocument);
			if (lWindow == null)
				return null;

			AddPage(lWindow);
			return lWindow;
		}

		/// <summary>
		/// Adds inPage to the active tab group of the documents and selects it.
		/// </summary>
		internal void AddPage(TabPage inPage)
		{
			TabGroupLeaf lLeaf = ActiveDocumentTabGroupLeaf;
			lLeaf.TabPages.Add(inPage);
			lLeaf.TabControl.SelectedTab = inPage;
			inPage.Focus();
		}

		/// <summary>
		/// Gets the image drawn behind the documents.
		/// </summary>
		internal Image GetBackgroundImage()
		{
			return BackgroundImage;
		}

		/// <summary>
		/// Shows the window again as it was before it was minimized.
		/// </summary>
		internal void RestoreLastWindowState()
		{
			if (WindowState == FormWindowState.Minimized)
				WindowState = FormWindowState.Normal;
		}

		#endregion Documents

		#region Docked Contents

		/// <summary>
		/// Adds a docked window holding inControl, on the side inDockingState or floating.
		/// </summary>
		/// <param name="inIcon">The icon of the window, or null.</param>
		/// <param name="inToolTipText">Unused: the title is the caption.</param>
		/// <param name="inIsAutoHidden">Whether the window slides in from its side.</param>
		/// <param name="inHasNoCloseButton">Whether the window can not be closed by the user.</param>
		/// <param name="inIsRemovedWhenHidden">Whether hiding the window removes it.</param>
		internal DockedContent AddDockedContent(Control inControl, string inKey, DockedContentVisibility inVisibility, string inTitle,
			Icon inIcon, string inToolTipText, bool inIsAutoHidden, DockingState inDockingState, bool inHasNoCloseButton, bool inIsRemovedWhenHidden)
		{
			DockedContent lContent = new DockedContent(inControl, inKey, inVisibility, inTitle);
			lContent.Icon = inIcon;
			lContent.State = inDockingState;
			lContent.CloseButton = !inHasNoCloseButton;
			lContent.IsRemovedWhenHidden = inIsRemovedWhenHidden;
			dockingManager.Contents.Add(lContent);
			dockingManager.ShowContent(lContent);
			if (inIsAutoHidden)
				dockingManager.AutoHideContents(new DockedContentList { lContent }, inDockingState);
			return lContent;
		}

		internal void RemoveDockedContent(DockedContent inContent)
		{
			dockingManager.HideContent(inContent);
			dockingManager.Contents.Remove(inContent);
		}

		/// <summary>
		/// Makes the docked window of the dialog panes, once.
		/// </summary>
		internal void AddDialogPaneDockedContent()
		{
			if (dialogPaneContent != null)
			{
				dockingManager.ShowContent(dialogPaneContent);
				return;
			}

			dialogPaneContent = AddDockedContent(new Dialogs.BufferContainer(), "DialogPane", DockedContentVisibility.All,
				Dialogs.Resources.Manager.GetString("Dialog"), null, null, false, DockingState.Right, true, false);
		}

		/// <summary>
		/// Removes the docked window of the dialog panes; the panes go back on the document.
		/// </summary>
		internal void RemoveDialogPaneDockedContent()
		{
			if (dialogPaneContent == null)
				return;

			RemoveDockedContent(dialogPaneContent);
			dialogPaneContent = null;
		}

		/// <summary>
		/// Before an error report: the dialog panes go back on the document, so that the report is not hidden behind a
		/// docked window. outState tells <see cref="NotifyUnhandledExceptionManagementEnd"/> what to restore.
		/// </summary>
		internal void NotifyUnhandledExceptionManagementStart(out object outState)
		{
			outState = dialogPaneContent != null;
			RemoveDialogPaneDockedContent();
		}

		internal void NotifyUnhandledExceptionManagementEnd(object inState)
		{
			if (inState is bool lHadDialogPane && lHadDialogPane && !IsDisposed)
				AddDialogPaneDockedContent();
		}

		#endregion Docked Contents

		#region Messages

		/// <summary>
		/// Lets inControl, a docked window part filtering messages, see the messages of the application while this window
		/// is active.
		/// </summary>
		internal void AddChildControlMessageFilter(Control inControl)
		{
			if (!childControlMessageFilters.Contains(inControl))
				childControlMessageFilters.Add(inControl);
		}

		internal void RemoveChildControlMessageFilter(Control inControl)
		{
			childControlMessageFilters.Remove(inControl);
		}

		internal bool ContainsChildControlMessageFilter(Control inControl)
		{
			return childControlMessageFilters.Contains(inControl);
		}

		/// <summary>
		/// Gets whether inScreenPoint is on the cancel button of the progress in the status strip.
		/// </summary>
		internal bool ProcessMouseOnStatusStripCancel(Point inScreenPoint)
		{
			Rectangle lBounds = statusStrip.RectangleToScreen(statusStrip.ProgressCancelButtonBounds);
			return statusStrip.Visible && lBounds.Contains(inScreenPoint);
		}

		/// <summary>
		/// Runs the command whose shortcut is the key of inMessage, if any.
		/// </summary>
		/// <returns>True when a command took the key.</returns>
		internal static bool ProcessKey(ref Message inMessage, bool inIsModalDialogShown, bool inIsFromDocument)
		{
			if (inMessage.Msg != WmKeyDown && inMessage.Msg != WmSysKeyDown)
				return false;

			Keys lKey = (Keys)(inMessage.WParam.ToInt64() & (long)Keys.KeyCode) | Control.ModifierKeys;

			foreach (MenuCommand lCommand in MenuCommandStore.Commands)
			{
				if (lCommand.RealShortcutKey != lKey || !lCommand.IsShortcutAllowed)
					continue;

				if (inIsModalDialogShown && !lCommand.IsShortcutAllowedWithModalDialog)
					continue;

				if (!lCommand.IsEnabled)
					return false;

				MenuCommand lClone = (MenuCommand)lCommand.Clone();
				lClone.IsFromUserAction = true;
				lClone.DoInvoke();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Hands the messages to the child filters while this window is the active one.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			if (ActiveForm != this)
				return false;

			foreach (IMessageFilter lFilter in childControlMessageFilters.OfType<IMessageFilter>().ToArray())
				if (lFilter.PreFilterMessage(ref m))
					return true;

			return false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				System.Windows.Forms.Application.RemoveMessageFilter(this);

			base.Dispose(disposing);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (ProcessKey(ref msg, false, false))
				return true;

			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void WndProc(ref Message m)
		{
			lastWindowsMessage = m;
			base.WndProc(ref m);
		}

		#endregion Messages

		#region Title

		/// <summary>
		/// Shows the application and the active document in the title bar.
		/// </summary>
		public void UpdateTitle()
		{
			DocumentWindow lWindow = Application.ActiveDocumentWindow;
			string lTitle = lWindow == null ? null : lWindow.MakeApplicationTitle();
			Text = string.IsNullOrEmpty(lTitle) ? Application.FullName : Application.FullName + " - " + lTitle;
		}

		/// <summary>
		/// Shows the default menu and, unless the user unchecked it on the page, the start page.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ActivateMenu(DefaultMenu);

			if (Config.GetBoolValue(typeof(ApplicationWindow), "ShowStartPage", true))
			{
				startPage = new StartPage.DefaultStartTabPage();
				AddPage(startPage);
			}

			// The document form from the start, its document tab group active (not on Activated: Mono activates no form on Xvfb).
			Application.ActiveDocumentForm = this;
			UpdateTitle();
		}

		#endregion Title
	}
}
