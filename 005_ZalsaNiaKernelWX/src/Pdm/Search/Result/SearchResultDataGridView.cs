/*
 * Shows document revisions found by a search as a virtual-mode grid, an optional large-icon list
 * and a category tree built from grouping columns. FillDataGridView runs the search and keeps the
 * ids it returns in foundRevisionIds. LoadRevisions fetches their properties in batches, drops
 * unwanted revisions and appends one data object per revision to dataRows. UpdateContent then
 * rebuilds the display from dataRows: it sorts, hides rows, inserts category and family entries,
 * and CreateRowOrListViews fills rowToData so CellValueNeeded can serve cells by row index. The
 * column definitions, grouping and sort columns and the column offset firstVisibleColumnIx are
 * read by all of these steps.
 */
namespace ZalsaNia.Kernel.WX.Pdm.Search.Result
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using ZalsaNia.Kernel.SX.Collections.Generic;
    using ZalsaNia.Kernel.TX.Pdm;
    using ZalsaNia.Kernel.TX.Pdm.Finder;
    using ZalsaNia.Kernel.TX.Properties;
    using ZalsaNia.Kernel.TX.Properties.Conditions;
    using ZalsaNia.Kernel.TX.Undo;
    using CategoryDataGridViewRow = ZalsaNia.Kernel.WX.Pdm.Controls.HierarchicalDataGridView.CategoryDataGridViewRow;
    using Color = System.Drawing.Color;
    using Colors = ZalsaNia.Kernel.WX.Drawing.Colors;
    using ComboBox = ZalsaNia.Kernel.WX.Controls.ComboBox;
    using Config = ZalsaNia.Kernel.SX.Config;
    using ContextMenuStrip = ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip;
    using DataGridView = ZalsaNia.Kernel.WX.Controls.DataGridView;
    using DataGridViewEditingColumn = ZalsaNia.Kernel.WX.Controls.DataGridViewEditingColumn;
    using DataGridViewFilter = ZalsaNia.Kernel.WX.Controls.DataGridViewFilter;
    using DataGridViewFilterChangedEventArgs = ZalsaNia.Kernel.WX.Controls.DataGridViewFilterChangedEventArgs;
    using DataGridViewFilterColumnHeaderCell = ZalsaNia.Kernel.WX.Controls.DataGridViewFilterColumnHeaderCell;
    using DpiHelper = ZalsaNia.Kernel.SX.Drawing.DpiHelper;
    using FamilyDataGridViewRow = ZalsaNia.Kernel.WX.Pdm.Controls.FamilyDataGridViewRow;
    using Gun = ZalsaNia.Kernel.SX.Gun;
    using HierarchicalDataGridView = ZalsaNia.Kernel.WX.Pdm.Controls.HierarchicalDataGridView;
    using HierarchicalDataGridViewData = ZalsaNia.Kernel.WX.Pdm.Controls.HierarchicalDataGridViewData;
    using HierarchicalGroupZone = ZalsaNia.Kernel.WX.Controls.HierarchicalGroupZone;
    using IDataGridViewGenericEditingControl = ZalsaNia.Kernel.WX.Controls.IDataGridViewGenericEditingControl;
    using LinkLabel = ZalsaNia.Kernel.WX.Controls.LinkLabel;
    using LocalizableString = ZalsaNia.Kernel.SX.Globalization.LocalizableString;
    using Reporting = ZalsaNia.Kernel.SX.UI.Reporting;
    using ResourceDictionary = ZalsaNia.Kernel.SX.ResourceDictionary;
    using Session = ZalsaNia.Kernel.WX.Pdm.Session;
    using SortOrder = System.Windows.Forms.SortOrder;
    using SplitContainer = ZalsaNia.Kernel.WX.Controls.SplitContainer;
    using TextBox = ZalsaNia.Kernel.WX.Controls.TextBox;
    using ThemeManager = ZalsaNia.Kernel.SX.Drawing.ThemeManager;
    using ToolStripMenuItem = ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;
    using TreeNode = ZalsaNia.Kernel.WX.Controls.TreeNode;
    using TreeNodeBitmapId = ZalsaNia.Kernel.WX.Controls.TreeNodeBitmapId;
    using TreeNodeState = ZalsaNia.Kernel.WX.Controls.TreeNodeState;
    using TreeView = ZalsaNia.Kernel.WX.Controls.TreeView;
    using User32 = ZalsaNia.Kernel.WX.Win32.User32;
    using UserControl = ZalsaNia.Kernel.WX.Controls.UserControl;
    using WaitCursor = ZalsaNia.Kernel.SX.UI.WaitCursor;

    /// <summary>
    /// Objet User control contenant une Tv irarchique, un documentGrid, et une HierarchicalTreeList
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    [System.Drawing.ToolboxBitmapAttribute(typeof(System.Windows.Forms.DataGridView))]
    public class SearchResultDataGridView : UserControl, HierarchicalGroupZone.IGroupZoneContainer
    {
        #region Fields

        /// <summary>
        /// Columns dropped on the group zone, in nesting order: level 0 first. Each level of the
        /// category tree and each part of a category name comes from one of them. The field is null
        /// until the first grouping, and UpdateContent hides these columns in the grid while they
        /// are grouped.
        /// </summary>
        private List<DataGridViewColumn> groupingColumns;
        /// <summary>
        /// Columns that cannot be dragged to the group zone. Filled from the search definition and
        /// checked in DataGridView_CellMouseDown before a drag starts.
        /// </summary>
        private List<DataGridViewColumn> unDragableColumns;
        /// <summary>
        /// Header column being dragged toward the group zone. It is cleared on a drop in the zone,
        /// when the mouse leaves the control or when Escape is pressed.
        /// </summary>
        private DataGridViewColumn draggedColumn;
        /// <summary>
        /// Column picked for the next sort by a header click or by InitializeSortingColumns.
        /// SortDataRows consumes it and moves it into oldSortedColumn, leaving this field null.
        /// </summary>
        private DataGridViewColumn newSortedColumn;
        /// <summary>
        /// Column of the last completed sort. SortDataRows compares it with newSortedColumn to
        /// decide whether a header click reverses the order or starts a new ascending sort.
        /// </summary>
        private DataGridViewColumn oldSortedColumn;
        /// <summary>
        /// True while columns are being rebuilt, so the ColumnAdded and ColumnRemoved handlers
        /// neither save the column list nor rerun the search for columns added by code.
        /// </summary>
        private bool isInitializing;
        /// <summary>
        /// When true, ApplyCaseSensitiveMode hides revision rows whose text cells do not contain
        /// the searched text with exactly the same case.
        /// </summary>
        private bool caseSensitiveModeEnabled;
        /// <summary>
        /// Property definitions of the data columns. Entry i belongs to grid column i +
        /// firstVisibleColumnIx and to value i of each revision's fetched values, because
        /// FillDataGridView requests these definitions first and in this order.
        /// </summary>
        private PdmPropertyDefinitionList columnsDefinitions;
        /// <summary>
        /// Parents the search is limited to. Their projects are passed to the search call, and
        /// LoadRevisions keeps only results below the parents that are not projects.
        /// </summary>
        private List<INodeObject> parentsToScan;
        private PropertyList documentTypes;
        private bool searchInReferencedProjects;
        /// <summary>
        /// Maps each loaded revision id to its code property. LoadRevisions moves the code out of
        /// the value list into this map, and family rows read their codes from it.
        /// </summary>
        private Hashtable revisionToCode;
        /// <summary>
        /// Maps each fetched revision id to its family property. GetItemMinorRevisionId reads it to
        /// resolve the revision behind a family row.
        /// </summary>
        private Hashtable revisionToFamily;
        /// <summary>
        /// Revision that FillDataGridView moves within the found ids before the first batch is
        /// loaded. It is taken from the current selection when not already set, and reset to null
        /// after every search.
        /// </summary>
        private MinorRevisionId priorityRevisionId;
        private SearchDefinition searchDefinition;
        /// <summary>
        /// Condition used by the search: the definition's conditions alone, or, after a filter
        /// change, an AND of the filter condition and the definition's conditions.
        /// </summary>
        private PropertyCondition conditions;
        private bool showFirstResultInProjectTree;
        /// <summary>
        /// Text from the search box, stored when the box is validated. Cell painting highlights its
        /// first case-insensitive match, and a null or empty value turns the custom painting off.
        /// </summary>
        private string textToHightlight;
        /// <summary>
        /// Count of revisions added to dataRows since the last search started. GetTitleSuffix shows
        /// it.
        /// </summary>
        private int displayedRowCount;
        /// <summary>
        /// Found ids not loaded yet. LoadRevisions removes each batch it takes, so a non-empty list
        /// at the end of loading means the more-results link is given room.
        /// </summary>
        private MinorRevisionIdList foundRevisionIds;
        /// <summary>
        /// Properties requested for each revision, in this order: the column definitions, the name
        /// when it is not among them, then code, virtual-document flag and family. LoadRevisions
        /// reads the last three by position.
        /// </summary>
        private PdmPropertyDefinitionList currentProperties;
        /// <summary>
        /// True when the name was added to currentProperties only to name items, so it is not part
        /// of the columns.
        /// </summary>
        private bool isNamePropertyAdded;
        /// <summary>
        /// Position of the name in each fetched value list: its column position, or the slot right
        /// after the columns when it was added.
        /// </summary>
        private int namePropertyIndex;
        /// <summary>
        /// Ordered data objects for revisions, family rows and category rows. Every UpdateContent
        /// removes the category and family entries and builds them again from the sorted revision
        /// entries.
        /// </summary>
        private ArrayList dataRows;
        /// <summary>
        /// Maps each grid row index to its data object. CreateRowOrListViews rebuilds it with keys
        /// 0, 1, 2 and so on, and CellValueNeeded and SetRevision read it.
        /// </summary>
        private Hashtable rowToData;
        /// <summary>
        /// True while CreateRowOrListViews replaces the rows. Other code can read it through
        /// IsCreatingRows.
        /// </summary>
        private bool isCreatingRows;
        private System.ComponentModel.IContainer components;
        private SplitContainer mainSplitContainer;
        private SplitContainer bottomSplitContainer;
        private TreeView treeView;
        private HierarchicalGroupZone groupZone;
        private TextBox textBoxSearch;
        private HierachicalListView largeIconListView;
        private RevisionDataGridView dataGridView;
        private LinkLabel linkLabelMoreResults;
        /// <summary>
        /// Sort order last applied. It is the starting direction when a sort runs without a header
        /// click, and it is returned as a short through SortedColumnSortOrder.
        /// </summary>
        private SortOrder sortedColumnSortOrder = SortOrder.Ascending;
        /// <summary>
        /// Number of leading grid columns that hold no property. The default is 2: CellValueNeeded
        /// puts the data object in column 0 and the revision id in column 1.
        /// </summary>
        private int firstVisibleColumnIx = 2;
        /// <summary>
        /// Minimum number of revisions one LoadRevisions call adds when enough ids remain.
        /// Filtered-out revisions are not counted.
        /// </summary>
        private int stepRevisionCount = 100;

        #endregion Fields

        #region Events

        /// <summary>
        /// Raised by CollapseDetails each time the top panel with the group zone and the search box
        /// is collapsed or shown again.
        /// </summary>
        [System.ComponentModel.Category("ZalsaNia")]
        [System.ComponentModel.Description("This event is raised when the Details panel is collapsed.")]
        public event HierarchicalDataGridView.DetailsCollapsedEventHandler DetailsCollapsed;

        /// <summary>
        /// Raised at the end of each load so the host can refresh its title, for instance with
        /// GetTitleSuffix.
        /// </summary>
        public event EventHandler TitleUpdateNeeded;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Builds the child controls, wires the tree, group zone and grid handlers, and starts with
        /// the tree panel collapsed. Initialize must still be called to create the icon image list
        /// and attach the remaining grid and list handlers.
        /// </summary>
        public SearchResultDataGridView()
        {
            this.InitializeComponent();
            // Sends the icon list behind the grid, so the grid is what shows first.
            this.ShowsLargeIconListView = false;
            this.unDragableColumns = new List<DataGridViewColumn>();
            this.isInitializing = false;
            this.treeView.AfterSelect += this.treeView_AfterSelect;
            this.treeView.ItemDrag += this.treeView_ItemDrag;
            this.treeView.GiveFeedback += this.treeView_GiveFeedback;
            // The tree panel stays collapsed until a grouping column exists; UpdateContent opens
            // it.
            this.bottomSplitContainer.Panel1Collapsed = true;
            this.groupZone.DragDrop += this.groupZone_DragDrop;
            this.groupZone.DragOver += this.groupZone_DragOver;
            this.dataRows = new ArrayList();
            this.rowToData = new Hashtable();
            this.revisionToFamily = new Hashtable();
            this.revisionToCode = new Hashtable();
            this.columnsDefinitions = new PdmPropertyDefinitionList();
            // In virtual mode the grid asks RevisionDataGridView_CellValueNeeded for each
            // displayed cell instead of storing values. That handler reads rowToData, so the map
            // must match the rows.
            this.RevisionDataGridView.VirtualMode = true;
            this.RevisionDataGridView.CellValueNeeded += this.RevisionDataGridView_CellValueNeeded;
            this.RevisionDataGridView.CellMouseUp += this.RevisionDataGridView_CellMouseUp;
            this.RevisionDataGridView.FilterChanged += this.RevisionDataGridView_FilterChanged;
            // Applies the row colors before any row exists.
            this.SetDataGridViewCellStyle();
            this.currentProperties = new PdmPropertyDefinitionList();
            this.foundRevisionIds = new MinorRevisionIdList();
            this.displayedRowCount = 0;
            this.priorityRevisionId = null;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Passes the value through to the base control. The attributes keep it out of the property
        /// grid and out of designer serialization.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Same pass-through as BackColor, hidden from the designer as well.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// Gets the panel holding the grid and the large icon list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SplitterPanel DataViewPanel
        {
            get
            {
                return this.bottomSplitContainer.Panel2;
            }
        }

        /// <summary>
        /// Gets or sets whether the large icon list is shown in front of the grid.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowsLargeIconListView
        {
            // The list counts as shown when it is first in the panel's control collection, the
            // position BringToFront gives it in the set accessor.
            get
            {
                return this.bottomSplitContainer.Panel2.Controls[0] == this.largeIconListView;
            }
            // Showing or hiding is done by changing the stacking order; the list and the grid both
            // stay in the panel.
            set
            {
                if (value)
                {
                    this.largeIconListView.BringToFront();
                    return;
                }
                this.largeIconListView.SendToBack();
            }
        }

        public int FirstVisibleColumnIx
        {
            get
            {
                return this.firstVisibleColumnIx;
            }
            set
            {
                this.firstVisibleColumnIx = value;
            }
        }

        /// <summary>
        /// True while the top panel holding the group zone and the search box is collapsed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDetailsCollapsed
        {
            get
            {
                return this.mainSplitContainer.Panel1Collapsed;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsInitializing
        {
            get
            {
                return this.isInitializing;
            }
            set
            {
                this.isInitializing = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HierachicalListView LargeIconListView
        {
            get
            {
                return this.largeIconListView;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CaseSensitiveModeEnabled
        {
            get
            {
                return this.caseSensitiveModeEnabled;
            }
            set
            {
                this.caseSensitiveModeEnabled = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DataGridViewColumn> GroupingColumns
        {
            get
            {
                return this.groupingColumns;
            }
            set
            {
                this.groupingColumns = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DataGridViewColumn> UnDragableColumns
        {
            get
            {
                return this.unDragableColumns;
            }
            set
            {
                this.unDragableColumns = value;
            }
        }

        public TreeView TreeView
        {
            get
            {
                return this.treeView;
            }
        }

        public DataGridView DataGridView
        {
            get
            {
                return this.dataGridView;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal PropertyList DocumentTypes
        {
            get
            {
                return this.documentTypes;
            }
            set
            {
                this.documentTypes = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RevisionDataGridView RevisionDataGridView
        {
            get
            {
                return this.dataGridView;
            }
        }

        /// <summary>
        /// Index of the last sorted column, or of the pending one when no sort has run yet, and -1
        /// when there is neither.
        /// </summary>
        public int SortedColumnIndex
        {
            get
            {
                if (this.oldSortedColumn != null)
                {
                    return this.oldSortedColumn.Index;
                }
                if (this.newSortedColumn != null)
                {
                    return this.newSortedColumn.Index;
                }
                return -1;
            }
        }

        /// <summary>
        /// The sort order cast to short, the form in which InitializeWithSearchDefinition reads it
        /// back from a search definition.
        /// </summary>
        public short SortedColumnSortOrder
        {
            get
            {
                return (short)this.sortedColumnSortOrder;
            }
        }

        /// <summary>
        /// Revision id of the first selected cell's row, read from column 1, which CellValueNeeded
        /// fills with the revision. Returns null for an empty grid, with no selection, or when that
        /// cell holds no revision id.
        /// </summary>
        private MinorRevisionId SelectedMinorRevisionId
        {
            get
            {
                if (this.DataGridView.Rows.Count != 0 && this.DataGridView.SelectedCells.Count != 0)
                {
                    int rowIndex = this.DataGridView.SelectedCells[0].RowIndex;
                    return this.DataGridView.Rows[rowIndex].Cells[1].Value as MinorRevisionId;
                }
                return null;
            }
        }

        /// <summary>
        /// True during CreateRowOrListViews, while rows and items are being replaced.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsCreatingRows
        {
            get
            {
                return this.isCreatingRows;
            }
        }

        public MinorRevisionIdList FoundRevisionIds
        {
            get
            {
                return this.foundRevisionIds;
            }
            set
            {
                this.foundRevisionIds = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PdmPropertyDefinitionList CurrentProperties
        {
            get
            {
                return this.currentProperties;
            }
            set
            {
                this.currentProperties = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PdmPropertyDefinitionList ColumnsDefinitions
        {
            get
            {
                return this.columnsDefinitions;
            }
            set
            {
                this.columnsDefinitions = value;
            }
        }

        public int NamePropertyIndex
        {
            get
            {
                return this.namePropertyIndex;
            }
            set
            {
                this.namePropertyIndex = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Attaches the grid and icon list handlers when inRegister is true, and detaches them when
        /// it is false. Initialize calls it with true and Dispose with false. Each call with true
        /// adds one more subscription per event, so the calls are meant to be paired.
        /// </summary>
        private void RegisterEvents(bool inRegister)
        {
            if (inRegister)
            {
                this.DataGridView.CellMouseDown += this.DataGridView_CellMouseDown;
                this.DataGridView.ColumnAdded += this.DataGridView_ColumnAdded;
                this.DataGridView.ColumnRemoved += this.DataGridView_ColumnRemoved;
                this.DataGridView.ColumnHeaderMouseClick += this.DataGridView_ColumnHeaderMouseClick;
                this.DataGridView.MouseMove += this.DataGridView_MouseMove;
                this.DataGridView.MouseUp += this.DataGridView_MouseUp;
                this.DataGridView.Sorted += this.DataGridView_Sorted;
                this.DataGridView.CellPainting += this.DataGridView_CellPainting;
                this.LargeIconListView.SelectedIndexChanged += this.LargeIconListView_SelectedIndexChanged;
                this.LargeIconListView.MouseClick += this.LargeIconListView_MouseClick;
                return;
            }
            this.DataGridView.CellMouseDown -= this.DataGridView_CellMouseDown;
            this.DataGridView.ColumnAdded -= this.DataGridView_ColumnAdded;
            this.DataGridView.ColumnRemoved -= this.DataGridView_ColumnRemoved;
            this.DataGridView.ColumnHeaderMouseClick -= this.DataGridView_ColumnHeaderMouseClick;
            this.DataGridView.MouseMove -= this.DataGridView_MouseMove;
            this.DataGridView.MouseUp -= this.DataGridView_MouseUp;
            this.DataGridView.Sorted -= this.DataGridView_Sorted;
            this.DataGridView.CellPainting -= this.DataGridView_CellPainting;
            this.LargeIconListView.SelectedIndexChanged -= this.LargeIconListView_SelectedIndexChanged;
            this.LargeIconListView.MouseClick -= this.LargeIconListView_MouseClick;
        }

        /// <summary>
        /// Custom draw of the cells : highlights the searched text.
        /// </summary>
        private void DataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // With no search text the grid paints its cells in the normal way.
            if (string.IsNullOrEmpty(this.textToHightlight)) { return; }

            // Header cells, with row or column index -1, keep the default painting.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // Takes over the painting in three steps: background first, then the highlight
                // box, then the content on top of it, so the text stays visible over the color.
                e.Handled = true;
                e.PaintBackground(e.CellBounds, true);
                if (e.FormattedValue == null) { return; }

                string text = e.FormattedValue.ToString();
                if (text == null) { return; }

                // Finds the first case-insensitive match. For example, the text "Bracket" with the
                // search "ket" gives index 4, a prefix "Brac" and the highlighted part "ket".
                int index = text.ToLower().IndexOf(this.textToHightlight.ToLower());
                if (index >= 0)
                {
                    Rectangle highlightRectangle = default(Rectangle);
                    // The box is inset 2 pixels from the cell top and ends 3 pixels above the cell
                    // bottom.
                    highlightRectangle.Y = e.CellBounds.Y + 2;
                    highlightRectangle.Height = e.CellBounds.Height - 5;
                    string textBefore = text.Substring(0, index);
                    string highlightedText = text.Substring(index, this.textToHightlight.Length);
                    // Both parts are measured with the cell font and limited to the cell size, so
                    // the box width follows the rendered text.
                    Size textBeforeSize = TextRenderer.MeasureText(e.Graphics, textBefore, e.CellStyle.Font, e.CellBounds.Size);
                    Size highlightedTextSize = TextRenderer.MeasureText(e.Graphics, highlightedText, e.CellStyle.Font, e.CellBounds.Size);
                    // The box starts at the width of the measured prefix, moved back 5 pixels, and
                    // is 6 pixels narrower than the match. For example, a 30-pixel prefix and a
                    // 26-pixel match give a box 25 pixels into the cell and 20 pixels wide.
                    if (textBeforeSize.Width > 5)
                    {
                        highlightRectangle.X = e.CellBounds.X + textBeforeSize.Width - 5;
                        highlightRectangle.Width = highlightedTextSize.Width - 6;
                    }
                    else
                    {
                        // An empty or very short prefix puts the box 2 pixels from the cell's left
                        // edge.
                        highlightRectangle.X = e.CellBounds.X + 2;
                        highlightRectangle.Width = highlightedTextSize.Width - 6;
                    }

                    // Uses the theme's search background color, or yellow when the theme has none.
                    // The brush is disposed right after the fill.
                    using (SolidBrush brush = new SolidBrush((Color)ThemeManager.CurrentTheme.GetColor("global_searchtextbackground", ZalsaNia.Kernel.SX.Drawing.Color.Yellow)))
                    {
                        e.Graphics.FillRectangle(brush, highlightRectangle);
                    }
                }
                e.PaintContent(e.CellBounds);
            }
        }

        /// <summary>
        /// Hides the rows whose text values do not contain the searched texts with the same case.
        /// </summary>
        private void ApplyCaseSensitiveMode()
        {
            // Without the mode, row visibility is left as it is.
            if (!this.caseSensitiveModeEnabled) { return; }

            System.Collections.Generic.Dictionary<IPropertyDefinition, string> searchedTexts = new System.Collections.Generic.Dictionary<IPropertyDefinition, string>();
            // The searched texts are only collected when property columns exist after the offset.
            if (this.DataGridView.Columns.Count > this.firstVisibleColumnIx)
            {
                // Field conditions are gathered from the whole condition tree, so the condition
                // must be a mixed condition here.
                PropertyMixedCondition mixedCondition = this.conditions as PropertyMixedCondition;
                List<PropertyFieldCondition> fieldConditions = new List<PropertyFieldCondition>();
                mixedCondition.GetDeepChildFieldConditions(fieldConditions);
                foreach (DataGridViewColumn column in this.DataGridView.Columns)
                {
                    if (column.Index >= this.firstVisibleColumnIx)
                    {
                        // The grid column index minus the offset gives the definition index. For
                        // example, grid column 3 with offset 2 uses definition 1.
                        IPropertyDefinition definition = this.columnsDefinitions[column.Index - this.firstVisibleColumnIx];
                        if (definition.Type == PropertyType.Text || definition.Type == PropertyType.LocalizableText)
                        {
                            string searchedText = string.Empty;
                            // The first field condition on the same property wins, and its value
                            // is converted to text.
                            for (int i = 0; i < fieldConditions.Count; i++)
                            {
                                PropertyFieldCondition fieldCondition = fieldConditions[i];
                                if (fieldCondition != null && fieldCondition.PropertyDefinition.Id == definition.Id)
                                {
                                    searchedText = fieldCondition.Value.ToString();
                                    break;
                                }
                            }
                            // Columns with no matching condition add no entry, so their cells
                            // never hide a row.
                            if (searchedText != string.Empty)
                            {
                                searchedTexts.Add(definition, searchedText);
                            }
                        }
                    }
                }
            }

            foreach (HierarchicalDataGridViewData data in this.dataRows)
            {
                // Category and family entries keep their visibility.
                if (data.CategoryRow == null && data.FamilyRow == null)
                {
                    bool isVisible = true;
                    for (int columnIndex = 0; columnIndex < this.dataGridView.Columns.Count; columnIndex++)
                    {
                        if (columnIndex < this.firstVisibleColumnIx) { continue; }

                        object cellValue = data.GetCellValue(columnIndex - this.firstVisibleColumnIx);
                        // Null and empty cells never hide a row.
                        if (cellValue == null) { continue; }

                        string cellText = cellValue.ToString();
                        if (cellText == string.Empty) { continue; }

                        IPropertyDefinition definition = this.columnsDefinitions[columnIndex - this.firstVisibleColumnIx];
                        string searchedText;
                        // Only columns with a searched text are checked, and one failing column is
                        // enough to hide the row.
                        if (searchedTexts.TryGetValue(definition, out searchedText))
                        {
                            // IndexOf with a start index compares case-sensitively in the current
                            // culture. For example, the cell "Bolt M8" stays visible for "M8" but
                            // is hidden for "m8".
                            if (cellText.IndexOf(searchedText, 0) < 0)
                            {
                                isVisible = false;
                                break;
                            }
                        }
                    }
                    // Visibility is stored in the data object. ResetTreeView sets it back to true
                    // at the start of the next UpdateContent.
                    data.Visible = isVisible;
                }
            }
        }

        /// <summary>
        /// Empties the icon list items, their images, the row-to-item map and the list's child
        /// controls, which include the family combo boxes, and clears the updating flag.
        /// </summary>
        public void ClearListViewItems()
        {
            this.LargeIconListView.Items.Clear();
            this.LargeIconListView.LargeImageList.Images.Clear();
            this.largeIconListView.RowToItem.Clear();
            this.largeIconListView.Controls.Clear();
            this.largeIconListView.isUpdating = false;
        }

        /// <summary>
        /// Creates a family item or a plain item for grid row inRowIndex, records the row under
        /// slot inIndex in RowToItem, and stores the item in the caller's array. Slots are filled
        /// in order from 0 and the caller adds the non-null slots in that order, so each slot
        /// number becomes the item's position in Items.
        /// </summary>
        public void CreateListViewItem(int inRowIndex, string inItemName, int inIndex, ListViewItem[] ioItems, bool inIsFamilyRow)
        {
            HierachicalListViewItem item = inIsFamilyRow ? new FamilyHierachicalListViewItem(inItemName) : new HierachicalListViewItem(inItemName);
            item.RowIndex = inRowIndex;
            this.largeIconListView.RowToItem.Add(inRowIndex, inIndex);
            ioItems[inIndex] = item;
        }

        /// <summary>
        /// Switches the top panel between collapsed and shown, and raises DetailsCollapsed in both
        /// cases.
        /// </summary>
        public void CollapseDetails()
        {
            this.mainSplitContainer.Panel1Collapsed = !this.mainSplitContainer.Panel1Collapsed;
            this.OnDetailsCollapsed();
        }

        /// <summary>
        /// Sets or clears the highlight on the category row of inNode and of every node below it,
        /// and repaints those rows. Each node reached must already have a category row.
        /// </summary>
        private void HighlightCategories(HierarchicalTreeNode inNode, bool inHighlight)
        {
            inNode.CategoryDataGridViewRow.IsHiglighted = inHighlight;
            this.DataGridView.InvalidateRow(inNode.CategoryDataGridViewRow.Index);
            foreach (System.Windows.Forms.TreeNode node in inNode.Nodes)
            {
                this.HighlightCategories(node as HierarchicalTreeNode, inHighlight);
            }
        }

        /// <summary>
        /// Must be called once after construction. It creates the image list with 60-pixel images
        /// scaled for the screen DPI, links the group zone back to this control and attaches the
        /// remaining handlers.
        /// </summary>
        public void Initialize()
        {
            this.largeIconListView.LargeImageList = new ImageList();
            this.largeIconListView.LargeImageList.ImageSize = DpiHelper.MultiplyByScaleFactor(new Size(60, 60));
            this.groupZone.GroupZoneContainer = this;
            this.RegisterEvents(true);
        }

        /// <summary>
        /// The search box takes a fifth of the width and the group zone fills the rest of the top
        /// panel. For example, a control and panel 1000 pixels wide give a 200-pixel box, a
        /// 785-pixel zone, and the box placed 5 pixels right of the zone.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.textBoxSearch.Width = this.Width / 5;
            this.groupZone.Width = this.mainSplitContainer.Panel1.Width - this.textBoxSearch.Width - 15;
            this.textBoxSearch.Left = this.groupZone.Right + 5;
        }

        /// <summary>
        /// Restores a saved search: conditions, document types, column offset, columns, sort,
        /// grouping, undraggable columns, view mode, scope and preview. FillDataGridView reads
        /// searchDefinition, so this method must run before it.
        /// </summary>
        internal void InitializeWithSearchDefinition(SearchDefinition inSearchDefinition)
        {
            this.searchDefinition = inSearchDefinition;
            this.conditions = this.searchDefinition.Conditions;
            this.documentTypes = this.searchDefinition.DocumentTypes;
            // Only an offset above the default 2 is taken; a smaller value keeps the current
            // offset.
            if (inSearchDefinition.ColumnMinimumCount > 2)
            {
                this.firstVisibleColumnIx = inSearchDefinition.ColumnMinimumCount;
            }
            // The columns are rebuilt first, because the sort, grouping and undraggable entries
            // below are indices into the new columns.
            this.InitializeColumnsFromTemplate(inSearchDefinition.Columns);

            // -1 means no saved sort, so the first property column is used.
            if (inSearchDefinition.SortedColumnIndex == -1)
            {
                this.InitializeSortingColumns(this.firstVisibleColumnIx);
            }
            else
            {
                this.InitializeSortingColumns(inSearchDefinition.SortedColumnIndex);
                this.sortedColumnSortOrder = (SortOrder)inSearchDefinition.SortedColumnSortOrder;
                // Setting a sort glyph on a NotSortable column throws, so the mode is switched to
                // Programmatic around it and back, which keeps the grid from sorting the column by
                // itself.
                this.newSortedColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
                this.newSortedColumn.HeaderCell.SortGlyphDirection = this.sortedColumnSortOrder;
                this.newSortedColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // The old grouping is dropped even when the definition has none.
            if (this.groupingColumns != null)
            {
                this.groupingColumns.Clear();
            }
            if (inSearchDefinition.GroupingColumns.Count != 0)
            {
                if (this.groupingColumns == null)
                {
                    this.groupingColumns = new List<DataGridViewColumn>(inSearchDefinition.GroupingColumns.Count);
                }
                // Saved grouping entries are column indices matched against the rebuilt columns,
                // in saved order. An index with no matching column is skipped.
                for (int i = 0; i < inSearchDefinition.GroupingColumns.Count; i++)
                {
                    foreach (DataGridViewColumn column in this.DataGridView.Columns)
                    {
                        if (column.Index == inSearchDefinition.GroupingColumns[i])
                        {
                            this.GroupingColumns.Add(column);
                            break;
                        }
                    }
                }
            }

            // Entries are appended to the existing list, which is not cleared here.
            for (int i = 0; i < inSearchDefinition.UnDragableColumns.Count; i++)
            {
                foreach (DataGridViewColumn column in this.DataGridView.Columns)
                {
                    if (column.Index == inSearchDefinition.UnDragableColumns[i])
                    {
                        this.UnDragableColumns.Add(column);
                        break;
                    }
                }
            }

            // Applies the saved view mode to the grid of the docked result control, and syncs the
            // icon selection when icons are shown.
            SearchResultControl.DockedControl.DataGridView.ShowsLargeIconListView = inSearchDefinition.ShowsLargeIconListView;
            if (inSearchDefinition.ShowsLargeIconListView)
            {
                this.SelectLargeIconListViewItems();
            }

            // Scope and options that the next search and UpdateContent read.
            this.parentsToScan = inSearchDefinition.ParentsToScan;
            this.searchInReferencedProjects = inSearchDefinition.SearchInReferencedProjects;
            this.showFirstResultInProjectTree = inSearchDefinition.ShowFirstResultInProjectTree;
            this.caseSensitiveModeEnabled = inSearchDefinition.CaseSensitiveModeEnabled;

            // The preview window of the docked result control follows the saved flag.
            if (inSearchDefinition.ShowsPreview)
            {
                SearchResultControl.DockedControl.ShowPreviewWindow();
                return;
            }
            SearchResultControl.DockedControl.HidePreviewWindow();
        }

        /// <summary>
        /// Clears grouping and the last sort, then picks column inIndex for the next sort. An index
        /// past the last column falls back to the first property column; for example, index 9 with
        /// 6 columns selects column firstVisibleColumnIx.
        /// </summary>
        internal void InitializeSortingColumns(int inIndex)
        {
            if (this.groupingColumns != null)
            {
                this.groupingColumns.Clear();
            }
            this.oldSortedColumn = null;
            if (inIndex < this.DataGridView.Columns.Count)
            {
                this.newSortedColumn = this.DataGridView.Columns[inIndex];
                return;
            }
            this.newSortedColumn = this.DataGridView.Columns[this.firstVisibleColumnIx];
        }

        /// <summary>
        /// Raises DetailsCollapsed when it has subscribers.
        /// </summary>
        public void OnDetailsCollapsed()
        {
            if (this.DetailsCollapsed != null)
            {
                this.DetailsCollapsed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises TitleUpdateNeeded when it has subscribers.
        /// </summary>
        public void OnTitleUpdateNeeded()
        {
            if (this.TitleUpdateNeeded != null)
            {
                this.TitleUpdateNeeded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Brings dataRows back to plain revision entries in their current order: clears the tree,
        /// removes category and family entries, makes every remaining entry visible and empties the
        /// icon list and its groups.
        /// </summary>
        public void ResetTreeView()
        {
            this.treeView.Nodes.Clear();
            // The loops run backward so each RemoveAt does not shift entries that are still to be
            // checked.
            for (int i = this.dataRows.Count - 1; i >= 0; i--)
            {
                if (((HierarchicalDataGridViewData)this.dataRows[i]).CategoryRow != null)
                {
                    this.dataRows.RemoveAt(i);
                }
            }
            for (int i = this.dataRows.Count - 1; i >= 0; i--)
            {
                if (((HierarchicalDataGridViewData)this.dataRows[i]).FamilyRow != null)
                {
                    this.dataRows.RemoveAt(i);
                }
            }
            for (int i = this.dataRows.Count - 1; i >= 0; i--)
            {
                ((HierarchicalDataGridViewData)this.dataRows[i]).Visible = true;
            }
            this.ClearListViewItems();
            this.LargeIconListView.Groups.Clear();
        }

        /// <summary>
        /// Deselects every cell of every row, one cell at a time.
        /// </summary>
        private void ClearDataGridViewSelection()
        {
            for (int rowIndex = 0; rowIndex < this.DataGridView.RowCount; rowIndex++)
            {
                for (int columnIndex = 0; columnIndex < this.DataGridView.ColumnCount; columnIndex++)
                {
                    this.DataGridView.Rows[rowIndex].Cells[columnIndex].Selected = false;
                }
            }
        }

        private void ClearLargeIconListViewSelection()
        {
            foreach (HierachicalListViewItem item in this.largeIconListView.Items)
            {
                item.Selected = false;
            }
        }

        /// <summary>
        /// Copies the grid selection into the icon list. The list's SelectedIndexChanged handler is
        /// detached meanwhile, so selecting items does not copy the selection back into the grid.
        /// </summary>
        internal void SelectLargeIconListViewItems()
        {
            this.LargeIconListView.SelectedIndexChanged -= this.LargeIconListView_SelectedIndexChanged;
            if (this.ShowsLargeIconListView)
            {
                this.ClearLargeIconListViewSelection();
                for (int i = 0; i < this.DataGridView.SelectedCells.Count; i++)
                {
                    // Each selected cell gives its row's item. Items already selected are skipped,
                    // so several cells in one row select the item once.
                    DataGridViewRow row = this.DataGridView.Rows[this.DataGridView.SelectedCells[i].RowIndex];
                    HierachicalListViewItem item = this.largeIconListView.GetItemFromRow(row);
                    if (item != null && !item.Selected)
                    {
                        item.Selected = true;
                        // Only the row of the first selected cell is scrolled into view.
                        if (i == 0)
                        {
                            this.largeIconListView.ScrollToRow(row);
                        }
                    }
                    else if (this.TreeView.SelectedNode != null && i == 0)
                    {
                        this.largeIconListView.ScrollToRow(((HierarchicalTreeNode)this.TreeView.SelectedNode).CategoryDataGridViewRow);
                    }
                }
            }
            this.LargeIconListView.SelectedIndexChanged += this.LargeIconListView_SelectedIndexChanged;
        }

        /// <summary>
        /// Public refresh that keeps the current selection, with a wait cursor shown during the
        /// rebuild.
        /// </summary>
        public void UpdateContent()
        {
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            this.UpdateContent(this.SelectedMinorRevisionId);
            Cursor.Current = currentCursor;
        }

        /// <summary>
        /// Sorts dataRows by the grouping columns and then the sort column, and works out the
        /// direction: a second click on the same column reverses it, a click on a new column starts
        /// ascending, and without a click the last column is used again. At the end, the glyph and
        /// sortedColumnSortOrder show the result, and newSortedColumn has moved into
        /// oldSortedColumn.
        /// </summary>
        private void SortDataRows()
        {
            // Sort columns that were removed from the grid are forgotten.
            if (this.DataGridView.Columns.IndexOf(this.oldSortedColumn) == -1)
            {
                this.oldSortedColumn = null;
            }
            if (this.DataGridView.Columns.IndexOf(this.newSortedColumn) == -1)
            {
                this.newSortedColumn = null;
            }

            // In non-virtual mode with no grouping, the grid sorts by itself (Automatic) and the
            // stored sort is dropped. Otherwise every column is Programmatic and this method does
            // the sorting.
            if (!this.DataGridView.VirtualMode)
            {
                if (this.GroupingColumns == null || this.GroupingColumns.Count == 0)
                {
                    for (int i = 0; i < this.DataGridView.Columns.Count; i++)
                    {
                        DataGridViewColumn column = this.DataGridView.Columns[i];
                        column.SortMode = DataGridViewColumnSortMode.Automatic;
                        this.newSortedColumn = null;
                        this.oldSortedColumn = null;
                    }
                }
                else
                {
                    for (int i = 0; i < this.DataGridView.Columns.Count; i++)
                    {
                        DataGridViewColumn column = this.DataGridView.Columns[i];
                        column.SortMode = DataGridViewColumnSortMode.Programmatic;
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.DataGridView.Columns.Count; i++)
                {
                    DataGridViewColumn column = this.DataGridView.Columns[i];
                    column.SortMode = DataGridViewColumnSortMode.Programmatic;
                }
            }

            List<DataGridViewColumn> sortingColumns = new List<DataGridViewColumn>();
            ListSortDirection sortDirection;
            // The starting direction comes from the stored order, with None counted as ascending.
            if (this.sortedColumnSortOrder == SortOrder.Ascending || this.sortedColumnSortOrder == SortOrder.None)
            {
                sortDirection = ListSortDirection.Ascending;
            }
            else
            {
                sortDirection = ListSortDirection.Descending;
            }

            // Grouping columns come first so the rows of one category stay together. They compare
            // ascending, since DataRowComparer reverses only the user sort column.
            if (this.GroupingColumns != null && this.GroupingColumns.Count != 0)
            {
                sortingColumns.AddRange(this.GroupingColumns);
            }

            if (this.newSortedColumn != null)
            {
                sortingColumns.Add(this.newSortedColumn);
                if (this.oldSortedColumn != null)
                {
                    // Same column clicked again: the direction is the opposite of its glyph, so an
                    // ascending glyph gives descending.
                    if (this.oldSortedColumn == this.newSortedColumn)
                    {
                        if (this.oldSortedColumn.HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                        {
                            sortDirection = ListSortDirection.Descending;
                        }
                        else
                        {
                            sortDirection = ListSortDirection.Ascending;
                        }
                    }
                    else
                    {
                        sortDirection = ListSortDirection.Ascending;
                        this.oldSortedColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
                    }
                }
            }
            else if (this.oldSortedColumn != null)
            {
                sortingColumns.Add(this.oldSortedColumn);
                this.newSortedColumn = this.oldSortedColumn;
                if (this.oldSortedColumn.HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                {
                    sortDirection = ListSortDirection.Ascending;
                }
            }

            // With no grouping and no sort column, dataRows keeps its order.
            if (sortingColumns.Count != 0)
            {
                this.dataRows.Sort(new DataRowComparer(sortingColumns, this.newSortedColumn, sortDirection, this.firstVisibleColumnIx));
            }

            // Records the outcome and consumes the pending column, so the next call without a
            // click sorts again through oldSortedColumn.
            if (this.newSortedColumn != null)
            {
                this.newSortedColumn.HeaderCell.SortGlyphDirection = sortDirection == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
                this.sortedColumnSortOrder = this.newSortedColumn.HeaderCell.SortGlyphDirection;
                this.oldSortedColumn = this.newSortedColumn;
                this.newSortedColumn = null;
            }
        }

        /// <summary>
        /// Rebuilds the display from dataRows. In order, it resets categories and families, shows
        /// or hides columns, sorts, applies case-sensitive hiding, builds the tree and the category
        /// entries, merges revisions of one family into family entries, and creates rows and items.
        /// Last, it selects inRevisionId when that revision is still visible.
        /// </summary>
        internal void UpdateContent(MinorRevisionId inRevisionId)
        {
            this.ResetTreeView();
            // With nothing loaded, it only repaints and returns before rows are recreated.
            if (this.dataRows.Count == 0)
            {
                this.Invalidate(true);
                return;
            }

            // Property columns used for grouping are hidden; all other property columns are shown
            // again.
            foreach (DataGridViewColumn column in this.DataGridView.Columns)
            {
                if (column.Index >= this.firstVisibleColumnIx)
                {
                    column.Visible = this.GroupingColumns == null || !this.groupingColumns.Contains(column);
                }
            }

            this.SortDataRows();
            this.ApplyCaseSensitiveMode();

            // The tree panel is shown only while grouping.
            if (this.GroupingColumns == null || this.GroupingColumns.Count == 0)
            {
                this.bottomSplitContainer.Panel1Collapsed = true;
            }
            else
            {
                this.bottomSplitContainer.Panel1Collapsed = false;
                // currentNodes holds, for each grouping level, the tree node of the category being
                // filled. It starts with one null entry per level.
                List<HierarchicalTreeNode> currentNodes = new List<HierarchicalTreeNode>(this.GroupingColumns.Count);
                currentNodes.AddRange((HierarchicalTreeNode)null, this.GroupingColumns.Count);
                int dataIndex = 0;
                // dataRows is sorted by the grouping columns, so a new value at any level starts a
                // new category. dataIndex takes an extra step when a category entry is inserted
                // before the current data.
                while (dataIndex < this.dataRows.Count)
                {
                    HierarchicalDataGridViewData data = this.dataRows[dataIndex] as HierarchicalDataGridViewData;
                    if (data.Visible)
                    {
                        bool isNewCategory = false;
                        for (int level = 0; level < this.GroupingColumns.Count; level++)
                        {
                            // Value of this level's grouping column: the column index minus the
                            // offset selects the data value.
                            object cellValue = data.GetCellValue(this.GroupingColumns[level].Index - this.firstVisibleColumnIx);
                            int comparison = 0;
                            // The comparison stays 0 for equal values and for two nulls. A null
                            // tag against a value gives 1, and any non-zero result starts a new
                            // node.
                            if (currentNodes[level] != null)
                            {
                                if (currentNodes[level].Tag != null)
                                {
                                    comparison = ((IComparable)currentNodes[level].Tag).CompareTo(cellValue);
                                }
                                else if (cellValue != null)
                                {
                                    comparison = 1;
                                }
                            }

                            if (currentNodes[level] == null || comparison != 0)
                            {
                                // A null value gets a node with empty text and a null tag.
                                if (cellValue == null)
                                {
                                    currentNodes[level] = new HierarchicalTreeNode(string.Empty);
                                }
                                else
                                {
                                    string nodeText = string.Empty;
                                    // For editing columns the node text is the value formatted as
                                    // the editing control shows it. Other columns use ToString.
                                    DataGridViewEditingColumn editingColumn = this.DataGridView.Columns[this.GroupingColumns[level].Index] as DataGridViewEditingColumn;
                                    if (editingColumn == null)
                                    {
                                        nodeText = cellValue.ToString();
                                    }
                                    else
                                    {
                                        IDataGridViewGenericEditingControl editingControl = editingColumn.EditingControlTemplate;
                                        if (editingControl != null)
                                        {
                                            object formattedValue = editingControl.FormatValue(cellValue);
                                            if (formattedValue != null)
                                            {
                                                nodeText = formattedValue.ToString();
                                            }
                                        }
                                    }
                                    currentNodes[level] = new HierarchicalTreeNode(nodeText);
                                }
                                currentNodes[level].Tag = cellValue;

                                // Level 0 nodes go to the tree root. Deeper nodes go under the
                                // current node of the level above.
                                if (level == 0)
                                {
                                    this.treeView.Nodes.Add(currentNodes[level]);
                                }
                                else
                                {
                                    currentNodes[level - 1].Nodes.Add(currentNodes[level]);
                                }

                                // A new node at one level clears every deeper level, so the loop
                                // then creates new child nodes for them. For example, with
                                // grouping by Type then Material, a new Type also starts a new
                                // Material node.
                                for (int lowerLevel = level + 1; lowerLevel < currentNodes.Count; lowerLevel++)
                                {
                                    currentNodes[lowerLevel] = null;
                                }
                                isNewCategory = true;
                            }
                        }

                        // The category name joins the texts of all levels with " / ", for example
                        // "Part / Steel". A level whose value is null adds only the separator.
                        if (isNewCategory)
                        {
                            string categoryName = "";
                            foreach (HierarchicalTreeNode node in currentNodes)
                            {
                                if (node.Tag != null)
                                {
                                    categoryName += node.Text;
                                }
                                if (currentNodes.GetLast() != node)
                                {
                                    categoryName += " / ";
                                }
                            }
                            // Inserting the category entry at dataIndex moves the current data one
                            // position down.
                            this.AddCategoryRow(dataIndex, categoryName);
                            // Only nodes created for this category have no row yet. Parent nodes
                            // keep the category row of the first category under them, which is
                            // where the tree scrolls on selection.
                            foreach (HierarchicalTreeNode node in currentNodes)
                            {
                                if (node.CategoryDataGridViewRow == null)
                                {
                                    node.CategoryDataGridViewRow = ((HierarchicalDataGridViewData)this.dataRows[dataIndex]).CategoryRow;
                                }
                            }
                            // Skips the inserted category entry; the increment below then moves
                            // past the current data.
                            dataIndex++;
                            // One icon-list group per category. CreateRowOrListViews finds the
                            // group again by its header text.
                            this.LargeIconListView.Groups.Add(new ListViewGroup(categoryName));
                        }
                    }
                    dataIndex++;
                }
            }

            // Second pass: inside each category range from categoryStart up to but not including
            // categoryEnd, visible revisions with equal family values are gathered under a family
            // entry.
            int categoryStart = 0;
            int categoryEnd = this.dataRows.Count;
            for (int index = 0; index < this.dataRows.Count; index++)
            {
                PdmHierarchicalDataGridViewData data = this.dataRows[index] as PdmHierarchicalDataGridViewData;
                if (data.CategoryRow != null)
                {
                    // A category entry opens a range that ends at the next category entry or at
                    // the end of the list. Without grouping, the whole list is one range.
                    categoryStart = index + 1;
                    categoryEnd = this.dataRows.Count;
                    for (int nextIndex = categoryStart; nextIndex < this.dataRows.Count; nextIndex++)
                    {
                        PdmHierarchicalDataGridViewData nextData = this.dataRows[nextIndex] as PdmHierarchicalDataGridViewData;
                        if (nextData.CategoryRow != null)
                        {
                            categoryEnd = nextIndex;
                            break;
                        }
                    }
                }
                else if (data.Visible && data.FamilyRow == null)
                {
                    Property family = data.Family;
                    if (family != null)
                    {
                        List<PdmHierarchicalDataGridViewData> instances = new List<PdmHierarchicalDataGridViewData>();
                        for (int otherIndex = categoryStart; otherIndex < categoryEnd; otherIndex++)
                        {
                            // Members are the other visible entries in the same range, before or
                            // after this one, whose family is equal.
                            if (index != otherIndex)
                            {
                                PdmHierarchicalDataGridViewData otherData = this.dataRows[otherIndex] as PdmHierarchicalDataGridViewData;
                                if (otherData.Visible && otherData.FamilyRow == null && family.Equals(otherData.Family))
                                {
                                    instances.Add(otherData);
                                }
                            }
                        }

                        // A family entry needs at least one other member. It is inserted at index,
                        // and the range end grows by one so it still covers the same entries.
                        if (instances.Count != 0)
                        {
                            // The family entry has no revision and no family value of its own. Its
                            // Data is the family row built from this entry, the code map and the
                            // grid.
                            PdmFamilyDataGridViewRow familyRow = new PdmFamilyDataGridViewRow(data, this.revisionToCode, this.DataGridView);
                            PdmHierarchicalDataGridViewData familyData = new PdmHierarchicalDataGridViewData();
                            familyData.Revision = null;
                            familyData.Data = familyRow;
                            familyData.Name = data.Name;
                            familyData.Visible = true;
                            familyData.Family = null;
                            this.dataRows.Insert(index, familyData);
                            categoryEnd++;
                            // The other members are added to the family row, which then computes
                            // and styles its combo cells.
                            familyRow.AddRows(instances, this.revisionToCode);
                            familyRow.ComputeComboCells();
                            familyRow.SetCellsComboBoxDisplayStyle();
                        }
                    }
                }
            }

            // Creates the grid rows and icon items from the entries now in dataRows, and fills
            // rowToData.
            this.CreateRowOrListViews();

            // Focusing the first result in the project tree is best-effort: any exception is
            // swallowed so the refresh still finishes.
            try
            {
                if (this.showFirstResultInProjectTree && this.DataGridView.Rows.Count > 0)
                {
                    MinorRevisionId firstRevisionId = this.DataGridView.Rows[0].Cells[1].Value as MinorRevisionId;
                    if (firstRevisionId != null)
                    {
                        this.FocusOnMinorRevision(firstRevisionId);
                    }
                }
            }
            catch
            {
            }

            this.Invalidate(true);
            // The selection is restored after the repaint request.
            this.SetCurrentRevision(inRevisionId);
        }

        /// <summary>
        /// Used for a right click in the icon list. It resets this control's own context menu and
        /// then builds a popup for the revision of the first selected item.
        /// </summary>
        private void BuildRowContextMenu(int inSelectedRow)
        {
            if (this.ContextMenuStrip == null)
            {
                this.ContextMenuStrip = new ContextMenuStrip();
            }
            else
            {
                this.ContextMenuStrip.Items.Clear();
            }

            // With no selected item it returns, leaving the control's menu empty.
            if (this.largeIconListView.SelectedItems == null || this.largeIconListView.SelectedItems.Count <= 0) { return; }

            HierachicalListViewItem selectedItem = this.largeIconListView.SelectedItems[0] as HierachicalListViewItem;
            // The item's row index points into the grid, and column 1 of that row holds the
            // revision id.
            MinorRevisionId revisionId = this.DataGridView.Rows[selectedItem.RowIndex].Cells[1].Value as MinorRevisionId;
            if (revisionId == null) { return; }

            this.BuildRowContextMenu(revisionId);
        }

        /// <summary>
        /// Leaving the control cancels a header drag and restores the cursor.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.draggedColumn = null;
            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Escape cancels a header drag.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                this.draggedColumn = null;
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Starts a header drag toward the group zone unless the press opens a column menu, starts
        /// a Shift reorder, or hits a column that cannot be grouped.
        /// </summary>
        protected void DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A right click on a header opens the column menu.
            if (e.Button == MouseButtons.Right && e.RowIndex == -1)
            {
                this.RevisionDataGridView.BuildColumnContextMenu(e.ColumnIndex);
                return;
            }
            // With Shift held, the grid's own column reordering is used instead of a drag to the
            // group zone.
            if (Control.ModifierKeys == Keys.Shift)
            {
                this.DataGridView.AllowUserToOrderColumns = true;
                return;
            }
            // e.Location is relative to the clicked cell; points at or below the header height are
            // ignored.
            if (e.Location.Y >= this.DataGridView.ColumnHeadersHeight) { return; }
            if (e.ColumnIndex < 0) { return; }

            DataGridViewColumn column = this.DataGridView.Columns[e.ColumnIndex];
            if (this.GroupingColumns != null)
            {
                // Grouped columns cannot be dragged again, and no column can be dragged once all
                // but one property column are grouped. For example, with offset 2 and 6 columns, 3
                // grouped columns stop any further drag.
                if (this.GroupingColumns.Contains(column) || this.GroupingColumns.Count == this.DataGridView.Columns.Count - 1 - this.firstVisibleColumnIx)
                {
                    return;
                }
            }
            if (this.UnDragableColumns.Contains(column)) { return; }
            // A resize cursor means the press is on a column border, so no drag starts.
            if (Cursor.Current == System.Windows.Forms.Cursors.SizeWE) { return; }

            // Grid reordering is turned off during the drag so the header does not move.
            // DataGridView_MouseUp turns it back on.
            this.DataGridView.AllowUserToOrderColumns = false;
            this.draggedColumn = column;
            // The drag cursor is set only for header presses.
            if (e.RowIndex <= -1)
            {
                Cursor.Current = HierarchicalGroupZone.DragColumnCursor;
            }
        }

        /// <summary>
        /// A header click picks the column for the next sort and rebuilds the view. A second click
        /// on the same column reverses the order in SortDataRows.
        /// </summary>
        private void DataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Sorting can be turned off for the whole grid.
            if (!this.dataGridView.AllowsUserToSortColumns) { return; }
            // In non-virtual mode, an active built-in sort leaves sorting to the grid.
            if (!this.DataGridView.VirtualMode && this.DataGridView.SortedColumn != null) { return; }

            this.newSortedColumn = this.DataGridView.Columns[e.ColumnIndex];
            this.UpdateContent();
        }

        /// <summary>
        /// While a header is dragged with the top panel collapsed, moving within the header band
        /// opens the panel so the group zone can take the drop.
        /// </summary>
        private void DataGridView_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.draggedColumn != null && Cursor.Current == HierarchicalGroupZone.DragColumnCursor && this.IsDetailsCollapsed && e.Y < this.DataGridView.ColumnHeadersHeight)
            {
                this.CollapseDetails();
            }
        }

        /// <summary>
        /// A drop on the group zone adds the dragged column as the deepest grouping level and
        /// rebuilds. A release elsewhere keeps the drag pending until the mouse leaves, Escape is
        /// pressed or a later drop happens.
        /// </summary>
        private void DataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.draggedColumn == null) { return; }

            if (!this.DataGridView.AllowUserToOrderColumns)
            {
                this.DataGridView.AllowUserToOrderColumns = true;
            }

            // The cursor position is converted to zone coordinates, and the zone counts only while
            // the top panel is shown.
            Point clientPoint = this.groupZone.PointToClient(Cursor.Position);
            if (this.groupZone.ClientRectangle.Contains(clientPoint) && !this.IsDetailsCollapsed)
            {
                if (this.GroupingColumns == null)
                {
                    this.GroupingColumns = new List<DataGridViewColumn>();
                }
                this.GroupingColumns.Add(this.draggedColumn);
                this.UpdateContent();
                this.draggedColumn = null;
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Keeps the icon order in step after a built-in grid sort. Items are ordered by grid row
        /// index.
        /// </summary>
        private void DataGridView_Sorted(object sender, EventArgs e)
        {
            this.LargeIconListView.Sort();
        }

        /// <summary>
        /// Copies the icon selection into the grid: the grid selection is cleared, then the first
        /// visible cell of each selected item's row is selected.
        /// </summary>
        private void LargeIconListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while items are being rebuilt.
            if (this.largeIconListView.IsUpdating) { return; }

            this.ClearDataGridViewSelection();
            for (int i = 0; i < this.largeIconListView.SelectedItems.Count; i++)
            {
                HierachicalListViewItem item = this.largeIconListView.SelectedItems[i] as HierachicalListViewItem;
                // Row indices outside the grid are skipped.
                if (item.RowIndex >= 0 && item.RowIndex < this.DataGridView.Rows.Count)
                {
                    foreach (DataGridViewColumn column in this.DataGridView.Columns)
                    {
                        if (column.Visible && !this.DataGridView.Rows[item.RowIndex].Cells[column.Index].Selected)
                        {
                            this.DataGridView.Rows[item.RowIndex].Cells[column.Index].Selected = true;
                            // The first selected item's row is scrolled to the top of the grid.
                            if (i == 0)
                            {
                                this.DataGridView.FirstDisplayedScrollingRowIndex = item.RowIndex;
                            }
                            break;
                        }
                    }
                }
            }

            // A single selected cell also becomes the current cell, so code that follows the
            // current row sees it.
            if (this.dataGridView.SelectedCells.Count == 1)
            {
                this.dataGridView.CurrentCell = this.dataGridView.SelectedCells[0];
            }
        }

        /// <summary>
        /// Tag holds the revision id stored when the menu was built. The three activation handlers
        /// differ only in the read mode they pass.
        /// </summary>
        private void openMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            MinorRevisionId revisionId = menuItem.Tag as MinorRevisionId;
            if (revisionId == null) { return; }

            PdmClientStore.CurrentPdmClient.ActivateDocument(revisionId, (ReadMode)0, true);
        }

        private void consultMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            MinorRevisionId revisionId = menuItem.Tag as MinorRevisionId;
            if (revisionId == null) { return; }

            PdmClientStore.CurrentPdmClient.ActivateDocument(revisionId, (ReadMode)1, true);
        }

        private void analyzeMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            MinorRevisionId revisionId = menuItem.Tag as MinorRevisionId;
            if (revisionId == null) { return; }

            PdmClientStore.CurrentPdmClient.ActivateDocument(revisionId, (ReadMode)2, true);
        }

        /// <summary>
        /// Shows the tagged revision in the project tree.
        /// </summary>
        private void showMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            MinorRevisionId revisionId = menuItem.Tag as MinorRevisionId;
            if (revisionId == null) { return; }

            this.FocusOnMinorRevision(revisionId);
        }

        /// <summary>
        /// Looks up the id first as a folder, which gets focus directly. Otherwise it looks up the
        /// document minor revision and focuses it; an undoable failure is reported to the user
        /// instead of being thrown on.
        /// </summary>
        private void FocusOnMinorRevision(MinorRevisionId inMinorRevisionId)
        {
            IFolder folder = PdmClientStore.CurrentPdmClient.SearchObjectInVault(inMinorRevisionId.ObjectId) as IFolder;
            if (folder != null)
            {
                PdmClientStore.CurrentPdmClient.FocusOnObject((IPdmObject)folder);
                return;
            }

            IDocumentMinorRevision minorRevision = PdmClientStore.CurrentPdmClient.SearchDocumentMinorRevision(inMinorRevisionId);
            if (minorRevision != null)
            {
                try
                {
                    PdmClientStore.CurrentPdmClient.FocusOnMinorRevision(minorRevision);
                }
                catch (UndoableException exception)
                {
                    Reporting.ReportError(exception.Message);
                }
            }
        }

        /// <summary>
        /// A right click with exactly one selected item opens the row menu.
        /// </summary>
        private void LargeIconListView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && this.largeIconListView.SelectedIndices.Count == 1)
            {
                int selectedIndex = this.largeIconListView.SelectedIndices[0];
                if (selectedIndex >= 0)
                {
                    this.BuildRowContextMenu(selectedIndex);
                }
            }
        }

        /// <summary>
        /// Accepts any drag over the zone with the link effect, the same effect the tree's item
        /// drag offers.
        /// </summary>
        private void groupZone_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Link;
        }

        /// <summary>
        /// Ends a header drag that arrives as a drag-and-drop. A drop with no pending header
        /// column, such as a tree node, only resets the cursor.
        /// </summary>
        private void groupZone_DragDrop(object sender, DragEventArgs e)
        {
            if (this.GroupingColumns == null)
            {
                this.GroupingColumns = new List<DataGridViewColumn>();
            }
            if (this.draggedColumn != null)
            {
                this.GroupingColumns.Add(this.draggedColumn);
                this.UpdateContent();
            }
            this.draggedColumn = null;
            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Highlights the selected category and scrolls smoothly to its row.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Nodes of other types are ignored.
            HierarchicalTreeNode selectedNode = e.Node as HierarchicalTreeNode;
            if (selectedNode == null) { return; }

            // Clears the highlight on the whole tree, then highlights the selected node's category
            // and the categories below it.
            foreach (System.Windows.Forms.TreeNode node in this.treeView.Nodes)
            {
                HierarchicalTreeNode hierarchicalNode = node as HierarchicalTreeNode;
                if (hierarchicalNode != null)
                {
                    this.HighlightCategories(hierarchicalNode, false);
                }
            }
            this.HighlightCategories(selectedNode, true);

            // Animates the scroll. Each pass moves the top row about a third of the remaining
            // distance, at least 2 rows when 3 to 5 rows away and at least 1. For example, 30 rows
            // away gives steps 10, 6, 4, 3, 2, 2, 2 and 1.
            while (this.DataGridView.FirstDisplayedScrollingRowIndex != selectedNode.CategoryDataGridViewRow.Index)
            {
                int distance = selectedNode.CategoryDataGridViewRow.Index - this.DataGridView.FirstDisplayedScrollingRowIndex;
                int step = distance / 3;
                if (Math.Abs(distance) == 3 || Math.Abs(distance) == 4 || Math.Abs(distance) == 5)
                {
                    step = distance > 0 ? 2 : -2;
                }
                if (step == 0)
                {
                    step = distance > 0 ? 1 : -1;
                }

                // Spins on the UI thread for 500000 ticks (50 ms) divided by the step size, so
                // long steps pause less. For example, a step of 10 waits 5 ms.
                DateTime startTime = DateTime.Now;
                TimeSpan elapsedTime;
                do
                {
                    elapsedTime = DateTime.Now.Subtract(startTime);
                } while (elapsedTime.Ticks <= 500000 / Math.Abs(step));

                // The step grows past hidden rows so the new top row is visible.
                while (!this.DataGridView.Rows[this.DataGridView.FirstDisplayedScrollingRowIndex + step].Visible)
                {
                    if (distance > 0)
                    {
                        step++;
                    }
                    else
                    {
                        step--;
                    }
                }

                int previousIndex = this.DataGridView.FirstDisplayedScrollingRowIndex;
                this.DataGridView.FirstDisplayedScrollingRowIndex = this.DataGridView.FirstDisplayedScrollingRowIndex + step;
                // Stops when the grid does not scroll any further, for example near the end, where
                // the target row cannot become the top row.
                if (this.DataGridView.FirstDisplayedScrollingRowIndex == previousIndex)
                {
                    break;
                }
                this.DataGridView.Invalidate();
            }

            // Then brings the icon list to the same category.
            this.largeIconListView.ScrollToRow(this.DataGridView.Rows[selectedNode.CategoryDataGridViewRow.Index]);
            this.largeIconListView.Invalidate();
        }

        /// <summary>
        /// Shows the column-drag cursor while a tree node is dragged.
        /// </summary>
        private void treeView_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = false;
            Cursor.Current = HierarchicalGroupZone.DragColumnCursor;
        }

        /// <summary>
        /// Starts a link drag of the node. groupZone_DragDrop groups only a pending header column,
        /// so this drag on its own adds no grouping.
        /// </summary>
        private void treeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            this.treeView.DoDragDrop(e.Item, DragDropEffects.Link);
        }

        /// <summary>
        /// Preview of the first icon item's row, or null when the list is empty.
        /// </summary>
        internal Bitmap GetFirstItemBitmap()
        {
            if (this.LargeIconListView.Items.Count != 0)
            {
                HierachicalListViewItem item = this.LargeIconListView.Items[0] as HierachicalListViewItem;
                if (item != null)
                {
                    return this.GetItemBitmap(item.RowIndex);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when the client is not started. Returns a new transparent default icon for
        /// a row index out of range or a row without a revision. Otherwise it returns the
        /// document's preview bitmap, or null when there is none.
        /// </summary>
        internal Bitmap GetItemBitmap(int inIndex)
        {
            if (!PdmClientStore.CurrentPdmClient.IsStarted) { return null; }

            if (inIndex == -1 || inIndex >= this.DataGridView.Rows.Count)
            {
                // A new bitmap is created from the embedded resource on each call.
                Bitmap defaultBitmap = new Bitmap(typeof(HierarchicalDataGridView), "HierarchicalDataGridView.DefaultLargeIcon.bmp");
                defaultBitmap.MakeTransparent();
                return defaultBitmap;
            }

            MinorRevisionId revisionId = this.GetItemMinorRevisionId(inIndex);
            if (revisionId == null)
            {
                Bitmap defaultBitmap = new Bitmap(typeof(HierarchicalDataGridView), "HierarchicalDataGridView.DefaultLargeIcon.bmp");
                defaultBitmap.MakeTransparent();
                return defaultBitmap;
            }

            IDocumentItem documentItem = PdmClientStore.CurrentPdmClient.SearchDocumentItem(revisionId);
            if (documentItem != null && documentItem.PreviewBitmap != null)
            {
                return documentItem.PreviewBitmap;
            }
            return null;
        }

        /// <summary>
        /// Creates the grid rows and the large icon list items of the visible data.
        /// </summary>
        private void CreateRowOrListViews()
        {
            // These flags mark the rebuild, so item drawing and the list selection handler do
            // nothing until it ends.
            this.isCreatingRows = true;
            this.DataGridView.Rows.Clear();
            this.ClearListViewItems();
            this.rowToData.Clear();
            this.DataGridView.ReadOnly = false;
            this.largeIconListView.IsUpdating = true;

            // First pass: visible non-category entries size the item array, and the revision
            // entries among them give the starting row count.
            int documentRowCount = 0;
            int itemCount = 0;
            foreach (HierarchicalDataGridViewData data in this.dataRows)
            {
                if (data.Visible && data.CategoryRow == null)
                {
                    itemCount++;
                    if (data.FamilyRow == null)
                    {
                        documentRowCount++;
                    }
                }
            }

            ListViewItem[] items = new ListViewItem[itemCount];
            // Starts the grid with one row per plain revision. Inserted category and family rows
            // push those rows down, and RowCount is set to the rows actually used at the end.
            this.DataGridView.RowCount = documentRowCount;
            foreach (DataGridViewColumn column in this.DataGridView.Columns)
            {
                // Filter header cells cache the values they offer; the cache is reset because the
                // rows change.
                DataGridViewFilterColumnHeaderCell headerCell = column.HeaderCell as DataGridViewFilterColumnHeaderCell;
                if (headerCell != null)
                {
                    headerCell.ResetValueCache();
                }
            }

            int rowIndex = 0;
            int itemIndex = 0;
            ListViewGroup currentGroup = null;
            foreach (HierarchicalDataGridViewData data in this.dataRows)
            {
                if (!data.Visible) { continue; }

                CategoryDataGridViewRow categoryRow = data.CategoryRow;
                if (categoryRow != null)
                {
                    // The row is read back from the grid, and tree nodes whose category row has
                    // the same text are linked to it.
                    this.DataGridView.Rows.Insert(rowIndex, categoryRow);
                    categoryRow = this.DataGridView.Rows[rowIndex] as CategoryDataGridViewRow;
                    this.rowToData[rowIndex] = data;
                    rowIndex++;
                    if (this.TreeView.Nodes.Count != 0)
                    {
                        AssignCategoryRow(this.TreeView.Nodes, categoryRow);
                    }
                    // The items that follow join the icon group whose header equals the category
                    // text.
                    foreach (ListViewGroup group in this.LargeIconListView.Groups)
                    {
                        if (group.Header == categoryRow.Text)
                        {
                            currentGroup = group;
                            break;
                        }
                    }
                    continue;
                }

                bool isFamilyRow = false;
                FamilyDataGridViewRow familyRow = data.Data as FamilyDataGridViewRow;
                // Family rows are inserted as real rows and made editable.
                if (familyRow != null)
                {
                    isFamilyRow = true;
                    this.DataGridView.Rows.Insert(rowIndex, familyRow);
                    familyRow.ReadOnly = false;
                }

                // A row is kept only if the filter of every visible column accepts its value. Null
                // values pass.
                bool meetsFilters = true;
                for (int columnIndex = 0; columnIndex < this.dataGridView.Columns.Count; columnIndex++)
                {
                    DataGridViewColumn column = this.dataGridView.Columns[columnIndex];
                    if (!column.Visible) { continue; }

                    DataGridViewFilter columnFilter = null;
                    List<DataGridViewFilter> filters = this.dataGridView.GetCurrentFilters();
                    foreach (DataGridViewFilter filter in filters)
                    {
                        if (filter.ColumnIndex == column.Index)
                        {
                            columnFilter = filter;
                            break;
                        }
                    }
                    if (columnFilter != null)
                    {
                        // Only revision data is filtered, using the value at column index minus 2.
                        PdmHierarchicalDataGridViewData pdmData = data as PdmHierarchicalDataGridViewData;
                        if (pdmData != null)
                        {
                            object cellValue = data.GetCellValue(column.Index - 2);
                            if (cellValue != null)
                            {
                                meetsFilters &= columnFilter.MeetFilterCriteria(cellValue);
                            }
                        }
                    }
                }

                // Passing entries are mapped to their row index and take the next row. Entries
                // that fail get no row of their own.
                if (meetsFilters)
                {
                    this.rowToData[rowIndex] = data;
                    // The item text is the name: localized names are read in the UI culture, plain
                    // text is used as it is, and a fixed placeholder is used when the name is
                    // null.
                    string itemName = data.Name == null ? "without_name_doc" : data.Name is LocalizableTextProperty ? ((LocalizableTextProperty)data.Name).Value.GetString(Thread.CurrentThread.CurrentUICulture) : ((TextProperty)data.Name).Value;
                    // The search box also filters icon items, case-insensitively by name. The grid
                    // row is kept either way.
                    if (string.IsNullOrEmpty(this.textBoxSearch.Text) || itemName.ToLower().IndexOf(this.textBoxSearch.Text.ToLower()) >= 0)
                    {
                        this.CreateListViewItem(rowIndex, itemName, itemIndex, items, isFamilyRow);
                        items[itemIndex].Group = currentGroup;
                        itemIndex++;
                    }
                    rowIndex++;
                }
            }

            // Sets the grid to the number of rows actually used.
            this.DataGridView.RowCount = rowIndex;
            // Trailing null slots belong to entries that got no item.
            foreach (ListViewItem item in items)
            {
                if (item != null)
                {
                    this.LargeIconListView.Items.Add(item);
                }
            }
            this.isCreatingRows = false;
            this.largeIconListView.IsUpdating = false;
        }

        /// <summary>
        /// Recursively relinks every node whose category row has the same text as inCategoryRow.
        /// The text is the full category name, so a parent node matches the first category under
        /// it.
        /// </summary>
        private static void AssignCategoryRow(TreeNodeCollection inNodes, CategoryDataGridViewRow inCategoryRow)
        {
            foreach (HierarchicalTreeNode node in inNodes)
            {
                if (node.CategoryDataGridViewRow.Text == inCategoryRow.Text)
                {
                    node.CategoryDataGridViewRow = inCategoryRow;
                }
                AssignCategoryRow(node.Nodes, inCategoryRow);
            }
        }

        /// <summary>
        /// Describes the current columns for saving: one template for each definition that has a
        /// grid column keyed by that definition, holding the property id, the column index and the
        /// display index.
        /// </summary>
        public List<HierachicalControlColumnTemplate> CreateColumnTemplates()
        {
            // A null definition list is first rebuilt from the configuration or the defaults.
            if (this.columnsDefinitions == null)
            {
                this.columnsDefinitions = new PdmPropertyDefinitionList();
                this.InitializeColumns();
            }

            List<HierachicalControlColumnTemplate> templates = new List<HierachicalControlColumnTemplate>(this.columnsDefinitions.Count);
            foreach (IPdmPropertyDefinition definition in this.columnsDefinitions)
            {
                DataGridViewColumn definitionColumn = null;
                foreach (ZalsaNia.Kernel.WX.Controls.DataGridViewColumn column in this.RevisionDataGridView.Columns)
                {
                    // The key is compared by reference, so it must be the same definition object.
                    if (column.Key != null && column.Key == (object)definition)
                    {
                        definitionColumn = column;
                        break;
                    }
                }

                if (definitionColumn != null)
                {
                    RevisionHierachicalControlColumnTemplate template = new RevisionHierachicalControlColumnTemplate();
                    template.Property = ((IPropertyDefinition)definition).Id;
                    template.ColumnIndex = definitionColumn.Index;
                    template.ColumnDisplayIndex = definitionColumn.DisplayIndex;
                    template.ShowDomainName = true;
                    templates.Add(template);
                }
            }
            return templates;
        }

        /// <summary>
        /// Returns text such as "(42)", with a localized note added when foundRevisionIds holds
        /// exactly the maximum result count.
        /// </summary>
        public string GetTitleSuffix()
        {
            string maximumText = string.Empty;
            if (this.foundRevisionIds.Count == Session.RevisionSearchMaximumResultCount)
            {
                maximumText = " " + Resources.Manager.GetString("maximum count reached");
            }
            return "(" + this.displayedRowCount.ToString() + maximumText + ")";
        }

        /// <summary>
        /// Loads the properties of the next found revisions and adds their data.
        /// </summary>
        private void LoadRevisions()
        {
            // The wait cursor is disposed, and so restored, on every exit.
            using (new WaitCursor())
            {
                if (this.foundRevisionIds == null) { return; }

                // An empty result clears the rows and data, gives the full height to the split
                // container because no more-results link is needed, and updates the title.
                if (this.foundRevisionIds.Count == 0)
                {
                    this.UpdateContent((MinorRevisionId)null);
                    this.mainSplitContainer.Height = this.Height;
                    this.DataGridView.Rows.Clear();
                    this.dataRows.Clear();
                    this.OnTitleUpdateNeeded();
                    return;
                }

                // Takes batches until at least stepRevisionCount revisions are added or no ids
                // remain. Removed revisions are not counted, so several batches may run.
                int loadedCount = 0;
                bool isFirstStep = true;
                while (loadedCount < this.stepRevisionCount && this.foundRevisionIds.Count > 0)
                {
                    MinorRevisionIdList revisionIds = new MinorRevisionIdList();
                    int stepCount = 0;
                    // Walks from the end so RemoveAt keeps the remaining indices valid. In the
                    // first batch every id of class 37 is taken, in addition to up to
                    // stepRevisionCount other ids.
                    for (int i = this.foundRevisionIds.Count - 1; i >= 0; i--)
                    {
                        MinorRevisionId revisionId = this.foundRevisionIds[i];
                        if (isFirstStep && revisionId.ObjectId.ClassId == (PdmClassId)37)
                        {
                            revisionIds.Add(revisionId);
                            this.foundRevisionIds.RemoveAt(i);
                        }
                        else if (stepCount != this.stepRevisionCount)
                        {
                            stepCount++;
                            revisionIds.Add(revisionId);
                            this.foundRevisionIds.RemoveAt(i);
                        }
                    }
                    isFirstStep = false;

                    // A failed fetch is reported and ends loading without a view update. A null
                    // result ends it without a report.
                    List<IData> datas = null;
                    int propertyCount;
                    try
                    {
                        datas = PdmClientStore.CurrentPdmClient.GetMinorRevisionsProperties(revisionIds, this.currentProperties);
                        if (datas == null) { return; }
                        propertyCount = this.currentProperties.Count;
                    }
                    catch (Exception exception)
                    {
                        Reporting.ReportError(exception.Message);
                        return;
                    }

                    // The extra properties are the last values, in request order: code,
                    // virtual-document flag, family. With 4 columns that include the name, indices
                    // 4, 5 and 6 hold code, flag and family.
                    int propertyIndex = propertyCount - 1;
                    // The family is recorded for every fetched revision, including ones removed
                    // below, and it stays in the value list.
                    for (int i = 0; i < revisionIds.Count; i++)
                    {
                        Property family = datas[i].Values[propertyIndex];
                        this.revisionToFamily.Add(revisionIds[i], family);
                    }

                    propertyIndex--;
                    // Walks backward so removals keep ids and values aligned. Virtual documents
                    // and system-named items are dropped together with their ids; the others lose
                    // the flag value.
                    for (int i = datas.Count - 1; i >= 0; i--)
                    {
                        Property isVirtual = datas[i].Values[propertyIndex];
                        if (isVirtual != null && ((BooleanProperty)isVirtual).Value)
                        {
                            revisionIds.RemoveAt(i);
                            datas.RemoveAt(i);
                        }
                        else
                        {
                            Property name = datas[i].Values[this.namePropertyIndex];
                            if (name != null && this.IsSystemName(name.ToString()))
                            {
                                revisionIds.RemoveAt(i);
                                datas.RemoveAt(i);
                            }
                            else
                            {
                                datas[i].Values.RemoveAt(propertyIndex);
                            }
                        }
                    }

                    // The code moves out of each value list into revisionToCode. Hashtable.Add
                    // throws if the id is already in the map.
                    propertyIndex--;
                    for (int i = 0; i < datas.Count; i++)
                    {
                        Property code = datas[i].Values[propertyIndex];
                        this.revisionToCode.Add(revisionIds[i], code);
                        datas[i].Values.RemoveAt(propertyIndex);
                    }

                    // Parents that are not projects limit the results to their descendants;
                    // projects were already passed to the search.
                    if (this.parentsToScan != null && this.parentsToScan.Count > 0)
                    {
                        List<INodeObject> parents = new List<INodeObject>();
                        parents.AddRange(this.parentsToScan.Where(parent => parent != null && !(parent is IProject)));
                        if (parents.Count > 0)
                        {
                            PdmObjectIdList objectIds = new PdmObjectIdList();
                            objectIds.AddRange(revisionIds.Select(revision => revision.ObjectId));
                            // pdmObjects[i] is paired with revisionIds[i], so the vault lookup
                            // must return one object per id in request order.
                            List<IPdmObject> pdmObjects = PdmClientStore.CurrentPdmClient.SearchObjectsInVault(objectIds);
                            for (int i = pdmObjects.Count - 1; i >= 0; i--)
                            {
                                IPdmObject pdmObject = pdmObjects[i];
                                if (!parents.Any(parent => pdmObject.IsDeepChildOf(((IPdmObject)parent).ObjectId)))
                                {
                                    revisionIds.RemoveAt(i);
                                    datas.RemoveAt(i);
                                }
                            }
                        }
                    }

                    // When the name was added only for naming, it is taken out while the data
                    // object is built and put back afterwards, so the list again ends with name
                    // then family.
                    for (int i = 0; i < revisionIds.Count; i++)
                    {
                        Property name = datas[i].Values[this.namePropertyIndex];
                        if (name == null)
                        {
                            // A missing name becomes an empty localizable text, so later ToString
                            // calls on it have a value.
                            name = new LocalizableTextProperty(string.Empty);
                        }
                        if (this.isNamePropertyAdded)
                        {
                            datas[i].Values.RemoveAt(this.namePropertyIndex);
                        }

                        PdmHierarchicalDataGridViewData data = new PdmHierarchicalDataGridViewData();
                        data.Revision = revisionIds[i];
                        data.Data = datas[i];
                        data.Name = name;
                        data.Visible = true;
                        // The family value is the last one left in the list.
                        data.Family = datas[i].Values.GetLast();
                        this.dataRows.Add(data);

                        if (this.isNamePropertyAdded)
                        {
                            datas[i].Values.Insert(this.namePropertyIndex, name);
                        }
                        // Counts toward the title and toward this call's batch limit.
                        this.displayedRowCount++;
                        loadedCount++;
                    }
                }

                // Rebuilds the view and keeps the selection. While ids remain, the split container
                // leaves room for the more-results link.
                this.UpdateContent(this.SelectedMinorRevisionId);
                if (this.foundRevisionIds.Count > 0)
                {
                    this.mainSplitContainer.Height = this.Height - this.linkLabelMoreResults.Height;
                }
                else
                {
                    this.mainSplitContainer.Height = this.Height;
                }
                this.OnTitleUpdateNeeded();
            }
        }

        /// <summary>
        /// Runs the search and loads the first results.
        /// </summary>
        internal void FillDataGridView()
        {
            // Needs a non-null found list, which the search then replaces.
            if (this.foundRevisionIds == null) { return; }

            Cursor currentCursor = Cursor.Current;
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                // A new search resets the maps, the counter and the requested properties.
                this.foundRevisionIds.Clear();
                this.revisionToCode.Clear();
                this.revisionToFamily.Clear();
                this.displayedRowCount = 0;
                this.currentProperties.Clear();
                // Requested properties: the columns first, then the name when it is missing, then
                // code, virtual-document flag and family. LoadRevisions depends on this order.
                this.currentProperties.AddRange(this.columnsDefinitions);

                IPdmPropertyDefinition nameDefinition = PdmClientStore.CurrentPdmClient.SearchPropertyDefinition(UniversalPropertyDefinitions.Name.Id);
                this.namePropertyIndex = this.currentProperties.IndexOf(nameDefinition);
                this.isNamePropertyAdded = false;
                if (this.namePropertyIndex == -1)
                {
                    this.currentProperties.Add(nameDefinition);
                    this.namePropertyIndex = this.currentProperties.Count - 1;
                    this.isNamePropertyAdded = true;
                }

                IPdmPropertyDefinition codeDefinition = PdmClientStore.CurrentPdmClient.SearchPropertyDefinition(UniversalPropertyDefinitions.Code.Id);
                this.currentProperties.Add(codeDefinition);
                IPdmPropertyDefinition virtualDocumentDefinition = PdmClientStore.CurrentPdmClient.SearchPropertyDefinition(UniversalPropertyDefinitions.VirtualDocument.Id);
                this.currentProperties.Add(virtualDocumentDefinition);
                IPdmPropertyDefinition familyDefinition = PdmClientStore.CurrentPdmClient.GetExplicitPropertyDefinition((ExplicitPropertyId)1);
                this.currentProperties.Add(familyDefinition);

                // Remembers the selected revision so it can be moved within the new found ids.
                if (this.priorityRevisionId == null)
                {
                    this.priorityRevisionId = this.SelectedMinorRevisionId;
                }

                this.DataGridView.Rows.Clear();
                this.dataRows.Clear();

                List<IData> datas;
                PdmPropertyDefinitionList properties = new PdmPropertyDefinitionList();
                List<IProject> projects = null;
                // The projects of the parents to scan limit the search; parents without a project
                // add nothing.
                if (this.parentsToScan != null && this.parentsToScan.Count > 0)
                {
                    projects = new List<IProject>();
                    for (int i = this.parentsToScan.Count - 1; i >= 0; i--)
                    {
                        INodeObject parent = this.parentsToScan[i];
                        if (parent != null && ((IPdmObject)parent).Project != null)
                        {
                            projects.Add(((IPdmObject)parent).Project);
                        }
                    }
                }

                // Runs the search with the current conditions, scope, types and classification
                // criteria, capped at the session's maximum result count. The found ids replace
                // foundRevisionIds.
                PdmClientStore.CurrentPdmClient.SearchRevisionWithProperties(this.conditions, properties, projects, this.searchInReferencedProjects, this.documentTypes, false, this.searchDefinition.ClassificationCriteria, RevisionFilter.LastNotObsoleteMajorRevision, Thread.CurrentThread.CurrentUICulture, Session.RevisionSearchMaximumResultCount, out this.foundRevisionIds, out datas);

                if (this.priorityRevisionId != null)
                {
                    for (int i = 0; i < this.foundRevisionIds.Count; i++)
                    {
                        // Only the first matching id is moved. The priority id is cleared whether
                        // or not it was found.
                        if (this.foundRevisionIds[i] == this.priorityRevisionId)
                        {
                            this.foundRevisionIds.Move(i, -i);
                            break;
                        }
                    }
                    this.priorityRevisionId = null;
                }

                this.LoadRevisions();
            }
            catch (UndoableException exception)
            {
                Reporting.ReportError(exception.Message);
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }

        /// <summary>
        /// Selects inRevisionId when it is among the visible revisions, counting every instance of
        /// a family. Otherwise the current cell is assigned again. Then the icon list follows the
        /// grid's first selected row.
        /// </summary>
        internal void SetCurrentRevision(MinorRevisionId inRevisionId)
        {
            MinorRevisionIdList visibleRevisionIds = new MinorRevisionIdList();
            foreach (PdmHierarchicalDataGridViewData data in this.dataRows)
            {
                // Category entries, hidden entries and system-named entries are left out.
                if (data.CategoryRow == null && data.Visible && !this.IsSystemName(data.Name.ToString()))
                {
                    if (data.FamilyRow != null)
                    {
                        foreach (PdmHierarchicalDataGridViewData instanceData in ((PdmFamilyDataGridViewRow)data.FamilyRow).InstanceRows)
                        {
                            visibleRevisionIds.Add(instanceData.PdmRevisionId);
                        }
                        continue;
                    }
                    visibleRevisionIds.Add(data.PdmRevisionId);
                }
            }

            if (inRevisionId != null && visibleRevisionIds.IndexOf(inRevisionId) != -1)
            {
                this.SetRevision(inRevisionId);
            }
            else
            {
                // Clears the current cell and sets it back, so the grid applies the same cell
                // again.
                DataGridViewCell currentCell = this.DataGridView.CurrentCell;
                this.DataGridView.CurrentCell = null;
                this.DataGridView.CurrentCell = currentCell;
            }

            // The icon of the first selected row is selected and scrolled into view when icons are
            // shown.
            if (this.ShowsLargeIconListView && this.DataGridView.SelectedCells.Count != 0)
            {
                DataGridViewRow row = this.DataGridView.Rows[this.DataGridView.SelectedCells[0].RowIndex];
                HierachicalListViewItem item = this.LargeIconListView.GetItemFromRow(row);
                if (item != null && !item.Selected)
                {
                    item.Selected = true;
                    this.LargeIconListView.ScrollToRow(row);
                }
            }
        }

        /// <summary>
        /// Walks the grid rows through rowToData. A family row holding the revision switches to
        /// that instance and becomes current. A plain row with the revision becomes current,
        /// keeping the current column or else using column 2.
        /// </summary>
        private void SetRevision(MinorRevisionId inRevisionId)
        {
            // rowToData keys run from 0 upward without gaps, so its Count bounds the walk.
            for (int rowIndex = 0; rowIndex < this.rowToData.Count; rowIndex++)
            {
                PdmHierarchicalDataGridViewData data = this.rowToData[rowIndex] as PdmHierarchicalDataGridViewData;
                PdmFamilyDataGridViewRow familyRow = data.FamilyRow as PdmFamilyDataGridViewRow;
                if (familyRow != null)
                {
                    int instanceIndex = -1;
                    for (int i = 0; i < familyRow.InstanceDatas.Count; i++)
                    {
                        PdmHierarchicalDataGridViewData instanceData = familyRow.InstanceDatas[i] as PdmHierarchicalDataGridViewData;
                        if (inRevisionId.Equals(instanceData.PdmRevisionId))
                        {
                            instanceIndex = i;
                            break;
                        }
                    }

                    // The current column is kept when there is one; otherwise column 2 becomes
                    // current.
                    if (instanceIndex != -1)
                    {
                        familyRow.SetCurrentRow(instanceIndex);
                        if (this.DataGridView.CurrentCell != null)
                        {
                            this.DataGridView.CurrentCell = familyRow.Cells[this.DataGridView.CurrentCell.ColumnIndex];
                            return;
                        }
                        this.DataGridView.CurrentCell = familyRow.Cells[2];
                        return;
                    }
                }
                else if (inRevisionId.Equals(data.PdmRevisionId))
                {
                    if (this.DataGridView.CurrentCell != null)
                    {
                        int columnIndex = this.DataGridView.CurrentCell.ColumnIndex;
                        this.DataGridView.CurrentCell = null;
                        this.DataGridView.CurrentCell = this.DataGridView.Rows[rowIndex].Cells[columnIndex];
                        return;
                    }

                    ZalsaNia.Kernel.WX.Controls.DataGridViewCell firstCell = this.DataGridView.Rows[rowIndex].Cells[2] as ZalsaNia.Kernel.WX.Controls.DataGridViewCell;
                    // The search stops when column 2 of the matching row is hidden or is not one
                    // of this library's cells.
                    if (firstCell == null || !firstCell.Visible)
                    {
                        break;
                    }
                    this.DataGridView.CurrentCell = this.DataGridView.Rows[rowIndex].Cells[2];
                    return;
                }
            }
        }

        /// <summary>
        /// Rebuilds the columns from the definitions saved in the configuration, or from four
        /// defaults when nothing valid is saved: name, description, part number and project name.
        /// Loaded data is discarded.
        /// </summary>
        internal void InitializeColumns()
        {
            this.IsInitializing = true;
            this.RevisionDataGridView.ResetColumns();
            this.columnsDefinitions.Clear();
            this.dataRows.Clear();

            bool isLoadedFromConfig = false;
            // The configuration stores a count and, for each index, a domain and a name. A missing
            // domain or name switches to the defaults, while a definition that is not found is
            // skipped.
            int definitionCount = Config.GetIntValue(typeof(SearchResultDataGridView), "columnsDefinitionsCount", 0);
            if (definitionCount > 0)
            {
                isLoadedFromConfig = true;
                for (int i = 0; i < definitionCount; i++)
                {
                    string domain = Config.GetStringValue(typeof(SearchResultDataGridView), string.Format("columnsDefinitionDomain{0}", i), "");
                    string name = Config.GetStringValue(typeof(SearchResultDataGridView), string.Format("columnsDefinitionName{0}", i), "");
                    if (string.IsNullOrEmpty(domain) || string.IsNullOrEmpty(name))
                    {
                        isLoadedFromConfig = false;
                        break;
                    }
                    IPdmPropertyDefinition definition = PdmClientStore.CurrentPdmClient.SearchPropertyDefinition(new Gun(domain, name));
                    if (definition != null)
                    {
                        this.columnsDefinitions.Add(definition);
                    }
                }
            }

            if (!isLoadedFromConfig)
            {
                this.columnsDefinitions.Clear();
                this.columnsDefinitions.Add(PdmClientStore.CurrentPdmClient.SearchPropertyDefinition(UniversalPropertyDefinitions.Name.Id));
                this.columnsDefinitions.Add(PdmClientStore.CurrentPdmClient.SearchPropertyDefinition(UniversalPropertyDefinitions.Description.Id));
                this.columnsDefinitions.Add(PdmClientStore.CurrentPdmClient.SearchPropertyDefinition(UniversalPropertyDefinitions.PartNumber.Id));
                this.columnsDefinitions.Add(PdmClientStore.CurrentPdmClient.SearchPropertyDefinition(new Gun("$ZalsaNia.Pdm.Kernel.Projects", "Name")));
            }

            for (int i = 0; i < this.columnsDefinitions.Count; i++)
            {
                IPdmPropertyDefinition definition = this.columnsDefinitions[i];
                this.RevisionDataGridView.AddEditingColumn(definition);
                // The project-name column gets the localized "Project" header.
                if (((IPropertyDefinition)definition).Id.Domain == "$ZalsaNia.Pdm.Kernel.Projects" && ((IPropertyDefinition)definition).Id.Name == "Name")
                {
                    DataGridViewColumn column = this.DataGridView.Columns[i + this.firstVisibleColumnIx];
                    column.HeaderText = Resources.Manager.GetString("Project");
                }
            }

            // The first property column is the default sort.
            this.InitializeSortingColumns(this.firstVisibleColumnIx);
            this.RevisionDataGridView.ResetColumnHeadersContexMenuStrip();
            this.IsInitializing = false;
        }

        /// <summary>
        /// Deletes the saved entries up to the old count, then writes the count and a domain and
        /// name for each current definition, so a shorter list leaves no old indexed keys behind.
        /// </summary>
        private void SaveColumnsDefinitionsInConfig()
        {
            int oldCount = Config.GetIntValue(typeof(SearchResultDataGridView), "columnsDefinitionsCount", 0);
            Config.DeleteValue(typeof(SearchResultDataGridView), "columnsDefinitionsCount");
            for (int i = 0; i < oldCount; i++)
            {
                Config.DeleteValue(typeof(SearchResultDataGridView), string.Format("columnsDefinitionDomain{0}", i));
                Config.DeleteValue(typeof(SearchResultDataGridView), string.Format("columnsDefinitionName{0}", i));
            }

            Config.SetIntValue(typeof(SearchResultDataGridView), "columnsDefinitionsCount", this.columnsDefinitions.Count);
            for (int i = 0; i < this.columnsDefinitions.Count; i++)
            {
                Config.SetStringValue(typeof(SearchResultDataGridView), string.Format("columnsDefinitionDomain{0}", i), ((IPropertyDefinition)this.columnsDefinitions[i]).Id.Domain);
                Config.SetStringValue(typeof(SearchResultDataGridView), string.Format("columnsDefinitionName{0}", i), ((IPropertyDefinition)this.columnsDefinitions[i]).Id.Name);
            }
        }

        /// <summary>
        /// A null or empty template list leaves the columns unchanged.
        /// </summary>
        protected void InitializeColumnsFromTemplate(List<HierachicalControlColumnTemplate> inColumns)
        {
            if (inColumns == null || inColumns.Count == 0) { return; }

            this.IsInitializing = true;
            this.RevisionDataGridView.ResetColumns();
            this.columnsDefinitions.Clear();
            this.ClearListViewItems();

            foreach (RevisionHierachicalControlColumnTemplate template in inColumns)
            {
                // Properties that are not found are skipped, so columnsDefinitions can end up
                // shorter than inColumns.
                IPdmPropertyDefinition definition = PdmClientStore.CurrentPdmClient.SearchPropertyDefinition(template.Property);
                if (definition != null)
                {
                    this.columnsDefinitions.Add(definition);
                    this.RevisionDataGridView.AddEditingColumn(definition);
                    // The new column is the last property column: definition count minus 1, plus
                    // the offset.
                    DataGridViewColumn column = this.DataGridView.Columns[this.columnsDefinitions.Count - 1 + this.firstVisibleColumnIx];
                    if (((IPropertyDefinition)definition).Id.Domain == "$ZalsaNia.Pdm.Kernel.Projects" && ((IPropertyDefinition)definition).Id.Name == "Name")
                    {
                        column.HeaderText = Resources.Manager.GetString("Project");
                    }
                    column.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
                }
            }

            this.dataGridView.AllowUserToResizeRows = false;
            this.RevisionDataGridView.ResetColumnHeadersContexMenuStrip();

            // The saved display order is applied only when every template resolved, since indices
            // would shift otherwise. It runs after all columns exist, because a display index must
            // be below the column count.
            if (inColumns.Count == this.columnsDefinitions.Count)
            {
                for (int i = 0; i < inColumns.Count; i++)
                {
                    RevisionHierachicalControlColumnTemplate template = inColumns[i] as RevisionHierachicalControlColumnTemplate;
                    this.RevisionDataGridView.Columns[i + this.firstVisibleColumnIx].DisplayIndex = template.ColumnDisplayIndex;
                }
            }
            this.IsInitializing = false;
        }

        /// <summary>
        /// Handles a column added outside initialization. The key definition is appended and saved,
        /// and a loaded result is searched again so the new property is fetched.
        /// </summary>
        protected void DataGridView_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            if (this.IsInitializing) { return; }

            ZalsaNia.Kernel.WX.Controls.DataGridViewColumn column = e.Column as ZalsaNia.Kernel.WX.Controls.DataGridViewColumn;
            IPdmPropertyDefinition definition = column.Key as IPdmPropertyDefinition;
            this.columnsDefinitions.Add(definition);
            this.SaveColumnsDefinitionsInConfig();
            if (((IPropertyDefinition)definition).Id.Domain == "$ZalsaNia.Pdm.Kernel.Projects" && ((IPropertyDefinition)definition).Id.Name == "Name")
            {
                column.HeaderText = Resources.Manager.GetString("Project");
            }
            if (this.dataRows.Count != 0)
            {
                this.FillDataGridView();
            }
        }

        /// <summary>
        /// Handles a column removed outside initialization. The definition is removed and the list
        /// saved, the column leaves the grouping, and a loaded result is searched again.
        /// </summary>
        protected void DataGridView_ColumnRemoved(object sender, DataGridViewColumnEventArgs e)
        {
            if (this.IsInitializing) { return; }

            ZalsaNia.Kernel.WX.Controls.DataGridViewColumn column = e.Column as ZalsaNia.Kernel.WX.Controls.DataGridViewColumn;
            IPdmPropertyDefinition definition = column.Key as IPdmPropertyDefinition;
            this.columnsDefinitions.Remove(definition);
            this.SaveColumnsDefinitionsInConfig();
            if (this.GroupingColumns != null && this.GroupingColumns.IndexOf(e.Column) != -1)
            {
                this.GroupingColumns.Remove(e.Column);
            }
            if (this.dataRows.Count != 0)
            {
                this.FillDataGridView();
            }
        }

        /// <summary>
        /// For a family row, resolves the family's revision through revisionToFamily and the
        /// client. For a plain row it returns the id in column 1, and null when the client is
        /// stopped or the index is out of range.
        /// </summary>
        internal MinorRevisionId GetItemMinorRevisionId(int inIndex)
        {
            if (!PdmClientStore.CurrentPdmClient.IsStarted) { return null; }
            if (inIndex == -1 || inIndex >= this.DataGridView.Rows.Count) { return null; }

            MinorRevisionId revisionId = this.DataGridView.Rows[inIndex].Cells[1].Value as MinorRevisionId;
            PdmFamilyDataGridViewRow familyRow = this.DataGridView.Rows[inIndex] as PdmFamilyDataGridViewRow;
            if (familyRow != null)
            {
                return PdmClientStore.CurrentPdmClient.GetFamilyMinorRevisionId((Property)this.revisionToFamily[revisionId], revisionId);
            }
            return revisionId;
        }

        /// <summary>
        /// Codes of a family row, or null for any other row type.
        /// </summary>
        internal object[] GetFamilyCodes(FamilyDataGridViewRow inFamilyDataGridViewRow)
        {
            PdmFamilyDataGridViewRow familyRow = inFamilyDataGridViewRow as PdmFamilyDataGridViewRow;
            if (familyRow == null) { return null; }
            return familyRow.GetCodes();
        }

        /// <summary>
        /// Inserts a category entry with no revision, name or family at inIndex. UpdateContent
        /// relies on this moving the later entries down by one.
        /// </summary>
        protected void AddCategoryRow(int inIndex, string inName)
        {
            PdmHierarchicalDataGridViewData data = new PdmHierarchicalDataGridViewData();
            data.Revision = null;
            data.Data = new CategoryDataGridViewRow(inName);
            data.Name = null;
            data.Visible = true;
            data.Family = null;
            this.dataRows.Insert(inIndex, data);
        }

        /// <summary>
        /// Serves virtual-mode values: column 0 gets the fetched data, column 1 the revision id,
        /// and each later column the value at its index minus 2.
        /// </summary>
        private void RevisionDataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Requests past the row count get no value.
            if (e.RowIndex >= this.RevisionDataGridView.RowCount) { return; }

            PdmHierarchicalDataGridViewData data = this.rowToData[e.RowIndex] as PdmHierarchicalDataGridViewData;
            if (data == null) { return; }

            IData pdmData = data.PdmData;
            // A family entry has no fetched data of its own and shows the data of its selected
            // instance.
            if (pdmData == null)
            {
                PdmFamilyDataGridViewRow familyRow = data.Data as PdmFamilyDataGridViewRow;
                if (familyRow != null)
                {
                    data = familyRow.GetInstanceRow(familyRow.SelectedRowIndex);
                    if (data != null)
                    {
                        pdmData = data.PdmData;
                    }
                }
                // Category rows, and families without a selected instance, get no value.
                if (pdmData == null) { return; }
            }

            if (e.ColumnIndex == 0)
            {
                e.Value = pdmData;
                return;
            }
            if (e.ColumnIndex == 1)
            {
                e.Value = data.Revision;
                return;
            }
            e.Value = pdmData.Values[e.ColumnIndex - 2];
        }

        /// <summary>
        /// Builds a new popup at the mouse position. It holds "Show in project tree" in every case,
        /// plus Open, Consult and Analyze for two object classes when the client enables each
        /// command. Each item's Tag carries the revision for its click handler.
        /// </summary>
        private void BuildRowContextMenu(MinorRevisionId inMinoRevisionId)
        {
            ContextMenuStrip contextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem showMenuItem = new ToolStripMenuItem();
            showMenuItem.Text = InternalResources.Manager.GetString("Show in project tree");
            showMenuItem.Click += this.showMenuItem_Click;
            showMenuItem.Tag = inMinoRevisionId;
            showMenuItem.Image = (Image)ResourceDictionary.GetResourceBitmap(typeof(HierarchicalDataGridView), "Show", new Size(16, 16));
            showMenuItem.ImageAlign = ContentAlignment.MiddleLeft;
            contextMenuStrip.Items.Add(showMenuItem);

            PdmObjectClass objectClass = PdmClientStore.CurrentPdmClient.GetObjectClass(inMinoRevisionId);
            if (objectClass == (PdmObjectClass)3 || objectClass == (PdmObjectClass)1)
            {
                if (PdmClientStore.CurrentPdmClient.ShowsOpenDocumentCommand)
                {
                    ToolStripMenuItem openMenuItem = new ToolStripMenuItem();
                    openMenuItem.Text = InternalResources.Manager.GetString("Open");
                    openMenuItem.Click += this.openMenuItem_Click;
                    openMenuItem.Tag = inMinoRevisionId;
                    openMenuItem.Image = (Image)ResourceDictionary.GetResourceBitmap(typeof(HierarchicalDataGridView), "Open", new Size(16, 16));
                    openMenuItem.ImageAlign = ContentAlignment.MiddleLeft;
                    contextMenuStrip.Items.Add(openMenuItem);
                }
                if (PdmClientStore.CurrentPdmClient.ShowsConsultDocumentCommand)
                {
                    ToolStripMenuItem consultMenuItem = new ToolStripMenuItem();
                    consultMenuItem.Text = InternalResources.Manager.GetString("Consult");
                    consultMenuItem.Click += this.consultMenuItem_Click;
                    consultMenuItem.Tag = inMinoRevisionId;
                    consultMenuItem.Image = (Image)ResourceDictionary.GetResourceBitmap(typeof(HierarchicalDataGridView), "Consult", new Size(16, 16));
                    consultMenuItem.ImageAlign = ContentAlignment.MiddleLeft;
                    contextMenuStrip.Items.Add(consultMenuItem);
                }
                if (PdmClientStore.CurrentPdmClient.ShowsAnalyzeDocumentCommand)
                {
                    ToolStripMenuItem analyzeMenuItem = new ToolStripMenuItem();
                    analyzeMenuItem.Text = InternalResources.Manager.GetString("Analyze");
                    analyzeMenuItem.Click += this.analyzeMenuItem_Click;
                    analyzeMenuItem.Tag = inMinoRevisionId;
                    analyzeMenuItem.Image = (Image)ResourceDictionary.GetResourceBitmap(typeof(HierarchicalDataGridView), "Analyze", new Size(16, 16));
                    analyzeMenuItem.ImageAlign = ContentAlignment.MiddleLeft;
                    contextMenuStrip.Items.Add(analyzeMenuItem);
                }
            }

            contextMenuStrip.Tag = inMinoRevisionId;
            contextMenuStrip.Show(Cursor.Position.X, Cursor.Position.Y);
        }

        /// <summary>
        /// Revision id in column 1 of row inRowIndex. Null when the grid has no current row, when
        /// the cell holds no id, or when reading the row throws.
        /// </summary>
        private MinorRevisionId GetSelectedNodePdmMinoRevisionId(int inRowIndex)
        {
            if (this.DataGridView.CurrentRow == null) { return null; }

            try
            {
                MinorRevisionId revisionId = this.DataGridView.Rows[inRowIndex].Cells[1].Value as MinorRevisionId;
                if (revisionId == null) { return null; }
                return revisionId;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// With alternating rows on, the default color goes to the alternating style and the
        /// alternative color to the base style. Alternating applies to odd-indexed rows, so rows 0,
        /// 2 and so on show the alternative color.
        /// </summary>
        public void SetDataGridViewCellStyle()
        {
            DataGridViewCellStyle defaultStyle = new DataGridViewCellStyle();
            defaultStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultStyle.BackColor = Session.DefaultRowBackColor;
            defaultStyle.ForeColor = (Color)Colors.DialogTextColor;
            defaultStyle.SelectionBackColor = (Color)Colors.ActiveTopColor;
            defaultStyle.SelectionForeColor = (Color)Colors.DialogSelectedTextColor;
            defaultStyle.WrapMode = DataGridViewTriState.True;

            if (Session.UseAlternatingRowsDefaultCellStyle)
            {
                this.RevisionDataGridView.AlternatingRowsDefaultCellStyle = defaultStyle;
                DataGridViewCellStyle alternativeStyle = new DataGridViewCellStyle();
                alternativeStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                alternativeStyle.BackColor = Session.AlternativeRowBackColor;
                alternativeStyle.ForeColor = (Color)Colors.DialogTextColor;
                alternativeStyle.SelectionBackColor = (Color)Colors.ActiveTopColor;
                alternativeStyle.SelectionForeColor = (Color)Colors.DialogSelectedTextColor;
                alternativeStyle.WrapMode = DataGridViewTriState.True;
                this.RevisionDataGridView.DefaultCellStyle = alternativeStyle;
            }
            else
            {
                this.RevisionDataGridView.DefaultCellStyle = defaultStyle;
                this.RevisionDataGridView.AlternatingRowsDefaultCellStyle = null;
            }
            this.RevisionDataGridView.Invalidate(true);
        }

        /// <summary>
        /// True when the invariant form of the name starts with "$ZalsaNia". Localized names are
        /// read in the invariant culture.
        /// </summary>
        private bool IsSystemName(string inString)
        {
            // A localized name is read in the invariant culture, a plain one as it is, and a null
            // result counts as not a system name.
            string invariantName;
            LocalizableString localizableName = new LocalizableString(inString);
            if (localizableName.IsLocalized)
            {
                invariantName = localizableName.GetString(CultureInfo.InvariantCulture);
            }
            else
            {
                invariantName = localizableName.NotLocalizedString;
            }
            return invariantName != null && invariantName.StartsWith("$ZalsaNia");
        }

        /// <summary>
        /// A right click on a data row opens the row menu, but only when all selected cells are in
        /// one row.
        /// </summary>
        private void RevisionDataGridView_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || e.RowIndex == -1) { return; }

            for (int i = 1; i < this.dataGridView.SelectedCells.Count; i++)
            {
                if (this.dataGridView.SelectedCells[i].RowIndex != this.dataGridView.SelectedCells[0].RowIndex)
                {
                    return;
                }
            }

            MinorRevisionId revisionId = this.GetSelectedNodePdmMinoRevisionId(e.RowIndex);
            if (revisionId == null) { return; }

            this.BuildRowContextMenu(revisionId);
        }

        /// <summary>
        /// Turns the filters of the visible columns and the search-box text into a condition, ANDs
        /// it with the definition's conditions and runs the search again, so the filters narrow the
        /// search itself.
        /// </summary>
        private void RevisionDataGridView_FilterChanged(object sender, DataGridViewFilterChangedEventArgs e)
        {
            System.Collections.Generic.Dictionary<IPdmPropertyDefinition, DataGridViewFilter> filters = new System.Collections.Generic.Dictionary<IPdmPropertyDefinition, DataGridViewFilter>();
            foreach (ZalsaNia.Kernel.WX.Controls.DataGridViewColumn column in this.dataGridView.Columns)
            {
                if (column.Visible)
                {
                    IPdmPropertyDefinition definition = column.Key as IPdmPropertyDefinition;
                    DataGridViewFilter columnFilter = null;
                    foreach (DataGridViewFilter filter in this.dataGridView.GetCurrentFilters())
                    {
                        if (filter.ColumnIndex == column.Index)
                        {
                            columnFilter = filter;
                            break;
                        }
                    }
                    // Columns without a filter map to null. Dictionary.Add throws if two visible
                    // columns have the same key.
                    filters.Add(definition, columnFilter);
                }
            }

            PropertyLogicalCondition filterCondition = DataGridViewFilter.GetPropertyCondition(filters, this.textBoxSearch.Text);
            // The new condition is built from searchDefinition.Conditions each time, so a new
            // filter replaces the previous one instead of adding to it.
            this.conditions = new PropertyAndCondition(new PropertyCondition[] { filterCondition, this.searchDefinition.Conditions });
            this.FillDataGridView();
        }

        /// <summary>
        /// Loads the next batch from the remaining found ids.
        /// </summary>
        private void linkLabelMoreResults_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.LoadRevisions();
        }

        /// <summary>
        /// At load the split container gets the full height; LoadRevisions shrinks it when the
        /// more-results link is needed.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.mainSplitContainer.Height = this.Height;
        }

        /// <summary>
        /// Disposes the components and detaches the handlers attached by Initialize.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
                this.RegisterEvents(false);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the control: the top panel holds the group zone and the search box, the bottom
        /// split holds the tree and, in one panel, the stacked icon list and grid, and the link
        /// sits below. Enter validates the search box, validation stores the highlight text and
        /// refreshes, and the clear button removes the highlight.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SearchResultDataGridView));
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            this.mainSplitContainer = new SplitContainer();
            this.groupZone = new HierarchicalGroupZone();
            this.textBoxSearch = new TextBox();
            this.bottomSplitContainer = new SplitContainer();
            this.treeView = new TreeView();
            this.largeIconListView = new HierachicalListView();
            this.dataGridView = new RevisionDataGridView();
            this.linkLabelMoreResults = new LinkLabel();
            ((ISupportInitialize)this.mainSplitContainer).BeginInit();
            this.mainSplitContainer.Panel1.SuspendLayout();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            ((ISupportInitialize)this.bottomSplitContainer).BeginInit();
            this.bottomSplitContainer.Panel1.SuspendLayout();
            this.bottomSplitContainer.Panel2.SuspendLayout();
            this.bottomSplitContainer.SuspendLayout();
            ((ISupportInitialize)this.dataGridView).BeginInit();
            this.SuspendLayout();
            //
            // mainSplitContainer
            //
            this.mainSplitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            resources.ApplyResources(this.mainSplitContainer, "mainSplitContainer");
            this.mainSplitContainer.FixedPanel = FixedPanel.Panel1;
            this.mainSplitContainer.Name = "mainSplitContainer";
            resources.ApplyResources(this.mainSplitContainer.Panel1, "mainSplitContainer.Panel1");
            this.mainSplitContainer.Panel1.Controls.Add(this.groupZone);
            this.mainSplitContainer.Panel1.Controls.Add(this.textBoxSearch);
            resources.ApplyResources(this.mainSplitContainer.Panel2, "mainSplitContainer.Panel2");
            this.mainSplitContainer.Panel2.Controls.Add(this.bottomSplitContainer);
            this.mainSplitContainer.TabIndex = 0;
            //
            // groupZone
            //
            this.groupZone.AllowDrop = true;
            this.groupZone.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            resources.ApplyResources(this.groupZone, "groupZone");
            this.groupZone.Name = "groupZone";
            this.groupZone.TabIndex = 0;
            //
            // textBoxSearch
            //
            this.textBoxSearch.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.textBoxSearch.WaterMarkTextAlign = HorizontalAlignment.Left;
            this.textBoxSearch.ShowClearTextButton = true;
            this.textBoxSearch.RequiresValue = false;
            this.textBoxSearch.ClearTextButtonClicked += (sender, e) =>
            {
                this.textToHightlight = null;
                this.UpdateContent();
            };
            this.textBoxSearch.KeyDown += (sender, e) =>
            {
                if (e.KeyData == Keys.Return)
                {
                    e.Handled = true;
                    this.Validate();
                }
            };
            this.textBoxSearch.Validated += (sender, e) =>
            {
                this.textToHightlight = this.textBoxSearch.Text;
                this.UpdateContent();
            };
            resources.ApplyResources(this.textBoxSearch, "textBoxSearch");
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.TabIndex = 0;
            this.textBoxSearch.WaterMarkText = Resources.Manager.GetString("Search text");
            //
            // bottomSplitContainer
            //
            resources.ApplyResources(this.bottomSplitContainer, "bottomSplitContainer");
            this.bottomSplitContainer.Dock = DockStyle.Fill;
            this.bottomSplitContainer.Name = "bottomSplitContainer";
            resources.ApplyResources(this.bottomSplitContainer.Panel1, "bottomSplitContainer.Panel1");
            this.bottomSplitContainer.Panel1.Controls.Add(this.treeView);
            resources.ApplyResources(this.bottomSplitContainer.Panel2, "bottomSplitContainer.Panel2");
            this.bottomSplitContainer.Panel2.Controls.Add(this.largeIconListView);
            this.bottomSplitContainer.Panel2.Controls.Add(this.dataGridView);
            this.bottomSplitContainer.TabIndex = 0;
            //
            // treeView
            //
            this.treeView.Dock = DockStyle.Fill;
            this.treeView.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            this.treeView.ForeColor = Color.FromArgb(0, 0, 0);
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.Name = "treeView";
            this.treeView.TabIndex = 0;
            //
            // largeIconListView
            //
            resources.ApplyResources(this.largeIconListView, "largeIconListView");
            this.largeIconListView.HeaderStyle = ColumnHeaderStyle.None;
            this.largeIconListView.HideSelection = false;
            this.largeIconListView.IsUpdating = false;
            this.largeIconListView.MultiSelect = true;
            this.largeIconListView.Name = "largeIconListView";
            this.largeIconListView.OwnerDraw = true;
            this.largeIconListView.ShowItemToolTips = true;
            this.largeIconListView.UseCompatibleStateImageBehavior = false;
            //
            // dataGridView
            //
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = SystemColors.Control;
            columnHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.False;
            this.dataGridView.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView.Dock = DockStyle.Fill;
            this.dataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            resources.ApplyResources(this.dataGridView, "pdmRevisionDataGridView");
            this.dataGridView.ManagesCurrentError = false;
            this.dataGridView.MultiSelect = true;
            this.dataGridView.Name = "pdmRevisionDataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.TabIndex = 1;
            this.dataGridView.UsedLocalizedName = false;
            this.dataGridView.ColumnFilteringEnabled = true;
            //
            // linkLabelMoreResults
            //
            this.linkLabelMoreResults.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            resources.ApplyResources(this.linkLabelMoreResults, "linkLabelMoreResults");
            this.linkLabelMoreResults.LinkColor = Color.FromArgb(95, 95, 105);
            this.linkLabelMoreResults.Name = "linkLabelMoreResults";
            this.linkLabelMoreResults.TabIndex = 1;
            this.linkLabelMoreResults.TabStop = true;
            this.linkLabelMoreResults.LinkClicked += this.linkLabelMoreResults_LinkClicked;
            //
            // SearchResultDataGridView
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mainSplitContainer);
            this.Controls.Add(this.linkLabelMoreResults);
            this.Name = "SearchResultDataGridView";
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            this.mainSplitContainer.Panel1.PerformLayout();
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.mainSplitContainer).EndInit();
            this.mainSplitContainer.ResumeLayout(false);
            this.bottomSplitContainer.Panel1.ResumeLayout(false);
            this.bottomSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.bottomSplitContainer).EndInit();
            this.bottomSplitContainer.ResumeLayout(false);
            ((ISupportInitialize)this.dataGridView).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Methods

        #region HierachicalListView

        /// <summary>
        /// Objet ListView quí gère le Custumdraw des ses ListViewItems.
        /// </summary>
        public class HierachicalListView : ListView
        {
            /// <summary>
            /// Maps a grid row index to the item's position in Items. CreateListViewItem fills it.
            /// </summary>
            private Hashtable rowToItem;
            /// <summary>
            /// True during rebuilds. OnDrawItem and the owner's selection handler do nothing while
            /// it is set.
            /// </summary>
            public bool isUpdating;

            /// <summary>
            /// The comparer keeps items in grid row order.
            /// </summary>
            public HierachicalListView()
            {
                this.OwnerDraw = true;
                this.MultiSelect = true;
                this.HideSelection = false;
                this.ListViewItemSorter = new HierachicalListViewItemComparer();
                this.rowToItem = new Hashtable();
                this.isUpdating = false;
                this.ShowItemToolTips = true;
            }

            #region Properties

            /// <summary>
            /// Gets or sets the value of IsUpdating
            /// </summary>
            public bool IsUpdating
            {
                get
                {
                    return this.isUpdating;
                }
                set
                {
                    this.isUpdating = value;
                }
            }

            /// <summary>
            /// Gets the value of rowToItem
            /// </summary>
            public Hashtable RowToItem
            {
                get
                {
                    return this.rowToItem;
                }
            }

            /// <summary>
            /// Gets the value of ParentHierarchicalDataGridView
            /// </summary>
            public SearchResultDataGridView ParentHierarchicalDataGridView
            {
                // Walks up the parent chain to the result control that hosts the list, and returns
                // null when there is none.
                get
                {
                    Control control = this.Parent;
                    SearchResultDataGridView hierarchicalDataGridView = null;
                    do
                    {
                        hierarchicalDataGridView = control as SearchResultDataGridView;
                        if (hierarchicalDataGridView != null)
                        {
                            return hierarchicalDataGridView;
                        }
                        control = control.Parent;
                    } while (control != null);
                    return null;
                }
            }
            #endregion Properties

            #region Methods

            /// <summary>
            /// Intercept message to redraw itselft
            /// </summary>
            /// <param name="m"></param>
            protected override void WndProc(ref Message m)
            {
                // Scrolling moves items under the family combo boxes, so they are hidden once the
                // message is handled. OnDrawItem shows them again in their new place.
                base.WndProc(ref m);

                if (m.Msg == 0x020A)//WM_MOUSEWHEEL
                {
                    this.HideComboBox();
                    this.Invalidate(true);
                }
                if (m.Msg == 0x0115)//WM_VSCROLL
                {
                    this.HideComboBox();
                }
                if (m.Msg == 0x1014)//LVM_SCROLL
                {
                    this.HideComboBox();
                    this.Invalidate(true);
                }
                if (m.Msg == 0x1013)//LVM_ENSUREVISIBLE
                {
                    this.HideComboBox();
                    this.Invalidate(true);
                }
            }

            /// <summary>
            /// Hides the combo box of every family item.
            /// </summary>
            private void HideComboBox()
            {
                foreach (HierachicalListViewItem item in this.Items)
                {
                    FamilyHierachicalListViewItem familyItem = item as FamilyHierachicalListViewItem;
                    if (familyItem != null)
                    {
                        familyItem.HideComboBox();
                    }
                }
            }

            /// <summary>
            /// Custom draw : the document icon and the text
            /// </summary>
            /// <param name="e"></param>
            protected override void OnDrawItem(DrawListViewItemEventArgs e)
            {
                // No drawing while items are rebuilt.
                if (this.isUpdating) { return; }

                HierachicalListViewItem item = e.Item as HierachicalListViewItem;

                // The icon box is 60 pixels scaled for DPI, centered across the item and 2 pixels
                // below its top. For example, at 150% scale a 90-pixel box in a 120-pixel item
                // starts 15 pixels in.
                int width = DpiHelper.MultiplyByScaleFactor(60);
                int height = DpiHelper.MultiplyByScaleFactor(60);
                float left = e.Bounds.Left + (e.Bounds.Width - width) / 2;
                float top = e.Bounds.Top + 2;

                Color selectedColor = Color.FromArgb(49, 106, 197);

                // A selected item gets a solid fill behind its icon; the gradient brush uses the
                // same color at both ends.
                if (item.Selected)
                {
                    using (LinearGradientBrush blueBrush = new LinearGradientBrush(e.Bounds, selectedColor, selectedColor, LinearGradientMode.Horizontal))
                    {
                        e.Graphics.FillRectangle(blueBrush, left, top, width, height);
                    }
                }

                // The preview is fetched once and kept on the item. A null result is fetched again
                // on the next draw.
                if (item.Bitmap == null)
                {
                    item.Bitmap = this.ParentHierarchicalDataGridView.GetItemBitmap(item.RowIndex);
                }
                if (item.Bitmap != null)
                {
                    InterpolationMode mode = e.Graphics.InterpolationMode;
                    e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    e.Graphics.DrawImage(item.Bitmap, new Rectangle((int)left, (int)top, width, height));
                    e.Graphics.InterpolationMode = mode;
                }

                // Plain items let the list draw the default text; family items place their combo
                // box.
                item.DrawTextZone(e, width, height);

                // Items draw the group headers. An item with no neighbor to its left starts a
                // line. It draws its own group's header when the item above belongs to another
                // group, and the next group's header when the item below does.
                if (item.Group != null)
                {
                    if (this.Items.Count == 1)
                    {
                        this.DrawGroupHeader(e, item);
                    }
                    else
                    {
                        ListViewItem previousItem = this.FindNearestItem(SearchDirectionHint.Left, item.Bounds.Location);
                        ListViewItem upperItem = null;
                        ListViewItem lowerItem = null;
                        if (previousItem == null)
                        {
                            upperItem = this.FindNearestItem(SearchDirectionHint.Up, item.Bounds.Location);
                            lowerItem = this.FindNearestItem(SearchDirectionHint.Down, item.Bounds.Location);
                            if (upperItem == null || upperItem.Group != item.Group)
                            {
                                this.DrawGroupHeader(e, item);
                            }
                            if (lowerItem != null && lowerItem.Group != item.Group)
                            {
                                item = lowerItem as HierachicalListViewItem;
                                this.DrawGroupHeader(e, item);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Get the item assiociated with a row.
            /// </summary>
            /// <param name="inRow"></param>
            /// <returns></returns>
            public HierachicalListViewItem GetItemFromRow(DataGridViewRow inRow)
            {
                // Rows with no item, such as category rows, give null.
                if (inRow == null) { return null; }
                if (!this.rowToItem.ContainsKey(inRow.Index)) { return null; }
                return this.Items[(int)this.rowToItem[inRow.Index]] as HierachicalListViewItem;
            }

            /// <summary>
            /// A category row is replaced by the row right after it, the first row of its category.
            /// Other rows map directly to their item.
            /// </summary>
            public HierachicalListViewItem GetItemForScroll(DataGridViewRow inRow)
            {
                if (inRow == null) { return null; }

                DataGridViewRow rowForScroll = inRow;
                CategoryDataGridViewRow categoryRow = inRow as CategoryDataGridViewRow;
                if (categoryRow != null)
                {
                    rowForScroll = categoryRow.DataGridView.Rows[categoryRow.Index + 1];
                }

                return this.GetItemFromRow(rowForScroll);
            }

            /// <summary>
            /// Scrolls by the item's offset from the current vertical scroll position. For a
            /// category row it stops the row height plus 6 pixels higher, so the group header drawn
            /// above the item is visible too.
            /// </summary>
            public void ScrollToRow(DataGridViewRow inRow)
            {
                HierachicalListViewItem item = GetItemForScroll(inRow);
                if (item == null) { return; }
                int scroolPos = User32.GetScrollPos(this.Handle, 1);//SB_VERT
                int yToScroll = item.Position.Y - scroolPos;

                CategoryDataGridViewRow categoryRow = inRow as CategoryDataGridViewRow;
                if (categoryRow != null)
                {
                    yToScroll -= categoryRow.Height + 6;
                }

                //similar to ListView.EnsureVisible to show all item whithout group header.
                User32.SendMessage(this.Handle, 0x1014, IntPtr.Zero, (IntPtr)yToScroll);
            }

            /// <summary>
            /// Draws the category row across the whole list width in a band just above the item.
            /// For example, a row height of 22 gives a 24-pixel band ending 2 pixels above the
            /// item.
            /// </summary>
            private void DrawGroupHeader(DrawListViewItemEventArgs inEvent, HierachicalListViewItem inItem)
            {
                CategoryDataGridViewRow row = inItem.GetCategoryRow();
                if (row != null)
                {
                    Rectangle r;
                    r = default(Rectangle);
                    r.X = this.Bounds.X;
                    r.Height = row.Height + 2;
                    r.Y = inItem.Bounds.Top - 2 - r.Height;
                    r.Width = this.Bounds.Width;
                    row.DrawRow(inEvent.Graphics, r);
                }
            }

            #endregion Methods
        }
        #endregion HierachicalListView

        #region HierachicalListViewItem

        public class HierachicalListViewItem : ListViewItem
        {
            /// <summary>
            /// Grid row this item stands for. It is -1 when the item is built with the
            /// parameterless constructor.
            /// </summary>
            private int rowIndex;
            private MinorRevisionId minorRevisionId;
            /// <summary>
            /// Preview bitmap, filled when OnDrawItem first needs it.
            /// </summary>
            private Bitmap bitmap;

            public HierachicalListViewItem()
            {
                this.rowIndex = -1;
            }

            /// <summary>
            /// The tooltip shows the item text.
            /// </summary>
            public HierachicalListViewItem(string inValue) : base(inValue)
            {
                this.ToolTipText = this.Text;
            }

            public MinorRevisionId MinorRevisionId
            {
                get
                {
                    return this.minorRevisionId;
                }
                set
                {
                    this.minorRevisionId = value;
                }
            }

            /// <summary>
            /// Gets the value of Bitmap
            /// </summary>
            public Bitmap Bitmap
            {
                get
                {
                    return this.bitmap;
                }
                set
                {
                    this.bitmap = value;
                }
            }

            /// <summary>
            /// Gets or sets the value of rowIndex
            /// </summary>
            public int RowIndex
            {
                get
                {
                    return this.rowIndex;
                }
                set
                {
                    this.rowIndex = value;
                }
            }

            /// <summary>
            /// The base Clone does not know RowIndex, so it is copied onto the clone here.
            /// </summary>
            public override object Clone()
            {
                HierachicalListViewItem clone = base.Clone() as HierachicalListViewItem;
                clone.RowIndex = this.RowIndex;
                return clone;
            }

            /// <summary>
            /// Get the categoryRow associated to the row at the left of the item.
            /// </summary>
            /// <returns></returns>
            public CategoryDataGridViewRow GetCategoryRow()
            {
                if (this.Group == null) { return null; }

                if (((HierachicalListView)this.ListView).ParentHierarchicalDataGridView.DataGridView.Rows.Count == 0)
                {
                    return null;
                }
                // Scans the grid upward from the row before this item's row. Returns null when no
                // category row comes before it.
                int rowIndex = this.RowIndex;
                CategoryDataGridViewRow categoryRow = null;
                do
                {
                    rowIndex -= 1;
                    if (rowIndex < 0) { break; }
                    categoryRow = ((HierachicalListView)this.ListView).ParentHierarchicalDataGridView.DataGridView.Rows[rowIndex] as CategoryDataGridViewRow;
                } while (categoryRow == null);

                return categoryRow;
            }

            /// <summary>
            /// Hooks for items that host a child control. A plain item hosts none and lets the list
            /// draw its text.
            /// </summary>
            public virtual void AddControl() { }
            public virtual void RemoveControl() { }
            public virtual void DrawTextZone(DrawListViewItemEventArgs inEvent, int width, int height)
            {
                inEvent.DrawDefault = true;
            }
        }
        #endregion HierachicalListViewItem

        #region FamilyHierachicalListViewItem

        public class FamilyHierachicalListViewItem : HierachicalListViewItem
        {
            /// <summary>
            /// Drop-down of the family's codes, shown below the icon and hidden until the item is
            /// first drawn.
            /// </summary>
            private ComboBox codesComboBox;

            /// <summary>
            /// The combo width is capped at 120 pixels scaled for DPI.
            /// </summary>
            public FamilyHierachicalListViewItem()
            {
                this.codesComboBox = new ComboBox();
                this.codesComboBox.IsShown = false;
                this.codesComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                this.codesComboBox.PresetsValue = false;
                Size maximumSize = this.codesComboBox.MaximumSize;
                maximumSize.Width = DpiHelper.MultiplyByScaleFactor(120);
                this.codesComboBox.MaximumSize = maximumSize;
            }

            public FamilyHierachicalListViewItem(string inValue) : base(inValue)
            {
                this.codesComboBox = new ComboBox();
                this.codesComboBox.IsShown = false;
                this.codesComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                this.codesComboBox.PresetsValue = false;
                Size maximumSize = this.codesComboBox.MaximumSize;
                maximumSize.Width = DpiHelper.MultiplyByScaleFactor(120);
                this.codesComboBox.MaximumSize = maximumSize;
            }

            /// <summary>
            /// The grid row of this item as a family row; null when the grid is empty or the row is
            /// of another kind.
            /// </summary>
            public FamilyDataGridViewRow FamilyRow
            {
                get
                {
                    if (((HierachicalListView)this.ListView).ParentHierarchicalDataGridView.DataGridView.Rows.Count == 0)
                    {
                        return null;
                    }
                    return ((HierachicalListView)this.ListView).ParentHierarchicalDataGridView.DataGridView.Rows[this.RowIndex] as FamilyDataGridViewRow;
                }
            }

            public override object Clone()
            {
                FamilyHierachicalListViewItem clone = base.Clone() as FamilyHierachicalListViewItem;
                return clone;
            }

            /// <summary>
            /// Fills the combo with the codes sorted by the logical comparer, sizes it to the
            /// widest text, adds it to the list and matches its selection to the family row's
            /// selected instance. A null input only empties it.
            /// </summary>
            public void InitializeComboBox(object[] inValues)
            {
                if (inValues == null)
                {
                    codesComboBox.Items.Clear();
                    return;
                }
                ZalsaNia.Kernel.SX.Collections.Generic.List<string> values = new ZalsaNia.Kernel.SX.Collections.Generic.List<string>(inValues.Length);
                for (int i = 0; i < inValues.Length; i++)
                {
                    // Null codes become empty strings, written back into the caller's array.
                    if (inValues[i] == null)
                    {
                        inValues[i] = string.Empty;
                    }
                    TextProperty textProperty = inValues[i] as TextProperty;
                    if (textProperty != null)
                    {
                        values.Add(textProperty.Value);
                    }
                    else
                    {
                        values.Add((string)inValues[i]);
                    }
                }
                values.Sort(ZalsaNia.Kernel.SX.String.LogicalComparer);
                this.AddControl();

                foreach (string val in values)
                {
                    codesComboBox.Items.Add(val);
                }

                SizeF size = new SizeF();
                using (Graphics g = codesComboBox.CreateGraphics())
                {
                    foreach (object item in codesComboBox.Items)
                    {
                        SizeF currentSize = g.MeasureString(item.ToString(), codesComboBox.Font);
                        if (currentSize.Width > size.Width)
                        {
                            size.Width = currentSize.Width;
                        }
                    }
                }

                // Width is the widest text plus the combo height. For example, a widest code of 80
                // pixels and a 21-pixel combo give 101 pixels.
                codesComboBox.Width = (int)size.Width + codesComboBox.Height;
                codesComboBox.DropDownWidth = (int)size.Width + codesComboBox.Height;

                this.codesComboBox.SelectedIndexChanged += codesComboBox_SelectedIndexChanged;
                // Selecting the row's instance raises SelectedIndexChanged, which is already
                // attached, so the row and the tooltip are set too.
                if (FamilyRow != null && codesComboBox.SelectedIndex != FamilyRow.SelectedRowIndex)
                {
                    this.codesComboBox.SelectedIndex = FamilyRow.SelectedRowIndex;
                }
                this.codesComboBox.GotFocus += codesComboBox_GotFocus;
            }

            /// <summary>
            /// Focusing the combo selects the item and its grid row. If the combo and the row show
            /// different instances, the combo is set back to the row's instance.
            /// </summary>
            void codesComboBox_GotFocus(object sender, System.EventArgs e)
            {
                if (!this.Selected) { this.Selected = true; }
                if (this.FamilyRow != null) { this.FamilyRow.Selected = true; }

                if (this.codesComboBox.SelectedIndex != this.FamilyRow.SelectedRowIndex)
                {
                    if (!this.codesComboBox.Focused) { return; }
                    if (this.codesComboBox.SelectedIndex == -1) { return; }
                    this.codesComboBox.SelectedIndex = this.FamilyRow.SelectedRowIndex;
                }
            }

            /// <summary>
            /// Makes the chosen code's instance current in the family row and shows the code as the
            /// tooltip.
            /// </summary>
            void codesComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
            {
                this.FamilyRow.SetCurrentRow(codesComboBox.SelectedIndex);
                this.ToolTipText = (string)this.codesComboBox.SelectedItem;
            }

            /// <summary>
            /// The combo becomes a child of the list view, so it appears over the items.
            /// </summary>
            public override void AddControl()
            {
                this.ListView.Controls.Add(codesComboBox);
            }

            /// <summary>
            /// Remove control
            /// </summary>
            public override void RemoveControl()
            {
                // Takes the combo out of the list view's controls.
                this.ListView.Controls.Remove(this.codesComboBox);
            }

            /// <summary>
            /// Custom draw for text zone
            /// </summary>
            /// <param name="inEvent"></param>
            /// <param name="width"></param>
            /// <param name="height"></param>
            public override void DrawTextZone(DrawListViewItemEventArgs inEvent, int width, int height)
            {
                // The combo is filled from the family codes on the first draw.
                if (codesComboBox.Items.Count == 0)
                {
                    HierachicalListView listView = this.ListView as HierachicalListView;
                    this.InitializeComboBox(listView.ParentHierarchicalDataGridView.GetFamilyCodes(this.FamilyRow));
                }

                // The combo is centered under the icon and is at least as wide as the icon. For
                // example, a 100-pixel combo in a 140-pixel item with a 60-pixel icon starts 20
                // pixels in and 64 pixels below the top.
                int cmWidth = width;

                if (this.codesComboBox.Width > width)
                {
                    cmWidth = this.codesComboBox.Width;
                }

                int controlX = inEvent.Bounds.Left + (inEvent.Bounds.Width - cmWidth) / 2;
                int controlY = inEvent.Bounds.Top + height + 4;
                this.codesComboBox.SetBounds(controlX, controlY, cmWidth, inEvent.Bounds.Height - height - 4);

                this.codesComboBox.Show();
            }

            internal void HideComboBox()
            {
                this.codesComboBox.Hide();
            }
        }
        #endregion FamilyHierachicalListViewItem

        #region HierachicalListViewItemComparer

        /// <summary>
        /// Orders items by ascending grid row index, so the icon order matches the grid.
        /// </summary>
        private class HierachicalListViewItemComparer : IComparer
        {
            public HierachicalListViewItemComparer()
            {
            }
            public int Compare(object x, object y)
            {
                HierachicalListViewItem itemX = x as HierachicalListViewItem;
                HierachicalListViewItem itemY = y as HierachicalListViewItem;
                if (itemX == null || itemX == null)
                {
                    throw new InvalidCastException("Can only compare HierachicalListViewItem");
                }

                int result = 0;
                if (itemX.RowIndex < itemY.RowIndex)
                {
                    result = -1;
                }
                else if (itemX.RowIndex > itemY.RowIndex)
                {
                    result = 1;
                }

                return result;
            }
        }
        #endregion HierachicalListViewItemComparer

        #region HierarchicalTreeNode

        public class HierarchicalTreeNode : TreeNode
        {
            /// <summary>
            /// Category row the node scrolls to and highlights. Assigning a non-null row also sets
            /// the node's bitmap from that row.
            /// </summary>
            private CategoryDataGridViewRow categoryDataGridViewRow;

            public HierarchicalTreeNode(string inText) : base(inText)
            {

            }

            public CategoryDataGridViewRow CategoryDataGridViewRow
            {
                get
                {
                    return this.categoryDataGridViewRow;
                }
                set
                {
                    this.categoryDataGridViewRow = value;

                    if (value != null)
                    {
                        this.SetBitmap(value.GetBitmap(), TreeView, new TreeNodeBitmapId(new Guid("15CFE8DC-0098-411a-9C71-759E83203582"), TreeNodeState.Normal));
                    }
                }
            }
        }
        #endregion HierarchicalTreeNode

        #region DataRowComparer

        private class DataRowComparer : IComparer
        {
            /// <summary>
            /// Column offset subtracted from grid indices to reach data values.
            /// </summary>
            private int dataGridViewColumnMinimumCount;
            private List<DataGridViewColumn> sortingColumns;
            /// <summary>
            /// Only this column's result is reversed for a descending sort.
            /// </summary>
            private DataGridViewColumn userSortingColumn;
            private ListSortDirection sortingDirection;

            public DataRowComparer(List<DataGridViewColumn> inSortingColumns, DataGridViewColumn inUserSortingColumn, ListSortDirection inSortingDirection, int inDataGridViewColumnMinimumCount)
            {
                this.dataGridViewColumnMinimumCount = inDataGridViewColumnMinimumCount;
                this.sortingColumns = inSortingColumns;
                this.userSortingColumn = inUserSortingColumn;
                this.sortingDirection = inSortingDirection;
            }
            /// <summary>
            /// Compares column by column until one differs. Nulls sort before values, values of
            /// different types throw, and other values use LocalizedCompareTo. For example,
            /// grouping by Type and sorting descending by Name compares rows of equal Type by
            /// reversed Name.
            /// </summary>
            public int Compare(object x, object y)
            {
                HierarchicalDataGridViewData hierarchicalDataGridViewDataX = x as HierarchicalDataGridViewData;
                HierarchicalDataGridViewData hierarchicalDataGridViewDataY = y as HierarchicalDataGridViewData;
                if (hierarchicalDataGridViewDataX == null || hierarchicalDataGridViewDataY == null)
                {
                    throw new InvalidCastException("Can only compare DataGridViewRows");
                }

                int result = 0;
                foreach (DataGridViewColumn column in sortingColumns)
                {
                    Property cellValueX = hierarchicalDataGridViewDataX.GetCellValue(column.Index - dataGridViewColumnMinimumCount) as Property;
                    Property cellValueY = hierarchicalDataGridViewDataY.GetCellValue(column.Index - dataGridViewColumnMinimumCount) as Property;

                    if (cellValueX != null && cellValueY != null)
                    {
                        if (cellValueX.GetType() != cellValueY.GetType())
                        {
                            throw new Exception("Cell values must have the same type and be IComparable.");
                        }
                        result = cellValueX.LocalizedCompareTo(cellValueY);
                    }

                    if (cellValueX == null && cellValueY != null)
                    {
                        result = -1;
                    }
                    if (cellValueX == null && cellValueY == null)
                    {
                        result = 0;
                    }
                    if (cellValueX != null && cellValueY == null)
                    {
                        result = 1;
                    }

                    if (column == userSortingColumn && sortingDirection == ListSortDirection.Descending)
                    {
                        result *= -1;
                    }

                    if (result != 0)
                        break;
                }

                return result;
            }
        }
        #endregion DataRowComparer
    }
}
