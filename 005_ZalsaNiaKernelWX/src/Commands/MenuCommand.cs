/*
 * Decides whether a menu command is shown, enabled and offered in context menus, formats its
 * shortcut and tooltip, loads and decorates its image, and runs it. DoInvoke is the entry point.
 * It checks the license, debugger and analysis-only restrictions, then consults IsEnabled, which
 * combines the store's veto, CheckInvokingMode and the overridable CanInvoke chain. It then
 * collects prediction data and calls the overridable Invoke between InitializeInvokation and
 * TerminateInvokation. Subclasses change these gates mainly by overriding the virtual flag
 * properties, while static state shared by every command caches the localized modifier names and
 * the type name of the last rerunnable command. After accept, cancel or reload, the command sends
 * usage data when it supports data extraction, and requests new predictions when the prediction
 * manager is open.
 */
namespace ZalsaNia.Kernel.WX.Commands {
  using System; 
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;
  using System.Drawing; 
  using System.Drawing.Imaging;
  using System.Reflection;
  using System.Resources;
  using System.Security.Permissions;
  using System.Text;
  using System.Windows.Forms; 
  using System.Xml.Serialization;
  using ZalsaNia.Kernel.SX;
  using ZalsaNia.Kernel.TX;
  using ZalsaNia.Kernel.TX.AddIns;
  using ZalsaNia.Kernel.SX.Collections.Generic;
  using ZalsaNia.Kernel.TX.Documents;
  using ZalsaNia.Kernel.WX.Menus;
  using ZalsaNia.Kernel.SX.Protection;
  using ZalsaNia.Kernel.TX.Pdm;
  using ZalsaNia.Kernel.TX.Undo;
  using ZalsaNia.Kernel.WX.Commands.Prediction;
  using ZalsaNia.Kernel.WX.Documents;
  using ZalsaNia.Kernel.TX.DataExtraction;
  using ZalsaNia.Kernel.SX.UI;
  using ZalsaNia.Kernel.SX.Globalization; 
  using ZalsaNia.Kernel.WX.Pdm.Resources;

  using Collection = ZalsaNia.Kernel.SX.Collections;
  using Application = ZalsaNia.Kernel.WX.Application;
  using MessageBox = ZalsaNia.Kernel.WX.MessageBox;
  using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
  using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
  using String = System.String;

  /// <summary>
  /// Defines a MenuCommand. 
  /// </summary>
  [Obfuscation(Exclude = true)]
  public abstract class MenuCommand : Command {

    /// <summary>
    /// The enum for the different kinds of different resources images.
    /// </summary>
    private enum ResourceImageType : byte {
      /// <summary>
      /// None is the default value, so a command whose constructor finds no embedded image keeps
      /// None, and GetBitmap then returns null.
      /// </summary>
      None,
      Bitmap,
      Icon
    }
    #region attributes 

    /// <summary>
    /// A null scope means membership in ExistsInCurrentMenu is decided by the active window's
    /// factory menu, and IntersectsWithInvokationScope returns false.
    /// </summary>
    private MenuCommandInvokationScope invokationScope;
    /// <summary>
    /// Created on first read by its property, so readers going through
    /// InvokationScopeForbiddingContextMenu never see null.
    /// </summary>
    private MenuCommandInvokationScope invokationScopeForbiddingContextMenu;

    /// <summary>
    /// These three strings are loaded from resources on first use and then shared by every command
    /// instance.
    /// </summary>
    private static string ctrlLocalizedString;
    private static string shiftLocalizedString;
    private static string altLocalizedString;

    /// <summary>
    /// Holds the full type name of the latest command that reached Invoke through DoInvoke with
    /// SupportsRerun true; it is shared across all instances.
    /// </summary>
    private static string lastUsedCommand;

    // specifies the resource image type
    private ResourceImageType resourceImageType;

    // specifies the resource image class type.
    private Type resourceImageClassType;

    // specifies the file extension name
    private string resourceImageExtensionName;
    
    /// <summary>
    /// Switches between the two calls of ProcessInitialCommand: set when the initial command is
    /// launched, cleared on the following call.
    /// </summary>
    private bool initialCommandInvoked = false;
    private object previousCommandValue = null;

    /// <summary>
    /// Keys.Modifiers marks the value as not yet computed; RealShortcutKey fills it on first read.
    /// </summary>
    private Keys realShortcutKey = Keys.Modifiers;

    private string category;
    private string unlocalizedCategory;
    private bool isCategoryUpToDate = false;

    private bool isFromUserAction = false;

    private int canFillContextMenuCalls = 0;

    #endregion attributes 

    #region properties 

    /// <summary>
    /// Gets or sets the invokation scope.
    /// </summary>
    internal MenuCommandInvokationScope InvokationScope {
      get {
        return this.invokationScope;
      }

      set {
        this.invokationScope = value;
      }
    }

