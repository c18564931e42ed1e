using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Data.Generic;

namespace ZalsaNia.Kernel.WX.Controls
{
    public abstract partial class VirtualDataGridView<RowT, CellT>
    {
        /// <summary>
        /// Clears the rows, with the pending new row.
        /// </summary>
        public override void Clear()
        {
            base.Clear();

            this.newRow = null;
            this.newRowIdx = -1;
            this.areCellsDirty = false;
        }

        /// <summary>
        /// Adds one grid row for each virtual row; the cell values are read through CellValueNeeded.
        /// </summary>
        private void AddVirtualRows()
        {
            System.Windows.Forms.DataGridViewRow[] lRows = new System.Windows.Forms.DataGridViewRow[VirtualRows.Count];

            for (int i = 0; i < lRows.Length; i++)
            {
                DataGridViewRow lRow = (DataGridViewRow)RowTemplate.Clone();
                lRow.CreateCells(this);
                InitializeRow(lRow, VirtualRows[i]);
                lRows[i] = lRow;
            }

            Rows.AddRange(lRows);
        }

        /// <summary>
        /// Sorts the virtual rows by the values of a column, then rebuilds the grid rows.
        /// </summary>
        protected virtual void SortImpl(DataGridViewColumn inColumn, SortOrder inSortOrder)
        {
            List<RowT> lRows = new List<RowT>(VirtualRows);
            int lColumnIndex = inColumn.Index;
            int lSign = inSortOrder == SortOrder.Descending ? -1 : 1;

            lRows.Sort((inRow1, inRow2) => lSign * System.Collections.Comparer.Default.Compare(GetCellValue(inRow1, lColumnIndex), GetCellValue(inRow2, lColumnIndex)));

            for (int i = 0; i < lRows.Count; i++)
            {
                VirtualRows[i] = lRows[i];
            }

            UpdateVirtualRows();
        }

        /// <summary>
        /// The value of a cell of a virtual row, null past the end of a short row (as CellValueNeeded shows it).
        /// </summary>
        private static object GetCellValue(RowT inRow, int inColumnIndex)
        {
            return inRow != null && inColumnIndex < inRow.Count ? (object)inRow[inColumnIndex] : null;
        }
    }
}
