/*
 * A grid row that shows a family of PdmHierarchicalDataGridViewData instances as one line of
 * combo-box cells. Instances are keyed by a revision code looked up in a Hashtable and ordered
 * with SX.String.LogicalComparer; that key order defines every index used here, including
 * selection, combo items and GetInstanceRow. The expected sequence has several steps. Construction
 * builds the cells, hooks grid events, adds the first instance and fills the cell values. Later
 * AddRow or AddRows calls add more instances. ComputeComboCells then fills the drop-down lists,
 * and SetCellsComboBoxDisplayStyle hides the drop-down in columns whose values never differ.
 * Choosing an item in an editing combo calls SetCurrentRow, which copies that instance's values
 * into every cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Pdm.Controls;
using ComboBox = ZalsaNia.Kernel.WX.Controls.ComboBox;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewComboBoxCell = ZalsaNia.Kernel.WX.Controls.DataGridViewComboBoxCell;

namespace ZalsaNia.Kernel.WX.Pdm
{
    // The revision is common to all the instances of the family.
    public class PdmFamilyDataGridViewRow : FamilyDataGridViewRow
    {
        #region Fields

        /// <summary>
        /// Instances keyed by revision code; the comparer's ordering of the keys is the index order
        /// that SelectedRowIndex, combo items and GetInstanceRow all share.
        /// </summary>
        private SX.Collections.Generic.SortedDictionary<string, PdmHierarchicalDataGridViewData> instanceRows;
        /// <summary>
        /// Key-order index of the instance whose values the cells show; -1 until ComputeComboCells
        /// selects index 0.
        /// </summary>
        private int selectedRowIndex = -1;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdmFamilyDataGridViewRow()
        : base()
        {
            ReadOnly = false;
            instanceRows = new SX.Collections.Generic.SortedDictionary<string, PdmHierarchicalDataGridViewData>(SX.String.LogicalComparer);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inRow">The first row instance.</param>
        /// <param name="inRevisionToCode">The font color.</param>
        /// <param name="inDataGridView">The associated data grid view.</param>
        public PdmFamilyDataGridViewRow(PdmHierarchicalDataGridViewData inRow, Hashtable inRevisionToCode, DataGridView inDataGridView)
        : base()
        {
            ReadOnly = false;
            instanceRows = new SX.Collections.Generic.SortedDictionary<string, PdmHierarchicalDataGridViewData>(SX.String.LogicalComparer);

            // One combo cell is built per grid column before anything else, because
            // InitializeComboCell writes into Cells[0], Cells[1] and the rest.
            BuildComboCells(inDataGridView.Columns.Count);
            AddEvent(inDataGridView);
            AddRow(inRow, inRevisionToCode);
            InitializeComboCell();
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Rows Description.
        /// </summary>
        public override SX.Collections.Generic.List<HierarchicalDataGridViewData> InstanceDatas
        {
            get
            {
                // Builds a new list on every read, in key order.
                // PdmHierarchicalDataGridViewData.GetCellValue indexes this list with
                // SelectedRowIndex, so both must follow the same order.
                SX.Collections.Generic.List<HierarchicalDataGridViewData> families = new SX.Collections.Generic.List<HierarchicalDataGridViewData>(instanceRows.Count);
                // The range is orderer in a logic order, because the datasheet coudn't be sorted.
                foreach (HierarchicalDataGridViewData row in instanceRows.Values)
                {
                    families.Add(row);
                }
                return families;
            }
        }
        public IEnumerable<PdmHierarchicalDataGridViewData> InstanceRows
        {
            get
            {
                // The range is orderer in a logic order, because the datasheet coudn't be sorted.
                foreach (PdmHierarchicalDataGridViewData row in instanceRows.Values)
                {
                    yield return row;
                }
            }
        }

        /// <summary>
        /// First instance in key order, or null when none was added.
        /// </summary>
        private PdmHierarchicalDataGridViewData FirstInstanceRow
        {
            get
            {
                if (instanceRows.Count == 0)
                {
                    return null;
                }
                foreach (PdmHierarchicalDataGridViewData row in instanceRows.Values)
                {
                    return row;
                }
                return null;
            }
        }

        /// <summary>
        /// The selected row's index.
        /// </summary>
        public override int SelectedRowIndex { get { return selectedRowIndex; } }
        #endregion Properties

        #region Methods

        /// <summary>
        /// A null instance is ignored. Each added instance is hidden because this family row stands
        /// in for it. A revision with no TextProperty in the table gets the empty-string code. When
        /// codes repeat, only the first instance is kept: adding instances coded A, B, A leaves two
        /// entries, A and B.
        /// </summary>
        internal void AddRow(PdmHierarchicalDataGridViewData inRow, Hashtable inRevisionToCode)
        {
            if (inRow == null)
            {
                return;
            }
            inRow.Visible = false;
            string code;
            TextProperty textProperty = inRevisionToCode[inRow.PdmRevisionId] as TextProperty;
            code = textProperty != null ? textProperty.Value : string.Empty;

            // We can have several rows with the same code, but they are not displayed.
            // we choose arbitrary the first revision.
            if (!instanceRows.ContainsKey(code))
            {
                instanceRows.Add(code, inRow);
            }
        }
        internal void AddRows(SX.Collections.Generic.List<PdmHierarchicalDataGridViewData> inRows, Hashtable inRevisionToCode)
        {
            foreach (PdmHierarchicalDataGridViewData row in inRows)
            {
                AddRow(row, inRevisionToCode);
            }
        }

        // We initialize the combo cells with the row of the first instance.
        private void InitializeComboCell()
        {
            // An empty family leaves the cells untouched. Otherwise the cells take the first
            // instance's values: column 0 the data object, column 1 the revision id, and column i
            // the data value at i - 2.
            if (instanceRows.Count == 0)
            {
                return;
            }
            PdmHierarchicalDataGridViewData firstFamilyRow = FirstInstanceRow;
            IData firstPdmData = firstFamilyRow.PdmData;
            // The cell "Name".
            DataGridViewComboBoxCell dataGridcomboBoxCell = Cells[0] as DataGridViewComboBoxCell;
            dataGridcomboBoxCell.Value = firstPdmData;

            // The cell "Revision".
            dataGridcomboBoxCell = Cells[1] as DataGridViewComboBoxCell;
            dataGridcomboBoxCell.Value = firstFamilyRow.PdmRevisionId;

            // The next cells.
            for (int i = 2; i < Cells.Count; i++)
            {
                dataGridcomboBoxCell = Cells[i] as DataGridViewComboBoxCell;
                // The offset of two skips the name and revision columns, so column 2 shows
                // Values[0].
                dataGridcomboBoxCell.Value = firstPdmData.Values[i - 2];
            }
        }

        // We compute the combo cells when all the rows have been added.
        internal void ComputeComboCells()
        {
            // An empty family is left as is. Otherwise the selection resets to index 0 and each
            // cell's combo template is refilled with one item per instance in key order, so item j
            // in every column belongs to GetInstanceRow(j).
            if (instanceRows.Count == 0)
                return;

            // We select always the first row.
            selectedRowIndex = 0;
            // We fill the choice in the lists.
            for (int i = 0; i < Cells.Count; i++)
            {
                DataGridViewComboBoxCell cell = Cells[i] as DataGridViewComboBoxCell;
                ComboBox comboCell = cell.EditingControlTemplate as ComboBox;
                comboCell.Items.Clear();
                // We add rows in this order but it isn't necessary.
                foreach (PdmHierarchicalDataGridViewData inRow in instanceRows.Values)
                {
                    if (i == 0)
                    {
                        comboCell.Items.Add(inRow.PdmData);
                    }
                    else if (i == 1)
                    {
                        comboCell.Items.Add(inRow.PdmRevisionId);
                    }
                    else
                    {
                        IData pdmData = inRow.PdmData;
                        if ((pdmData).Values[i - 2] != null)
                        {
                            comboCell.Items.Add(pdmData.Values[i - 2]);
                        }
                        else
                        {
                            // A null value is added as an empty string, so each column still has
                            // one item per instance and indexes stay aligned across columns.
                            comboCell.Items.Add(string.Empty);
                        }
                    }
                }
            }
        }

            /// <summary>
            /// Each cell gets its own ComboBox template, which ComputeComboCells later fills and
            /// SetCellsComboBoxDisplayStyle inspects.
            /// </summary>
            private void BuildComboCells(int inCellsCount)
            {
                for (int i = 0; i < inCellsCount; i++)
                {
                    DataGridViewComboBoxCell dataGridcomboBoxCell = new DataGridViewComboBoxCell();
                    dataGridcomboBoxCell.EditingControlTemplate = new ComboBox();
                    dataGridcomboBoxCell.SetEditType(typeof(ComboBox));
                    Cells.Add(dataGridcomboBoxCell);
                }
            }

        /// <summary>
        /// Returns the revision codes in the same key order as the instances, so codes[j] belongs
        /// to GetInstanceRow(j).
        /// </summary>
        internal object[] GetCodes()
        {
            object[] codes = new object[instanceRows.Count];
            int i = 0;
            foreach (string code in instanceRows.Keys)
            {
                codes[i] = code;
                i++;
            }
            return codes;
        }

        /// <summary>
        /// Walks the sorted values linearly and returns null for any index outside 0 to Count - 1,
        /// including negative ones.
        /// </summary>
        public PdmHierarchicalDataGridViewData GetInstanceRow(int inIx)
        {
            if (instanceRows.Count == 0)
            {
                return null;
            }
            int i = 0;
            foreach (PdmHierarchicalDataGridViewData row in instanceRows.Values)
            {
                if (i == inIx)
                {
                    return row;
                }
                i++;
            }
            return null;
        }

        /// <summary>
        /// Method SetCurrentRow
        /// </summary>
        public override void SetCurrentRow(int inIndex)
        {
            // Choosing the index that is already selected does nothing, including the cell refresh
            // below.
            if (selectedRowIndex == inIndex)
            {
                return;
            }

            // The index must be in range, because the instance's PdmData is read right away
            // without a null check.
            PdmHierarchicalDataGridViewData indexRow = GetInstanceRow(inIndex);
            IData pdmData = indexRow.PdmData;

            DataGridViewComboBoxCell dataGridcomboBoxCell = Cells[0] as DataGridViewComboBoxCell;
            dataGridcomboBoxCell.Value = pdmData;

            dataGridcomboBoxCell = Cells[1] as DataGridViewComboBoxCell;
            dataGridcomboBoxCell.Value = indexRow.PdmRevisionId;

            for (int i = 2; i < Cells.Count; i++)
            {
                dataGridcomboBoxCell = Cells[i] as DataGridViewComboBoxCell;
                dataGridcomboBoxCell.Value = pdmData.Values[i - 2];
            }

            selectedRowIndex = inIndex;

            // The row isn't updated so we force the displaying.
            if (DataGridView.CurrentCell != null)
            {
                // Turning Selected off and back on repaints the current cell with its new value;
                // this only happens when that cell is the selected one.
                int columnIndex = DataGridView.CurrentCell.ColumnIndex;
                if (Cells[columnIndex].Selected)
                {
                    Cells[columnIndex].Selected = false;
                    Cells[columnIndex].Selected = true;
                }
            }
        }

        /// <summary>
        /// Each constructed row hooks the whole grid, so every row object receives the editing
        /// events raised for any row.
        /// </summary>
        private void AddEvent(DataGridView inDataGridView)
        {
            inDataGridView.EditingControlShowing += DataGridView_EditingControlShowing;
            inDataGridView.DataError += DataGridView_DataError;
        }

        private void RemoveEvent(DataGridView inDataGridView)
        {
            inDataGridView.EditingControlShowing -= DataGridView_EditingControlShowing;
            inDataGridView.DataError -= DataGridView_DataError;
        }

        /// <summary>
        /// Handling DataError with an empty body suppresses the grid's default error dialog for
        /// data errors.
        /// </summary>
        private void DataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Combos whose cell has display style Nothing, meaning a column where every instance has
        /// the same value, are shown disabled. The drop-down list style prevents free text, and
        /// both handlers are attached each time an editing control is shown.
        /// </summary>
        private void DataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox control = e.Control as ComboBox;

            if (control != null)
            {
                DataGridViewComboBoxCell cell = control.EditingControlDataGridView.CurrentCell as DataGridViewComboBoxCell;
                if (cell != null && cell.DisplayStyle == DataGridViewComboBoxDisplayStyle.Nothing)
                {
                    control.Enabled = false;
                }
                else
                {
                    control.Enabled = true;
                }
                control.DropDownStyle = ComboBoxStyle.DropDownList;
                control.SelectedIndexChanged += comboBoxControl_SelectedIndexChanged;
                control.GotFocus += comboBoxControl_GotFocus;
            }
        }

        /// <summary>
        /// The row is found from the editing position rather than this instance, because any row's
        /// handler may be attached. The combo is then re-synced to that row's selected instance.
        /// </summary>
        private void comboBoxControl_GotFocus(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb == null)
            {
                return;
            }
            PdmFamilyDataGridViewRow row = cb.EditingControlDataGridView.Rows[cb.EditingControlRowIndex] as PdmFamilyDataGridViewRow;
            if (cb.SelectedIndex != row.selectedRowIndex)
            {
                cb.SelectedIndex = row.selectedRowIndex;
            }
        }

        void comboBoxControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb == null)
            {
                return;
            }

            // Only index changes made while the combo has focus are applied; -1 means no item and
            // is ignored.
            if (!cb.Focused)
            {
                return;
            }

            if (cb.SelectedIndex == -1)
            {
                return;
            }

            PdmFamilyDataGridViewRow row = cb.EditingControlDataGridView.Rows[cb.EditingControlRowIndex] as PdmFamilyDataGridViewRow;
            // Switches every cell of the row to the chosen instance, then EndEdit commits and
            // closes the editor.
            row.SetCurrentRow(cb.SelectedIndex);
            cb.EditingControlDataGridView.EndEdit();
        }

        // We compute the cells which must be displayed in a label (the variables don't account).
        internal void SetCellsComboBoxDisplayStyle()
        {
            // isVariableRow stays true only if no column from index 2 onward shows differing
            // values; differences in name or revision do not clear it.
            bool isVariableRow = true;
            for (int i = 0; i < Cells.Count; i++)
            {
                DataGridViewComboBoxCell cell = Cells[i] as DataGridViewComboBoxCell;
                ComboBox comboCell = cell.EditingControlTemplate as ComboBox;
                bool displayCombo = false;
                // Each item's text is compared with the first item's text. A column with items 5,
                // 5, 7 keeps its drop-down, while 5, 5, 5 gets display style Nothing. Items[0] is
                // read unconditionally, so ComputeComboCells must have run on a non-empty family.
                object oldValue = comboCell.Items[0];
                for (int j = 1; j < comboCell.Items.Count; j++)
                {
                    object newValue = comboCell.Items[j];
                    if (newValue.ToString() != oldValue.ToString())
                    {
                        displayCombo = true;
                        // we keep the logic value for name and revision.
                        if (i <= 1)
                        {
                            break;
                        }
                        isVariableRow = false;
                        break;
                    }
                }
                if (!displayCombo)
                {
                    cell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                }
            }
            // We keep the logic value for name and revision.
            if (isVariableRow)
            {
                // When only name or revision vary, column 2 still gets a drop-down button so an
                // instance can be picked there; this requires at least three cells.
                DataGridViewComboBoxCell cell = Cells[2] as DataGridViewComboBoxCell;
                cell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
            }
        }
        #endregion Methods
    }
}
