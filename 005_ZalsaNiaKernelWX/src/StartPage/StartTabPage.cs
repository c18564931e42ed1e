/*
 * Draws an owner-drawn start page with four zones: a bar of new-document icons, a help link list,
 * a recent-projects list and a grid of recent-document tiles with previews, plus a version string
 * and a show-at-startup check box. Recalculate works out every zone rectangle and link bound from
 * the control size, the icons bar size and the number of help links. UpdateDocumentsBounds then
 * lays out the tiles, and OnPaint draws only from these cached values. UpdateProjects and
 * UpdateDocuments pull the recent lists from the current PDM client, put pinned entries (stored as
 * Config folder names) first, and run again on PDM, document-store and application events. Mouse
 * and keyboard handlers share a drag state machine for resizing zones, track the hovered and
 * selected tiles and links, and open documents, previews and context menus; layout sizes, preview
 * size, color theme and pins persist through Config.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.SX.Xml.Serialization;

using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Undo;

using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.WX.Pdm;
using ZalsaNia.Kernel.WX.Pdm.Controls;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.WX.Statistics;
using ZalsaNia.Kernel.WX.Win32;

using Bitmap = System.Drawing.Bitmap;
using Brush = System.Drawing.Brush;
using Brushes = ZalsaNia.Kernel.WX.Drawing.Brushes;
using CheckBox = ZalsaNia.Kernel.WX.Controls.CheckBox;
using Color = System.Drawing.Color;
using Colors = ZalsaNia.Kernel.WX.Drawing.Colors;
using ContextMenuStrip = ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip;
using DialogResult = ZalsaNia.Kernel.SX.UI.DialogResult;
using Font = System.Drawing.Font;
using Icon = System.Drawing.Icon;
using Image = System.Drawing.Image;
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using SolidBrush = System.Drawing.SolidBrush;
using TabPage = ZalsaNia.Kernel.WX.Docking.TabPage;
using ToolStrip = ZalsaNia.Kernel.WX.ToolStrips.ToolStrip;
using ToolStripItem = System.Windows.Forms.ToolStripItem;
using ToolStripMenuItem = ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;
using ToolTip = System.Windows.Forms.ToolTip;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;
using TreeNode = ZalsaNia.Kernel.WX.Controls.TreeNode;
using IContextMenuDisplayer = ZalsaNia.Kernel.WX.Menus.IContextMenuDisplayer;
using Math = System.Math;

namespace ZalsaNia.Kernel.WX.StartPage
{
  /// <summary>
  /// Class defining a tab page to display a standard ZalsaNia start page.
  /// </summary>
  public abstract class StartTabPage : TabPage, IContextMenuDisplayer
  {
    #region Internal delegates
    /// <summary>
    /// Signature of the handler that is given the factory of the document to create.
    /// </summary>
    public delegate void CreateDocumentDelegate(IDocumentFactory inDocumentFactory);
    /// <summary>
    /// Static, so one handler is shared by every start page; the property setter below enforces the
    /// one-time assignment.
    /// </summary>
    private static CreateDocumentDelegate createDocumentHandler;
    /// <summary>
    /// Get / set the method to use to create a new document.
    /// </summary>
    public static CreateDocumentDelegate CreateDocumentHandler
    {
      get { return createDocumentHandler; }
      set
      {
        // The check is on the value currently stored. The first non-null assignment locks the
        // handler, and any later assignment throws. If null is assigned first, the handler stays
        // open for a later assignment.
        if (createDocumentHandler != null)
        {
          throw new Exception("CreateDocumentHandler can only be assigned once.");
        }
        createDocumentHandler = value;
      }
    }
    #endregion
    #region Formatting / layout fields (not persisted)
    /// <summary>
    /// Resource identifier passed to LoadCursor with a null instance handle in SetHandCursor, which
    /// takes the cursor from the system instead of from this assembly.
    /// </summary>
    private const uint IdcHand = 32649;
    /// <summary>
    /// Base gap between zones and items, scaled with the DPI factor (5 at 100%). Nearly every
    /// layout formula in Recalculate, UpdateDocumentsBounds and OnPaint is built from multiples of
    /// it.
    /// </summary>
    private int spacing = DpiHelper.MultiplyByScaleFactor(5);
    private Font font = Application.Font;
    /// <summary>
    /// Static, so all start pages share one bold font. The constructor measures it to set
    /// titleHeight and minZoneSize, so changing it changes the whole layout.
    /// </summary>
    private static Font titleFont = new Font(Application.Font, FontStyle.Bold);
    /// <summary>
    /// Height of a zone title band: the measured text height plus 2. It is also the row step for
    /// project and help links and part of every zone height formula.
    /// </summary>
    private int titleHeight;
    private int titleOffset;
    /// <summary>
    /// Filled only through AddHelpLink. OnPaint reads the first entry to place the help zone title
    /// above it.
    /// </summary>
    private List<CommandLink> helpLinks = new List<CommandLink>();
    private IPdmClient currentPdmServer;
    private IProject currentRootProject;
    /// <summary>
    /// Ordered ids of the tiles to draw: pinned documents first, then the PDM client's recent
    /// documents. This order drives tile layout, paint order and arrow-key moves.
    /// </summary>
    private SX.Collections.Generic.List<PdmObjectId> recentDocuments = new SX.Collections.Generic.List<PdmObjectId>();
    /// <summary>
    /// Per-document cache of factory, name, project name, preview bitmap and tile bounds, keyed by
    /// id. Entries are only ever added, so an id removed from recentDocuments keeps its data here.
    /// </summary>
    private Dictionary<PdmObjectId, DocumentData> recentDocumentDatas = new Dictionary<PdmObjectId, DocumentData>();
    /// <summary>
    /// Tile under the mouse, or null when there is none. It is compared with AreEqual rather than
    /// by reference.
    /// </summary>
    private PdmObjectId hoveredDocument;
    /// <summary>
    /// Tile chosen by mouse press or arrow keys. It is the target of Enter, the preview and the
    /// document context menu.
    /// </summary>
    private PdmObjectId selectedDocument;
    /// <summary>
    /// Help or project link under the mouse, or null. Link drawing reads it through HoveredLink to
    /// pick the hot text color.
    /// </summary>
    private Link hoveredLink;
    private ToolTip toolTip;
    /// <summary>
    /// Created the first time a tile is hovered. It delays the tooltip until the mouse rests on a
    /// tile.
    /// </summary>
    private Timer timerToolTip;
    private List<ProjectLink> recentProjectsLinks = new List<ProjectLink>();
    /// <summary>
    /// Current preview size step. It is stored in Config as an int and mapped to pixels by
    /// UpdateBitmapSize.
    /// </summary>
    private PreviewSize previewSize;
    /// <summary>
    /// Side of the square preview area inside each tile, in scaled pixels. Tile width is this plus
    /// two spacings.
    /// </summary>
    private int bitmapSize;
    /// <summary>
    /// The zone geometry fields below are written by Recalculate and read by OnPaint, the hit tests
    /// and UpdateDocumentsBounds. Calling Recalculate is what keeps them in step with the control
    /// size.
    /// </summary>
    private int recentDocsLeft;
    private int recentDocsWidth;
    private int recentDocsHeight;
    private int recentProjsLeft;
    private int recentProjsWidth;
    /// <summary>
    /// Top of the recent-projects zone. This is also the y of the upper horizontal splitter, and
    /// recentProjsTop + recentProjsHeight is the lower one.
    /// </summary>
    private int recentProjsTop;
    private int recentProjsHeight;
    /// <summary>
    /// Height all help links need together: titleHeight + 2 for each link added. Recalculate
    /// subtracts it from the projects zone.
    /// </summary>
    private int helpHeightMax;
    /// <summary>
    /// Height available to help links below their title band. It is loaded from Config, set while
    /// dragging the lower splitter, and recomputed by Recalculate.
    /// </summary>
    private int helpHeight;
    /// <summary>
    /// Smallest size any zone may reach while splitters are dragged. The constructor sets it equal
    /// to titleHeight.
    /// </summary>
    private int minZoneSize;
    /// <summary>
    /// The color fields below are all assigned together by ChangeColorTheme and read only while
    /// painting.
    /// </summary>
    private Color backTextColor;
    private Color borderColor;
    private Color backTopColor;
    private Color backBottomColor;
    private Color topColor;
    private Color bottomColor;
    private Color linkTextColor;
    private Color linkTextHotColor;
    private Color titleTextColor;
    private Color titleTopColor;
    private Color titleBottomColor;
    private Color documentsTopColor;
    private Color documentsBottomColor;
    /// <summary>
    /// Index of the built-in palette, 0 to 3. It changes only while the standard theme is active.
    /// </summary>
    private int colorTheme;
    /// <summary>
    /// Created on first use and reused for both the theme menu and the right-click menu. It is
    /// cleared before each use.
    /// </summary>
    private ContextMenuStrip ctxMenuStrip;
    /// <summary>
    /// Live preview laid over the selected tile, or null when no preview is open.
    /// </summary>
    private PreviewWindow previewWindow;
    /// <summary>
    /// Where the right button went down inside the preview view. View_MouseUp uses it to tell a
    /// click from a drag.
    /// </summary>
    private Point previewMouseDownPos;

    /// <summary>
    /// Splitter interaction state for three splitters: the vertical line right of the left column,
    /// and the top and bottom edges of the projects zone. OnMouseMove sets the hovered states,
    /// OnMouseDown turns a hovered state into dragging, and OnMouseUp turns dragging back into
    /// hovered.
    /// </summary>
    private enum DragState
    {
      None,
      VerticalHovered,
      VerticalDragging,
      TopHorizontalHovered,
      TopHorizontalDragging,
      BottomHorizontalHovered,
      BottomHorizontalDragging
    }
    private DragState dragState;
    /// <summary>
    /// Mouse position at the last drag step that was applied. It changes only when a step is
    /// accepted, so movement that was rejected adds up and is tried again on the next move.
    /// </summary>
    private Point prevLocation;

    /// <summary>
    /// Steps that ChangePreviewSize cycles through. None has no pixel size in UpdateBitmapSize and
    /// is not part of the cycle.
    /// </summary>
    private enum PreviewSize
    {
      None,
      Small,
      Medium,
      Large,
      ExtraLarge,
      Huge,
      ExtraHuge
    }
    #endregion
    #region Editable fields (persisted)
    /// <summary>
    /// The show-at-startup check box writes the application window's ShowStartPage setting whenever
    /// it is toggled.
    /// </summary>
    private CheckBox checkBoxShowAtStartup;
    private IconsBar topIconsBar;
    private IconsBar iconsBarRecentDocuments;
    #endregion

    #region Constructor
    /// <summary>
    /// Constructor.
    /// </summary>
    public StartTabPage()
    {
      // Creates the child controls. Everything below configures them, so this call must come
      // first.
      InitializeComponent();

      ShowsHideContextMenu = true;

      using (Graphics g = CreateGraphics())
      {
        // The title band is the bold font's text height plus 2. minZoneSize starts at the same
        // value.
        minZoneSize = titleHeight = g.MeasureString("Test", titleFont).ToSize().Height + 2;
      }

      titleOffset = 2;

      // Reads the theme index from Config, with 2 as the default. This must run after
      // InitializeComponent because it sets colors on the icons bar and the check box.
      ChangeColorTheme(Config.GetIntValue(typeof(StartTabPage), "ColorTheme", 2));

      topIconsBar.LayoutStyle = IconsBarLayoutStyle.TableDynamic;
      topIconsBar.BitmapSize = BitmapSize.W48H48;
      topIconsBar.ShowsText = true;
      topIconsBar.HasStartPageColor = true;

      // Set width and height
      var itemSize = topIconsBar.GetItemSize();
      // The default width fits three icon columns plus two gaps, and the default height two rows
      // plus two gaps. For example, items 70 wide with spacing 5 give 220. Sizes saved by splitter
      // drags take precedence.
      int w = Config.GetIntValue(typeof(StartTabPage), "TopIconsBarWidth", itemSize.Width * 3 + 2 * spacing);
      int h = Config.GetIntValue(typeof(StartTabPage), "TopIconsBarHeight", itemSize.Height * 2 + 2 * spacing);
      topIconsBar.Size = new Size(w, h);

      // Saved help height, 0 if none was saved. Recalculate derives it again from the page layout.
      helpHeight = Config.GetIntValue(typeof(StartTabPage), "HelpHeight", 0);

      // Stored as an int with Medium as the default. UpdateBitmapSize turns it into pixels, saves
      // it and lays out the tiles.
      previewSize = (PreviewSize)Config.GetIntValue(typeof(StartTabPage), "PreviewSize", (int)PreviewSize.Medium);
      UpdateBitmapSize();

      // Hooks the current PDM client and fills both recent lists now. The event subscribed below
      // repeats this whenever a new client starts.
      UpdatePdmServer();
      PdmClientStore.CurrentPdmClientStarted += PdmServerStore_CurrentPdmClientStarted;

      iconsBarRecentDocuments.BackColor = Color.Transparent;
      iconsBarRecentDocuments.BitmapSize = SX.Drawing.Bitmap.GetBitmapSize(ToolStrip.DefaultImageSize);

      // The zoom button steps the preview size up one level on each click, wrapping after the
      // largest size.
      IconsBarItem iconsBarItemZoom = iconsBarRecentDocuments.AddIcon(typeof(StartTabPage), "PreviewSize", Resources.Manager.GetString("Preview Size"));
      iconsBarItemZoom.Click += iconsBarItemZoom_Click;

      // The theme button is added only under the standard theme, which is the only case where
      // ChangeColorTheme uses the chosen index.
      if (SX.Drawing.ThemeManager.IsStandardTheme)
      {
        IconsBarItem iconsBarItemColor = iconsBarRecentDocuments.AddIcon(typeof(StartTabPage), "Color", Resources.Manager.GetString("Change Theme"));
        iconsBarItemColor.Click += iconsBarItemColor_Click;
      }

      checkBoxShowAtStartup.BackColor = Color.Transparent;
      // Reads ShowStartPage, default true. The CheckedChanged handler writes each change back.
      checkBoxShowAtStartup.Checked = Config.GetBoolValue(typeof(ApplicationWindow), "ShowStartPage", true);
      checkBoxShowAtStartup.CheckedChanged += checkBoxShowAtStartup_CheckedChanged;

      // Document add and remove events attach and detach the Saved handler, so a saved document
      // refreshes its tile.
      DocumentStore.DocumentAdded += DocumentStore_DocumentAdded;
      DocumentStore.DocumentRemoved += DocumentStore_DocumentRemoved;
      // Repaints when startup finishes, which replaces the "Starting" messages with the real
      // lists.
      Application.IsStartedChanged += Application_IsStartedChanged;
    }
    #endregion

    #region Properties (in the same order as the editable fields)
    /// <summary>
    /// Title drawn above the new-document icons. Derived pages may override it.
    /// </summary>
    protected virtual string TopIconsBarAreaTitle
    {
      get { return Resources.Manager.GetString("New Document"); }
    }

    protected IconsBar TopIconsBar
    {
      get { return topIconsBar; }
    }
    #endregion

    internal Link HoveredLink
    {
      get { return hoveredLink; }
    }

    internal Color LinkTextColor
    {
      get { return linkTextColor; }
    }

    internal Color LinkTextHotColor
    {
      get { return linkTextHotColor; }
    }

    /// <summary>
    /// Setting the same id does nothing. Otherwise both the old and the new tile are repainted, and
    /// any open preview is closed because it covered the old tile.
    /// </summary>
    internal PdmObjectId SelectedDocument
    {
      get { return selectedDocument; }
      set
      {
        if (AreEqual(selectedDocument, value))
        {
          return;
        }
        DocumentData documentData;
        if (selectedDocument != null && recentDocumentDatas.TryGetValue(selectedDocument, out documentData))
        {
          Invalidate(documentData.Bounds, false);
        }
        if (previewWindow != null)
        {
          ClosePreviewWindow();
        }
        selectedDocument = value;
        if (selectedDocument != null && recentDocumentDatas.TryGetValue(selectedDocument, out documentData))
        {
          Invalidate(documentData.Bounds, false);
        }
      }
    }

    internal PreviewWindow PreviewWindow
    {
      get { return previewWindow; }
    }

    /// <summary>
    /// Yields help links first, then project links. The hover and click tests walk this order and
    /// stop at the first match.
    /// </summary>
    private IEnumerable<Link> Links
    {
      get
      {
        foreach (var l in helpLinks)
        {
          yield return l;
        }
        foreach (var l in recentProjectsLinks)
        {
          yield return l;
        }
      }
    }
    #region Static methods
    /// <summary>
    /// Null-aware equality: two nulls are equal, a null and a non-null are not, and otherwise
    /// Equals decides.
    /// </summary>
    private static bool AreEqual(PdmObjectId inFirst, PdmObjectId inSecond)
    {
      if (inFirst == null)
      {
        if (inSecond == null)
        {
          return true;
        }
        return false;
      }
      else
      {
        if (inSecond == null)
        {
          return false;
        }
        return inFirst.Equals(inSecond);
      }
    }

    /// <summary>
    /// Fills a rectangle with the hot-item gradient, using theme colors with built-in defaults.
    /// inReversed swaps the top and bottom colors.
    /// </summary>
    internal static void DrawSelectedBackground(Graphics inGraphics, Rectangle inRectangle, bool inReversed)
    {
      var topColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_selected1", new SX.Drawing.Color(227, 242, 255));
      var bottomColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_selected2", new SX.Drawing.Color(173, 189, 240));
      var actualTopColor = inReversed ? bottomColor : topColor;
      var actualBottomColor = inReversed ? topColor : bottomColor;
      var borderColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_selected_border", new SX.Drawing.Color(125, 162, 206));
      Renderer.DrawActiveItemBackground(inGraphics, inRectangle, ItemState.Hot, actualTopColor, actualBottomColor, borderColor);
    }

    /// <summary>
    /// Called when a document window is activated. It reloads the recent documents if the main
    /// window's start page is a StartTabPage and does nothing otherwise.
    /// </summary>
    internal static void NotifyDocumentWindowActivated(IDocument inDocument)
    {
      StartTabPage startPage = Application.Window.StartPage as StartTabPage;
      if (startPage != null)
      {
        startPage.OnDocumentWindowActivated(inDocument);
      }
    }
    #endregion
    #region Protected properties / methods
    /// <summary>
    /// These four overrides all report false to the base TabPage for this page.
    /// </summary>
    public override bool ManagesCurrentErrorControls
    {
      get { return false; }
    }

    protected internal override bool ManagesAutomaticScaling
    {
      get { return false; }
    }

    protected internal override bool PresetsControlValues
    {
      get { return false; }
    }

    protected internal override bool ManagesPrompts
    {
      get { return false; }
    }

    /// <summary>
    /// Factory for the preview control. Derived pages can override it to supply their own
    /// PreviewWindow subtype.
    /// </summary>
    protected virtual PreviewWindow CreatePreviewWindow()
    {
      return new PreviewWindow();
    }
    #endregion

    #region Protected methods (in the same order as in the parent class)
    /// <summary>
    /// Stops and releases the tooltip timer, the context menu and the tooltip. Each is created
    /// lazily, so each may be null here.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (timerToolTip != null)
        {
          timerToolTip.Tick -= timerToolTip_Tick;
          timerToolTip.Dispose();
          timerToolTip = null;
        }
        if (ctxMenuStrip != null)
        {
          ctxMenuStrip.Clear();
          ctxMenuStrip.Dispose();
        }
        if (toolTip != null)
        {
          toolTip.RemoveAll();
          toolTip.Dispose();
          toolTip = null;
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Each link adds one row of titleHeight + 2 to helpHeightMax. Recalculate takes that height
    /// from the projects zone, so a link added after layout takes effect at the next Recalculate.
    /// </summary>
    protected void AddHelpLink(MenuCommand inCommand)
    {
      helpLinks.Add(new CommandLink(this, inCommand));
      helpHeightMax += titleHeight + 2;
    }

    /// <summary>
    /// Rebuilds the recent-document list from PDM: pinned ids from Config first, then the client's
    /// recent documents. It then drops entries whose tile data cannot be built and lays out the
    /// tiles. Nothing happens when the PDM client cannot be used.
    /// </summary>
    private void UpdateDocuments()
    {
      IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
      if (!Application.CanUsePdmServer(pdmClient))
      {
        return;
      }
      try
      {
        recentDocuments.Clear();
        // Pinned documents are stored as Config folder names under PinState. Names no longer found
        // in the vault are skipped.
        foreach (var path in Config.GetFolderNames(typeof(StartTabPage), "PinState"))
        {
          IPdmObject pdmObject = pdmClient.SearchObjectInVault(path);
          if (pdmObject != null)
          {
            recentDocuments.Add(pdmObject.ObjectId);
          }
        }
        // Recent documents are added with AddIfNew after the pinned ids, so pinned documents stay
        // at the front of the list.
        var newDocuments = pdmClient.GetRecentDocuments();
        foreach (var docItemId in newDocuments)
        {
          IDocumentItem docItem = pdmClient.SearchDocumentItem(docItemId);
          if (docItem != null)
          {
            recentDocuments.AddIfNew(docItem.ObjectId);
          }
        }
        // Ids that are not found, or whose item has no project, stay in the list without fresh
        // data. Tiles without a cache entry are skipped by layout and paint.
        for (int i = 0; i < recentDocuments.Count; ++i)
        {
          PdmObjectId docObjectId = recentDocuments[i];
          IDocumentItem docItem = pdmClient.SearchObjectInVault(docObjectId) as IDocumentItem;
          if (docItem == null)
          {
            continue;
          }
          if (docItem.Project == null)
          {
            continue;
          }
          if (!UpdateDocumentData(docItem))
          {
            // The i-- keeps the loop on the element that moves into slot i after removal. For
            // example, removing index 2 of five means the old index 3 is checked next.
            recentDocuments.RemoveAt(i--);
          }
        }
        UpdateDocumentsBounds();
        Invalidate(false);
      }
      catch (UndoableException ex)
      {
        Reporting.ReportError(ex.Message);
      }
    }

    /// <summary>
    /// Returns false, which drops the document, when no window factory handles its extension, the
    /// window factory is Ghost, no document factory exists, or the name and preview cannot be read.
    /// The cache entry is created before these checks and is kept even on failure.
    /// </summary>
    private bool UpdateDocumentData(IDocumentItem inDocItem)
    {
      var docWindowFactory = DocumentWindowFactoryStore.SearchFactory(inDocItem.FileExtension);
      if (docWindowFactory == null || docWindowFactory.Use == DocumentUse.Ghost)
      {
        return false;
      }
      DocumentData documentData;
      if (!recentDocumentDatas.TryGetValue(inDocItem.ObjectId, out documentData))
      {
        documentData = new DocumentData();
        recentDocumentDatas.Add(inDocItem.ObjectId, documentData);
      }
      documentData.Factory = DocumentFactoryStore.SearchFactory(inDocItem.FileExtension);
      if (documentData.Factory == null)
      {
        return false;
      }

      // Needs the cache entry created just above, because UpdateNameAndPreview only fills an entry
      // that already exists.
      if (!UpdateNameAndPreview(inDocItem))
      {
        return false;
      }
      documentData.ProjectName = inDocItem.Project.GetTextToDisplay(false);
      return true;
    }

    /// <summary>
    /// Updates the document name and preview.
    /// </summary>
    /// <param name="inDocItem">IN. Document item to use to retrieve the new name and preview.</param>
    private bool UpdateNameAndPreview(IDocumentItem inDocItem)
    {
      // Returns true only when the document has a cache entry, a last valid major revision and an
      // acceptable minor revision. It returns false otherwise, including after an
      // UndoableException, which is traced with a stack trace.
      IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
      if (!Application.CanUsePdmServer(pdmClient))
      {
        return false;
      }
      try
      {
        DocumentData documentData;
        if (recentDocumentDatas.TryGetValue(inDocItem.ObjectId, out documentData))
        {
          IDocumentMajorRevision majorRevision = inDocItem.GetLastValidMajorRevision();
          if (majorRevision == null)
          {
            return false;
          }
          IDocumentMinorRevision minorRevision = null;
          // Walks all minor revisions of the major revision and keeps the last acceptable one. A
          // dirty revision is acceptable only if its document is open in the DocumentStore and is
          // not dirty itself.
          foreach (var minorRevisionId in majorRevision.GetAllMinorRevisionIds())
          {
            var candidateMinorRevision = pdmClient.SearchDocumentMinorRevisionWithoutGet(minorRevisionId);
            if (candidateMinorRevision.IsDirty)
            {
              var document = DocumentStore.SearchDocument(candidateMinorRevision.DocumentId);
              if (document == null || document.IsDirty)
              {
                continue;
              }
            }
            minorRevision = candidateMinorRevision;
          }
          if (minorRevision == null)
          {
            return false;
          }
          // Prefers the PDM Name property. If that is missing, it falls back to the open
          // document's name, and keeps the previous name if neither is available.
          var nameProperty = pdmClient.GetDocumentProperty(minorRevision.MinorRevisionId, pdmClient.FindPropertyDefinition(UniversalPropertyDefinitions.Name.Id)) as LocalizableTextProperty;
          if (nameProperty != null)
          {
            documentData.Name = nameProperty.ToString();
          }
          else
          {
            var document = DocumentStore.SearchDocument(minorRevision.DocumentId);
            if (document != null)
            {
              documentData.Name = document.Name.ToString();
            }
          }
          // The old preview bitmap is disposed before the new one replaces it.
          if (documentData.Preview != null)
          {
            documentData.Preview.Dispose();
            documentData.Preview = null;
          }
          documentData.Preview = minorRevision.PreviewBitmap;
          Invalidate(false);
          return true;
        }
      }
      catch (UndoableException ex)
      {
        Trace.WriteTimeAndLine(ex.Message);
        Trace.WriteTimeAndLine(new StackTrace().ToString());
      }
      return false;
    }

    /// <summary>
    /// Rebuilds project links from the client's recent projects, moving pinned ones to the front,
    /// then redoes the layout. Pins are Config folder names under ProjectPinState.
    /// </summary>
    private void UpdateProjects()
    {
      IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
      if (!Application.CanUsePdmServer(pdmClient))
      {
        return;
      }
      try
      {
        recentProjectsLinks.Clear();
        if (pdmClient != null)
        {
          var pinnedProjects = new SX.Collections.Generic.List<PdmObjectId>();
          foreach (var objectId in Config.GetFolderNames(typeof(StartTabPage), "ProjectPinState"))
          {
            IPdmObject pdmObject = pdmClient.SearchObjectInVault(objectId);
            if (pdmObject != null)
            {
              pinnedProjects.Add(pdmObject.ObjectId);
            }
          }
          var recentProjects = pdmClient.GetRecentProjects();
          int pinnedProjectsCount = 0;
          foreach (var projectKey in recentProjects)
          {
            ProjectLink newProjectLink = new ProjectLink(this, projectKey);

            // Projects that cannot be resolved get no link and are left out of the list.
            IProject project = pdmClient.SearchDocumentItem(projectKey) as IProject;
            if (project != null)
            {
              newProjectLink.Text = project.GetTextToDisplay(false);
              if (project.IsLibraryProject)
              {
                newProjectLink.Image = ResourceDictionary.GetIconWithExtension(typeof(StartTabPage), "LibraryProject.ico", TreeNode.DefaultImageSize).ToBitmap();
              }
              else
              {
                newProjectLink.Image = ResourceDictionary.GetIconWithExtension(typeof(StartTabPage), "Project.ico", TreeNode.DefaultImageSize).ToBitmap();
              }

              // Pinned links are inserted at pinnedProjectsCount, so both pinned and unpinned
              // links keep their recent order. For example, recent A, B, C with C pinned gives C,
              // A, B.
              if (pinnedProjects.Contains(newProjectLink.ProjectMinorRevision.ObjectId))
              {
                recentProjectsLinks.Insert(pinnedProjectsCount, newProjectLink);
                ++pinnedProjectsCount;
              }
              else
              {
                recentProjectsLinks.Add(newProjectLink);
              }
            }
          }
        }

        // Recalculate assigns the new links' bounds and visibility before they are painted.
        Recalculate();
        Invalidate(false);
      }
      catch (UndoableException ex)
      {
        Reporting.ReportError(ex.Message);
      }
    }

    /// <summary>
    /// Any document window activation reloads the whole list. The document itself is not used.
    /// </summary>
    private void OnDocumentWindowActivated(IDocument inDocument)
    {
      UpdateDocuments();
    }

    /// <summary>
    /// Draws the whole page from cached layout: background gradient, then the new-document, help,
    /// recent-documents and recent-projects zones, then the border and version. Nothing is drawn
    /// when the client area has zero width or height.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
      {
        return;
      }

      using (LinearGradientBrush backBrush = new LinearGradientBrush(ClientRectangle, backTopColor, backBottomColor, 90f))
      {
        e.Graphics.FillRectangle(backBrush, ClientRectangle);
      }

      // All left-column zones share this width: the icons bar plus one spacing on each side.
      int zoneWidth = topIconsBar.Width + 2 * spacing;
      Brush titleBrush = new SolidBrush(titleTextColor);
      Pen borderPen = new Pen(borderColor);
      Rectangle titleRect;
      string text;

      // New documents zone
      int commandsTop = topIconsBar.Top - titleHeight - 4;
      // The zone starts one title band plus 4 above the icons bar and ends 8 scaled pixels below
      // it.
      int commandsHeight = topIconsBar.Bottom - commandsTop + DpiHelper.MultiplyByScaleFactor(8);
      // A left zone is drawn only while its bottom, less 3, lies above the check box. Otherwise
      // the icons bar is hidden too, so it never overlaps the check box.
      if (commandsTop + commandsHeight - DpiHelper.MultiplyByScaleFactor(3) < checkBoxShowAtStartup.Top)
      {
        using (LinearGradientBrush zoneBrush = new LinearGradientBrush(new Rectangle(spacing, commandsTop, zoneWidth, commandsHeight), topColor, bottomColor, 75f))
        {
          e.Graphics.FillRectangle(zoneBrush, spacing, commandsTop, zoneWidth, commandsHeight);
        }
        titleRect = new Rectangle(spacing, commandsTop, zoneWidth, titleHeight);
        using (LinearGradientBrush titleBackBrush = new LinearGradientBrush(titleRect, titleTopColor, titleBottomColor, LinearGradientMode.Vertical))
        {
          e.Graphics.FillRectangle(titleBackBrush, titleRect);
        }
        e.Graphics.DrawRectangle(borderPen, spacing, commandsTop, zoneWidth, commandsHeight);
        text = WX.Controls.Tools.TrimText(e.Graphics, titleFont, TopIconsBarAreaTitle, zoneWidth);
        e.Graphics.DrawString(text, titleFont, titleBrush, spacing + DpiHelper.MultiplyByScaleFactor(5), commandsTop + titleOffset);
        topIconsBar.IsShown = true;
      }
      else
      {
        topIconsBar.IsShown = false;
      }

      // Help zone
      CommandLink firstHelpLink = helpLinks[0];
      // The help zone title sits one title band plus 4 above the first help link, whose bounds
      // Recalculate set.
      int helpTop = firstHelpLink.Bounds.Top - titleHeight - DpiHelper.MultiplyByScaleFactor(4);
      // With no help height, the zone shrinks to its title band alone.
      int helpZoneHeight = helpHeight > 0 ? helpHeight + titleHeight : titleHeight;
      if (helpTop + helpZoneHeight - DpiHelper.MultiplyByScaleFactor(3) < checkBoxShowAtStartup.Top)
      {
        using (LinearGradientBrush zoneBrush = new LinearGradientBrush(new Rectangle(spacing, helpTop, zoneWidth, helpZoneHeight), topColor, bottomColor, 75f))
        {
          e.Graphics.FillRectangle(zoneBrush, spacing, helpTop, zoneWidth, helpZoneHeight);
        }
        titleRect = new Rectangle(spacing, helpTop, zoneWidth, titleHeight);
        using (LinearGradientBrush titleBackBrush = new LinearGradientBrush(titleRect, titleTopColor, titleBottomColor, LinearGradientMode.Vertical))
        {
          e.Graphics.FillRectangle(titleBackBrush, titleRect);
        }
        e.Graphics.DrawRectangle(borderPen, spacing, helpTop, zoneWidth, helpZoneHeight);
        e.Graphics.DrawString(Resources.Manager.GetString("Help"), titleFont, titleBrush, spacing + DpiHelper.MultiplyByScaleFactor(5), helpTop + titleOffset);
        foreach (var helpLink in helpLinks)
        {
          if (helpLink.IsShown)
          {
            helpLink.Draw(e.Graphics);
          }
        }
      }

      // Recent documents zone
      if (recentDocsWidth > 0 && recentDocsHeight > 0)
      {
        // The documents zone shares its top with the new-document zone and spans the right column.
        Rectangle docsRect = new Rectangle(recentDocsLeft, commandsTop, recentDocsWidth, recentDocsHeight);
        using (LinearGradientBrush docsBrush = new LinearGradientBrush(docsRect, documentsTopColor, documentsBottomColor, LinearGradientMode.Vertical))
        {
          e.Graphics.FillRectangle(docsBrush, docsRect);
        }
        titleRect = new Rectangle(recentDocsLeft, commandsTop, recentDocsWidth, titleHeight);
        using (LinearGradientBrush titleBackBrush = new LinearGradientBrush(titleRect, titleTopColor, titleBottomColor, LinearGradientMode.Vertical))
        {
          e.Graphics.FillRectangle(titleBackBrush, titleRect);
        }
        e.Graphics.DrawRectangle(borderPen, recentDocsLeft, commandsTop, recentDocsWidth, recentDocsHeight);
        text = WX.Controls.Tools.TrimText(e.Graphics, titleFont, Resources.Manager.GetString("Recent Documents"), recentDocsWidth - DpiHelper.MultiplyByScaleFactor(10));
        e.Graphics.DrawString(text, titleFont, titleBrush, titleRect.Left + DpiHelper.MultiplyByScaleFactor(4), commandsTop + titleOffset);

        Color foreColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_documents_foreground", new SX.Drawing.Color(0, 0, 0));
        // Until startup ends, a wait message is centered on a selected-style box that is 25 px
        // larger on each side. Math.Max keeps the text at least 40 px in from the zone's left and
        // from below the title.
        if (!Application.IsStarted)
        {
          text = WX.Controls.Tools.TrimText(e.Graphics, titleFont, Resources.Manager.GetString("Starting, please wait..."), recentDocsWidth - DpiHelper.MultiplyByScaleFactor(10));
          Size textSize = e.Graphics.MeasureString(text, titleFont).ToSize();
          int textX = Math.Max(recentDocsLeft + DpiHelper.MultiplyByScaleFactor(40), recentDocsLeft + DpiHelper.MultiplyByScaleFactor(40) + (recentDocsWidth - DpiHelper.MultiplyByScaleFactor(80) - textSize.Width) / 2);
          int textY = Math.Max(spacing + titleHeight + DpiHelper.MultiplyByScaleFactor(40), spacing + titleHeight + (recentDocsHeight - titleHeight - DpiHelper.MultiplyByScaleFactor(80)) / 2);
          Rectangle waitRect = new Rectangle(textX - DpiHelper.MultiplyByScaleFactor(25), textY - DpiHelper.MultiplyByScaleFactor(25), textSize.Width + DpiHelper.MultiplyByScaleFactor(50), textSize.Height + DpiHelper.MultiplyByScaleFactor(50));
          DrawSelectedBackground(e.Graphics, waitRect, false);
          using (SolidBrush foreBrush = new SolidBrush(foreColor))
          {
            e.Graphics.DrawString(text, titleFont, foreBrush, textX, textY);
          }
        }
        else if (recentDocuments.Count == 0)
        {
          // An empty list shows a single trimmed line under the title instead of tiles.
          using (SolidBrush foreBrush = new SolidBrush(foreColor))
          {
            text = WX.Controls.Tools.TrimText(e.Graphics, font, Resources.Manager.GetString("No recent document"), recentDocsWidth - DpiHelper.MultiplyByScaleFactor(10));
            e.Graphics.DrawString(text, font, foreBrush, recentDocsLeft + DpiHelper.MultiplyByScaleFactor(7), spacing + titleHeight + DpiHelper.MultiplyByScaleFactor(6));
          }
        }
        else
        {
          // Tiles are drawn in list order. The first empty bounds ends the loop, because
          // UpdateDocumentsBounds empties every tile after the first one that does not fit.
          foreach (var docId in recentDocuments)
          {
            DocumentData documentData;
            if (!recentDocumentDatas.TryGetValue(docId, out documentData))
            {
              continue;
            }
            Rectangle bounds = documentData.Bounds;
            if (bounds.IsEmpty)
            {
              break;
            }
            Color documentForeColor = foreColor;
            if (AreEqual(docId, hoveredDocument) || AreEqual(docId, selectedDocument))
            {
              // Hovered or selected tiles get the selection gradient, reversed when
              // hoveredDocument == selectedDocument, and use the selected foreground color.
              DrawSelectedBackground(e.Graphics, bounds, hoveredDocument == selectedDocument);
              documentForeColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_documents_selectedforeground", new SX.Drawing.Color(0, 0, 0));
            }
            // Pin state is read from Config for each tile: 1 means pinned, and 0 or a missing
            // value means not pinned.
            bool isPinned = Config.GetFolderIntValue(typeof(StartTabPage), "PinState", docId.ToString(), 0) == 1;
            // Pinned tiles get a flat gray highlight unless the selection highlight already covers
            // them.
            if (isPinned && !AreEqual(docId, hoveredDocument) && !AreEqual(docId, selectedDocument))
            {
              Color pinnedBackColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_pinneddocuments_background", new SX.Drawing.Color(228, 228, 235));
              Color pinnedBorderColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_pinneddocuments_border", new SX.Drawing.Color(200, 200, 200));
              Renderer.DrawActiveItemBackground(e.Graphics, bounds, ItemState.Hot, pinnedBackColor, pinnedBackColor, pinnedBorderColor);
            }

            // Name and icon
            string name = documentData.Name;
            Size iconSize = TreeNode.DefaultImageSize;
            Size nameSize;
            // The name is trimmed to the tile width minus the icon and a 3 px gap. nameX centers
            // icon plus name together and never starts left of the icon slot.
            name = WX.Controls.Tools.TrimText(e.Graphics, font, name, bounds.Width - iconSize.Width - DpiHelper.MultiplyByScaleFactor(3), out nameSize);
            int nameX = Math.Max(bounds.Left + iconSize.Width + DpiHelper.MultiplyByScaleFactor(3), bounds.Left + iconSize.Width + DpiHelper.MultiplyByScaleFactor(3) + (bounds.Width - nameSize.Width - iconSize.Width - DpiHelper.MultiplyByScaleFactor(3)) / 2);
            using (SolidBrush nameBrush = new SolidBrush(documentForeColor))
            {
              e.Graphics.DrawString(name, font, nameBrush, nameX, bounds.Bottom - nameSize.Height - DpiHelper.MultiplyByScaleFactor(2));
            }
            IDocumentFactory factory = documentData.Factory;
            if (factory != null)
            {
              using (Icon icon = factory.GetIcon(iconSize))
              {
                using (Image iconImage = icon.ToBitmap())
                {
                  if (iconImage != null)
                  {
                    // The small factory icon sits just left of the name, aligned with the tile
                    // bottom.
                    e.Graphics.DrawImage(iconImage, nameX - iconSize.Width, bounds.Bottom - iconSize.Height - DpiHelper.MultiplyByScaleFactor(3), iconSize.Width, iconSize.Height);
                  }
                }
              }
            }

            // Preview
            Bitmap preview = documentData.Preview;
            // The preview is drawn as a bitmapSize square inset by spacing, with bicubic
            // interpolation that is restored afterwards. An ArgumentException is traced and
            // rethrown.
            if (preview != null)
            {
              InterpolationMode oldInterpolationMode = e.Graphics.InterpolationMode;
              e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
              try
              {
                e.Graphics.DrawImage(preview, bounds.X + spacing, bounds.Y + spacing, bitmapSize, bitmapSize);
              }
              catch (ArgumentException)
              {
                Trace.WriteTimeAndLine("An ArgumentException has been raised in StartTabPage.OnPaint(), the preview bitmap could have been corrupted in memory.");
                throw;
              }
              e.Graphics.InterpolationMode = oldInterpolationMode;
            }
            else if (factory != null)
            {
              int availableHeight = bounds.Height - nameSize.Height - DpiHelper.MultiplyByScaleFactor(4);
              Bitmap iconBitmap = null;
              int iconDimension;
              // Without a preview, the factory icon is taken at the largest standard size that
              // fits the height left above the name. For example, a 125 px tile with a 15 px name
              // leaves 106, which gives 96.
              if (availableHeight > 128)
              {
                iconDimension = 128;
              }
              else if (availableHeight > 96)
              {
                iconDimension = 96;
              }
              else if (availableHeight > 64)
              {
                iconDimension = 64;
              }
              else if (availableHeight > 48)
              {
                iconDimension = 48;
              }
              else if (availableHeight > 32)
              {
                iconDimension = 32;
              }
              else if (availableHeight > 24)
              {
                iconDimension = 24;
              }
              else
              {
                iconDimension = 16;
              }
              using (Icon icon = factory.GetIcon(new Size(iconDimension, iconDimension)))
              {
                iconBitmap = icon.ToBitmap();
              }
              if (iconBitmap != null)
              {
                // The fallback icon is drawn unscaled and centered in the tile, then released.
                e.Graphics.DrawImageUnscaled(iconBitmap, bounds.Left + (bounds.Width - iconBitmap.Width) / 2, bounds.Top + (bounds.Height - iconBitmap.Height) / 2);
                iconBitmap.Dispose();
              }
            }

            // Pin
            if (isPinned)
            {
              Size pinSize;
              // The pin glyph grows with the preview size. Above 125% Windows scaling each step
              // uses the next larger size; for example, Medium gives 32 instead of 24.
              if (DpiHelper.WindowsScaleFactor > 1.25)
              {
                switch (previewSize)
                {
                  case PreviewSize.ExtraHuge:
                    pinSize = new Size(96, 96);
                    break;
                  case PreviewSize.Huge:
                    pinSize = new Size(80, 80);
                    break;
                  case PreviewSize.ExtraLarge:
                    pinSize = new Size(64, 64);
                    break;
                  case PreviewSize.Large:
                    pinSize = new Size(48, 48);
                    break;
                  case PreviewSize.Medium:
                    pinSize = new Size(32, 32);
                    break;
                  default:
                    pinSize = new Size(24, 24);
                    break;
                }
              }
              else
              {
                switch (previewSize)
                {
                  case PreviewSize.ExtraHuge:
                    pinSize = new Size(80, 80);
                    break;
                  case PreviewSize.Huge:
                    pinSize = new Size(64, 64);
                    break;
                  case PreviewSize.ExtraLarge:
                    pinSize = new Size(48, 48);
                    break;
                  case PreviewSize.Large:
                    pinSize = new Size(32, 32);
                    break;
                  case PreviewSize.Medium:
                    pinSize = new Size(24, 24);
                    break;
                  default:
                    pinSize = new Size(16, 16);
                    break;
                }
              }
              using (Bitmap pinBitmap = Dialogs.Tools.GetPinInBitmap(pinSize))
              {
                // The pin is placed 3 px in from the tile's top-right corner.
                e.Graphics.DrawImage(pinBitmap, bounds.Right - pinSize.Width - DpiHelper.MultiplyByScaleFactor(3), bounds.Top + DpiHelper.MultiplyByScaleFactor(3));
              }
            }
          }
        }
      }

      // Recent projects zone
      if (recentProjsWidth > 0 && recentProjsHeight > 0)
      {
        // The projects frame and title are drawn only while above the check box, like the other
        // left zones.
        if (recentProjsTop + recentProjsHeight - DpiHelper.MultiplyByScaleFactor(4) < checkBoxShowAtStartup.Top)
        {
          using (LinearGradientBrush zoneBrush = new LinearGradientBrush(new Rectangle(recentProjsLeft, recentProjsTop, recentProjsWidth, recentProjsHeight), topColor, bottomColor, 75f))
          {
            e.Graphics.FillRectangle(zoneBrush, recentProjsLeft, recentProjsTop, recentProjsWidth, recentProjsHeight);
          }
          titleRect = new Rectangle(recentProjsLeft, recentProjsTop, recentProjsWidth, titleHeight);
          using (LinearGradientBrush titleBackBrush = new LinearGradientBrush(titleRect, titleTopColor, titleBottomColor, LinearGradientMode.Vertical))
          {
            e.Graphics.FillRectangle(titleBackBrush, titleRect);
          }
          e.Graphics.DrawRectangle(borderPen, recentProjsLeft, recentProjsTop, recentProjsWidth, recentProjsHeight);
          text = WX.Controls.Tools.TrimText(e.Graphics, titleFont, Resources.Manager.GetString("Recent Projects"), recentProjsWidth - DpiHelper.MultiplyByScaleFactor(10));
          e.Graphics.DrawString(text, titleFont, titleBrush, titleRect.Left + DpiHelper.MultiplyByScaleFactor(4), recentProjsTop + titleOffset);
        }
        // Until startup ends, a short "Starting" line in link color replaces the project list.
        if (!Application.IsStarted)
        {
          text = WX.Controls.Tools.TrimText(e.Graphics, titleFont, Resources.Manager.GetString("Starting..."), recentProjsWidth - DpiHelper.MultiplyByScaleFactor(10));
          using (SolidBrush linkBrush = new SolidBrush(linkTextColor))
          {
            e.Graphics.DrawString(text, titleFont, linkBrush, recentProjsLeft + DpiHelper.MultiplyByScaleFactor(10), recentProjsTop + titleHeight + DpiHelper.MultiplyByScaleFactor(6));
          }
        }
        else if (recentProjectsLinks.Count == 0)
        {
          text = WX.Controls.Tools.TrimText(e.Graphics, font, Resources.Manager.GetString("No recent project"), recentProjsWidth - DpiHelper.MultiplyByScaleFactor(10));
          e.Graphics.DrawString(text, font, Brushes.White, recentProjsLeft + DpiHelper.MultiplyByScaleFactor(7), recentProjsTop + titleHeight + DpiHelper.MultiplyByScaleFactor(6));
        }
        else
        {
          foreach (var projectLink in recentProjectsLinks)
          {
            // Links that Recalculate placed outside the zone are skipped.
            if (!projectLink.IsShown)
            {
              continue;
            }
            projectLink.Draw(e.Graphics);
            bool isProjectPinned = Config.GetFolderIntValue(typeof(StartTabPage), "ProjectPinState", projectLink.ProjectMinorRevision.ObjectId.ToString(), 0) == 1;
            Size projectPinSize = TreeNode.DefaultImageSize;
            // A hovered pin slot gets the selection background. A pinned project always shows the
            // pin-in glyph; an unpinned one shows pin-off only while its slot is hovered.
            if (projectLink.PinBitmapState == ItemState.Hot)
            {
              DrawSelectedBackground(e.Graphics, projectLink.PinBounds, false);
            }
            if (isProjectPinned)
            {
              using (Bitmap pinBitmap = Dialogs.Tools.GetPinInBitmap(projectPinSize))
              {
                e.Graphics.DrawImage(pinBitmap, projectLink.PinBounds.X + 2, projectLink.PinBounds.Y + 2);
              }
            }
            else if (projectLink.PinBitmapState == ItemState.Hot)
            {
              using (Bitmap pinBitmap = Dialogs.Tools.GetPinOffBitmap(projectPinSize))
              {
                e.Graphics.DrawImage(pinBitmap, projectLink.PinBounds.X + 2, projectLink.PinBounds.Y + 2);
              }
            }
          }
        }
      }

      // Border and version
      e.Graphics.DrawRectangle(Renderer.ViewBorderPen, 0, 0, Width - 1, Height - 1);
      // The version string gets the iteration name appended only for non-release builds when
      // development state is shown. It is drawn at the bottom-right corner, one title band up.
      string versionText = Application.Name + " " + SX.Version.Current.GetReadableString();
      if (!SX.Version.IsCurrentRelease && Command.ShowsDevelopmentState)
      {
        versionText = versionText + "-" + SX.Version.CurrentIterationName;
      }
      Size versionSize = e.Graphics.MeasureString(versionText, font).ToSize();
      using (Brush versionBrush = new SolidBrush(backTextColor))
      {
        e.Graphics.DrawString(versionText, font, versionBrush, Width - versionSize.Width - DpiHelper.MultiplyByScaleFactor(8), Height - titleHeight - DpiHelper.MultiplyByScaleFactor(2));
      }

      titleBrush.Dispose();
      borderPen.Dispose();
    }

    /// <summary>
    /// Left empty because OnPaint fills the whole client area with its gradient.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }

    /// <summary>
    /// Every resize redoes the full layout.
    /// </summary>
    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      Recalculate();
    }

    /// <summary>
    /// Works out all zone geometry from the control size. With spacing 5, titleHeight 17, a 241 x
    /// 250 icons bar, three help links (helpHeightMax 57) and a 799 x 710 page, it gives: projects
    /// height 323, documents left 261, width 532, height 683, and help height 57.
    /// </summary>
    protected void Recalculate()
    {
      int zoneWidth = topIconsBar.Width + 2 * spacing;

      // X of recent projects zone
      recentProjsLeft = spacing;

      // Width of recent projects zone
      recentProjsWidth = zoneWidth;

      // Height of recent projects zone
      recentProjsHeight = Math.Max(minZoneSize, this.Height - TopIconsBar.Height - helpHeightMax - 4 * spacing - 3 * titleHeight - 9);

      // X of recent documents zone
      recentDocsLeft = topIconsBar.Width + 4 * spacing;

      // Width of recent documents zone
      recentDocsWidth = Math.Max(3 * minZoneSize, this.Width - zoneWidth - 3 * spacing - 1);

      // Height of recent documents zone
      recentDocsHeight = this.Height - 2 * spacing - titleHeight;

      // Help gets what remains under the projects zone. The projects height already subtracts
      // helpHeightMax, so this equals helpHeightMax whenever the projects height is not clamped at
      // minZoneSize.
      helpHeight = Math.Max(0, this.Height - TopIconsBar.Height - recentProjsHeight - 4 * spacing - 3 * titleHeight - 9);

      // The icons bar sits below the new-document title band. Its bottom fixes recentProjsTop on
      // the next line, so it must be moved first.
      topIconsBar.Location = new Point(2 * spacing, spacing + titleHeight + 4);

      recentProjsTop = topIconsBar.Bottom + 2 * spacing + 2;

      // Calculate the rectangles of project links
      int offset = recentProjsTop + titleHeight + 5;
      foreach (var projectLink in recentProjectsLinks)
      {
        // Project links stack titleHeight + 2 apart, each right of its pin slot and 21 scaled
        // pixels tall. A link is shown only while its bottom stays inside the zone.
        projectLink.Bounds = new Rectangle(spacing + 5 + projectLink.PinBounds.Width, offset, recentDocsLeft - 2 * spacing - projectLink.PinBounds.Width, DpiHelper.MultiplyByScaleFactor(21));
        projectLink.IsShown = projectLink.Bounds.Bottom - recentProjsTop < recentProjsHeight;
        offset += titleHeight + 2;
      }

      int helpOffset = recentProjsTop + recentProjsHeight + spacing + titleHeight + 2;
      offset = helpOffset;
      foreach (var l in helpLinks)
      {
        l.Bounds = new Rectangle(spacing + DpiHelper.MultiplyByScaleFactor(5) + 21, offset, recentDocsLeft - 2 * spacing - 21, titleHeight);
        // Help links start one title band below the projects zone. The offset advances only for
        // shown links, so once one falls outside helpHeight, all later ones share its position and
        // stay hidden.
        l.IsShown = l.Bounds.Bottom < helpOffset + helpHeight;
        if (l.IsShown)
        {
          offset += titleHeight + 1;
        }
      }

      // Keeps the check box at the bottom-left corner of the page.
      checkBoxShowAtStartup.SetBounds(spacing + 1, Height - checkBoxShowAtStartup.Height, checkBoxShowAtStartup.Width, checkBoxShowAtStartup.Height);

      // Tile layout depends on the documents-zone values computed above, so it runs after them.
      UpdateDocumentsBounds();

      // The zoom and theme bar is hidden on pages 100 px tall or less.
      iconsBarRecentDocuments.IsShown = Height > 100;
      Invalidate();
    }

    /// <summary>
    /// Flows tiles left to right in rows inside the documents zone. With bitmapSize 100, spacing 5,
    /// left 261, width 532 and height 683, tiles are 110 x 125 and x steps by 115 from 266,
    /// wrapping when x + 110 passes 788, so four fit per row. Rows start at y 27 and step by 130,
    /// and a row is dropped once y + 110 exceeds 649, so four rows fit.
    /// </summary>
    private void UpdateDocumentsBounds()
    {
      int zoneWidth = recentDocsWidth - 2 * spacing;
      int itemWidth = bitmapSize + 2 * spacing;
      int originX = recentDocsLeft + spacing;
      int maxX = recentDocsLeft + spacing + zoneWidth;
      int x = originX;
      int iLine = 0;
      foreach (var docId in recentDocuments)
      {
        DocumentData documentData;
        if (recentDocumentDatas.TryGetValue(docId, out documentData))
        {
          int y = (spacing + titleHeight) + spacing + iLine * (itemWidth + spacing + DpiHelper.MultiplyByScaleFactor(10) + spacing);
          // A tile gets empty bounds when the zone is narrower than one tile plus two gaps, or
          // when its row would end less than 34 px above the zone bottom. iLine then stops
          // advancing, so every later tile is empty too.
          if (zoneWidth < itemWidth + 2 * spacing || y + itemWidth > recentDocsHeight - DpiHelper.MultiplyByScaleFactor(34))
          {
            documentData.Bounds = Rectangle.Empty;
          }
          else
          {
            documentData.Bounds = new Rectangle(x, y, itemWidth, itemWidth + spacing + DpiHelper.MultiplyByScaleFactor(10));
            x += itemWidth + spacing;
            if (x + itemWidth > maxX)
            {
              x = originX;
              ++iLine;
            }
          }
        }
      }
      // Keeps the zoom and theme bar at the zone's bottom-right corner, 4 px in.
      iconsBarRecentDocuments.Location = new Point(recentDocsLeft + recentDocsWidth - iconsBarRecentDocuments.Width - DpiHelper.MultiplyByScaleFactor(4), spacing + recentDocsHeight - iconsBarRecentDocuments.Height - DpiHelper.MultiplyByScaleFactor(4));

      // An open preview covers a tile whose bounds may have just moved, so it is closed.
      if (previewWindow != null)
      {
        ClosePreviewWindow();
      }
    }

    /// <summary>
    /// Builds a four-entry theme menu with the current theme checked and shows it at the bar's
    /// top-right. item_Click maps the clicked item's position back to the theme index, so entries
    /// must stay in index order.
    /// </summary>
    private void iconsBarItemColor_Click(object sender, EventArgs e)
    {
      if (ctxMenuStrip == null)
      {
        ctxMenuStrip = new ContextMenuStrip();
      }
      ctxMenuStrip.Clear();
      for (int index = 0; index < 4; ++index)
      {
        var menuItem = ctxMenuStrip.AddMenuItem(Resources.Manager.GetString(GetColorThemeName(index)));
        menuItem.Checked = colorTheme == index;
      }
      foreach (ToolStripItem menuItem in ctxMenuStrip.Items)
      {
        menuItem.Click += item_Click;
      }
      ctxMenuStrip.Show(this, iconsBarRecentDocuments.Right, iconsBarRecentDocuments.Top);
    }

    /// <summary>
    /// Theme names serve both as resource keys for the menu text and as the value recorded in
    /// statistics. Indices outside 0 to 3 throw.
    /// </summary>
    private string GetColorThemeName(int inIndex)
    {
      switch (inIndex)
      {
        case 0:
          return "Black - Blue";
        case 1:
          return "White - Gray";
        case 2:
          return "Gray - Blue";
        case 3:
          return "Black - White";
        default:
          throw new NotImplementedException();
      }
    }

    private void item_Click(object sender, EventArgs e)
    {
      ToolStripItem ctxItem = sender as ToolStripItem;
      if (ctxItem == null)
      {
        return;
      }
      if (ctxMenuStrip == null)
      {
        return;
      }
      // Position in the menu is the theme index. An item that is not in the menu is ignored.
      int index = ctxMenuStrip.Items.IndexOf(ctxItem);
      if (index == -1)
      {
        return;
      }
      ChangeColorTheme(index);
    }

    /// <summary>
    /// Under the standard theme, saves the index, records it in statistics and applies one of four
    /// fixed palettes. Under any other theme the index is ignored and colors come from the theme's
    /// startpage keys with built-in fallbacks. In both cases the child controls take the new colors
    /// and the page repaints.
    /// </summary>
    private void ChangeColorTheme(int inIndex)
    {
      if (SX.Drawing.ThemeManager.IsStandardTheme)
      {
        colorTheme = inIndex;
        Config.SetIntValue(typeof(StartTabPage), "ColorTheme", colorTheme);
        StatisticsManager.SetUniqueValue("General", "Start Page Color", GetColorThemeName(colorTheme));
        switch (colorTheme)
        {
          case 0:
            backTextColor = Color.White;
            borderColor = Color.FromArgb(30, 30, 35);
            backTopColor = Color.FromArgb(90, 90, 100);
            backBottomColor = Color.FromArgb(46, 46, 56);

            topColor = Color.FromArgb(85, 155, 225);
            bottomColor = Color.FromArgb(50, 60, 130);

            linkTextColor = Color.White;
            linkTextHotColor = Color.Red;

            titleTextColor = Color.White;
            titleTopColor = SX.Drawing.Color.Lighten(Color.Black, 0.25);
            titleBottomColor = Color.Black;

            documentsTopColor = Color.FromArgb(250, 250, 250);
            documentsBottomColor = Color.FromArgb(240, 240, 240);
            break;
          case 1:
            backTextColor = Color.Black;
            borderColor = SX.Drawing.Color.Lighten((Color)Colors.TitleTopColor, 0.3);
            backTopColor = Color.FromArgb(233, 233, 233);
            backBottomColor = Color.FromArgb(225, 225, 225);
            topColor = Color.FromArgb(245, 245, 250);
            bottomColor = Color.FromArgb(185, 185, 190);

            linkTextColor = Color.Black;
            linkTextHotColor = Color.Red;

            titleTextColor = Color.White;
            titleTopColor = SX.Drawing.Color.Lighten((Color)Colors.TitleTopColor, 0.0);
            titleBottomColor = SX.Drawing.Color.Darken((Color)Colors.TitleBottomColor, 0.3);

            documentsTopColor = Color.FromArgb(240, 240, 240);
            documentsBottomColor = Color.FromArgb(230, 230, 230);
            break;
          case 2:
            backTextColor = Color.Black;
            borderColor = SX.Drawing.Color.Lighten((Color)Colors.TitleBottomColor, 0.1);
            backTopColor = (Color)Colors.MiddleColor;
            backBottomColor = SX.Drawing.Color.Darken((Color)Colors.MiddleColor, 0.1);

            topColor = Color.FromArgb(100, 155, 235);
            bottomColor = Color.FromArgb(40, 50, 120);

            linkTextColor = Color.White;
            linkTextHotColor = Color.Red;

            titleTextColor = Color.White;
            titleTopColor = SX.Drawing.Color.Darken((Color)Colors.TitleTopColor, 0.0);
            titleBottomColor = SX.Drawing.Color.Darken((Color)Colors.TitleBottomColor, 0.4);

            documentsTopColor = Color.FromArgb(250, 250, 250);
            documentsBottomColor = Color.FromArgb(240, 240, 240);
            break;
          case 3:
            backTextColor = Color.White;
            borderColor = SX.Drawing.Color.Lighten((Color)Colors.TitleBottomColor, 0.0);
            backTopColor = Color.FromArgb(90, 90, 100);
            backBottomColor = Color.FromArgb(60, 60, 70);
            topColor = Color.FromArgb(250, 250, 255);
            bottomColor = Color.FromArgb(205, 205, 210);

            linkTextColor = Color.FromArgb(30, 30, 40);
            linkTextHotColor = Color.Red;

            titleTextColor = Color.White;
            titleTopColor = SX.Drawing.Color.Darken((Color)Colors.TitleTopColor, 0.1);
            titleBottomColor = SX.Drawing.Color.Darken((Color)Colors.TitleBottomColor, 0.4);

            documentsTopColor = Color.FromArgb(250, 250, 250);
            documentsBottomColor = Color.FromArgb(240, 240, 240);
            break;
        }
      }
      else
      {
        backTextColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_backtext", SX.Drawing.Color.White);
        borderColor = SX.Drawing.Color.Lighten((Color)Colors.TitleBottomColor, 0.0);
        backTopColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_backtop", new SX.Drawing.Color(90, 90, 100));
        backBottomColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_backbottom", new SX.Drawing.Color(60, 60, 70));
        topColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_top", new SX.Drawing.Color(250, 250, 255));
        bottomColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_bottom", new SX.Drawing.Color(205, 205, 210));

        linkTextColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_linktext", new SX.Drawing.Color(30, 30, 40));
        linkTextHotColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_linktexthot", SX.Drawing.Color.Red);

        titleTextColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_titletext", SX.Drawing.Color.White);
        titleTopColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_title_top", Colors.TitleTopColor);
        titleBottomColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_title_bottom", Colors.TitleBottomColor);

        documentsTopColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_documents_top", new SX.Drawing.Color(250, 250, 250));
        documentsBottomColor = (Color)ThemeManager.CurrentTheme.GetColor("startpage_documents_bottom", new SX.Drawing.Color(240, 240, 240));
      }

      // The icons bar stays transparent so the zone gradient shows through. Its text follows the
      // link color, and the check box follows the background text color.
      topIconsBar.BackColor = Color.Transparent;
      topIconsBar.ForeColor = linkTextColor;
      checkBoxShowAtStartup.ForeColor = backTextColor;
      Invalidate();
    }

    private void iconsBarItemZoom_Click(object sender, EventArgs e)
    {
      ChangePreviewSize(true);
    }

    /// <summary>
    /// Moves one step through Small to ExtraHuge, wrapping at both ends: ExtraHuge up gives Small,
    /// and Small down gives ExtraHuge. None matches no case and stays as it is. UpdateBitmapSize
    /// then applies and saves the result.
    /// </summary>
    private void ChangePreviewSize(bool inIncrement)
    {
      switch (previewSize)
      {
        case PreviewSize.Small:
          if (inIncrement)
          {
            previewSize = PreviewSize.Medium;
          }
          else
          {
            previewSize = PreviewSize.ExtraHuge;
          }

          break;
        case PreviewSize.Medium:
          if (inIncrement)
          {
            previewSize = PreviewSize.Large;
          }
          else
          {
            previewSize = PreviewSize.Small;
          }

          break;
        case PreviewSize.Large:
          if (inIncrement)
          {
            previewSize = PreviewSize.ExtraLarge;
          }
          else
          {
            previewSize = PreviewSize.Medium;
          }

          break;
        case PreviewSize.ExtraLarge:
          if (inIncrement)
          {
            previewSize = PreviewSize.Huge;
          }
          else
          {
            previewSize = PreviewSize.Large;
          }

          break;
        case PreviewSize.Huge:
          if (inIncrement)
          {
            previewSize = PreviewSize.ExtraHuge;
          }
          else
          {
            previewSize = PreviewSize.ExtraLarge;
          }

          break;
        case PreviewSize.ExtraHuge:
          if (inIncrement)
          {
            previewSize = PreviewSize.Small;
          }
          else
          {
            previewSize = PreviewSize.Huge;
          }

          break;
      }

      UpdateBitmapSize();
    }

    /// <summary>
    /// Maps the step to a scaled side length, from 66 to 300 px at 100%; None leaves bitmapSize
    /// unchanged. It saves the step with Medium as the default, lays out the tiles again and
    /// repaints the documents zone.
    /// </summary>
    private void UpdateBitmapSize()
    {
      switch (previewSize)
      {
        case PreviewSize.Small:
          bitmapSize = DpiHelper.MultiplyByScaleFactor(66);
          break;
        case PreviewSize.Medium:
          bitmapSize = DpiHelper.MultiplyByScaleFactor(100);
          break;
        case PreviewSize.Large:
          bitmapSize = DpiHelper.MultiplyByScaleFactor(150);
          break;
        case PreviewSize.ExtraLarge:
          bitmapSize = DpiHelper.MultiplyByScaleFactor(200);
          break;
        case PreviewSize.Huge:
          bitmapSize = DpiHelper.MultiplyByScaleFactor(250);
          break;
        case PreviewSize.ExtraHuge:
          bitmapSize = DpiHelper.MultiplyByScaleFactor(300);
          break;
      }

      Config.SetIntValue(typeof(StartTabPage), "PreviewSize", (int)PreviewSize.Medium, (int)previewSize);
      UpdateDocumentsBounds();
      Invalidate(new Rectangle(recentDocsLeft, DpiHelper.MultiplyByScaleFactor(20), recentDocsWidth, recentDocsHeight), false);
    }

    private void checkBoxShowAtStartup_CheckedChanged(object sender, EventArgs e)
    {
      // Saved with true as the default value, under the application window's key.
      Config.SetBoolValue(typeof(ApplicationWindow), "ShowStartPage", true, checkBoxShowAtStartup.Checked);
    }

    private void PdmServerStore_CurrentPdmClientStarted(object sender, EventArgs e)
    {
      UpdatePdmServer();
    }

    /// <summary>
    /// Moves the ProjectOpen, ProjectClosed and root-project handlers from the old client to the
    /// current one, hooks every open project, then reloads both recent lists. It also runs when no
    /// client is available, in which case the reloads return early.
    /// </summary>
    private void UpdatePdmServer()
    {
      if (currentPdmServer != null)
      {
        currentPdmServer.ProjectOpen -= server_ProjectOpen;
        currentPdmServer.ProjectClosed -= server_ProjectClosed;
        if (currentRootProject != null)
        {
          currentRootProject.ObjectActionDone -= rootProject_ObjectActionDone;
          currentRootProject = null;
        }
      }
      currentPdmServer = PdmClientStore.CurrentPdmClient;
      if (currentPdmServer != null)
      {
        currentPdmServer.ProjectOpen += server_ProjectOpen;
        currentPdmServer.ProjectClosed += server_ProjectClosed;
        var projects = currentPdmServer.GetOpenProjects();
        foreach (var p in projects)
        {
          if (p != null)
          {
            p.ObjectActionDone += project_ObjectActionDone;
          }
        }
        currentRootProject = currentPdmServer.GetProjectsRootProject();
        if (currentRootProject != null)
        {
          currentRootProject.ObjectActionDone += rootProject_ObjectActionDone;
        }
      }
      UpdateProjects();
      UpdateDocuments();
    }

    /// <summary>
    /// A newly opened project refreshes the project list and gets the action handler that tracks
    /// its documents.
    /// </summary>
    private void server_ProjectOpen(object inSender, PdmAbstractObjectEventArgs inEventArgs)
    {
      UpdateProjects();
      IProject project = inEventArgs.PdmObject as IProject;
      if (project != null)
      {
        project.ObjectActionDone += project_ObjectActionDone;
      }
    }

    /// <summary>
    /// Detaches the action handler from a closed project so its events stop reaching the page.
    /// </summary>
    private void server_ProjectClosed(object inSender, PdmAbstractObjectEventArgs inEventArgs)
    {
      IProject project = inEventArgs.PdmObject as IProject;
      if (project != null)
      {
        project.ObjectActionDone -= project_ObjectActionDone;
      }
    }

    /// <summary>
    /// Only project renames are handled. Both lists reload so the new names appear on links and in
    /// tooltips.
    /// </summary>
    private void rootProject_ObjectActionDone(object inSender, PdmObjectActionEventArgs inEventArgs)
    {
      PdmAction pdmAction = inEventArgs.action;
      switch (pdmAction)
      {
        case PdmAction.ProjectRenamed:
          UpdateProjects();
          UpdateDocuments();
          break;
      }
    }

    /// <summary>
    /// Dispatches on the sender kind. A project refreshes the project list and, for a Project
    /// modification with a removed document item, drops that document's tile. A folder does the
    /// same removal without the refresh. A document item is dropped when deleted or when a document
    /// or project property is set, and gets a new name and preview when its name or preview bitmap
    /// changes.
    /// </summary>
    private void project_ObjectActionDone(object inSender, PdmObjectActionEventArgs inEventArgs)
    {
      PdmAction pdmAction = inEventArgs.action;
      IProject project = inEventArgs.PdmObject as IProject;
      if (project != null)
      {
        UpdateProjects();
        PdmObjectModificationEventArgs eventArgs = inEventArgs as PdmObjectModificationEventArgs;
        if (eventArgs != null && eventArgs.ModificationType == PdmObjectModificationType.Project)
        {
          IDocumentItem removedPdmObject = eventArgs.RemovedPdmObject as IDocumentItem;
          if (removedPdmObject == null)
          {
            return;
          }
          int index = recentDocuments.IndexOf(removedPdmObject.ObjectId);
          if (index != -1)
          {
            recentDocuments.RemoveAt(index);
            UpdateDocumentsBounds();
            Invalidate(false);
          }
        }
      }
      else
      {
        IFolder folder = inEventArgs.PdmObject as IFolder;
        if (folder != null)
        {
          PdmObjectModificationEventArgs eventArgs = inEventArgs as PdmObjectModificationEventArgs;
          if (eventArgs != null && eventArgs.ModificationType == PdmObjectModificationType.Project)
          {
            IDocumentItem removedPdmObject = eventArgs.RemovedPdmObject as IDocumentItem;
            if (removedPdmObject == null)
            {
              return;
            }
            int index = recentDocuments.IndexOf(removedPdmObject.ObjectId);
            if (index != -1)
            {
              recentDocuments.RemoveAt(index);
              UpdateDocumentsBounds();
              Invalidate(false);
            }
          }
        }
        else
        {
          IDocumentItem docItem = inEventArgs.PdmObject as IDocumentItem;
          if (docItem == null)
          {
            return;
          }
          switch (pdmAction)
          {
            case PdmAction.ObjectStateChanged:
              IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
              if (!Application.CanUsePdmServer(pdmClient))
              {
                return;
              }
              if (docItem.ObjectState == PdmClientSideObjectState.Deleted)
              {
                int index = recentDocuments.IndexOf(docItem.ObjectId);
                if (index != -1)
                {
                  recentDocuments.RemoveAt(index);
                  UpdateDocumentsBounds();
                  Invalidate(false);
                }
              }
              break;
            case PdmAction.SetDocumentProperty:
            case PdmAction.SetProjectProperty:
              pdmClient = PdmClientStore.CurrentPdmClient;
              if (!Application.CanUsePdmServer(pdmClient))
              {
                return;
              }
              int index_ = recentDocuments.IndexOf(docItem.ObjectId);
              if (index_ != -1)
              {
                recentDocuments.RemoveAt(index_);
                UpdateDocumentsBounds();
                Invalidate(false);
              }
              break;
            case PdmAction.ObjectModified:
              PdmObjectModificationEventArgs m = inEventArgs as PdmObjectModificationEventArgs;
              if (m != null)
              {
                if (m.ModificationType == PdmObjectModificationType.PropertyName || m.ModificationType == PdmObjectModificationType.PreviewBitmap)
                {
                  UpdateNameAndPreview(docItem);
                }
              }
              break;
          }
        }
      }
    }

    /// <summary>
    /// Watches saves of every document added to the store. DocumentStore_DocumentRemoved undoes
    /// this when the document leaves.
    /// </summary>
    private void DocumentStore_DocumentAdded(object sender, DocumentStore.DocumentEventArgs e)
    {
      IDocument document = e.Document;
      if (document == null)
      {
        return;
      }
      document.Saved += doc_Saved;
    }

    private void DocumentStore_DocumentRemoved(object sender, DocumentStore.DocumentEventArgs e)
    {
      IDocument document = e.Document;
      if (document == null)
      {
        return;
      }
      document.Saved -= doc_Saved;
    }

    /// <summary>
    /// Refreshes the saved document's tile name and preview right away. For visible documents, a
    /// full list reload is deferred to the next idle moment.
    /// </summary>
    private void doc_Saved(object sender, EventArgs e)
    {
      IDocument document = sender as IDocument;
      if (document == null)
      {
        return;
      }
      IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
      if (!Application.CanUsePdmServer(pdmClient))
      {
        return;
      }
      try
      {
        IDocumentItem docItem = pdmClient.SearchDocumentItem(document.MinorRevisionId);
        if (docItem == null)
        {
          return;
        }
        UpdateNameAndPreview(docItem);
      }
      catch (UndoableException ex)
      {
        SX.UI.Reporting.ReportError(ex.Message);
      }
      if (document.IsVisible)
      {
        System.Windows.Forms.Application.Idle += Application_Idle;
      }
    }

    private void Application_Idle(object sender, EventArgs e)
    {
      // Unsubscribes first, so each subscription made by doc_Saved reloads the list only once.
      System.Windows.Forms.Application.Idle -= Application_Idle;
      UpdateDocuments();
    }

    private void Application_IsStartedChanged(object sender, EventArgs e)
    {
      Invalidate();
    }
    #endregion

    #region Mouse events
    /// <summary>
    /// Updates the hovered tile (except while dragging), advances the splitter state machine, and
    /// then, when not dragging, finds the hovered link and pin slot, sets the cursor and repaints
    /// links whose hover changed.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (dragState == DragState.None)
      {
        UpdateHoveredDocument(e);
      }
      Cursor cursor = System.Windows.Forms.Cursors.Default;

      // Handle hover link
      Link oldHovered = hoveredLink;
      hoveredLink = null;

      // Find new drag state
      Point location = e.Location;
      // x is the vertical splitter right of the left column, and y1 and y2 are the top and bottom
      // of the projects zone. Each has a 5 px grab band on both sides.
      int x = TopIconsBar.Right + spacing;
      int y1 = recentProjsTop;
      int y2 = recentProjsTop + recentProjsHeight;
      switch (dragState)
      {
        case DragState.None:
          // Where grab bands overlap, the vertical splitter wins, then the top edge, then the
          // bottom edge.
          if (x - DpiHelper.MultiplyByScaleFactor(5) < location.X && location.X < x + DpiHelper.MultiplyByScaleFactor(5))
          {
            dragState = DragState.VerticalHovered;
            cursor = System.Windows.Forms.Cursors.SizeWE;
          }
          else if (y1 - DpiHelper.MultiplyByScaleFactor(5) < location.Y && location.Y < y1 + DpiHelper.MultiplyByScaleFactor(5))
          {
            dragState = DragState.TopHorizontalHovered;
            cursor = System.Windows.Forms.Cursors.SizeNS;
          }
          else if (y2 - DpiHelper.MultiplyByScaleFactor(5) < location.Y && location.Y < y2 + DpiHelper.MultiplyByScaleFactor(5))
          {
            dragState = DragState.BottomHorizontalHovered;
            cursor = System.Windows.Forms.Cursors.SizeNS;
          }
          break;
        case DragState.VerticalHovered:
          if (x - DpiHelper.MultiplyByScaleFactor(5) < location.X && location.X < x + DpiHelper.MultiplyByScaleFactor(5))
          {
            cursor = System.Windows.Forms.Cursors.SizeWE;
          }
          else
          {
            dragState = DragState.None;
          }
          break;
        case DragState.TopHorizontalHovered:
          if (y1 - DpiHelper.MultiplyByScaleFactor(5) < location.Y && location.Y < y1 + DpiHelper.MultiplyByScaleFactor(5))
          {
            cursor = System.Windows.Forms.Cursors.SizeNS;
          }
          else
          {
            dragState = DragState.None;
          }
          break;
        case DragState.BottomHorizontalHovered:
          if (y2 - DpiHelper.MultiplyByScaleFactor(5) < location.Y && location.Y < y2 + DpiHelper.MultiplyByScaleFactor(5))
          {
            cursor = System.Windows.Forms.Cursors.SizeNS;
          }
          else
          {
            dragState = DragState.None;
          }
          break;
        case DragState.VerticalDragging:
          cursor = System.Windows.Forms.Cursors.SizeWE;
          {
            // Applies the movement since the last accepted step to the icons bar width, as long as
            // the splitter stays more than minZoneSize from both edges. The width is saved and the
            // layout redone at once.
            int dx = location.X - prevLocation.X;
            int newx = x + dx;
            if (newx > minZoneSize && Width - newx > minZoneSize)
            {
              topIconsBar.Width += dx;
              Config.SetIntValue(typeof(StartTabPage), "TopIconsBarWidth", topIconsBar.Width);
              Recalculate();
              // Update paints immediately so the zones follow the drag without waiting for the
              // message queue.
              Update();
              prevLocation = location;
            }
          }
          break;
        case DragState.TopHorizontalDragging:
          cursor = System.Windows.Forms.Cursors.SizeNS;
          {
            // Moving the top edge changes the icons bar height, which moves recentProjsTop. The
            // step is rejected if the edge would come within minZoneSize + 15 of the top, or the
            // projects zone would shrink below minZoneSize. For example, dragging down 10 px adds
            // 10 to the bar height.
            int dy = location.Y - prevLocation.Y;
            int newy = recentProjsTop + dy;
            int newH = recentProjsHeight - dy;
            if (newy > minZoneSize + DpiHelper.MultiplyByScaleFactor(15) && newH > minZoneSize)
            {
              topIconsBar.Height += dy;
              Config.SetIntValue(typeof(StartTabPage), "TopIconsBarHeight", topIconsBar.Height);
              Recalculate();
              Update();
              prevLocation = location;
            }
          }
          break;
        case DragState.BottomHorizontalDragging:
          cursor = System.Windows.Forms.Cursors.SizeNS;
          {
            // Moving the bottom edge trades height between the projects zone and help. The new
            // help height is saved before Recalculate runs.
            int dy = location.Y - prevLocation.Y;
            int newH = recentProjsHeight + dy;
            int newHelpHeight = helpHeight - dy;
            if (newH > minZoneSize && newHelpHeight > minZoneSize)
            {
              helpHeight = newHelpHeight;
              Config.SetIntValue(typeof(StartTabPage), "HelpHeight", helpHeight);
              Recalculate();
              Update();
              prevLocation = location;
            }
          }
          break;
      }

      if (dragState == DragState.None)
      {
        // Find hovered link
        foreach (var link in this.Links)
        {
          if (link.IsShown == false)
          {
            continue;
          }
          // For a project link, the pin slot is tested first. Entering it marks the slot Hot,
          // repaints it and ends the search; leaving it resets the slot to None.
          ProjectLink docLink = link as ProjectLink;
          if (docLink != null)
          {
            if (docLink.PinBounds.Contains(e.Location))
            {
              cursor = System.Windows.Forms.Cursors.Hand;
              if (docLink.PinBitmapState != ItemState.Hot)
              {
                docLink.PinBitmapState = ItemState.Hot;
                Invalidate(docLink.PinBounds);
                break;
              }
            }
            else
            {
              if (docLink.PinBitmapState != ItemState.None)
              {
                docLink.PinBitmapState = ItemState.None;
                Invalidate(docLink.PinBounds);
              }
            }
          }
          // The first link whose bounds contain the mouse becomes hovered and gets the hand
          // cursor.
          if (link.Bounds.Contains(e.Location))
          {
            hoveredLink = link;
            cursor = System.Windows.Forms.Cursors.Hand;
            break;
          }
        }
      }
      // System.Windows.Forms.Cursors.Hand is applied through the Win32 system hand cursor instead of the Cursor
      // property. Every other cursor is set through the property.
      if (cursor != System.Windows.Forms.Cursors.Hand)
      {
        Cursor = cursor;
      }
      else
      {
        SetHandCursor();
      }

      // Redraw impacted link
      if (hoveredLink != oldHovered)
      {
        if (oldHovered != null)
        {
          Invalidate(oldHovered.Bounds);
        }
        if (hoveredLink != null)
        {
          Invalidate(hoveredLink.Bounds);
        }
      }
    }

    private void SetHandCursor()
    {
      // Sets the system hand cursor through Win32 for the current mouse message instead of through
      // the Cursor property.
      User32.SetCursor(User32.LoadCursor(IntPtr.Zero, IdcHand));
    }

    /// <summary>
    /// Finds the tile under the mouse. If it changed, it clears the tooltip, repaints both the old
    /// and new tiles, and starts the tooltip timer for the new one. Empty bounds never contain the
    /// point, so hidden tiles are never hovered.
    /// </summary>
    private void UpdateHoveredDocument(MouseEventArgs e)
    {
      var oldHovered = hoveredDocument;
      hoveredDocument = null;
      foreach (var docId in recentDocuments)
      {
        DocumentData documentData;
        if (recentDocumentDatas.TryGetValue(docId, out documentData) && documentData.Bounds.Contains(e.Location))
        {
          hoveredDocument = docId;
        }
      }
      if (!AreEqual(hoveredDocument, oldHovered))
      {
        if (toolTip != null)
        {
          toolTip.RemoveAll();
        }
        DocumentData documentData;
        if (oldHovered != null && recentDocumentDatas.TryGetValue(oldHovered, out documentData))
        {
          Invalidate(documentData.Bounds, false);
        }
        if (hoveredDocument != null)
        {
          if (recentDocumentDatas.TryGetValue(hoveredDocument, out documentData))
          {
            Invalidate(documentData.Bounds, false);
          }
          if (timerToolTip == null)
          {
            timerToolTip = new Timer();
            timerToolTip.Interval = 350;
            timerToolTip.Tick += timerToolTip_Tick;
          }
          timerToolTip.Start();
          timerToolTip.Interval ^= 1;
        }
      }
    }

    /// <summary>
    /// Clears the hover state of tiles, links and pin slots, repainting whatever was highlighted.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      if (hoveredDocument != null)
      {
        Invalidate(false);
      }
      hoveredDocument = null;
      if (hoveredLink != null)
      {
        Invalidate(false);
      }
      hoveredLink = null;
      foreach (var link in recentProjectsLinks)
      {
        if (link.PinBitmapState != ItemState.None)
        {
          link.PinBitmapState = ItemState.None;
          Invalidate(link.PinBounds);
        }
      }
    }

    /// <summary>
    /// Runs once per hover: it stops itself, then shows a tooltip with class name, name and
    /// project, placed 32 px above the hovered tile and three quarters across its width. It does
    /// nothing if the mouse has left all tiles.
    /// </summary>
    private void timerToolTip_Tick(object sender, EventArgs e)
    {
      timerToolTip.Stop();
      if (hoveredDocument != null)
      {
        DocumentData documentData;
        if (!recentDocumentDatas.TryGetValue(hoveredDocument, out documentData))
        {
          return;
        }
        if (toolTip != null)
        {
          toolTip.RemoveAll();
        }
        else
        {
          toolTip = new ToolTip();
        }
        IDocumentFactory factory = documentData.Factory;
        string text = (factory != null ? factory.FriendlyClassName : "") + CultureInfo.LocalizedColon + " " + documentData.Name + "\n" + Resources.Manager.GetString("Project:") + " " + documentData.ProjectName;
        Rectangle hoveredDataBounds = documentData.Bounds;
        toolTip.Show(text, this, hoveredDataBounds.X + hoveredDataBounds.Width * 3 / 4, hoveredDataBounds.Top - 32);
      }
    }

    /// <summary>
    /// A hovered splitter becomes a drag anchored at the press point. Every press also selects the
    /// tile under the mouse, or clears the selection on empty space.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      switch (dragState)
      {
        case DragState.VerticalHovered:
          dragState = DragState.VerticalDragging;
          prevLocation = e.Location;
          break;
        case DragState.TopHorizontalHovered:
          dragState = DragState.TopHorizontalDragging;
          prevLocation = e.Location;
          break;
        case DragState.BottomHorizontalHovered:
          dragState = DragState.BottomHorizontalDragging;
          prevLocation = e.Location;
          break;
      }
      UpdateHoveredDocument(e);
      SelectedDocument = hoveredDocument;
    }

    /// <summary>
    /// Releasing ends a drag but leaves the splitter hovered until the mouse moves off it.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      switch (dragState)
      {
        case DragState.VerticalDragging:
          dragState = DragState.VerticalHovered;
          break;
        case DragState.TopHorizontalDragging:
          dragState = DragState.TopHorizontalHovered;
          break;
        case DragState.BottomHorizontalDragging:
          dragState = DragState.BottomHorizontalHovered;
          break;
      }
    }

    private void openSelectedDocument_Click(object sender, EventArgs e)
    {
      OpenSelectedDocument(false);
    }

    /// <summary>
    /// Ignored while any splitter is hovered or dragged, and when PDM is unusable. A left click
    /// invokes the first link containing the point or toggles a project pin, a middle click
    /// previews the selected document, and a right click opens the context menu.
    /// </summary>
    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);
      if (dragState != DragState.None)
      {
        return;
      }
      IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
      if (!Application.CanUsePdmServer(pdmClient))
      {
        return;
      }
      try
      {
        if (e.Button == MouseButtons.Left)
        {
          foreach (var link in this.Links)
          {
            if (link.Bounds.Contains(e.Location))
            {
              link.Invoke();
              break;
            }
            else
            {
              ProjectLink projectLink = link as ProjectLink;
              if (projectLink != null)
              {
                if (projectLink.PinBounds.Contains(e.Location))
                {
                  // Toggles the pin: 0 or a missing value becomes 1, and otherwise the Config
                  // value is deleted. UpdateProjects then reorders the list.
                  if (Config.GetFolderIntValue(typeof(StartTabPage), "ProjectPinState", projectLink.ProjectMinorRevision.ObjectId.ToString(), 0) == 0)
                  {
                    Config.SetFolderIntValue(typeof(StartTabPage), "ProjectPinState", projectLink.ProjectMinorRevision.ObjectId.ToString(), 1);
                    UpdateProjects();
                    Invalidate(projectLink.PinBounds);
                  }
                  else
                  {
                    Config.DeleteFolderValue(typeof(StartTabPage), "ProjectPinState", projectLink.ProjectMinorRevision.ObjectId.ToString());
                    UpdateProjects();
                    Invalidate(projectLink.PinBounds);
                  }
                  break;
                }
              }
            }
          }
        }
        else
        {
          if (e.Button == MouseButtons.Middle)
          {
            ShowPreviewWindow();
          }
          else
          {
            if (e.Button == MouseButtons.Right)
            {
              ShowContextMenuStrip();
            }
          }
        }
      }
      catch (UndoableException ex)
      {
        Reporting.ReportError(ex.Message);
      }
    }

    /// <summary>
    /// Opens a live preview over the selected tile for its last valid minor revision. Nothing
    /// happens if there is no selection, no revision can be shown, or the same revision is already
    /// previewed.
    /// </summary>
    private void ShowPreviewWindow()
    {
      if (selectedDocument == null)
      {
        return;
      }
      IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
      if (!Application.CanUsePdmServer(pdmClient))
      {
        return;
      }
      try
      {
        IDocumentItem docItem = pdmClient.SearchObjectInVault(selectedDocument) as IDocumentItem;
        if (docItem == null)
        {
          return;
        }
        MinorRevisionId minorRevisionId = docItem.GetLastValidMinorRevision().MinorRevisionId;
        if (minorRevisionId == null || !PreviewWindow.CanShowMinorDocumentWindow(minorRevisionId))
        {
          return;
        }
        if (toolTip != null)
        {
          toolTip.RemoveAll();
        }
        if (previewWindow != null && minorRevisionId.Equals(previewWindow.MinorRevisionId))
        {
          return;
        }
        previewWindow = CreatePreviewWindow();
        // Given the tile's bounds, so the preview covers the tile exactly.
        previewWindow.Bounds = recentDocumentDatas[selectedDocument].Bounds;
        previewWindow.DocumentOpened += previewWindow_DocumentOpened;
        Controls.Add(previewWindow);
        previewWindow.MinorRevisionId = minorRevisionId;
        // When no view was created, the mouse hooks below are skipped.
        if (previewWindow.View == null)
        {
          return;
        }
        // Right clicks inside the preview view still open the start page's own menu.
        previewWindow.View.MouseDown += View_MouseDown;
        previewWindow.View.MouseUp += View_MouseUp;
      }
      catch (UndoableException ex)
      {
        Reporting.ReportError(ex.Message);
      }
    }

    private void View_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Right)
      {
        return;
      }
      previewMouseDownPos = e.Location;
    }

    /// <summary>
    /// Shows the menu only when the right button moved at most 3 px on each axis since going down.
    /// For example, down at (10, 10) and up at (12, 14) counts as a drag and shows nothing.
    /// </summary>
    private void View_MouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Right)
      {
        return;
      }
      if (Math.Abs(previewMouseDownPos.X - e.X) > 3 || Math.Abs(previewMouseDownPos.Y - e.Y) > 3)
      {
        return;
      }
      ShowContextMenuStrip();
    }

    /// <summary>
    /// Opening the previewed document closes the preview.
    /// </summary>
    private void previewWindow_DocumentOpened(object sender, EventArgs e)
    {
      ClosePreviewWindow();
    }

    /// <summary>
    /// Detaches, hides and refreshes before removing and disposing, so the tile under the preview
    /// is redrawn. previewWindow is null afterwards.
    /// </summary>
    private void ClosePreviewWindow()
    {
      if (previewWindow == null)
      {
        return;
      }
      previewWindow.DocumentOpened -= previewWindow_DocumentOpened;
      previewWindow.Controls.Remove(previewWindow.ProgressBar);
      previewWindow.Hide();
      Refresh();
      Controls.Remove(previewWindow);
      previewWindow.Dispose();
      previewWindow = null;
    }

    /// <summary>
    /// Builds the right-click menu from the cursor position. In the documents zone it adds document
    /// actions for the selection plus Clear All; in the projects zone it adds a Clear All for
    /// projects. The menu is then shown at the cursor.
    /// </summary>
    private void ShowContextMenuStrip()
    {
      IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
      if (!Application.CanUsePdmServer(pdmClient))
      {
        return;
      }

      try
      {
      Point cursorPosition = PointToClient(Cursor.Position);
      Rectangle rect;
      
      //Menu for document links
      rect = new Rectangle(recentDocsLeft, spacing, recentDocsWidth, recentDocsHeight);
      if(ctxMenuStrip == null)
      {
        ctxMenuStrip = new ContextMenuStrip();
      }
      ctxMenuStrip.Clear();
      // The documents area here starts at spacing rather than at the zone's drawn top.
      bool contains = rect.Contains(cursorPosition);
      if (contains)
      {
        if (selectedDocument != null)
        {
          IDocumentItem docItem = pdmClient.SearchObjectInVault(selectedDocument) as IDocumentItem;
          if (docItem == null)
          {
            return;
          }
          ToolStripMenuItem menuItemOpenDocument = ctxMenuStrip.AddMenuItem(WX.Resources.Manager.GetString("Open"));
          menuItemOpenDocument.Image = ResourceDictionary.GetResourceBitmap(typeof(StartTabPage), "Open", ToolStrip.DefaultImageSize);
          menuItemOpenDocument.Click += openSelectedDocument_Click;

          IDocumentMinorRevision minorRevision = docItem.GetLastValidMinorRevision();          
          MinorRevisionId minorRevisionId = minorRevision.MinorRevisionId;
          // The preview item is offered only when that revision is not already being previewed and
          // can be shown.
          if (previewWindow == null || (minorRevisionId != null && !minorRevisionId.Equals(previewWindow.MinorRevisionId)))
          {
            if (minorRevisionId != null && PreviewWindow.CanShowMinorDocumentWindow(minorRevisionId))
            {
              ToolStripMenuItem menuItemDocumentPreview = ctxMenuStrip.AddMenuItem(new PreviewOnCommand().Name, ResourceDictionary.GetIconWithExtension(typeof(PreviewWindow), "Visualize.ico", ToolStrip.DefaultImageSize).ToBitmap());
              menuItemDocumentPreview.Click += menuItemPreviewDocument_Click;
            }
          }
          ctxMenuStrip.Add(new ShowInProjectTreeCommand(minorRevision){InvokationScope = new MenuCommandInvokationScope{Type = MenuCommandInvokationScopeType.Global}});
          ctxMenuStrip.AddMenuItem("-");
          // Offers Pin or Unpin depending on the selection's Config PinState.
          if (Config.GetFolderIntValue(typeof(StartTabPage), "PinState", selectedDocument.ToString(), 0) == 0)
          {
            ToolStripMenuItem menuItemPinDocument = ctxMenuStrip.AddMenuItem(Resources.Manager.GetString("Pin to the List"), Dialogs.Tools.GetPinInBitmap(ToolStrip.DefaultImageSize));
            menuItemPinDocument.Click += menuItemPinDocument_Click;
          }
          else
          {
            ToolStripMenuItem menuItemUnpinDocument = ctxMenuStrip.AddMenuItem(Resources.Manager.GetString("Unpin from the List"), Dialogs.Tools.GetPinOffBitmap(ToolStrip.DefaultImageSize));
            menuItemUnpinDocument.Click += menuItemUnpinDocument_Click;
          }
          ctxMenuStrip.AddMenuItem("-");
        }

        ToolStripMenuItem menuItemClear = ctxMenuStrip.AddMenuItem(Resources.Manager.GetString("Clear All"));
        menuItemClear.Click += menuItemClearRecentDocuments_Click;
      }

      //Menu for projects links
      rect = new Rectangle(recentProjsLeft, recentProjsTop, recentProjsWidth, recentProjsHeight);
      if(rect.Contains(cursorPosition))
      {
        ToolStripMenuItem menuItemClear = ctxMenuStrip.AddMenuItem(Resources.Manager.GetString("Clear All"));
        menuItemClear.Click += menuItemClearRecentProjects_Click;
      }

      if (toolTip != null)
      {
        toolTip.RemoveAll();
      }
      ctxMenuStrip.Show(this, cursorPosition);

      }
      catch (UndoableException ex)
      {
        Reporting.ReportError(ex.Message);
      }
    }

    private void menuItemPreviewDocument_Click(object sender, EventArgs e)
    {
      ShowPreviewWindow();
    }

    private void menuItemPinDocument_Click(object sender, EventArgs e)
    {
      // Pins are keyed by the id's string. Reloading the list moves the pinned document to the
      // front.
      Config.SetFolderIntValue(typeof(StartTabPage), "PinState", selectedDocument.ToString(), 1);
      UpdateDocuments();
    }

    private void menuItemUnpinDocument_Click(object sender, EventArgs e)
    {
      Config.DeleteFolderValue(typeof(StartTabPage), "PinState", selectedDocument.ToString());
      UpdateDocuments();
    }

    /// <summary>
    /// Unhooks itself from the menu item, which is rebuilt next time. After confirmation it clears
    /// the server list and adds back the last valid revision of each pinned document, so pins
    /// survive the clear.
    /// </summary>
    private void menuItemClearRecentDocuments_Click(object sender, EventArgs e)
    {
      ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
      menuItem.Click -= menuItemClearRecentDocuments_Click;
      IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
      if (!Application.CanUsePdmServer(pdmClient))
      {
        return;
      }
      try
      {
        if (Asking.Ask(Resources.Manager.GetString("Do you really want to clear the list of recent documents?")) != DialogResult.Yes)
        {
          return;
        }
        pdmClient.ClearRecentDocuments();
        foreach (var objectName in Config.GetFolderNames(typeof(StartTabPage), "PinState"))
        {
          IDocumentItem docItem = pdmClient.SearchObjectInVault(objectName) as IDocumentItem;
          if (docItem == null)
          {
            continue;
          }
          var minorRevision = docItem.GetLastValidMinorRevision();
          if (minorRevision == null)
          {
            continue;
          }
          pdmClient.AddRecentDocument(minorRevision.MinorRevisionId);
        }
        UpdateDocuments();
      }
      catch (UndoableException ex)
      {
        Reporting.ReportError(ex.Message);
      }
    }

    /// <summary>
    /// Same pattern for projects: after confirmation it clears the server list, then adds back each
    /// pinned project that still resolves.
    /// </summary>
    private void menuItemClearRecentProjects_Click(object sender, EventArgs e)
    {
      ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
      menuItem.Click -= menuItemClearRecentProjects_Click;
      IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
      if (!Application.CanUsePdmServer(pdmClient))
      {
        return;
      }
      try
      {
        if (Asking.Ask(Resources.Manager.GetString("Do you really want to clear the list of recent projects?")) != DialogResult.Yes)
        {
          return;
        }
        pdmClient.ClearRecentProjects();
        foreach (var objectName in Config.GetFolderNames(typeof(StartTabPage), "ProjectPinState"))
        {
          IProject project = pdmClient.SearchObjectInVault(objectName) as IProject;
          if (project == null)
          {
            continue;
          }
          pdmClient.AddRecentProject(project);
        }
        UpdateProjects();
      }
      catch (UndoableException ex)
      {
        Reporting.ReportError(ex.Message);
      }
    }

    /// <summary>
    /// A left double click opens the selected document, which the first click of the pair already
    /// chose through OnMouseDown.
    /// </summary>
    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      base.OnMouseDoubleClick(e);
      if (toolTip != null)
      {
        toolTip.RemoveAll();
      }
      if (e.Button == MouseButtons.Left)
      {
        OpenSelectedDocument(true);
      }
    }


    // Open a specific document.
    private void OpenSelectedDocument(bool inOpensOnDoubleClick)
    {
      // Activates the selected document with a wait cursor. An empty minor revision id falls back
      // to the open document in the DocumentStore; otherwise the PDM client activates the
      // revision, passing ReadMode.Update unless opened by double click. hoveredDocument is
      // cleared afterwards.
      if (selectedDocument == null)
      {
        return;
      }
      IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
      if (!Application.CanUsePdmServer(pdmClient))
      {
        return;
      }
      try
      {
        Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        IDocumentItem docItem = pdmClient.SearchObjectInVault(selectedDocument) as IDocumentItem;
        if (docItem == null)
        {
          return;
        }
        IDocumentMinorRevision minorRevision = docItem.GetLastValidMinorRevision();
        if (minorRevision == null)
        {
          return;
        }
        MinorRevisionId minorRevisionId = minorRevision.MinorRevisionId;
        if (minorRevisionId.IsEmpty)
        {
          IDocument document = DocumentStore.SearchDocument(minorRevision.DocumentId);
          if (document != null)
          {
            Application.ActivateDocument(document);
          }
        }
        else
        {
          if (inOpensOnDoubleClick)
          {
            PdmClientStore.CurrentPdmClient.ActivateDocument(minorRevisionId, true);
          }
          else
          {
            PdmClientStore.CurrentPdmClient.ActivateDocument(minorRevisionId, ReadMode.Update, true);
          }
        }
        hoveredDocument = null;
      }
      catch (UndoableException ex)
      {
        Reporting.ReportError(ex.Message);
      }
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);

      // The wheel changes preview size only inside the documents area. A negative delta (scrolling
      // down) goes larger, and a positive delta goes smaller.
      Rectangle recentDocsArea = new Rectangle(recentDocsLeft, spacing, recentDocsWidth, recentDocsHeight);
      if (!recentDocsArea.Contains(e.Location))
      {
        return;
      }

      if (selectedDocument != null && previewWindow != null) // When sliding the mouse wheel in the preview window
      {
        Rectangle recentDocsRect = recentDocumentDatas[selectedDocument].Bounds;
        if (recentDocsRect.Contains(e.Location))
        {
          return;
        }
      }

      ChangePreviewSize(e.Delta < 0);
    }
    #endregion

    #region Keyboard events
    /// <summary>
    /// With a selection, Enter opens it and the arrow keys move it. All other keys, and any arrow
    /// move that finds no target, go to the base class.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if (selectedDocument != null)
      {
        int index = -1;
        DocumentData docData;
        switch (keyData)
        {
          case Keys.Enter:
            OpenSelectedDocument(false);
            return true;
          case Keys.Up:
          case Keys.Down:
            // Up and Down look for the nearest tile in list order with the same left edge. The
            // scan stops at the first id without cached data. With four tiles per row, Down from
            // index 1 lands on index 5.
            index = recentDocuments.IndexOf(selectedDocument);
            if (index != -1 && recentDocumentDatas.TryGetValue(selectedDocument, out docData))
            {
              Rectangle rect = docData.Bounds;
              PdmObjectId above = null;
              if (keyData == Keys.Up)
              {
                for (int i = index - 1; i >= 0; --i)
                {
                  var docId = recentDocuments[i];
                  if (docId == null || !recentDocumentDatas.TryGetValue(docId, out docData))
                  {
                    break;
                  }
                  if (docData.Bounds.Left == rect.Left)
                  {
                    above = docId;
                    break;
                  }
                }
              }
              else
              {
                for (int i = index + 1; i < recentDocuments.Count; ++i)
                {
                  var docId = recentDocuments[i];
                  if (docId == null || !recentDocumentDatas.TryGetValue(docId, out docData))
                  {
                    break;
                  }
                  if (docData.Bounds.Left == rect.Left)
                  {
                    above = docId;
                    break;
                  }
                }
              }
              if (above != null)
              {
                SelectedDocument = above;
                return true;
              }
            }
            break;
          case Keys.Left:
            // Left goes to the previous id. Right goes to the next one only if it has non-empty
            // bounds, so Right stops at the last visible tile.
            index = recentDocuments.IndexOf(selectedDocument);
            if (index >= 1)
            {
              var docId = recentDocuments[index - 1];
              if (docId != null)
              {
                SelectedDocument = docId;
                return true;
              }
            }
            break;
          case Keys.Right:
            index = recentDocuments.IndexOf(selectedDocument);
            if (index < recentDocuments.Count - 1)
            {
              var docId = recentDocuments[index + 1];
              if (docId != null && recentDocumentDatas.TryGetValue(docId, out docData))
              {
                if (!docData.Bounds.IsEmpty)
                {
                  SelectedDocument = docId;
                  return true;
                }
              }
            }
            break;
        }
      }
      return base.ProcessCmdKey(ref msg, keyData);
    }
    #endregion

    #region IContextMenuDisplayer implementation
    /// <summary>
    /// Lets the host's context-menu request reuse the right-click menu at the current cursor
    /// position.
    /// </summary>
    void IContextMenuDisplayer.ShowContextMenu()
    {
      ShowContextMenuStrip();
    }
    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Designer-created child controls. The constructor and Recalculate replace the positions and
    /// sizes set here.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(StartTabPage));
      checkBoxShowAtStartup = new CheckBox();
      topIconsBar = new IconsBar();
      iconsBarRecentDocuments = new IconsBar();
      SuspendLayout();
      // 
      // checkBoxShowAtStartup
      // 
      checkBoxShowAtStartup.Anchor = AnchorStyles.Top | AnchorStyles.Left;
      checkBoxShowAtStartup.AutoSize = true;
      checkBoxShowAtStartup.Checked = true;
      checkBoxShowAtStartup.CheckState = CheckState.Checked;
      checkBoxShowAtStartup.Location = new Point(637, 689);
      checkBoxShowAtStartup.MinimumSize = new Size(0, 18);
      checkBoxShowAtStartup.Name = "checkBoxShowAtStartup";
      checkBoxShowAtStartup.Size = new Size(159, 20);
      checkBoxShowAtStartup.TabIndex = 0;
      resources.ApplyResources(checkBoxShowAtStartup, "checkBoxShowAtStartup");
      // 
      // topIconsBar
      // 
      topIconsBar.Location = new Point(35, 53);
      topIconsBar.Name = "iconsBarDocuments";
      topIconsBar.SelectionMode = System.Windows.Forms.SelectionMode.None;
      topIconsBar.Size = new Size(241, 250);
      topIconsBar.TabIndex = 1;
      // 
      // iconsBarRecentDocuments
      // 
      iconsBarRecentDocuments.Location = new Point(269, 652);
      iconsBarRecentDocuments.Name = "iconsBarRecentDocuments";
      iconsBarRecentDocuments.SelectionMode = System.Windows.Forms.SelectionMode.None;
      iconsBarRecentDocuments.Size = new Size(29, 30);
      iconsBarRecentDocuments.TabIndex = 11;
      // 
      // StartTabPage
      // 
      Controls.Add(iconsBarRecentDocuments);
      Controls.Add(checkBoxShowAtStartup);
      Controls.Add(topIconsBar);
      Name = "StartTabPage";
      Size = new Size(799, 710);
      resources.ApplyResources(this, "$this");
      ResumeLayout(false);
    }
    #endregion
  }
}
