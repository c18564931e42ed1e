/*
 * Abstract base that makes document windows for one document factory and keeps the menus for that
 * kind of document. Each menu-editing method writes into Menu.ReferenceMenu first and then into
 * the current Menu only while that menu is not customized, so a customized menu is left as the
 * user set it. Menu loads on first read, taking CurrentMenuId from Config under TypeForMenu.
 * Setting Menu writes the new id back to Config. CustomizedMenus is built on demand and puts the
 * loaded menu into the list at the position of that id. Subclasses supply
 * CreateDocumentUserInterface and CreateDocumentWindow, and handlers of the static
 * IsCommandAllowed event can refuse a command type through AllowCommand.
 */
namespace ZalsaNia.Kernel.WX.Documents
{
  using System;
  using System.Resources;
  using ZalsaNia.Kernel.SX;
  using ZalsaNia.Kernel.SX.Collections.Generic;
  using ZalsaNia.Kernel.SX.Protection;
  using ZalsaNia.Kernel.TX.Documents;
  using ZalsaNia.Kernel.WX.Menus;
  using ZalsaNia.Kernel.WX.Printing;

  /// <summary>
  /// This class is an abstract class that declares services for creating DocumentWindow objects
  /// </summary>
  public abstract class DocumentWindowFactory
  {
    #region Public NestedTypes

    /// <summary>
    /// Event data passed to IsCommandAllowed handlers. A handler refuses CommandType by setting
    /// IsAllowed to false, and AllowCommand returns whatever value is left in it.
    /// </summary>
    public class AllowCommandEventArgs : EventArgs
    {
      private DocumentWindowFactory docWndFac;
      private Type commandType;
      private bool isAllowed = true;

      public AllowCommandEventArgs(DocumentWindowFactory inDocumentWindowFactory, bool inIsAllowed, Type inCommandType)
      {
        this.docWndFac = inDocumentWindowFactory;
        this.isAllowed = inIsAllowed;
        this.commandType = inCommandType;
      }

      public bool IsAllowed
      {
        get
        {
          return this.isAllowed;
        }
        set
        {
          this.isAllowed = value;
        }
      }

      public Type CommandType
      {
        get
        {
          return this.commandType;
        }
      }

      public DocumentWindowFactory DocumentWindowFactory
      {
        get
        {
          return this.docWndFac;
        }
      }
    }

    #endregion

    #region ToolStrip Methods

    /// <summary>
    /// The reference strip is changed first, and a false from it returns at once with nothing
    /// changed. If the reference insert succeeds but the current one fails, false is returned with
    /// the reference already changed. When the menu is customized, only the reference is changed
    /// and the result is true.
    /// </summary>
    public bool InsertItemsInSystemMenuStrip(string inCommandType, bool inBefore, MenuItemList inMenuItems)
    {
      if (!this.Menu.ReferenceMenu.SystemMenuStripItems.InsertItems(inCommandType, inBefore, inMenuItems))
        return false;
      if (!this.Menu.IsCustomized)
        if (!this.Menu.SystemMenuStripItems.InsertItems(inCommandType, inBefore, inMenuItems))
        return false;
      return true;
    }

    /// <summary>
    /// Uses the same reference-then-current order and failure behaviour as
    /// InsertItemsInSystemMenuStrip, applied to the system tool strip.
    /// </summary>
    public bool InsertItemsInSystemToolStrip(string inCommandType, bool inBefore, MenuItemList inMenuItems)
    {
      if (!this.Menu.ReferenceMenu.SystemToolStripItems.InsertItems(inCommandType, inBefore, inMenuItems))
        return false;
      if (!this.Menu.IsCustomized)
        if (!this.Menu.SystemToolStripItems.InsertItems(inCommandType, inBefore, inMenuItems))
        return false;
      return true;
    }

    #endregion

    #region ContextMenu Methods

    /// <summary>
    /// Reads the context menu item for inClassType and the extension name, then adds it to both
    /// menus through the internal overload.
    /// </summary>
    public void AddMenuContext(Type inClassType, string inMenuExtensionName)
    {
      ContextMenuItem item = ContextMenuItem.ReadMenu(inClassType, inMenuExtensionName);

      this.AddMenuContext(item);
    }

