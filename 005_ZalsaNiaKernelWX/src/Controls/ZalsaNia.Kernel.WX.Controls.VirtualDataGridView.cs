/*
 * A virtual-mode DataGridView serves its cells from VirtualRows, a list of row lists, and tracks
 * one pending new row in newRow and newRowIdx while the user edits the grid's new-row line. When
 * that row validates, subclasses receive its values and another blank row is appended
 * asynchronously. Edits to existing rows, removals and sort requests are passed to subclass hooks.
 * IsUpdating makes every override return early during reloads and disposal, and areCellsDirty
 * limits validation work to rows whose cells actually changed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Data.Generic;

namespace ZalsaNia.Kernel.WX.Controls
{
    public abstract partial class VirtualDataGridView<RowT, CellT> : DataGridView
        where RowT : IDataList<CellT>
    {
        /// <summary>
        /// newRowIdx of -1 means no pending new row. newRow then holds one value per column, in
        /// column order.
        /// </summary>
        private IDataList<RowT> virtualRows;
        private List<object> newRow;
        private bool isUpdating;
        private bool areCellsDirty;
        private bool copiesPreviousRowValues;
        private DataGridViewColumn sortedColumn;
        private SortOrder sortOrder;
        private int newRowIdx = -1;

        public VirtualDataGridView()
        {
            // VirtualMode must stay true; the VirtualRows setter and UpdateVirtualRows both throw
            // otherwise.
            SelectionMode = DataGridViewSelectionMode.CellSelect;

            VirtualMode = true;
        }

        /// <summary>
        /// Receives the first removed index and a count clipped so that it covers only rows inside
        /// VirtualRows.
        /// </summary>
        protected abstract void OnVirtualRowsRemoved(DataGridViewRowsRemovedEventArgs e);

        /// <summary>
        /// Receives the pending row's values once the user leaves it after editing. The pending
        /// state is cleared after this returns.
        /// </summary>
        protected abstract void OnNewVirtualRowValidated(int inRowIdx, List<object> inRowValues);

        /// <summary>
        /// Raised for an existing data row after the user leaves it with changed cells, and only
        /// while no new row is pending.
        /// </summary>
        protected abstract void OnVirtualRowValidated(int inRowIdx, RowT inRow);

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IDataList<RowT> VirtualRows
        {
            get
            {
                return virtualRows;
            }

            set
            {
                // A non-null list reloads the grid at once. A null list is stored without
                // reloading.
                virtualRows = value;

                if (!this.VirtualMode)
                {
                    throw new Exception("VirtualMode must be true for using VirtualRows.");
                }

                if (virtualRows != null)
                {
                    UpdateVirtualRows();
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected List<object> NewRow
        {
            get
            {
                return this.newRow;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

        [Category("ZalsaNia")]
        [Description("Tells or sets whether the values of the previous row are copied when a new row is created.")]
        [DefaultValue(false)]
        public bool CopiesPreviousRowValues
        {
            get
            {
                return this.copiesPreviousRowValues;
            }

            set
            {
                this.copiesPreviousRowValues = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual bool AllowsUserToSortColumns
        {
            get
            {
                return false;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataGridViewColumn SortedColumn
        {
            get
            {
                return this.sortedColumn;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SortOrder SortOrder
        {
            get
            {
                return sortOrder;
            }
        }

        private List<object> CreateDefaultNewRow()
        {
            List<object> result = new List<object>();
            // The row above the last row, which during OnNewRowNeeded is the row just above the
            // new-row line. For example, with 5 rows this is index 3.
            int previousRowIndex = this.Rows.GetLastRow(DataGridViewElementStates.None) - 1;

            for (int ti = 0; ti < this.ColumnCount; ti++)
            {
                System.Windows.Forms.DataGridViewCell columnTemplate = this.Columns[ti].CellTemplate;
                // Copies the previous row's cell values when enabled. Otherwise each column's
                // template default is used, or null when a column has no template.
                if (this.CopiesPreviousRowValues && previousRowIndex != -1)
                {
                    result.Add(this.Rows[previousRowIndex].Cells[ti].Value);
                }
                else if (columnTemplate != null)
                {
                    result.Add(columnTemplate.DefaultNewRowValue);
                }
                else
                {
                    result.Add(null);
                }
            }

            return result;
        }

        public void UpdateVirtualRows()
        {
            if (!this.VirtualMode)
            {
                throw new Exception("VirtualMode must be true for using UpdateVirtualRows.");
            }

            // IsUpdating stays true while Clear and AddVirtualRows run, so the row and cell
            // overrides ignore the events they trigger.
            IsUpdating = true;
            this.Clear();
            AddVirtualRows();
            IsUpdating = false;
        }

        public void SetVirtualRows(IDataList<RowT> inRows)
        {
            // Unlike the VirtualRows setter, this stores the list without reloading the grid.
            this.virtualRows = inRows;
        }

        // Allows adding information to row which is added to the matrix.
        protected virtual void InitializeRow(DataGridViewRow inRow, RowT inDataRow)
        {
        }

        protected void SetSortGlyphDirection(DataGridViewColumn inColumn, SortOrder inSortOrder)
        {
            // The glyph is cleared on the previous column only if that column still belongs to
            // this grid.
            if (sortedColumn != null && sortedColumn.DataGridView == this)
            {
                sortedColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
            }

            sortedColumn = inColumn;
            // Programmatic mode lets the header show the glyph while the sorting itself is left to
            // SortImpl.
            sortedColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
            sortedColumn.HeaderCell.SortGlyphDirection = inSortOrder;
            sortOrder = inSortOrder;
        }

        protected override void Dispose(bool disposing)
        {
            // Removal and validation events raised while the grid is torn down are ignored through
            // IsUpdating.
            this.isUpdating = true;

            base.Dispose(disposing);

            IsUpdating = false;
        }

        protected override void OnNewRowNeeded(DataGridViewRowEventArgs e)
        {
            base.OnNewRowNeeded(e);

            if (IsUpdating)
            {
                return;
            }

            this.newRow = CreateDefaultNewRow();
            // The pending row takes the last index, the one the grid just created for the user.
            this.newRowIdx = this.RowCount - 1;

            // A single selected cell is reduced to column 0 of its row.
            if (this.SelectedCells.Count == 1)
            {
                int currentRowIdx = this.SelectedCells[0].RowIndex;
                this.ClearSelection();
                this.Rows[currentRowIdx].Cells[0].Selected = true; ;
            }
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);

            if (this.IsUpdating)
            {
                return;
            }

            // Cells of the pending row come from newRow. Rows past VirtualRows or columns past a
            // row's length leave e.Value unset and show empty.
            if (e.RowIndex == this.newRowIdx)
            {
                e.Value = this.newRow[e.ColumnIndex];
            }
            else if (e.RowIndex < this.VirtualRows.Count)
            {
                IDataList<CellT> row = (IDataList<CellT>)VirtualRows[e.RowIndex];

                if (row != null && e.ColumnIndex < row.Count)
                {
                    e.Value = (object)VirtualRows[e.RowIndex][e.ColumnIndex];
                }
            }
        }

        // Called when a real cell is modified by the user.
        protected virtual void OnVirtualCellValueModified(DataGridViewCellValueEventArgs e)
        {
            // Writes the edited value straight into the data row. The cast throws if the value is
            // not a CellT.
            var row = VirtualRows[e.RowIndex];
            row[e.ColumnIndex] = (CellT)e.Value;
        }

        protected override void OnRowsRemoved(DataGridViewRowsRemovedEventArgs e)
        {
            base.OnRowsRemoved(e);

            if (this.IsUpdating)
            {
                return;
            }

            // Removing the pending row discards it without notifying subclasses.
            if (e.RowIndex == this.newRowIdx)
            {
                this.newRowIdx = -1;
                this.newRow = null;
            }
            else if (e.RowIndex < VirtualRows.Count)
            {
                int lastRemovedRowIdx = 1;

                // Clips the count to rows inside VirtualRows. For example, with 10 data rows,
                // RowIndex 8 and RowCount 5, the count becomes 2.
                if (e.RowIndex + e.RowCount >= this.VirtualRows.Count)
                {
                    lastRemovedRowIdx = this.VirtualRows.Count - e.RowIndex;
                }
                else
                {
                    lastRemovedRowIdx = e.RowCount;
                }

                this.OnVirtualRowsRemoved(new DataGridViewRowsRemovedEventArgs(e.RowIndex, lastRemovedRowIdx));
            }
        }

        protected override void OnCancelRowEdit(QuestionEventArgs e)
        {
            base.OnCancelRowEdit(e);

            if (this.IsUpdating)
            {
                return;
            }

            // If the pending row sits just after the last data row and above the grid's trailing
            // row, it keeps its index and is refilled with defaults. Otherwise it is discarded.
            if (this.newRowIdx == this.RowCount - 2 && this.newRowIdx == this.VirtualRows.Count)
            {
                // Keep the old "new row" !
                this.newRow = CreateDefaultNewRow();
            }
            else
            {
                this.newRow = null;
                this.newRowIdx = -1;
            }
        }

        protected override void OnRowValidating(DataGridViewCellCancelEventArgs e)
        {
            base.OnRowValidating(e);

            if (IsUpdating || !areCellsDirty)
            {
                return;
            }

            // The subclass can refuse the pending row. Setting e.Cancel keeps the user in that
            // row.
            if (this.newRow != null && this.newRowIdx == e.RowIndex && e.RowIndex >= VirtualRows.Count)
            {
                if (!OnNewVirtualRowValidating(newRowIdx, newRow))
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        protected override void OnRowValidated(DataGridViewCellEventArgs e)
        {
            base.OnRowValidated(e);

            if (this.IsUpdating || !areCellsDirty)
            {
                return;
            }

            if (this.newRow != null && this.newRowIdx == e.RowIndex && e.RowIndex >= this.VirtualRows.Count)
            {
                // Data is committed to the subclass before the pending state is cleared.
                this.OnNewVirtualRowValidated(this.newRowIdx, this.newRow);

                this.newRow = null;
                this.newRowIdx = -1;

                if (e.RowIndex == RowCount - 1)
                {
                    // The extra row is added through BeginInvoke so RowCount changes only after
                    // the current validation event has finished.
                    BeginInvoke(new AddRowDelegate(AddRow));
                }
            }
            else if (this.newRow == null && e.RowIndex < VirtualRows.Count)
            {
                this.OnVirtualRowValidated(e.RowIndex, VirtualRows[e.RowIndex]);
            }
            else if (this.ContainsFocus) // This case may happen if a row is added and the validation aborted.
                                         // Fix #GREF-4616
            {
                this.newRow = null;
                this.newRowIdx = -1;
            }

            // The dirty flag is reset after every validation that passed the early checks, so the
            // next row starts clean.
            this.areCellsDirty = false;
        }

        // Workaround for cancel edits const bug.
        private delegate void AddRowDelegate();

        private void AddRow()
        {
            // Growing RowCount by one gives the user a fresh line to type into.
            RowCount = Rows.Count + 1;
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            // Set before the base call. Together with the early checks, it means the validation
            // overrides act only on rows whose cells changed.
            this.areCellsDirty = true;

            base.OnCellValueChanged(e);

        }

        protected virtual bool OnNewVirtualRowValidating(int inRowIdx, List<object> inRowValues)
        {
            return true;
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);

            // Keeps the pending row aligned with the columns by inserting a default at the new
            // column's index.
            if (this.newRow != null)
            {
                System.Windows.Forms.DataGridViewCell cellTemplate = e.Column.CellTemplate;

                if (cellTemplate != null)
                {
                    this.newRow.Insert(e.Column.Index, cellTemplate.DefaultNewRowValue);
                }
                else
                {
                    this.newRow.Insert(e.Column.Index, null);
                }
            }
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);

            // Only left clicks sort, and only when a subclass enables AllowsUserToSortColumns.
            if (e.Button != MouseButtons.Left || !AllowsUserToSortColumns)
            {
                return;
            }

            SortOrder newSortOrder = SortOrder.Ascending;

            // Clicking the sorted ascending column switches it to descending. Any other click,
            // including on a descending column, sorts ascending.
            if (sortedColumn != null && sortedColumn.Index == e.ColumnIndex && sortOrder == SortOrder.Ascending)
            {
                newSortOrder = SortOrder.Descending;
            }

            // Sets the Glyph arrow.
            SetSortGlyphDirection((DataGridViewColumn)this.Columns[e.ColumnIndex], newSortOrder);

            // SetSortGlyphDirection has just updated sortedColumn and sortOrder, so SortImpl
            // receives the new column and order.
            SortImpl(sortedColumn, sortOrder);
        }
    }
}
