/*
 * Hosts a search-result grid beside a collapsible preview pane and routes the grid's selection,
 * paint and mouse events to preview updates and drag starts. The constructor builds the child
 * controls, replaces the grid's lists with empty ones, and subscribes to PdmClientStore so the
 * grid's columns and document types are reset whenever a PDM client starts. Selecting a row pushes
 * that row's minor revision id into the preview window. A left-button move that leaves a box armed
 * at mouse-down packs the selected ids into DragDropArgs for DragManager, and incoming drag
 * notifications are forwarded to DragManager after base handling. Most public members delegate
 * straight to the inner SearchResultDataGridView.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Pdm.Finder;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.DragDrop;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Pdm.Controls;
using MinorRevisionIdList = ZalsaNia.Kernel.TX.Pdm.MinorRevisionIdList;
using SplitContainer = ZalsaNia.Kernel.WX.Controls.SplitContainer;
using ToolStripButton = ZalsaNia.Kernel.WX.ToolStrips.ToolStripButton;

namespace ZalsaNia.Kernel.WX.Pdm.Search.Result
{
	[ToolboxBitmap(typeof(System.Windows.Forms.DataGridView))]
	[ToolboxItem(true)]
	public class SearchResultControl : ZalsaNia.Kernel.WX.Controls.UserControl
	{
		
		/// <summary>
		/// Holds the most recently constructed instance; each constructor call overwrites it, and
		/// DockedControl exposes it.
		/// </summary>
		private static SearchResultControl dockedControl;
		
		/// <summary>
		/// Area around the last arming mouse-down; a drag starts only when a left-button move
		/// leaves it, and Rectangle.Empty means no drag is pending.
		/// </summary>
		private Rectangle dragBoxFromMouseDown;
		
		/// <summary>
		/// Set to true by the constructor and again by ClearContent.
		/// </summary>
		public bool isNewSearch;
		
		public bool isUpdateSearch;
		
		/// <summary>
		/// Set in the constructor and cleared on the grid's first paint.
		/// </summary>
		private bool firstPaint;

        private static List<string> initialSelectedDocuments = new List<string>() { ".TopFam" };

        /// <summary>
        /// Identify the last search definition which has been applied.
        /// </summary>
        private string lastAppliedSearchDefinitionId;

		private IContainer components;

		private SplitContainer splitContainer2;

		private SearchResultDataGridView searchResultDataGridView;

		private PreviewWindow previewWindowRevision;

		public static SearchResultControl DockedControl => dockedControl;

		public delegate void ClickSaveOrSaveAsButtonEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Cleared by ClearContent and copied from searchTitle by the too-many-results handler.
		/// </summary>
		public string windowTitle = "";
		
		private string searchTitle = "";

		/// <summary>
		/// InitializeComponent must run first because it creates the grid and preview window that
		/// every later line uses.
		/// </summary>
		public SearchResultControl()
		{
			InitializeComponent();
			// Replaces the lists InitializeComponent loaded from resources, so each instance
			// starts with no found revisions and no current properties.
			searchResultDataGridView.FoundRevisionIds = new MinorRevisionIdList();
			searchResultDataGridView.CurrentProperties = new PdmPropertyDefinitionList();
			ResourceManager manager = Resources.Manager;
			isNewSearch = true;
			searchResultDataGridView.DataGridView.ApplyFilterWhenEnterKeyDown = true;
			searchResultDataGridView.DataGridView.AllowUserToResizeRows = true;
			searchResultDataGridView.Initialize();
			searchResultDataGridView.CreateColumnTemplates();
			InitializeTooManyResultBitmaps();
			ToolStripButton toolStripButton = new ToolStripButton(ZalsaNia.Kernel.WX.Dialogs.Tools.GetHelpBitmap(new Size(24, 24)), manager.GetString("helpStripButton.ToolTipText"));
			toolStripButton.Click += this.helpStripButton_Click;
			toolStripButton.Alignment = ToolStripItemAlignment.Right;
			ToolStripButton toolStripButton2 = new ToolStripButton(ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.Controls.PreviewWindow), ""), manager.GetString("Show Preview"));
			toolStripButton2.Checked = false;
			toolStripButton2.CheckedChanged += this.previewStripButton_CheckedChanged;
			toolStripButton2.CheckOnClick = true;
			toolStripButton2.Alignment = ToolStripItemAlignment.Right;
			// The preview button starts unchecked, so the preview pane (Panel2) starts collapsed
			// to match it.
			splitContainer2.Panel2Collapsed = !toolStripButton2.Checked;
			searchResultDataGridView.DataGridView.SelectionChanged += this.DataGridView_SelectionChanged;
			searchResultDataGridView.Paint += this.PdmRevisionHierarchicalDataGridView_Paint;
			searchResultDataGridView.DataGridView.MouseDown += this.DataGridView_MouseDown;
			searchResultDataGridView.DataGridView.MouseMove += this.DataGridView_MouseMove;
			searchResultDataGridView.LargeIconListView.MouseDown += this.LargeIconListView_MouseDown;
			searchResultDataGridView.LargeIconListView.MouseMove += this.LargeIconListView_MouseMove;
			dockedControl = this;
			firstPaint = true;
			SizeChanged += this.PdmFinder_SizeChanged;
			PdmClientStore.CurrentPdmClientStarted += this.PdmServerStore_CurrentPdmClientStarted;
			// A client that is already running has fired its start event before this subscription,
			// so the handler is run by hand to reach the same state.
			if (PdmClientStore.CurrentPdmClient != null)
			{
				this.PdmServerStore_CurrentPdmClientStarted(null, null);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get => base.BackColor;
			set => base.BackColor = value;
		}


		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get => base.ForeColor;
			set => base.ForeColor = value;
		}


		/// <summary>
		/// Pass-through members; the grid keeps all rows, columns and the large-icon list, and this
		/// control adds no caching.
		/// </summary>
		public SearchResultDataGridView DataGridView => searchResultDataGridView;

		public int ColumnCount => searchResultDataGridView.RevisionDataGridView.ColumnCount;

		public DataGridViewSelectedCellCollection SelectedCells => searchResultDataGridView.RevisionDataGridView.SelectedCells;

		public DataGridViewRowCollection Rows => searchResultDataGridView.RevisionDataGridView.Rows;

		public MinorRevisionId GetItemMinorRevisionId(int inIndex)
		{
			return searchResultDataGridView.GetItemMinorRevisionId(inIndex);
		}

		public ListView LargeIconListView => searchResultDataGridView.LargeIconListView;

		public void ResetColumnHeadersContexMenuStrip()
		{
			searchResultDataGridView.RevisionDataGridView.ResetColumnHeadersContexMenuStrip();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SearchResultDataGridView HierarchicalDataGridView => searchResultDataGridView;

		internal PreviewWindow PreviewWindowRevision
		{
			get => previewWindowRevision;
			set => previewWindowRevision = value;
		}

        public string LastAppliedSearchDefinitionId => lastAppliedSearchDefinitionId;

        /// <summary>
        /// Builds a new list on each read from the selected cells, taking the id from column 1 of
        /// each cell's row; AddIfNew keeps one id per row, so cells selected in rows 2, 2 and 5
        /// give two ids.
        /// </summary>
        private MinorRevisionIdList SelectedMinorRevisionIds
        {
            get
            {
                MinorRevisionIdList minorRevisionIdList = new MinorRevisionIdList();
                foreach (DataGridViewCell cell in this.searchResultDataGridView.DataGridView.SelectedCells)
                {
                    if (cell != null)
                    {
                        minorRevisionIdList.AddIfNew(this.searchResultDataGridView.DataGridView.Rows[cell.RowIndex].Cells[1].Value as MinorRevisionId);
                    }
                }
                return minorRevisionIdList;
            }
        }

		internal void InitializeColumns()
		{
			searchResultDataGridView.InitializeColumns();
		}

		/// <summary>
		/// Only rebuilds the grid's columns.
		/// </summary>
		public void InitializeDatas()
		{
			this.InitializeColumns();
		}

		public void FillDataGridView()
		{
			searchResultDataGridView.FillDataGridView();
		}

		/// <summary>
		/// Invalidates the grid and its children so a resize repaints them and reruns the paint
		/// handler.
		/// </summary>
		private void PdmFinder_SizeChanged(object sender, EventArgs e)
		{
			searchResultDataGridView.Invalidate(true);
		}

		/// <summary>
		/// Rebuilds the columns, empties the large-icon list's items and child controls, blanks
		/// both titles and marks the next search as new.
		/// </summary>
		public void ClearContent()
		{
			searchResultDataGridView.InitializeColumns();
			searchResultDataGridView.LargeIconListView.Items.Clear();
			searchResultDataGridView.LargeIconListView.Controls.Clear();
			windowTitle = "";
			searchTitle = "";
			isNewSearch = true;
		}

		/// <summary>
		/// A null definition returns early and leaves the previous id; otherwise the id is recorded
		/// before the grid is reinitialized from the definition.
		/// </summary>
		public void ApplySearchDefinition(SearchDefinition inSearchDefinition, string inSearchDefinitionId)
		{
			if (inSearchDefinition == null)
				return;
			lastAppliedSearchDefinitionId = inSearchDefinitionId;
			searchResultDataGridView.InitializeWithSearchDefinition(inSearchDefinition);
		}

		public Bitmap GetFirstItemBitmap()
		{
			return searchResultDataGridView.GetFirstItemBitmap();
		}

		/// <summary>
		/// Clears the preview while the grid is empty or still creating rows; otherwise only the
		/// first selected cell's row is used, and the preview changes only if the large-icon list
		/// maps an item to that row, else it keeps its previous id.
		/// </summary>
		private void DataGridView_SelectionChanged(object sender, EventArgs e)
		{
			if (searchResultDataGridView.DataGridView.Rows.Count == 0 || searchResultDataGridView.IsCreatingRows)
			{
				previewWindowRevision.MinorRevisionId = null;
				return;
			}
			if (searchResultDataGridView.DataGridView.SelectedCells.Count != 0)
			{
				int rowIndex = searchResultDataGridView.DataGridView.SelectedCells[0].RowIndex;
				SearchResultDataGridView.HierachicalListView largeIconListView = searchResultDataGridView.LargeIconListView;
				SearchResultDataGridView.HierachicalListViewItem itemFromRow = largeIconListView.GetItemFromRow(searchResultDataGridView.DataGridView.Rows[rowIndex]);
				if (itemFromRow != null)
				{
					previewWindowRevision.MinorRevisionId = searchResultDataGridView.GetItemMinorRevisionId(rowIndex);
					previewWindowRevision.Invalidate(true);
				}
			}
			else
			{
				previewWindowRevision.MinorRevisionId = null;
			}
		}

		/// <summary>
		/// Panel2 is collapsed exactly when the button is unchecked.
		/// </summary>
		private void previewStripButton_CheckedChanged(object sender, EventArgs e)
		{
			ToolStripButton toolStripButton = sender as ToolStripButton;
			ResourceManager manager = Resources.Manager;
			splitContainer2.Panel2Collapsed = !toolStripButton.Checked;
		}

		/// <summary>
		/// Show and hide set the pane directly and leave the preview button's checked state
		/// unchanged.
		/// </summary>
		public void ShowPreviewWindow()
		{
			splitContainer2.Panel2Collapsed = false;
		}

		public void HidePreviewWindow()
		{
			splitContainer2.Panel2Collapsed = true;
		}

		/// <summary>
		/// GetType returns the runtime type, so a subclass opens help for its own type.
		/// </summary>
		private void helpStripButton_Click(object sender, EventArgs e)
		{
			HelpCommand helpCommand = new HelpCommand(base.GetType());
			helpCommand.DoInvoke();
		}

		/// <summary>
		/// Grid background follows grouping: white when any grouping column exists, DialogTextColor
		/// when the list is empty, unchanged when it is null.
		/// </summary>
		private void PdmRevisionHierarchicalDataGridView_Paint(object sender, PaintEventArgs e)
		{
			if (firstPaint)
			{
				firstPaint = false;
			}
			if (searchResultDataGridView.GroupingColumns == null)
			{
				return;
			}
			if (searchResultDataGridView.GroupingColumns.Count > 0)
			{
				searchResultDataGridView.RevisionDataGridView.DefaultCellStyle.BackColor = Color.White;
				return;
			}
			searchResultDataGridView.RevisionDataGridView.DefaultCellStyle.BackColor = (Color)Colors.DialogTextColor;
		}

		/// <summary>
		/// Runs on each client start and once from the constructor; any exception is reported by
		/// message only and not rethrown, so it never escapes to the event raiser or the
		/// constructor.
		/// </summary>
		private void PdmServerStore_CurrentPdmClientStarted(object sender, EventArgs e)
		{
			try
			{
				searchResultDataGridView.InitializeColumns();
				searchResultDataGridView.ResetTreeView();
				PropertyList documentTypes = new PropertyList();
				searchResultDataGridView.DocumentTypes = documentTypes;
			}
			catch (Exception ex)
			{
				ZalsaNia.Kernel.SX.UI.Reporting.ReportError(ex.Message);
			}
		}

		/// <summary>
		/// Draws the localized text at twice the grid font size onto a 600-pixel-wide bitmap two
		/// grid-font lines tall, then shows it centered as the data panel's background; a font
		/// height of 13 gives a 600 by 26 bitmap.
		/// </summary>
		private void InitializeTooManyResultBitmaps()
		{
			ResourceManager manager = Resources.Manager;
			string @string = manager.GetString("Too many results");
			Bitmap bitmap = new Bitmap(600, searchResultDataGridView.DataGridView.Font.Height * 2);
			Graphics graphics = Graphics.FromImage(bitmap);
			using (Font font = new Font(searchResultDataGridView.DataGridView.Font.FontFamily, searchResultDataGridView.DataGridView.Font.Size * 2f))
			{
				SizeF sizeF = graphics.MeasureString(@string, font);
				graphics.DrawString(@string, font, Renderer.DialogTextBrush, new Point(0, 0));
			}
			searchResultDataGridView.DataViewPanel.BackgroundImage = bitmap;
			searchResultDataGridView.DataViewPanel.BackgroundImageLayout = ImageLayout.Center;
		}

		/// <summary>
		/// Shows the grid and the large-icon list and takes the search title as the window title.
		/// </summary>
		private void PdmRevisionHierarchicalDataGridView_TooManyResultsEvent(object sender, EventArgs e)
		{
			ResourceManager manager = Resources.Manager;
			searchResultDataGridView.DataGridView.IsShown = true;
			searchResultDataGridView.LargeIconListView.Show();
			windowTitle = searchTitle;
		}

		/// <summary>
		/// Presses in the header band leave any earlier box in place; otherwise the box is the
		/// system drag size grown by 50 pixels each way and centered on the press, so a 4 by 4 drag
		/// size gives a 54 by 54 box starting at (x - 27, y - 27).
		/// </summary>
		private void DataGridView_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Location.Y <= searchResultDataGridView.DataGridView.ColumnHeadersHeight)
			{
				return;
			}
			Size dragSize = SystemInformation.DragSize;
			dragSize.Height += 50;
			dragSize.Width += 50;
			dragBoxFromMouseDown = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
		}

		/// <summary>
		/// The box is reset after starting, so one press starts at most one drag, and nothing
		/// starts when no row is selected.
		/// </summary>
		private void DataGridView_MouseMove(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) != MouseButtons.Left || !(dragBoxFromMouseDown != Rectangle.Empty) || dragBoxFromMouseDown.Contains(e.X, e.Y))
			{
				return;
			}
			if (SelectedMinorRevisionIds.Count == 0)
			{
				return;
			}
			this.DragStart(SelectedMinorRevisionIds, e.X, e.Y);
			dragBoxFromMouseDown = Rectangle.Empty;
		}

		/// <summary>
		/// Only a press with Shift alone is ignored; Shift with Ctrl still arms the box, which here
		/// uses the system drag size without enlargement.
		/// </summary>
		private void LargeIconListView_MouseDown(object sender, MouseEventArgs e)
		{
			if (ModifierKeys == Keys.Shift)
			{
				return;
			}
			Size dragSize = SystemInformation.DragSize;
			dragBoxFromMouseDown = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
		}

		/// <summary>
		/// Same rule as the grid, but the dragged ids still come from the grid's selected cells,
		/// not from the list's own selection.
		/// </summary>
		private void LargeIconListView_MouseMove(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) != MouseButtons.Left || !(dragBoxFromMouseDown != Rectangle.Empty) || dragBoxFromMouseDown.Contains(e.X, e.Y))
			{
				return;
			}
			if (SelectedMinorRevisionIds.Count == 0)
			{
				return;
			}
			this.DragStart(SelectedMinorRevisionIds, e.X, e.Y);
			dragBoxFromMouseDown = Rectangle.Empty;
		}

		/// <summary>
		/// Each drag override runs the base handling first, then passes the same event args to
		/// DragManager with this control as sender.
		/// </summary>
		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			DragManager.NotifyDragLeave(this, e);
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter(drgevent);
			DragManager.NotifyDragEnter(this, drgevent);
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver(drgevent);
			DragManager.NotifyDragOver(this, drgevent);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop(drgevent);
			DragManager.NotifyDragDrop(this, drgevent);
		}

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
		{
			base.OnQueryContinueDrag(qcdevent);
			DragManager.NotifyQueryContinueDrag(this, qcdevent);
		}

		/// <summary>
		/// The position is in this control's client coordinates, as received from the mouse events.
		/// </summary>
		protected void DragStart(MinorRevisionIdList inMinorRevisionIds, int inPosX, int inPosY)
		{
			DragDropArgs dragDropArgs = new DragDropArgs();
			dragDropArgs.Selections = inMinorRevisionIds;
			dragDropArgs.Source = this;
			dragDropArgs.SourcePosition = new Point(inPosX, inPosY);
			DragManager.DragStart(dragDropArgs);
		}

		/// <summary>
		/// The static event is unsubscribed whether or not disposing is true, so PdmClientStore's
		/// delegate no longer references this control and cannot call into it after disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			PdmClientStore.CurrentPdmClientStarted -= this.PdmServerStore_CurrentPdmClientStarted;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended while the grid goes into Panel1 and the preview into Panel2; the
		/// grid lists loaded from resources here are replaced by the constructor, and
		/// FirstVisibleColumnIx is 2 with NamePropertyIndex 0.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SearchResultControl));
			splitContainer2 = new SplitContainer();
			searchResultDataGridView = new SearchResultDataGridView();
			previewWindowRevision = new PreviewWindow();
			((ISupportInitialize)splitContainer2).BeginInit();
			splitContainer2.Panel1.SuspendLayout();
			splitContainer2.Panel2.SuspendLayout();
			splitContainer2.SuspendLayout();
			SuspendLayout();
			splitContainer2.Dock = DockStyle.Fill;
			resources.ApplyResources(splitContainer2, "splitContainer2");
			splitContainer2.Name = "splitContainer2";
			splitContainer2.Panel1.Controls.Add(searchResultDataGridView);
			splitContainer2.Panel2.Controls.Add(previewWindowRevision);
			resources.ApplyResources(splitContainer2.Panel2, "splitContainer2.Panel2");
			splitContainer2.TabIndex = 3;
			searchResultDataGridView.ColumnsDefinitions = (PdmPropertyDefinitionList)resources.GetObject("searchResultDataGridView.ColumnsDefinitions");
			searchResultDataGridView.CurrentProperties = (PdmPropertyDefinitionList)resources.GetObject("searchResultDataGridView.CurrentProperties");
			searchResultDataGridView.FoundRevisionIds = (MinorRevisionIdList)resources.GetObject("searchResultDataGridView.CurrentRevisions");
			searchResultDataGridView.FirstVisibleColumnIx = 2;
			searchResultDataGridView.Dock = DockStyle.Fill;
			resources.ApplyResources(searchResultDataGridView, "searchResultDataGridView");
			searchResultDataGridView.Name = "searchResultDataGridView";
			searchResultDataGridView.NamePropertyIndex = 0;
			searchResultDataGridView.TabIndex = 0;
			previewWindowRevision.Dock = DockStyle.Fill;
			resources.ApplyResources(previewWindowRevision, "previewWindowRevision");
			previewWindowRevision.Name = "previewWindowRevision";
			previewWindowRevision.TabIndex = 1;
			previewWindowRevision.TabStop = false;
			Controls.Add(splitContainer2);
			Name = "SearchResultControl";
			Padding = new Padding(0, 3, 0, 0);
			resources.ApplyResources(this, "$this");
			splitContainer2.Panel1.ResumeLayout(false);
			splitContainer2.Panel2.ResumeLayout(false);
			((ISupportInitialize)splitContainer2).EndInit();
			splitContainer2.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