    public void InsertBeforeMenuContext(Type inClassType, string inContextKey, string inMenuExtensionName)
    {
      ContextMenuItem item = ContextMenuItem.ReadMenu(inClassType, inMenuExtensionName);

      this.InsertBeforeMenuContext(item, inContextKey);
    }

    public bool TryInsertBeforeMenuContext(Type inClassType, string inContextKey, string inMenuExtensionName)
    {
      ContextMenuItem item = ContextMenuItem.ReadMenu(inClassType, inMenuExtensionName);

      return this.TryInsertBeforeMenuContext(item, inContextKey);
    }

    public void AddDebugMenuContext()
    {
    }

    /// <summary>
    /// Appends the extension menu for the runtime type, marked IsCustom, to the list that owns the
    /// first displayed context menu item. It returns without change when there is no extension
    /// menu, when no context item is displayed, or when that item's owner is not a
    /// BaseContextMenuItemList.
    /// </summary>
    public void AddExtensionMenu()
    {
      ContextMenuItem extensionMenu = ContextMenuItem.ReadExtensionMenu(this.GetType());
      if (extensionMenu == null)
        return;
      if (this.Menu.DisplayedContextMenuItemCount == 0)
        return;
      BaseContextMenuItem baseMenu = null;
      // Only the first displayed item is needed, so the loop stops after one pass.
      foreach (BaseContextMenuItem displayedContextMenuItem in this.Menu.DisplayedContextMenuItems)
      {
        baseMenu = displayedContextMenuItem;
        break;
      }
      if (baseMenu == null)
        return;
      BaseContextMenuItemList owner = baseMenu.Owner as BaseContextMenuItemList;
      if (owner == null)
        return;
      extensionMenu.IsCustom = true;
      owner.Add(extensionMenu);
    }

    /// <summary>
    /// The reference list gets the item itself and the current menu gets its Clone result, so the
    /// two menus do not hold the same instance.
    /// </summary>
    internal void AddMenuContext(ContextMenuItem inContextMenuItem)
    {
      this.Menu.ReferenceMenu.ContextMenuItems.Add(inContextMenuItem);
      if (this.Menu.IsCustomized)
        return;
      this.Menu.ContextMenuItems.Add((ContextMenuItem)inContextMenuItem.Clone());
    }

    /// <summary>
    /// Nothing changes if inContextKey is not in the reference menu. If the key is in the reference
    /// but not in the current menu, only the reference is changed.
    /// </summary>
    internal void InsertBeforeMenuContext(ContextMenuItem inContextMenuItem, string inContextKey)
    {
      ContextMenuItem contextMenuItem = this.Menu.ReferenceMenu.SearchContext(inContextKey);
      if (contextMenuItem == null)
        return;
      this.Menu.ReferenceMenu.ContextMenuItems.InsertBefore(contextMenuItem, inContextMenuItem);
      if (this.Menu.IsCustomized)
        return;
      ContextMenuItem inItem = this.Menu.SearchContext(inContextKey);
      if (inItem == null)
        return;
      this.Menu.ContextMenuItems.InsertBefore(inItem, (ContextMenuItem)inContextMenuItem.Clone());
    }

    /// <summary>
    /// Unlike InsertBeforeMenuContext, this inserts into the current menu before the reference. A
    /// key missing from the current menu therefore returns false with neither menu changed, and
    /// true means every menu that should take the item has it.
    /// </summary>
    internal bool TryInsertBeforeMenuContext(ContextMenuItem inContextMenuItem, string inContextKey)
    {
      ContextMenuItem contextMenuItem = this.Menu.ReferenceMenu.SearchContext(inContextKey);
      if (contextMenuItem == null)
        return false;
      if (!this.Menu.IsCustomized)
      {
        ContextMenuItem inItem = this.Menu.SearchContext(inContextKey);
        if (inItem == null)
          return false;
        this.Menu.ContextMenuItems.InsertBefore(inItem, (ContextMenuItem)inContextMenuItem.Clone());
      }
      this.Menu.ReferenceMenu.ContextMenuItems.InsertBefore(contextMenuItem, inContextMenuItem);
      return true;
    }

