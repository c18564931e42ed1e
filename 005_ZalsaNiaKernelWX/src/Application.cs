using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Cryptography;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.AddIns;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.TX.Undo.Generic;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Commands.Prediction;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Docking;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.ErrorReporting;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.WX.Statistics;
using ZalsaNia.Kernel.WX.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using SForms = System.Windows.Forms;
using TabControl = ZalsaNia.Kernel.WX.Docking.TabControl;
using TabPage = ZalsaNia.Kernel.WX.Docking.TabPage;
using DialogResult = System.Windows.Forms.DialogResult;
using Font = System.Drawing.Font;
using Icon = System.Drawing.Icon;
using Environment = System.Environment;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace ZalsaNia.Kernel.WX
{
    /// <summary>
    /// Class containing various utility methods pertaining to the application.
    /// </summary>
    public static class Application
    {
        #region Nested Types

        /// <summary>
        /// One declared command-line switch: whether it is listed in the usage message, its help
        /// text, and the declaring handler whose paired parsing handler in commandLineHandlers
        /// receives it.
        /// </summary>
        internal struct CommandLineArgumentData
        {
            public bool Public;
            public string HelpString;
            public DeclaringCommandLineEventHandler DeclaringHandler;
        }

        #endregion Nested Types

        #region Fields

        /// <summary>
        /// Fallback for DocumentsUsingCount when the setting is absent from Config.
        /// </summary>
        internal const int DefaultDocumentsUsingCount = 5;
        internal const string DocumentsUsingCountName = "DocumentsUsingCount";

        private static bool isUsingDarkTheme = false;
        private static bool initializedOnPdmStarted = false;
        private static string restartMessage;
        private static bool restartsForConfig = true;
        private static bool isImportingConfigInPdm;

        /// <summary>
        /// A stored UI culture equal to this value is swapped for ja-JP once at start-up, and the
        /// stored value is deleted so later starts fall back to the operating system culture.
        /// </summary>
        private const string SignalingCulture = "en-signal";

        private static string fullName;
        private static ApplicationWindow window;
        private static Icon icon;
        private static Font font;
        private static bool dialogPaneOnDocument = false;
        private static bool originalDialogPaneOnDocument = false;
        private static bool? showsPreview;
        private static Thread mainThread;
        private static List<Action> startActions = new List<Action>();
        private static ContextGroup activeMenuContextGroup;
        private static string mainDocumentationPrefix;
        private static string startCommandName;
        private static DialogPaneContainer hiddenDialogPaneContainer = null;
        private static bool isDoingEventsAndLockUI;
        private static Messages allowedMessagesInDoEventsAndLockUI;
        private static int messageProcessedByDoEventsAndLockUI;
        private static Point positionOfMessageProcessedByDoEventsAndLockUI = Point.Empty;
        private static bool isShowingModalDialog;
        private static bool isCallingSHAppBarMessage;
        /// <summary>
        /// Held weakly so that remembering the focused window does not keep a closed window alive;
        /// the getter returns null once it is collected.
        /// </summary>
        private static WeakReference<DocumentWindow> focusedDocumentWindow = new WeakReference<DocumentWindow>(null);
        private static ApplicationErrorForm applicationErrorForm;
        private static bool isProcessingAnUnhandledException;
        /// <summary>
        /// The exception seen first-chance that must end in the unhandled-exception path, with the
        /// stack at the throw point. Cleared by whichever handler processes it first, so it is
        /// reported only once.
        /// </summary>
        private static Tuple<Exception, System.Diagnostics.StackTrace> uncatchableException;
        /// <summary>
        /// 0 means no out-of-memory seen, 1 means general memory and 2 means video memory. Set at
        /// first chance and read later to pick the message. It is never reset to 0 here, so every
        /// later unhandled exception takes the memory branch.
        /// </summary>
        private static int isOutOfMemoryExceptionRaised = 0;
        private static bool isInDaltefenMode = false;
        private static bool forbidsAutoRestart = false;
        private static ApplicationReturnCode returnCode = ApplicationReturnCode.OK;
        private static SX.Protection.Cls.User.User connectedUser = null;

        private static bool managesTouchscreen;
        private static bool managesTouchscreenInitialized;
        private static bool managesVirtualKeyboard;
        private static bool managesVirtualKeyboardInitialized;

        private static List<string> externalDocumentationPrefixes = new List<string>();

        private static bool isRestartRequested;
        private static string commandLineArguments = string.Empty;

        /// <summary>
        /// Collection of handlers to declare and parse command line.
        /// </summary>
        public static System.Collections.Generic.Dictionary<DeclaringCommandLineEventHandler, ParsingCommandLineEventHandler> commandLineHandlers = new System.Collections.Generic.Dictionary<DeclaringCommandLineEventHandler, ParsingCommandLineEventHandler>();

        private static CultureInfo startCulture;
        private static IDocument currentDocument = null;

        #endregion Fields

        #region Config
        /// <summary>
        /// Read and written through Config with the same default, so an unset value reads as 5.
        /// </summary>
        internal static int DocumentsUsingCount
        {
            get
            {
                return Config.GetIntValue(typeof(Application), Application.DocumentsUsingCountName, Application.DefaultDocumentsUsingCount);
            }
            set
            {
                Config.SetIntValue(typeof(Application), Application.DocumentsUsingCountName, Application.DefaultDocumentsUsingCount, value);
            }
        }

        /// <summary>
        /// Copies the recent-documents file from the user project in the vault into the workspace
        /// and reloads the store. Each missing step (no real client, no user project, no item, no
        /// valid revision or file) leaves the local store as it is.
        /// </summary>
        private static void InitializeDocumentsUsing()
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                // Important to do nothing if there is no current Pdm server
                return;
            }

            // The cast assumes the current configuration manager is the vault-backed one whenever
            // a real client is running.
            IProject project = ((PdmResourceManager)ConfigurationManager.Current).SearchUserProject();
            if (project == null)
            {
                return;
            }

            IDocumentItem documentsUsingItem = GetDocumentsUsingDocumentItem(project, Path.GetFileNameWithoutExtension(DocumentEditBaseDocumentsUsingStore.Store.GetDocumentsUsingFilePath()));
            if (documentsUsingItem == null)
            {
                return;
            }

            string configPath = documentsUsingItem.GetLastValidMinorRevision()?.EnsureFileIsAvailable();
            if (string.IsNullOrEmpty(configPath))
            {
                return;
            }

            DocumentEditBaseDocumentsUsingStore.CopyFileFromWorkspace(configPath);
            DocumentEditBaseDocumentsUsingStore.Store.Load();
        }

        /// <summary>
        /// Writing may be raised off the UI thread. Once the window handle exists, the vault write
        /// is marshalled to the main thread with a blocking Invoke. Before that, or on the main
        /// thread, it runs inline.
        /// </summary>
        private static void DocumentsUsing_DocumentWriting(object sender, EventArgs e)
        {
            if (Window != null && Window.IsHandleCreated && MainThread != Thread.CurrentThread)
            {
                Window.Invoke(new Action(
                    delegate ()
                    {
                        Application.WriteDocumentsUsing();
                    }
                ));
            }
            else
            {
                Application.WriteDocumentsUsing();
            }
        }

        /// <summary>
        /// Does nothing until the vault-backed settings have been loaded at client start. Otherwise
        /// the empty local store could overwrite the vault copy with a new revision.
        /// </summary>
        internal static void WriteDocumentsUsing()
        {
            if(!initializedOnPdmStarted)
            {
                return;
            }

            // Get Pdm Server. Null may be a result.
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                // Important to do nothing if there is no current Pdm server
                return;
            }

            try
            {
                IProject project = ((PdmResourceManager)ConfigurationManager.Current).SearchUserProject();
                if (project == null)
                {
                    return;
                }

                // Only UndoableException is downgraded to a trace line; any other exception
                // reaches the caller.
                ImportDocumentsUsingInPdm(project);
            }
            catch (UndoableException e)
            {
                Trace.WriteTimeAndLine("Failed to write user file into Pdm: " + e.ToString());
            }
        }

        internal static void DeleteDocumentsUsing()
        {
            if (!initializedOnPdmStarted)
            {
                return;
            }

            // Get Pdm Server. Null may be a result.
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                // Important to do nothing if there is no current Pdm server
                return;
            }

            try
            {
                IProject project = ((PdmResourceManager)ConfigurationManager.Current).SearchUserProject();
                if (project == null)
                {
                    return;
                }

                DeleteDocumentsUsingInPdm(project);
            }
            catch (UndoableException e)
            {
                Trace.WriteTimeAndLine("Failed to write user configuration into Pdm: " + e.ToString());
            }
        }

        /// <summary>
        /// Pushes the local recent-documents file into the user project as a new minor revision, or
        /// as a new item if none exists. The whole exchange runs in one vault sequence that only
        /// Terminate commits.
        /// </summary>
        private static void ImportDocumentsUsingInPdm(IProject inProject)
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                return;
            }

            // Raised for the whole import so that IsImportingConfigInPdm observers can ignore the
            // file changes this method causes. The finally block lowers it even on failure.
            isImportingConfigInPdm = true;
            try
            {
                string filePath = DocumentEditBaseDocumentsUsingStore.Store.GetDocumentsUsingFilePath();
                string fileName = Path.GetFileNameWithoutExtension(filePath);
                IDocumentItem documentsUsingItem = GetDocumentsUsingDocumentItem(inProject, fileName);

                using (IPdmSequence pdmSequence = pdmClient.MakePdmSequence("ImportDocumentsUsingInPdm"))
                {
                    // Pdm Document Patch
                    // There is an existing INITIAL minor revision. Ignore it and delete it for a optimisation + import folder type doesn't work if item exists
                    if (documentsUsingItem != null && documentsUsingItem.GetLastValidMinorRevision().MinorRevisionId.MinorRevisionIndex == 32766)
                    {
                        pdmClient.Purge(documentsUsingItem, true, false);
                        documentsUsingItem = null;
                    }

                    // Save runs after the purge check and returns the path actually written, which
                    // replaces the path read earlier.
                    filePath = DocumentEditBaseDocumentsUsingStore.Store.Save();
                    if (documentsUsingItem != null)
                    {
                        pdmClient.ImportFileAsNewMinorRevision(documentsUsingItem, filePath, true);
                    }
                    else
                    {
                        documentsUsingItem = pdmClient.ImportFileWithoutConversion(inProject, filePath, true);
                    }

                    // Reached only if every vault call succeeded. An exception skips Terminate and
                    // the using block disposes the sequence uncommitted.
                    pdmSequence.Terminate();
                }
            }
            catch
            {
                // In test mode vault failures are swallowed so test runs continue; otherwise the
                // exception is rethrown unchanged.
                if (!SX.UI.Application.IsInTestMode)
                {
                    throw;
                }
            }
            finally
            {
                isImportingConfigInPdm = false;
            }
        }

        /// <summary>
        /// Removes the recent-documents item from the user project, inside a committed sequence. No
        /// item means an empty sequence is committed.
        /// </summary>
        private static void DeleteDocumentsUsingInPdm(IProject inProject)
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                return;
            }

            isImportingConfigInPdm = true;
            try
            {
                string fileName = Path.GetFileNameWithoutExtension(DocumentEditBaseDocumentsUsingStore.Store.GetDocumentsUsingFilePath());
                IDocumentItem documentsUsingItem = GetDocumentsUsingDocumentItem(inProject, fileName);

                using (IPdmSequence pdmSequence = pdmClient.MakePdmSequence("DeleteDocumentsUsingInPdm"))
                {
                    if (documentsUsingItem != null)
                    {
                        pdmClient.Purge(documentsUsingItem, true, false);
                    }

                    pdmSequence.Terminate();
                }
            }
            catch
            {
                if (!SX.UI.Application.IsInTestMode)
                {
                    throw;
                }
            }
            finally
            {
                isImportingConfigInPdm = false;
            }
        }

        /// <summary>
        /// Matches on the localized item name against the file name without extension; exact,
        /// case-sensitive comparison; the first match wins.
        /// </summary>
        private static IDocumentItem GetDocumentsUsingDocumentItem(IProject inProject, string inDocumentsUsingFileName)
        {
            foreach (IDocumentItem documentItem in inProject.DocumentItems)
            {
                if (documentItem.GetLocalizedName() == inDocumentsUsingFileName)
                {
                    return documentItem;
                }
            }

            return null;
        }
        #endregion Config

        #region Themes
        /// <summary>
        /// Gets if the application is using the dark theme.
        /// </summary>
        public static bool IsUsingDarkTheme
        {
            get
            {
                // Before vault settings are loaded, the answer is computed live from the dialog
                // back colour: brightness below 0.3 counts as dark. After loading, the value
                // cached in InitializeThemes is used.
                if (!initializedOnPdmStarted)
                {
                    return ((System.Drawing.Color)Drawing.Colors.DialogBackColor).GetBrightness() < 0.3;
                }
                return isUsingDarkTheme;
            }
        }

        /// <summary>
        /// Theme set-up when the vault client starts: reset the theme folder, run the one-time
        /// migration, otherwise copy every theme stored in the user project into the workspace and
        /// reload. The finally block caches the dark-theme flag on every path that reaches the try,
        /// including failures.
        /// </summary>
        private static void InitializeThemes()
        {

            ThemeManager.ResetThemeFolder();

            // After a migration the vault themes are not fetched during this start.
            if (MigrateTheme())
            {
                return;
            }

            // Get Pdm Server. Null may be a result.
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                return;
            }

            IProject project = ((PdmResourceManager)ConfigurationManager.Current).SearchUserProject();
            if (project == null)
            {
                return;
            }

            try
            {
                List<string> themePaths = GetThemesFilePaths(project);
                if (themePaths.Count() == 0)
                {
                    return;
                }

                foreach (string path in themePaths)
                {
                    ThemeManager.CopyThemeFromWorkspace(path);
                }

                ThemeManager.GetThemes(); // get them in application folder and user
            }
            finally
            {
                isUsingDarkTheme = ((System.Drawing.Color)Drawing.Colors.DialogBackColor).GetBrightness() < 0.3;
            }
        }

        /// <summary>
        /// One-shot: the IsThemeMigrated flag is set after the first run whether or not an old
        /// theme was found, so later starts return false at once.
        /// </summary>
        private static bool MigrateTheme()
        {
            // Migration
            if (!Config.GetBoolValue(typeof(Application), "IsThemeMigrated", false))
            {
                Theme theme = ThemeManager.Migrate();

                if (theme != null)
                {
                    // The old per-renderer and colour settings are dropped only when an old theme
                    // was migrated, so they cannot override the new theme.
                    Config.UserConfigData.DeleteAll(typeof(Drawing.Renderer));
                    Config.UserConfigData.DeleteAll(typeof(ApplicationColors));
                    ThemeManager.SetCurrentTheme(theme); // Bool context not applied because of new dark theme.
                }
                else
                {
                    // set default theme
                    ThemeManager.SetCurrentTheme(null);
                }

                Config.SetBoolValue(typeof(Application), "IsThemeMigrated", true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same thread rule as DocumentsUsing_DocumentWriting: the sender must be the UserTheme
        /// being written, because it is cast without a check.
        /// </summary>
        private static void Theme_UserThemeWriting(object sender, EventArgs e)
        {
            if (Window != null && Window.IsHandleCreated && MainThread != Thread.CurrentThread)
            {
                Window.Invoke(new Action(
                    delegate ()
                    {
                        Application.WriteUserTheme((UserTheme)sender);
                    }
                    ));
            }
            else
            {
                Application.WriteUserTheme((UserTheme)sender);
            }
        }

        private static void WriteUserTheme(UserTheme inTheme)
        {
            if (!initializedOnPdmStarted)
            {
                return;
            }

            // Get Pdm Server. Null may be a result.
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                // Important to do nothing if there is no current Pdm server
                return;
            }

            try
            {
                IProject project = ((PdmResourceManager)ConfigurationManager.Current).SearchUserProject();
                if (project == null)
                {
                    return;
                }

                ImportThemeInPdm(project, inTheme.Filepath);
            }
            catch (UndoableException e)
            {
                Trace.WriteTimeAndLine("Failed to write user configuration into Pdm: " + e.ToString());
            }
        }

        internal static void DeleteUserTheme(UserTheme inTheme)
        {
            if (!initializedOnPdmStarted)
            {
                return;
            }

            // Get Pdm Server. Null may be a result.
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                // Important to do nothing if there is no current Pdm server
                return;
            }

            try
            {
                IProject project = ((PdmResourceManager)ConfigurationManager.Current).SearchUserProject();
                if (project == null)
                {
                    return;
                }

                DeleteThemeInPdm(project, inTheme.Filepath);
            }
            catch (UndoableException e)
            {
                Trace.WriteTimeAndLine("Failed to write user configuration into Pdm: " + e.ToString());
            }
        }

        /// <summary>
        /// Imports one theme file into the Themes folder of the user project. The folder is created
        /// on demand, and the theme is matched by file name without extension.
        /// </summary>
        private static void ImportThemeInPdm(IProject inProject, string inThemePath)
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                return;
            }

            isImportingConfigInPdm = true;
            try
            {
                string fileName = Path.GetFileNameWithoutExtension(inThemePath);
                IDocumentItem themeItem = GetThemeDocumentItem(inProject, fileName);

                using (IPdmSequence pdmSequence = pdmClient.MakePdmSequence("ImportThemeInPdm"))
                {
                    // Pdm Document Patch
                    // There is an existing INITIAL minor revision. Ignore it and delete it for a optimisation + import folder type doesn't work if item exists
                    if (themeItem != null && themeItem.GetLastValidMinorRevision().MinorRevisionId.MinorRevisionIndex == 32766)
                    {
                        pdmClient.Purge(themeItem, true, false);
                        themeItem = null;
                    }

                    if (themeItem != null)
                    {
                        pdmClient.ImportFileAsNewMinorRevision(themeItem, inThemePath, true);
                    }
                    else
                    {
                        // A new theme goes into the Themes folder, not the project root. Lookup in
                        // GetThemeDocumentItem searches only that folder.
                        themeItem = pdmClient.ImportFileWithoutConversion(GetOrCreateThemesFolder(inProject), inThemePath, true);
                    }

                    pdmSequence.Terminate();
                }
            }
            catch
            {
                if (!SX.UI.Application.IsInTestMode)
                {
                    throw;
                }
            }
            finally
            {
                isImportingConfigInPdm = false;
            }
        }
        private static void DeleteThemeInPdm(IProject inProject, string inThemePath)
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                return;
            }

            isImportingConfigInPdm = true;
            try
            {
                string fileName = Path.GetFileNameWithoutExtension(inThemePath);
                IDocumentItem themeItem = GetThemeDocumentItem(inProject, fileName);

                using (IPdmSequence pdmSequence = pdmClient.MakePdmSequence("DeleteThemeInPdm"))
                {
                    if (themeItem != null)
                    {
                        pdmClient.Purge(themeItem, true, false);
                    }

                    pdmSequence.Terminate();
                }
            }
            catch
            {
                if (!SX.UI.Application.IsInTestMode)
                {
                    throw;
                }
            }
            finally
            {
                isImportingConfigInPdm = false;
            }
        }

        /// <summary>
        /// Creating the Themes folder is a side effect of this lookup, even when only a delete was
        /// asked for.
        /// </summary>
        private static IDocumentItem GetThemeDocumentItem(IProject inProject, string inThemeFileName)
        {
            IFolder themeFolder = GetOrCreateThemesFolder(inProject);
            foreach (IDocumentItem documentItem in themeFolder.DocumentItems)
            {
                if (documentItem.GetLocalizedName() == inThemeFileName)
                {
                    return documentItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Folder names are compared with ordinal, case-sensitive Equals, so a folder named
        /// "themes" is not reused and a second "Themes" folder is added.
        /// </summary>
        private static IFolder GetOrCreateThemesFolder(IProject inProject)
        {
            string themeFolderName = "Themes";
            bool found = false;
            IFolder themeFolder = null;
            foreach (IFolder folder in inProject.Folders)
            {
                if (folder.GetName().Equals(themeFolderName))
                {
                    found = true;
                    themeFolder = folder;
                    break;
                }
            }

            if (!found)
            {
                themeFolder = inProject.AddFolder(new SX.Globalization.LocalizableString(themeFolderName), false);
            }

            return themeFolder;
        }

        /// <summary>
        /// Gets all the themes in the Pdm
        /// </summary>
        private static List<string> GetThemesFilePaths(IProject inProject)
        {
            // A theme whose item has no valid minor revision is skipped. The other paths are
            // whatever EnsureFileIsAvailable returns.
            List<string> themePaths = new List<string>();

            IFolder themesProjectFolder = GetOrCreateThemesFolder(inProject);

            foreach (IDocumentItem documentItem in themesProjectFolder.DocumentItems)
            {
                // get last valid
                IDocumentMinorRevision @lastMinorRevision = documentItem.GetLastValidMinorRevision();

                if (@lastMinorRevision != null)
                {
                    themePaths.Add(@lastMinorRevision.EnsureFileIsAvailable());
                }

            }
            return themePaths;
        }

        /// <summary>
        /// For the performance mode, delete all the custom user themes.
        /// </summary>
        internal static void DeleteAllUserThemes()
        {
            if (!initializedOnPdmStarted)
            {
                return;
            }

            // Get Pdm Server. Null may be a result.
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                // Important to do nothing if there is no current Pdm server
                return;
            }

            try
            {
                IProject project = ((PdmResourceManager)ConfigurationManager.Current).SearchUserProject();
                if (project == null)
                {
                    return;
                }

                IFolder themesProjectFolder = GetOrCreateThemesFolder(project);
                // GetOrCreateThemesFolder creates the folder when it is missing, so this guard
                // only covers a null returned by AddFolder.
                if(themesProjectFolder == null)
                {
                    return;
                }

                using (IPdmSequence pdmSequence = pdmClient.MakePdmSequence("DeleteThemeInPdm"))
                {
                    foreach (IDocumentItem themeItem in themesProjectFolder.DocumentItems)
                    {
                        if (themeItem != null)
                        {
                            pdmClient.Purge(themeItem, true, false);
                        }
                    }

                    pdmSequence.Terminate();
                }
            }
            catch (UndoableException e)
            {
                Trace.WriteTimeAndLine("Failed to write user configuration into Pdm: " + e.ToString());
            }
        }

        #endregion Themes

        #region Configuration
        /// <summary>
        /// Gets or sets if the Pdm client is restarted after a merge.
        /// </summary>
        public static bool RestartsForConfig
        {
            // Always false when no application name has been set, whatever was assigned.
            get
            {
                if (SX.UI.Application.Name == null)
                {
                    // In case of a local Report
                    return false;
                }
                return restartsForConfig;
            }
            set
            {
                restartsForConfig = value;
            }
        }

        /// <summary>
        /// Gets if the company or user configuration is being imported (written) in Pdm now.
        /// </summary>
        public static bool IsImportingConfigInPdm
        {
            get
            {
                return isImportingConfigInPdm;
            }
        }

        /// <summary>
        /// Writes the company settings into the company project, not the user project. Unlike the
        /// user path, it is not marshalled to the UI thread.
        /// </summary>
        private static void Config_CompanyConfigurationWriting(object sender, EventArgs e)
        {
            if(!initializedOnPdmStarted)
            {
                return;
            }

            // Get Pdm Server. Null may be a result.
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                // Important to do nothing if there is no current Pdm server
                return;
            }

            try
            {
                IProject project = ((PdmResourceManager)ConfigurationManager.Current).SearchCompanyProject();
                if (project == null)
                {
                    return;
                }

                ImportConfigInPdm(project, Config.CompanyConfigPath, Config.CompanyConfigData);
            }
            catch (UndoableException lException)
            {
                Trace.WriteTimeAndLine("Failed to write company configuration into Pdm: " + lException.ToString());
            }
        }

        private static void Config_UserConfigurationWriting(object sender, EventArgs e)
        {
            if (Window != null && Window.IsHandleCreated && MainThread != Thread.CurrentThread)
            {
                Window.Invoke(new Action(
                    delegate ()
                    {
                        Application.WriteUserConfiguration();
                    }
                ));
            }
            else
            {
                Application.WriteUserConfiguration();
            }
        }

        private static void WriteUserConfiguration()
        {
            if (!initializedOnPdmStarted)
            {
                return;
            }

            // Get Pdm Server. Null may be a result.
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                // Important to do nothing if there is no current Pdm server
                return;
            }

            try
            {
                IProject project = ((PdmResourceManager)ConfigurationManager.Current).SearchUserProject();
                if (project == null)
                {
                    return;
                }

                ImportConfigInPdm(project, Config.UserConfigPath, Config.UserConfigData);
            }
            catch (UndoableException e)
            {
                Trace.WriteTimeAndLine("Failed to write user configuration into Pdm: " + e.ToString());
            }
        }

        /// <summary>
        /// Writes the settings to a temporary file named after the settings file plus the vault
        /// signature and account, imports it and checks it in under the original name. Example: a
        /// settings path C:\x\Config.ConfigData with signature S and account A gives
        /// C:\x\Config.S.A.xml.
        /// </summary>
        private static void ImportConfigInPdm(IProject inProject, string inConfigPath, ConfigData inConfigData)
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                return;
            }

            string configFileName = Path.GetFileNameWithoutExtension(inConfigPath);
            string configDirectory = Path.GetDirectoryName(inConfigPath);
            string path = configDirectory + "\\" + configFileName + "." + pdmClient.Signature + "." + pdmClient.UserAccountId + ".xml";
            // If Write produced no file there is nothing to import, and the vault is left
            // untouched.
            inConfigData.Write(path);

            if (!File.Exists(path))
            {
                return;
            }

            isImportingConfigInPdm = true;
            try
            {
                IDocumentItem configItem = GetConfigDocumentItem(inProject, configFileName);

                using (IPdmSequence pdmSequence = pdmClient.MakePdmSequence("ImportConfigInPdm"))
                {
                    // Pdm Document Patch
                    // There is an existing INITIAL minor revision. Ignore it and delete it for a optimisation + import folder type doesn't work if item exists
                    if(configItem != null && configItem.GetLastValidMinorRevision().MinorRevisionId.MinorRevisionIndex == 32766)
                    {
                        pdmClient.Purge(configItem, true, false);
                        configItem = null;
                    }

                    if (configItem != null)
                    {
                        // Here no check-in is asked of the import (null), unlike
                        // the theme and recent-document imports, followed by an explicit check-in.
                        pdmClient.ImportFileAsNewMinorRevision(configItem, path, null);
                    }
                    else
                    {
                        configItem = pdmClient.ImportFileWithoutConversion(inProject, path, null);
                    }

                    if (configItem != null)
                    {
                        // The item is renamed to the settings file name so GetConfigDocumentItem
                        // finds it on the next start.
                        configItem.SetEditedString(configFileName);
                        pdmClient.CheckIn(configItem, false, false, false);
                    }

                    pdmSequence.Terminate();
                }
            }
            catch
            {
                if (!SX.UI.Application.IsInTestMode)
                {
                    throw;
                }
            }
            finally
            {
                isImportingConfigInPdm = false;
            }


            // delete the temporary file
            File.Delete(path);
        }

        /// <summary>
        /// On client start, loads user and company settings from the vault, marks vault syncing as
        /// ready, then loads themes and recent documents. A restart is scheduled on idle when
        /// loaded settings differ from those in memory.
        /// </summary>
        private static void PdmClientStore_CurrentPdmClientStarted(object sender, EventArgs e)
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                return;
            }

            try
            {
                // The built-in administrator account keeps local settings; initializedOnPdmStarted
                // stays false, so nothing is written back for it either.
                if (pdmClient.UserAccountId.Equals("$zalsaniaadministrator", StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                IProject project = ((PdmResourceManager)ConfigurationManager.Current).SearchUserProject();
                if (project == null)
                {
                    return;
                }

                bool modifiedConfig = false;
                string filePath = GetConfigFilePath(project, "Config.ConfigData");
                if (!string.IsNullOrEmpty(filePath))
                {
                    string lastPdmSignatureValue = Config.GetStringValue(typeof(Application), "LastPdmSignature", string.Empty);
                    string lastPdmLoginValue = Config.GetStringValue(typeof(Application), "LastPdmLogin", string.Empty);

                    // The vault copy of user settings replaces the local settings only when the
                    // vault connection or login differs from the last one saved at client stop.
                    // Otherwise the local settings are kept.
                    if (pdmClient.Signature != lastPdmSignatureValue || pdmClient.UserAccountId != lastPdmLoginValue)
                    {
                        modifiedConfig = true;
                        restartMessage = Resources.Manager.GetString("Restarting the application is required after changing Pdm connection or login to load the corresponding configuration.");
                    }
                    if(modifiedConfig)
                    {
                        try
                        {
                            Config.UserConfigData = ConfigData.Read(filePath);
                        }
                        catch
                        {
                            IDocumentItem item = GetConfigDocumentItem(project, "Config.ConfigData");
                            if (item != null)
                            {
                                pdmClient.Purge(item, true, false);
                            }
                            Reporting.ReportInformation(InternalResources.Manager.GetString("The application configuration was invalid. Configuration has been reset."));
                            Config.UserConfigData = new ConfigData();
                        }
                    }
                }

                // Company Config
                IProject companyProject = ((PdmResourceManager)ConfigurationManager.Current).SearchCompanyProject();
                if (companyProject != null)
                {
                    string filePath2 = GetConfigFilePath(companyProject, "Config.CompanyConfigData");
                    if (!string.IsNullOrEmpty(filePath2))
                    {
                        // Company settings are always read when present. A merge that changes the
                        // user settings also asks for a restart and overrides the earlier restart
                        // message.
                        Config.CompanyConfigData = ConfigData.Read(filePath2);
                        if(Config.MergeCompanyAndUserConfig())
                        {
                            modifiedConfig = true;
                            restartMessage = Resources.Manager.GetString("A merge between the company configuration and your user configuration has been done. Restartin" +
                                "g the application is required to reload it.");
                        }
                    }
                }

                // Must be set before InitializeThemes and InitializeDocumentsUsing: their loads
                // can raise writing events, and the write methods return early while this is
                // false.
                initializedOnPdmStarted = true;
                InitializeThemes();
                InitializeDocumentsUsing();

                if (modifiedConfig && RestartsForConfig)
                {
                    // Deferred to idle so the restart prompt is not shown from inside the client
                    // start event.
                    SForms.Application.Idle += Application_IdleForRestartConfig;
                }
            }
            catch (UndoableException exception)
            {
                Trace.WriteTimeAndLine("Failed to read configuration from Pdm: " + exception.ToString());
            }
        }

        /// <summary>
        /// Unsubscribes first so the restart prompt is shown once, even if a later idle fires while
        /// the message box is up.
        /// </summary>
        private static void Application_IdleForRestartConfig(object sender, EventArgs e)
        {
            SForms.Application.Idle -= Application_IdleForRestartConfig;

            // Not delayable: the user is told and only offered OK.
            Application.Restart(restartMessage, false);
        }

        /// <summary>
        /// Saves the connection signature and login that the next start compares against, and
        /// flushes recent documents. Afterwards further vault writes are blocked until the next
        /// start.
        /// </summary>
        private static void PdmClientStore_CurrentPdmClientStopping(object sender, EventArgs e)
        {
            if (!initializedOnPdmStarted)
            {
                return;
            }

            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || pdmClient is PdmDummyClient)
            {
                return;
            }

            try
            {
                Config.SetStringValue(typeof(Application), "LastPdmSignature", string.Empty, pdmClient.Signature, false, true);
                Config.SetStringValue(typeof(Application), "LastPdmLogin", string.Empty, pdmClient.UserAccountId, false, true);
                Config.Write();
                DocumentEditBaseDocumentsUsingStore.Store.NotifySave();
                initializedOnPdmStarted = false;
            }
            catch (UndoableException exception)
            {
                Trace.WriteTimeAndLine("Failed to write login configuration: " + exception.ToString());
            }
        }

        /// <summary>
        /// Null when the item or a valid revision is missing. Otherwise it is the local path of the
        /// last valid revision, fetched if needed.
        /// </summary>
        private static string GetConfigFilePath(IProject inProject, string inConfigFileName)
        {
            IDocumentItem configItem = GetConfigDocumentItem(inProject, inConfigFileName);
            if (configItem == null)
            {
                return null;
            }

            IDocumentMinorRevision documentMinorRevision = configItem.GetLastValidMinorRevision();
            if (documentMinorRevision == null)
            {
                return null;
            }

            return documentMinorRevision.EnsureFileIsAvailable();
        }

        private static IDocumentItem GetConfigDocumentItem(IProject inProject, string inConfigFileName)
        {
            foreach (IDocumentItem documentItem in inProject.DocumentItems)
            {
                if (documentItem.GetLocalizedName() == inConfigFileName)
                {
                    return documentItem;
                }
            }

            return null;
        }
        #endregion Configuration

        #region Events

        /// <summary>
        /// Event raised when ActiveCommand changes.
        /// </summary>
        public static event EventHandler ActiveCommandChanged;

        /// <summary>
        /// Event raised when ActiveContextGroup changes.
        /// </summary>
        public static event EventHandler ActiveMenuContextGroupChanged;

        /// <summary>
        /// Event raised when a key which is connected to command application is pressed but no command uses it.
        /// </summary>
        public static event KeyEventHandler UnprocessedKeyPressed;

        /// <summary>
        /// Event raised when an error report custom header message is need (at least once).
        /// </summary>
        public static event CustomHeaderMessageEventHandler GettingErrorReportCustomHeaderMessage;

        internal static event EventHandler IsStartedChanged;

        internal static event UnhandledExceptionThrownEventHandler UnhandledExceptionThrown;

        #endregion Events

        #region Properties

        /// <summary>
        /// Indicates if an unhandled exception is currently being processed.
        /// </summary>
        public static bool IsProcessingAnUnhandledException
        {
            get
            {
                return isProcessingAnUnhandledException;
            }
        }

        /// <summary>
        /// Gets the flag indicating that the application is launched in DALTEFEN mode.
        /// Make the application stop running in case of an exception in DALTEFEN mode as the applicative code may use the Core
        /// in a loop and spam too many error messages on a DALTEFEN server.
        /// </summary>
        public static bool IsInDaltefenMode
        {
            get
            {
                return isInDaltefenMode;
            }
        }

        /// <summary>
        /// Returns the Zalsania application return code.
        /// It can specify the reason why the application terminated.
        /// </summary>
        public static ApplicationReturnCode ReturnCode
        {
            get { return returnCode; }
            set { returnCode = value; }
        }

        /// <summary>
        /// Assigning the same instance again is a no-op.
        /// </summary>
        internal static SX.Protection.Cls.User.User ConnectedUser
        {
            get
            {
                return connectedUser;
            }
            set
            {
                if (connectedUser == value)
                {
                    return;
                }
                connectedUser = value;
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Runs on first use of the class. It registers the built-in command-line switches ahead of
        /// any handlers added later and hooks process-wide events that stay subscribed for the
        /// process lifetime.
        /// </summary>
        static Application()
        {
            font = SystemInformation.MenuFont;

            // Declare the application command line arguments
            commandLineHandlers.Add(new DeclaringCommandLineEventHandler(Application_DeclaringCommandLine), new ParsingCommandLineEventHandler(Application_ParsingCommandLine));

            Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
            Command.ActiveCommandChanged += new EventHandler(Command_ActiveCommandChanged);
            DocumentStore.DocumentClosing += new DocumentStore.DocumentClosingEventHandler(DocumentStore_DocumentClosing);
            // Application_Idle unsubscribes itself, so the start sequence runs on the first idle
            // only.
            SForms.Application.Idle += new EventHandler(Application_Idle);
            SForms.Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
        }

        #endregion Constructor

        #region Application Level Properties

        /// <summary>
        /// Gets the company name of this application.
        /// </summary>
        public static string CompanyName
        {
            get
            {
                return SX.UI.Application.CompanyName;
            }
        }

        /// <summary>
        /// Gets the name of this application.
        /// </summary>
        public static string Name
        {
            get
            {
                return SX.UI.Application.Name;
            }
        }

        /// <summary>
        /// Gets the full name of this application. It contains development state if there is one or if it has been asked to not hide it in commands
        /// (See SX.Version, SX.Command.ShowsDevelopmentState, SX.Application.IsSilent).
        /// </summary>
        public static string FullName
        {
            get
            {
                // The version and iteration are appended only on non-release builds when
                // development state is shown. Switch /r turns that display off.
                if (SX.Version.IsCurrentRelease || !Command.ShowsDevelopmentState)
                {
                    return fullName;
                }

                return fullName + " (" + SX.Version.Current.GetReadableString() + "-" + SX.Version.CurrentIterationName + ")";
            }
        }

        /// <summary>
        /// Gets the icon of this application.
        /// </summary>
        public static Icon Icon
        {
            get
            {
                return icon;
            }
        }

        /// <summary>
        /// Gets the menu font of this application.
        /// </summary>
        public static Font Font
        {
            get
            {
                return font;
            }
        }

        /// <summary>
        /// Gets the application window.
        /// </summary>
        public static ApplicationWindow Window
        {
            get
            {
                return window;
            }
            internal set
            {
                window = value;
            }
        }

        /// <summary>
        /// Gets or sets if the application command layer has been started.
        /// </summary>.
        public static bool IsStarted
        {
            get
            {
                return SX.UI.Application.IsStarted;
            }
            private set
            {
                SX.UI.Application.IsStarted = value;
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating if the DialogPane docked content is shown on document window.
        /// </summary>
        public static bool IsDialogPaneOnDocument
        {
            get
            {
                return dialogPaneOnDocument;
            }

            internal set
            {
                dialogPaneOnDocument = value;
            }
        }

        /// <summary>
        /// Gets or sets the ribbon active context group.
        /// </summary>
        public static ContextGroup ActiveMenuContextGroup
        {
            get
            {
                return activeMenuContextGroup;
            }

            set
            {
                // Setting the same group again does nothing and raises no event.
                if (activeMenuContextGroup == value)
                {
                    return;
                }

                // Update active context group
                activeMenuContextGroup = value;

                // Apply context group
                if (Window == null)
                {
                    // Checked after the field is updated, so a throw here still leaves the new
                    // group stored.
                    throw new Exception("No application window available.");
                }

                Window.InnerRibbonControl.ActivateContextGroup(value);

                // restart proposals if document context changes : some commands may be disabled or enabled by context
                CommandPredictionManager.PredictCommandsAtNeutralPoint(CurrentDocument?.UserInterface);

                // Fire event
                if (ActiveMenuContextGroupChanged != null)
                {
                    ActiveMenuContextGroupChanged(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the active context key of the ribbon control.
        /// </summary>
        public static string ActiveMenuContextKey
        {
            get
            {
                if (Window == null)
                {
                    return null;
                }

                return Window.ActiveMenuContextKey;
            }

            set
            {
                if (Window == null)
                {
                    throw new Exception("No application window available.");
                }

                Window.ActiveMenuContextKey = value;
            }
        }

        /// <summary>
        /// Gets the active sub-context key of the ribbon control.
        /// </summary>
        public static string ActiveMenuSubContextKey
        {
            get
            {
                if (Window == null)
                {
                    return null;
                }

                return Window.ActiveMenuSubContextKey;
            }

            set
            {
                if (Window == null)
                {
                    throw new Exception("No application window available.");
                }

                Window.ActiveMenuSubContextKey = value;
            }
        }

        /// <summary>
        /// Gets the active command.
        /// </summary>
        public static Command ActiveCommand
        {
            get
            {
                return Command.ActiveCommand;
            }
        }

        /// <summary>
        /// Gets the active Dialog if one or two commands are currently running.
        /// </summary>
        public static Dialog ActiveDialog
        {
            // Walks from the active command down its chain of suspended commands and returns the
            // first dialog found, so a nested command's dialog wins over its suspender's.
            get
            {
                Command com = ActiveCommand;

                if (com == null)
                {
                    return null;
                }

                for (Command command = com; command != null; command = command.SuspendedCommand)
                {
                    if (command != null)
                    {
                        if (command.ActiveDialog != null)
                        {
                            return command.ActiveDialog;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the active undo dialog among the active commands
        /// </summary>
		public static Dialog ActiveUndoDialog
        {
            get
            {
                Command com = ActiveCommand;

                if (com == null)
                {
                    return null;
                }

                for (Command command = com; command != null; command = command.SuspendedCommand)
                {
                    if (command != null)
                    {
                        if (command.ActiveUndoDialog != null)
                        {
                            return command.ActiveUndoDialog;
                        }
                    }
                }


                return null;
            }
        }

        /// <summary>
        /// Gets the active command on document.
        /// </summary>
        public static Dialog ActiveDocumentDialog
        {
            get
            {
                Dialog dialog = ActiveDialog;
                if (dialog == null)
                {
                    return null;
                }

                if (dialog.Document != null)
                {
                    return dialog;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the text prompt.
        /// </summary>
        public static string Prompt
        {
            get
            {
                if (Window == null)
                {
                    return null;
                }

                return Window.Prompt;
            }

            set
            {
                if (Window == null)
                {
                    throw new Exception("No application window available.");
                }

                Window.Prompt = value;
            }
        }

        /// <summary>
        /// Gets or sets the default status strip text.
        /// If no text has been set with StatusStrip.SetText or if SetText has been called with an empty string,
        /// this value is returned by <see cref="ApplicationWindow">ApplicationWindow's</see> StatusStrip.Text
        /// and shown in status strip.
        /// </summary>
        public static string DefaultStatusText
        {
            get
            {
                if (Window == null)
                {
                    return null;
                }

                return Window.StatusStrip.DefaultText;
            }

            set
            {
                if (Window == null)
                {
                    throw new Exception("No application window available.");
                }

                Window.StatusStrip.DefaultText = value;
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating if preview is to be shown or not.
        /// </summary>
        public static bool ShowsPreview
        {
            // Read from Config lazily on first access. The setter persists with default true.
            get
            {
                if (showsPreview == null)
                {
                    showsPreview = Config.GetBoolValue(typeof(Application), "ShowsPreview", true);
                }
                return showsPreview.Value;
            }
            internal set
            {
                // Comparison with a nullable: before the first read, the cache is null, so every
                // value is applied and saved.
                if (showsPreview == value)
                {
                    return;
                }

                showsPreview = value;

                if (Application.ActiveDialog != null)
                {
                    Application.ActiveDialog.UpdatePreview();

                    if (Application.ActiveDialog.Parent is DialogPaneContainer)
                    {
                        ((DialogPaneContainer)Application.ActiveDialog.Parent).DialogToolStrip.UpdateStates(true);
                    }

                    if (Application.ActiveDialog.Parent is DialogBoxContainer)
                    {
                        ((DialogBoxContainer)Application.ActiveDialog.Parent).DialogToolStrip.UpdateStates(true);
                    }
                }

                // save setting
                Config.SetBoolValue(typeof(Application), "ShowsPreview", true, value);
            }
        }

        internal static System.Collections.Generic.IEnumerable<Action> StartActions
        {
            get
            {
                return startActions;
            }
        }

        internal static int StartActionsCount
        {
            get
            {
                return startActions.Count;
            }
        }

        #endregion Application Level Properties

        #region Application Level

        /// <summary>
        /// Adds documentation prefixes access for Help menu.
        /// </summary>
        /// <param name="inPrefixes">Documentation access prefixes.</param>
        public static void AddDocumentationPrefixes(List<string> inPrefixes)
        {
            // Prefixes are added only if not already present, so repeated registration does not
            // duplicate Help entries.
            externalDocumentationPrefixes.AddIfNewRange(inPrefixes);
        }

        /// <summary>
        /// Gets documentation prefixes.
        /// </summary>
        public static List<string> GetDocumentationPrefixes()
        {
            List<string> outDocumentationPrefixes = new List<string>();

            // The main prefix comes first, followed by external and then factory-provided
            // prefixes. It is added even when null if Initialize was never called.
            outDocumentationPrefixes.Add(mainDocumentationPrefix);
            outDocumentationPrefixes.AddIfNewRange(externalDocumentationPrefixes);
            // Add document window factories provided prefixes
            foreach (DocumentWindowFactory documentWindowFactory in DocumentWindowFactoryStore.Factories)
            {
                List<string> documentWindowFactoryPrefixes = documentWindowFactory.GetDocumentationPrefixes();
                if (documentWindowFactoryPrefixes != null)
                {
                    outDocumentationPrefixes.AddIfNewRange(documentWindowFactoryPrefixes);
                }
            }

            return outDocumentationPrefixes;
        }

        #endregion Application Level

        #region Initialization

        /// <summary>
        /// Returns the main thread of the application.
        /// </summary>
        public static Thread MainThread
        {
            get
            {
                return mainThread;
            }
        }

        /// <summary>
        /// Gets the application main documentation prefix.
        /// </summary>
        public static string MainDocumentationPrefix
        {
            get
            {
                return mainDocumentationPrefix;
            }
        }

        /// <summary>
        /// Gets the operating system UI culture.
        /// </summary>
        [Obsolete("This property is obsolete. Use ZalsaNia.Kernel.SX.Globalization.CultureInfo.OperatingSystemUICulture instead.", false)]
        public static CultureInfo OperatingSystemUICulture
        {
            get
            {
                return SX.Globalization.CultureInfo.OperatingSystemUICulture;
            }
        }

        /// <summary>
        /// Initialize an application without icon nor documentation. inName must be unique on the machine and can't contain any space nor dot.
        /// </summary>
        public static void Initialize(string inCompanyName, string inName)
        {
            Initialize(inCompanyName, inName, inName + " " + SX.Version.Current.Major, null, null, VersionState.Gold, 0, null, false);
        }

        /// <summary>
        /// Initialize the application. inName must be unique on the machine and can't contain any space nor dot.
        /// </summary>
        public static void Initialize(string inCompanyName, string inName, Icon inIcon, string inMainHelpName)
        {
            // The full name becomes the name plus the major version, for example "Zalsania" with
            // major 12 gives "Zalsania 12".
            Initialize(inCompanyName, inName, inName + " " + SX.Version.Current.Major, inIcon, null, VersionState.Gold, 0, inMainHelpName, false);
        }

        /// <summary>
        /// Initialize the application. inName must be unique on the machine and can't contain any space nor dot.
        /// </summary>
        public static void Initialize(string inCompanyName, string inName, Icon inIcon, string inMainHelpName, bool inIsDesign)
        {
            Initialize(inCompanyName, inName, inName + " " + SX.Version.Current.Major, inIcon, null, VersionState.Gold, 0, inMainHelpName, inIsDesign);
        }

        /// <summary>
        /// Initialize the application.
        /// </summary>
        public static void Initialize(string inCompanyName, string inName, string inFullName, Icon inIcon, string inVersionString, VersionState inVersionState, VersionIteration inVersionIteration, string inMainDocumentationPrefix)
        {
            Initialize(inCompanyName, inName, inFullName, inIcon, inVersionString, inVersionState, inVersionIteration, inMainDocumentationPrefix, false);
        }

        /// <summary>
        /// Initialize the application.
        /// </summary>
        public static void Initialize(string inCompanyName, string inName, string inFullName, Icon inIcon, string inVersionString, VersionState inVersionState, VersionIteration inVersionIteration, string inMainDocumentationPrefix, bool inIsDesign)
        {
            ApplicationParameters lParameters = new ApplicationParameters();
            lParameters.CompanyName = inCompanyName;
            lParameters.Name = inName;
            lParameters.FullName = inFullName;
            lParameters.Icon = inIcon;
            lParameters.VersionString = inVersionString;
            lParameters.VersionState = inVersionState;
            lParameters.VersionIteration = inVersionIteration;
            lParameters.MainDocumentationPrefix = inMainDocumentationPrefix;
            lParameters.IsDesign = inIsDesign;

            Initialize(lParameters);
        }

        /// <summary>
        /// Initialize an application in design mode, given the parameters.
        /// </summary>
        /// <param name="inParameters">The parameters to use for intializaition.</param>
        public static void Initialize(ApplicationParameters inParameters)
        {
            #region Exception Handling and Log File Management

            // Manage unhandled exceptions
            // When PDM Server is running in other mode than ZalsaNia'Store Server, we need full use of exceptions to detect locks, etc.
            if (PdmClientStore.ClientMode != PdmClientMode.PdmStoreServer && PdmClientStore.ClientMode != PdmClientMode.PdmStoreServerService)
            {
                SForms.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                SForms.Application.ThreadException += Application_ThreadException;
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

#pragma warning disable CS0618 // Type or member is obsolete
                AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;
#pragma warning restore CS0618 // Type or member is obsolete
            }

            // Reroute localization folders seach
            SX.UI.Application.RerouteLocalizationFoldersSearch();

            // Stop catching exceptions on thread exit so that odd exceptions are not "catched"
            SForms.Application.ThreadExit += Application_ThreadExit;

            // Handle ui thread starts to monitor modality states.
            SForms.Application.EnterThreadModal += Application_EnterThreadModal;
            SForms.Application.LeaveThreadModal += Application_LeaveThreadModal;

            #endregion Exception Handling and Log File Management

            #region Application Level

            SX.Version.SetCurrent(inParameters.VersionString, inParameters.VersionState, inParameters.VersionIteration);
            if (!inParameters.VersionHost.IsEmpty)
            {
                SX.Version.SetHost(inParameters.VersionHost.ToString());
            }

            SX.UI.Application.IsDesignApplication = inParameters.IsDesign;

            SX.UI.Application.CompanyName = inParameters.CompanyName;
            SX.UI.Application.Name = inParameters.Name;

            fullName = inParameters.FullName;
            icon = inParameters.Icon;

            // A value such as "Manual.chm" is rejected; only a bare prefix such as "Manual" is
            // accepted.
            if (!string.IsNullOrEmpty(Path.GetExtension(inParameters.MainDocumentationPrefix)))
            {
                throw new ArgumentException("inMainDocumentationPrefix must be a prefix and not contain any file extension.");
            }
            mainDocumentationPrefix = inParameters.MainDocumentationPrefix;

            // Main thread is the current thread :
            mainThread = Thread.CurrentThread;

            #endregion Application Level

            #region Pdm Configuration

            if (inParameters.WritesConfigurationToPdm)
            {
                // Precautions when loading the configuration
                Config.CompanyConfigurationWriting += new EventHandler(Config_CompanyConfigurationWriting);
                Config.UserConfigurationWriting += new EventHandler(Config_UserConfigurationWriting);
                UserTheme.UserThemeWriting += new EventHandler(Theme_UserThemeWriting);
                DocumentEditBaseDocumentsUsingStore.DocumentsUsingWriting += new EventHandler(DocumentsUsing_DocumentWriting);
            }

            PdmClientStore.CurrentPdmClientStarted += new EventHandler(PdmClientStore_CurrentPdmClientStarted);
            PdmClientStore.CurrentPdmClientStopping += new EventHandler(PdmClientStore_CurrentPdmClientStopping);

            #endregion Pdm Configuration

            #region Language

            // store operating system language
            SX.Globalization.CultureInfo.OperatingSystemUICulture = Thread.CurrentThread.CurrentUICulture;

            // get the application language
            string applicationCulture = Config.GetStringValue(typeof(Application), "CurrentUICulture", string.Empty);

            if (applicationCulture.Equals(SignalingCulture, StringComparison.InvariantCulture))
            {
                applicationCulture = "ja-JP";
                Config.DeleteValue(typeof(Application), "CurrentUICulture");
            }

            CultureInfo culture;
            // If no language, deduce the culture for the operating system
            if (string.IsNullOrEmpty(applicationCulture))
            {
                culture = SX.Globalization.CultureInfo.OperatingSystemUICulture;
            }
            else
            {
                // set application culture to the application culture
                culture = new CultureInfo(applicationCulture);
            }

            // set current culture
            SetCurrentCulture(culture);

            #endregion Language

        }

        /// <summary>
        /// Sets the current culture to the application culture.
        /// </summary>
        public static void SetCurrentCulture(CultureInfo inCulture)
        {
            SX.Globalization.CultureInfoList cultureInfos = SX.Globalization.CultureInfo.GetInstalledCultures();
            CultureInfo culture = cultureInfos.SearchApplicationCulture(inCulture);
            // set thread culture
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }

        /// <summary>
        /// Puts an action ahead of all actions added through AddStartAction.
        /// </summary>
        internal static void InsertFirstStartAction(Action inAction)
        {
            startActions.Insert(0, inAction);
        }

        #endregion Initialization

        #region Method

        /// <summary>
        /// Adds a delegate to launch at the start of the application.
        /// </summary>
        /// <param name="inAction">Delegate to call.</param>
        public static void AddStartAction(Action inAction)
        {
            startActions.Add(inAction);
        }

        /// <summary>
        /// Cancels all running commands.
        /// </summary>
        /// <returns>Returns true if all commands have been canceled.</returns>
        internal static bool CancelCommands()
        {
            while (ActiveCommand != null)
            {
                Command oldActiveCommand = ActiveCommand;

                // Asks the application to cancel the command
                ActiveCommand.NotifyCancel();

                // Handle case where inner command hanged on something
                if (ActiveCommand == oldActiveCommand)
                {
                    Trace.WriteTimeAndLine("Unable to cancel active command: " + ActiveCommand?.ToString());
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Manages the form message loop, in a protected mode. This method catches the re-entrance
        /// and thus protect the caller from re-entrance aknowledgments.
        /// </summary>
        /// <returns>True if a specific "control" event has been intercepted.</returns>
        public static bool DoEventsAndLockUI()
        {
            return Application.DoEventsAndLockUI(Messages.Default);
        }

        /// <summary>
        /// Manages the form message loop, in a protected mode. This method catches the re-entrance
        /// and protects the caller from re-entrance aknowledgments.
        /// </summary>
        /// <param name="inAllowedMessages">List of messages that can be intercepted.</param>
        /// <returns>True if a specific "control" event has been intercepted.</returns>
        public static bool DoEventsAndLockUI(Messages inAllowedMessages)
        {
            bool lKeyPressed;
            return Application.DoEventsAndLockUI(inAllowedMessages, Keys.None, out lKeyPressed);
        }

        /// <summary>
        /// Pumps pending messages without letting the user act: mouse and key input are eaten
        /// unless allowed, and system-command, close and quit messages are never dispatched.
        /// Returns true when a left click or key-down was seen. Re-entrant calls return false at
        /// once.
        /// </summary>
        internal static bool DoEventsAndLockUI(Messages inAllowedMessages, Keys inKeyPressedToCheck, out bool outKeyPressed)
        {
            outKeyPressed = false;

            // If we are already in a DoEventsAndLockUI, exits the method but acknwoledge the current state:
            if (isDoingEventsAndLockUI)
            {
                return false;
            }

            // Sets the flag and initialize some other internal properties
            isDoingEventsAndLockUI = true;
            allowedMessagesInDoEventsAndLockUI = inAllowedMessages;
            bool lControlKeys = false;

            try
            {
                // Declare the structure
                MSG lMessage = new MSG();

                // Declare the allowed intervals here
                uint lInterval = 15;
                uint lPostInterval = ((int)inAllowedMessages & 1) != 0 ? lInterval : lInterval - 1;
                while (User32.PeekMessage(ref lMessage, IntPtr.Zero, 3, lPostInterval, 1) || User32.PeekMessage(ref lMessage, IntPtr.Zero, lInterval + 1, UInt32.MaxValue, 1))
                {
                    messageProcessedByDoEventsAndLockUI = lMessage.message;

                    // Interpret mouse messages
                    if (((int)inAllowedMessages & 2) == 0)
                    {
                        // Mouse messages (0x0200..0x020D) and non-client mouse messages (0xA0..0xAC)
                        if ((lMessage.message >= 0x0200 && lMessage.message <= 0x020D) || (lMessage.message >= 0xA0 && lMessage.message <= 0xAC))
                        {
                            // A click on the status-strip cancel area is still dispatched, so the
                            // user can stop a long operation during the lock, and its screen
                            // position is exposed while it is handled.
                            if (window != null && window.ProcessMouseOnStatusStripCancel(new Point(lMessage.pt_x, lMessage.pt_y)))
                            {
                                positionOfMessageProcessedByDoEventsAndLockUI = new Point(lMessage.pt_x, lMessage.pt_y);
                                User32.TranslateMessage(ref lMessage);
                                User32.DispatchMessage(ref lMessage);
                                continue;
                            }

                            // Other mouse messages are not dispatched, left button downs are reported
                            if (lMessage.message == 0x0201 || lMessage.message == 0xA1)
                            {
                                // Manage control keys
                                lControlKeys = true;
                            }
                            continue;
                        }
                    }

                    // Interpret key messages
                    if (((int)inAllowedMessages & 4) == 0 && lMessage.message >= 0x0100 && lMessage.message <= 0x0108)
                    {
                        // 0x0100 is WM_KEYDOWN. The key is recorded for the window, and
                        // outKeyPressed reports whether it matches the key the caller watches.
                        if (lMessage.message == 0x0100)
                        {
                            ApplicationWindow.LastDoEventsAndLockUIKey = ((IntPtr)lMessage.wParam).ToInt32();
                            if (((IntPtr)lMessage.wParam).ToInt32() == (int)inKeyPressedToCheck)
                            {
                                outKeyPressed = true;
                            }
                            lControlKeys = true;
                        }
                    }
                    else if (lMessage.message == 0x0113)
                    {
                        if ((IntPtr)lMessage.hwnd == ApplicationUpdater.TimerWindowHandle && (IntPtr)lMessage.wParam == (IntPtr)1)
                        {
                            // This is to be sure that ZalsaNia'Updater is up
                            ApplicationUpdater.Update(false);
                        }
                    }
                    else if (lMessage.message != 0x0112 && lMessage.message != 0x0010 && lMessage.message != 0x0012)
                    {
                        // System command, close and quit messages are not dispatched
                        User32.TranslateMessage(ref lMessage);
                        User32.DispatchMessage(ref lMessage);
                    }
                }
            }
            finally
            {
                // Sets the flag to false
                isDoingEventsAndLockUI = false;
                positionOfMessageProcessedByDoEventsAndLockUI = Point.Empty;
            }

            return lControlKeys;
        }

        /// <summary>
        /// Leaves the application's messages alone (<see cref="SX.UI.Application.AreMessagesLocked"/>) until the
        /// matching <see cref="UnlockMessages"/>, while another process is being started; the calls nest.
        /// </summary>
        public static void LockMessages()
        {
            SX.UI.Application.LockPainting();
        }

        /// <summary>
        /// Ends a <see cref="LockMessages"/>.
        /// </summary>
        public static void UnlockMessages()
        {
            SX.UI.Application.UnlockPainting();
        }

        /// <summary>
        /// Asks application restart to be done on application idle.
        /// </summary>
        public static void RestartOnIdle()
        {
            // Repeated requests before idle add only one handler.
            if (isRestartRequested)
            {
                return;
            }

            isRestartRequested = true;
            SForms.Application.Idle += Application_RestartOnIdle;
        }

        private static void Application_RestartOnIdle(object sender, EventArgs e)
        {
            SForms.Application.Idle -= Application_RestartOnIdle;
            Application.Restart();
        }

        /// <summary>
        /// Restarts a new instance of the application and closes the current one.
        /// </summary>
        /// <returns>Returns false if restart cannot be done because a command cannot be stopped.</returns>
        public static bool Restart()
        {
            return Application.Restart(null, true);
        }

        /// <summary>
        /// Restarts a new instance of the application and closes the current one.
        /// </summary>
        /// <param name="inMessage">Message to display to the user or null if no message.</param>
        /// <param name="inDelayable">Indicates if user can delay the application restart.</param>
        /// <returns>Returns false if restart cannot be done because a command cannot be stopped or if restart has been delayed by user.</returns>
        public static bool Restart(string inMessage, bool inDelayable)
        {
            if (!SX.UI.Application.IsSilent)
            {
                //Confirm the user want to restart application
                string lMessage = string.IsNullOrEmpty(inMessage) ? Resources.Manager.GetString("Restarting the application is required in order to apply the new settings.") + Environment.NewLine + Environment.NewLine + Resources.Manager.GetString("Would you like to restart the application now?") : inMessage;

                DialogResult lDialogResult = MessageBox.Show(lMessage, Resources.Manager.GetString("Information"), inDelayable ? MessageBoxButtons.YesNo : MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // With a non-delayable prompt the OK answer is not checked, and the restart always
                // proceeds.
                if (inDelayable && lDialogResult != DialogResult.Yes)
                {
                    return false;
                }
            }

            // Cancel all running commands
            if (!Application.CancelCommands())
            {
                return false;
            }

            // Application shutdown
            if (Window != null)
            {
                Window.Close();

                // Handle if close has been canceled
                if (Window.Visible)
                {
                    return false;
                }

                // Restart new instance from ApplicationWindow.Closed because application may still crash during window closure
                ReturnCode = ApplicationReturnCode.RestartRequested;
            }
            else
            {
                // Restart new instance from ApplicationWindow.Closed because application may still crash during window closure
                ReturnCode = ApplicationReturnCode.RestartRequested;

                SForms.Application.Exit();
            }

            // Start a new instance of application
            if (!ForbidsAutoRestart)
            {
                // Without /noAutoRestart, a new process is launched from ApplicationExit. The
                // return code is still set either way.
                SForms.Application.ApplicationExit += Application_ApplicationExit_ForStartProcess;
            }

            return true;
        }

        private static void Application_ApplicationExit_ForStartProcess(object sender, EventArgs e)
        {
            SForms.Application.ApplicationExit -= Application_ApplicationExit_ForStartProcess;

            // Start a new process instance
            System.Diagnostics.Process lCurrentProcess = System.Diagnostics.Process.GetCurrentProcess();
            System.Diagnostics.ProcessStartInfo lProcessStartInfo = new System.Diagnostics.ProcessStartInfo();
            lProcessStartInfo.FileName = SForms.Application.ExecutablePath;
            // The new process gets the stored argument string, where empty arguments were kept as
            // "" so their positions survive.
            lProcessStartInfo.Arguments = CommandLineArguments;
            lProcessStartInfo.UseShellExecute = false;
            System.Diagnostics.Process.Start(lProcessStartInfo);
        }

        /// <summary>
        /// Terminate the application.
        /// Asks application termination to be done on application idle.
        /// </summary>
        public static void Quit()
        {
            // Deferred to idle so shutdown does not run inside the caller's stack.
            SForms.Application.Idle += Application_IdleForQuit;
        }

        private static void Application_IdleForQuit(object sender, EventArgs e)
        {
            SForms.Application.Idle -= Application_IdleForQuit;

            if (!Application.CancelCommands())
            {
                return;
            }

            // Application shutdown
            if (Window != null)
            {
                Window.Close();
            }
        }

        private static void Command_ActiveCommandChanged(object sender, EventArgs e)
        {
            if (ActiveCommandChanged != null)
            {
                ActiveCommandChanged(null, e);
            }
        }

        private static void SystemEvents_UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            if (e.Category == Microsoft.Win32.UserPreferenceCategory.Window)
            {
                font = SystemInformation.MenuFont;
            }
        }

        /// <summary>
        /// The one-time start sequence on the first idle: check the temp folder, close the splash,
        /// run the start actions, purge documents, mark the application started, then run /cmd.
        /// </summary>
        private static void Application_Idle(object sender, EventArgs e)
        {
            SForms.Application.Idle -= Application_Idle;

            // Check availability of system temporary folder
            try
            {
                // Create a temporary file in system temporary folder
                string lTempFilePath = Path.GetTempFileName();

                // Write into temporary file
                File.WriteAllText(lTempFilePath, "TEST");

                // Delete temporary file
                File.Delete(lTempFilePath);
            }
            catch
            {
                // Inform user temp folder is invalid
                MessageBox.Show(Resources.Manager.GetString("The system temporary folder is invalid. Please check that your TEMP environment variable contains" +
                    " a path to a writable folder. Application cannot work if the system temporary folder is invalid.") + Environment.NewLine + Environment.NewLine + Resources.Manager.GetString("Click OK to exit application."), Resources.Manager.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                SForms.Application.Exit();
                return;
            }

            // Stop loading window
            StartWindow.Stop();

            // After all loading windows are closed, making application updater going
            ApplicationUpdater.Start();

            foreach (Action action in startActions)
            {
                // A start action may close the main window; the remaining actions and the rest of
                // start-up are then skipped.
                if (Window != null && Window.IsDisposed)
                {
                    return;
                }

                Trace.WriteLine();
                Trace.WriteTimeAndLine("START DELEGATE: " + action.Method.Name);
                action();
            }

            // Add statistics about AddIns use
            StatisticsManager.DeclareStatistic("General", "AddIn Use", "How many times an AddIn is loaded.");
            // The add-in counts are rebuilt on every start from the add-ins loaded now.
            StatisticsManager.DeleteValues("General", "AddIn Use");
            foreach (AddIn lAddIn in AddInStore.AddIns)
            {
                StatisticsManager.IncrementValueUseCount("General", "AddIn Use", lAddIn.Name);
            }

            // Purge document when beginning
            try
            {
                DocumentStore.Purge();
            }
            catch (Exception ex)
            {
                // An undoable failure while purging is reported and ends the process with code
                // -1000. Any other exception is rethrown into the unhandled path.
                if (Command.IsUndoableException(ex) != null)
                {
                    Reporting.ReportError(ex.ToString());
                    Environment.Exit(-1000);
                }
                else
                {
                    throw;
                }
            }

            IsStarted = true;
            if (IsStartedChanged != null)
            {
                IsStartedChanged(null, EventArgs.Empty);
            }

            // Launch the command if exists
            if (startCommandName != null)
            {
                MenuCommand command = MenuCommandStore.SearchCommand(startCommandName);
                if (command != null)
                {
                    // The registered command is cloned so running it does not change the stored
                    // instance.
                    MenuCommand commandClone = (MenuCommand)command.Clone();
                    commandClone.DoInvoke();
                }
                else
                {
                    Reporting.ReportError(string.Format("The command specified with /cmd argument does not exist: {0}", startCommandName));
                }
            }

            Trace.WriteLine();
            Trace.WriteTimeAndLine("############### APPLICATION STARTED ###############");
        }

        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            // Call end sessions to "cleanly" exit application
            AddInStore.EndSessions();
            SessionManager.EndSessions();

            Trace.WriteLine();
            Trace.WriteTimeAndLine("############### APPLICATION EXITED ###############");
        }

        internal static void NotifyUnprocessedKeyPressed(KeyEventArgs e)
        {
            if (UnprocessedKeyPressed != null)
            {
                UnprocessedKeyPressed(null, e);
            }
        }

        /// <summary>
        /// Opens a pdf file according to the current os and sytem security rules.
        /// <para>
        /// Windows 7 and later tends to run the process as administrator when it's running standard configuration
        /// and we need to launch a process with a standard user desktop shell, if the program was launched as administrator
        /// because of system policies, we need to run a shell that is non-elevated.
        /// </para>
        /// </summary>
        /// <param name="inPath">Path of the pdf file.</param>
        public static void OpenPdfFile(string inPath)
        {
            if (Process.IsProcessElevated)
            {
                // get the desktop shell path
                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("explorer.exe");
                info.WorkingDirectory = Path.GetDirectoryName(inPath);
                info.Arguments = "\"" + inPath + "\"";
                info.UseShellExecute = false;

                // launch a standard user. it will fail if some system rules restrict it, in that case we try with an elevated user
                try
                {
                    System.Diagnostics.Process.Start(info);
                    return;
                }
                catch
                {
                }
            }

            // spawn the process with the rights of the actual program
            Process.StartWithShellExecute(inPath);
        }

        /// <summary>
        /// Makes a dialog permitting to open a file in Windows format.
        /// </summary>
        public static CommonOpenFileDialog MakeOpenFileDialog()
        {
            CommonOpenFileDialog dialog = new CommonOpenFileDialog();
            dialog.Title = Resources.Manager.GetString("Open");
            dialog.EnsureFileExists = true;

            // All files
            dialog.Filters.Add(new CommonFileDialogFilter(Resources.Manager.GetString("All Files"), "*.*"));

            // Add import files type
            foreach (IDocumentImporter documentImporter in DocumentImporterStore.Importers)
            {
                if (!documentImporter.IsValid())
                {
                    continue;
                }

                string extensionsFilter = string.Empty;

                for (int i = 0; i < documentImporter.FileExtensions.Length; i++)
                {
                    if (i != 0)
                    {
                        extensionsFilter += ";";
                    }

                    extensionsFilter += "*";
                    extensionsFilter += documentImporter.FileExtensions[i];
                }

                dialog.Filters.Add(new CommonFileDialogFilter(documentImporter.FileTypeName, extensionsFilter));
            }
            return dialog;
        }

        #endregion Method

        #region Exception Handling

        /// <summary>
        /// Checks the application executable filename.
        /// </summary>
        public static void CheckApplicationExecutableFileName()
        {
            try
            {
                System.Reflection.Assembly lEntryAssembly = System.Reflection.Assembly.GetEntryAssembly();
                if (lEntryAssembly == null)
                {
                    return;
                }

                string lEntryAssemblyName = lEntryAssembly.GetName().Name;
                string lExecutableName = Path.GetFileNameWithoutExtension(SForms.Application.ExecutablePath);

                // if debugging the filename end with a '.vshost'
                if (lExecutableName.EndsWith(".vshost", StringComparison.InvariantCultureIgnoreCase))
                {
                    lExecutableName = lExecutableName.Substring(0, lExecutableName.Length - 7);
                }

                // if executable name and assembly name are the same, fine
                // else, inform user and terminate application
                if (!StringComparer.InvariantCultureIgnoreCase.Equals(lEntryAssemblyName, lExecutableName))
                {
                    string lMessage = Resources.Manager.GetString("The name of the executable file has been changed. Please rename it to '{0}.exe'.");
                    string lFormattedMessage = string.Format(lMessage, lEntryAssemblyName);

                    MessageBox.Show(lFormattedMessage, Resources.Manager.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);

                    Environment.Exit(-1000);

                }
            }
            catch
            { }
        }

        /// <summary>
        /// When this exception is the one recorded at first chance, the pending idle handler is
        /// removed so the same exception is not processed twice.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if (uncatchableException != null && uncatchableException.Item1 == e.Exception)
            {
                // Remove the potential currentdomain.unhandledexception which may be called subsequently for the same exception
                SForms.Application.Idle -= Application_Idle_ForUncatchableException;

                // Already processed
                uncatchableException = null;
            }

            ProcessUnhandledException(e.Exception, false);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (uncatchableException != null && uncatchableException.Item1 == e.ExceptionObject)
            {
                // Remove the potential applitication.threadexception which may be called subsequently for the same exception
                SForms.Application.Idle -= Application_Idle_ForUncatchableException;

                // Already processed
                uncatchableException = null;
            }

            // A non-Exception object thrown across the domain is ignored.
            Exception exception = e.ExceptionObject as Exception;
            if (exception == null)
            {
                return;
            }

            ProcessUnhandledException(exception, e.IsTerminating);
        }

        /// <summary>
        /// Records exceptions that must end in the error path even if some code catches them, and
        /// traces first-chance exceptions. The handler unsubscribes itself while running, so
        /// exceptions thrown inside it do not re-enter it, and resubscribes at the end.
        /// </summary>
        private static void CurrentDomain_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {
            // Unsubscribes from event as there is always an uncatchable exception and to have a specific handling
            AppDomain.CurrentDomain.FirstChanceException -= CurrentDomain_FirstChanceException;

            if (e.Exception != null)
            {
                bool lChecksTerminateException = true;

                // We react to UncatchableException when we are not distributing exceptions to dependencies. This feature
                // as well as UncatchableException are being implemented so that retail application collapse correctly when
                // an unhandled exception is thrown instead of just throwing a trace message leading in an odd behaviour.
                if (!UncatchableExceptionAllower.Allows && uncatchableException == null && !ExceptionHelper.IsCatchable(e.Exception))
                {
                    // Only react to specific exceptions.
                    if (ExceptionHelper.Terminates(e.Exception) || e.Exception is UncatchableException)
                    {
                        lChecksTerminateException = false;
                        System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();

                        // Never react to system exceptions
                        // If exception is a handled uncatchable exception (nevercaught, just an inner exception), just let it go
                        if (e.Exception.Source.StartsWith("ZalsaNia.") && !ExceptionHelper.IsAlwaysCaughtNamespace(stackTrace))
                        {
                            // Do not catch exceptions inside a ToString
                            if (stackTrace.ToString().Contains(".ToString()"))
                            {
                                return;
                            }
                            // Keep track of exception so that we can manage it on idle
                            uncatchableException = new Tuple<Exception, System.Diagnostics.StackTrace>(e.Exception, stackTrace);

                            // Subscribe as the exception will be raised here but will not be raised in an event handler and will not trigger all the means
                            // to be catches in the UnhandledException core handling.
                            SForms.Application.Idle += Application_Idle_ForUncatchableException;
                        }
                    }
                }

                // Overrides the uncatchable exception behaviour
                if (lChecksTerminateException && !UncatchableExceptionAllower.Allows)
                {
                    TerminateException lTerminateException = e.Exception as TerminateException;
                    // A TerminateException wrapping the recorded exception means it is already on
                    // its way to the handlers, so the idle path is cancelled.
                    if (lTerminateException != null && lTerminateException.InnerException == uncatchableException.Item1)
                    {
                        //  Remove the potential currentdomain.unhandledexception which may be called subsequently for the same exception
                        uncatchableException = null;
                        SForms.Application.Idle -= Application_Idle_ForUncatchableException;
                    }
                }

                if (e.Exception is OutOfMemoryException)
                {
                    if (e.Exception is OutOfVideoMemory)
                    {
                        isOutOfMemoryExceptionRaised = 2;
                    }
                    else
                    {
                        isOutOfMemoryExceptionRaised = 1;
                    }
                }

                string lExceptionName = e.Exception.GetType().FullName;

                // Ignore all exceptions from Antlr -- they are not useful
                if (!lExceptionName.StartsWith("Antlr.", StringComparison.Ordinal)
                    && !ExceptionHelper.IsAlwaysCaught(e.Exception))
                {
                    Trace.WriteLine();
                    Trace.WriteTimeAndLine("##### EXCEPTION THROWN #####:");
                    Trace.WriteLine(e.Exception.GetType().FullName + ": " + e.Exception.Message + (e.Exception.InnerException != null ? " InnerException: " + e.Exception.InnerException.Message : "") + Environment.NewLine + new System.Diagnostics.StackTrace().ToString());
                    Trace.WriteLine();
                }

                // An undoable exception that follows a recorded one is reported as a plain error,
                // and the recorded one is dropped.
                if (e.Exception is UndoableException && uncatchableException != null)
                {
                    uncatchableException = null;
                    Reporting.ReportError(e.Exception.Message);
                }
            }

            // Resubscribes from event for UncatchableException considerations
            AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;
        }

        private static void Application_Idle_ForUncatchableException(object sender, EventArgs e)
        {
            // Waits while a message box is shown, so the error form is not stacked on it. The
            // handler stays subscribed and retries on the next idle.
            if (SX.UI.Application.IsShowingMessageBox)
            {
                return;
            }
            // The exception has already been managed
            SForms.Application.Idle -= Application_Idle_ForUncatchableException;

            // Exception already processed
            if (isProcessingAnUnhandledException)
            {
                uncatchableException = null;
                return;
            }

            // Has already been processed, nothing to do
            if (uncatchableException == null)
            {
                return;
            }

            ProcessUnhandledExceptionRaw(uncatchableException.Item1, ExceptionHelper.Terminates(uncatchableException.Item1) );
        }

        internal static System.Diagnostics.StackTrace GetUncatchableExceptionCallStack(Exception e)
        {
            if (uncatchableException != null && uncatchableException.Item1 == e)
            {
                return uncatchableException.Item2;
            }

            return null;
        }

        /// <summary>
        /// Raises UnhandledExceptionThrown for non-terminating errors so subscribers can cancel.
        /// The real processing is marshalled to the window thread. Without a live window, only the
        /// main thread processes it; other threads drop it.
        /// </summary>
        internal static void ProcessUnhandledException(Exception e, bool inTerminating)
        {
            // Check if application window is disposed: if not, we can invoke a non safe method on form
            if (window != null && !window.IsDisposed)
            {
                // If inTerminating is false, we want to give a chance to programmer to catch exception and recover
                if (!inTerminating)
                {
                    UnhandledExceptionThrownEventArgs lEventArgs = new UnhandledExceptionThrownEventArgs(e);

                    if (UnhandledExceptionThrown != null)
                    {
                        UnhandledExceptionThrown(window, lEventArgs);
                    }

                    // If exception is marked as cancelled, exit method and do nothing
                    if (lEventArgs.IsCanceled)
                    {
                        return;
                    }
                }

                window.Invoke(new Action<Exception, bool>(ProcessUnhandledExceptionRaw), new object[] { e, inTerminating });
            }
            else
            {
                // If current thread is main thread, it's safe to call ProcessUnhandledException
                // Else we do nothing
                if (Thread.CurrentThread == MainThread)
                {
                    ProcessUnhandledExceptionRaw(e, inTerminating);
                }
            }
        }

        /// <summary>
        /// Shows the right message for an unhandled exception and either lets the user continue,
        /// ending the active command, or exits with -1000. The finally block restores updater,
        /// window state and flags on every path.
        /// </summary>
        private static void ProcessUnhandledExceptionRaw(Exception inE, bool inTerminating)
        {
            isProcessingAnUnhandledException = true;

            // Stop end writing to log file to avoid the error report file to be filled with spurious infos.
            Trace.StopLastEntriesTraceListener();

            // Stop application updater, since app will be restarted there is no need to execute this treatment
            ApplicationUpdater.Stop();

            // send feedback
            CommandPredictionManager.FlushCommandContexts(true);

            object restoreDockedContent = null;
            if (window != null)
            {
                window.IsInFullScreen = false;
                window.NotifyUnhandledExceptionManagementStart(out restoreDockedContent);
            }

            try
            {
                // Try to delegate processing to active command if not in terminating state
                Command lActiveCommand = ActiveCommand;
                // The active command gets the first chance to absorb a non-terminating exception.
                if (!inTerminating && lActiveCommand != null && lActiveCommand.ProcessInvokeException(inE, false))
                {
                    return;
                }

                Trace.WriteLine();
                Trace.WriteTimeAndLine("##### UNHANDLED EXCEPTION #####:");
                Trace.WriteLine(ApplicationErrorForm.MakeExceptionMessage(inE));
                Trace.WriteLine();

                // Some exceptions need special treatment to avoid infinite loop, etc.
                string lMessages = string.Empty;
                // Walks the inner-exception chain; the first special case found decides the
                // outcome. lMessages keeps the latest message not already contained in it, and it
                // is shown for TerminateException.
                for (Exception e = inE; e != null; e = e.InnerException)
                {
                    Win32Exception lWin32E = e as Win32Exception;
                    uint lHResult = (uint)e.HResult;
                    Type lExceptionType = e.GetType();
                    if (!lMessages.Contains(e.Message))
                    {
                        lMessages = e.Message ?? string.Empty;
                    }

                    // 8: ERROR_NOT_ENOUGH_MEMORY
                    if (isOutOfMemoryExceptionRaised != 0 || e is OutOfMemoryException || (lWin32E != null && lWin32E.ErrorCode == 8))
                    {
                        ApplicationErrorForm.IncrementContinueCount();
                        string lMessage;

                        if (isOutOfMemoryExceptionRaised == 2 || e is OutOfVideoMemory)
                        {
                            lMessage = Resources.Manager.GetString("There is not enough video memory available to perform this task. It is recommended to exit the application.");
                        }
                        else
                        {
                            lMessage = Resources.Manager.GetString("There is not enough memory available to perform this task. It is recommended to exit the application.");
                        }
                        lMessage = lMessage + Environment.NewLine + Environment.NewLine + ZalsaNia.Kernel.WX.ErrorReporting.Resources.Manager.GetString("Please note that if you continue it might damage your documents or make application unstable.");
                        Trace.WriteTimeAndLine("Application.ProcessUnhandledException: " + lMessage);

                        MessageBox.Show(lMessage, Resources.Manager.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);

                        // Terminate active command
                        if (lActiveCommand != null)
                        {
                            lActiveCommand.ProcessInvokeException(e, true);
                        }
                        return;
                    }
                    else if (lHResult == 0x80070035u || // ERROR_BAD_NETPATH
                             lHResult == 0x8007003Bu || // ERROR_UNEXP_NET_ERR
                             lHResult == 0x80070040u || // ERROR_NETNAME_DELETED
                             lHResult == 0x80070070u || // ERROR_DISK_FULL
                             lHResult == 0x80070005u || // E_ACCESSDENIED
                             lExceptionType == typeof(IOException) ||
                             lExceptionType == typeof(EndOfStreamException))
                    {
                        ApplicationErrorForm.IncrementContinueCount();
                        StringBuilder lStringBuilder = new StringBuilder();
                        if (lHResult == 0x80070070u)
                        {
                            lStringBuilder.Append(e.Message);
                            lStringBuilder.AppendLine();
                        }
                        else if (lHResult == 0x80070005u)
                        {
                            lStringBuilder.Append(Resources.Manager.GetString("Unauthorized file access."));
                            lStringBuilder.Append(" ");
                            lStringBuilder.Append(e.Message);
                        }
                        else if (lExceptionType == typeof(IOException) || lExceptionType == typeof(EndOfStreamException))
                        {
                            lStringBuilder.Append(Resources.Manager.GetString("An error occurred while accessing the file."));
                            lStringBuilder.Append(" ");
                            lStringBuilder.Append(e.Message);
                        }
                        else
                        {
                            lStringBuilder.Append(Resources.Manager.GetString("An unrecoverable network error occurred."));
                        }

                        lStringBuilder.Append(" ");
                        lStringBuilder.Append(Resources.Manager.GetString("It is recommended to exit application."));
                        lStringBuilder.AppendLine();
                        lStringBuilder.AppendLine();

                        lStringBuilder.Append(ZalsaNia.Kernel.WX.ErrorReporting.Resources.Manager.GetString("Please note that if you continue it might damage your documents or make application unstable."));

                        string lMessage = lStringBuilder.ToString();
                        Trace.WriteTimeAndLine("Application.ProcessUnhandledException: " + lMessage);

                        MessageBox.Show(lMessage, Resources.Manager.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);

                        // Terminate active command
                        if (lActiveCommand != null)
                        {
                            lActiveCommand.ProcessInvokeException(e, true);
                        }
                        return;
                    }
                    else if (e is TerminateException lTerminateE)
                    {
                        // Always having an underlying exception to show the actual raison of this exception
                        if (!SX.UI.Application.IsSilent && !string.IsNullOrEmpty(e.Message))
                        {
                            MessageBox.Show(lMessages, Resources.Manager.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }

                        // Indicates if we want the error message to be reported
                        if (lTerminateE.ReportsError)
                        {
                            inTerminating = true;
                        }
                        else
                        {
                            // Program handle exception by EndExecution, so process it
                            Trace.DeactivateLog();
                            Environment.Exit(-1000);
                            return;
                        }
                    }
                }

                // In silent mode no form is shown and the process exits directly.
                if (!SX.UI.Application.IsSilent)
                {
                    applicationErrorForm = new ApplicationErrorForm(inTerminating);
                    applicationErrorForm.Exception = inE;
                    applicationErrorForm.StartPosition = FormStartPosition.CenterScreen;

                    DialogResult lDialogResult = applicationErrorForm.ShowDialog(Window);

                    applicationErrorForm = null;

                    // If user choose to ignore, process message cancelation
                    if (lDialogResult == DialogResult.Ignore)
                    {
                        // Terminate active command
                        if (lActiveCommand != null)
                        {
                            lActiveCommand.ProcessInvokeException(inE, true);
                        }
                        return;
                    }
                }
                Trace.DeactivateLog();
                Environment.Exit(-1000);
            }
            catch (Exception lEx)
            {
                Trace.WriteTimeAndLine("Application.ProcessUnhandledExceptionRaw: " + lEx.ToString());
                // Rethrowing with throw lEx resets the stack trace to this line.
                throw lEx;
            }
            finally
            {
                uncatchableException = null;

                ApplicationUpdater.Start();

                isProcessingAnUnhandledException = false;
                if (window != null)
                {
                    window.NotifyUnhandledExceptionManagementEnd(restoreDockedContent);
                }

            }
        }

        /// <summary>
        /// Collects header lines from each subscriber on its own, so one failing handler does not
        /// prevent the others; empty messages are skipped.
        /// </summary>
        internal static string GetErrorReportCustomHeaderMessages()
        {
            string lHeaderMessages = string.Empty;

            if (GettingErrorReportCustomHeaderMessage != null)
            {
                foreach (CustomHeaderMessageEventHandler lEventHandler in GettingErrorReportCustomHeaderMessage.GetInvocationList())
                {
                    if (lEventHandler != null)
                    {
                        CustomHeaderMessageEventArgs lEventArgs = new CustomHeaderMessageEventArgs();

                        try
                        {
                            lEventHandler(null, lEventArgs);
                        }
                        catch { }

                        if (!string.IsNullOrEmpty(lEventArgs.Message))
                        {
                            lHeaderMessages += lEventArgs.Message + Environment.NewLine;
                        }
                    }
                }
            }

            return lHeaderMessages;
        }

        private static void Application_ThreadExit(object sender, EventArgs e)
        {
            SForms.Application.ThreadExit -= Application_ThreadExit;
            SForms.Application.ThreadException -= Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            AppDomain.CurrentDomain.FirstChanceException -= CurrentDomain_FirstChanceException;
            SForms.Application.EnterThreadModal -= Application_EnterThreadModal;
            SForms.Application.LeaveThreadModal -= Application_LeaveThreadModal;

        }

        /// <summary>
        /// The hidden container is kept at zero size once its handle exists so it never shows.
        /// </summary>
        private static void hiddenDialogPaneContainer_HandleCreated(object sender, EventArgs e)
        {
            ((DialogPaneContainer)sender).Size = new Size(0, 0);
        }

        /// <summary>
        /// Clearing the field lets HiddenDialogPaneContainer build a fresh instance after disposal.
        /// </summary>
        private static void hiddenDialogPaneContainer_Disposed(object sender, EventArgs e)
        {
            hiddenDialogPaneContainer = null;
        }

        #endregion Exception Handling

        #region Lock UI Along DoEvents

        /// <summary>
        /// Returns the singleton hidden dialog pane container instance.
        /// </summary>
        internal static DialogPaneContainer HiddenDialogPaneContainer
        {
            get
            {
                if (hiddenDialogPaneContainer == null)
                {
                    hiddenDialogPaneContainer = new DialogPaneContainer(false);
                    hiddenDialogPaneContainer.HandleCreated += new EventHandler(hiddenDialogPaneContainer_HandleCreated);
                    hiddenDialogPaneContainer.Disposed += new EventHandler(hiddenDialogPaneContainer_Disposed);
                }

                return hiddenDialogPaneContainer;
            }
        }

        #endregion Lock UI Along DoEvents

        #region Registry
        /// <summary>
        /// Opens or creates HKCU\Software\ZALSANIA for writing. Under WOW64 the 64-bit view is
        /// opened so 32-bit and 64-bit builds share the key. Returns null on failure; the caller
        /// owns and disposes the key.
        /// </summary>
        internal static Microsoft.Win32.RegistryKey GetAldariaSoftwareKey()
        {
            try
            {
                Microsoft.Win32.RegistryKey lSoftwareKey = null;
                if (Process.IsWow64)
                {
                    lSoftwareKey = Advapi32.OpenSubKey(Microsoft.Win32.Registry.CurrentUser, "Software", true, Advapi32.RegWow64Options.KEY_WOW64_64KEY);
                }
                else
                {
                    lSoftwareKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
                }

                Microsoft.Win32.RegistryKey lAldariaKey = lSoftwareKey.OpenSubKey("ZALSANIA", true);
                if (lAldariaKey == null)
                {
                    lAldariaKey = lSoftwareKey.CreateSubKey("ZALSANIA");
                }
                lSoftwareKey.Dispose();

                return lAldariaKey;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Application.GetAldariaSoftwareKey: " + ex.ToString());
            }

            return null;
        }

        internal static bool HasAutoHideBarOnEdge(Shell32.DesktopEdge inEdge)
        {
            // Flag raised during the shell call so code reacting to messages can tell this call is
            // in progress. The finally block always clears it.
            isCallingSHAppBarMessage = true;

            try
            {
                Shell32.APPBARDATA lAppBarData = new Shell32.APPBARDATA();
                lAppBarData.cbSize = (uint)Marshal.SizeOf(lAppBarData);
                lAppBarData.uEdge = (uint)inEdge;

                // 7: ABM_GETAUTOHIDEBAR
                IntPtr lResult = (IntPtr)Shell32.SHAppBarMessage(7u, ref lAppBarData);

                return lResult != IntPtr.Zero;
            }
            finally
            {
                isCallingSHAppBarMessage = false;
            }
        }
        #endregion Registry

        internal static bool IsShowingApplicationErrorForm
        {
            get
            {
                return applicationErrorForm != null;
            }
        }

        internal static bool IsDoingEventsAndLockUI
        {
            get
            {
                return isDoingEventsAndLockUI;
            }
        }

        internal static Messages AllowedMessagesInDoEventsAndLockUI
        {
            get
            {
                return allowedMessagesInDoEventsAndLockUI;
            }
        }

        internal static int MessageProcessedByDoEventsAndLockUI
        {
            get
            {
                return messageProcessedByDoEventsAndLockUI;
            }
        }

        internal static Point PositionOfMessageProcessedByDoEventsAndLockUI
        {
            get
            {
                return positionOfMessageProcessedByDoEventsAndLockUI;
            }
        }

        /// <summary>
        /// Gets whether a message box is shown (<see cref="SX.UI.Application.IsShowingMessageBox"/>).
        /// </summary>
        public static bool IsShowingMessageBox
        {
            get { return SX.UI.Application.IsShowingMessageBox; }
        }

        /// <summary>
        /// Gets whether the application runs without showing messages (<see cref="SX.UI.Application.IsSilent"/>).
        /// </summary>
        public static bool IsSilent
        {
            get { return SX.UI.Application.IsSilent; }
        }

        /// <summary>
        /// Gets or sets if a long action is ongoing, showing a modal dialog box for example.
        /// </summary>
        public static bool IsShowingModalDialog
        {
            get
            {
                return isShowingModalDialog;
            }
            internal set
            {
                isShowingModalDialog = value;
            }
        }

        internal static bool IsCallingSHAppBarMessage
        {
            get
            {
                return isCallingSHAppBarMessage;
            }
        }

        /// <summary>
        /// Gets or sets the window focused document.
        /// </summary>
        internal static DocumentWindow FocusedDocumentWindow
        {
            get
            {
                DocumentWindow lDocumentWindow;
                focusedDocumentWindow.TryGetTarget(out lDocumentWindow);
                return lDocumentWindow;
            }
            set
            {
                focusedDocumentWindow.SetTarget(value);
            }
        }

        /// <summary>
        /// Gets or sets the flag that forbids automatic restart of application at startup when it is necessary
        /// to start a new instance.
        /// </summary>
        private static bool ForbidsAutoRestart
        {
            get
            {
                return forbidsAutoRestart;
            }
            set
            {
                forbidsAutoRestart = value;
            }
        }

        internal static bool IsCommandInvoking
        {
            get
            {
                return ActiveCommand != null && ActiveCommand.InvokingState == CommandInvokingState.Invoking;
            }
        }

        /// <summary>
        /// Gets or sets if the application manages touchscreen.
        /// </summary>
        public static bool ManagesTouchscreen
        {
            // Read from Config once, then cached; the setter persists with default false.
            get
            {
                if (!managesTouchscreenInitialized)
                {
                    managesTouchscreen = Config.GetBoolValue(typeof(Application), "Touchscreen", false);
                    managesTouchscreenInitialized = true;
                }

                return managesTouchscreen;
            }
            set
            {
                if (managesTouchscreen == value)
                {
                    return;
                }

                // change the settings
                managesTouchscreen = value;

                // save setting
                Config.SetBoolValue(typeof(Application), "Touchscreen", false, managesTouchscreen);
            }
        }

        /// <summary>
        /// Gets or sets if the application manage the virtual keyboard.
        /// </summary>
        public static bool ManagesVirtualKeyboard
        {
            get
            {
                if (!managesVirtualKeyboardInitialized)
                {
                    managesVirtualKeyboard = Config.GetBoolValue(typeof(Application), "VirtualKeyboard", false);
                    managesVirtualKeyboardInitialized = true;
                }

                // The virtual keyboard is reported on only when touchscreen support is also on,
                // whatever was stored.
                return ManagesTouchscreen && managesVirtualKeyboard;
            }
            set
            {
                if (managesVirtualKeyboard == value)
                {
                    return;
                }

                // change the settings
                managesVirtualKeyboard = value;

                // save setting
                Config.SetBoolValue(typeof(Application), "VirtualKeyboard", false, managesVirtualKeyboard);
            }
        }

        /// <summary>
        /// Moves the dialog pane from the document window to its docked content.
        /// </summary>
        public static void AddDialogPaneDockedContent()
        {
            // Remembers the placement so RestoreDialogPaneDockedContent can put it back; calling
            // Add twice before Restore loses the first state.
            originalDialogPaneOnDocument = IsDialogPaneOnDocument;
            if (IsDialogPaneOnDocument)
            {
                IsDialogPaneOnDocument = false;
                Window.AddDialogPaneDockedContent();
            }
        }

        /// <summary>
        /// Restores the dialog pane on the document window if it was there before.
        /// </summary>
        public static void RestoreDialogPaneDockedContent()
        {
            if (originalDialogPaneOnDocument)
            {
                IsDialogPaneOnDocument = true;
                Window.RemoveDialogPaneDockedContent();
            }
        }

        internal static bool IsJapaneseLicenseRequired()
        {
            return !SX.Protection.LicenseManager.IsJapaneseLicenseValid(Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Checks if the given Pdm server can be used now.
        /// </summary>
        /// <param name="inServer">Pdm server to check.</param>
        /// <returns>True if the server is started, has an undo manager and is not locked, and no message box is shown.</returns>
        public static bool CanUsePdmServer(IPdmClient inServer)
        {
            return !SX.UI.Application.IsShowingMessageBox && inServer != null && inServer.IsStarted && inServer.UndoManager != null && !inServer.IsPdmSequenceServiceLocked;
        }

        private static void Application_EnterThreadModal(object sender, EventArgs e)
        {
            IsShowingModalDialog = true;
        }

        private static void Application_LeaveThreadModal(object sender, EventArgs e)
        {
            IsShowingModalDialog = false;
        }

        /// <summary>
        /// Shows the virtual keyboard.
        /// </summary>
        public static void ShowVirtualKeyboard()
        {
            VirtualKeyboard.Show();
        }

        /// <summary>
        /// Hides the virtual keyboard.
        /// </summary>
        public static void HideVirtualKeyboard()
        {
            VirtualKeyboard.Hide();
        }

        /// <summary>
        /// Enables or disables the command prediction.
        /// </summary>
        /// <param name="inEnablePrediction">True to enable the command prediction.</param>
        public static void EnableCommandPrediction(bool inEnablePrediction)
        {
            Commands.Session.StartCommandPredictionManager(inEnablePrediction);
        }

        #region CommandLine Options

        internal static string CommandLineArguments
        {
            get
            {
                return commandLineArguments;
            }
        }

        /// <summary>
        /// Parse the command line.
        /// </summary>
        public static bool ParseCommandLine(string[] inArgs)
        {
            // Handle Compile Mode
            if (Array.IndexOf(inArgs, "/precompile") >= 0 || Array.IndexOf(inArgs, "-precompile") >= 0)
            {
                SX.Reflection.Assembly.PreCompilationMode = 1;
                SX.Reflection.Assembly.AddSearch(new SessionManager.AssemblyCompilationSearch());
            }

            // Start session management
            if (SX.UI.Application.Name != "ZalsaNia'Update" &&
                    Array.IndexOf(inArgs, "/compile") == -1 && Array.IndexOf(inArgs, "-compile") == -1)
            {
                // Make sure to start core
                SessionManager.Start(typeof(SX.Session));
            }

            string lArgs = string.Empty;
            if (inArgs.Length != 0)
            {
                for (int i = 0; i < inArgs.Length; i++)
                {
                    // Passwords given with -u or -pdm are not written to the log
                    string lArgBefore2 = i >= 2 ? inArgs[i - 2] : null;
                    string lArgBefore4 = i >= 4 ? inArgs[i - 4] : null;
                    bool lIsPassword = lArgBefore2 == "/u" || lArgBefore2 == "-u" || lArgBefore4 == "/pdm" || lArgBefore4 == "-pdm";
                    lArgs += (lIsPassword ? "****" : inArgs[i]) + " ";
                }
            }
            else
            {
                lArgs = "No argument";
            }

            Trace.WriteTimeAndLine("Application.ParseCommandLine: " + lArgs);

            // keep a copy of command line arguments
            for (int i = 0; i < inArgs.Length; i++)
            {
                // Rebuilt with single spaces for restart; an empty argument is written as "" so it
                // keeps its position.
                commandLineArguments += string.IsNullOrEmpty(inArgs[i]) ? "\"\"" : inArgs[i];
                commandLineArguments += (i < inArgs.Length - 1) ? " " : string.Empty;
            }

            // Declare arguments
            SortedDictionary<string, CommandLineArgumentData> lDeclaredArguments = new SortedDictionary<string, CommandLineArgumentData>();
            DeclaringCommandLineEventArgs lDeclaringCommandLineEventArgs = new DeclaringCommandLineEventArgs(lDeclaredArguments);
            foreach (DeclaringCommandLineEventHandler lDeclaringCommandLineEventHandler in commandLineHandlers.Keys)
            {
                lDeclaringCommandLineEventArgs.Caller = lDeclaringCommandLineEventHandler;
                lDeclaringCommandLineEventHandler(null, lDeclaringCommandLineEventArgs);
            }

            // Parse arguments and launch handlers
            StringList lArguments = new StringList();
            lArguments.AddRange(inArgs);
            Set<string> lParsedArgumentNames = new Set<string>();
            // Each pass takes the first switch and its following non-switch values, dispatches it,
            // removes it and restarts from index 0. Any leftover, repeated, undeclared or failed
            // switch stops parsing, and the usage message is shown.
            for (int i = 0; i < lArguments.Count; )
            {
                int lArgBegin = i;

                string lArgumentName = lArguments[i];
                if (!lArgumentName.StartsWith("/") && !lArgumentName.StartsWith("-"))
                {
                    break;
                }

                // Removes the leading / or -, so names are matched case-sensitively against
                // declarations.
                lArgumentName = lArgumentName.Remove(0, 1);
                if (lParsedArgumentNames.Contains(lArgumentName))
                {
                    break;
                }

                lParsedArgumentNames.Add(lArgumentName);

                i++;
                StringList lArgumentOptions = new StringList();

                for (; i < lArguments.Count; i++)
                {
                    string lOption = (string)lArguments[i];

                    if (lOption.StartsWith("/") || lOption.StartsWith("-"))
                    {
                        break;
                    }

                    lArgumentOptions.Add(lOption);
                }

                // Lookup for argument parser in registered dictionary
                CommandLineArgumentData lArgumentData = new CommandLineArgumentData();
                ParsingCommandLineEventHandler lParsingHandler;
                if (!lDeclaredArguments.TryGetValue(lArgumentName, ref lArgumentData) ||
                    !commandLineHandlers.TryGetValue(lArgumentData.DeclaringHandler, out lParsingHandler))
                {
                    break;
                }

                ParsingCommandLineEventArgs lParsingCommandLineEventArgs = new ParsingCommandLineEventArgs(lArgumentName, lArgumentOptions);
                lParsingHandler(null, lParsingCommandLineEventArgs);
                if (!lParsingCommandLineEventArgs.Succeeded)
                {
                    break;
                }

                // Remove treated arguments and restart loop
                lArguments.RemoveRange(lArgBegin, i - lArgBegin);
                i = 0;

                // Abort, as set by /compile, ends start-up with false after the switch has been
                // handled.
                if (lParsingCommandLineEventArgs.Abort)
                {
                    return false;
                }
            }

            // Anything left unparsed means bad input: show the public switches, end the sessions
            // and do not run.
            if (lArguments.Count > 0)
            {
                // Build argument list
                string lMsg = Resources.Manager.GetString("List of available command line options:") + "\n\n" + Resources.Manager.GetString("All command line options are available both with '-' or '/' character (\"-c\" or \"/c\" for example).") + Environment.NewLine + Environment.NewLine;
                
                if (string.IsNullOrEmpty(Name))
                {
                    throw new Exception("Application.Name must be defined with Application.Initialize.");
                }

                foreach (System.Collections.Generic.KeyValuePair<string, CommandLineArgumentData> lDeclaredArgument in lDeclaredArguments)
                {
                    if (lDeclaredArgument.Value.Public)
                    { 
                        lMsg += "-" + lDeclaredArgument.Key + SX.Globalization.CultureInfo.LocalizedColon + " " + lDeclaredArgument.Value.HelpString + Environment.NewLine;
                    }
                }

                MessageBox.Show(lMsg, Name, MessageBoxButtons.OK);

                SessionManager.EndSessions();

                // Application doesn't run
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parse the command line with specific external handlers.
        /// </summary>
        /// <param name="inArgs">Argument list to process.</param>
        /// <param name="inDeclaringHandler">External argument declaring handler.</param>
        /// <param name="inParsingHandler">External argument parser.</param>
        public static bool ParseCommandLine(string[] inArgs, DeclaringCommandLineEventHandler inDeclaringHandler, ParsingCommandLineEventHandler inParsingHandler)
        {
            if (inDeclaringHandler == null)
            {
                throw new ArgumentNullException("inDeclaringHandler");
            }

            if (inParsingHandler == null)
            {
                throw new ArgumentNullException("inParsingHandler");
            }

            // Adding the same declaring handler twice throws from Dictionary.Add.
            commandLineHandlers.Add(inDeclaringHandler, inParsingHandler);
            return ParseCommandLine(inArgs);
        }

        /// <summary>
        /// Declares the built-in switches; which ones exist depends on the application name and
        /// client mode, so the same argument can be valid in one product and rejected in another.
        /// </summary>
        private static void Application_DeclaringCommandLine(object sender, DeclaringCommandLineEventArgs e)
        {
            e.DeclareArgument("c", true, Resources.Manager.GetString("Application language (en for english, ja for japanese, de for dutch, zh-CHS for chinese simplified, es for spanish, fr for french, it for italian, ru for russian etc...)."));

            // Logs
            e.DeclareArgument("log", true, SX.String.TranslateAndFormat(Resources.Manager, "Activates log mode. Log file path: {0}", SX.Diagnostics.Trace.MakeLogPath()));
            e.DeclareArgument("logPrint", false, "Activates printing log mode.");

            if (SX.UI.Application.Name != "ZalsaNia'Update")
            {
                // Advanced mode
                e.DeclareArgument("a", true, Resources.Manager.GetString("Advanced mode."));

                // Diagnostic mode
                e.DeclareArgument("d", true, Resources.Manager.GetString("Diagnostic mode."));
                e.DeclareArgument("dd", false, Resources.Manager.GetString("Disable diagnostic mode."));

                // Silent
                e.DeclareArgument("s", true, Resources.Manager.GetString("Silent mode."));

                // Obsolete Mode
                e.DeclareArgument("o", true, Resources.Manager.GetString("Obsolete mode. Give access to features no longer in use and intended to disappear in the future."));

                // Licenses
                e.DeclareArgument("lic", true, ZalsaNia.Kernel.WX.Protection.Resources.Manager.GetString("Licenses to activate. Provide the list of license to activate, by using the name displayed in Licenses dialog (sample: /lic \"ZalsaNia'Design Light\" \"ZalsaNia'Cam Base\" \"ZalsaNia'Cam 2D\")"));

                // Prohibits command developement states
                e.DeclareArgument("r", false, "Simulate release version: no development state shown on command icons.");

                // Launch a command
                e.DeclareArgument("cmd", false, "Start command.");

                // Compile
                e.DeclareArgument("compile", false, "Compile application and exit.");

                // Daltefen Mode
                e.DeclareArgument("Daltefen", false, "Daltefen mode.");

                // Disable OpenGL hardware acceleration
                e.DeclareArgument("disableOpenGL", false, "Disable OpenGL hardware acceleration.");

                // Disable OpenCL acceleration
                e.DeclareArgument("disableOpenCL", false, "Disable OpenCL acceleration.");

                // Use RedArt display instead of Redway
                e.DeclareArgument("redart", false, "Use RedArt display instead of Redway display.");

                // deactivate the restart when a configuration change
                e.DeclareArgument("noAutoRestart", false, "Disable restart of application after configuration change.");

                // Forbid restart for a configuration change: message still appear, but the application does not restart
                e.DeclareArgument("noRestartForConfig", false, "Do not restart if configuration file loaded at start-up is from wrong PDM or if a merge with the company configuration as been done.");

                // Change ZalsaNia behavior to comply with TestComplete
                e.DeclareArgument("testComplete", false, "Change ZalsaNia behavior to comply with TestComplete.");

                // Force dark theme
                e.DeclareArgument("forceDarkTheme", false, "Force display to dark theme.");

                // Avoid login Cls
                e.DeclareArgument("noClsLoginDialog", false, "Do not use Cls dialog for login.");
            }

            // ZalsaNia'Store Memory Leak Check
            e.DeclareArgument("m", false, "Show memory leak message.");
            e.DeclareArgument("mgc", false, "Show garbage collector locked message.");

            if (Name == "ZalsaNia" || PdmClientStore.ClientMode == PdmClientMode.PdmServer)
            {
                // Define user status, with optional password
                e.DeclareArgument("u", false, "User status. LibraryDesigner, ZalsaNiaDesigner, ZalsaNiaDebugger, ZalsaNiaDebugger2. Optional: Password");

                // SQL trace
                e.DeclareArgument("traceSql", false, "Trace SQL statements.");

                // Force Connection (used for unit tests)
                e.DeclareArgument("pdm", true, Resources.Manager.GetString("Forced PDM connection: PDM Connection Name, Windows Authentication (true or false), account identifier, Password. Optional: Read-only mode (true or false) and Workspace Path (enclose path by quotes).") + Environment.NewLine +
                    " -pdm $LocalPdmServer false Admin \"\"" + Environment.NewLine + " -pdm \"My Connection\" false \"Guest\" \"My Password\" true \"C:\\ZalsaNiaPdm\\My Connection Workspace\"");

                // Make PDM invisible
                e.DeclareArgument("invisiblePdm", false, Resources.Manager.GetString("Vault management is disabled, revisions are not visible, check-in and check-out commands" +
                    " and more are disabled."));

                // Automating
                e.DeclareArgument("pipeName", false, "Pipe name identifying the automating connection.");
                e.DeclareArgument("tcpPort", false, "TCP port number identifying the automating connection.");

                e.DeclareArgument("repairMissingFiles", false, "Repair missing files.");

                // Activates the test mode
                e.DeclareArgument("t", false, "Test manager mode.");
            }

            // If name = zalsania, import libraries
            if (Name == "ZalsaNia")
            {
                e.DeclareArgument("importLibraries", false, "Import given set of libraries or all libraries if key word 'all' is used.");
            }

            if (Name == "ZalsaNia'Pdm Server Service Admin" || Name == "ZalsaNia'Local Pdm Server Service Admin")
            {
                // Define user status
                e.DeclareArgument("u", false, "User status. LibraryDesigner, ZalsaNiaDesigner, ZalsaNiaDebugger, ZalsaNiaDebugger2");
            }
        }

        private static void Application_ParsingCommandLine(object sender, ParsingCommandLineEventArgs e)
        {
            string lArgumentName = e.ArgumentName;
            switch (lArgumentName)
            {
                case "c":
                    if (e.ArgumentOptions.Count == 1)
                    {
                        try
                        {
                            // The culture in effect before /c is kept in startCulture.
                            startCulture = Thread.CurrentThread.CurrentUICulture;

                            CultureInfo lOption0 = new CultureInfo(e.ArgumentOptions[0]);
                            SetCurrentCulture(lOption0);
                        }
                        catch
                        {
                            e.Succeeded = false;
                        }
                    }
                    else
                    {
                        // If arguments number is wrong, aknowlegment is false
                        e.Succeeded = false;
                    }
                    break;

                case "a":
                    SX.Session.SetUserLevel(true);
                    break;

                case "d":
                    SX.Session.SetChecking(true);
                    break;

                case "dd":
                    SX.Session.SetChecking(false);
                    break;

                case "o":
                    SX.UI.Application.IsInObsoleteMode = true;
                    break;

                case "r":
                    Command.ShowsDevelopmentState = false;
                    break;

                case "s":
                    SX.UI.Application.IsSilent = true;
                    break;

                case "u":
                    // Takes one or two values: status and optional password. Statuses other than
                    // the two listed are accepted but change nothing.
                    if (e.ArgumentOptions.Count == 1 || e.ArgumentOptions.Count == 2)
                    {
                        try
                        {
                            string lUserStatus = e.ArgumentOptions[0];
                            switch (lUserStatus)
                            {
                                case "ZalsaNiaDesigner":
                                    PdmClientStore.UserStatus = UserStatus.ZalsaNiaDesigner;
                                    break;
                                case "ZalsaNiaDebugger":
                                    PdmClientStore.UserStatus = UserStatus.ZalsaNiaDebugger;
                                    break;
                            }
                        }
                        catch
                        {
                            e.Succeeded = false;
                        }

                        if (e.ArgumentOptions.Count == 2)
                        {
                            PdmClientStore.UserStatusPassword = e.ArgumentOptions[1];
                        }
                    }
                    else
                    {
                        // If arguments number is wrong, aknowlegment is false
                        e.Succeeded = false;
                    }
                    break;

                case "traceSql":
                    PdmClientStore.TracesSql = true;
                    break;
                
                case "repairMissingFiles":
                    PdmClientStore.RepairsMissingFiles = true;
                    break;

                case "t":
                    SX.UI.Application.IsInTestMode = true;
                    break;

                case "cmd":
                    if (e.ArgumentOptions.Count == 1)
                    {
                        startCommandName = e.ArgumentOptions[0];
                    }
                    else
                    {
                        e.Succeeded = false;
                        return;
                    }
                    break;

                case "log":
                    Trace.ActivateLog();
                    break;

                case "logPrint":
                    Trace.ActivatePrintingLog();
                    break;

                // Activation of licences
                case "lic":
                    // Each named license in the list is activated and every other known license
                    // deactivated. Names left over are then tried as floating group or module
                    // licenses for the current major and minor version, unless SLM is enabled.
                    if (e.ArgumentOptions.Count == 0)
                    {
                        e.Succeeded = false;
                        return;
                    }

                    StringList lLicences = new StringList(e.ArgumentOptions);
                    foreach (SX.Protection.License lLicence in SX.Protection.LicenseManager.Licenses)
                    {
                        bool lFound = false;
                        for (int i = 0; i < lLicences.Count; i++)
                        {
                            string lLicence2 = lLicences[i];
                            if (lLicence.Name == lLicence2)
                            {
                                lLicence.SetActive(true, false);
                                lFound = true;
                                lLicences.RemoveAt(i);
                                break;
                            }
                        }

                        if (!lFound)
                        {
                            lLicence.SetActive(false, false);
                        }
                    }

                    // Only HL supported
                    if (FloatingLicense.SlmStatus != SlmStatus.SlmEnabled)
                    {
                        for (int i = 0; i < lLicences.Count; i++)
                        {
                            string lLicence = lLicences[i];

                            // Group license
                            foreach (LicenseGroupDefinition lGroup in LicenseGroupDefinitionStore.Groups)
                            {
                                if (lGroup.Name == lLicence)
                                {
                                    FloatingLicense lNewLicense = new FloatingLicense { Group = lGroup, Version = new SX.Version(SX.Version.Current.Major, SX.Version.Current.Minor, 0, 0), IsPermanent = false };
                                    SX.Protection.LicenseManager.AddNewLicense(lNewLicense);

                                    // i-- keeps the index valid after removal, so the next name is
                                    // not skipped.
                                    lLicences.RemoveAt(i--);
                                    break;
                                }
                            }
                        }

                        for (int i = 0; i < lLicences.Count; i++)
                        {
                            string lLicence = lLicences[i];

                            // Module license
                            foreach (LicenseModuleDefinition lModule in LicenseModuleDefinitionStore.Modules)
                            {
                                if (lModule.Name == lLicence)
                                {
                                    FloatingLicense lNewLicense = new FloatingLicense { Module = lModule, Version = new SX.Version(SX.Version.Current.Major, SX.Version.Current.Minor, 0, 0), IsPermanent = false };
                                    SX.Protection.LicenseManager.AddNewLicense(lNewLicense);

                                    lLicences.RemoveAt(i--);
                                    break;
                                }
                            }
                        }
                    }
                    break;

                case "m":
                    ZalsaNia.Kernel.SX.GC.IsCheckingOn = true;
                    ZalsaNia.Kernel.SX.GC.ShowsMemoryLeakMessage = true;
                    break;

                case "mgc":
                    ZalsaNia.Kernel.SX.GC.IsCheckingOn = true;
                    ZalsaNia.Kernel.SX.GC.ShowsGCLockedMessage = true;
                    break;

                case "pdm":
                    // Four, five or six values are accepted. The password is encrypted before it
                    // is stored, and a value that does not parse as a bool is silently ignored
                    // while the switch still counts as parsed.
                    if (e.ArgumentOptions.Count == 4)
                    {
                        try
                        {
                            string lConnectionName = e.ArgumentOptions[0];
                            bool lWindowsAuthentication = bool.Parse(e.ArgumentOptions[1]);
                            string lAccountName = e.ArgumentOptions[2];
                            string lPassword = AES.Encrypt(e.ArgumentOptions[3]);
                            PdmClientStore.SetForcedConnection(lConnectionName, lWindowsAuthentication, lAccountName, lPassword, false, null);
                        }
                        catch
                        {
                        }
                    }
                    else if (e.ArgumentOptions.Count == 5)
                    {
                        try
                        {
                            string lConnectionName = e.ArgumentOptions[0];
                            bool lWindowsAuthentication = bool.Parse(e.ArgumentOptions[1]);
                            string lAccountName = e.ArgumentOptions[2];
                            string lPassword = AES.Encrypt(e.ArgumentOptions[3]);
                            bool lReadOnlyMode = bool.Parse(e.ArgumentOptions[4]);
                            PdmClientStore.SetForcedConnection(lConnectionName, lWindowsAuthentication, lAccountName, lPassword, lReadOnlyMode, null);
                        }
                        catch
                        {
                        }
                    }
                    else if (e.ArgumentOptions.Count == 6)
                    {
                        try
                        {
                            string lConnectionName = e.ArgumentOptions[0];
                            bool lWindowsAuthentication = bool.Parse(e.ArgumentOptions[1]);
                            string lAccountName = e.ArgumentOptions[2];
                            string lPassword = AES.Encrypt(e.ArgumentOptions[3]);
                            bool lReadOnlyMode = bool.Parse(e.ArgumentOptions[4]);
                            string lWorkspacePath = e.ArgumentOptions[5];
                            PdmClientStore.SetForcedConnection(lConnectionName, lWindowsAuthentication, lAccountName, lPassword, lReadOnlyMode, lWorkspacePath);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        e.Succeeded = false;
                        return;
                    }
                    break;

                case "invisiblePdm":
                    PdmClientStore.IsPdmVisibleCommandLineArgumentValue = false;
                    break;

                case "compile":
                    CompileAssemblies();
                    e.Abort = true;
                    break;

                case "Daltefen":
                    isInDaltefenMode = true;
                    break;

                case "disableOpenGL":
                    ZalsaNia.Kernel.SX.Drawing.CommandLineOptions.IsOpenGLDisabled = true;
                    break;

                case "disableOpenCL":
                    ZalsaNia.Kernel.SX.Drawing.CommandLineOptions.IsOpenCLDisabled = true;
                    break;

                case "redart":
                    CommandLineOptions.IsInNDunesMaterialMode = true;
                    break;

                case "noAutoRestart":
                    ForbidsAutoRestart = true;
                    break;

                case "pipeName":
                    if (e.ArgumentOptions.Count == 0)
                    {
                        e.Succeeded = false;
                        return;
                    }
                    SX.Automating.PipeName = e.ArgumentOptions[0];
                    break;

                case "tcpPort":
                    if (e.ArgumentOptions.Count == 0)
                    {
                        e.Succeeded = false;
                        return;
                    }
                    // A non-numeric port throws out of the parsing handler rather than failing the
                    // switch.
                    SX.Automating.TcpPortRaw = int.Parse(e.ArgumentOptions[0]);
                    break;

                case "importLibraries":
                    if (e.ArgumentOptions.Count == 0)
                    {
                        e.Succeeded = false;
                        return;
                    }

                    if (e.ArgumentOptions.Count == 1 && e.ArgumentOptions[0] == "all")
                    {
                        PdmClientStore.InstallAllSetupPackages = true;
                    }
                    else
                    {
                        for (int i = 0; i < e.ArgumentOptions.Count; i++)
                        {
                            PdmClientStore.SetupPackageNamesToInstall.Add(e.ArgumentOptions[i]);
                        }
                    }
                    break;

                case "noRestartForConfig":
                    RestartsForConfig = false;
                    break;

                case "testComplete":
                    {
                        // Without parameter
                        if (e.ArgumentOptions.Count == 0)
                        {
                            CommandLineOptions.TestCompleteMode = 1;
                        }
                        else
                        {
                            int lTestCompleteMode;
                            // A non-numeric mode is ignored; the switch still succeeds and the
                            // mode stays unchanged.
                            if (!int.TryParse(e.ArgumentOptions[0], out lTestCompleteMode))
                            {
                                return;
                            }
                            CommandLineOptions.TestCompleteMode = lTestCompleteMode;
                        }

                        break;
                    }
                case "forceDarkTheme":
                    CommandLineOptions.ForceDarkTheme = true;
                    break;

                case "noClsLoginDialog":
                    break;
                default:
                    e.Succeeded = false;
                    return;
            }
        }


        #endregion CommandLine Options

        /// <summary>
        /// For the entry assembly and every ZalsaNia.*AddIn.dll beside it, asks ngen whether a
        /// native image exists; if not, it uninstalls and reinstalls the image. Per-assembly
        /// failures are traced and the loop continues.
        /// </summary>
        private static void CompileAssemblies()
        {
            List<string> lAssemblyPaths = new List<string>();

            // Get this assembly path
            string lCoreAssemblyPath = null;
            if (System.Reflection.Assembly.GetEntryAssembly() != null)
            {
                lCoreAssemblyPath = System.Reflection.Assembly.GetEntryAssembly().Location;
            }
            else
            {
                lCoreAssemblyPath = typeof(Path).Assembly.Location;
            }

            if (!File.Exists(lCoreAssemblyPath))
            {
                return;
            }

            string lApplicationPath = Path.GetDirectoryName(lCoreAssemblyPath);

            lAssemblyPaths.Add(lCoreAssemblyPath);
            lAssemblyPaths.AddRange(Directory.GetFiles(lApplicationPath, "ZalsaNia.*AddIn.dll"));

            // ngen.exe filepath
            string lNgenFilePath = RuntimeEnvironment.GetRuntimeDirectory() + "ngen.exe";

            SX.UI.Application.IsCompilingDll = true;

            foreach (string lAssemblyPath in lAssemblyPaths)
            {
                try
                {
                    // display command line
                    System.Diagnostics.ProcessStartInfo lStartInfo = new System.Diagnostics.ProcessStartInfo(lNgenFilePath, string.Format("display \"{0}\"", lAssemblyPath));
                    lStartInfo.CreateNoWindow = true;
                    lStartInfo.RedirectStandardOutput = true;
                    lStartInfo.UseShellExecute = false;
                    lStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

                    // execute
                    System.Diagnostics.Process lProcess = System.Diagnostics.Process.Start(lStartInfo);
                    lProcess.WaitForExit();

                    // display result analysis
                    if (lProcess.ExitCode == 0)
                    {
                        string lOutput = lProcess.StandardOutput.ReadToEnd();
                        if (lOutput != null)
                        {
                            int lLocation = lOutput.IndexOf("Native Images:");
                            // The assembly counts as already compiled when its name appears after
                            // "Native Images:" in the ngen display output.
                            if (lLocation != -1 && lOutput.IndexOf(Path.GetFileNameWithoutExtension(lAssemblyPath), lLocation) != -1)
                            {
                                continue;
                            }
                        }
                    }

                    // uninstall Command line
                    lStartInfo = new System.Diagnostics.ProcessStartInfo(lNgenFilePath, string.Format("uninstall \"{0}\"", lAssemblyPath));
                    lStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

                    // uninstall execute
                    lProcess = System.Diagnostics.Process.Start(lStartInfo);
                    lProcess.WaitForExit();

                    // install Command line
                    lStartInfo = new System.Diagnostics.ProcessStartInfo(lNgenFilePath, string.Format("install \"{0}\"", lAssemblyPath));
                    lStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

                    // install execute
                    lProcess = System.Diagnostics.Process.Start(lStartInfo);
                    lProcess.WaitForExit();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Application.CompileAssemblies: " + lAssemblyPath + "error: " + ex.ToString());
                }
            }

            SX.UI.Application.IsCompilingDll = false;
        }

        /// <summary>
        /// Event raised before the current document changes.
        /// </summary>
        public static event EventHandler CurrentDocumentChanging;

        /// <summary>
        /// Event raised after the current document has changed.
        /// </summary>
        public static event EventHandler CurrentDocumentChanged;

        #region Properties
        /// <summary>
        /// Gets the document associated to the active window. This text view is the window that is focused (by mouse click for example).
        /// </summary>
        public static IDocument ActiveDocument
        {
            get
            {
                DocumentWindow lWindow = ActiveDocumentWindow;
                if (lWindow == null)
                {
                    return null;
                }
                return lWindow.Document;
            }
        }

        /// <summary>
        /// Gets or sets the current document. The current document is a durable designation : even if the application window focus is changed,
        /// the current document remains the same.
        /// </summary>
        public static IDocument CurrentDocument
        {
            get
            {
                return currentDocument;
            }

            // Switches the current document in two optional undo sequences: leave the old one,
            // ending its editing, then enter the new one. Only a known vault offline exception is
            // swallowed.
            internal set
            {
                if (currentDocument == value)
                {
                    return;
                }

                try
                {
                    if (value != null)
                    {
                        DocumentStore.CheckDocumentIsInStore(value);
                    }

                    using (UndoOptionalSequence lUndoOptionalSequence = new UndoOptionalSequence("Leave Document", true))
                    {
                        // Raise CurrentDocumentChanging
                        if (CurrentDocumentChanging != null)
                        {
                            CurrentDocumentChanging(null, EventArgs.Empty);
                        }

                        // Terminate document editing if changing current document
                        if (currentDocument != null)
                        {
                            if (DocumentStore.EditedDocument == currentDocument)
                            {
                                DocumentStore.EndDocumentEditing(value);
                            }
                        }

                        // Handle previous document clearness
                        bool lIsCurrentDocumentUnpurgeable = false;
                        if (currentDocument != null)
                        {
                            // The old document's leave step is marked unpurgeable when the new
                            // document is not in its synchronization group and none of its undo
                            // groups belongs to the vault client's undo manager.
                            if (currentDocument.UndoManager != null && TX.Documents.Session.AcceptsUndoWhenEditingEnded)
                            {
                                if (value == null)
                                {
                                    lIsCurrentDocumentUnpurgeable = true;
                                }
                                else
                                {
                                    DocumentList lSynchronizationGroupDocuments = new DocumentList();
                                    value.GetSynchronizationGroupDocuments(lSynchronizationGroupDocuments);

                                    lIsCurrentDocumentUnpurgeable = !lSynchronizationGroupDocuments.Contains(currentDocument);
                                }

                                if (lIsCurrentDocumentUnpurgeable)
                                {
                                    foreach (UndoGroup lUndoGroup in currentDocument.UndoManager.Groups)
                                    {
                                        if (lUndoGroup.Manager == PdmClientStore.CurrentPdmClient.UndoManager)
                                        {
                                            lIsCurrentDocumentUnpurgeable = false;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        lUndoOptionalSequence.Terminate(lIsCurrentDocumentUnpurgeable);
                    }

                    IPdmClient lPdmClient = PdmClientStore.CurrentPdmClient;
                    if (lPdmClient != null && lPdmClient.IsPdmSequenceRunning)
                    {
                        // While a vault sequence runs, the switch is recorded so undoing the
                        // sequence restores the previous current document.
                        lPdmClient.UndoManager.AddAction(new SetFieldAction<IDocument>(currentDocument, value, (IDocument val) => currentDocument = val));
                    }

                    IDocument lOldDocument = currentDocument;
                    currentDocument = value;

                    using (UndoOptionalSequence lUndoOptionalSequence = new UndoOptionalSequence("Enter Document", true))
                    {
                        // Start document editing if changing current document
                        if (currentDocument != null)
                        {
                            DocumentStore.StartDocumentEditing(lOldDocument, currentDocument);
                        }

                        // Raise CurrentDocumentChanged
                        if (CurrentDocumentChanged != null)
                        {
                            CurrentDocumentChanged(null, EventArgs.Empty);
                        }

                        lUndoOptionalSequence.Terminate(false);
                    }
                }
                catch (Exception e)
                {
                    UndoableException ue = Command.IsUndoableException(e);

                    // we prevent exceptions to be thrown in case this exception type is known as a pdm offline exception. It is safe since it was raised if pdm is offline while reassigning current document to null.
                    // we cannot reference this known exception type here because Zalsania.Pdm.DB assembly is not referenced by TX.
                    if (ue == null || ue.GetType().FullName != "ZalsaNia.Pdm.DB.NoReconnectionException")
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the first child document window associated to an active MDI window. This text view is the most recent one.
        /// </summary>
        public static DocumentWindow ActiveDocumentWindow
        {
            get
            {
                // In store-server mode there is no tab focus, so the document window under the
                // mouse cursor is used.
                if (PdmClientStore.ClientMode == PdmClientMode.PdmStoreServer)
                {
                    // Get mouse position
                    Point lMousePosition = Cursor.Position;

                    // For each document...
                    foreach (IDocument lDocument in DocumentStore.Documents)
                    {
                        // Don't consider unmanaged documents.
                        DocumentUserInterface lDocumentUserInterface = lDocument.UserInterface as DocumentUserInterface;
                        if (lDocumentUserInterface == null)
                        {
                            continue;
                        }

                        // For each of its window...
                        foreach (DocumentWindow lCurrentDocumentWindow in lDocumentUserInterface.DocumentWindows)
                        {
                            // Get its client rectangle.
                            Rectangle lAbsoluteRectangle = lCurrentDocumentWindow.ClientRectangle;

                            // Translate mouse position to client coordinates.
                            Point lRelativeMousePosition = lCurrentDocumentWindow.PointToClient(lMousePosition);
                            if (lAbsoluteRectangle.Contains(lRelativeMousePosition))
                            {
                                return lCurrentDocumentWindow;
                            }
                        }
                    }

                    return null;
                }
                else
                {
                    return ActiveTabPage as DocumentWindow;
                }
            }
        }

        /// <summary>
        /// Gets the TabPage related to the active form.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public static TabPage ActiveTabPage
        {
            get
            {
                FloatingForm lFloatingForm = ActiveDocumentForm as FloatingForm;
                if (lFloatingForm != null)
                {
                    WindowZone lZone = lFloatingForm.Zone;
                    if (lZone != null)
                    {
                        ContentWindow lContentWindow = lZone.ContentWindows.FirstOrDefault(cw => cw.TabControl.IsActive);
                        if (lContentWindow != null)
                        {
                            TabPage lTabPage = lContentWindow.TabControl.SelectedTab;
                            if (lTabPage != null)
                            {
                                return lTabPage;
                            }
                        }
                    }
                }
                else
                {
                    ApplicationWindow lApplicationWindow = ActiveDocumentForm as ApplicationWindow;
                    if (lApplicationWindow == null)
                    {
                        return null;
                    }

                    TabGroupLeaf lActiveDocumentTabGroupLeaf = lApplicationWindow.ActiveDocumentTabGroupLeaf;
                    if (lActiveDocumentTabGroupLeaf == null)
                    {
                        return null;
                    }

                    TabControl lTabControl = lActiveDocumentTabGroupLeaf.GroupControl as TabControl;
                    if (lTabControl == null)
                    {
                        return null;
                    }

                    return lTabControl.SelectedTab;
                }

                return null;
            }
        }
        #endregion Properties

        /// <summary>
        /// Gets all the DocumentWindows of all DocumentUserInterfaces.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<DocumentWindow> DocumentWindows
        {
            get
            {
                // Enumerated lazily over OpenForms; callers that close windows copy the result
                // first, as CloseAllDocumentWindows does.
                for (int i = 0; i < SForms.Application.OpenForms.Count; i++)
                {
                    ApplicationWindow lApplicationWindow = SForms.Application.OpenForms[i] as ApplicationWindow;
                    if (lApplicationWindow != null)
                    {
                        foreach (DocumentWindow lWindow in lApplicationWindow.DocumentWindowsTabbedGroups.DocumentWindows)
                        {
                            yield return lWindow;
                        }
                    }
                    else
                    {
                        // Floating form ?
                        FloatingForm lFloatingForm = SForms.Application.OpenForms[i] as FloatingForm;
                        if (lFloatingForm == null)
                        {
                            continue;
                        }

                        // Has zone containing window displaying document ?
                        WindowZone lZone = lFloatingForm.Zone;
                        if (lZone == null)
                        {
                            continue;
                        }

                        // For each of its tab window...
                        foreach (ContentWindow lTabWindow in lZone.ContentWindows)
                        {
                            // Is it the central one ?
                            if (!lTabWindow.TabControl.IsCentral)
                            {
                                continue;
                            }

                            // For each tab...
                            foreach (TabPage lTabPage in lTabWindow.TabControl.TabPages)
                            {
                                // Is it a document window ?
                                DocumentWindow lWindow = lTabPage as DocumentWindow;
                                if (lWindow == null)
                                {
                                    continue;
                                }

                                yield return lWindow;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the count of document windows of all DocumentUserInterfaces.
        /// </summary>
        public static int DocumentWindowCount
        {
            get
            {
                return Application.DocumentWindows.Count();
            }
        }

        internal static System.Collections.Generic.IEnumerable<TabControl> DocumentTabControls
        {
            get
            {
                for (int i = 0; i < SForms.Application.OpenForms.Count; i++)
                {
                    ApplicationWindow lApplicationWindow = SForms.Application.OpenForms[i] as ApplicationWindow;
                    if (lApplicationWindow != null)
                    {
                        foreach (TabControl lTabControl in lApplicationWindow.DocumentWindowsTabbedGroups.TabControls)
                        {
                            yield return lTabControl;
                        }
                    }
                    else
                    {
                        // Floating form ?
                        FloatingForm lFloatingForm = SForms.Application.OpenForms[i] as FloatingForm;
                        if (lFloatingForm == null)
                        {
                            continue;
                        }

                        // Has zone containing window displaying document ?
                        WindowZone lZone = lFloatingForm.Zone;
                        if (lZone == null)
                        {
                            continue;
                        }

                        // For each of its tab window...
                        foreach (ContentWindow lTabWindow in lZone.ContentWindows)
                        {
                            yield return lTabWindow.TabControl;
                        }
                    }
                }
            }
        }

        #region ActiveDocumentForm
        private static Form activeDocumentForm;
        internal static Form ActiveDocumentForm
        {
            get
            {
                return activeDocumentForm;
            }
            set
            {
                if (activeDocumentForm == value)
                {
                    return;
                }

                // Focus changes are ignored while a document is executing.
                if (DocumentStore.ExecutingDocument != null)
                {
                    return;
                }

                // Deactivate old one
                if (activeDocumentForm != null)
                {
                    ActivateDocumentForm(activeDocumentForm, false);
                }

                // Store new active document window
                activeDocumentForm = value;

                // Activate
                if (activeDocumentForm != null)
                {
                    ActivateDocumentForm(activeDocumentForm, true);
                }
            }
        }

        /// <summary>
        /// For a floating form whose tab control already has the wanted state, the selected page
        /// gets the activation notifications directly; a cancelled Activating stops before
        /// Activated.
        /// </summary>
        private static void ActivateDocumentForm(Form inDocumentForm, bool inActivate)
        {
            // ApplicationWindow ?
            ApplicationWindow lApplicationWindow = inDocumentForm as ApplicationWindow;
            if (lApplicationWindow != null)
            {
                lApplicationWindow.ActiveDocumentTabGroupLeaf.TabControl.IsActive = inActivate;
                return;
            }

            // Floating form ?
            FloatingForm lFloatingForm = inDocumentForm as FloatingForm;
            if (lFloatingForm != null)
            {
                // Has zone ?
                WindowZone lZone = lFloatingForm.Zone;
                if (lZone != null)
                {
                    // Get first window
                    ContentWindow lFirstContentWindow = lZone.ContentWindows.FirstOrDefault();
                    if (lFirstContentWindow != null)
                    {
                        // Is tab page ?
                        TabControl lTabControl = lFirstContentWindow.TabControl;

                        // Active ?
                        if (lTabControl.IsActive != inActivate)
                        {
                            lTabControl.IsActive = inActivate;
                        }
                        else
                        {
                            // Active page ?
                            TabPage lTabPage = lTabControl.SelectedTab;
                            if (lTabPage != null)
                            {
                                if (inActivate)
                                {
                                    CancelEventArgs lCancelEventArgs = new CancelEventArgs();
                                    lTabPage.OnActivating(lCancelEventArgs);

                                    if (lCancelEventArgs.Cancel)
                                    {
                                        return;
                                    }

                                    lTabPage.NotifyActivated();
                                }
                                else
                                {
                                    lTabPage.NotifyDeactivating();
                                    lTabPage.NotifyDeactivated();
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion ActiveDocumentForm

        #region DocWnds

        /// <summary>
        /// Activates specified document.
        /// </summary>
        /// <param name="inDocument">Document to activate.</param>
        public static void ActivateDocument(IDocument inDocument)
        {
            if (Window == null)
            {
                throw new Exception("No application window available.");
            }

            Window.ActivateDocument(inDocument);
        }

        /// <summary>
        /// Create and activate a new document window depending on its type.
        /// </summary>
        /// <remarks>
        /// Document user interfaces are created if null.
        /// </remarks>
        /// <param name="inDocument">Document to show.</param>
        public static DocumentWindow CreateNewDocumentWindow(IDocument inDocument)
        {
            // Check that document is in the store to avoid a crash later.
            DocumentStore.CheckDocumentIsInStore(inDocument);

            // Manage an unmanaged document.
            DocumentWindowFactory lFactory = null;

            // Lookup for exact factory
            foreach (DocumentWindowFactory lSearchedFactory in DocumentWindowFactoryStore.Factories)
            {
                if (lSearchedFactory.DocumentFactory == inDocument.DocumentFactory)
                {
                    // Can't open cause factory doesn't want it
                    if (!lSearchedFactory.CanBeDisplayed)
                    {
                        // Report error
                        Reporting.ReportInformation(Resources.Manager.GetString("This document type cannot be displayed."));
                        return null;
                    }

                    lFactory = lSearchedFactory;
                    break;
                }
            }

            // In a Standalone View Type declared, search for an alternative viewer when document cannot be displayed
            if (lFactory == null)
            {
                if (SX.UI.Application.IsViewerApplication)
                {
                    ViewerDocumentType lViewerDocumentType = inDocument.ViewerDocumentType;
                    if (lViewerDocumentType != ViewerDocumentType.Undefined && lViewerDocumentType != ViewerDocumentType.NotAViewerDocument)
                    {
                        foreach (DocumentWindowFactory lSearchedFactory in DocumentWindowFactoryStore.Factories)
                        {
                            if (lSearchedFactory.ViewerDocumentType == lViewerDocumentType && lSearchedFactory.CanBeDisplayed)
                            {
                                lFactory = lSearchedFactory;
                                break;
                            }
                        }
                    }
                }
            }

            // Can't open cause factory doesn't know document factory.
            if (lFactory != null)
            {
                // Make the user interface if it does not exist.
                if (inDocument.UserInterface == null)
                {
                    inDocument.UserInterface = (IDocumentUserInterface)lFactory.CreateDocumentUserInterface(inDocument);
                }

                // Create non-activated then delegate rest to caller.
                DocumentWindow lDocumentWindow = lFactory.CreateDocumentWindow((DocumentUserInterface)inDocument.UserInterface);
                return lDocumentWindow;
            }

            return null;
        }

        /// <summary>
        /// Close all document windows.
        /// </summary>
        public static bool CloseAllDocumentWindows()
        {
            return CloseAllDocumentWindows(DocumentClosureType.Normal);
        }

        /// <summary>
        /// Close all document windows.
        /// </summary>
        /// <param name="inClosureType">Type of closure.</param>
        public static bool CloseAllDocumentWindows(DocumentClosureType inClosureType)
        {
            if (Window == null)
            {
                throw new Exception("No application window available.");
            }

            List<DocumentWindow> lDocumentWindows = new List<DocumentWindow>();
            foreach (DocumentWindow lDocumentWindow in Application.DocumentWindows)
            {
                lDocumentWindows.Add(lDocumentWindow);
            }

            if (lDocumentWindows.Count == 0)
            {
                return true;
            }

            return Application.CloseDocumentWindows(lDocumentWindows, inClosureType);
        }

        /// <summary>
        /// Close all given document windows.
        /// </summary>
        /// <param name="inDocument">Document which windows have to be closed.</param>
        public static bool CloseDocumentWindows(IDocument inDocument)
        {
            return CloseDocumentWindows(inDocument, DocumentClosureType.Normal);
        }

        /// <summary>
        /// Close all given document windows.
        /// </summary>
        /// <param name="inDocument">Document which windows have to be closed.</param>
        /// <param name="inClosureType">Notification on closure type.</param>
        public static bool CloseDocumentWindows(IDocument inDocument, DocumentClosureType inClosureType)
        {
            return CloseDocumentWindows(new DocumentList(inDocument), inClosureType);
        }

        /// <summary>
        /// Close all given document windows.
        /// </summary>
        /// <param name="inDocuments">Documents which windows have to be closed.</param>
        public static bool CloseDocumentWindows(DocumentList inDocuments)
        {
            return CloseDocumentWindows(inDocuments, DocumentClosureType.Normal);
        }

        /// <summary>
        /// Close all given document windows.
        /// </summary>
        /// <param name="inDocuments">Documents which windows have to be closed.</param>
        /// <param name="inClosureType">Notification on closure type.</param>
        public static bool CloseDocumentWindows(DocumentList inDocuments, DocumentClosureType inClosureType)
        {
            // Handle empty list
            if (inDocuments.IsEmpty)
            {
                return true;
            }

            // Check Window isn't null. If it's, it means no application window has been initialized and therefore all document windows have been closed already...
            if (Window == null && PdmClientStore.ClientMode != PdmClientMode.PdmStoreServer)
            {
                throw new Exception("No application window available.");
            }

            // Lookup for window
            List<DocumentWindow> lDocumentWindows = new List<DocumentWindow>();
            foreach (IDocument document in inDocuments)
            {
                DocumentUserInterface lDocumentUserInterface = document.UserInterface as DocumentUserInterface;
                if (lDocumentUserInterface != null)
                {
                    // Add window to list if it's not already in it...
                    foreach (DocumentWindow window in lDocumentUserInterface.DocumentWindows)
                    {
                        lDocumentWindows.AddIfNew(window);
                    }
                }
            }

            // Handle empty list
            if (lDocumentWindows.Count == 0)
            {
                return true;
            }

            return Application.CloseDocumentWindows(lDocumentWindows, inClosureType);
        }

        /// <summary>
        /// Close specified document window.
        /// </summary>
        /// <param name="inDocumentWindow">Window to close.</param>
        public static bool CloseDocumentWindow(DocumentWindow inDocumentWindow)
        {
            return CloseDocumentWindow(inDocumentWindow, DocumentClosureType.Normal);
        }

        /// <summary>
        /// Close specified document window.
        /// </summary>
        /// <param name="inDocumentWindow">Window to close.</param>
        /// <param name="inClosureType">Notification on closure type.</param>
        public static bool CloseDocumentWindow(DocumentWindow inDocumentWindow, DocumentClosureType inClosureType)
        {
            return Application.CloseDocumentWindows(new List<DocumentWindow>(1, inDocumentWindow), inClosureType);
        }

        /// <summary>
        /// Close specified document windows.
        /// </summary>
        /// <param name="inDocumentWindows">Windows to close.</param>
        public static bool CloseDocumentWindows(List<DocumentWindow> inDocumentWindows)
        {
            return CloseDocumentWindows(inDocumentWindows, DocumentClosureType.Normal);
        }

        /// <summary>
        /// Close specified document windows.
        /// </summary>
        /// <param name="inDocumentWindows">Windows to close.</param>
        /// <param name="inClosureType">Notification on closure type.</param>
        public static bool CloseDocumentWindows(List<DocumentWindow> inDocumentWindows, DocumentClosureType inClosureType)
        {
            if (inDocumentWindows == null || inDocumentWindows.Count == 0)
            {
                throw new ArgumentException("inDocumentWindows is null or empty.");
            }

            // Store "purgeable" documents
            DocumentList lPurgeableDocuments;
            DocumentList lProtectedDocuments = new DocumentList();

            // Handling document windows that are not part of application windows.
            List<DocumentWindow> lDocWndsToClose = new List<DocumentWindow>();

            bool lFound = false;
            foreach (DocumentWindow lWnd in inDocumentWindows)
            {
                foreach (DocumentWindow lDocWnd in Application.DocumentWindows)
                {
                    if (lWnd == lDocWnd)
                    {
                        lFound = true;
                        break;
                    }
                }

                if (!lFound)
                {
                    lDocWndsToClose.AddIfNew(lWnd);
                }
            }

            // We must perform this reverse lookup since tabpages are reordered when calling FinalizeTabpageClosure
            List<int> lIndexesOfDocWndsToClose = new List<int>();

            int lIndex = 0;
            foreach (DocumentWindow lCurDoc in Application.DocumentWindows)
            {
                if (inDocumentWindows.Contains(lCurDoc))
                {
                    lIndexesOfDocWndsToClose.Add(lIndex);
                }
                lIndex++;
            }

            Trace.WriteTimeAndLine(string.Format("CloseDocumentWindows DocumentStore.EditingContextDocument: {0}, DocumentStore.EditedDocument: {1}",
                DocumentStore.EditingContextDocument != null ? TraceDocument.GetDocumentData(DocumentStore.EditingContextDocument) : "null",
                DocumentStore.EditedDocument != null ? TraceDocument.GetDocumentData(DocumentStore.EditedDocument) : "null"));

            foreach (DocumentWindow lDocWnd in inDocumentWindows) // Close document windows
            {
                if (DocumentStore.EditingContextDocument != null && DocumentStore.EditedDocument == lDocWnd.Document)
                {
                    List<DocumentWindow> lWindowsThatWillBeClosed = new List<DocumentWindow>();
                    lWindowsThatWillBeClosed.Add(lDocWnd);
                    lPurgeableDocuments = GetDocumentsToClose(lWindowsThatWillBeClosed);

                    if (lPurgeableDocuments.Count != 0)
                    {
                        DocumentClosingEventArgs lDocumentClosingEventArgs = new DocumentClosingEventArgs(inClosureType);
                        try
                        {
                            PdmClientStore.CurrentPdmClient.OnDocumentWindowsClosing(lPurgeableDocuments, lDocumentClosingEventArgs, lProtectedDocuments);
                        }
                        catch (UndoableException ex)
                        {
                            Reporting.ReportError(ex.Message);
                        }


                        // Can't close this window, don't close others
                        if (lDocumentClosingEventArgs.Cancel)
                        {
                            return false;
                        }

                        // Save "commitable" documents IN THEIR OWN USER INTERFACE
                        foreach (DocumentWindow lWindow in lWindowsThatWillBeClosed)
                        {
                            if (lProtectedDocuments.Contains(lWindow.Document) && lWindow.Document.IsDirty)
                            {
                                lWindow.Save();
                            }
                        }

                        // Check close capabilities before closing window
                        lDocWnd.EndEditings();

                        try
                        {
                            PdmClientStore.CurrentPdmClient.OnDocumentWindowsClosed(lPurgeableDocuments);
                        }
                        catch (UndoableException ex)
                        {
                            Reporting.ReportError(ex.Message);
                        }

                        lPurgeableDocuments.Clear();
                    }
                    else
                    {
                        lDocWnd.EndEditings();
                    }
                }
                else if (lDocWnd == ActiveDocumentWindow)
                {
                    lDocWnd.EndEditings();
                }
            }

            // We must perform this reverse lookup since tabpages are reordered when calling FinalizeTabpageClosure
            lIndex = 0;
            foreach (DocumentWindow lCurDoc in Application.DocumentWindows)
            {
                if (lIndexesOfDocWndsToClose.Contains(lIndex))
                {
                    lDocWndsToClose.Add(lCurDoc);
                }
                lIndex++;
            }

            // Ask all document parts whether they can be closed.
            foreach (DocumentWindow lDocWnd in lDocWndsToClose)
            {
                CancelEventArgs lCancelEventArgs = new CancelEventArgs();

                lDocWnd.OnClosing(lCancelEventArgs);

                // Can't close this window, don't close others
                if (lCancelEventArgs.Cancel)
                {
                    return false;
                }
            }

            // On main window closing nothing is passed to the vault as purgeable.
            if (inClosureType == DocumentClosureType.MainWindowClosing)
            {
                lPurgeableDocuments = new DocumentList();
            }
            else
            {
                lPurgeableDocuments = GetDocumentsToClose(lDocWndsToClose);
            }

            lProtectedDocuments = new DocumentList();
            if (lPurgeableDocuments.Count != 0)
            {
                DocumentClosingEventArgs lDocumentClosingEventArgs = new DocumentClosingEventArgs(inClosureType);
                try
                {
                    PdmClientStore.CurrentPdmClient.OnDocumentWindowsClosing(lPurgeableDocuments, lDocumentClosingEventArgs, lProtectedDocuments);
                }
                catch (UndoableException ex)
                {
                    Reporting.ReportError(ex.Message);
                }

                // Can't close this window, don't close others
                if (lDocumentClosingEventArgs.Cancel)
                {
                    return false;
                }
            }

            // bypass selection events
            foreach (TabControl lTabControl in DocumentTabControls)
            {
                lTabControl.DelaysSelection = true;
            }

            // Save "commitable" documents
            foreach (DocumentWindow lDocWnd in lDocWndsToClose)
            {
                if (lProtectedDocuments.Contains(lDocWnd.Document) && lDocWnd.Document.IsDirty)
                {
                    lDocWnd.Save();

                    // if document must stay open : stop operation
                    if (lDocWnd.Document != null && lDocWnd.Document.IsDirty)
                    {
                        return false;
                    }
                }
            }

            // notify document windows closing
            foreach (DocumentWindow lDocWnd in lDocWndsToClose)
            {
                lDocWnd.NotifyCloseRaw();
            }

            if (lPurgeableDocuments.Contains(CurrentDocument))
            {
                CurrentDocument = null;
            }

            // notify purge
            if (lPurgeableDocuments.Count > 0)
            {
                try
                {
                    PdmClientStore.CurrentPdmClient.OnDocumentWindowsClosed(lPurgeableDocuments);
                }
                catch (UndoableException ex)
                {
                    Reporting.ReportError(ex.Message);
                }
            }

            if (lFound)
            {
                try
                {
                    TabPage.FinalizeTabPageClosure();
                }
                catch (Exception e)
                {
                    // A "Document is not in the store" error from tab finalization is tolerated;
                    // others are rethrown.
                    if (!e.Message.StartsWith("Document is not in the store"))
                    {
                        throw e;
                    }
                }
            }
            else
            {
                // Stop delaying selection
                foreach (TabControl lTabControl in DocumentTabControls)
                {
                    lTabControl.DelaysSelection = false;
                }
            }

            return true;
        }

        private static bool ContainsOneDocumentWindowNotIn(DocumentWindow inDocWnd, List<DocumentWindow> inDocWnds)
        {
            foreach (DocumentWindow lDocWnd in inDocWnd.DocumentUserInterface.DocumentWindows)
            {
                if (!inDocWnds.Contains(lDocWnd))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks windows from last to first, dropping windows whose document is already gone. A
        /// document with another window outside the set goes to one list, and one whose windows all
        /// close goes to the other.
        /// </summary>
        private static DocumentList GetDocumentsToClose(List<DocumentWindow> ioDocWndsToClose)
        {
            DocumentList lPurgeableDocuments = new DocumentList();
            DocumentList lProtectedDocuments = new DocumentList();

            // Iterate for each document window to close and check capabilities
            for (int i = ioDocWndsToClose.Count - 1; i >= 0; i--)
            {
                DocumentWindow lDocWnd = ioDocWndsToClose[i];
                IDocument lDocument = lDocWnd.Document;

                // Handle case of a document that would have been purged by another window that has been closed in the same pass.
                if (lDocument == null)
                {
                    ioDocWndsToClose.RemoveAt(i);
                    continue;
                }

                // Lookup for document in already prepared lists
                if (!lProtectedDocuments.Contains(lDocument) && !lPurgeableDocuments.Contains(lDocument))
                {
                    // If document has another related window, by saving it we mark it as saveable
                    if (ContainsOneDocumentWindowNotIn(lDocWnd, ioDocWndsToClose))
                    {
                        lPurgeableDocuments.Add(lDocument);
                    }
                    else
                    {
                        lProtectedDocuments.Add(lDocument);
                    }
                }
            }

            return lProtectedDocuments;
        }

        /// <summary>
        /// Asks the user if a set of documents have to be saved, when a window is about to be closed.
        /// </summary>
        /// <param name="inDocsToClose">The set of documents whose a window is to be closed.</param>
        /// <param name="inClosureType">The type of closure.</param>
        /// <param name="outDocsToSave">Out: The subset of documents to save.</param>
        public static DialogResult AskForSavingDocuments(DocumentList inDocsToClose, DocumentClosureType inClosureType, DocumentList outDocsToSave)
        {
            string lMessage = Resources.Manager.GetString("Would you like to save changes to these documents?") + "\n\n";
            DocumentList lSearchDuplicates = new DocumentList();

            // Null and repeated documents are skipped. Only dirty, writable, not analysis-only
            // documents are listed.
            for (int i = 0; i < inDocsToClose.Count; i++)
            {
                IDocument lDocument = inDocsToClose[i];
                if (lDocument == null || lSearchDuplicates.Contains(lDocument))
                {
                    continue;
                }

                lSearchDuplicates.Add(lDocument);

                if (lDocument.IsDirty && !lDocument.IsReadOnly && !lDocument.IsAnalyzedOnly)
                {
                    outDocsToSave.Add(lDocument);
                    // Saved local files show a path shortened to 60 characters; vault or unsaved
                    // documents show their name.
                    lMessage += "     - " + (lDocument.IsSaved && !lDocument.IsManagedByPdm ? SX.IO.Path.MakeShortFilePath(lDocument.FileFullName, 60) : lDocument.Name?.ToString()) + "\n";
                }
            }

            // Checks if at least one document to save
            if (outDocsToSave.Count == 0)
            {
                return DialogResult.No;
            }

            // Show a message box to ask the user if he wants to save the dirty documents
            DialogResult lResult = DialogResult.No;
            if (inClosureType == DocumentClosureType.Normal)
            {
                // Normal mode
                lResult = MessageBox.Show(lMessage, Application.Name, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            }
            else
            {
                // Forced modes: Document deletion and application closure (and possibly ZalsaNia'Project, Default)
                lResult = inClosureType == DocumentClosureType.DocumentDeleting ? DialogResult.Yes : DialogResult.No;
            }

            // Evaluates user choice
            if (lResult != DialogResult.Yes)
            {
                // Clear the list of documents to save
                outDocsToSave.Clear();
            }

            return lResult;
        }

        /// <summary>
        /// Closing a document from the store first closes its windows; a refusal cancels the
        /// store's closing.
        /// </summary>
        private static void DocumentStore_DocumentClosing(object sender, DocumentStore.DocumentClosingEventArgs e)
        {
            if (!CloseDocumentWindows(e.Document))
            {
                e.Canceled = true;
            }
        }

        #endregion DocWnds

        internal static Control ActiveControl
        {
            get
            {
                return Controls.Tools.SearchActiveControl(Window);
            }
        }
    }
}