    /// <summary>
    /// Gets the invokation scope forbidding its appearance in the context menu.
    /// </summary>
    internal MenuCommandInvokationScope InvokationScopeForbiddingContextMenu {
      get {
        if (this.invokationScopeForbiddingContextMenu == null) {
          this.invokationScopeForbiddingContextMenu = new MenuCommandInvokationScope();
        }

        return this.invokationScopeForbiddingContextMenu;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the command exists in the current menu. Applies only to commands
    /// declared with the OfMainMenuAttribute (otherwise returns false).
    /// </summary>
    internal bool ExistsInCurrentMenu {
      get {
        DocumentWindow documentWindow = Application.ActiveDocumentWindow;

        // Without a scope, the command is present only if the active window, its factory and that
        // factory's menu all exist and the menu contains this command type; any missing link gives
        // false.
        if (this.InvokationScope == null) {
          if (documentWindow == null)
            return false;

          DocumentWindowFactory documentWindowFactory = documentWindow.Factory;

          if (documentWindowFactory == null)
            return false;

          Menus.Menu menu = documentWindowFactory.Menu;

          if (menu == null)
            return false;

          return menu.Contains(this.GetType());
        }
        else {
          Collection.Generic.Set<DocumentWindowFactory> documentFactories = this.InvokationScope.DocumentFactories;

          switch (this.InvokationScope.Type) {
            // A global command counts as present when no document window is active; otherwise the
            // active window's factory must be in the scope's factory set.
            case MenuCommandInvokationScopeType.Global:
              if (documentWindow == null)
                return true;

              if (documentFactories == null)
                return false;

              return documentFactories.Contains(documentWindow.Factory);

            // A document-scoped command needs both an active window and a factory set, and the
            // window's factory must be in the set.
            case MenuCommandInvokationScopeType.Document: {
                if (documentWindow == null || documentFactories == null)
                  return false;

                return documentFactories.Contains(documentWindow.Factory);
              }

            // Any other scope type, such as None, is treated as absent from the menu.
            default:
              return false;
          }
        }
      }
    }

    /// <summary>
    /// Gets the localized version of "Ctrl".
    /// </summary>
    private static string CtrlLocalizedString {
      get {
        if (MenuCommand.ctrlLocalizedString == null) {
          // If the resource lookup returns null, the field stays null and the lookup is repeated
          // on the next read.
          MenuCommand.ctrlLocalizedString = Resources.Manager.GetString("Ctrl");
        }

        return MenuCommand.ctrlLocalizedString;
      }
    }

    /// <summary>
    /// Gets the localized version of "Shift"
    /// </summary>
    private static string ShiftLocalizedString {
      get {
        if (MenuCommand.shiftLocalizedString == null) {
          MenuCommand.shiftLocalizedString = Resources.Manager.GetString("Shift");
        }

        return MenuCommand.shiftLocalizedString;
      }
    }

    /// <summary>
    /// Gets the localized version of "Alt"
    /// </summary>
    private static string AltLocalizedString {
      get {
        if (MenuCommand.altLocalizedString == null) {
          MenuCommand.altLocalizedString = Resources.Manager.GetString("Alt");
        }

        return MenuCommand.altLocalizedString;
      }
    }

    /// <summary>
    /// Gets the value indicating that the last used command is this one.
    /// </summary>
    internal static string LastUsedCommand {
      get {
        return MenuCommand.lastUsedCommand;
      }
    }

    /// <summary>
    /// Modifiers are written in the fixed order Ctrl, Shift, Alt, and each is removed from the
    /// value so that only the key remains. For example, Control|Shift|D3 gives "Ctrl+Shift+3" with
    /// localized names, Alt|NumPad5 gives "Alt+5 (Numerical Pad)", and Control|F3 gives "Ctrl+F3"
    /// from the enum name.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)")]
    internal static string GetShortcutKeyDisplayString(Keys inKeys) {
      // Keys.None yields an empty string; ToolTipText checks for None first so it never appends
      // empty parentheses for it.
      if (inKeys == Keys.None)
        return "";

      StringBuilder stringBuilder = new StringBuilder();

      // Ctrl.
      if ((inKeys & Keys.Control) != 0) {
        stringBuilder.Append(CtrlLocalizedString + "+");

        inKeys &= ~Keys.Control;  // Removes.
      }

      // Shift.
      if ((inKeys & Keys.Shift) != 0) {
        stringBuilder.Append(ShiftLocalizedString + "+");

        inKeys &= ~Keys.Shift;  // Removes.
      }

      // Alt.
      if ((inKeys & Keys.Alt) != 0) {
        stringBuilder.Append(AltLocalizedString + "+");

        inKeys &= ~Keys.Alt;  // Removes.
      }

      string display = null;

      // Top-row digits are shown as their number by subtracting D0's code, so D7 appears as "7"
      // rather than the enum name "D7".
      if (inKeys >= Keys.D0 && inKeys <= Keys.D9) {
        display = (((int)inKeys) - ((int)Keys.D0)).ToString();
      }
      else if (inKeys >= Keys.NumPad0 && inKeys <= Keys.NumPad9) {
        // Keypad digits get the same numeric form plus a localized suffix, which tells them apart
        // from top-row digits.
        display = (((int)inKeys) - ((int)Keys.NumPad0)).ToString() + " (" + WX.Resources.Manager.GetString("Numerical Pad") + ")";
      }
      else {
        display = inKeys.ToString();
      }

      stringBuilder.Append(display);
      return stringBuilder.ToString();
    }
    #endregion properties

    #region new and Dispose 
    /// <summary>
    /// Initializes a new instance of the MenuCommand class.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public MenuCommand() : base() {
      // Retrieving resource image infos
      ManifestResourceInfo info = Assembly.GetAssembly(this.GetType()).GetManifestResourceInfo(this.GetType().FullName + ".ico");

      if (info != null) {
        this.resourceImageType = ResourceImageType.Icon;
        this.resourceImageClassType = this.GetType();
        this.resourceImageExtensionName = "ico";

        return;  // found.
      }

      info = Assembly.GetAssembly(this.GetType()).GetManifestResourceInfo(this.GetType().FullName + ".bmp");

      // This is the bitmap fallback; if neither resource exists, the image type stays None, the
      // image fields stay null, and no image is produced.
      if (info != null) {
        this.resourceImageType = ResourceImageType.Bitmap;
        this.resourceImageClassType = this.GetType();
        this.resourceImageExtensionName = "bmp";

        return;  // found.
      }
    }

    /// <summary>
    /// Initializes a new instance of the MenuCommand class.
    /// </summary>
    /// <param name="inName">The name.</param>
    /// <param name="inResourceImageType">The type where the image should be loaded from.</param>
    /// <param name="inResourceImageExtensionName">The image file type to be loaded from which will fulfill the resource's image loading.</param>
    public MenuCommand(string inName,	Type inResourceImageType, string inResourceImageExtensionName)
      : base(inName) {
      // Retrieving resource image infos
      if (inResourceImageExtensionName.EndsWith("ico")) {
        // Any extension ending in "ico" selects icon loading, and every other extension is treated
        // as a bitmap; a null extension makes EndsWith throw.
        this.resourceImageType = ResourceImageType.Icon;
      }
      else {
        this.resourceImageType = ResourceImageType.Bitmap;
      }

      this.resourceImageClassType = inResourceImageType;
      this.resourceImageExtensionName = inResourceImageExtensionName;
    }
    #endregion new and Dispose

    #region methods 

    /// <summary>
    /// Tells whether invoking the command changes the current document (the command bar offers such a command only
    /// while a document is open).
    /// </summary>
    internal bool ModifiesReallyCurrentDocument => this.ModifiesCurrentDocument;

    /// <summary>
    /// The method called to indicate whether the status is ENABLED or DISABLED.
    /// </summary>
    public bool IsEnabled {
      get {
        // While automation is on, every command reports disabled before any other check.
        if (Automating.IsOn) {
          return false;
        }

        bool isInhibited;

        // The store can veto the command through this notification before any command-specific
        // check runs.
        MenuCommandStore.OnCommandEnabledStateUpdating(this, out isInhibited);

        if (isInhibited) {
          return false;
        }

        string comment;

        // The invoking-mode check runs before CanInvoke; its comment text is not used here.
        if (!this.CheckInvokingMode(out comment)) {
          return false;
        }

        bool canInvoke;

        // An UndoableException raised while evaluating CanInvoke is traced and turned into a
        // disabled state; other exceptions propagate to the caller.
        try {
          canInvoke = this.CanInvoke;
        }
        catch (UndoableException e) {
          SX.Diagnostics.Trace.WriteTimeAndLine(e.Message);
          return false;
        }

        if (!canInvoke) {
          // A command that cannot run still reports enabled while the menu customizer is active.
          return MenuCustomizer.IsActive;
        }

        return true;
      }
    }

    /// <summary>
    /// Determines if the command has the right to execute.
    /// </summary>
    protected internal virtual bool CanInvoke {
      get {
        // The subclass requirement flags are checked in order: menu membership, a current document
        // (writable if the command modifies it), an active window, focus on the current document,
        // and PDM client mode. The first failing check returns false.
        if (this.NeedsToBeInMenu && !this.ExistsInCurrentMenu) {
          return false;
        }

        IDocument currentDocument = Application.CurrentDocument;

        if (this.NeedsCurrentDocument) {
          if (currentDocument == null) {
            return false;
          }

          // A read-only document blocks only commands that declare they modify the current
          // document.
          if (this.ModifiesCurrentDocument && currentDocument.IsReadOnly) {
            return false;
          }
        }

        DocumentWindow activeDocumentWindow = Application.ActiveDocumentWindow;

        if (this.NeedsActiveDocumentWindow && activeDocumentWindow == null) {
          return false;
        }

        // if both are not null we check if the current document is the one that has the focus !
        if (currentDocument != null && activeDocumentWindow != null && this.MustCurrentDocumentBeActive && (currentDocument != activeDocumentWindow.Document)) {
          return false;
        }

        // In either PDM explorer mode, a command must opt in through SupportsPdmExplorerMode.
        if (PdmClientStore.ClientMode == PdmClientMode.PdmExplorer || PdmClientStore.ClientMode == PdmClientMode.PdmExplorerRunningInViewerControl) {
          if (!this.SupportsPdmExplorerMode) {
            return false;
          }
        }

        // In viewer-control mode without an application window, the command must also support
        // viewer-control mode; IsShown applies the same rule.
        if (PdmClientStore.ClientMode == PdmClientMode.PdmExplorerRunningInViewerControl && !this.SupportsViewerControlMode && Application.Window == null) {
          return false;
        }

        return true;
      }
    }

    [Obfuscation(ApplyToMembers = true, Exclude = true, StripAfterObfuscation = true)]
    public virtual bool SupportsRerun {
      get {
        return true;
      }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected virtual bool SupportsEvaluationVersion {
      get {
        return true;
      }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected virtual bool SupportsAttachedDebugger {
      get {
        return false;
      }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected virtual bool NeedsToBeInMenu {
      get {
        return false;
      }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected virtual bool NeedsActiveDocumentWindow {
      get {
        // This defaults to NeedsCurrentDocument, so overriding only that property also changes the
        // active-window requirement.
        return this.NeedsCurrentDocument;
      }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected virtual bool MustCurrentDocumentBeActive {
      get {
        return true;
      }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected virtual bool NeedsCurrentDocument {
      get {
        return true;
      }
    }

    /// <summary>
    /// Determines if the command is an advanced command (advanced commands are only valid in an advanced mode).
    /// </summary>
    protected internal virtual bool IsAdvanced {
      get {
        return false;
      }
    }

    protected internal virtual bool IsChecked {
      get {
        return false;
      }
    }

    protected internal virtual string Category {
      get {
        return this.category;
      }
      set {
        // A "Debug" category is ignored unless the command itself is in the Debug development
        // state; the earlier category then stays.
        if (value == "Debug" && this.DevelopmentState != CommandDevelopmentState.Debug)
          return;

        this.category = value;
      }
    }

    /// <summary>
    /// To ensure globalization consistency we don't used the category in its localized state.
    /// We save it internally with this variable.
    /// </summary>
    internal string UnlocalizedCategory {
      get {
        return this.unlocalizedCategory;
      }
      set {
        // This follows the same rule as Category, so the two values stay consistent for non-debug
        // commands.
        if (value == "Debug" && this.DevelopmentState != CommandDevelopmentState.Debug)
          return;

        this.unlocalizedCategory = value;
      }
    }

    internal virtual bool IsCategoryUpToDate {
      get {
        return this.isCategoryUpToDate;
      }
      set {
        this.isCategoryUpToDate = value;
      }
    }

    /// <summary>
    /// Gets/Sets depending on if the call to the command comes from the UI or a script (addin).
    /// </summary>
    internal bool IsFromUserAction {
      get {
        return this.isFromUserAction;
      }
      set {
        this.isFromUserAction = value;
      }
    }

    protected internal virtual string ContextMenuCategory {
      // defaults
      get {
        return null;
      }
    }

    /// <summary>
    /// Gets the menu text (debug commands have the word "(Debug)" after their names).
    /// </summary>
    protected internal virtual string MenuText {
      get {
        // For example, a Debug command named "Export" shows "Export (Debug)".
        if (DevelopmentState == CommandDevelopmentState.Debug)
          return Name + " (Debug)";

        return Name;
      }
    }

    /// <summary>
    /// Gets the tool tip text.
    /// </summary>
    protected internal string ToolTipText {
      get {
        // For example, a MenuText of "Open" with Ctrl+O as the real shortcut gives "Open
        // (Ctrl+O)"; without a shortcut the text is MenuText alone.
        if (RealShortcutKey != Keys.None) {
          return MenuText + " (" + GetRealShortcutKeyDisplayString() + ")";
        }

        return MenuText;
      }
    }

    protected virtual bool CanFillPDMContextMenu {
      get {
        return false;
      }
    }

    /// <summary>
    /// For commands appearing in the context menu, specifies in which context groups
    /// they are added.
    /// </summary>
    protected internal virtual ContextGroup SupportedContextGroups {
      get {
        return ContextGroup.Cad;
      }
    }
    
    /// <summary>
    /// Determines if the command is shown.
    /// </summary>
    protected internal virtual bool IsShown {
      get {
        // Debug commands are never shown, whatever the license or user level.
        if (DevelopmentState == CommandDevelopmentState.Debug) {
          return false;
        }

        CommandLicenseValidity licenseValidity;

        // The license only matters when protection can be used and this command's license is
        // invalid. The command is then hidden if the overall status is not valid or reduced mode
        // is on, or, with a valid status, if its own validity is Forbidden. Other validity states
        // keep it visible.
        if (LicenseManager.ProtectionCanBeUsed && !IsLicenseValid(out licenseValidity)) {
          if (LicenseManager.Status != ProtectionStatus.Valid || LicenseManager.IsInReducedFunctionalityMode) {
            return false;
          }

          if (LicenseManager.Status == ProtectionStatus.Valid && licenseValidity == CommandLicenseValidity.Forbidden) {
            return false;
          }
        }

        // Advanced commands appear only for users at the advanced level.
        if (!UserLevel.IsAdvanced && this.IsAdvanced) {
          return false;
        }

        if (PdmClientStore.ClientMode == PdmClientMode.PdmExplorerRunningInViewerControl && !this.SupportsViewerControlMode && Application.Window == null) {
          return false;
        }

        return true;
      }
    }

    protected internal virtual bool IsHiddenWhenDisabled {
      get {
        return false;
      }
    }

    protected internal virtual bool NeedsIconChanging {
      get {
        return false;
      }
    }

    protected internal virtual bool NeedsMenuTextChanging {
      get {
        return false;
      }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected virtual Type InitialCommandType {
      get {
        return null;
      }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected virtual string InitialCommandFullName {
      get {
        return null;
      }
    }


    [Obfuscation(Feature = "renaming", Exclude = true)]
    [XmlIgnore]
    public object PreviousCommandValue {
      get {
        return this.previousCommandValue;
      }
      
      internal set {
        this.previousCommandValue = value;
      }
    }

    /// <summary>
    /// The value the command hands back to its caller once it has run (e.g. the objects it made).
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    [XmlIgnore]
    public object NextCommandValue { get; protected set; }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected internal virtual int ContextMenuPriority {
      get {
        return 1000;
      }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected internal virtual ContextMenuLevel ContextMenuLevel {
      get {
        return ContextMenuLevel.Default;
      }
    }

    internal ContextMenuLevel CustomContextMenuLevel {
      get {
        // The declared level is passed as the default, which a ribbon menu customization can
        // replace.
        return GetCustomContextMenuLevel(ContextMenuLevel);
      }
    }

    protected internal virtual bool IsInContextMenuStock {
      get {
        return false;
      }
    }

    internal bool CustomIsInContextMenuStock {
      get {
        // The command's own default applies unless the ribbon menu is customized and holds an
        // entry for this type with a non-null value. A missing window, ribbon or menu keeps the
        // default.
        bool result = IsInContextMenuStock;
        ApplicationWindow applicationWindow = Application.Window;

        if (applicationWindow == null) {
          return result;
        }

        RibbonControl ribbonControl = applicationWindow.InnerRibbonControl;

        if (ribbonControl == null) {
          return result;
        }

        Menus.Menu menu = ribbonControl.Menu;
        
        if (menu == null || !menu.IsCustomized) {
          return result;
        }

        string commandTypeFullName = GetType().FullName;
        
        if (menu.CustomContextMenu.ContainsKey(commandTypeFullName)) {
          CustomCommandData customCommandData = menu.CustomContextMenu[commandTypeFullName];

          bool? isInCategoryStock = customCommandData.IsInContextMenuStock;

          if (isInCategoryStock != null) {
            result = isInCategoryStock.Value;
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Gets the command shortcut (e.g. "Ctrl + F3").
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected virtual Keys ShortcutKey {
      get {
        return Keys.None;
      }
    }

    /// <summary>
    /// Gets a value that may be the same as ShortcutKey but may also be defined by an attribute in a Configuration.
    /// </summary>
    public Keys RealShortcutKey {
      get {
        // Only the first read, or a read after the sentinel is restored, consults the
        // configuration; later reads return the cached key.
        if (this.realShortcutKey == Keys.Modifiers) {
          this.UpdateRealShortcutKey();
        }

        return this.realShortcutKey;
      }
    }

    protected internal virtual bool IsShortcutAllowed {
      get {
        return true;
      }
    }

    internal virtual bool IsShortcutAllowedWithModalDialog {
      get {
        return false;
      }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected internal virtual bool IsShorcutInOnOffMode {
      get {
        return false;
      }
    }

    internal Type ResourceImageClassType {
      get {
        return this.resourceImageClassType;
      }
    }

    internal string ResourceImageExtensionName {
      get {
        return this.resourceImageExtensionName;
      }
    }

    internal int CanFillContextMenuCalls {
      get {
        return this.canFillContextMenuCalls;
      }

      set {
        this.canFillContextMenuCalls = value;
      }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    public virtual bool AreSameShortcutCallsHandled {
      get {
        return false;
      }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected virtual bool SupportsDataExtraction {
      get {
        return false;
      }
    }
    #endregion methods

    #region override  
    internal override bool ProcessInitialCommand() {
      // The method works in two calls. On the first, if an initial command is declared, it builds
      // that command, makes this command its successor, hands over PreviousCommandValue, sets the
      // flag, runs it and returns false. The next call finds the flag set, clears it and returns
      // true. With no initial command declared, it returns true and leaves the flag unchanged.
      if (!this.initialCommandInvoked) {
        string commandTypeFullName = this.InitialCommandFullName;

        // InitialCommandFullName takes precedence; InitialCommandType is used only when the name
        // is null or empty.
        if (string.IsNullOrEmpty(commandTypeFullName)) {
          Type commandType = this.InitialCommandType;

          if (commandType != null) {
            commandTypeFullName = commandType.FullName;
          }
        }


        if (!string.IsNullOrEmpty(commandTypeFullName)) {
          MenuCommand initialMenuCommand = MenuCommandStore.CreateCommand(commandTypeFullName);

          if (initialMenuCommand == null) {
            // The store must be able to create a MenuCommand from the name; otherwise an exception
            // is thrown.
            throw new Exception(commandTypeFullName + " isn't a MenuCommand. An InitialCommand must be a MenuCommand.");
          }

          // The initial command may not declare its own next command, because
          // SetInternalNextCommand installs this command in that role.
          if (initialMenuCommand.NextCommandType != null || !string.IsNullOrEmpty(initialMenuCommand.NextCommandFullName)) {
            throw new Exception("An initial command cannot have a NextCommand.");
          }

          initialMenuCommand.SetInternalNextCommand(this);

          initialMenuCommand.PreviousCommandValue = this.PreviousCommandValue;
          
          // The flag is set before the initial command runs, so the next call to this method takes
          // the reset branch instead of launching it again.
          this.initialCommandInvoked = true;
          initialMenuCommand.DoInvoke();

          return false;
        }
      }
      else {
        this.initialCommandInvoked = false;
      }

      return true;
    }

    /// <summary>
    /// Invokes the command.
    /// </summary>
    public void DoInvoke() {
      // The early returns before the try skip both ProcessFinalCommand and TerminateInvokation; in
      // an evaluation license, an unsupported command only shows an information box.
      if (!this.SupportsEvaluationVersion && LicenseManager.Status == ProtectionStatus.Evaluation) {
        MessageBox.Show(WX.Resources.Manager.GetString("This command is not supported in EVALUATION VERSION."),
          Application.FullName, MessageBoxButtons.OK, MessageBoxIcon.Information);

        return;
      }

      // Execution is refused only when all five conditions hold: a user action, a non-standard
      // add-in present, no debugger support, an attached debugger, and no valid Undiscriminated
      // license.
      if (this.IsFromUserAction && AddInStore.HasNonStandardAddIn && !this.SupportsAttachedDebugger && Debugger.IsAttached && !LicenseManager.IsValid(LicenseModule.Undiscriminated)) {
        MessageBox.Show("This command cannot be executed while debugging.",
          Application.FullName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

        return;
      }

      IDocument document = Application.ActiveDocument;

      // A document in analysis-only mode accepts only commands that support that mode; other
      // commands report an information message instead.
      if (!this.SupportsAnalysisOnlyMode && document != null && document.IsAnalyzedOnly) {
        Reporting.ReportInformation(WX.Resources.Manager.GetString("This command is not supported in analysis only mode."));

        return;
      }

      try {
        IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

        // Pending messages of a started PDM client are processed first, so IsEnabled sees its
        // current state.
        if (pdmClient != null && pdmClient.IsStarted) {
          pdmClient.TreatMessages();
        }

        // A disabled command still goes through ProcessFinalCommand even though its body never
        // runs.
        if (!IsEnabled) {
          ProcessFinalCommand();

          return;
        }

        // Pre-invoke data is captured before initialization, so it reflects the context in which
        // the command was started.
        if (this.SupportsDataExtraction) {
          PreInvokeCommandData preInvokeCommandData = new PreInvokeCommandData();

          GetPreInvokeCommandData(preInvokeCommandData);

          CommandPredictionManager.SetPreInvokeCommandData(preInvokeCommandData);
        }

        string comment;

        // A failed initialization also ends through ProcessFinalCommand; the returned comment is
        // not used here.
        if (!this.InitializeInvokation(null, out comment)) {
          ProcessFinalCommand();

          return;
        }

        // The last used command is recorded only after initialization succeeds, so commands that
        // fail to start never replace it.
        if (this.SupportsRerun) {
          lastUsedCommand = this.GetType().FullName;
        }

        Invoke();
      }
      catch (Exception exception) {
        if (!ProcessInvokeException(exception)) {
          throw;
        }

        return;
      }

      // This step runs only when Invoke returned without an exception.
      TerminateInvokation();
    }
    
    /// <summary>
    /// Invoke the command...
    /// </summary>
    protected virtual void Invoke() {
    }

    internal override void FinalizeOnAccepted() {
      // The base finalization runs first; usage data is sent after it.
      base.FinalizeOnAccepted();

      this.SendCommandData();
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected internal override void NotifyAccept() {
      base.NotifyAccept();

      // Predictions are refreshed after both accept and cancel, so the next suggestion follows
      // whatever the user just did.
      this.PredictCommands();
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected internal override void NotifyCancel() {
      base.NotifyCancel();

      this.PredictCommands();
    }

    private void PredictCommands() {
      // Nothing is gathered unless the prediction manager is open; the current context is captured
      // and prediction runs asynchronously.
      if (CommandPredictionManager.IsOpen) {
        PreInvokeCommandData preInvokeCommandData = new PreInvokeCommandData();

        this.GetPreInvokeCommandData(preInvokeCommandData);

        CommandPredictionManager.PredictAsync(preInvokeCommandData);
      }
    }

    internal static PreInvokeCommandData GetNeutralContextData(DocumentUserInterface inDocumentUserInterface) {
      // This gathers the same context data as a command but with an empty command type name, then
      // lets the document's user interface add its own data when one is given.
      PreInvokeCommandData commandData = new PreInvokeCommandData();

      FillContextCommandData(commandData);

      commandData.CommandTypeFullName = string.Empty;

      if (inDocumentUserInterface != null) {
        inDocumentUserInterface.GetPreInvokeCommandData(commandData);
      }

      return commandData;
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    internal override void NotifyReload() {
      base.NotifyReload();

      // On reload, usage data is sent before new predictions are requested, the same order used by
      // accept.
      this.SendCommandData();
      this.PredictCommands();
    }
    private void SendCommandData() {
      // This is gated by SupportsDataExtraction. After sending, the manager retrains with the
      // argument 3 when it reports that training is required.
      if (this.SupportsDataExtraction) {
        CommandPredictionManager.SendCommandData();

        if (CommandPredictionManager.IsTrainingRequired()) {
          CommandPredictionManager.Train(3);
        }
      }
    }

    /// <summary>
    /// Gets the context menu text.
    /// </summary>
    public virtual string GetMenuText() {
      return this.MenuText;
    }

    /// <summary>
    /// Gets the command image at the desired size.
    /// </summary>
    public virtual Bitmap GetBitmap(Size inDesiredSize) {
      // The image source chosen at construction decides the loader: bitmaps are loaded with
      // dynamic transparency, icons are converted to bitmaps, and None gives null.
      switch (this.resourceImageType) {
        case ResourceImageType.Bitmap: {
            return SX.Drawing.Bitmap.GetBitmap(this.resourceImageClassType, this.resourceImageExtensionName, inDesiredSize, SX.Drawing.Bitmap.Transparency.Dynamic);
          }
        case ResourceImageType.Icon: {
          return ResourceDictionary.GetResourceBitmap(this.resourceImageClassType, inDesiredSize);
        }

        default: {
            return null;
          }
      }
    }

    internal Icon GetIcon(Size inDesiredSize) {
      // Only icon-based commands produce an Icon; bitmap-based and image-less commands return
      // null.
      if (this.resourceImageType == ResourceImageType.Icon) {
        return ResourceDictionary.GetIconWithExtension(this.resourceImageClassType, String.Empty, inDesiredSize);
      }

      return null;
    }

    /// <summary>
    /// Gets the command icon according to the command state.
    /// </summary>
    /// <returns>The command icon, overlaid with the development state and protection icons when needed.</returns>
    protected internal Bitmap GetRealBitmap(Size inDesiredSize) {
      Bitmap result = this.GetBitmap(inDesiredSize);

      // Commands without an image get no overlay at all; null is passed straight back.
      if (result == null) {
        return null;
      }

      // The license counts as valid when any one of these holds: protection cannot be used, the
      // command's license is valid, or reduced functionality mode is on.
      bool isValid = !LicenseManager.ProtectionCanBeUsed;
      isValid |= this.IsLicenseValid();
      isValid |= LicenseManager.IsInReducedFunctionalityMode;

      // Decoration happens when the license is invalid, or when development-state display is on
      // and the command is not Release.
      if (!isValid || (ShowsDevelopmentState && this.DevelopmentState != CommandDevelopmentState.Release)) {

        bool isTransparent = false;

        if (result == null) {
          result = new Bitmap(inDesiredSize.Width, inDesiredSize.Height);
          isTransparent = true;

          using (Graphics graphics = Graphics.FromImage(result)) {
            graphics.FillRectangle(Drawing.Brushes.Transparent, 0, 0, inDesiredSize.Width, inDesiredSize.Height);
          }
        }

        Icon icon = null;

        // Release and any other state leave the icon null, so only the protection overlay can be
        // drawn.
        switch (this.DevelopmentState) {
          case CommandDevelopmentState.Debug:
            icon = DebugIcon;
            break;
          case CommandDevelopmentState.Alpha:
            icon = AlphaIcon;
            break;
          case CommandDevelopmentState.Beta:
            icon = BetaIcon;
            break;
        }

        // Drawing is done on a copy scaled to the desired size, which leaves the bitmap returned
        // by GetBitmap unchanged.
        Bitmap newResult = new Bitmap(result, inDesiredSize);

        if (isTransparent) {
          result.Dispose();
        }

        using (Graphics graphics = Graphics.FromImage(newResult)) {
          if (icon != null) {
            // The development badge sits 11 pixels in from the bottom-right, for example at (5, 5)
            // on a 16x16 image.
            graphics.DrawIcon(icon, inDesiredSize.Width - 11, inDesiredSize.Height - 11);
          }

          if (!isValid) {
            // The protection icon for the desired size is drawn at the top-left corner, on top of
            // the development badge.
            graphics.DrawIcon(GetProtectionIcon(inDesiredSize), 0, 0);
          }
        }


        result = newResult;
      }

      return result;
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected internal virtual ToolStripItem CreateItemForToolStrip(Size inDesiredSize) {
      return new ToolStrips.ToolStripButton(this, inDesiredSize, false);
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected internal virtual ToolStripItem CreateItemForMenuStrip(Size inDesiredSize) {
      return new ToolStrips.ToolStripMenuItem(this, inDesiredSize);
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected internal virtual bool CanFillContextMenu(Control inControl) {
      // Context menu filters run in order: permission and user level, PDM tree and list controls,
      // view acceptance, and the forbidding scope. A command that passes them all still needs
      // CanInvoke.
      if (!IsAllowed || (IsAdvanced && !UserLevel.IsAdvanced)) {
        return false;
      }

      // PDM tree and list controls receive only commands that opt in through
      // CanFillPDMContextMenu.
      if (inControl is Pdm.Tree.TreeView && !this.CanFillPDMContextMenu) {
        return false;
      }

      if (inControl is PdmListBox && !this.CanFillPDMContextMenu) {
        return false;
      }

      Views.View view = inControl as Views.View;

      // A view can refuse individual commands; controls that are not views skip this check.
      if (view != null && !view.AcceptCommand(this)) {
        return false;
      }

      // Only a Document-type forbidding scope excludes the command, and only when the active
      // window's factory is in its set; other scope types never forbid.
      if (this.InvokationScopeForbiddingContextMenu.Type == MenuCommandInvokationScopeType.Document) {
        DocumentWindow documentWindow = Application.ActiveDocumentWindow;

        if (documentWindow != null && this.InvokationScopeForbiddingContextMenu.DocumentFactories.Contains(documentWindow.Factory)) {
          return false;
        }
      }

      return this.CanInvoke;
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected internal virtual void FillContextMenu(Control inControl, ContextMenuMaker inMenuMaker) {
    }
    /// <summary>
    /// Creates the copy of the instance and overrides a few things.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public override object Clone() {
      MenuCommand that = base.Clone() as MenuCommand;

      // The categories are copied through their setters, so a "Debug" category reaches the clone
      // only if the clone is in the Debug state.
      that.Category = this.Category;
      that.UnlocalizedCategory = this.UnlocalizedCategory;
      that.InvokationScope = this.InvokationScope;

      return that;
    }

    /// <summary>
    /// Updates the real shortcut key from the configuration, or else from the default shortcut key.
    /// </summary>
    public void UpdateRealShortcutKey() {
      int result = 0;

      // A per-type integer setting named "ShortcutKey" overrides the declared ShortcutKey; when
      // the setting is absent, the declared key is used.
      if (Config.IsIntValue(this.GetType(), "ShortcutKey", out result)) {
        this.realShortcutKey = ((Keys)result);
      }
      else {
        this.realShortcutKey = this.ShortcutKey;
      }
    }


    public string GetRealShortcutKeyDisplayString() {
      // The shortcut shown is that of the instance registered in the store for this type, not this
      // instance; an unregistered type gives an empty string.
      MenuCommand menuCommand = MenuCommandStore.SearchCommand(GetType().FullName);

      if (menuCommand == null) {
        return String.Empty;
      }

      return GetShortcutKeyDisplayString(menuCommand.RealShortcutKey);
    }

    /// <summary>
    /// Indicates if the MenuCommand scope holds any link with that of <c>inCommand</c>.
    /// </summary>
    /// <param name="inCommand">MenuCommand to test intersection with.</param>
    internal bool IntersectsWithInvokationScope(MenuCommand inCommand) {
      // A missing scope or a None scope on either side means no intersection. A Global scope on
      // either side always intersects.
      if (this.InvokationScope == null || this.InvokationScope.Type == MenuCommandInvokationScopeType.None || inCommand.InvokationScope == null || inCommand.InvokationScope.Type == MenuCommandInvokationScopeType.None)
        return false;

      if (this.InvokationScope.Type == MenuCommandInvokationScopeType.Global || inCommand.InvokationScope.Type == MenuCommandInvokationScopeType.Global)
        return true;

      // At this point both scopes are Document scopes; a single shared factory is enough. For
      // example, sets {A, B} and {B, C} intersect through B.
      Collection.Generic.Set<DocumentWindowFactory> documentFactories = inCommand.InvokationScope.DocumentFactories;

      foreach (DocumentWindowFactory documentWindowFactory in this.InvokationScope.DocumentFactories)
        if (documentFactories.Contains(documentWindowFactory))
          return true;

      return false;
    }

    internal ContextMenuLevel GetCustomContextMenuLevel(ContextMenuLevel inDefaultContextMenuLevel) {
      // The declared default applies unless the ribbon menu is customized and holds a non-null
      // level for this type; any missing window, ribbon or menu keeps the default.
      ContextMenuLevel result = inDefaultContextMenuLevel;
      ApplicationWindow applicationWindow = Application.Window;

      if (applicationWindow == null) {
        return result;
      }

      RibbonControl ribbonControl = applicationWindow.InnerRibbonControl;

      if (ribbonControl == null) {
        return result;
      }

      Menus.Menu menu = ribbonControl.Menu;

      if (menu == null || !menu.IsCustomized) {
        return result;
      }

      string commandTypeFullName = GetType().FullName;

      if (menu.CustomContextMenu.ContainsKey(commandTypeFullName)) {
        CustomCommandData customCommandData = menu.CustomContextMenu[commandTypeFullName];

        ContextMenuLevel? customContextMenuLevel = customCommandData.ContextMenuLevel;

        if (customContextMenuLevel != null) {
          result = customContextMenuLevel.Value;
        }
      }

      return result;
    }
    
    protected virtual void GetPreInvokeCommandData(PreInvokeCommandData ioCommandData) {
      // The common context and this type's name are filled first, then the current document's user
      // interface adds its own data when it is a DocumentUserInterface.
      this.FillBaseCommandData(ioCommandData);

      DocumentUserInterface documentUserInterface = (CurrentDocument?.UserInterface) as DocumentUserInterface;

      if (documentUserInterface != null) {
        documentUserInterface.GetPreInvokeCommandData(ioCommandData);
      }
    }
    
    private void FillBaseCommandData(PreInvokeCommandData ioCommandData) {
      MenuCommand.FillContextCommandData(ioCommandData);

      // The command type name is set after the common context, so it replaces any earlier value in
      // the reused data object.
      ioCommandData.CommandTypeFullName = this.GetType().FullName;
    }

    private static void FillContextCommandData(PreInvokeCommandData ioCommandData) {
      IDocument document = Application.ActiveDocument;
      IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

      // A client that is not started is treated as absent, so neither a PDM user name nor a
      // document path is recorded.
      if (pdmClient != null && !pdmClient.IsStarted) {
        pdmClient = null;
      }

      if (pdmClient != null) {
        // Failures while reading the PDM user name are ignored, and the field keeps whatever value
        // it had.
        try {
          ioCommandData.PdmUserName = pdmClient.UserName;
        }
        catch {
        }
      }

      ioCommandData.MenuContextGroup = (byte)Application.ActiveMenuContextGroup;
      ioCommandData.Uuid = StandaloneLicense.GetSystemUuidIdentifier();
      ioCommandData.Language = CultureInfo.LocalizationCulture.ToString();

      string useName = string.Empty;

      try {
        useName = System.Environment.UserName;
        string domain = System.Environment.UserDomainName;

        if (!string.IsNullOrEmpty(domain)) {
          useName = domain + @"\" + useName;
        }
      }
      catch {
      }

      ioCommandData.WindowsUserName = useName;

      if (document != null) {
        DocumentBase docBase = document as DocumentBase;
        // Documents not derived from DocumentBase are recorded with id 0.
        ioCommandData.DocumentId = docBase == null ? 0 : docBase.Id;
        ioCommandData.IsDocumentInvalid = document.IsInvalid;

        if (pdmClient != null) {
          // The PDM path is added only when the client finds an item for the document; lookup
          // failures are ignored.
          try {
            IDocumentItem documentItem = pdmClient.SearchDocumentItem(document);

            if(documentItem != null) {
              ioCommandData.DocumentFullPath = documentItem.GetFullObjectPath();
            }
          }
          catch {
          }
        }

        ioCommandData.DocumentExtension = document.DocumentFactory?.FileExtension;
      }

      ioCommandData.UTCTime = System.DateTime.UtcNow;
      ioCommandData.LocalTime = System.DateTime.Now;
      // Both lists are cleared before refilling, so a reused data object keeps no earlier entries;
      // when protection cannot be used they stay empty.
      ioCommandData.ActiveLicenseModules.Clear();
      ioCommandData.ActiveLicenseGroups.Clear();

      if (LicenseManager.ProtectionCanBeUsed) {
        foreach (License license in LicenseManager.Licenses) {
          LicenseStatus status = license.GetStatus();

          // Only active licenses, or those in the reception-time status, are counted. A license
          // with a group is counted as a group, otherwise as a module.
          if (status == LicenseStatus.Active || status == LicenseStatus.UnderHaspLicenseReceptionTime) {
            if (license.Group != null) {
              ioCommandData.ActiveLicenseGroups.Add((int)license.Group.Identifier);
            }
            else if (license.Module != null) {
              ioCommandData.ActiveLicenseModules.Add((int)license.Module.Identifier);
            }
          }
        }

        // Each list is sorted in ascending order before RemoveMultiplesSorted runs on it, which
        // gets the sorted input its name calls for.
        ioCommandData.ActiveLicenseModules.Sort();
        ListBooleanOperator.RemoveMultiplesSorted(ioCommandData.ActiveLicenseModules);

        ioCommandData.ActiveLicenseGroups.Sort();
        ListBooleanOperator.RemoveMultiplesSorted(ioCommandData.ActiveLicenseGroups);
      }
    }
    #endregion methods
  }
}