    /// <summary>
    /// Same as the five-argument overload with inInsertIntoRollingOrSubMenu set to true.
    /// </summary>
    public bool InsertItemsInContextMenuStrip(string inContextKey, string inCommandType, bool inBefore, MenuItemList inMenuItems)
    {
      return this.InsertItemsInContextMenuStrip(inContextKey, inCommandType, inBefore, true, inMenuItems);
    }

    /// <summary>
    /// Inserts into the context found by inContextKey, first in the reference menu and then in the
    /// current one while it is not customized. On failure it returns false the same way as the
    /// system strip methods.
    /// </summary>
    public bool InsertItemsInContextMenuStrip(string inContextKey, string inCommandType, bool inBefore, bool inInsertIntoRollingOrSubMenu, MenuItemList inMenuItems)
    {
      if (!this.Menu.ReferenceMenu.FindContext(inContextKey).MenuStripItems.InsertItems(inCommandType, inBefore, inInsertIntoRollingOrSubMenu, inMenuItems))
        return false;
      if (!this.Menu.IsCustomized)
        if (!this.Menu.FindContext(inContextKey).MenuStripItems.InsertItems(inCommandType, inBefore, inInsertIntoRollingOrSubMenu, inMenuItems))
        return false;
      return true;
    }

    /// <summary>
    /// Same as the five-argument overload with inInsertIntoRollingMenu set to true.
    /// </summary>
    public bool InsertItemsInContextToolStrip(string inContextKey, string inCommandType, bool inBefore, MenuItemList inMenuItems)
    {
      return this.InsertItemsInContextToolStrip(inContextKey, inCommandType, inBefore, true, inMenuItems);
    }

    public bool InsertItemsInContextToolStrip(string inContextKey, string inCommandType, bool inBefore, bool inInsertIntoRollingMenu, MenuItemList inMenuItems)
    {
      if (!this.Menu.ReferenceMenu.FindContext(inContextKey).ToolStripItems.InsertItems(inCommandType, inBefore, inInsertIntoRollingMenu, inMenuItems))
        return false;
      if (!this.Menu.IsCustomized)
        if (!this.Menu.FindContext(inContextKey).ToolStripItems.InsertItems(inCommandType, inBefore, inInsertIntoRollingMenu, inMenuItems))
        return false;
      return true;
    }

    #endregion

    #region GraphicView Methods

    /// <summary>
    /// Reading the menu field directly for IsCustomized works because the Menu getter on the line
    /// before has already loaded it. The same holds for the bottom and top variants.
    /// </summary>
    public bool InsertItemsInGraphicViewRightMenu(string inCommandType, bool inBefore, MenuItemList inMenuItems)
    {
      if (!this.Menu.ReferenceMenu.GraphicViewRightMenuItems.InsertItems(inCommandType, inBefore, inMenuItems))
        return false;
      if (!this.menu.IsCustomized)
        if (!this.Menu.GraphicViewRightMenuItems.InsertItems(inCommandType, inBefore, inMenuItems))
        return false;
      return true;
    }

    public bool InsertItemsInGraphicViewBottomMenu(string inCommandType, bool inBefore, MenuItemList inMenuItems)
    {
      if (!this.Menu.ReferenceMenu.GraphicViewBottomMenuItems.InsertItems(inCommandType, inBefore, inMenuItems))
        return false;
      if (!this.menu.IsCustomized)
        if (!this.Menu.GraphicViewBottomMenuItems.InsertItems(inCommandType, inBefore, inMenuItems))
        return false;
      return true;
    }

    public bool InsertItemsInGraphicViewTopMenu(string inCommandType, bool inBefore, MenuItemList inMenuItems)
    {
      if (!this.Menu.ReferenceMenu.GraphicViewTopMenuItems.InsertItems(inCommandType, inBefore, inMenuItems))
        return false;
      if (!this.menu.IsCustomized)
        if (!this.Menu.GraphicViewTopMenuItems.InsertItems(inCommandType, inBefore, inMenuItems))
        return false;
      return true;
    }

    /// <summary>
    /// Returns the Clone result of the current menu's right-side list, not the list itself.
    /// </summary>
    public MenuItemList GetGraphicViewRightMenuItems()
    {
      return (MenuItemList)this.Menu.GraphicViewRightMenuItems.Clone();
    }

    #endregion

    #region Attributes

