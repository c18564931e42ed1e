/*
 * Shows a list of document rows that the user can group, filter and view either as a grid or as
 * large icons. On top sit a condition grid and a group zone; below sit a tree of group nodes and a
 * large-icon list view. The row grid comes from the virtual DataGridView property. UpdateContent
 * sorts the data entries in myDataRows with DataRowComparer, UpdateTreeview inserts a category
 * entry wherever a grouping value changes, and CreateRowFromDataRows rebuilds the grid rows and
 * the list items. Two maps, myRowToData and the list view's RowToItem, link grid row indexes to
 * entries and items. Initialize must run before any grid or list view event can reach the
 * handlers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Pdm.Finder;
using ZalsaNia.Kernel.WX.Win32;

namespace ZalsaNia.Kernel.WX.Pdm.Controls
{
	/// <summary>
	/// Hidden from the designer toolbox. As an IGroupZoneContainer it is handed to the group zone
	/// in Initialize, so the zone can call back into this control. Dropping a header on that zone
	/// adds a grouping level through groupZone_DragDrop or DataGridView_MouseUp.
	/// </summary>
	[ToolboxItem(false)]
    [ToolboxBitmap((typeof(DataGridView)))]
    public class HierarchicalDataGridView : ZalsaNia.Kernel.WX.Controls.UserControl, ZalsaNia.Kernel.WX.Controls.HierarchicalGroupZone.IGroupZoneContainer
	{
        /// <summary>
        /// Ordered grouping levels: index 0 is the outermost tree level and the first sort key. It
        /// stays null until a column is first dropped on the group zone or a search definition
        /// supplies some, so every reader checks for null before using Count or Contains.
        /// </summary>
        List<DataGridViewColumn> myGroupingColumns;
        /// <summary>
        /// Columns whose header press never starts a drag in DataGridView_CellMouseDown.
        /// InitializeWithSearchDefinition appends to this list by grid column index and never
        /// clears it.
        /// </summary>
        List<DataGridViewColumn> myUnDragableColumns;
        /// <summary>
        /// Drag state set by DataGridView_CellMouseDown and cleared after a successful drop, on
        /// mouse leave and on Escape. A drop on the condition grid builds its condition from this
        /// column.
        /// </summary>
        DataGridViewColumn myDraggedColumn;
        /// <summary>
        /// Row under the press when a drag started from a body cell. It stays null for a header
        /// press, so the condition added on drop then carries a null value.
        /// </summary>
        DataGridViewRow myDraggedRow;
        /// <summary>
        /// Column requested for the next sort, by a header click or by InitializeSortingColumns.
        /// UpdateContentWithCurrentVersion consumes it and resets it to null once the sort is
        /// applied.
        /// </summary>
        DataGridViewColumn myNewSortedColumn;
        /// <summary>
        /// Last column actually sorted on. Its header glyph is read back to decide whether the next
        /// sort on the same column runs ascending or descending.
        /// </summary>
        DataGridViewColumn myOldSortedColumn;
        /// <summary>
        /// Number of leading grid columns that have no cell in a data entry. A grid column index
        /// minus this value gives the cell index for GetCellValue; with a count of 2, grid column 5
        /// reads cell 3. Columns below this index are never hidden by grouping.
        /// </summary>
        int myDataGridViewColumnMinimumCount;
        bool myIsInitializing;
        /// <summary>
        /// Master list of HierarchicalDataGridViewData in display order. It holds plain data
        /// entries plus the category and family entries added while grouping; ResetTreeView strips
        /// those extra entries back out before each regrouping.
        /// </summary>
        ArrayList myDataRows;
        /// <summary>
        /// Maps an int grid row index to the data entry shown in that row. CreateRowFromDataRows
        /// clears and rebuilds it, so it only reflects the last rebuild.
        /// </summary>
        Hashtable myRowToData;
        /// <summary>
        /// True only while CreateRowFromDataRows rebuilds the grid, so code that handles grid
        /// events can tell through AddingRowProcess that rows are being created rather than edited.
        /// </summary>
        private bool addingRowProcess;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public delegate void DetailsCollapsedEventHandler(Object sender, EventArgs e);

        /// <summary>
        /// Raised by CollapseDetails on every toggle of the details panel, whether it opens or
        /// closes, so handlers read IsDetailsCollapsed for the new state.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("This event is raised when the Details panel is collapsed.")]
        public event DetailsCollapsedEventHandler DetailsCollapsed;

        private global::ZalsaNia.Kernel.WX.Controls.SplitContainer mainSplitContainer;
        private global::ZalsaNia.Kernel.WX.Controls.SplitContainer bottomSplitContainer;
        private global::ZalsaNia.Kernel.WX.Controls.TreeView treeView;
        private global::ZalsaNia.Kernel.WX.Controls.HierarchicalGroupZone groupZone;
        private global::ZalsaNia.Kernel.WX.Controls.SplitContainer splitContainerCondition;
        /// <summary>
        /// Owner-drawn icon view sharing the bottom-right panel with the row grid;
        /// SelectedDataViewPanel changes which of the two is in front.
        /// </summary>
        private HierachicalListView largeIconListView;

        /// <summary>
        /// Orders list view items by the grid row they stand for, so the icon view keeps the grid's
        /// row order. The list view uses it as its ListViewItemSorter and re-sorts with it whenever
        /// the grid raises Sorted.
        /// </summary>
        private class HierachicalListViewItemComparer : System.Collections.IComparer
        {
            public HierachicalListViewItemComparer()
            {
            }

            // a compare function of two objects
            public int Compare(object x, object y)
            {
                // declare 2 objects that contain our two objects to compare
                HierachicalListViewItem itemX = x as HierachicalListViewItem;
                HierachicalListViewItem itemY = y as HierachicalListViewItem;

                // ensure that both objects are having value
                if (itemX == null || itemY == null)
                {
                    throw new InvalidCastException("Can only compare HierachicalListViewItem");
                }

                int result = 0;

                // Equal row indexes leave the result at 0.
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

        /// <summary>
        /// Large-icon view whose items are drawn entirely by OnDrawItem: a 60 by 60 preview, the
        /// item's text zone, and category header bands above the first item of each group.
        /// RowToItem maps an int grid row index to the item's position in Items, as filled by
        /// CreateListViewItem.
        /// </summary>
        public class HierachicalListView : ListView
        {
            Hashtable myRowToItem;
            /// <summary>
            /// While true, OnDrawItem paints nothing and the owner ignores SelectedIndexChanged. It
            /// is set around bulk clears and rebuilds so half-built item lists are never drawn or
            /// acted on.
            /// </summary>
            public bool isUpdating;

            public HierachicalListView()
            {
                this.OwnerDraw = true;
                this.MultiSelect = false;
                this.HideSelection = false;

                this.ListViewItemSorter = new HierachicalListViewItemComparer();

                this.myRowToItem = new Hashtable();
                this.isUpdating = false;

                this.ShowItemToolTips = true;
            }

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

            public Hashtable RowToItem
            {
                get
                {
                    return this.myRowToItem;
                }
            }

            /// <summary>
            /// Walks up the parent chain from the immediate parent and returns the first
            /// HierarchicalDataGridView found, or null when the chain runs out. The list sits
            /// inside split container panels, so the owner is not its direct parent.
            /// </summary>
            public HierarchicalDataGridView ParentHierarchicalDataGridView
            {
                get
                {
                    Control control = this.Parent;

                    HierarchicalDataGridView result = null;

                    do
                    {
                        result = control as HierarchicalDataGridView;
                        if (result != null)
                        {
                            return result;
                        }

                        control = control.Parent;
                    }
                    while (control != null);

                    return null;
                }
            }

            /// <summary>
            /// The base handles each message first; only then are the family combo boxes hidden on
            /// wheel and scroll messages. Combo boxes are child controls placed only while their
            /// item is drawn, so after a scroll they would sit at their old positions until the
            /// next draw.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                base.WndProc(ref m);

                if (m.Msg == 0x020A) // WM_MOUSEWHEEL
                {
                    this.HideComboBox();

                    // need this to draw the combobox in good position at next draw
                    this.Invalidate(true);
                }
                // For this message the boxes are only hidden; no repaint is requested.
                if (m.Msg == 0x0115)// WM_VSCROLL
                {
                    this.HideComboBox();
                }
                if (m.Msg == 0x1014)  // LVM_SCROLL
                {
                    this.HideComboBox();

                    // need this to draw the combobox in good position at next draw
                    this.Invalidate(true);
                }
                if (m.Msg == 0x1013)  // LVM_ENSUREVISIBLE
                {
                    this.HideComboBox();

                    // need this to draw the combobox in good position at next draw
                    this.Invalidate(true);
                }
            }

            /// <summary>
            /// Only family items own a combo box, so plain items are skipped. A hidden box comes
            /// back when DrawTextZone next draws its item.
            /// </summary>
            private void HideComboBox()
            {
                // hide combobox
                foreach (HierachicalListViewItem item in this.Items)
                {
                    FamilyHierachicalListViewItem hierachicalFamilyItem = item as FamilyHierachicalListViewItem;
                    if (hierachicalFamilyItem != null)
                    {
                        hierachicalFamilyItem.HideComboBox();
                    }
                }
            }

            /// <summary>
            /// Lays out each item from its bounds: the image is a 60 by 60 square centred
            /// horizontally and 2 px below the top, and DrawTextZone handles the area under it.
            /// Example: bounds Left 100 and Width 80 give x = 100 + (80 - 60) / 2 = 110.
            /// </summary>
            protected override void OnDrawItem(DrawListViewItemEventArgs e)
            {
                if (this.isUpdating)
                {
                    return;
                }

                HierachicalListViewItem item = e.Item as HierachicalListViewItem;
                System.Diagnostics.Debug.Assert(item != null);

                int bitmapWidth = 60;
                int bitmapHeight = 60;

                float x = e.Bounds.Left + (e.Bounds.Width - bitmapWidth) / 2;

                float y = e.Bounds.Top + 2;

                Color color = Color.FromArgb(49, 106, 197);

                // draw selection rectangle as background
                if (item.Selected)
                {
                    // Both gradient stops use the same colour, so this paints a flat square behind
                    // the image area only, not over the whole item bounds.
                    using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds, color, color, System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
                    {
                        e.Graphics.FillRectangle(brush, x, y, bitmapWidth, bitmapHeight);
                    }
                }

                // The preview is fetched on first draw and cached on the item. When GetItemBitmap
                // returns null, nothing is cached, so the lookup runs again on every later draw of
                // that item.
                if (item.Bitmap == null)
                {
                    item.Bitmap = this.ParentHierarchicalDataGridView.GetItemBitmap(item.RowIndex);
                }

                // draw image
                if (item.Bitmap != null)
                {
                    // The interpolation mode is restored afterwards because the same Graphics is
                    // used for the rest of the item's drawing.
                    System.Drawing.Drawing2D.InterpolationMode oldMode = e.Graphics.InterpolationMode;
                    e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                    e.Graphics.DrawImage(item.Bitmap, new Rectangle((int)x, (int)y, bitmapWidth, bitmapHeight));

                    e.Graphics.InterpolationMode = oldMode;
                }

                item.DrawTextZone(e, bitmapWidth, bitmapHeight);

                // draw group
                if (item.Group != null)
                {
                    // With a single item there are no neighbours to compare, so its group header
                    // is drawn above it directly.
                    if (this.Items.Count == 1)
                    {
                        this.DrawGroupHeader(e, item);
                        return;
                    }

                    // Headers are placed only from items that have no item to their left, which
                    // means items in the first column. A header goes above this item when the item
                    // above is missing or in another group. It also goes above the item below when
                    // that item starts a new group, so each header lands where the group changes.
                    ListViewItem leftItem = this.FindNearestItem(SearchDirectionHint.Left, item.Bounds.Location);
                    ListViewItem upItem;
                    ListViewItem downItem;

                    if (leftItem == null)
                    {
                        upItem = this.FindNearestItem(SearchDirectionHint.Up, item.Bounds.Location);
                        downItem = this.FindNearestItem(SearchDirectionHint.Down, item.Bounds.Location);

                        if (upItem == null || upItem.Group != item.Group)
                        {
                            this.DrawGroupHeader(e, item);
                        }

                        if (downItem != null && downItem.Group != item.Group)
                        {
                            item = downItem as HierachicalListViewItem;
                            this.DrawGroupHeader(e, item);
                        }
                    }
                }
            }

            /// <summary>
            /// Finds the category row that precedes the item's grid row and paints it as a band
            /// across the list view's width. The band ends 2 px above the item's top and is 2 px
            /// taller than the category row. Example: category height 20 and item top 150 give a
            /// band of height 22 at y = 150 - 2 - 22 = 126. Items with no group or no preceding
            /// category get no band.
            /// </summary>
            private void DrawGroupHeader(DrawListViewItemEventArgs inEvent, HierachicalListViewItem inItem)
            {
                // find follow category
                CategoryDataGridViewRow category = inItem.GetCategoryRow();

                if (category != null)
                {
                    // draw category header
                    Rectangle bounds = new Rectangle();
                    bounds.X = this.Bounds.X;
                    bounds.Height = category.Height + 2;
                    bounds.Y = inItem.Bounds.Top - 2 - bounds.Height;
                    bounds.Width = this.Bounds.Width;

                    category.DrawRow(inEvent.Graphics, bounds);
                }
            }

            /// <summary>
            /// Looks up the item position that CreateListViewItem recorded for this grid row index.
            /// Category rows never get an entry, so callers pass a data or family row;
            /// GetItemForScroll performs that mapping.
            /// </summary>
            public HierachicalListViewItem GetItemFromRow(DataGridViewRow inRow)
            {
                if (inRow == null)
                {
                    return null;
                }

                object index = this.myRowToItem[inRow.Index];
                return this.Items[(int)index] as HierachicalListViewItem;
            }

            /// <summary>
            /// Category rows have no item of their own, so for one of those the row right after it
            /// is used. That row is the first row of the category.
            /// </summary>
            public HierachicalListViewItem GetItemForScroll(DataGridViewRow inRow)
            {
                if (inRow == null)
                {
                    return null;
                }

                DataGridViewRow row = inRow;
                CategoryDataGridViewRow categoryRow = inRow as CategoryDataGridViewRow;
                if (categoryRow != null)
                {
                    row = categoryRow.DataGridView.Rows[categoryRow.Index + 1];
                }

                return this.GetItemFromRow(row);
            }

            /// <summary>
            /// Scrolls so the item for the row lands at the top of the view. The current vertical
            /// scroll position is read, and the difference to the item's Y is sent as the scroll
            /// amount. For a category row the offset is reduced by the header height plus 6, so the
            /// header band drawn above the first item stays visible. Example: item Y 400, scroll
            /// position 100 and category height 20 give 400 - 100 - 26 = 274.
            /// </summary>
            public void ScrollToRow (DataGridViewRow inRow)
            {
                HierachicalListViewItem item = this.GetItemForScroll(inRow);
                if (item == null)
                {
                    return;
                }

                int scrollPosition = User32.GetScrollPos(this.Handle, 1);

                int offset = item.Position.Y - scrollPosition;
                CategoryDataGridViewRow categoryRow = inRow as CategoryDataGridViewRow;
                if (categoryRow != null)
                {
                    offset -= (categoryRow.Height + 6);
                }

                User32.SendMessage(this.Handle, 0x1014, IntPtr.Zero, (IntPtr)offset);
            }
        }

        /// <summary>
        /// List item tied to one grid row through RowIndex. The parameterless constructor sets
        /// RowIndex to -1, but the text constructor leaves it at 0 until CreateListViewItem assigns
        /// the real index.
        /// </summary>
        public class HierachicalListViewItem : ListViewItem
	{
            int myRowIndex;
            /// <summary>
            /// Revision identifier held by the item; only its accessors touch it in this class.
            /// </summary>
            MinorRevisionId myMinorRevisionId;
            /// <summary>
            /// Preview image cached by OnDrawItem on first paint; it stays null until that paint
            /// finds an image.
            /// </summary>
            Bitmap myBitmap;

            public HierachicalListViewItem()
            {
                this.myRowIndex = -1;
            }

            public HierachicalListViewItem(String inValue)
                : base(inValue)
            {
                // The tooltip repeats the full name, because ShowItemToolTips is on and names
                // under large icons can be cut short.
                this.ToolTipText = Text;
            }

            public MinorRevisionId MinorRevisionId
            {
                get
                {
                    return this.myMinorRevisionId;
                }
                set
                {
                    this.myMinorRevisionId = value;
                }
            }

            public Bitmap Bitmap
            {
                get
                {
                    return this.myBitmap;
                }
                set
                {
                    this.myBitmap = value;
                }
            }

            public int RowIndex
            {
                get
                {
                    return this.myRowIndex;
                }
                set
                {
                    this.myRowIndex = value;
                }
            }

            /// <summary>
            /// RowIndex is copied explicitly onto the clone; the cached bitmap and the revision id
            /// are not carried over.
            /// </summary>
            public override Object Clone()
            {
                HierachicalListViewItem result = base.Clone() as HierachicalListViewItem;
                result.RowIndex = RowIndex;
                return result;
            }

            /// <summary>
            /// Scans backward, starting at the row before RowIndex, for the nearest
            /// CategoryDataGridViewRow in the owner's grid. It returns null for an item without a
            /// group, for an empty grid, or when no category precedes the row. Example: rows
            /// [category, doc, doc] with RowIndex 2 check row 1 and then row 0, and return row 0.
            /// </summary>
            public CategoryDataGridViewRow GetCategoryRow()
            {
                if (Group == null)
                {
                    return null;
                }

                DataGridViewRowCollection rows = (this.ListView as HierachicalListView).ParentHierarchicalDataGridView.DataGridView.Rows;

                if (rows.Count == 0)
                {
                    return null;
                }

                int rowIndex = RowIndex;
                CategoryDataGridViewRow result = null;
                do
                {
                    --rowIndex;
                    if (rowIndex < 0)
                    {
                        break;
                    }

                    result = rows[rowIndex] as CategoryDataGridViewRow;
                }
                while (result == null);

                return result;
            }

            /// <summary>
            /// No-op for plain items; family items override AddControl and RemoveControl to host
            /// their combo box in the list view.
            /// </summary>
            public virtual void AddControl()
            {
            }

            public virtual void RemoveControl()
            {
            }

            /// <summary>
            /// Default text zone: setting DrawDefault lets the list view draw the item's own text
            /// and state after OnDrawItem returns.
            /// </summary>
            public virtual void DrawTextZone(DrawListViewItemEventArgs inEvent, int width, int height)
            {
                inEvent.DrawDefault = true;
            }
        }

        /// <summary>
        /// Item for a family row. Instead of drawing text it shows a drop-down of the family's
        /// codes under the image. The list is filled the first time the item is drawn, and a picked
        /// entry is passed back to the FamilyDataGridViewRow.
        /// </summary>
        public class FamilyHierachicalListViewItem : HierachicalListViewItem
        {
            ZalsaNia.Kernel.WX.Controls.ComboBox myComboBox;

            public FamilyHierachicalListViewItem()
            {
                this.myComboBox = new ZalsaNia.Kernel.WX.Controls.ComboBox();
                this.myComboBox.IsShown = false;
                // DropDownList keeps the user to the listed codes; no free text can be typed.
                this.myComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            }

            public FamilyHierachicalListViewItem(String inValue)
                : base(inValue)
            {
                this.myComboBox = new ZalsaNia.Kernel.WX.Controls.ComboBox();
                this.myComboBox.IsShown = false;
                this.myComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            }

            /// <summary>
            /// Returns the grid row at this item's RowIndex as a family row. It gives null when the
            /// grid is empty or when that row is not a FamilyDataGridViewRow.
            /// </summary>
            public FamilyDataGridViewRow FamilyRow
            {
                get
                {
                    if ((this.ListView as HierachicalListView).ParentHierarchicalDataGridView.DataGridView.Rows.Count == 0)
                    {
                        return null;
                    }

                    // here we must send FamilyDataGridViewRow (and not a Clone) because we need to remove the combobox on clone
                    return (this.ListView as HierachicalListView).ParentHierarchicalDataGridView.DataGridView.Rows[this.RowIndex] as FamilyDataGridViewRow;
                }
            }

            public override Object Clone()
            {
                FamilyHierachicalListViewItem result = base.Clone() as FamilyHierachicalListViewItem;
                return result;
            }

            /// <summary>
            /// Turns each code into a string: null entries become empty strings (written back into
            /// the caller's array), TextProperty values use their Value, and anything else is cast
            /// to String, which throws for other types. The sorted strings fill the box. The
            /// selection is synchronised before the handlers are attached, so setting SelectedIndex
            /// here does not reach codesComboBox_SelectedIndexChanged.
            /// </summary>
            public void InitializeComboBox(object[] inValues)
            {
                List<String> values = new List<string>(inValues.Length);
                for (int i=0; i<inValues.Length; ++i)
                {
                    if (inValues[i] == null)
                    {
                        inValues[i] = String.Empty;
                    }

                    ZalsaNia.Kernel.TX.Properties.TextProperty realValue = inValues[i] as ZalsaNia.Kernel.TX.Properties.TextProperty;
                    if (realValue != null)
                    {
                        values.Add(realValue.Value);
                    }
                    else
                    {
                        values.Add((String) inValues[i]);
                    }
                }

                // Sort the values to make it more readable
                values.Sort(ZalsaNia.Kernel.SX.String.LogicalComparer);

                // make the combobox visible to allow Graphics g to perform measures as the font is not set before its visibility
                this.AddControl();

                foreach (String value in values)
                {
                    this.myComboBox.Items.Add(value);
                }

                // adjust the width to fit content
                Graphics g = this.myComboBox.CreateGraphics();
                SizeF sizeGroup = new SizeF();
                foreach (Object obj in this.myComboBox.Items)
                {
                    SizeF size = g.MeasureString(obj.ToString(), this.myComboBox.Font);
                    if (size.Width > sizeGroup.Width)
                        sizeGroup.Width = size.Width;
                }
                // The box is as wide as the widest entry plus its own height, leaving room for the
                // drop-down button. Example: widest entry 80.4 px and height 21 give 80 + 21 = 101
                // px, used for both the box and its drop-down.
                this.myComboBox.Width = (int)sizeGroup.Width + this.myComboBox.Height;
                this.myComboBox.DropDownWidth = (int)sizeGroup.Width + this.myComboBox.Height;

                // Starts the box on the code already current in the family row.
                if ((this.FamilyRow != null) && (this.myComboBox.SelectedIndex != this.FamilyRow.SelectedRowIndex))
                {
                    this.myComboBox.SelectedIndex = this.FamilyRow.SelectedRowIndex;
                }

                this.myComboBox.GotFocus += new EventHandler(this.codesComboBox_GotFocus);
                this.myComboBox.SelectedIndexChanged += new EventHandler(this.codesComboBox_SelectedIndexChanged);
            }

            /// <summary>
            /// Focusing the combo box selects its list item and its family grid row, so both views
            /// follow the user's focus.
            /// </summary>
            void codesComboBox_GotFocus(object sender, EventArgs e)
            {
                if (!this.Selected)
                {
                    this.Selected = true;
                }

                if (this.FamilyRow != null)
                {
                    this.FamilyRow.Selected = true;
                }

                // When the box and the row disagree, the row's index is only pushed back into the
                // box if the box still has focus and already has a selection.
                if (this.myComboBox.SelectedIndex != this.FamilyRow.SelectedRowIndex)
                {
                    if (!this.myComboBox.Focused)
                    {
                        return;
                    }
                    if (this.myComboBox.SelectedIndex == -1)
                    {
                        return;
                    }
                    this.myComboBox.SelectedIndex = this.FamilyRow.SelectedRowIndex;
                }
            }

            /// <summary>
            /// Every change of the picked code is forwarded to the family row as its new current
            /// row index.
            /// </summary>
            void codesComboBox_SelectedIndexChanged(object sender, EventArgs e)
            {
                this.FamilyRow.SetCurrentRow(this.myComboBox.SelectedIndex);
            }

            /// <summary>
            /// Puts the combo box among the list view's child controls. ClearListViewItems later
            /// removes it with Controls.Clear.
            /// </summary>
            public override void AddControl()
            {
                this.ListView.Controls.Add(this.myComboBox);
            }

            public override void RemoveControl()
            {
                this.ListView.Controls.Remove(this.myComboBox);
            }

            /// <summary>
            /// Leaves DrawDefault unset, so the list view draws no text and the combo box takes
            /// that place; the box is filled on first draw with the codes from GetFamilyCodes. Its
            /// width is the larger of the image width and the box width, centred in the bounds,
            /// starting 4 px under the image. Example: Left 100, Width 80, box width 101 give x =
            /// 100 + (80 - 101) / 2 = 90, since integer division truncates -21 / 2 to -10.
            /// </summary>
            public override void DrawTextZone(DrawListViewItemEventArgs inEvent, int width, int height)
            {
                if (this.myComboBox.Items.Count == 0)
                {
                    HierachicalListView ListView = this.ListView as HierachicalListView;

                    this.InitializeComboBox(ListView.ParentHierarchicalDataGridView.GetFamilyCodes(this.FamilyRow));
                }

                int initX = width; // boxWidth
                if (myComboBox.Width > width)
                {
                    initX = myComboBox.Width;
                }

                int x = inEvent.Bounds.Left + (inEvent.Bounds.Width - initX) / 2;

                int y = inEvent.Bounds.Top + height + 4;

                // Height is whatever remains of the item bounds below the image and the 4 px gap.
                this.myComboBox.SetBounds(x, y, initX, inEvent.Bounds.Height - height - 4);
                this.myComboBox.Show();
            }

            /// <summary>
            /// Called by the list view when it scrolls; DrawTextZone shows the box again at its new
            /// position on the next paint.
            /// </summary>
            internal void HideComboBox()
            {
                // hide combobox
                this.myComboBox.Hide();
            }
        }

        /// <summary>
        /// Orders data entries by the given columns in turn, first the grouping columns and then
        /// the user's sort column, stopping at the first column with a non-zero result. Only the
        /// user's sort column is inverted for a descending sort, so grouping levels stay ascending.
        /// A missing value sorts before any value, and two missing values are equal.
        /// </summary>
        private class DataRowComparer : IComparer
        {
            private int myDataGridViewColumnMinimumCount;
            private List<DataGridViewColumn> mySortingColumns;
            private DataGridViewColumn myUserSortingColumn;
            private ListSortDirection mySortingDirection;

            public DataRowComparer(List<DataGridViewColumn> inSortingColumns, DataGridViewColumn inUserSortingColumn, ListSortDirection inSortingDirection, int inDataGridViewColumnMinimumCount)
            {
                this.myDataGridViewColumnMinimumCount = inDataGridViewColumnMinimumCount;
                this.mySortingColumns = inSortingColumns;
                this.myUserSortingColumn = inUserSortingColumn;
                this.mySortingDirection = inSortingDirection;
            }

            // a compare function of 2 objects
            public int Compare(object x, object y)
            {
                // declare 2 documents that contain our two objects to compare
                // ensure that both objects are having value
                HierarchicalDataGridViewData dataRowX = x as HierarchicalDataGridViewData;
                HierarchicalDataGridViewData dataRowY = y as HierarchicalDataGridViewData;

                if (dataRowX == null || dataRowY == null)
                {
                    throw new InvalidCastException("Can only compare DataGridViewRows");
                }

                int result = 0;
                foreach (DataGridViewColumn column in this.mySortingColumns)
                {
                    // The grid column index is shifted by the minimum column count to get the
                    // entry's cell index; with a minimum of 2, column 4 reads cell 2.
                    ZalsaNia.Kernel.TX.Properties.Property valueX = dataRowX.GetCellValue(column.Index - this.myDataGridViewColumnMinimumCount) as ZalsaNia.Kernel.TX.Properties.Property;
                    ZalsaNia.Kernel.TX.Properties.Property valueY = dataRowY.GetCellValue(column.Index - this.myDataGridViewColumnMinimumCount) as ZalsaNia.Kernel.TX.Properties.Property;

                    if ((valueX != null) && (valueY != null))
                    {
                        // Two values of different property types can't be ordered, so the sort
                        // fails with an exception instead of guessing an order.
                        if (valueX.GetType() != valueY.GetType())
                        {
                            throw new Exception("Cell values must have the same type and be IComparable.");
                        }

                        result = valueX.LocalizedCompareTo(valueY);
                    }
                    if ((valueX == null) && (valueY != null))
                    {
                        result = -1;
                    }
                    if ((valueX == null) && (valueY == null))
                    {
                        result = 0;
                    }
                    if ((valueX != null) && (valueY == null))
                    {
                        result = 1;
                    }

                    // Only the user-chosen column is reversed; grouping columns listed before it
                    // keep ascending order.
                    if (column == this.myUserSortingColumn)
                    {
                        if (this.mySortingDirection == ListSortDirection.Descending)
                        {
                            result *= -1;
                        }
                    }

                    if (result != 0)
                    {
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Grid row standing for a group header. Instead of separate cells it paints one band
        /// across the row header and all visible columns, with a folder image and its Text. The
        /// list view reuses the same painting for its group headers through DrawRow.
        /// </summary>
        public class CategoryDataGridViewRow : ZalsaNia.Kernel.WX.Controls.DataGridViewRow
        {
            private string myText;
            /// <summary>
            /// Set by HighlightCategories when a tree node is selected; switches the band to the
            /// selection colour and selected text brush.
            /// </summary>
            private bool myHiglighted;

            public CategoryDataGridViewRow()
            {
            }

            public CategoryDataGridViewRow(String inText)
            {
                this.myText = inText;
            }

            public String Text
            {
                get
                {
                    return this.myText;
                }
                set
                {
                    this.myText = value;
                }
            }

            public bool IsHiglighted
            {
                get
                {
                    return this.myHiglighted;
                }
                set
                {
                    this.myHiglighted = value;
                }
            }

            /// <summary>
            /// Loads the embedded folder image into a new Bitmap on every call and makes the
            /// library's image transparency colour transparent.
            /// </summary>
            public Bitmap GetBitmap()
            {
                Bitmap bitmap = new Bitmap(typeof(HierarchicalDataGridView), "HierarchicalDataGridView.Folder.bmp");
                bitmap.MakeTransparent((Color)ZalsaNia.Kernel.SX.Drawing.Color.ImageTransparentColor);
            
                return bitmap;
            }

            /// <summary>
            /// The band starts at the row's left edge. Its width is the row header width, or 1 when
            /// headers are hidden, plus the width of each visible column. Example: header width 40
            /// and visible columns of 100 and 80 give a 220 px band. Column cells are never painted
            /// for this row.
            /// </summary>
            protected override void PaintCells(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle rowBounds, int rowIndex, DataGridViewElementStates rowState, bool isFirstDisplayedRow, bool isLastVisibleRow, DataGridViewPaintParts paintParts)
            {
                if (this.DataGridView == null)
                {
                    return;
                }

                Rectangle bounds1 = rowBounds;
                if (this.DataGridView.RowHeadersVisible)
                {
                    bounds1.Width = this.DataGridView.RowHeadersWidth;
                }
                else
                {
                    bounds1.Width = 1;
                }
                foreach (DataGridViewCell currentCell in this.Cells)
                {
                    if (this.DataGridView.Columns[currentCell.ColumnIndex].Visible)
                    {
                        bounds1.Width += this.DataGridView.Columns[currentCell.ColumnIndex].Width;
                    }
                }
                bounds1 = DrawRow(graphics, bounds1);
            }

            /// <summary>
            /// Widens the band when needed so the text plus 5 px fits, fills it, outlines it in the
            /// grid colour, and draws the image and then the text. The text is centred vertically.
            /// The possibly widened bounds are returned.
            /// </summary>
            public Rectangle DrawRow(System.Drawing.Graphics inGraphics, Rectangle inBounds)
            {
                SizeF textSize = inGraphics.MeasureString(this.Text, this.DataGridView.Font);

                inBounds.Width = Math.Max(inBounds.Width, (int)textSize.Width + 5);

                Color color = Color.FromArgb(49, 106, 197);

                // Both gradient stops are the same colour, so the fill is flat: the selection
                // colour when highlighted, otherwise the dialog bottom colour.
                using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(inBounds, IsHiglighted ? color : (Color)ZalsaNia.Kernel.WX.Drawing.Colors.GraphicDialogBottomColor, this.IsHiglighted ? color : (Color)ZalsaNia.Kernel.WX.Drawing.Colors.GraphicDialogBottomColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    inGraphics.FillRectangle(brush, inBounds);
                }

                using (System.Drawing.SolidBrush gridLineBrush = new SolidBrush(this.DataGridView.GridColor))
                {
                    using (Pen linePen = new Pen(gridLineBrush))
                    {
                        inGraphics.DrawRectangle(linePen, inBounds.Left, inBounds.Top-1, inBounds.Width - 1, inBounds.Height);
                    }
                }

                // The image is a square of band height minus 4, drawn 5 px in and 2 px down.
                // Example: a 22 px band gets an 18 by 18 image at X + 5, and the text starts at X
                // + 10 + 20 = X + 30, just after the image ends at X + 23.
                inGraphics.DrawImage(this.GetBitmap(), inBounds.X + 5, inBounds.Y + 2, inBounds.Height - 4, inBounds.Height - 4);

                inGraphics.DrawString(this.Text, this.DataGridView.Font, IsHiglighted ? ZalsaNia.Kernel.WX.Drawing.Renderer.DialogSelectedTextBrush : ZalsaNia.Kernel.WX.Drawing.Renderer.DialogTextBrush, inBounds.X + 10 + (inBounds.Height - 2), inBounds.Y + (inBounds.Height - (int)textSize.Height) / 2);

                return inBounds;
            }

            /// <summary>
            /// Text is copied explicitly onto the clone; the highlight flag is not carried over.
            /// </summary>
            public override Object Clone()
            {
                CategoryDataGridViewRow result = base.Clone() as CategoryDataGridViewRow;
                result.Text = this.Text;

                return result;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalDataGridView"/> class.
        /// </summary>
        public HierarchicalDataGridView()
        {
            // Only the tree and group zone handlers are attached here. The grid and list view
            // handlers wait for Initialize because they go through the virtual grid properties.
            this.InitializeComponent();

            this.myUnDragableColumns = new List<DataGridViewColumn>();
            this.myIsInitializing = false;

            this.treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
            this.treeView.ItemDrag += new ItemDragEventHandler(treeView_ItemDrag);
            this.treeView.GiveFeedback += new GiveFeedbackEventHandler(treeView_GiveFeedback);

            // The tree panel starts hidden; UpdateTreeview shows it only while grouping columns
            // exist.
            this.bottomSplitContainer.Panel1Collapsed = true;
            this.groupZone.DragDrop += new DragEventHandler(this.groupZone_DragDrop);
            this.groupZone.DragOver += new DragEventHandler(this.groupZone_DragOver);
            this.myDataRows = new ArrayList();
            this.myRowToData = new Hashtable();
            // The details panel holding the condition grid and group zone starts hidden;
            // CollapseDetails toggles it.
            this.mainSplitContainer.Panel1Collapsed = true;

            // One-shot handler: on the first idle after construction it corrects the bottom split
            // container's layout, then unsubscribes itself.
            System.Windows.Forms.Application.Idle += new EventHandler(this.Application_Idle_ForSplitContainer);
        }

        private bool allowToggle = true;

        [
        Browsable(false)
        , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool AllowToggle
        {
            get
            {
                return this.allowToggle;
            }
            set
            {
                this.allowToggle = value;
            }
        }

        /// <summary>
        /// Returns null in this class. RegisterEvents, Initialize, PrepareColumns, the
        /// search-definition setup and the drop handlers all dereference it, so a working instance
        /// needs a type that returns a real condition grid.
        /// </summary>
        [
        Browsable(false)
        , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        internal virtual PdmConditionDataGridView ConditionDataGridView
        {
            get
            {
                return null;
            }
        }

        [
        Browsable(false)
        , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public ZalsaNia.Kernel.WX.Controls.SplitContainer SplitContainerCondition
        {
            get
            {
                return this.splitContainerCondition;
            }
        }

        /// <summary>
        /// Returns null in this class. Almost every method reads it without a null check, so a
        /// working instance needs a type that returns the row grid.
        /// </summary>
        [
        Browsable(false)
        , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual ZalsaNia.Kernel.WX.Controls.DataGridView DataGridView
        {
            get
            {
                return null;
            }
        }

        [
        Browsable(false)
        , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public SplitterPanel DataViewPanel
        {
            get
            {
                return this.bottomSplitContainer.Panel2;
            }
        }

        /// <summary>
        /// Returns 1 when the list view is the first child of the panel, which is the front of the
        /// z-order, and 0 otherwise. Setting 0 sends the list view behind the panel's other
        /// content; any other value brings it to the front.
        /// </summary>
        [
        Browsable(false)
        , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public int SelectedDataViewPanel
        {
            get { return this.bottomSplitContainer.Panel2.Controls[0] == this.largeIconListView ? 1 : 0 ; }
            set
            {
                if (value == 0)
                {
                    this.largeIconListView.SendToBack();
                    return;
                }

                this.largeIconListView.BringToFront();
            }
        }

        public int DataGridViewColumnMinimumCount
        {
            get
            {
                return this.myDataGridViewColumnMinimumCount;
            }
            set
            {
                this.myDataGridViewColumnMinimumCount = value;
            }
        }

        [
        Browsable(false)
        , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool IsDetailsCollapsed
        {
            get
            {
                return this.mainSplitContainer.Panel1Collapsed;
            }
        }

        [
        Browsable(false)
        , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool IsInitializing
        {
            get
            {
                return this.myIsInitializing;
            }
            set
            {
                this.myIsInitializing = value;
            }
        }

        [
        Browsable(false)
        , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public ListView LargeIconListView
        {
            get
            {
                return this.largeIconListView;
            }
        }

        [
        Browsable(false)
        , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public List<DataGridViewColumn> GroupingColumns
        {
            get
            {
                return this.myGroupingColumns;
            }
            set
            {
                this.myGroupingColumns = value;
            }
        }

        [
        Browsable(false)
        , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public List<DataGridViewColumn> UnDragableColumns
        {
            get
            {
                return this.myUnDragableColumns;
            }
            set
            {
                this.myUnDragableColumns = value;
            }
        }

        public ZalsaNia.Kernel.WX.Controls.TreeView TreeView
        {
            get
            {
                return this.treeView;
            }
        }

        /// <summary>
        /// Subscribes every grid, condition grid and list view handler when inRegister is true, and
        /// unsubscribes them when false. Removal uses fresh delegates for the same methods, which
        /// .NET matches by target and method. Initialize calls it with true and Dispose with false.
        /// </summary>
        void RegisterEvents(bool inRegister)
        {
            if (inRegister)
            {
                this.ConditionDataGridView.CellMouseDown += new DataGridViewCellMouseEventHandler(this.ConditionDataGridView_CellMouseDown);

                this.ConditionDataGridView.DragDrop += new DragEventHandler(this.ConditionDataGridView_DragDrop);
                this.ConditionDataGridView.DragOver += new DragEventHandler(this.ConditionDataGridView_DragOver);
                this.ConditionDataGridView.RowsRemoved += new DataGridViewRowsRemovedEventHandler(this.ConditionDataGridView_RowsRemoved);

                this.DataGridView.CellMouseDown += new DataGridViewCellMouseEventHandler(this.DataGridView_CellMouseDown);
                this.DataGridView.ColumnAdded += new DataGridViewColumnEventHandler(this.DataGridView_ColumnAdded);
                this.DataGridView.ColumnRemoved += new DataGridViewColumnEventHandler(this.DataGridView_ColumnRemoved);
                this.DataGridView.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.DataGridView_ColumnHeaderMouseClick);
                this.DataGridView.MouseMove += new MouseEventHandler(this.DataGridView_MouseMove);
                this.DataGridView.MouseUp += new MouseEventHandler(this.DataGridView_MouseUp);
                this.DataGridView.SelectionChanged += new EventHandler(this.DataGridView_SelectionChanged);
                this.DataGridView.Sorted += new EventHandler(this.DataGridView_Sorted);

                this.LargeIconListView.SelectedIndexChanged += new EventHandler(this.LargeIconListView_SelectedIndexChanged);
                this.LargeIconListView.MouseClick += new MouseEventHandler(this.LargeIconListView_MouseClick);
                return;
            }

            this.ConditionDataGridView.CellMouseDown -= new DataGridViewCellMouseEventHandler(this.ConditionDataGridView_CellMouseDown);

            this.ConditionDataGridView.DragDrop -= new DragEventHandler(this.ConditionDataGridView_DragDrop);
            this.ConditionDataGridView.DragOver -= new DragEventHandler(this.ConditionDataGridView_DragOver);
            this.ConditionDataGridView.RowsRemoved -= new DataGridViewRowsRemovedEventHandler(this.ConditionDataGridView_RowsRemoved);

            this.DataGridView.CellMouseDown -= new DataGridViewCellMouseEventHandler(this.DataGridView_CellMouseDown);
            this.DataGridView.ColumnAdded -= new DataGridViewColumnEventHandler(this.DataGridView_ColumnAdded);
            this.DataGridView.ColumnRemoved -= new DataGridViewColumnEventHandler(this.DataGridView_ColumnRemoved);
            this.DataGridView.ColumnHeaderMouseClick -= new DataGridViewCellMouseEventHandler(this.DataGridView_ColumnHeaderMouseClick);
            this.DataGridView.MouseMove -= new MouseEventHandler(this.DataGridView_MouseMove);
            this.DataGridView.MouseUp -= new MouseEventHandler(this.DataGridView_MouseUp);
            this.DataGridView.SelectionChanged -= new EventHandler(this.DataGridView_SelectionChanged);
            this.DataGridView.Sorted -= new EventHandler(this.DataGridView_Sorted);

            this.LargeIconListView.SelectedIndexChanged -= new EventHandler(this.LargeIconListView_SelectedIndexChanged);
            this.LargeIconListView.MouseClick -= new MouseEventHandler(this.LargeIconListView_MouseClick);
        }

        internal virtual List<HierachicalControlColumnTemplate> CreateColumnTemplates()
        {
            return null;
        }

        /// <summary>
        /// isUpdating stays set for the whole clear, so no paint runs against a half-cleared list.
        /// Items, images, the row-to-item map and the child controls (the family combo boxes) are
        /// all emptied.
        /// </summary>
        public void ClearListViewItems()
        {
            this.largeIconListView.isUpdating = true;
            this.LargeIconListView.Items.Clear();
            this.LargeIconListView.LargeImageList.Images.Clear();
            this.largeIconListView.RowToItem.Clear();
            this.largeIconListView.Controls.Clear();
            this.largeIconListView.isUpdating = false;
        }

        /// <summary>
        /// Creates a family or plain item for grid row inRowIndex and stores it in ioItems at
        /// inIndex. It also records row index to item position in RowToItem, so GetItemFromRow can
        /// find it once the array is added. Adding the same row index twice throws from
        /// Hashtable.Add.
        /// </summary>
        public void CreateListViewItem (int inRowIndex, string inItemName, int inIndex, ListViewItem[] ioItems, bool inIsFamilyRow)
        {
            HierachicalListViewItem item = null;
            if (inIsFamilyRow)
            {
                FamilyHierachicalListViewItem familyItem = new FamilyHierachicalListViewItem(inItemName);
                item = familyItem;
            }
            else
            {
                item = new HierachicalListViewItem(inItemName);
            }
            item.RowIndex = inRowIndex;
            this.largeIconListView.RowToItem.Add(inRowIndex, inIndex);
            ioItems[inIndex] = item;
        }

        /// <summary>
        /// Toggles the details panel rather than only collapsing it, and raises DetailsCollapsed on
        /// both opening and closing.
        /// </summary>
        public void CollapseDetails()
        {
            this.mainSplitContainer.Panel1Collapsed = !this.mainSplitContainer.Panel1Collapsed;
            this.OnDetailsCollapsed();
        }

        internal virtual void FillDataGridView()
        {
        }

        /// <summary>
        /// Sets the highlight on this node's category row and on the category rows of every
        /// descendant, recursively. It invalidates each row so the grid repaints it in the new
        /// colour.
        /// </summary>
        private void HighlightCategories(HierarchicalTreeNode inNode, bool inHighlight)
        {
            inNode.CategoryDataGridViewRow.IsHiglighted = inHighlight;
            this.DataGridView.InvalidateRow(inNode.CategoryDataGridViewRow.Index);

            foreach(TreeNode childNode in inNode.Nodes)
            {
                this.HighlightCategories(childNode as HierarchicalTreeNode, inHighlight);
            }
        }

        /// <summary>
        /// The image list size matches the 60 by 60 square drawn by OnDrawItem. The group zone gets
        /// this control as its container, and the condition grid is opened to drops before handlers
        /// are wired.
        /// </summary>
        public void Initialize()
        {
            this.largeIconListView.LargeImageList = new ImageList();
            this.largeIconListView.LargeImageList.ImageSize = new System.Drawing.Size(60, 60);
            this.groupZone.GroupZoneContainer = this;

            this.ConditionDataGridView.AllowDrop = true;
            this.RegisterEvents(true);
        }

        /// <summary>
        /// Sets up the columns of both grids without loading rows.
        /// </summary>
        public void PrepareColumns ()
        {
            this.ConditionDataGridView.InitializeColumns();
            this.InitializeColumns();
        }

        /// <summary>
        /// Same column setup as PrepareColumns, followed by filling the grid with data.
        /// </summary>
        public void InitializeDatas()
        {
            this.ConditionDataGridView.InitializeColumns();
            this.InitializeColumns();
            this.FillDataGridView();
        }

        /// <summary>
        /// Restores a saved search. Condition rows come first, then the column minimum count, then
        /// the columns from templates. Grouping and undraggable columns are then matched by grid
        /// column index, and indexes with no matching column are skipped. The search runs only when
        /// inExecuteSearch is true, and the saved panel choice is applied last.
        /// </summary>
        public void InitializeWithSearchDefinition(ZalsaNia.Kernel.TX.Properties.Conditions.PropertyCondition inConditions, int inColumnMinimumCount, List<int> inSortingColumns, List<int> inUnDragableColumns, List<HierachicalControlColumnTemplate> inColumns, int inSelectedDataViewPanel, bool inExecuteSearch)
        {
            this.ConditionDataGridView.InitializeColumns();
            this.ConditionDataGridView.InitializeFromConditions(inConditions);
            this.myDataGridViewColumnMinimumCount = inColumnMinimumCount;

            this.InitializeColumnsFromTemplate(inColumns);
            // Clears grouping and makes grid column 2 the pending sort column before the saved
            // grouping columns are added back below.
            this.InitializeSortingColumns(2);

            if (this.myGroupingColumns != null)
            {
                this.myGroupingColumns.Clear();
            }

            if (inSortingColumns.Count != 0)
            {
                if (this.myGroupingColumns == null)
                {
                    this.myGroupingColumns = new List<DataGridViewColumn>(inSortingColumns.Count);
                }

                for (int i = 0; i < inSortingColumns.Count; i++)
                {
                    foreach (DataGridViewColumn column in this.DataGridView.Columns)
                    {
                        if (column.Index == inSortingColumns[i])
                        {
                            this.GroupingColumns.Add(column);
                            break;
                        }
                    }
                }
            }

            // These entries are appended to whatever the list already holds.
            for (int i = 0; i < inUnDragableColumns.Count; i++)
            {
                foreach (DataGridViewColumn column in this.DataGridView.Columns)
                {
                    if (column.Index == inUnDragableColumns[i])
                    {
                        this.UnDragableColumns.Add(column);
                        break;
                    }
                }
            }

            if(inExecuteSearch)
            {
                this.FillDataGridView();
            }

            this.SetSelectedDataViewPanel(inSelectedDataViewPanel);
        }

        /// <summary>
        /// Resets grouping and the applied sort, and queues column inIndex for the next
        /// UpdateContent; this throws when the grid has no column at that index.
        /// </summary>
        internal void InitializeSortingColumns (int inIndex)
        {
            if (this.myGroupingColumns != null)
            {
                this.myGroupingColumns.Clear();
            }
            this.myOldSortedColumn = null;
            this.myNewSortedColumn = this.DataGridView.Columns[inIndex];
        }

        internal virtual void InitializeColumns()
        {
        }

        protected virtual void InitializeColumnsFromTemplate(List<HierachicalControlColumnTemplate> inColumns)
        {
        }

        /// <summary>
        /// Raised only when at least one handler is attached.
        /// </summary>
        public void OnDetailsCollapsed()
        {
            if (this.DetailsCollapsed != null)
            {
                this.DetailsCollapsed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns myDataRows to plain data entries: category entries are removed, then family
        /// entries, and every remaining entry is made visible again. The loops run backward so
        /// RemoveAt never shifts an entry that has not been checked yet. The tree, list items and
        /// list groups are cleared too.
        /// </summary>
        public void ResetTreeView()
        {
            this.treeView.Nodes.Clear();
            for (int i = this.myDataRows.Count - 1; i >= 0; i--)
            {
                if ((this.myDataRows[i] as HierarchicalDataGridViewData).CategoryRow != null)
                {
                    this.myDataRows.RemoveAt(i);
                }
            }
            for (int i = this.myDataRows.Count - 1; i >= 0; i--)
            {
                if ((this.myDataRows[i] as HierarchicalDataGridViewData).FamilyRow != null)
                {
                    this.myDataRows.RemoveAt(i);
                }
            }
            for (int i = this.myDataRows.Count - 1; i >= 0; i--)
            {
                (this.myDataRows[i] as HierarchicalDataGridViewData).Visible = true;
            }
            this.ClearListViewItems();
            this.LargeIconListView.Groups.Clear();
        }

        /// <summary>
        /// After switching panels, when the grid has a selection and the list view is shown, the
        /// list follows the grid. It selects and scrolls to the item for the first selected cell's
        /// row. When that item is missing or already selected, it scrolls to the category of the
        /// selected tree node instead.
        /// </summary>
        internal void SetSelectedDataViewPanel (int inSelectedDataViewPanel)
        {
            this.SelectedDataViewPanel = inSelectedDataViewPanel;

            if (this.DataGridView.SelectedCells.Count != 0)
            {
                if (inSelectedDataViewPanel == 1)
                {
                    DataGridViewRow row = this.DataGridView.Rows[this.DataGridView.SelectedCells[0].RowIndex];
                    HierachicalListViewItem item = this.largeIconListView.GetItemFromRow(row);
                    if ((item != null) && !item.Selected)
                    {
                        item.Selected = true;
                        this.largeIconListView.ScrollToRow(row);
                        return;
                    }

                    if (this.TreeView.SelectedNode != null)
                    {
                        this.largeIconListView.ScrollToRow((this.TreeView.SelectedNode as HierarchicalTreeNode).CategoryDataGridViewRow);
                    }
                }
            }
        }

        public void SetListViewIsUpdating(bool inInitializationMode)
        {
            this.largeIconListView.IsUpdating = inInitializationMode;
        }

        /// <summary>
        /// Rebuilds grouping and sorting under a wait cursor. Before the rebuild it keeps the
        /// column 1 value of the first selected cell's row, which BuildRowContextMenu treats as a
        /// MinorRevisionId, and hands it to SetCurrentRevision afterwards.
        /// </summary>
        public void UpdateContent()
        {
            Cursor oldCurrentCursor = Cursor.Current;
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            object currentRevision = null;
            if ((this.DataGridView.Rows.Count != 0) && (this.DataGridView.SelectedCells.Count != 0))
            {
                int selectedRow = this.DataGridView.SelectedCells[0].RowIndex;
                currentRevision = this.DataGridView.Rows[selectedRow].Cells[1].Value;
            }

            this.UpdateContentWithCurrentVersion(currentRevision);

            Cursor.Current = oldCurrentCursor;
        }

        /// <summary>
        /// Rebuild pipeline: reset the previous grouping, hide grouped columns, choose sort mode
        /// and direction, sort myDataRows, then UpdateTreeview rebuilds categories, the tree and
        /// the grid. The current revision is applied last, once the rows exist again.
        /// </summary>
        internal void UpdateContentWithCurrentVersion (object inCurrentRevision)
        {
            this.ResetTreeView();

            foreach (DataGridViewColumn column in this.DataGridView.Columns)
            {
                // Columns below the minimum count are never touched. The others are hidden while
                // they are grouping columns and shown otherwise, so removing a grouping column
                // makes it visible again.
                if (column.Index >= this.DataGridViewColumnMinimumCount)
                {
                    column.Visible = (this.GroupingColumns == null) || !this.myGroupingColumns.Contains(column);
                }
            }

            // With no data there is nothing to sort or group; the emptied tree and list are only
            // repainted.
            if (this.myDataRows.Count == 0)
            {
                this.Invalidate(true);

                return;
            }
            
            // A remembered sort column that has since left the grid is forgotten. IndexOf also
            // gives -1 for null, which leaves null unchanged.
            if (this.DataGridView.Columns.IndexOf(this.myOldSortedColumn) == -1)
            {
                this.myOldSortedColumn = null;
            }

            if (this.DataGridView.Columns.IndexOf(this.myNewSortedColumn) == -1)
            {
                this.myNewSortedColumn = null;
            }

            if (this.DataGridView.VirtualMode == false)
            {
                // A non-virtual grid without grouping sorts itself on header click (Automatic),
                // and this control forgets its own sort state. DataGridView_ColumnHeaderMouseClick
                // then steps aside once the grid reports a SortedColumn.
                if ((this.GroupingColumns == null) || (this.GroupingColumns.Count == 0))
                {
                    for (int i = 0; i < this.DataGridView.Columns.Count; i++)
                    {
                        DataGridViewColumn column = this.DataGridView.Columns[i];
                        column.SortMode = DataGridViewColumnSortMode.Automatic;

                        this.myNewSortedColumn = null;
                        this.myOldSortedColumn = null;
                    }
                }
                else
                {
                    // With grouping, or in virtual mode, header clicks must not sort the grid
                    // directly: the rows are reordered in myDataRows so categories stay in place.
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

            // Sort keys are the grouping columns followed by the clicked column. Clicking the same
            // column again flips its current glyph direction. A different column starts ascending
            // and clears the old glyph. With no new click, the old column is reused in the
            // direction its glyph shows. Example: old and new both Name with an Ascending glyph
            // give Descending.
            List<DataGridViewColumn> sortingColumns = new List<DataGridViewColumn>();
            ListSortDirection direction = ListSortDirection.Ascending;

            if ((this.GroupingColumns != null) && (this.GroupingColumns.Count != 0))
            {
                sortingColumns.AddRange(this.GroupingColumns);
            }

            if (this.myNewSortedColumn != null)
            {
                sortingColumns.Add(this.myNewSortedColumn);
                if (this.myOldSortedColumn != null)
                {
                    if (this.myOldSortedColumn == this.myNewSortedColumn)
                    {
                        if (this.myOldSortedColumn.HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                        }
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                        this.myOldSortedColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
                    }
                }
                else
                {
                    direction = ListSortDirection.Ascending;
                }
            }
            else
            {
                if (this.myOldSortedColumn != null)
                {
                    sortingColumns.Add(this.myOldSortedColumn);
                    this.myNewSortedColumn = this.myOldSortedColumn;
                    if (this.myOldSortedColumn.HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    else
                    {
                        direction = ListSortDirection.Descending;
                    }
                }
            }

            if (sortingColumns.Count != 0)
            {
                // ArrayList.Sort is not stable, so entries equal on every key may change relative
                // order between rebuilds.
                this.myDataRows.Sort(new DataRowComparer(sortingColumns, this.myNewSortedColumn, direction, this.myDataGridViewColumnMinimumCount));
            }

            // The applied column gets the glyph for its direction and becomes the old column,
            // which the next same-column click compares against.
            if (this.myNewSortedColumn != null)
            {
                this.myNewSortedColumn.HeaderCell.SortGlyphDirection = (direction == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending);
                this.myOldSortedColumn = this.myNewSortedColumn;
                this.myNewSortedColumn = null;
            }

            this.UpdateTreeview();
            this.SetCurrentRevision(inCurrentRevision);
        }

        internal virtual void SetCurrentRevision(object inRevision)
        {
        }

        /// <summary>
        /// Expects myDataRows sorted by the grouping columns. For each visible entry it compares
        /// every grouping value with the current node at that level. At the first level that
        /// differs, or has no node, it creates a node and clears all deeper levels, so those levels
        /// get new nodes too. Whenever a level changed, a category entry and a ListViewGroup named
        /// after the node texts are added before the entry.
        /// </summary>
        public void UpdateTreeview()
        {
            if ((this.GroupingColumns == null) || (this.GroupingColumns.Count == 0))
            {
                this.bottomSplitContainer.Panel1Collapsed = true;
            }
            else
            {
                this.bottomSplitContainer.Panel1Collapsed = false;
                List<HierarchicalTreeNode> treeNodes = new List<HierarchicalTreeNode>(this.GroupingColumns.Count);
                // The list is filled with nulls so each level can be indexed before any node
                // exists.
                treeNodes.AddRange(new HierarchicalTreeNode[this.GroupingColumns.Count]);
                ListViewGroup oldGroup = null;
                int i = 0;
                int currentIndex = 0;

                while (i < this.myDataRows.Count)
                {
                    HierarchicalDataGridViewData row = this.myDataRows[i] as HierarchicalDataGridViewData;
                    if (row.Visible)
                    {
                        bool modified = false;
                        for (int j = 0; j < this.GroupingColumns.Count; j++)
                        {
                            Object cellObject = row.GetCellValue(this.GroupingColumns[j].Index - this.myDataGridViewColumnMinimumCount);
                            int compareResult = 0;

                            if (treeNodes[j] != null)
                            {
                                if (treeNodes[j].Tag != null)
                                {
                                    // Node tags hold the raw cell values, and each tag is compared
                                    // with CompareTo against the new value. A node with a null tag
                                    // matches a null value, because compareResult stays 0.
                                    compareResult = (treeNodes[j].Tag as IComparable).CompareTo(cellObject);
                                }
                                else
                                {
                                    if (cellObject != null)
                                    {
                                        compareResult = 1;
                                    }
                                }
                            }
                            // A value that differs at this level closes the current node and
                            // starts a sibling under the parent level's node.
                            if ((treeNodes[j] == null) || (compareResult != 0))
                            {
                                if (cellObject == null)
                                {
                                    treeNodes[j] = new HierarchicalTreeNode(string.Empty);
                                }
                                else
                                {
                                    // Header text comes from the column's editing control
                                    // formatter when the column is an editing column with a
                                    // template. Otherwise it is the value's ToString. An editing
                                    // column without a template, or whose formatter returns null,
                                    // gives an empty header.
                                    string groupHeaderText = string.Empty;
                                    ZalsaNia.Kernel.WX.Controls.DataGridViewEditingColumn column = this.DataGridView.Columns[this.GroupingColumns[j].Index] as ZalsaNia.Kernel.WX.Controls.DataGridViewEditingColumn;
                                    if (column == null)
                                    {
                                        groupHeaderText = cellObject.ToString();
                                    }
                                    else
                                    {
                                        ZalsaNia.Kernel.WX.Controls.IDataGridViewGenericEditingControl editingControl = column.EditingControlTemplate;
                                        if (editingControl != null)
                                        {
                                            Object textObject = editingControl.FormatValue(cellObject);
                                            if (textObject != null)
                                            {
                                                groupHeaderText = textObject.ToString();
                                            }
                                        }
                                    }

                                    treeNodes[j] = new HierarchicalTreeNode(groupHeaderText);
                                }
                                treeNodes[j].Tag = cellObject;

                                if (j == 0)
                                {
                                    this.treeView.Nodes.Add(treeNodes[j]);
                                }
                                else
                                {
                                    HierarchicalTreeNode parentTree = treeNodes[j - 1];
                                    parentTree.Nodes.Add(treeNodes[j]);
                                }

                                // Deeper levels are cleared so each of them creates a fresh node
                                // under the one just made.
                                for (int k = j + 1; k < treeNodes.Count; k++)
                                {
                                    treeNodes[k] = null;
                                }
                                modified = true;
                            }
                        }
                        if (modified)
                        {
                            // The group name joins the level texts with " / "; a level with a null
                            // value adds no text but keeps its separator. Example: levels "Parts"
                            // and "Draft" give "Parts / Draft".
                            string group = "";
                            foreach (HierarchicalTreeNode node in treeNodes)
                            {
                                if (node.Tag != null)
                                {
                                    group += node.Text;
                                }

                                if (treeNodes.GetLast() != node)
                                {
                                    group += " / ";
                                }
                            }
                            // The category entry goes in at i and pushes the current entry to i +
                            // 1; this increment plus the one at the end of the loop step over
                            // both.
                            this.AddCategoryRow(i, group);

                            // Only nodes without a category row get this one, so each node points
                            // at the first category under it, which is where a tree click scrolls
                            // to.
                            foreach (HierarchicalTreeNode node in treeNodes)
                            {
                                if (node.CategoryDataGridViewRow == null)
                                {
                                    node.CategoryDataGridViewRow = (this.myDataRows[i] as HierarchicalDataGridViewData).CategoryRow;
                                }
                            }

                            i++;
                            
                            ListViewGroup newGroup = new ListViewGroup(group);
                            this.LargeIconListView.Groups.Add(newGroup);
                        }
                    }
                    i++;
                    currentIndex++;
                }
            }

            // Grid rows and list items are rebuilt from the regrouped list whether or not grouping
            // exists.
            this.AddFamilyRowToDataRows();

            this.Invalidate(true);
        }

        /// <summary>
        /// A category entry wraps a new CategoryDataGridViewRow named inName and has no revision,
        /// name, family or dimensional data. Inserting at inIndex shifts the entry previously at
        /// that index and every later one down by one.
        /// </summary>
        protected virtual void AddCategoryRow(int inIndex, string inName)
        {
            HierarchicalDataGridViewData data = new HierarchicalDataGridViewData();
            data.Revision = null;
            data.Data = new CategoryDataGridViewRow(inName);
            data.Name = null;
            data.Visible = true;
            data.Family = null;
            data.DimensionalData = null;

            this.myDataRows.Insert(inIndex, data);
        }

        protected virtual void AddFamilyRow()
        {
        }

        /// <summary>
        /// Reuses the control's context menu and empties it, or creates one. Show and Open entries
        /// are added only when column 1 of grid row inSelectedRow holds a MinorRevisionId, and each
        /// entry carries that id in Tag for its click handler. Without an id the menu stays empty.
        /// </summary>
        private void BuildRowContextMenu(int inSelectedRow)
        {
            if (this.ContextMenuStrip == null)
            {
                this.ContextMenuStrip = new ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip();
            }
            else
            {
                this.ContextMenuStrip.Items.Clear();
            }

            MinorRevisionId minorRevisionId = this.DataGridView.Rows[inSelectedRow].Cells[1].Value as MinorRevisionId;
            if (minorRevisionId == null)
            {
                return;
            }

            ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem showMenuItem = new ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem();
            showMenuItem.Text = ZalsaNia.Kernel.WX.Controls.Resources.Manager.GetString("Show in project tree");
            showMenuItem.Click += new EventHandler(showMenuItem_Click);
            showMenuItem.Tag = minorRevisionId;
            showMenuItem.Image = SX.ResourceDictionary.GetResourceBitmap(typeof(HierarchicalDataGridView), "Show", new Size(16,16));
            showMenuItem.ImageAlign = ContentAlignment.MiddleLeft;

            this.ContextMenuStrip.Items.Add(showMenuItem);

            ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem openMenuItem = new ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem();
            openMenuItem.Text = ZalsaNia.Kernel.WX.Controls.Resources.Manager.GetString("Open");
            openMenuItem.Click += new EventHandler(openMenuItem_Click);
            openMenuItem.Tag = minorRevisionId;
            openMenuItem.Image = SX.ResourceDictionary.GetResourceBitmap(typeof(HierarchicalDataGridView), "Open", new Size(16, 16));
            openMenuItem.ImageAlign = ContentAlignment.MiddleLeft;

            this.ContextMenuStrip.Items.Add(openMenuItem);
        }

        /// <summary>
        /// Leaving the control cancels any pending column drag, so the next press starts a fresh
        /// one.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Clear dragged column for a new drag action
            this.myDraggedColumn = null;
            this.myDraggedRow = null;
            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Clear dragged column for a new drag action
            if (e.KeyCode == Keys.Escape)
            {
                this.myDraggedColumn = null;
                this.myDraggedRow = null;
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Unsubscribes first, so it runs on one idle only. When one panel of the bottom split
        /// container is collapsed but the visible panel does not fill the container, the collapsed
        /// flag is set off and on again to force the layout to recompute. A zero-sized control is
        /// left as it is.
        /// </summary>
        private void Application_Idle_ForSplitContainer(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Idle -= new EventHandler(this.Application_Idle_ForSplitContainer);
            if ((this.Width == 0) || (this.Height == 0))
            {
                return;
            }

            if ((this.bottomSplitContainer.Panel1Collapsed && this.bottomSplitContainer.Panel2.IsHandleCreated) || (this.bottomSplitContainer.Panel2Collapsed && this.bottomSplitContainer.Panel1.IsHandleCreated))
            {
                if (this.bottomSplitContainer.Orientation == Orientation.Vertical)
                {
                    if (this.bottomSplitContainer.Panel1Collapsed)
                    {
                        if (this.bottomSplitContainer.Panel2.Size != this.bottomSplitContainer.Size)
                        {
                            this.bottomSplitContainer.Panel1Collapsed = false;
                            this.bottomSplitContainer.Panel1Collapsed = true;
                        }
                    }
                    else
                    {
                        if (this.bottomSplitContainer.Panel2Collapsed)
                        {
                            if (this.bottomSplitContainer.Panel1.Size != this.bottomSplitContainer.Size)
                            {
                                this.bottomSplitContainer.Panel2Collapsed = false;
                                this.bottomSplitContainer.Panel2Collapsed = true;
                            }
                        }
                    }
                }
                else
                {
                    if (this.bottomSplitContainer.Orientation == Orientation.Horizontal)
                    {
                        if (this.bottomSplitContainer.Panel1Collapsed)
                        {
                            if (this.bottomSplitContainer.Panel2.Size != this.bottomSplitContainer.Size)
                            {
                                this.bottomSplitContainer.Panel1Collapsed = false;
                                this.bottomSplitContainer.Panel1Collapsed = true;
                            }
                        }
                        else
                        {
                            if (this.bottomSplitContainer.Panel2Collapsed)
                            {
                                if (this.bottomSplitContainer.Panel1.Size != this.bottomSplitContainer.Size)
                                {
                                    this.bottomSplitContainer.Panel2Collapsed = false;
                                    this.bottomSplitContainer.Panel2Collapsed = true;
                                }
                            }
                        }
                    }
                }
            }
        }


        protected virtual void DataGridView_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
        }

        protected virtual void DataGridView_ColumnRemoved(object sender, DataGridViewColumnEventArgs e)
        {
        }

        private void ConditionDataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        /// <summary>
        /// Accepting Link lets drags from the grid header and from the tree drop here.
        /// </summary>
        private void ConditionDataGridView_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Link;
        }

        /// <summary>
        /// Handles two drag sources. A column drag from the grid adds an equality condition on that
        /// column with the dragged cell's value, or null for a header drag. A tree node finds its
        /// depth by counting HierarchicalTreeNode ancestors, picks the grouping column at that
        /// depth, and reads the value from the row right after the node's category row. Example: a
        /// node with one ancestor uses GroupingColumns[1].
        /// </summary>
        private void ConditionDataGridView_DragDrop(object sender, DragEventArgs e)
        {

            if (!e.Data.GetDataPresent(typeof(HierarchicalTreeNode)))
            {
                ZalsaNia.Kernel.WX.Controls.DataGridViewColumn dgCol = this.myDraggedColumn as ZalsaNia.Kernel.WX.Controls.DataGridViewColumn;
                object value = null;
                if (this.myDraggedRow != null)
                {
                    value = this.myDraggedRow.Cells[this.myDraggedColumn.Index].Value;
                }
                this.ConditionDataGridView.AddRow(dgCol, PropertyOperator.Equals, value, ConditionOperator.And);

                this.myDraggedColumn = null;
                this.myDraggedRow = null;
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            else if (e.Data.GetData(typeof(HierarchicalTreeNode)) is HierarchicalTreeNode)
            {
                HierarchicalTreeNode node = e.Data.GetData(typeof(HierarchicalTreeNode)) as HierarchicalTreeNode;
                int currentLevel = 0;
                HierarchicalTreeNode parent;
                for (parent = node.Parent as HierarchicalTreeNode; parent != null; parent = parent.Parent as HierarchicalTreeNode)
                {
                    currentLevel++;
                }
                DataGridViewColumn column = this.GroupingColumns[currentLevel];
                DataGridViewRow row = this.DataGridView.Rows[(node.CategoryDataGridViewRow.Index + 1)];
                object value = row.Cells[column.Index].Value;
                ZalsaNia.Kernel.WX.Controls.DataGridViewColumn dgCol = column as ZalsaNia.Kernel.WX.Controls.DataGridViewColumn;
                this.ConditionDataGridView.AddRow(dgCol, PropertyOperator.Equals, value, ConditionOperator.And);
            }
        }

        /// <summary>
        /// Clears the condition grid's selection once only one row is left.
        /// </summary>
        private void ConditionDataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (this.ConditionDataGridView.Rows.Count == 1)
            {
                this.ConditionDataGridView.ClearSelection();
            }
        }

        /// <summary>
        /// Holding Shift hands the press to the grid's own column reordering. Otherwise, a press
        /// whose Y is within the header height can start a drag when the column is not grouped, not
        /// undraggable and not being resized. No drag starts once the grouping columns number
        /// Columns.Count - 1 - minimum; with 10 columns and a minimum of 2 that limit is 7.
        /// </summary>
        protected virtual void DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (Control.ModifierKeys == Keys.Shift)
            {
                this.DataGridView.AllowUserToOrderColumns = true;
                return;
            }

            if (e.Location.Y >= this.DataGridView.ColumnHeadersHeight)
            {
                return;
            }

            if (e.ColumnIndex < 0)
            {
                return;
            }

            DataGridViewColumn column = this.DataGridView.Columns[e.ColumnIndex];
            if (this.GroupingColumns != null)
            {
                if ((this.GroupingColumns.Contains(column)) || (this.GroupingColumns.Count == (this.DataGridView.Columns.Count - 1 - this.DataGridViewColumnMinimumCount)))
                {
                    return;
                }
            }

            if (this.UnDragableColumns.Contains(column))
            {
                return;
            }

            // A SizeWE cursor means the press is on a column edge for resizing, not a drag.
            if (System.Windows.Forms.Cursor.Current == System.Windows.Forms.Cursors.SizeWE)
            {
                return;
            }

            // The grid's own reordering is switched off so it doesn't move the column during this
            // drag; DataGridView_MouseUp switches it back on.
            this.DataGridView.AllowUserToOrderColumns = false;
            this.myDraggedColumn = column;
            if (e.RowIndex > -1)
            {
                this.myDraggedRow = this.DataGridView.Rows[e.RowIndex];
            }
            else
            {
                System.Windows.Forms.Cursor.Current = ZalsaNia.Kernel.WX.Controls.HierarchicalGroupZone.DragColumnCursor;
            }
        }

        /// <summary>
        /// When the grid has sorted itself (non-virtual mode with Automatic sort), nothing more is
        /// done. Otherwise the clicked column is queued as the new sort column and the whole view
        /// is rebuilt.
        /// </summary>
        private void DataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (this.DataGridView.VirtualMode == false && this.DataGridView.SortedColumn != null)
            {
                return;
            }
            this.myNewSortedColumn = this.DataGridView.Columns[e.ColumnIndex];

            this.UpdateContent();
        }

        /// <summary>
        /// Dragging a header back over the header band while details are hidden opens the details
        /// panel. CollapseDetails toggles, and the collapsed check makes it open, so the group zone
        /// and condition grid become drop targets.
        /// </summary>
        private void DataGridView_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.myDraggedColumn != null)
            {
                if (Cursor.Current == ZalsaNia.Kernel.WX.Controls.HierarchicalGroupZone.DragColumnCursor)
                {
                    if (this.IsDetailsCollapsed)
                    {
                        if (e.Y < this.DataGridView.ColumnHeadersHeight)
                        {
                            this.CollapseDetails();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On release, the cursor's screen position is tested first against the group zone and then
        /// against the condition grid, and both require the details panel to be open. A drop on the
        /// zone adds a grouping level and rebuilds. A drop on the condition grid adds an equality
        /// condition. A release anywhere else keeps the drag state until mouse leave or Escape.
        /// </summary>
        private void DataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.myDraggedColumn == null)
            {
                return;
            }

            if (!this.DataGridView.AllowUserToOrderColumns)
            {
                this.DataGridView.AllowUserToOrderColumns = true;
            }

            Point mouseCoords = this.groupZone.PointToClient(Cursor.Position);

            if (this.groupZone.ClientRectangle.Contains(mouseCoords) && !this.IsDetailsCollapsed)
            {
                if (this.GroupingColumns == null)
                {
                    this.GroupingColumns = new List<DataGridViewColumn>();
                }

                this.GroupingColumns.Add(this.myDraggedColumn);
                this.UpdateContent();

                this.myDraggedColumn = null;
                this.myDraggedRow = null;

                Cursor.Current = System.Windows.Forms.Cursors.Default;
                return;
            }

            mouseCoords = this.ConditionDataGridView.PointToClient(Cursor.Position);

            if (this.ConditionDataGridView.ClientRectangle.Contains(mouseCoords) && !this.IsDetailsCollapsed)
            {
                ZalsaNia.Kernel.WX.Controls.DataGridViewColumn dgCol = this.myDraggedColumn as ZalsaNia.Kernel.WX.Controls.DataGridViewColumn;
                object value = null;
                if (this.myDraggedRow != null)
                {
                    value = this.myDraggedRow.Cells[this.myDraggedColumn.Index].Value;
                }

                this.ConditionDataGridView.AddRow(dgCol, PropertyOperator.Equals, value, ConditionOperator.And);

                this.myDraggedColumn = null;
                this.myDraggedRow = null;

                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            int selectedCount = this.DataGridView.SelectedCells.Count;
        }

        /// <summary>
        /// Re-sorts the icon view by row index so its order follows the grid's new row order.
        /// </summary>
        private void DataGridView_Sorted(object sender, EventArgs e)
        {
            this.LargeIconListView.Sort();
        }

        /// <summary>
        /// Ignored during list rebuilds. When none of the item's grid row cells is selected, the
        /// row's first visible cell is selected and the grid scrolls so that row is first shown.
        /// Items with a row index outside the grid do nothing.
        /// </summary>
        private void LargeIconListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((this.LargeIconListView.SelectedItems.Count != 0) && (!this.largeIconListView.IsUpdating))
            {
                HierachicalListViewItem item = this.largeIconListView.SelectedItems[0] as HierachicalListViewItem;
                if (item != null)
                {
                    if ((item.RowIndex >= 0) && (item.RowIndex < this.DataGridView.Rows.Count))
                    {
                        bool select = false;
                        foreach (DataGridViewColumn column in this.DataGridView.Columns)
                        {
                            if (this.DataGridView.Rows[item.RowIndex].Cells[column.Index].Selected)
                            {
                                select = true;
                            }
                        }

                        if (!select)
                        {
                            foreach (DataGridViewColumn column in this.DataGridView.Columns)
                            {
                                if (column.Visible)
                                {
                                    if (this.DataGridView.Rows[item.RowIndex].Cells[column.Index].Selected)
                                    {
                                        break;
                                    }
                                    this.DataGridView.Rows[item.RowIndex].Cells[column.Index].Selected = true;
                                    this.DataGridView.FirstDisplayedScrollingRowIndex = item.RowIndex;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the document revision carried in the menu item's Tag through the current PDM
        /// client.
        /// </summary>
        private void openMenuItem_Click(object sender, EventArgs e)
        {
            ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem menuItemSender = (ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem)sender;
            MinorRevisionId minorRevisionId = menuItemSender.Tag as MinorRevisionId;

            if (minorRevisionId == null)
            {
                return;
            }

            PdmClientStore.CurrentPdmClient.ActivateDocument(minorRevisionId,ReadMode.Default,true);
        }

        /// <summary>
        /// The object id is first looked up in the vault as a folder, which gets the focus when
        /// found. Otherwise the minor revision is searched and focused. An UndoableException from
        /// focusing is reported to the user; other exceptions propagate.
        /// </summary>
        private void showMenuItem_Click(object sender, EventArgs e)
        {
            ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem menuItemSender = (ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem)sender;
            MinorRevisionId minorRevisionId = menuItemSender.Tag as MinorRevisionId;

            if (minorRevisionId == null)
            {
                return;
            }

            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            IFolder document;

            document = pdmClient.SearchObjectInVault(minorRevisionId.ObjectId) as IFolder;

            if (document != null)
            {
                pdmClient.FocusOnObject(document);

                return;
            }

            IDocumentMinorRevision minorRevision = pdmClient.SearchDocumentMinorRevision(minorRevisionId);

            if (minorRevision == null)
            {
                return;
            }

            try
            {
                pdmClient.FocusOnMinorRevision(minorRevision);
            }
            catch (ZalsaNia.Kernel.TX.Undo.UndoableException ex)
            {
                ZalsaNia.Kernel.SX.UI.Reporting.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// The menu is built only for a right click with exactly one selected item, and it uses
        /// that item's index as the row.
        /// </summary>
        private void LargeIconListView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;

            if (this.largeIconListView.SelectedIndices.Count != 1)
                return;

            int selectedRow = this.largeIconListView.SelectedIndices[0];
            if (selectedRow == -1)
                return;

            this.BuildRowContextMenu(selectedRow);
        }

        private void groupZone_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Link;
        }

        /// <summary>
        /// The zone may receive the drop before any grouping exists, so the list is created on
        /// demand. A drop with no dragged column, such as a tree node, only resets the drag state.
        /// </summary>
        private void groupZone_DragDrop(object sender, DragEventArgs e)
        {
            if (this.GroupingColumns == null)
            {
                this.GroupingColumns = new List<DataGridViewColumn>();
            }

            if (this.myDraggedColumn != null)
            {
                this.GroupingColumns.Add(this.myDraggedColumn);
                this.UpdateContent();
            }

            this.myDraggedColumn = null;
            this.myDraggedRow = null;
            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Highlights the selected node's subtree after clearing all highlights. The grid then
        /// scrolls step by step until the node's category row is the first row shown, pausing
        /// before each step. The step is offset / 3; an offset of 3 to 5 moves 2 rows and an offset
        /// under 3 moves 1. Example: offset 12 moves 4 rows per step.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            HierarchicalTreeNode treeNode = e.Node as HierarchicalTreeNode;
            if (treeNode == null)
            {
                return;
            }

            foreach(TreeNode mainNode in this.treeView.Nodes)
            {
                this.HighlightCategories(mainNode as HierarchicalTreeNode, false);
            }

            this.HighlightCategories(treeNode, true);

            while (this.DataGridView.FirstDisplayedScrollingRowIndex != treeNode.CategoryDataGridViewRow.Index)
            {
                int offSet = treeNode.CategoryDataGridViewRow.Index - this.DataGridView.FirstDisplayedScrollingRowIndex;

                int scrollDirection = offSet / 3;

                if (Math.Abs(offSet) == 3 || Math.Abs(offSet) == 4 || Math.Abs(offSet) == 5)
                {
                    if (offSet > 0)
                    {
                        scrollDirection = 2;
                    }
                    else
                    {
                        scrollDirection = -2;
                    }
                }

                if (scrollDirection == 0)
                {
                    if (offSet > 0)
                    {
                        scrollDirection = 1;
                    }
                    else
                    {
                        scrollDirection = -1;
                    }
                }

                // Make no more than one row move each 50 milliseconds
                DateTime startTime = System.DateTime.Now;
                int ticksCount = 0;
                TimeSpan durationTime;
                // The pause is 500000 ticks divided by the step size; with a step of 4 it is
                // 125000 ticks, 12.5 ms.
                do
                {
                    durationTime = System.DateTime.Now.Subtract(startTime);
                    ticksCount++;
                }
                while (durationTime.Ticks <= 500000/Math.Abs(scrollDirection));

                // Check if the row at new scrollDirection is visible (because not filtered)
                while (!this.DataGridView.Rows[this.DataGridView.FirstDisplayedScrollingRowIndex + scrollDirection].Visible)
                {
                    if (offSet > 0)
                    {
                        scrollDirection++;
                    }
                    else
                    {
                        scrollDirection--;
                    }
                }

                // Move smoothly the scroll to show the selected row
                int firstDisplayedBefore = this.DataGridView.FirstDisplayedScrollingRowIndex;
                this.DataGridView.FirstDisplayedScrollingRowIndex = this.DataGridView.FirstDisplayedScrollingRowIndex + scrollDirection;

                // If the scroll row index is not moving, the subrow is big so force the process to show the row at least
                if (this.DataGridView.FirstDisplayedScrollingRowIndex == firstDisplayedBefore)
                {
                    break;
                }

                // The grid is repainted after each step so the scroll is seen moving.
                this.DataGridView.Invalidate();
                this.DataGridView.Update();
            }

            // The icon view then scrolls to the same category, keeping its header band in view.
            this.largeIconListView.ScrollToRow(this.DataGridView.Rows[treeNode.CategoryDataGridViewRow.Index]);

            this.largeIconListView.Update();
        }

        /// <summary>
        /// The default drag cursors are replaced by the group zone's column-drag cursor while a
        /// tree node is dragged.
        /// </summary>
        void treeView_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = false;
            Cursor.Current = ZalsaNia.Kernel.WX.Controls.HierarchicalGroupZone.DragColumnCursor;
        }

        /// <summary>
        /// The node itself is the drag data; the condition grid's drop handler reads it back as a
        /// HierarchicalTreeNode.
        /// </summary>
        private void treeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            this.treeView.DoDragDrop(e.Item, DragDropEffects.Link);
        }

        /// <summary>
        /// Returns the preview of the first item in the icon view, or null when the view is empty.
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

        internal virtual MinorRevisionId GetItemMinorRevisionId(int inIndex)
        {
            return null;
        }

        /// <summary>
        /// Returns null while the PDM client is not started. A row index of -1 or past the grid
        /// end, or a row with no revision id, gets a new default icon, made transparent from its
        /// lower-left pixel. Otherwise the found document item's preview is returned, or null when
        /// there is none.
        /// </summary>
        internal Bitmap GetItemBitmap(int inIndex)
        {
            if (!PdmClientStore.CurrentPdmClient.IsStarted)
            {
                return null;
            }

            if ((inIndex == -1) || (inIndex >= this.DataGridView.Rows.Count))
            {
                Bitmap defaultBitmap = new Bitmap(typeof(HierarchicalDataGridView), "HierarchicalDataGridView.DefaultLargeIcon.bmp");
                defaultBitmap.MakeTransparent();
                return defaultBitmap;
            }

            MinorRevisionId minorRevisionId = this.GetItemMinorRevisionId(inIndex);
            if (minorRevisionId == null)
            {
                Bitmap defaultBitmap = new Bitmap(typeof(HierarchicalDataGridView), "HierarchicalDataGridView.DefaultLargeIcon.bmp");
                defaultBitmap.MakeTransparent();
                return defaultBitmap;
            }

            IDocumentItem folder = PdmClientStore.CurrentPdmClient.SearchDocumentItem(minorRevisionId);
            if ((folder != null) && (folder.PreviewBitmap != null))
            {
                return folder.PreviewBitmap;
            }

            return null;
        }

        internal virtual Object[] GetFamilyCodes(FamilyDataGridViewRow inFamilyDataGridViewRow)
        {
            return null;
        }

        internal ArrayList DataRows
        {
            get
            {
                return this.myDataRows;
            }
        }

        internal Hashtable RowToData
        {
            get
            {
                return this.myRowToData;
            }
        }

        /// <summary>
        /// This base version adds no family entries and only rebuilds the grid and list from
        /// myDataRows.
        /// </summary>
        internal virtual void AddFamilyRowToDataRows()
        {
            this.CreateRowFromDataRows();

        }

        [
        Browsable(false)
        , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool AddingRowProcess
        {
            get
            {
                return this.addingRowProcess;
            }
        }
       
        /// <summary>
        /// Rebuilds grid rows and list items from the visible entries in two passes. The first pass
        /// counts list items (data and family) and plain data rows, and RowCount creates that many
        /// blank rows. The second pass inserts category and family rows in place, and each plain
        /// entry takes the next blank row. Example: [category, doc, family, doc] gives RowCount 2,
        /// then four rows in that order and three list items.
        /// </summary>
        internal void CreateRowFromDataRows()
        {
            this.addingRowProcess = true;
            this.DataGridView.Rows.Clear();

            this.ClearListViewItems();

            this.myRowToData.Clear();

            // The grid is made editable before rows are added.
            this.DataGridView.ReadOnly = false;

            // to get the nulltext to disappear in the events
            this.SetListViewIsUpdating(true);

            int rowCountInDataRows = 0;
            int rowCountInDataRowsListView = 0;

            // we need to calculate the maximum index of the row to pass it to the ListView
            foreach (HierarchicalDataGridViewData inRowData in this.DataRows)
            {
                if (inRowData.Visible)
                {
                    if (inRowData.CategoryRow == null)
                    {
                        if (inRowData.FamilyRow != null)
                        {
                            rowCountInDataRowsListView++;
                        }
                        else
                        {
                            rowCountInDataRowsListView++;
                            rowCountInDataRows++;
                        }
                    }
                }
            }

            ListViewItem[] items = new ListViewItem[rowCountInDataRowsListView];

            this.DataGridView.RowCount = rowCountInDataRows;
            rowCountInDataRows = 0;
            int rowCountInListViewItems = 0;
            int categoryDataGridViewRowCount = 0;

            List<CategoryDataGridViewRow> categoryRows = new List<CategoryDataGridViewRow>();
            ListViewGroup currentGroup = null;

            foreach (HierarchicalDataGridViewData inRowData in this.DataRows)
            {
                if (inRowData.Visible)
                {
                    CategoryDataGridViewRow categoryRow = inRowData.CategoryRow;
                    if (categoryRow != null)
                    {
                        // The category row is read back from the grid after insertion and
                        // repointed in the tree. Only top-level nodes and their direct children
                        // whose category text matches are updated.
                        this.DataGridView.Rows.Insert(rowCountInDataRows, categoryRow);

                        categoryRow = this.DataGridView.Rows[rowCountInDataRows] as CategoryDataGridViewRow;
                        categoryRows.Add(categoryRow);

                        this.myRowToData.Add(rowCountInDataRows, inRowData);
                        rowCountInDataRows++;
                        categoryDataGridViewRowCount++;

                        if (this.treeView.Nodes.Count != 0)
                        {
                            foreach (HierarchicalTreeNode masterNode in this.treeView.Nodes)
                            {
                                if (masterNode.CategoryDataGridViewRow.Text == categoryRow.Text)
                                {
                                    masterNode.CategoryDataGridViewRow = categoryRow;
                                }

                                foreach (HierarchicalTreeNode node in masterNode.Nodes)
                                {
                                    if (node.CategoryDataGridViewRow.Text == categoryRow.Text)
                                    {
                                        node.CategoryDataGridViewRow = categoryRow;
                                    }
                                }                                
                            }
                        }

                        // Items that follow join the list group whose header equals this
                        // category's text, until the next category changes it.
                        foreach (ListViewGroup group in this.LargeIconListView.Groups)
                        {
                            if (group.Header == categoryRow.Text)
                            {
                                currentGroup = group;
                                break;
                            }
                        }

                    }
                    else
                    {
                        String name;

                        // Items need a display name: a missing name gets a fixed placeholder, a
                        // localizable name is read for the current UI culture, and any other name
                        // is read as a TextProperty.
                        if (inRowData.Name == null)
                        {
                            name = "doc_sans_nom";
                        }
                        else
                        {
                            if (inRowData.Name is LocalizableTextProperty)
                            {
                                name = (inRowData.Name as LocalizableTextProperty).Value.GetString(System.Threading.Thread.CurrentThread.CurrentUICulture);
                            }
                            else
                            {
                                name = (inRowData.Name as TextProperty).Value;
                            }
                        }
                        FamilyDataGridViewRow familyDataGridViewRow = inRowData.Data as FamilyDataGridViewRow;

                        if (familyDataGridViewRow != null)
                        {
                            this.DataGridView.Rows.Insert(rowCountInDataRows, familyDataGridViewRow);

                            // fix bug null row
                            familyDataGridViewRow.ReadOnly = false;
                            this.myRowToData.Add(rowCountInDataRows, inRowData);

                            this.CreateListViewItem(rowCountInDataRows, name, rowCountInListViewItems, items, true);

                            items[rowCountInListViewItems].Group = currentGroup;
                            rowCountInListViewItems++;
                            rowCountInDataRows++;
                        }
                        else
                        {
                            this.myRowToData.Add(rowCountInDataRows, inRowData);

                            this.CreateListViewItem(rowCountInDataRows, name, rowCountInListViewItems, items, false);

                            items[rowCountInListViewItems].Group = currentGroup;
                            rowCountInListViewItems++;
                            rowCountInDataRows++;
                        }
                    }
                }
            }

            // All items are added in one AddRange, after RowToItem already holds every position.
            this.LargeIconListView.Items.AddRange(items);

            this.addingRowProcess = false;

            // update ListView
            this.SetListViewIsUpdating(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Handlers are removed from the grids and list view so they no longer call into a
            // disposed control.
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
        /// Tree node for one grouping value. Its Tag holds the raw cell value and
        /// CategoryDataGridViewRow points at the first category row of its group, which is where
        /// selecting the node scrolls to.
        /// </summary>
        public class HierarchicalTreeNode : ZalsaNia.Kernel.WX.Controls.TreeNode
        {
            private CategoryDataGridViewRow categoryDataGridViewRow;

            public HierarchicalTreeNode(string inText)
                : base(inText)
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
                    // Assigning a row also gives the node the category folder image, registered
                    // under a fixed bitmap id; assigning null leaves the current image.
                    if (value != null)
                    {
                        this.SetBitmap(value.GetBitmap(), this.TreeView, new ZalsaNia.Kernel.WX.Controls.TreeNodeBitmapId(new Guid("15CFE8DC-0098-411a-9C71-759E83203582"), 0)); // Attention c'est ici qu'on mets en param le GUID de l'icône ajoutée
                    }
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainSplitContainer = new ZalsaNia.Kernel.WX.Controls.SplitContainer();
            this.splitContainerCondition = new ZalsaNia.Kernel.WX.Controls.SplitContainer();
            this.groupZone = new ZalsaNia.Kernel.WX.Controls.HierarchicalGroupZone();
            this.bottomSplitContainer = new ZalsaNia.Kernel.WX.Controls.SplitContainer();
            this.treeView = new ZalsaNia.Kernel.WX.Controls.TreeView();
            this.largeIconListView = new HierachicalListView();
            this.mainSplitContainer.Panel1.SuspendLayout();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            this.splitContainerCondition.Panel2.SuspendLayout();
            this.splitContainerCondition.SuspendLayout();
            this.bottomSplitContainer.Panel1.SuspendLayout();
            this.bottomSplitContainer.Panel2.SuspendLayout();
            this.bottomSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainSplitContainer
            // 
            this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.mainSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.mainSplitContainer.Name = "mainSplitContainer";
            this.mainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // mainSplitContainer.Panel1
            // 
            this.mainSplitContainer.Panel1.Controls.Add(this.splitContainerCondition);
            this.mainSplitContainer.Panel1.Padding = new System.Windows.Forms.Padding(3, 3, 3, 1);
            // 
            // mainSplitContainer.Panel2
            // 
            this.mainSplitContainer.Panel2.Controls.Add(this.bottomSplitContainer);
            this.mainSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.mainSplitContainer.Size = new System.Drawing.Size(570, 386);
            this.mainSplitContainer.SplitterDistance = 45;
            this.mainSplitContainer.TabIndex = 0;
            // 
            // splitContainerCondition
            // 
            this.splitContainerCondition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerCondition.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerCondition.Location = new System.Drawing.Point(3, 3);
            this.splitContainerCondition.Name = "splitContainerCondition";
            // 
            // splitContainerCondition.Panel2
            // 
            this.splitContainerCondition.Panel2.Controls.Add(this.groupZone);
            this.splitContainerCondition.Size = new System.Drawing.Size(564, 41);
            this.splitContainerCondition.SplitterDistance = 282;
            this.splitContainerCondition.TabIndex = 3;
            // 
            // groupZone
            // 
            this.groupZone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupZone.Location = new System.Drawing.Point(0, 0);
            this.groupZone.Name = "groupZone";
            this.groupZone.Size = new System.Drawing.Size(278, 41);
            this.groupZone.TabIndex = 0;
            // 
            // bottomSplitContainer
            // 
            this.bottomSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bottomSplitContainer.Location = new System.Drawing.Point(3, 2);
            this.bottomSplitContainer.Name = "bottomSplitContainer";
            // 
            // bottomSplitContainer.Panel1
            // 
            this.bottomSplitContainer.Panel1.Controls.Add(this.treeView);
            // 
            // bottomSplitContainer.Panel2
            // 
            this.bottomSplitContainer.Panel2.Controls.Add(this.largeIconListView);
            this.bottomSplitContainer.Size = new System.Drawing.Size(564, 332);
            this.bottomSplitContainer.SplitterDistance = 150;
            this.bottomSplitContainer.TabIndex = 0;
            // 
            // treeView
            // 
            this.treeView.AllowDrop = true;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(150, 332);
            this.treeView.TabIndex = 0;
            // 
            // largeIconListView
            // 
            this.largeIconListView.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.largeIconListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.largeIconListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.largeIconListView.HideSelection = false;            
            this.largeIconListView.IsUpdating = false;
            this.largeIconListView.Location = new System.Drawing.Point(0, 0);
            this.largeIconListView.MultiSelect = false;
            this.largeIconListView.Name = "largeIconListView";
            this.largeIconListView.OwnerDraw = true;
            this.largeIconListView.Size = new System.Drawing.Size(200, 100);
            this.largeIconListView.TabIndex = 0;
            this.largeIconListView.UseCompatibleStateImageBehavior = false;
            // 
            // HierarchicalDataGridView
            // 
            this.Controls.Add(this.mainSplitContainer);
            this.Name = "HierarchicalDataGridView";
            this.Size = new System.Drawing.Size(570, 386);
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            this.mainSplitContainer.ResumeLayout(false);
            this.splitContainerCondition.Panel2.ResumeLayout(false);
            this.splitContainerCondition.ResumeLayout(false);
            this.bottomSplitContainer.Panel1.ResumeLayout(false);
            this.bottomSplitContainer.Panel2.ResumeLayout(false);
            this.bottomSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
