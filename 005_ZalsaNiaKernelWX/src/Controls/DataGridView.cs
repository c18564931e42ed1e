using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Represents a control wich displays data in a customizable grid.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.DataGridView))]
	public class DataGridView : System.Windows.Forms.DataGridView, IRequirableControl, ICurrentErrorControl, IControl, IExplicitCurrentErrorControl, IPromptControl, IKeyForHelpControl
	{
		/// <summary>
		/// Writes a header line and then one line per row, joined by the separator. The file is
		/// overwritten, and values are written as their ToString() text with no quoting or
		/// escaping. Any I/O error is silently ignored.
		/// </summary>
		public void ExportCsvDocument(string inFullName, SX.Csv.CsvDocumentOptions inOptions)
		{
			//Après confirmation utilisateur, on écrit les données formatées csv dans le fichier.
			int separatorLength = inOptions.Separator.Length;
			SX.Collections.StringList lines = new SX.Collections.StringList();

			System.Text.StringBuilder line = new System.Text.StringBuilder();

			//en-tête
			foreach (System.Windows.Forms.DataGridViewColumn column in this.Columns)
			{
				line.Append(column.HeaderText + inOptions.Separator);
			}
			// Removes the trailing separator. With no columns the builder is empty and this Remove
			// throws.
			line.Remove(line.Length - separatorLength, separatorLength);
			lines.Add(line.ToString());

			//lignes
			foreach (System.Windows.Forms.DataGridViewRow dataGridViewRow in this.Rows)
			{
				line = new System.Text.StringBuilder();
				foreach (System.Windows.Forms.DataGridViewCell column in dataGridViewRow.Cells)
				{
					// A null value is written as an empty field.
					line.Append(column.Value?.ToString() + inOptions.Separator);
				}
				line.Remove(line.Length - separatorLength, separatorLength);
				lines.Add(line.ToString());
			}

			//écriture ficher
			try
			{
				System.IO.FileStream fs = new System.IO.FileStream(inFullName, System.IO.FileMode.Create);
				System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, inOptions.Encoding);
				foreach (string s in lines)
				{
					sw.WriteLine(s);
				}
				sw.Close();
				fs.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Gets the first colour of a control grid (a white row).
		/// </summary>
		public static System.Drawing.Color FirstAlternatedColor
		{
			get
			{
				return SX.Drawing.ThemeManager.CurrentTheme.GetColor("table_firstalternated", Drawing.Colors.White);
			}
		}

		/// <summary>
		/// Gets the second colour of a control grid (a blue-grey row).
		/// </summary>
		public static System.Drawing.Color SecondAlternatedColor
		{
			get
			{
				return SX.Drawing.ThemeManager.CurrentTheme.GetColor("table_secondalternated", Drawing.Colors.LightBlue);
			}
		}

		/// <summary>
		/// Occurs when the editing control has beed initialized from the cell template.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the editing control has been initialized from the CellTemplate.")]
		public event EventHandler EditingControlInitializedFromCellTemplate;

		/// <summary>
		/// Receives notification that a column is resized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal event MouseEventHandler ResizingColumn;

		/// <summary>
		/// Returns an instance of IDataGridViewGenericEditingControl to edit the specified cell, without configuring it.
		/// </summary>
		/// <param name="inCell">Cell to edit.</param>
		public static IDataGridViewGenericEditingControl GetEditingControlTemplateForCell(IDataGridViewEditingCell inCell)
		{
			// Returns null when the cell belongs to a grid that is not this DataGridView type.
			System.Windows.Forms.DataGridViewCell cell = inCell as System.Windows.Forms.DataGridViewCell;
			DataGridView dataGridView = cell.DataGridView as DataGridView;
			if (dataGridView == null)
			{
				return null;
			}

			return dataGridView.GetEditingControlTemplate(inCell);
		}

		/// <summary>
		/// Returns an instance of IDataGridViewGenericEditingControl to edit the specified cell, configured to edit the specified cell when it is in edit mode.
		/// </summary>
		/// <param name="inCell">Cell to edit.</param>
		public static IDataGridViewGenericEditingControl GetEditingControlForCell(IDataGridViewEditingCell inCell)
		{
			IDataGridViewGenericEditingControl editingControl = null;

			//if inCell is in edit mode, returns the DataGridView.EditingControl
			System.Windows.Forms.DataGridViewCell cell = (inCell as System.Windows.Forms.DataGridViewCell);
			var dataGridView = cell.DataGridView;
			// The live editor is returned only when this exact cell is current and in edit mode;
			// otherwise the template is returned.
			if (dataGridView != null && dataGridView.IsCurrentCellInEditMode && ReferenceEquals(inCell, dataGridView.CurrentCell))
			{
				editingControl = dataGridView.EditingControl as IDataGridViewGenericEditingControl;
			}
			//else, gives the editing control template of the cell
			if (editingControl == null)
			{
				editingControl = GetEditingControlTemplateForCell(inCell);
			}

			return editingControl;
		}

		/// <summary>
		/// Occurs when DataGridViewFilter has changed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the filtering string or condition has changed on a column.")]
		public event DataGridViewFilterChangedEventHandler FilterChanged;

		/// <summary>
		/// Occurs when the cell check is changing.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the checkbox on cell is changing.")]
		public event DataGridViewCellCancelEventHandler CellCheckChanging;

		//cet attribut n'est pas serialisé
		private bool showCellToolTips = true;


		public DataGridView()
		{
			// The base tooltips are off because this class shows its own tooltips for clipped
			// text.
			base.ShowCellToolTips = false;

			//Forbidding column header wrap mode.
			ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;

			//Use the custom row template for all the rows.
			RowTemplate = new DataGridViewRow();

			//Use double buffering to avoid flickering
			DoubleBuffered = true;

			//Backcolor
			DefaultCellStyle.BackColor = RowsDefaultCellStyle.BackColor = BackgroundColor = BackColor = Drawing.Colors.ControlEditBackgroundColor;

			//Forecolor
			DefaultCellStyle.ForeColor = RowsDefaultCellStyle.ForeColor = ForeColor = Drawing.Colors.ControlEditForegroundColor;

			// The constructor sets IsShown explicitly; because the field starts false, the setter
			// runs and updates the visible state.
			IsShown = true;
		}

		internal DataGridView(bool inIsReadOnly, CultureInfo inEditingCulture)
			: this()
		{
			ReadOnly = inIsReadOnly;
			editingCulture = inEditingCulture;
		}


		/// <summary>
		/// Gets true if ToolTips should be shown for cells.
		/// </summary>
		public new bool ShowCellToolTips
		{
			get
			{
				return showCellToolTips;
			}
			// Whatever value is assigned, the setter stores false.
			set
			{
				//attribut privé showCellToolTips = false pour 2.0
				showCellToolTips = false;
			}
		}

		/// <summary>
		/// Gets the ContextMenuMaker instance associated to the current DataGridView instance. This instance should be used as context menu source when creating the DataGridView's context menu.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected Menus.ContextMenuMaker ContextMenuMaker
		{
			get
			{
				return contextMenuMaker;
			}
			set
			{
				contextMenuMaker = value;
			}
		}

		/// <summary>
		/// Gets the culture used when a column is created.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CultureInfo EditingCulture
		{
			get
			{
				return editingCulture;
			}
			set
			{
				editingCulture = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SX.Collections.Generic.List<object> BufferRow
		{
			get
			{
				return bufferRow;
			}
			set
			{
				bufferRow = value;
			}
		}

		/// <summary>
		/// Indicates the key to access to the help file.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string ControlKeyForHelp
		{
			get
			{
				return controlKeyForHelp;
			}
			set
			{
				controlKeyForHelp = value;
			}
		}

		/// <summary>
		/// Gets whether the 'Delete' key empties the selected cells.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool EmptiesCellsOnDelKey
		{
			get
			{
				return false;
			}
		}


		#region Variables
		private const int WM_MOUSEMOVE = 0x0200;
		private const int WM_PRINTCLIENT = 0x0318;

		private PaneTitle paneTitle;
		private string controlKeyForHelp;
		private bool isShown;

		private ToolTip toolTip;
		private System.Windows.Forms.DataGridViewCell cellToolTip;
		private Timer toolTipTimer;
		private Menus.ContextMenuMaker contextMenuMaker;
		private CultureInfo editingCulture;
		private SX.Collections.Generic.List<object> bufferRow;
		private System.Windows.Forms.DataGridViewCell cellDown;
		private bool noCellDown = true;
		private int rowMinimumHeight = 0;
		private string backgroundText = null;
		private System.Drawing.Color backgroundTextColor = System.Drawing.Color.Empty;
		private bool backgroundTextOnlyWhenNoRows = false;
		private bool offsetsBackgroundText = false;
		private int filterColumnsCount = 0;
		private volatile int suspendPaintingCount = 0;
		private bool allowsUserToSortColumns;
		private bool allowsThousandsColumnsCount;
		private bool unselectRowsOnEmptyAreaClick;
		private bool columnFilteringEnabled;
		private bool applyFilterWhenEnterKeyDown;

		#endregion

		#region protected / public properties

		/// <summary>
		/// Indicates whether keyboard cues should be drawn.
		/// </summary>
		/// <returns>false at all times.</returns>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected sealed override bool ShowKeyboardCues
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the tab index of the control.
		/// </summary>
		[Localizable(false)]
		public new int TabIndex
		{
			get
			{
				return base.TabIndex;
			}
			set
			{
				base.TabIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the margin of the control.
		/// </summary>
		[Localizable(false)]
		public new Padding Margin
		{
			get
			{
				return base.Margin;
			}
			set
			{
				base.Margin = value;
			}
		}

		/// <summary>
		/// Gets or sets the padding of the control.
		/// </summary>
		[Localizable(false)]
		public new Padding Padding
		{
			get
			{
				return base.Padding;
			}
			set
			{
				base.Padding = value;
			}
		}

		/// <summary>
		/// Gets or sets the anchor of the control.
		/// </summary>
		[Localizable(false)]
		public new AnchorStyles Anchor
		{
			get
			{
				return base.Anchor;
			}
			set
			{
				base.Anchor = value;
			}
		}

		/// <summary>
		/// Gets or sets the dock style of the control.
		/// </summary>
		[Localizable(false)]
		public override DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the control is enabled.
		/// </summary>
		[Localizable(false)]
		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the font of the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override System.Drawing.Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the control is visible. Use IsShown instead.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Visible property cannot be used, use IsShown.", true)]
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("VisibleChanged event cannot be used, use IsShownChanged.", true)]
		public new event EventHandler VisibleChanged;
		/// <summary>
		/// Raises the VisibleChanged event.
		/// </summary>
		/// <param name="e">An EventArgs containing the event data.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			// Obsolete with error=true: attaching a VisibleChanged handler makes every visibility
			// change throw.
			if (VisibleChanged != null)
			{
				throw new NotSupportedException("VisibleChanged event cannot be used, use IsShownChanged.");
			}
			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// Gets or sets the accessible description.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleDescription
		{
			get
			{
				return base.AccessibleDescription;
			}
			set
			{
				base.AccessibleDescription = value;
			}
		}

		/// <summary>
		/// Gets or sets the accessible name.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleName
		{
			get
			{
				return base.AccessibleName;
			}
			set
			{
				base.AccessibleName = value;
			}
		}

		/// <summary>
		/// Gets or sets the accessible role.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AccessibleRole AccessibleRole
		{
			get
			{
				return base.AccessibleRole;
			}
			set
			{
				base.AccessibleRole = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the control is automatically sized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				base.AutoSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the back colour.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override System.Drawing.Color BackColor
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
		/// Gets or sets the background colour.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Drawing.Color BackgroundColor
		{
			get
			{
				return base.BackgroundColor;
			}
			set
			{
				base.BackgroundColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the background image.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override System.Drawing.Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the background image layout.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout
		{
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
				base.BackgroundImageLayout = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the control causes validation.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool CausesValidation
		{
			get
			{
				return base.CausesValidation;
			}
			set
			{
				base.CausesValidation = value;
			}
		}

		/// <summary>
		/// Gets or sets the context menu strip.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return base.ContextMenuStrip;
			}
			set
			{
				base.ContextMenuStrip = value;
			}
		}

		/// <summary>
		/// Gets or sets the cursor.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Cursor Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}

		/// <summary>
		/// Gets or sets the fore colour.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override System.Drawing.Color ForeColor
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
		/// Gets or sets the input method editor mode.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ImeMode ImeMode
		{
			get
			{
				return base.ImeMode;
			}
			set
			{
				base.ImeMode = value;
			}
		}

		/// <summary>
		/// Gets or sets the right to left mode.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override RightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			set
			{
				base.RightToLeft = value;
			}
		}

		/// <summary>
		/// Gets or sets the tag.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new object Tag
		{
			get
			{
				return base.Tag;
			}
			set
			{
				base.Tag = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the wait cursor is used.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool UseWaitCursor
		{
			get
			{
				return base.UseWaitCursor;
			}
			set
			{
				base.UseWaitCursor = value;
			}
		}

		#endregion

		#region public methods

		/// <summary>
		/// Clears the rows.
		/// </summary>
		public virtual void Clear()
		{
			if(IsDisposed)
			{
				return;
			}

			ClearRows();
		}

		/// <summary>
		/// Clears the columns.
		/// </summary>
		public void ClearColumns()
		{
			// Columns are disposed before Clear; an ArgumentOutOfRangeException from Clear is only
			// traced.
			foreach (System.Windows.Forms.DataGridViewColumn column in Columns)
			{
				column.Dispose();
			}
			try
			{
				Columns.Clear();
			}
			catch (ArgumentOutOfRangeException e)
			{
				SX.Diagnostics.Trace.WriteTimeAndLine("DataGridView.ClearColumns: " + e.ToString());
			}
		}

		/// <summary>
		/// Clears the rows.
		/// </summary>
		public void ClearRows()
		{
			// Context menus of rows and cells are disposed with them, since the grid does not
			// dispose them on Clear.
			foreach (System.Windows.Forms.DataGridViewRow row in Rows)
			{
				if (row.ContextMenuStrip != null)
				{
					row.ContextMenuStrip.Dispose();
					row.ContextMenuStrip = null;
				}

				foreach (System.Windows.Forms.DataGridViewCell cell in row.Cells)
				{
					if (cell.ContextMenuStrip != null)
					{
						cell.ContextMenuStrip.Dispose();
						cell.ContextMenuStrip = null;
					}
				}

				row.Dispose();
			}

			Rows.Clear();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				//tooltip
				if (toolTipTimer != null)
				{
					toolTipTimer.Tick -= toolTipTimer_Tick;
					toolTipTimer.Dispose();
					toolTipTimer = null;
				}
				if (toolTip != null)
				{
					toolTip.RemoveAll();
					toolTip.Dispose();
					toolTip = null;
				}

				//ContextMenuMaker
				if (contextMenuMaker != null)
				{
					contextMenuMaker.Dispose();
					contextMenuMaker = null;
				}

				//context menus
				if (ContextMenuStrip != null)
				{
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}

				foreach (System.Windows.Forms.DataGridViewRow row in Rows)
				{
					if (row.ContextMenuStrip != null)
					{
						row.ContextMenuStrip.Dispose();
						row.ContextMenuStrip = null;
					}

					foreach (System.Windows.Forms.DataGridViewCell cell in row.Cells)
					{
						if (cell.ContextMenuStrip != null)
						{
							cell.ContextMenuStrip.Dispose();
							cell.ContextMenuStrip = null;
						}
					}
				}

				foreach (System.Windows.Forms.DataGridViewColumn column in Columns)
				{
					if (column.ContextMenuStrip != null)
					{
						column.ContextMenuStrip.Dispose();
						column.ContextMenuStrip = null;
					}
				}

				//reset the datasource to avoid crash
				try
				{
					// DataSource is reset inside try because unbinding can throw during teardown;
					// the error is only traced.
					DataSource = null;
				}
				catch(Exception e)
				{
					SX.Diagnostics.Trace.WriteTimeAndLine("DataGridView.Dispose: DataSource " + e.ToString());
				}

				if (SX.GC.IsCheckingOn)
				{
					SX.GC.CheckIfObjectIsCollected(this);
				}
			}

			try
			{
				base.Dispose(disposing);
			}
			catch (ArgumentOutOfRangeException e)
			{
				SX.Diagnostics.Trace.WriteTimeAndLine("DataGridView.Dispose: base.Dispose " + e.ToString());
			}
		}
		#endregion

		#region RowMinimumHeight property and OnRowHeightInfoNeeded event

		/// <summary>
		/// Gets or sets the minimum height of the rows.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the minimum height of the rows."), DefaultValue(0)]
		public int RowMinimumHeight
		{
			get
			{
				return rowMinimumHeight;
			}
			set
			{
				rowMinimumHeight = value;
			}
		}

		protected override void OnRowHeightInfoNeeded(DataGridViewRowHeightInfoNeededEventArgs e)
		{
			e.MinimumHeight = GetRowMinimumHeight();
			base.OnRowHeightInfoNeeded(e);
		}

		internal int GetRowMinimumHeight()
		{
			// The minimum row height is at least 2 and at least the height of every column's
			// editing control template, so editors fit in the row.
			int minimumHeight = Math.Max(RowMinimumHeight, 2);

			foreach (System.Windows.Forms.DataGridViewColumn column in Columns)
			{
				var editingColumn = column as IDataGridViewEditingColumn;
				if (editingColumn != null)
				{
					var control = editingColumn.EditingControlTemplate as Control;
					if (control != null && minimumHeight < control.Height)
					{
						minimumHeight = control.Height;
					}
				}
			}

			return minimumHeight;
		}
		#endregion

		#region BackgroundText property

		/// <summary>
		/// Gets or sets the background error text (displayed when vertical scrollbar invisible).
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string BackgroundText
		{
			get
			{
				return backgroundText;
			}
			set
			{
				backgroundText = value;
			}
		}

		/// <summary>
		/// Gets or sets the background errror text colour.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Color BackgroundTextColor
		{
			get
			{
				return backgroundTextColor;
			}
			set
			{
				backgroundTextColor = value;
			}
		}

		/// <summary>
		/// Gets or sets weither the background error text should be displayed only when there is no row.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool BackgroundTextOnlyWhenNoRow
		{
			get
			{
				return backgroundTextOnlyWhenNoRows;
			}
			set
			{
				backgroundTextOnlyWhenNoRows = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool OffsetsBackgroundText
		{
			get
			{
				return offsetsBackgroundText;
			}
			set
			{
				offsetsBackgroundText = value;
			}
		}

		#endregion

		#region UnselectRowsOnEmptyAreaClick property

		/// <summary>
		/// Gets and sets whether users should be able to sort columns.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether users can sort along columns."), DefaultValue(false)]
		public bool AllowsUserToSortColumns
		{
			get
			{
				return allowsUserToSortColumns;
			}
			set
			{
				allowsUserToSortColumns = value;
			}
		}

		/// <summary>
		/// Gets and sets whether the data grid view columns count can contain thousands of columns.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowsThousandsColumnsCount
		{
			get
			{
				return allowsThousandsColumnsCount;
			}
			set
			{
				allowsThousandsColumnsCount = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to unselect rows when clicking on empty area at the end of the datagridview.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether to unselect rows when clicking on empty area at the end of the datagridview."), DefaultValue(false)]
		public bool UnselectRowsOnEmptyAreaClick
		{
			get
			{
				return unselectRowsOnEmptyAreaClick;
			}
			set
			{
				unselectRowsOnEmptyAreaClick = value;
			}
		}

		#endregion

		#region Filtering
		/// <summary>
		/// Gets or sets whether the datagridview offers column filtering.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool ColumnFilteringEnabled
		{
			get
			{
				return columnFilteringEnabled;
			}
			set
			{
				columnFilteringEnabled = value;
			}
		}
		/// <summary>
		/// Gets and sets whether the filter should be applied when 'enter' key is pressed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether filter is applied when 'Enter' key is pressed."), DefaultValue(false)]
		public bool ApplyFilterWhenEnterKeyDown
		{
			get
			{
				return applyFilterWhenEnterKeyDown;
			}
			set
			{
				applyFilterWhenEnterKeyDown = value;
			}
		}

		/// <summary>
		/// Enables the filtering on the specified column.
		/// </summary>
		/// <param name="inColumnIndex">Index of the column.</param>
		/// <param name="inFilteringConditions">Available filtering conditions.</param>
		/// <param name="inFilteringStrings">Filtering strings.</param>
		public void EnableFiltering(int inColumnIndex, DataGridViewFilterCondition inFilteringConditions, SX.Collections.Generic.Set<string> inFilteringStrings)
		{
			EnableFiltering(inColumnIndex, inFilteringConditions, inFilteringStrings, null);
		}

		/// <summary>
		/// Enables the filtering on the specified column.
		/// </summary>
		/// <param name="inColumnIndex">Index of the column.</param>
		/// <param name="inFilteringConditions">Available filtering conditions.</param>
		/// <param name="inFilteringStrings">Filtering strings.</param>
		/// <param name="inQuickFilteringString">Initial quick filtering text.</param>
		public void EnableFiltering(int inColumnIndex, DataGridViewFilterCondition inFilteringConditions, SX.Collections.Generic.Set<string> inFilteringStrings, string inQuickFilteringString)
		{
			// An out-of-range index, a column of the wrong type, or a column that already filters
			// are all ignored without error.
			if (inColumnIndex < 0 || inColumnIndex > Columns.Count - 1)
			{
				return;
			}

			DataGridViewColumn column = Columns[inColumnIndex] as DataGridViewColumn;
			if (column == null)
			{
				return;
			}

			DataGridViewFilterColumnHeaderCell headerCell = column.HeaderCell as DataGridViewFilterColumnHeaderCell;
			if (headerCell != null)
			{
				//filtering already enabled
				return;
			}

			column.EnableFiltering(inFilteringConditions, inFilteringStrings);
			headerCell = column.HeaderCell as DataGridViewFilterColumnHeaderCell;
			if (headerCell != null)
			{
				if (!string.IsNullOrEmpty(inQuickFilteringString))
				{
					headerCell.QuickFilteringText = inQuickFilteringString;
				}
				headerCell.FilterChanged += HeaderCell_FilterChanged;
				// filterColumnsCount counts the columns subscribed here; DisableFiltering restores
				// the header height when it drops to zero.
				filterColumnsCount++;
			}
		}

		/// <summary>
		/// Replaces the filtering of the specified column, keeping its conditions.
		/// </summary>
		/// <param name="inColumnIndex">Index of the column.</param>
		/// <param name="inDataGridViewFilter">New filter.</param>
		public void ReplaceFiltering(int inColumnIndex, DataGridViewFilter inDataGridViewFilter)
		{
			if (inColumnIndex < 0 || inColumnIndex > Columns.Count - 1 || inDataGridViewFilter == null)
			{
				return;
			}

			DataGridViewColumn column = Columns[inColumnIndex] as DataGridViewColumn;
			if (column == null)
			{
				return;
			}

			// This assumes filtering is already enabled on the column; a plain header cell makes
			// headerCell null here and the call fails.
			DataGridViewFilterColumnHeaderCell headerCell = column.HeaderCell as DataGridViewFilterColumnHeaderCell;
			headerCell.FilterChanged -= HeaderCell_FilterChanged;
			DataGridViewFilterCondition conditions = headerCell.Conditions;

			column.EnableFiltering(inDataGridViewFilter);
			headerCell = column.HeaderCell as DataGridViewFilterColumnHeaderCell;
			if (headerCell != null)
			{
				headerCell.Conditions = conditions;
				headerCell.FilterChanged += HeaderCell_FilterChanged;
			}
		}

		/// <summary>
		/// Disables the filtering on the specified column.
		/// </summary>
		/// <param name="inColumnIndex">Index of the column.</param>
		public void DisableFiltering(int inColumnIndex)
		{
			if (inColumnIndex < 0 || inColumnIndex > Columns.Count - 1)
			{
				return;
			}

			DataGridViewColumn column = Columns[inColumnIndex] as DataGridViewColumn;
			if (column == null)
			{
				return;
			}

			DataGridViewFilterColumnHeaderCell headerCell = column.HeaderCell as DataGridViewFilterColumnHeaderCell;
			if (headerCell == null)
			{
				return;
			}

			headerCell.FilterChanged -= HeaderCell_FilterChanged;
			filterColumnsCount--;
			column.DisableFiltering();

			if (filterColumnsCount == 0)
			{
				//no more filtered column: restores the header height
				SuspendLayout();
				ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
				ColumnHeadersHeight = RowTemplate.Height;
				ResumeLayout();
			}
		}

		/// <summary>
		/// Gets the filters currently applied on the columns.
		/// </summary>
		public SX.Collections.Generic.List<DataGridViewFilter> GetCurrentFilters()
		{
			SX.Collections.Generic.List<DataGridViewFilter> filters = new SX.Collections.Generic.List<DataGridViewFilter>();
			foreach (System.Windows.Forms.DataGridViewColumn column in Columns)
			{
				DataGridViewColumn filteringColumn = column as DataGridViewColumn;
				if (filteringColumn != null && filteringColumn.ManagesFiltering)
				{
					// Only columns with a condition or with filtering strings are reported.
					if (filteringColumn.CurrentCondition != DataGridViewFilterCondition.None || !filteringColumn.FilteringStrings.IsEmpty)
					{
						DataGridViewFilter filter = new DataGridViewFilter(filteringColumn.Index, filteringColumn.FilteringStrings, filteringColumn.CurrentCondition, filteringColumn.ConditionValues);
						filters.Add(filter);
					}
				}
			}
			return filters;
		}

		/// <summary>
		/// Resets the filtering strings of the columns.
		/// </summary>
		public void ResetCurrentFilters()
		{
			foreach (System.Windows.Forms.DataGridViewColumn column in Columns)
			{
				DataGridViewColumn filteringColumn = column as DataGridViewColumn;
				if (filteringColumn != null && filteringColumn.ManagesFiltering)
				{
					DataGridViewFilterColumnHeaderCell headerCell = column.HeaderCell as DataGridViewFilterColumnHeaderCell;
					if (headerCell != null && headerCell.FilteringStrings != null)
					{
						headerCell.FilteringStrings.Clear();
						headerCell.QuickFilteringText = null;
					}
				}
			}
		}

		private void HeaderCell_FilterChanged(object sender, DataGridViewFilterChangedEventArgs e)
		{
			OnFilterChanged(e);
		}

		private void OnFilterChanged(DataGridViewFilterChangedEventArgs e)
		{
			if (FilterChanged != null)
			{
				FilterChanged(this, e);
			}
		}
		#endregion

		#region add column methods

		/// <summary>
		/// Adds a column that maps the Type(s) defined by the inCellValueType
		/// parameter to a simple text box display.
		/// </summary>
		/// <param name="inHeaderText">Name of the column</param>
		/// <param name="inValueType">Type of data of the column</param>
		public int AddColumn(string inHeaderText, Type inValueType)
		{
			return AddColumn(inHeaderText, inValueType, null, null);
		}

		/// <summary>
		/// Adds a column that maps the Type(s) defined by the inCellValueType
		/// parameter to a simple text box display.
		/// </summary>
		/// <param name="inHeaderText">Name of the column</param>
		/// <param name="inValueType">Type of data of the column</param>
		/// <param name="inDefaultNewRowValue">
		/// Default value for the cell which allow to create a new row.
		/// </param>
		public int AddColumn(string inHeaderText, Type inValueType, object inDefaultNewRowValue, object inKey)
		{
			//add a column to the grid
			DataGridViewColumn lColumn = new DataGridViewColumn();

			//set the header name
			lColumn.HeaderCell.Value = inHeaderText;
			lColumn.ReadOnly = true;
			if (allowsThousandsColumnsCount)
			{
				lColumn.FillWeight = 1;
			}

			//create cell template
			DataGridViewTextBoxCell lTemplateCell = new DataGridViewTextBoxCell();

			//specify type
			lTemplateCell.SetValueType(inValueType);
			lTemplateCell.SetDefaultNewRowValue(inDefaultNewRowValue);

			//set cell template of column
			lColumn.CellTemplate = lTemplateCell;

			//set column key
			lColumn.Key = inKey;

			//add column to data grid and returns index
			int lColumnIndex = this.Columns.Add(lColumn);

			return lColumnIndex;
		}

		/// <summary>
		/// Adds a column that can be edited with the IDataGridViewGenericEditingControl instance given in parameter.
		/// </summary>
		/// <param name="inHeaderText">Header text.</param>
		/// <param name="inEditingControlTemplate">Editing control template.</param>
		public virtual int AddEditingColumn(string inHeaderText, IDataGridViewGenericEditingControl inEditingControlTemplate)
		{
			return AddEditingColumn(inHeaderText, inEditingControlTemplate, null);
		}

		public virtual void InsertEditingColumn(int inColumnIndex, string inHeaderText, IDataGridViewGenericEditingControl inEditingControlTemplate)
		{
			InsertEditingColumn(inColumnIndex, inHeaderText, inEditingControlTemplate, null);
		}

		/// <summary>
		/// Adds a column that can be edited with the IDataGridViewGenericEditingControl instance given in parameter.
		/// </summary>
		/// <param name="inHeaderText">Header text.</param>
		/// <param name="inEditingControlTemplate">Editing control template.</param>
		public virtual int AddEditingColumn(string inHeaderText, IDataGridViewGenericEditingControl inEditingControlTemplate, object inKey)
		{
			// The column is inserted at the end, so its index is ColumnCount - 1 afterwards.
			InsertEditingColumn(ColumnCount, inHeaderText, inEditingControlTemplate, inKey);
			return ColumnCount - 1;
		}

		public virtual void InsertEditingColumn(int inColumnIndex, string inHeaderText, IDataGridViewGenericEditingControl inEditingControlTemplate, object inKey)
		{
			// The cell and column types are created through their parameterless constructors; a
			// type without one fails here.
			IDataGridViewEditingCell lCell = inEditingControlTemplate.CellType.GetConstructor(Type.EmptyTypes).Invoke(null) as IDataGridViewEditingCell;
			if(lCell == null)
			{
				throw new Exception("Cell template must implement IDataGridViewEditingCell interface.");
			}
			lCell.SetValueType(inEditingControlTemplate.EditingValueType);
			lCell.SetEditType(inEditingControlTemplate.GetType());
			System.Windows.Forms.DataGridViewColumn lColumn = inEditingControlTemplate.ColumnType.GetConstructor(Type.EmptyTypes).Invoke(null) as System.Windows.Forms.DataGridViewColumn;
			lColumn.HeaderCell.Value = inHeaderText;
			lColumn.ValueType = inEditingControlTemplate.EditingValueType;
			lColumn.CellTemplate = (System.Windows.Forms.DataGridViewCell)lCell;
			IDataGridViewEditingColumn lNewColumn = lColumn as IDataGridViewEditingColumn;
			if(lNewColumn == null)
			{
				throw new Exception("Column must implement IDataGridViewEditingColumn interface.");
			}
			lNewColumn.EditingControlTemplate = inEditingControlTemplate;
			lNewColumn.Key = inKey as object;
			Columns.Insert(inColumnIndex, lColumn);
		}

		/// <summary>
		/// Adds a column that can be edited with the IDataGridViewGenericEditingControl instance given in parameter.
		/// </summary>
		/// <param name="inHeaderText">Header text.</param>
		/// <param name="inEditingControlTemplate">Editing control template.</param>
		/// <param name="inDefaultNewRowValue">
		/// Default value for the cell which allow to create a new row.
		/// </param>
		public int AddEditingColumn(string inHeaderText, IDataGridViewGenericEditingControl inEditingControlTemplate, object inDefaultNewRowValue, object inKey)
		{
			int lColumnIndex = AddEditingColumn(inHeaderText, inEditingControlTemplate, inKey);
			System.Windows.Forms.DataGridViewColumn lColumn = Columns[lColumnIndex];
			IDataGridViewEditingCell lCell = lColumn.CellTemplate as IDataGridViewEditingCell;
			lCell.SetDefaultNewRowValue(inDefaultNewRowValue);
			return lColumnIndex;
		}

		/// <summary>
		/// Adds a column which displays and allows to edit checkboxes.
		/// </summary>
		/// <param name="inHeaderText">Header text.</param>
		/// <param name="inDefaultNewRowValue">
		/// Default value for the cell which allow to create a new row.
		/// </param>
		public int AddCheckableColumn(string inHeaderText, bool inDefaultNewRowValue)
		{
			return AddCheckableColumn(inHeaderText, inDefaultNewRowValue, false);
		}

		/// <summary>
		/// Adds a column which displays and allows to edit checkboxes.
		/// </summary>
		/// <param name="inHeaderText">Header text.</param>
		/// <param name="inDefaultNewRowValue">
		/// Default value for the cell which allow to create a new row.
		/// </param>
		public int AddCheckableColumn(string inHeaderText, bool inDefaultNewRowValue, bool inRadioButton, bool inHeaderCheckBox = false)
		{
			//Add a column containing a checkable cell.
			DataGridViewColumn column = new DataGridViewColumn();
			DataGridViewCheckableCell columnCell;
			if (inRadioButton)
			{
				columnCell = new DataGridViewRadioButtonCell();
				column.HeaderCell.Value = inHeaderText;
			}
			else
			{
				columnCell = new DataGridViewCheckableCell();
				if (inHeaderCheckBox)
				{
					var headerCell = new DataGridViewCheckableHeaderCell();
					// Clicking the header checkbox sets the value of that column in every row.
					headerCell.OnCheckBoxClicked += (b) =>
					{
						foreach (DataGridViewRow row in Rows)
						{
							row.Cells[column.Index].Value = b;
						}
					};

					column.HeaderCell = headerCell;
				}
				else
				{
					column.HeaderCell.Value = inHeaderText;
				}
			}
			//Default values
			columnCell.SetDefaultNewRowValue(inDefaultNewRowValue);
			column.CellTemplate = columnCell;

			//Edit column
			int columnIndex = Columns.Add(column);
			return columnIndex;
		}

		/// <summary>
		/// Adds a column which displays and allows to edit checkboxes with 3 states.
		/// </summary>
		/// <param name="inHeaderText"></param>
		/// <param name="inDefaultNewRowValue"></param>
		/// <returns></returns>
		public int AddThreeStateCheckableColumn(string inHeaderText, CheckState inDefaultNewRowValue)
		{
			//Add a column containing a three state checkable cell.
			DataGridViewColumn column = new DataGridViewColumn();
			DataGridViewThreeStateCheckableCell columnCell;

			column.HeaderCell.Value = inHeaderText;

			columnCell = new DataGridViewThreeStateCheckableCell();

			//Default values
			columnCell.SetDefaultNewRowValue(inDefaultNewRowValue);
			column.CellTemplate = columnCell;

			//Edit column
			int columnIndex = Columns.Add(column);
			return columnIndex;
		}



		/// <summary>
		/// Adds a column which displays button.
		/// </summary>
		/// <param name="inHeaderText">Header text.</param>
		public int AddButtonColumn(string inHeaderText)
		{
			//Add a column containing a button cell.
			DataGridViewColumn column = new DataGridViewColumn();
			column.HeaderCell.Value = inHeaderText;
			DataGridViewButtonCell columnCell = new DataGridViewButtonCell();
			column.CellTemplate = columnCell;

			//Edit column
			int columnIndex = Columns.Add(column);
			return columnIndex;
		}

		/// <summary>
		/// Adds a column which displays images.
		/// </summary>
		/// <param name="inHeaderText">Header text.</param>
		/// <param name="inDefaultNewRowImage">
		/// Default image for the cell which allow to create a new row.
		/// </param>
		public int AddImageColumn(string inHeaderText, System.Drawing.Image inDefaultNewRowImage)
		{
			// A null image is rejected here, so the null check below always passes.
			if (inDefaultNewRowImage == null)
			{
				throw new ArgumentException("inDefaultNewRowImage");
			}

			//Add a column containing a image cell.
			DataGridViewColumn column = new DataGridViewColumn();
			column.HeaderCell.Value = inHeaderText;
			DataGridViewImageCell columnCell = new DataGridViewImageCell();

			//Edit column
			if (inDefaultNewRowImage != null)
			{
				columnCell.SetDefaultNewRowValue(inDefaultNewRowImage);
				column.CellTemplate = columnCell;
			}

			int columnIndex = Columns.Add(column);
			return columnIndex;
		}

		/// <summary>
		/// Adds a column which displays and allows to edit checkboxes with different images.
		/// </summary>
		/// <param name="inHeaderText">Header text.</param>
		/// <param name="inCheckedImage">
		/// Image which is displayed when checkbox checked.
		/// </param>
		/// <param name="inUncheckedImage">
		/// Image which is displayed when checkbox unchecked.
		/// </param>
		/// <param name="inDefaultNewRowValue">
		/// Default value for the cell which allow to create a new row.
		/// </param>
		public int AddCheckableColumn(string inHeaderText, System.Drawing.Image inCheckedImage, System.Drawing.Image inUncheckedImage, bool inDefaultNewRowValue)
		{
			//Add a column containing a image cell.
			DataGridViewColumn column = new DataGridViewColumn();
			column.HeaderCell.Value = inHeaderText;
			DataGridViewCheckableImageCell columnCell = new DataGridViewCheckableImageCell();
			columnCell.CheckedImage = inCheckedImage;
			columnCell.UncheckedImage = inUncheckedImage;
			columnCell.SetDefaultNewRowValue(inDefaultNewRowValue);
			column.CellTemplate = columnCell;

			//Edit column
			int columnIndex = Columns.Add(column);
			return columnIndex;
		}

		#endregion

		#region Add/Insert row methods

		/// <summary>
		/// Adds a row.
		/// </summary>
		/// <param name="inValues">The values of the new row.</param>
		public int AddRow(IList<object> inValues)
		{
			DataGridViewRow newRow = CreateRow(inValues);

			// Add the new row.
			int rowIndex = Rows.Add(newRow);
			return rowIndex;
		}

		/// <summary>
		/// Adds a row at the specified position.
		/// </summary>
		/// <param name="inRowIndex">Position of the new row.</param>
		/// <param name="inValues">The values of the new row.</param>
		public void InsertRow(int inRowIndex, IList<object> inValues)
		{
			DataGridViewRow newRow = CreateRow(inValues);

			// Add the new row.
			Rows.Insert(inRowIndex, newRow);
		}

		/// <summary>
		/// Creates a row.
		/// </summary>
		/// <param name="inValues">The values of the new row.</param>
		protected DataGridViewRow CreateRow(IList<object> inValues)
		{
			// Check the number of values.
			if (Columns.Count != inValues.Count)
			{
				throw new Exception("Invalid number of values.");
			}

			// Get the new row.
			DataGridViewRow row = new DataGridViewRow();

			for (int i = 0; i < inValues.Count; ++i)
			{
				// Get the cell template.
				System.Windows.Forms.DataGridViewCell templateCell = Columns[i].CellTemplate;
				if (templateCell == null)
				{
					throw new Exception("No cell template for editing the column of index " + i.ToString() + ".");
				}

				// Get the value of the new row.
				object value = inValues[i];
				if (value != null && !templateCell.ValueType.IsAssignableFrom(value.GetType()))
				{
					throw new Exception("Values in column of index " + i.ToString() + " must be " + templateCell.ValueType.ToString() + ".");
				}

				// Clone the cell template.
				System.Windows.Forms.DataGridViewCell cell = (System.Windows.Forms.DataGridViewCell)templateCell.Clone();

				// Assign the value to the cell.
				cell.Value = value;

				// Add the new cell to the new row.
				row.Cells.Add(cell);
			}
			return row;
		}

		#endregion

		#region Property methods

		/// <summary>
		/// Adds a column which displays and allows to edit a value of specified type.
		/// </summary>
		/// <param name="inColumnName">Name of the column.</param>
		public int AddEditingColumn(string inColumnName, TX.Properties.PropertyType inPropertyType)
		{
			return AddEditingColumn(inColumnName, inPropertyType, null);
		}

		public int AddEditingColumn(string inColumnName, TX.Properties.PropertyType inPropertyType, object inKey)
		{
			return AddEditingColumn(inColumnName, inPropertyType, null, inKey);
		}

		/// <summary>
		/// Adds a column which displays and allows to edit a value of specified type.
		/// </summary>
		/// <param name="inColumnName">Name of the column.</param>
		public int AddEditingColumn(string inColumnName, TX.Properties.PropertyType inPropertyType, object inDefaultNewRowValue, object inKey)
		{
			int columnIndex = -1;
			if (inPropertyType != null && inPropertyType == TX.Properties.PropertyType.Boolean)
			{
				//Boolean property: checkbox
				DataGridViewColumn lColumn = new DataGridViewColumn();
				lColumn.HeaderCell.Value = inColumnName;
				lColumn.Key = inKey;
				Properties.DataGridViewBooleanPropertyCell lCell = new Properties.DataGridViewBooleanPropertyCell();
				lCell.SetDefaultNewRowValue(inDefaultNewRowValue as TX.Properties.BooleanProperty ?? new TX.Properties.BooleanProperty(false));
				lColumn.CellTemplate = lCell;

				columnIndex = Columns.Add(lColumn);
			}
			else if (inPropertyType != null && inPropertyType == TX.Properties.PropertyType.Color)
			{
				//Color property: color chooser
				DataGridViewColumn lColumn = new DataGridViewColumn();
				lColumn.HeaderCell.Value = inColumnName;
				lColumn.Key = inKey;
				Properties.DataGridViewColorPropertyCell lCell = new Properties.DataGridViewColorPropertyCell();
				lCell.SetDefaultNewRowValue(inDefaultNewRowValue as TX.Properties.ColorWithDescriptionProperty ?? new TX.Properties.ColorWithDescriptionProperty(SX.Drawing.Color.Empty));
				lColumn.CellTemplate = lCell;

				columnIndex = Columns.Add(lColumn);
			}
			else
			{
				//Any property: editing control
				ZalsaNia.Kernel.WX.Properties.IPropertyEditingControlManager lManager = ZalsaNia.Kernel.WX.Properties.PropertyEditingControlManagerStore.SearchControlManager(inPropertyType);
				if (lManager != null)
				{
					//the specialized editing control has been found
					ZalsaNia.Kernel.WX.Properties.IPropertyEditingControl lControl = lManager.MakeEditingControl(inPropertyType, inColumnName, editingCulture, false);
					// Button-type property editors cannot host a text cell editor, so the column
					// uses a button cell that owns the control.
					if (lControl is ZalsaNia.Kernel.WX.Properties.IPropertyButtonEditingControl)
					{
						//if the control is a button, do not use the editing control because it can't be used as DataGridViewTextBoxCell EditingControl
						DataGridViewColumn lColumn = new DataGridViewColumn();
						lColumn.HeaderCell.Value = inColumnName;
						ZalsaNia.Kernel.WX.Properties.DataGridViewButtonPropertyCell lCell = new ZalsaNia.Kernel.WX.Properties.DataGridViewButtonPropertyCell(inPropertyType.MakeDefault().GetType());
						lColumn.CellTemplate = lCell;
						lColumn.Key = inKey;

						lManager.InitializeEditingControl(inPropertyType, inDefaultNewRowValue, lControl);
						lCell.PropertyEditingControl = lControl;

						columnIndex = Columns.Add(lColumn);
					}
					else
					{
						lManager.InitializeEditingControl(inPropertyType, inDefaultNewRowValue, lControl);

						columnIndex = AddEditingColumn(inColumnName, lControl, inKey);
					}
				}
				else
				{
					//default case : text
					columnIndex = AddColumn(inColumnName, typeof(TX.Properties.Property), inDefaultNewRowValue, inKey);
				}
			}

			// When filtering is enabled, the available filter type follows the property type;
			// other types fall back to text filtering. A null property type passes the checks
			// above but fails here.
			if (columnFilteringEnabled)
			{
				DataGridViewFilterCondition lPossibilities;
				switch (inPropertyType.TypeId)
				{
					case TX.Properties.PropertyTypeId.Integer:
					case TX.Properties.PropertyTypeId.LongInteger:
					case TX.Properties.PropertyTypeId.Real:
						lPossibilities = DataGridViewFilterType.Number;
						break;
					case TX.Properties.PropertyTypeId.Boolean:
						lPossibilities = DataGridViewFilterType.Boolean;
						break;
					case TX.Properties.PropertyTypeId.DateTime:
						lPossibilities = DataGridViewFilterType.DateTime;
						break;
					default:
						lPossibilities = DataGridViewFilterType.Text;
						break;
				}

				EnableFiltering(columnIndex, lPossibilities, new SX.Collections.Generic.Set<string>());
			}

			return columnIndex;
		}

		/// <summary>
		/// Adds a column which contains editing control given.
		/// </summary>
		/// <param name="inHeaderText">Header text.</param>
		/// <param name="inPropertyEditingControl">Property editing control.</param>
		private int AddEditingColumn(string inHeaderText, Properties.IPropertyEditingControl inPropertyEditingControl)
		{
			return AddEditingColumn(inHeaderText, inPropertyEditingControl, null);
		}

		/// <summary>
		/// Adds a column which contains editing control given.
		/// </summary>
		/// <param name="inHeaderText">Header text.</param>
		/// <param name="inPropertyEditingControl">Property editing control.</param>
		/// <param name="inKey">Column key.</param>
		private int AddEditingColumn(string inHeaderText, Properties.IPropertyEditingControl inPropertyEditingControl, object inKey)
		{
			if (inPropertyEditingControl == null)
			{
				throw new Exception("Cell editing control must implement IPropertyEditingControl interface.");
			}

			Properties.DynamicPropertyEditingControlCell lCell = new Properties.DynamicPropertyEditingControlCell();
			lCell.SetValueType(inPropertyEditingControl.EditingValueType);
			lCell.PropertyType = inPropertyEditingControl.PropertyType;
			System.Windows.Forms.DataGridViewColumn lColumn = inPropertyEditingControl.ColumnType.GetConstructor(Type.EmptyTypes).Invoke(null) as System.Windows.Forms.DataGridViewColumn;
			if (allowsThousandsColumnsCount)
			{
				lColumn.FillWeight = 1;
			}
			lColumn.HeaderCell.Value = inHeaderText;
			lColumn.ValueType = inPropertyEditingControl.EditingValueType;
			lColumn.CellTemplate = lCell;
			IDataGridViewEditingColumn lNewColumn = lColumn as IDataGridViewEditingColumn;
			if (lNewColumn == null)
			{
				throw new Exception("Column must implement IDataGridViewEditingColumn interface.");
			}
			lNewColumn.Key = inKey;

			lNewColumn.EditingControlTemplate = inPropertyEditingControl;
			return Columns.Add(lColumn);
		}

		#endregion

		#region FillBufferRow/AddBufferRow methods

		/// <summary>
		/// Adds a row.
		/// </summary>
		/// <param name="inRow">New row.</param>
		public int AddRow(TX.Properties.PropertyList inRow)
		{
			// Get the values.
			SX.Collections.Generic.List<object> values = new SX.Collections.Generic.List<object>(inRow.Count);
			foreach (TX.Properties.Property property in inRow)
			{
				values.Add(property);
			}

			// Add the row.
			return AddRow(values);
		}

		public void FillBufferRow(TX.Properties.PropertyList inData)
		{
			// The buffer capacity is a hint only; values are added to any buffer that already
			// exists.
			EnsureRowExists(inData.Count); //because expected count can change when modifying the datagrid template
			foreach (TX.Properties.Property property in inData)
			{
				bufferRow.Add(property);
			}
		}

		public void FillBufferRow(TX.Properties.Property inData)
		{
			EnsureRowExists(1);
			bufferRow.Add(inData);
		}

		/// <summary>
		/// Ensures that the current row exists in bufferRow.
		/// If not, a new row is created with a predefined capacity.
		/// </summary>
		/// <param name="inCapacity"></param>
		public void EnsureRowExists(int inCapacity)
		{
			if (bufferRow == null)
			{
				bufferRow = new SX.Collections.Generic.List<object>(inCapacity);
			}
		}

		/// <summary>
		/// Pushes the row in the bufferRow to the DataGridView.
		/// Resets the bufferRow.
		/// </summary>
		public void AddBufferRow()
		{
			// Pushes the buffered values as a new row and clears the buffer. The buffer must hold
			// exactly one value per column or CreateRow throws.
			AddRow(bufferRow);
			bufferRow = null;
		}

		#endregion


		/// <summary>
		/// Returns an instance of IDataGridViewGenericEditingControl to edit the specified cell.
		/// </summary>
		/// <param name="inCell">Cell to edit.</param>
		public virtual IDataGridViewGenericEditingControl GetEditingControlTemplate(IDataGridViewEditingCell inCell)
		{
			System.Windows.Forms.DataGridViewCell cell = inCell as System.Windows.Forms.DataGridViewCell;
			if (cell == null)
			{
				return null;
			}
			// A template on the cell wins over the column template; the result is null when
			// neither has one.
			if (inCell.EditingControlTemplate != null)
			{
				return inCell.EditingControlTemplate;
			}
			IDataGridViewEditingColumn column = Columns[cell.ColumnIndex] as IDataGridViewEditingColumn;

			if (column != null && column.EditingControlTemplate != null)
			{
				return column.EditingControlTemplate;
			}

			return null;
		}

		// https://stackoverflow.com/questions/44103445/c-sharp-wpf-datagrid-arrow-keys-navigation-when-edit-is-still-possible
		/// <summary>
		/// Gets the caret position and the content length of the editing control, when no text is selected.
		/// </summary>
		/// <param name="outCaretPosition"></param>
		/// <param name="outContentLength"></param>
		/// <returns></returns>
		private bool GetCaretPosition(out int outCaretPosition, out int outContentLength)
		{
			// Both outputs stay at -1 and the method returns false when the editor has no single
			// caret, that is, when text is selected or the editor is neither a combo box nor a
			// text box.
			outCaretPosition = -1;
			outContentLength = -1;

			System.Windows.Forms.ComboBox lControl = null;

			var lCombo = EditingControl as IComboBoxOwner;
			if(lCombo != null)
			{
				lControl = lCombo.ComboBox;
			}
			else
			{
				lControl = EditingControl as System.Windows.Forms.ComboBox;
			}

			// Case when a ComboBox has the focus: If there is a selected text, it returns false and I assume in this case we should always exit the edit control
			// If you don't enter in this case, then, the GetCaretPosition() will fail
			if (lControl != null && lControl.SelectionLength == 0)
			{
				outCaretPosition = lControl.SelectionStart;
				outContentLength = lControl.Text.Length;
				return true;
			}

			System.Windows.Forms.TextBox lTextBox = EditingControl as System.Windows.Forms.TextBox;
			if (lTextBox != null && lTextBox.SelectionLength == 0)
			{
				outCaretPosition = lTextBox.SelectionStart;
				outContentLength = lTextBox.Text.Length;
				return true;
			}


			return false;
		}

		// https://social.msdn.microsoft.com/Forums/vstudio/en-US/0abda6fe-5a09-49fc-a804-fd1186a9ecff/processcmdkey-keys-not-being-sent-to-editing-control?forum=winformsdesigner
		/// <summary>
		/// Processes the messages sent to the dataGrid view.
		/// </summary>
		/// <remarks>
		/// It's important to manage correctly the <see cref="Keys.Up"/> key to handle the position of the mouse in the combobox.
		/// </remarks>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// The help key is checked before any editing navigation, so it works in every state.
			if (Tools.ProcessCmdKeyForHelp(this, ref msg, keyData))
			{
				return true;
			}
			if (EditingControl != null)
			{
				if (QuickEditMode)
				{
					int lCaretPosition;
					int lContentLength;
					// The return value is ignored; when no caret can be read both outputs stay at
					// -1, so Left moves out of the cell (-1 <= 0) while Right does not move out.
					GetCaretPosition(out lCaretPosition, out lContentLength);

					// https://stackoverflow.com/questions/44103445/c-sharp-wpf-datagrid-arrow-keys-navigation-when-edit-is-still-possible
					if (msg.WParam == new IntPtr((int)Keys.Tab))
					{
						// In quick edit mode Tab and Shift+Tab move horizontally between cells,
						// and Enter and Shift+Enter move vertically.
						if (ProcessKeyMoveInEditing((ModifierKeys == Keys.Shift ? ArrowDirection.Left : ArrowDirection.Right)))
						{
							return true;
						}
					}
					else if (msg.WParam == new IntPtr((int)Keys.Enter))
					{
						if (ProcessKeyMoveInEditing((ModifierKeys == Keys.Shift ? ArrowDirection.Up : ArrowDirection.Down)))
						{
							return true;
						}
					}
					else if (msg.WParam == new IntPtr((int)Keys.Left))
					{
						if (lCaretPosition <= 0)
						{
							if (ProcessKeyMoveInEditing(ArrowDirection.Left))
							{
								return true;
							}
						}
					}
					else if (msg.WParam == new IntPtr((int)Keys.Right))
					{
						if (lCaretPosition == lContentLength)
						{
							if (ProcessKeyMoveInEditing(ArrowDirection.Right))
							{
								return true;
							}
						}
					}
					else if (msg.WParam == new IntPtr((int)Keys.Up))
					{
						if (ProcessKeyMoveInEditing(ArrowDirection.Up))
						{
							return true;
						}
					}
					else if (msg.WParam == new IntPtr((int)Keys.Down))
					{
						if (ProcessKeyMoveInEditing(ArrowDirection.Down))
						{
							return true;
						}
					}
				}

				if (msg.WParam == new IntPtr((int)System.Windows.Forms.Keys.Escape))
				{
					// Escape commits the edit in a ComboBox editor but cancels it in other
					// editors.
					if (EditingControl is System.Windows.Forms.ComboBox)
					{
						return EndEdit();
					}
					return CancelEdit();
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Leaves edit mode and starts editing the next visible cell in the given direction. The
		/// method returns false only when the edit cannot be committed or there is no current cell;
		/// otherwise it returns true even when no cell could be reached.
		/// </summary>
		internal bool ProcessKeyMoveInEditing(ArrowDirection inDirection)
		{
			// We need to verify that the user can exit the edit mode:
			if (!EndEdit())
			{
				return false;
			}

			// A crash (ArgumentOutOfRangeException) may occur when clicking twice on a cell.
			if (CurrentCell == null)
			{
				return false;
			}
			int lRowIndex = this.CurrentCell.RowIndex;
			int lColumnIndex = this.CurrentCell.ColumnIndex;
			// Idle processing is raised after the edit ends and before the next cell is chosen, so
			// idle handlers run first.
			System.Windows.Forms.Application.RaiseIdle(EventArgs.Empty);
			switch (inDirection)
			{
				case ArrowDirection.Down:
					lRowIndex++;
					while (lRowIndex < RowCount)
					{
						var lCell = Rows[lRowIndex].Cells[lColumnIndex];
						if (lCell.Visible)
						{
							EditCell(lCell);
							break;
						}
						else
						{
							lRowIndex++;
						}
					}
					break;
				case ArrowDirection.Up:
					lRowIndex--;
					while (lRowIndex >= 0)
					{
						var lCell = Rows[lRowIndex].Cells[lColumnIndex];
						if (lCell.Visible)
						{
							EditCell(lCell);
							break;
						}
						else
						{
							lRowIndex--;
						}
					}
					break;
				case ArrowDirection.Left:
					lColumnIndex--;
					// Moving left from the first column wraps to the last column of the previous
					// visible row.
					if (lColumnIndex == -1)
					{
						//Seeks for the upper cell on the right.
						lRowIndex--;
						while (lRowIndex >= 0)
						{
							var lCell = Rows[lRowIndex].Cells[ColumnCount - 1];
							if (lCell.Visible)
							{
								EditCell(lCell);
								break;
							}
							else
							{
								lRowIndex--;
							}
						}
					}
					else
					{
						while (lColumnIndex >= 0)
						{
							var lCell = Rows[lRowIndex].Cells[lColumnIndex];
							if (lCell.Visible)
							{
								EditCell(lCell);
								break;
							}
							else
							{
								lColumnIndex--;
							}
						}
					}
					break;
				case ArrowDirection.Right:
					lColumnIndex++;
					// Moving right past the last column wraps to the first column of the next
					// visible row.
					if (lColumnIndex == ColumnCount)
					{
						//Seeks for the lower cell on the left.
						lRowIndex++;
						while (lRowIndex < RowCount)
						{
							var lCell = Rows[lRowIndex].Cells[0];
							if (lCell.Visible)
							{
								EditCell(lCell);
								break;
							}
							else
							{
								lRowIndex++;
							}
						}
					}
					else
					{
						while (lColumnIndex < ColumnCount)
						{
							var lCell = Rows[lRowIndex].Cells[lColumnIndex];
							if (lCell.Visible)
							{
								EditCell(lCell);
								break;
							}
							else
							{
								lColumnIndex++;
							}
						}
					}
					break;
			}

			return true;
		}

		/// <summary>
		/// Makes the cell current and starts editing it. In the first column of a DataGridTreeView
		/// the tree label editor is opened instead of the cell editor.
		/// </summary>
		private void EditCell(System.Windows.Forms.DataGridViewCell inCell)
		{
			inCell.Selected = true;

			try
			{
				// Setting CurrentCell can throw InvalidOperationException, for example when the
				// previous cell refuses to be left; the move is then abandoned.
				CurrentCell = inCell;
			}
			catch (InvalidOperationException)
			{
				//this is by convention
				return;
			}

			DataGridTreeView treeView = Parent as DataGridTreeView;
			if (treeView != null && inCell.ColumnIndex == 0)
			{
				DataGridTreeRow dataGridTreeRow = inCell.OwningRow as DataGridTreeRow;
				if (dataGridTreeRow == null)
				{
					return;
				}
				treeView.TreeView.Focus();
				treeView.SelectedNode = dataGridTreeRow.DataGridTreeNode;
				treeView.TreeView.StartLabelEdit();
			}
			else
			{
				//Begins edition in a new cell.
				BeginEdit(true);
			}
		}

		/// <summary>
		/// Processes the message dispatched by the application loop.
		/// </summary>
		public override bool PreProcessMessage(ref Message msg)
		{
			Dialogs.Dialog dialog;

			// Only key-down messages for this control's own window are handled, and only when
			// there is a current cell.
			if (msg.HWnd == Handle && msg.Msg == Win32.User32.WM_KEYDOWN && CurrentCell != null)
			{
				if (CurrentCell.ReadOnly)
				{
					// On a read-only cell, Enter accepts the surrounding dialog and is always
					// consumed, even without a dialog.
					if (msg.WParam == new IntPtr((int)System.Windows.Forms.Keys.Enter))
					{
						dialog = Dialog;
						if (dialog != null)
						{
							dialog.NotifyAccept();
						}
						return true;
					}
				}
				else
				{
					if (!CurrentCell.IsInEditMode)
					{
						if (msg.WParam == new IntPtr((int)System.Windows.Forms.Keys.Space))
						{
							//Looks if 'Space' key switches the current set of selected cells.
							var lCells = new SX.Collections.Generic.List<IDataGridViewCheckableCell>();
							// Space toggles every selected checkable cell to the opposite of the
							// current cell's state. If any selected cell is not checkable the
							// whole toggle is dropped; read-only checkable cells are skipped.
							var lNewChecked = false;
							foreach (System.Windows.Forms.DataGridViewCell lCell in SelectedCells)
							{
								var lCheckableCell = lCell as IDataGridViewCheckableCell;
								if (lCheckableCell != null)
								{
									if (!lCell.ReadOnly)
									{
										lCells.Add(lCheckableCell);
										if (ReferenceEquals(lCheckableCell, CurrentCell))
										{
											lNewChecked = lCheckableCell.Checked;
										}
									}
								}
								else
								{
									lCells.Clear();
									break;
								}
							}
							if (lCells.Count > 0)
							{
								foreach (var lCell in lCells)
								{
									lCell.Checked = !lNewChecked;
								}
								return true;
							}
						}
						else if (EmptiesCellsOnDelKey && msg.WParam == new IntPtr((int)System.Windows.Forms.Keys.Delete))
						{
							foreach (System.Windows.Forms.DataGridViewCell lCell in this.SelectedCells)
							{
								if (!lCell.ReadOnly)
								{
									lCell.Value = null;
								}
							}
							return true;
						}
						else
						{
							var key = (System.Windows.Forms.Keys)(int)msg.WParam;
							// Function keys go to the default handling and never start editing.
							if (key >= Keys.F1 && key <= Keys.F24)
							{
								return base.PreProcessMessage(ref msg);
							}
						}
						//Even if we are not in the cell, the arrow, del and escape keys must not start the edition.
						if (msg.WParam != new IntPtr((int)System.Windows.Forms.Keys.Delete) &&
							msg.WParam != new IntPtr((int)System.Windows.Forms.Keys.Tab) &&
							msg.WParam != new IntPtr((int)System.Windows.Forms.Keys.Escape) &&
							msg.WParam != new IntPtr((int)System.Windows.Forms.Keys.Left) &&
							msg.WParam != new IntPtr((int)System.Windows.Forms.Keys.Right) &&
							msg.WParam != new IntPtr((int)System.Windows.Forms.Keys.Up) &&
							msg.WParam != new IntPtr((int)System.Windows.Forms.Keys.Down) &&
							msg.WParam != new IntPtr((int)System.Windows.Forms.Keys.ShiftKey) &&
							(ModifierKeys & Keys.Control) == 0 && (ModifierKeys & Keys.Alt) == 0)
						{
							// Any other plain key starts editing; Ctrl and Alt combinations,
							// navigation keys, Delete, Tab, Escape and Shift alone do not.
							if (!BeginEdit(true))
							{
								//Some cells decide late that edition is not possible.
								//In this case, the key processing is obviously canceled.
								return true;
							}
							else
							{
								// Enter only opens the editor and is then consumed, so it does not
								// also move to another row.
								if (msg.WParam == new IntPtr((int)System.Windows.Forms.Keys.Enter))
								{
									return true;
								}

								//Converts the keyboard state in a real character.
								var lKey = (System.Windows.Forms.Keys)(int)msg.WParam;
								// With Caps Lock on, numeric keypad keys are mapped to the digit
								// row keys before character translation, so the digit is not lost.
								if ((int)Win32.User32.GetKeyState((int)Keys.CapsLock) != 0 && lKey >= Keys.NumPad0 && lKey <= Keys.NumPad9)
								{
									//Ensures that key number is not dismissed when CapsLock is activated.
									lKey = (Keys)((int)Keys.D0 + (lKey - Keys.NumPad0));
								}
								var lKeyboardState = new System.Text.StringBuilder(2);
								uint lVirtualkeyValue = (uint)lKey;
								uint lScanLinecode = (uint)0;
								byte[] lKeyState = Win32.Tools.GetKeyState(Keys.None);
								// The virtual key is translated with the current keyboard state
								// and resent as a character, so the first keystroke reaches the
								// newly opened editor. Only a single-character translation is
								// resent.
								int lResult = Win32.User32.ToAscii(lVirtualkeyValue, lScanLinecode, lKeyState, lKeyboardState, 0);
								if (lResult == 1 && lKeyboardState.Length > 0)
								{
									//Sends a fake character as a key code to start the edition.
									string lChar = lKeyboardState[0].ToString();
									try
									{
										System.Windows.Forms.SendKeys.Send(lChar);
									}
									catch
									{
									}
									return true;
								}
							}
						}
					}
				}
			}

			return base.PreProcessMessage(ref msg);
		}

		protected override bool ProcessKeyPreview(ref Message m)
		{
			if (m.Msg == Win32.User32.WM_KEYDOWN && this.EditingControl != null)
			{
				if (!QuickEditMode)
				{
					// Outside quick edit mode, arrows, Home and End are left to the editor for
					// caret movement.
					if (m.WParam == new IntPtr((int)Keys.Left) ||
						m.WParam == new IntPtr((int)Keys.Right) ||
						m.WParam == new IntPtr((int)Keys.Up) ||
						m.WParam == new IntPtr((int)Keys.Down) ||
						m.WParam == new IntPtr((int)Keys.Home) ||
						m.WParam == new IntPtr((int)Keys.End))
					{
						return false;
					}
				}
				else if (m.WParam == new IntPtr((int)Keys.Left) ||
						m.WParam == new IntPtr((int)Keys.Right))
				{
					int lCaretPosition;
					int lContentLength;
					// In quick edit mode Left and Right go to the grid only at the edges of the
					// text; if the caret cannot be read they stay with the editor.
					if (GetCaretPosition(out lCaretPosition, out lContentLength))
					{
						if (m.WParam == new IntPtr((int)Keys.Left))
						{
							if (lCaretPosition > 0)
							{
								//Caret is not at the start. Left key moves in the text.
								return false;
							}
						}
						else if (m.WParam == new IntPtr((int)Keys.Right))
						{
							// Right stays with the editor while the caret is before the end; at
							// the end it moves to the next cell.
							if (lCaretPosition >= 0 && lCaretPosition < lContentLength)
							{
								//Caret is not at the end. Right key moves in the text.
								return false;
							}
						}
					}
					else
					{
						return false;
					}
				}
				else if (m.WParam == new IntPtr((int)Keys.Escape))
				{
					return false;
				}
				else if (m.WParam == new IntPtr((int)Keys.Up) || m.WParam == new IntPtr((int)Keys.Down))
				{
					return false;
				}
				else if (m.WParam == new IntPtr((int)Keys.Enter))
				{
					//A user trying to activate the 'Enter' key action should move from row to row.
					return false;
				}
			}
			//Calls Control.ProcessKeyPreview method which also calls the own form method
			return base.ProcessKeyPreview(ref m);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			Keys lKey = keyData & Keys.KeyCode;
			if (lKey == Keys.Tab)
			{
				if (this.EditingControl != null)
				{
					// Add to prevent the loose of focus when changing the focus using the tab key while the cell is in edition.
					this.EditingControl.Focus();
				}
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void WndProc(ref Message msg)
		{
			if (msg.Msg == WM_MOUSEMOVE)
			{
				//Fires an event when the mouse button is still pressed while the cursor is the split cursor (';' shape).
				if (this.Cursor == System.Windows.Forms.Cursors.SizeWE &&
					System.Windows.Forms.Control.MouseButtons == MouseButtons.Left)
				{
					//Moves the event on the mouse position.
					Point lCursorClient = this.PointToClient(System.Windows.Forms.Cursor.Position);
					MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 0, lCursorClient.X, lCursorClient.Y, 0);
					this.OnResizingColumn(e);
				}
			}
			else if (msg.Msg == WM_PRINTCLIENT)
			{
				//Print client requests are ignored.
				return;
			}
			else
			{
				//Need to patch the keyboard arrows behavior when using the datagridview in the data grid tree view
				DataGridTreeView ancestor = Tools.SearchControlParentFromType<DataGridTreeView>(this) as DataGridTreeView;
				if (ancestor != null)
				{
					// Inside a DataGridTreeView in cell select mode, the arrows at the tree column
					// are forwarded to the tree view.
					if (ancestor.DataGridView.SelectionMode != DataGridViewSelectionMode.FullRowSelect)
					{
						if (msg.Msg == Win32.User32.WM_KEYDOWN)
						{
							if (msg.WParam == new IntPtr((int)Keys.Left))
							{
								int lColumnIndex = CurrentCell.ColumnIndex;
								while(lColumnIndex > 1 && !Rows[CurrentCell.RowIndex].Cells[lColumnIndex - 1].Visible)
								{
									lColumnIndex--;
								}

								// Left is forwarded when the only cells left of the current one
								// are hidden, down to column 1, so focus moves into the tree.
								if(lColumnIndex == 1)
								{
									Win32.User32.SendMessage(ancestor.Handle, msg.Msg, msg.WParam, msg.LParam);
									return;
								}
							}
							else if (msg.WParam == new IntPtr((int)Keys.Up) || msg.WParam == new IntPtr((int)Keys.Down))
							{
								// Up and Down in column 0 are sent to the tree view so tree
								// navigation stays in step with the rows.
								if (CurrentCell.ColumnIndex == 0)
								{
									Win32.User32.SendMessage(ancestor.TreeView.Handle, msg.Msg, msg.WParam, msg.LParam);
									return;
								}
							}
						}
					}
				}
			}

			base.WndProc(ref msg);
		}

		internal void SuspendPainting()
		{
			System.Threading.Interlocked.Increment(ref suspendPaintingCount);
		}

		internal void ResumePainting()
		{
			// The counter is volatile and changed with Interlocked, so every SuspendPainting must
			// be paired with exactly one ResumePainting; an extra resume drives it below zero and
			// throws.
			int lCallsLeft = System.Threading.Interlocked.Decrement(ref suspendPaintingCount);
			if (lCallsLeft < 0)
			{
				throw new Exception("DataGridView.ResumePainting called more times than DataGridView.SuspendPainting.");
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (suspendPaintingCount > 0)
			{
				// While painting is suspended the paint request is dropped but the control
				// re-invalidates itself, so the skipped frame is painted again once ResumePainting
				// brings the counter back to zero.
				this.Invalidate();
				return;
			}

			//Paints
			base.OnPaint(e);

			// The background text is drawn after the base paint, on idle or directly; while a draw
			// is pending no new one is scheduled, so the Idle handler is subscribed at most once
			// per pending update.
			if (needsBackgroundUpdate)
			{
				return;
			}

			if (!string.IsNullOrEmpty(backgroundText))
			{
				if (!backgroundTextOnlyWhenNoRows || RowCount == 0)
				{
					needsBackgroundUpdate = true;
					// Inside a DialogBox the text is drawn at once instead of waiting for the
					// application idle event.
					if (Dialog is ZalsaNia.Kernel.WX.Dialogs.DialogBox)
					{
						BackgroundUpdate_Idle(this, EventArgs.Empty);
					}
					else
					{
						System.Windows.Forms.Application.Idle += BackgroundUpdate_Idle;
					}
				}
			}
		}
		private bool needsBackgroundUpdate = false;

		private void BackgroundUpdate_Idle(object sender, EventArgs e)
		{
			// The handler unsubscribes first so it runs once per scheduled update even if it
			// returns early below.
			System.Windows.Forms.Application.Idle -= BackgroundUpdate_Idle;

			//The control may have been disposed before the idle event.
			if (IsDisposed)
			{
				needsBackgroundUpdate = false;
				return;
			}

			if (!string.IsNullOrEmpty(backgroundText))
			{
				if (!backgroundTextOnlyWhenNoRows || RowCount == 0)
				{
					// Horizontal start of the text: 5 pixels in, pushed past the first column when
					// OffsetsBackgroundText is set, or set to the row header width when row
					// headers are shown. For example, with a first column 120 wide and the offset
					// on, the text starts at x = 125.
					int lX = 5;
					if (offsetsBackgroundText && ColumnCount > 0)
					{
						Rectangle lBounds = GetColumnDisplayRectangle(0, false);
						lX += lBounds.Width;
					}
					else if (RowHeadersVisible)
					{
						lX = RowHeadersWidth;
					}

					// Vertical start: 5 pixels below the last visible row, or below the column
					// headers when no row is visible. For example, headers 22 high and no rows
					// give y = 27.
					int lY = 5;
					int lLastRow = -1;
					for (int i = RowCount - 1; i >= 0; i--)
					{
						if (Rows[i].Visible)
						{
							lLastRow = i;
							break;
						}
					}
					if (lLastRow > -1)
					{
						Rectangle lBounds = GetRowDisplayRectangle(lLastRow, false);
						// An empty display rectangle means the last row is scrolled out of view,
						// so the text is pushed to the control height and the next check skips
						// drawing.
						lY += lBounds.IsEmpty ? Height : lBounds.Bottom;
					}
					else if (ColumnCount > 0 && ColumnHeadersVisible)
					{
						lY += ColumnHeadersHeight;
					}

					using (Graphics lGraphics = CreateGraphics())
					{
						SizeF lTextSize = lGraphics.MeasureString(backgroundText, Font);
						// The text is drawn only when it fits completely above the bottom edge of
						// the control.
						if (lY + lTextSize.Height < Height)
						{
							System.Drawing.Color lForeColor = Drawing.Colors.DialogTextColor;

							if (!backgroundTextColor.IsEmpty)
							{
								using (Brush lBrush = new SolidBrush(backgroundTextColor))
								{
									lGraphics.FillRectangle(lBrush, lX - 5, lY, lTextSize.Width, lTextSize.Height);
								}

								// Text colour follows the fill: a bright green fill with low red
								// and blue gets black text, any other fill whose R+G+B is at most
								// 383 gets white text, and brighter fills keep the dialog text
								// colour. For example, (255,0,0) sums to 255 and gets white, while
								// (200,200,200) sums to 600 and keeps the default.
								if (backgroundTextColor.G > 200 && backgroundTextColor.R <= 128 && backgroundTextColor.B <= 128)
								{
									lForeColor = System.Drawing.Color.Black;
								}
								else if (backgroundTextColor.R + backgroundTextColor.G + backgroundTextColor.B <= 128 + 128 + 127)
								{
									lForeColor = System.Drawing.Color.White;
								}
							}
							else
							{
								using (Brush backBrush = new SolidBrush(BackgroundColor))
								{
									lGraphics.FillRectangle(backBrush, lX, lY, lTextSize.Width, lTextSize.Height);
								}
							}

							// The drawing width is at least the scroll range, so long text is not
							// clipped at the visible width.
							TextRenderer.DrawText(lGraphics, backgroundText, Font,
													new Rectangle(new Point(lX, lY), new Size(Math.Max(HorizontalScrollBar.Maximum, this.Width), (int)lTextSize.Height)),
													lForeColor, TextFormatFlags.PreserveGraphicsClipping);
						}
					}
				}
			}

			needsBackgroundUpdate = false;
		}

		internal virtual void OnResizingColumn(MouseEventArgs e)
		{
			if (ResizingColumn != null)
			{
				ResizingColumn(this, e);
			}
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			UpdateCurrentError();
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			OnIsEditedChanged(EventArgs.Empty);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			OnIsEditedChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the IsShown property has changed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the IsShown property has changed.")]
		public event EventHandler IsShownChanged;

		/// <summary>
		/// Gets or sets whether the control is displayed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether the control is displayed."), DefaultValue(true)]
		public bool IsShown
		{
			get
			{
				return isShown;
			}
			set
			{
				if (isShown == value)
				{
					return;
				}
				isShown = value;
				if (IsDesigned)
				{
					return;
				}
				// While designed, only the field changes; the control's real visibility and the
				// event are left untouched.
				base.Visible = value;
				OnIsShownChanged(EventArgs.Empty);
			}
		}

		protected virtual void OnIsShownChanged(EventArgs e)
		{
			if (IsShownChanged != null)
			{
				IsShownChanged(this, e);
			}
		}

		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
		{
			base.OnColumnAdded(e);

			if (IsDesigned)
			{
				return;
			}

			UpdateCurrentError();
		}

		protected override void OnColumnRemoved(DataGridViewColumnEventArgs e)
		{
			base.OnColumnRemoved(e);

			if (IsDesigned)
			{
				return;
			}

			UpdateCurrentError();
		}

		protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
		{
			base.OnRowsAdded(e);
			if (IsDesigned)
			{
				return;
			}
			UpdateCellHeaders();
			UpdateCurrentError();
		}

		protected override void OnRowsRemoved(DataGridViewRowsRemovedEventArgs e)
		{
			base.OnRowsRemoved(e);

			if (IsDesigned)
			{
				return;
			}

			UpdateCellHeaders();
			UpdateCurrentError();
		}

		protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
		{
			base.OnCellValueChanged(e);

			if (IsDesigned)
			{
				return;
			}

			// Column -1 is skipped, so UpdateCellHeader is never given a negative index.
			if (e.ColumnIndex == -1)
			{
				// This happens for instance when the focus is lost on a cell in edit mode and the edited value has changed,
				// for instance due to a typo.
				return;
			}

			UpdateCellHeader(e.ColumnIndex);
			UpdateCurrentError();
		}

		private void UpdateCellHeader(int inColumnIndex)
		{
			var headerCell = Columns[inColumnIndex].HeaderCell as DataGridViewCheckableHeaderCell;
			if (headerCell != null)
			{
				headerCell.Update();
			}
		}

		private void UpdateCellHeaders()
		{
			foreach (System.Windows.Forms.DataGridViewColumn column in Columns)
			{
				var headerCell = column.HeaderCell as DataGridViewCheckableHeaderCell;
				if (headerCell != null)
				{
					headerCell.Update();
				}
			}
		}

		// override to prevent default cell action (except for context menu as it should select the cell on right click...)
		protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
		{
			bool shouldCancelBaseOnCellMouseDown = false;

			// DO NOT select a cell while editing another one
			if ((e.Button == MouseButtons.Left) && (Control.ModifierKeys == 0) && (SelectedCells.Count > 0) && (e.RowIndex >= 0))
			{
				foreach (System.Windows.Forms.DataGridViewCell selectedCell in SelectedCells)
				{
					if ((selectedCell.RowIndex == e.RowIndex) && (selectedCell.ColumnIndex == e.ColumnIndex))
					{
						shouldCancelBaseOnCellMouseDown = true;
						break;
					}
				}
			}

			// noCellDown records whether the base handler was skipped; OnCellMouseUp then replays
			// the mouse-down.
			noCellDown = true;
			if (!shouldCancelBaseOnCellMouseDown)
			{
				base.OnCellMouseDown(e);
				noCellDown = false;
			}

			//needed to make possible to start an edition from a DatagridView when bound to another and editable DatagridView using that fonctionality
			BeforeEditingInCellMouseDown();

			if ((e.ColumnIndex >= 0) && (e.ColumnIndex < ColumnCount)
				 && (e.RowIndex >= 0) && (e.RowIndex < RowCount))
			{
				cellDown = Rows[e.RowIndex].Cells[e.ColumnIndex];
			}
			else
			{
				cellDown = null;
			}

			if (e.Button == MouseButtons.Left)
			{
				if (cellDown != null && !cellDown.ReadOnly)
				{
					// Combo cells in quick edit mode, image cells and colour cells open their
					// editor on the first click, and a combo box drops down at once.
					if ((cellDown is DataGridViewComboBoxCell && QuickEditMode) ||
						cellDown is DataGridViewImageCell ||
						cellDown is Properties.DataGridViewColorPropertyCell)
					{
						EditCell(cellDown);
						// this codes launches combobox... check for each combobox cells
						var lEditingControl = EditingControl as ComboBox;
						if (lEditingControl != null)
						{
							lEditingControl.DroppedDown = true;
						}
					}
					if (QuickEditMode)
					{
						var lEditingCell = cellDown as IDataGridViewEditingCell;
						if (lEditingCell != null)
						{
							var lCombo = GetEditingControlTemplate(lEditingCell) as IComboBoxOwner;
							if (lCombo != null)
							{
								this.EditCell(cellDown);
								var lEditingControlOwner = EditingControl as IComboBoxOwner;
								if (lEditingControlOwner != null)
								{
									ComboBox lComboBox = lEditingControlOwner.ComboBox;
									// The dropdown opens only when the combo box has items.
									if (lComboBox != null && lComboBox.Items.Count > 0)
									{
										lEditingControlOwner.ComboBox.DroppedDown = true;
									}
								}
							}
						}
					}
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				// A right click selects the clicked row or cell first, unless it is already
				// selected, so the context menu acts on it.
				if (SelectionMode == DataGridViewSelectionMode.FullRowSelect)
				{
					if (e.RowIndex >= 0 && e.RowIndex < RowCount)
					{
						var currentRow = Rows[e.RowIndex];
						if (!currentRow.Selected)
						{
							ClearSelection();
							currentRow.Selected = true;
						}
					}
				}
				else if (SelectionMode == DataGridViewSelectionMode.CellSelect)
				{
					if (e.RowIndex >= 0 && e.RowIndex < RowCount && e.ColumnIndex >= 0 && e.ColumnIndex < ColumnCount)
					{
						var currentCell = Rows[e.RowIndex].Cells[e.ColumnIndex];
						if (!currentCell.Selected)
						{
							ClearSelection();
							currentCell.Selected = true;
						}
					}
				}
			}
		}

		//needed to make possible to start an edition from a DatagridView when bound to another and editable DatagridView using that fonctionality
		internal virtual void BeforeEditingInCellMouseDown()
		{
		}

		/// <summary>
		/// Called when a mouse button is released over the <see cref="DataGridView"/>.
		/// </summary>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);

			DataGridView.HitTestInfo lHitInfo = HitTest(e.X, e.Y);
			if (lHitInfo.RowIndex == -1 && UnselectRowsOnEmptyAreaClick)
			{
				ClearSelection();
			}
		}

		protected override void OnCellMouseUp(DataGridViewCellMouseEventArgs e)
		{
			if (cellDown != null)
			{
				// Both the row and the column must differ for this early exit; a release in the
				// same row or the same column continues below.
				if (e.RowIndex != cellDown.RowIndex && e.ColumnIndex != cellDown.ColumnIndex)
				{
					base.OnCellMouseUp(e);
					cellDown = null;
					return;
				}

				cellDown = null;

				//Need to handle clicking on a header combobox
				//if event didn't occur within the combobox header control, call base
				if (noCellDown)
				{
					// The mouse-down skipped in OnCellMouseDown is replayed here on release.
					base.OnCellMouseDown(e);
				}
			}
			base.OnCellMouseUp(e);

			if (e.Button != System.Windows.Forms.MouseButtons.Left)
			{
				return;
			}

			if (CurrentCell == null)
			{
				return;
			}
			if (e.ColumnIndex == CurrentCell.ColumnIndex && e.RowIndex == CurrentCell.RowIndex)
			{
				// A plain click releasing on the current checkable cell toggles it.
				// CellCheckChanging can cancel the toggle, and Ctrl or Shift clicks only change
				// the selection.
				if ((Control.ModifierKeys & System.Windows.Forms.Keys.Control) == 0 && (Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == 0)
				{
					var lCurrentCell = CurrentCell as IDataGridViewCheckableCell;
					if (lCurrentCell != null)
					{
						if (!CurrentCell.ReadOnly)
						{
							DataGridViewCellCancelEventArgs lEvent = new DataGridViewCellCancelEventArgs(CurrentCell.ColumnIndex, CurrentCell.RowIndex);
							OnCellCheckedChanging(lEvent);

							//Automatically reacts to a click on a checkbox.
							if (lEvent.Cancel)
							{
								return;
							}
							lCurrentCell.Checked = !lCurrentCell.Checked;
						}
					}
				}
			}
		}

		public virtual void OnCellCheckedChanging(DataGridViewCellCancelEventArgs e)
		{
			if (CellCheckChanging != null)
			{
				CellCheckChanging(this, e);
			}
		}

		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			// Checkable cells never enter edit mode; they are toggled directly by click or Space.
			if (CurrentCell is IDataGridViewCheckableCell)
			{
				e.Cancel = true;
			}
			base.OnCellBeginEdit(e);
		}

		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			base.OnCellEndEdit(e);

			// Set the current cell at the first visible cell.
			if (AllowUserToAddRows && NewRowIndex == this.RowCount - 1 && CurrentCell.ColumnIndex == this.ColumnCount - 1 && CurrentCell.RowIndex == this.RowCount - 2)
			{
				for (int i = 0; i < ColumnCount; ++i)
				{
					if (!Rows[NewRowIndex].Cells[i].Visible)
					{
						continue;
					}
					try
					{
						CurrentCell = Rows[NewRowIndex].Cells[i];
					}
					catch
					{
					}
					break;
				}
			}
		}

		protected internal virtual void OnEditingControlInitializedFromCellTemplate(DataGridViewCellEventArgs e)
		{
			if (EditingControlInitializedFromCellTemplate != null)
			{
				EditingControlInitializedFromCellTemplate(this, e);
			}
		}

		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			base.OnCellPainting(e);
			// Row header cells (column -1) get the dialog background and keep every other part of
			// their default painting.
			if (e.ColumnIndex == -1)
			{
				// Force a background repaint.
				e.Graphics.FillRectangle(Drawing.Renderer.DialogBackBrush, e.CellBounds);

				// Peint toutes les parties à l'exception du fond.
				e.Paint(e.CellBounds, e.PaintParts & ~DataGridViewPaintParts.Background);
				e.Handled = true;

				return;
			}
			else if (e.RowIndex > -1 || e.ColumnIndex == -1) //Only the column headers are custom painted.
			{
				return;
			}

			if (Columns[e.ColumnIndex].HeaderCell is DataGridViewFilterColumnHeaderCell)
			{
				//Should we put the filter cell selection specific code here or in a more completed header cell class ?
				e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
			}
			else
			{
				// Add code to avoid gap between bottom right cell of the header and the displayed value background
				if(e.ColumnIndex == ColumnCount -1)
				{
					// Takes a white line on th external of the right border on the top
					e.Graphics.DrawLine(Drawing.Renderer.DialogBorderPen, e.CellBounds.Right, e.CellBounds.Top, e.CellBounds.Right, e.CellBounds.Bottom);
				}
				// Force a background repaint.
				e.Graphics.FillRectangle(Drawing.Renderer.DialogBackBrush, e.CellBounds);

				// Peint toutes les parties sauf le fond et le contenu.
				e.Paint(e.CellBounds, e.PaintParts & ~(DataGridViewPaintParts.Background | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground));

				// Affiche le texte aligné à gauche en gardant une petite marge.
				int lLeftRightMargin = 3;
				// The header text starts 3 pixels in from the left edge and ends with an ellipsis
				// when clipped. For example, a 100-pixel header gets a 97-pixel text box starting
				// at x+3.
				Rectangle lNewCellBounds = new Rectangle(new Point(e.CellBounds.Location.X + lLeftRightMargin, e.CellBounds.Location.Y), new Size(e.CellBounds.Width - lLeftRightMargin, e.CellBounds.Height));
				TextRenderer.DrawText(e.Graphics, e.FormattedValue as string, this.Font, lNewCellBounds, Drawing.Colors.DialogTextColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.LeftAndRightPadding);
			}
			e.Handled = true;
		}

		#region Dirty and quick editing stuff


		/// <summary>
		/// Occurs when the IsEdited property has changed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the IsEdited property has changed.")]
		public event EventHandler IsEditedChanged;


		/// <summary>
		/// Occurs when the Prompt property has changed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the Prompt property has changed.")]
		public event EventHandler PromptChanged;

		/// <summary>
		/// Occurs when the RequiresValue property has changed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the RequiresValue property has changed.")]
		public event EventHandler RequiresValueChanged;


		/// <summary>
		/// Occurs when the CurrentError property has changed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the CurrentError property has changed.")]
		public event EventHandler CurrentErrorChanged;

		/// <summary>
		/// Occurs during UpdateCurrentError processing, after ctrl.SetCurrentError(value).
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised during UpdateCurrentError processing, if no CurrentError has been found.")]
		public event UpdatingCurrentErrorEventHandler UpdatingCurrentError;


		//cet attribut n'est pas serialisé
		private bool quickEditMode = true;


		/// <summary>
		/// Gets dirty state.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsEdited
		{
			get
			{
				// The control counts as edited while it or a child has focus; OnEnter and OnLeave
				// raise IsEditedChanged.
				return ContainsFocus;
			}
		}

		/// <summary>
		/// Tells or sets whether the control is in quick edit mode (enter and arrow keys make move to the contiguous cell).
		/// </summary>
		[Category("ZalsaNia"), DefaultValue(true)]
		[Description("Tells or sets whether the control is in quick edit mode (enter and arrow keys make move to the contiguous cell).")]
		public bool QuickEditMode
		{
			get
			{
				return quickEditMode;
			}
			set
			{
				quickEditMode = value;
			}
		}

		/// <summary>
		/// Gets or sets if the checkbox corresponding to requiere inValue should be displayed or not when adding a new row
		/// Note that due to serialization service gluttony, the property default is true.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether a value is required."), DefaultValue(true)]
		public bool RequiresValue
		{
			get
			{
				return requiresValue;
			}
			set
			{
				if (requiresValue != value)
				{
					requiresValue = value;

					OnRequiresValueChanged(EventArgs.Empty);
				}
			}
		}


		//cet attribut n'est pas serialisé
		private bool requiresValue = true;
		private bool managesCurrentError = true;


		/// <summary>
		/// Gets the current error.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CurrentError
		{
			get
			{
				return currentValueError;
			}
		}

		/// <summary>
		/// Tells or sets whether the management of the current error is activated.
		/// </summary>
		[Category("ZalsaNia"), DefaultValue(true)]
		[Description("Tells or sets whether the management of the current error is activated.")]
		public bool ManagesCurrentError
		{
			get
			{
				return managesCurrentError;
			}
			set
			{
				managesCurrentError = value;
			}
		}

		/// <summary>
		/// Gets whether the control shows the error icon.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowsErrorIcon
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the prompt to be displayed when the control gets focus.
		/// </summary>
		[Category("ZalsaNia"), DefaultValue(null)]
		[Localizable(true)]
		[Description("Gets or sets the prompt displayed when control gets focus.")]
		public string Prompt
		{
			get
			{
				return prompt;
			}
			set
			{
				if (prompt != value)
				{
					prompt = value;

					OnPromptChanged(EventArgs.Empty);
				}
			}
		}

		//Public methods
		public void UpdateCurrentError()
		{
			CurrentErrorControl.UpdateCurrentError(this);
		}


		//Virtual methods
		protected virtual bool UpdateCurrentError(out string outError)
		{
			outError = null;
			// The base rule reports no error and returns true only when the grid has no rows.
			return RowCount == 0;
		}

		//Protected methods
		internal void SetSelectedCellCore(System.Windows.Forms.DataGridViewCell inCell, bool inSelected)
		{
			SetSelectedCellCore(inCell.ColumnIndex, inCell.RowIndex, inSelected);
		}

		protected virtual void OnRequiresValueChanged(EventArgs e)
		{
			if (!IsDesigned)
			{
				UpdateCurrentError();
			}

			if (RequiresValueChanged != null)
			{
				RequiresValueChanged(this, e);
			}
		}

		//cet attribut n'est pas serialisé
		private string currentValueError;
		//cet attribut n'est pas serialisé
		private string prompt;

		void IExplicitCurrentErrorControl.SetCurrentError(string inError)
		{
			currentValueError = inError;
		}

		bool IExplicitCurrentErrorControl.NotifyUpdateCurrentError(out string outError)
		{
			return UpdateCurrentError(out outError);
		}

		void IExplicitCurrentErrorControl.NotifyCurrentErrorChanged(EventArgs e)
		{
			OnCurrentErrorChanged(e);
		}


		void IExplicitCurrentErrorControl.NotifyUpdatingCurrentError(UpdatingCurrentErrorEventArgs e)
		{
			OnUpdatingCurrentError(e);
		}

		protected virtual void OnIsEditedChanged(EventArgs e)
		{
			if (IsEditedChanged != null)
			{
				IsEditedChanged(this, e);
			}
		}

		protected virtual void OnPromptChanged(EventArgs e)
		{
			if (PromptChanged != null)
			{
				PromptChanged(this, e);
			}
		}

		public virtual void OnCurrentErrorChanged(EventArgs e)
		{
			if (CurrentErrorChanged != null)
			{
				CurrentErrorChanged(this, e);
			}
		}

		public virtual void OnUpdatingCurrentError(UpdatingCurrentErrorEventArgs e)
		{
			if (UpdatingCurrentError != null)
			{
				UpdatingCurrentError(this, e);
			}
		}
		#endregion

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			System.Windows.Forms.DataGridViewCell cell;
			string toolTipText = GetToolTipText(out cell);

			// The tooltip is rescheduled only when the cell under the mouse changes, not on every
			// move within the same cell.
			if (ReferenceEquals(cell, cellToolTip))
			{
				return;
			}

			cellToolTip = cell;
			if (string.IsNullOrEmpty(toolTipText) || cell == null)
			{
				if (toolTip != null)
				{
					toolTip.RemoveAll();
					toolTip.Dispose();
					toolTip = null;
				}
			}
			else
			{
				if (toolTipTimer != null && toolTipTimer.Enabled)
				{
					toolTipTimer.Tick -= toolTipTimer_Tick;
					toolTipTimer.Stop();
				}
				else
				{
					toolTipTimer = new Timer();
					// The tooltip is shown 250 ms after the mouse settles on a new cell.
					toolTipTimer.Interval = 250;
				}

				toolTipTimer.Tick += toolTipTimer_Tick;
				toolTipTimer.Start();
			}
		}

		private string GetToolTipText(out System.Windows.Forms.DataGridViewCell outCell)
		{
			outCell = null;

			Point lPoint = PointToClient(System.Windows.Forms.Cursor.Position);
			DataGridView.HitTestInfo lHitInfo = HitTest(lPoint.X, lPoint.Y);

			// Row -1 means the column header row, so header cells can show tooltips too; other
			// out-of-range hits give none.
			if (lHitInfo.RowIndex < -1 || lHitInfo.RowIndex >= RowCount ||
				lHitInfo.ColumnIndex < 0 || lHitInfo.ColumnIndex >= ColumnCount)
			{
				return null;
			}
			if (lHitInfo.RowIndex >= 0)
			{
				outCell = Rows[lHitInfo.RowIndex].Cells[lHitInfo.ColumnIndex];
				if (outCell == null)
				{
					return null;
				}
			}
			else
			{
				outCell = Columns[lHitInfo.ColumnIndex].HeaderCell;
				if (outCell == null)
				{
					return null;
				}
			}

			// An explicit ToolTipText is always used. Otherwise a string value is shown only when
			// its measured width is at least the cell width, meaning it is clipped.
			string lToolTipText = outCell.ToolTipText;
			if (string.IsNullOrEmpty(lToolTipText))
			{
				// auto tooltip ?? => comparaison de taille pour savoir si le texte d'une cellule est rognée ou non
				lToolTipText = outCell.Value as string;
				if (lToolTipText == null)
				{
					return null;
				}

				Font lFont = outCell.Style != null && outCell.Style.Font != null ? outCell.Style.Font : Font;
				if (lFont == null)
				{
					return null;
				}

				Size lSize = TextRenderer.MeasureText(lToolTipText, lFont);

				if (outCell.Size.Width > lSize.Width)
				{
					// text not cropped
					return null;
				}
			}
			return lToolTipText;
		}

		private void toolTipTimer_Tick(object sender, EventArgs e)
		{
			toolTipTimer.Tick -= toolTipTimer_Tick;
			toolTipTimer.Stop();

			System.Windows.Forms.DataGridViewCell lCell;
			string lToolTipText = GetToolTipText(out lCell);
			// If the mouse has moved to another cell since the timer started, the tooltip is not
			// shown.
			if (!ReferenceEquals(lCell, cellToolTip))
			{
				return;
			}

			if (toolTip == null)
			{
				toolTip = new ToolTip();
			}
			else
			{
				toolTip.RemoveAll();
			}

			Point lPoint = PointToClient(System.Windows.Forms.Cursor.Position);
			// The tooltip is placed 40 pixels above the cursor.
			toolTip.Show(lToolTipText, this, lPoint.X, lPoint.Y - 40);
		}

		protected override void OnMouseLeave(EventArgs eventargs)
		{
			base.OnMouseLeave(eventargs);

			// kill any floating sticky note
			if (toolTipTimer != null)
			{
				toolTipTimer.Dispose();
				toolTipTimer = null;
			}

			if (toolTip != null)
			{
				toolTip.RemoveAll();
				toolTip.Dispose();
				toolTip = null;
			}
		}

		#region Autonomization

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialogs.Dialog Dialog
		{
			get
			{
				return Dialogs.Tools.SearchParentDialog(this);
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDesigned
		{
			get
			{
				if (DesignMode)
				{
					return true;
				}
				return Tools.IsDesigned(this);
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PaneTitle PaneTitle
		{
			get
			{
				return paneTitle;
			}
			set
			{
				paneTitle = value;
			}
		}

		protected override void OnCreateControl()
		{
			// Set the font.
			this.Font = Application.Font;
			// Applies the font to the columns.
			foreach(System.Windows.Forms.DataGridViewColumn lColumn in Columns)
			{
				lColumn.DefaultCellStyle.Font = Font;
			}
			DefaultCellStyle.Font = Font;

			//base call
			base.OnCreateControl();
			// The header height is scaled for DPI after the base creates the control; every handle
			// re-creation scales it again.
			ColumnHeadersHeight = SX.Drawing.DpiHelper.MultiplyByScaleFactor(ColumnHeadersHeight);
		}
		#endregion
	}
}