    /// <summary>
    /// Defaults to true until a caller sets CanBeDisplayed.
    /// </summary>
    private bool canBeDisplayed = true;

    private IDocumentFactory documentFactory;       // the factory of the documents that the factory 
    // can create
    private Menu menu;       // the original menu of the kind of documents that the factory 
    // can create
    private MenuList customizedMenus; // the list of customized menus
    /// <summary>
    /// Id of the current menu, kept in Config under "CurrentMenuId" with 0 as the default. While it
    /// is 0, UpdateCustomizedMenus substitutes nothing.
    /// </summary>
    private int currentMenuId;
    private bool supportsDirectPrint;
    #endregion

    #region Constructors

    /// <summary>
    /// Constructor of class DocumentWindowFactory
    /// </summary>
    /// <param name="inDocumentType">type of document that the factory can create</param>
    public DocumentWindowFactory(System.Type inDocumentType)
    {
      // Looks up the document factory registered for inDocumentType in DocumentFactoryStore.
      this.documentFactory = DocumentFactoryStore.FindFactory(inDocumentType);
    }

    public DocumentWindowFactory(IDocumentFactory inDocumentFactory)
    {
      this.documentFactory = inDocumentFactory;
    }
    #endregion

    #region Operations

    /// <summary>
    /// Gets the hooking for the document given as parameter
    /// </summary>
    /// <returns>the hooking for the document</returns>
    protected internal abstract DocumentUserInterface CreateDocumentUserInterface(IDocument inDocument);

    /// <summary>
    /// Gets a DocumentWindow associated with a DocumentUserInterface
    /// </summary>
    /// <returns>the DocumentWindow</returns>
    protected internal abstract DocumentWindow CreateDocumentWindow(DocumentUserInterface inDocumentUserInterface);
    #endregion

    #region Properties

    /// <summary>
    /// The store sorts Common factories by Priority. Factories with any other Use are sorted by
    /// friendly class name, and the two groups are ordered by their Use values.
    /// </summary>
    public virtual DocumentUse Use
    {
      get
      {
        return DocumentUse.Common;
      }
    }

    /// <summary>
    /// Common factories are compared in ascending order, so a value below 1000 sorts ahead of the
    /// default.
    /// </summary>
    public virtual int Priority
    {
      get
      {
        return 1000;
      }
    }

    /// <summary>
    /// When true, AddFactory puts this factory in place of an existing non-replacement factory for
    /// the same file extension. When the existing factory is already a replacement, the new one is
    /// ignored.
    /// </summary>
    public virtual bool IsReplacement
    {
      get
      {
        return false;
      }
    }

    public IDocumentFactory DocumentFactory
    {
      get
      {
        return this.documentFactory;
      }
    }

    /// <summary>
    /// The getter loads the menu once. The stored id is read before ReadMenu, so currentMenuId is
    /// set before the menu exists. The setter needs a non-null value because it reads Id from it,
    /// and it saves that id to Config.
    /// </summary>
    internal Menu Menu
    {
      get
      {
        if (this.menu == null)
        {
          currentMenuId = Config.GetIntValue(this.TypeForMenu, "CurrentMenuId", 0);
          this.ReadMenu();
        }
        return this.menu;
      }
      set
      {
        this.menu = value;
        this.currentMenuId = this.menu.Id;
        Config.SetIntValue(this.TypeForMenu, "CurrentMenuId", 0, this.currentMenuId);
      }
    }

    /// <summary>
    /// Built only when TypeForMenu is non-null; otherwise it stays null.
    /// </summary>
    internal MenuList CustomizedMenus
    {
      get
      {
        if (this.customizedMenus == null && this.TypeForMenu != null)
          this.UpdateCustomizedMenus();
        return this.customizedMenus;
      }
    }

    /// <summary>
    /// The runtime type, used as the key both for the Config entry and for reading menus.
    /// </summary>
    protected internal virtual Type TypeForMenu
    {
      get
      {
        return this.GetType();
      }
    }

    internal int CurrentMenuId
    {
      get
      {
        return currentMenuId;
      }
    }

    protected internal virtual Type StartCommandType
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// Checked by IsLicenseValid against LicenseManager; None is the default.
    /// </summary>
    protected virtual LicenseModule RequiredLicenseModule
    {
      get
      {
        return LicenseModule.None;
      }
    }

    protected virtual bool IsExternalLicenseValid
    {
      get
      {
        return true;
      }
    }

    public bool CanBeDisplayed
    {
      get
      {
        return this.canBeDisplayed;
      }
      set
      {
        this.canBeDisplayed = value;
      }
    }

    public virtual bool CanBePreviewed
    {
      get
      {
        return false;
      }
    }

    public bool SupportsDirectPrint
    {
      get { return supportsDirectPrint; }
      set { supportsDirectPrint = value; }
    }

    /// <summary>
    /// Type of document
    /// </summary>
    public virtual ViewerDocumentType ViewerDocumentType
    {
      get { return ViewerDocumentType.CadDocument; }
    }
    /// <summary>
    /// Reading this loads the menu if it has not been loaded yet.
    /// </summary>
    public bool IsCurrentMenuCustomized
    {
      get
      {
        return this.Menu.IsCustomized;
      }
    }

    public virtual bool IsObsolete
    {
      get
      {
        return false;
      }
    }


    #endregion

    #region Overrides
    /// <summary>
    /// Builds a ResourceManager for the runtime type, not for TypeForMenu.
    /// </summary>
    protected virtual ResourceManager GetResources()
    {
      return new ResourceManager(this.GetType());
    }

    private void ReadMenu()
    {
      this.menu = Menu.ReadMenu(this.TypeForMenu, this);
    }

    /// <summary>
    /// Clears the cache so the next read of CustomizedMenus rebuilds it.
    /// </summary>
    internal void ResetCustomizedMenus()
    {
      this.customizedMenus = null;
    }

    /// <summary>
    /// Fetches the customized menus and replaces the entry that IndexOf finds for currentMenuId
    /// with the menu field. For example, with id 7 found at index 2, customizedMenus[2] becomes the
    /// current menu instance.
    /// </summary>
    internal void UpdateCustomizedMenus()
    {
      this.customizedMenus = Menu.GetCustomizedMenus(this.TypeForMenu, this);
      if (currentMenuId != 0)
      {
        int index = this.customizedMenus.IndexOf(currentMenuId);
        if (index != -1)
          this.customizedMenus[index] = this.menu;
      }
    }

    /// <summary>
    /// Shows the friendly class name of the document factory.
    /// </summary>
    public override string ToString()
    {
      return this.documentFactory.FriendlyClassName;
    }

    #endregion

    #region Public virtual Methods
    public virtual Type GetCommandOnNewDocument(bool inComesFromTemplate)
    {
      return null;
    }

    /// <summary>
    /// With no handler, every command is allowed. All handlers share one args object that starts as
    /// true, so each handler sees the value the previous one left, and the last write decides.
    /// </summary>
    protected internal virtual bool AllowCommand(Type inCommandType)
    {
      if (IsCommandAllowed != null)
      {
        AllowCommandEventArgs allowCmd = new AllowCommandEventArgs(this, true, inCommandType);

        IsCommandAllowed(this, allowCmd);

        return allowCmd.IsAllowed;
      }

      return true;
    }

    public delegate void AllowCommandEventHandler(object sender, AllowCommandEventArgs e);

    /// <summary>
    /// Static, so one handler set serves every factory. Handlers tell factories apart through the
    /// DocumentWindowFactory property on the event args.
    /// </summary>
    public static event AllowCommandEventHandler IsCommandAllowed;


    protected internal virtual List<string> GetDocumentationPrefixes()
    {
      return null;
    }


    public virtual void PrintTo(IDocument inDocument, string inPrinterName, SilentPrintingOptions inOptions)
    { }
    #endregion

    #region Utility

    /// <summary>
    /// The module check is skipped while LicenseManager.Status is FloatingLicenseNotAvailable.
    /// IsExternalLicenseValid is read only if the module check passed, so an invalid module returns
    /// false without reading it.
    /// </summary>
    public bool IsLicenseValid()
    {
      bool isValid = true;

      if (LicenseManager.Status != ProtectionStatus.FloatingLicenseNotAvailable)
      {
        if (!LicenseManager.IsValid(this.RequiredLicenseModule))
          isValid = false;
      }

      if (isValid)
        isValid = this.IsExternalLicenseValid;

      return isValid;
    }
    #endregion
  }
}
