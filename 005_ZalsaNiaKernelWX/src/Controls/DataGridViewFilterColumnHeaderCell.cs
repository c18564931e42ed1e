/*
 * Draws a column header cell holding the column title, a sort glyph, a filter text box and a
 * funnel icon, and reports filter edits through FilterChanged. When attached to a grid, the cell
 * adds its text box to the grid's controls and enlarges the header to fit it; when detached, it
 * removes the box through the stored owner. Typing in the box builds a single Contains condition,
 * or an Equals condition when the allowed conditions are the Number preset. Clicking the funnel
 * opens an edit command seeded with a lazily built set of distinct cell values. The filter state
 * is the trio of filtering strings, current condition and condition values, and every raised event
 * carries all three. A mouse press on the box or funnel turns off the grid's column sorting, and
 * the following release turns it back on. DataGridViewFilterType holds preset condition sets per
 * data type.
 */
#region Usings

using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Drawing;
using VisualStyleElement = System.Windows.Forms.VisualStyles.VisualStyleElement;
using VisualStyleRenderer = System.Windows.Forms.VisualStyles.VisualStyleRenderer;

#endregion Usings

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Represents the header of a <see cref="DataGridViewColumn"/>
    /// containing the filter textbox for the column, adjusted to the screen resolution.
    /// </summary>
    internal sealed class DataGridViewFilterColumnHeaderCell : DataGridViewColumnHeaderCell
    {
        /// <summary>
        /// Occurs when the filter has changed
        /// </summary>
        public event DataGridViewFilterChangedEventHandler FilterChanged;

        /// <summary>
        /// Creates a new instance of the <see cref="DataGridViewFilterColumnHeaderCell"/>.
        /// </summary>
        public DataGridViewFilterColumnHeaderCell(DataGridViewFilterCondition inFilteringConditions, Set<string> inFilteringStrings)
        {
            // Filtering strings and allowed conditions come from the caller; the current condition
            // starts at None with no values.
            this.filteringStrings = inFilteringStrings;
            this.conditions = inFilteringConditions;
            this.textBox = new DataGridViewFilterTextBox();
            // The box starts hidden; clicking its area shows it, and losing validation hides it
            // again.
            this.textBox.IsShown = false;
            this.textBox.ShowClearTextButton = true;
            this.textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            this.textBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            this.textBox.Validated += new System.EventHandler(this.TextBox_Validated);
            this.currentCondition = DataGridViewFilterCondition.None;
            // Funnel icon from the resources, scaled from 16x16 to the screen DPI; its size sets
            // the text box width and hit area in Paint.
            this.filterBmp = ResourceDictionary.GetResourceBitmap(typeof(DataGridViewFilterColumnHeaderCell), "Filter.ico", DpiHelper.GetScaledBitmapSize(new Size(16, 16)));

            // Aligns the header content to the top left; Paint draws the caption itself in the top
            // half.
            this.Style.Alignment = DataGridViewContentAlignment.TopLeft;
        }

        // Fields

        private readonly int spacing = DpiHelper.MultiplyByScaleFactor(3);
        /// <summary>
        /// Set chosen through the funnel dialog; typing in the box leaves it unchanged.
        /// </summary>
        private Set<string> filteringStrings; // Current filtering Strings
        /// <summary>
        /// Values for the current condition; typing keeps at most one entry here, the box's text or
        /// its parsed number.
        /// </summary>
        private List<object> conditionValues = new(); // Condition values

        // Properties

        /// <summary>
        /// Gets or sets the filtering strings
        /// </summary>
        public Set<string> FilteringStrings
        {
            get => this.filteringStrings;
            internal set
            {
                // Assigning the same set instance returns early and raises nothing; any other
                // value raises FilterChanged with the full filter state.
                if (this.filteringStrings == value)
                {
                    return;
                }

                this.filteringStrings = value;
                DataGridViewFilterChangedEventArgs eventArg = new(this.ColumnIndex, this.filteringStrings, this.currentCondition, this.conditionValues);
                this.OnFilterChanged(eventArg);
            }
        }

        /// <summary>Gets current <see cref="DataGridViewFilterCondition"/></summary>
        public DataGridViewFilterCondition CurrentCondition
        {
            get => this.currentCondition;
            internal set
            {
                // Same rule as FilteringStrings: no event unless the condition actually changes.
                if (this.currentCondition == value)
                {
                    return;
                }

                this.currentCondition = value;
                DataGridViewFilterChangedEventArgs eventArg = new(this.ColumnIndex, this.filteringStrings, this.currentCondition, this.conditionValues);
                this.OnFilterChanged(eventArg);
            }
        }

        /// <summary>Gets values for current <see cref="DataGridViewFilterCondition"/></summary>
        public System.Collections.Generic.IList<object> ConditionValues
        {
            get => this.conditionValues;
            // Stores a new list built from the given values; unlike the two setters above, this
            // raises no FilterChanged.
            internal set => this.conditionValues = new(value, false);
        }
        private DataGridViewFilterCondition currentCondition;   // Current filter conditions
        /// <summary>
        /// Allowed conditions; UpdateConditions compares them with DataGridViewFilterType.Number to
        /// choose numeric parsing.
        /// </summary>
        private DataGridViewFilterCondition conditions;         // Filter conditions

        /// <summary>Gets or sets the allowed filtering conditions <see cref="DataGridViewFilterCondition"/></summary>
        public DataGridViewFilterCondition Conditions
        {
            get => this.conditions;
            internal set => this.conditions = value;
        }

        /// <summary>
        /// Gets or sets the filtering text
        /// </summary>
        public string QuickFilteringText
        {
            // Null-safe read of the box's text.
            get => this.textBox?.Text;
            internal set => this.textBox.Text = value;
        }

        // Overriden methods

        /// <summary>
        /// Called when the DataGridViewChanged value of this cell changes.
        /// </summary>
        protected override void OnDataGridViewChanged()
        {
            base.OnDataGridViewChanged();

            if (this.DataGridView != null)
            {
                // Kept so the detach branch can still reach the old grid after DataGridView has
                // become null.
                this.owner = this.DataGridView;

                // A header attached to a hidden column keeps its box hidden.
                if (this.OwningColumn != null && !this.OwningColumn.Visible)
                {
                    this.textBox.IsShown = false;
                }

                this.DataGridView.SuspendLayout();

                this.DataGridView.Controls.Add(this.textBox);
                // Resizing is enabled only long enough to set the height, then locked. Example:
                // row height 22, box height 20, spacing 3 gives 22 + 20 + 6 = 48 px.
                this.DataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
                this.DataGridView.ColumnHeadersHeight = this.DataGridView.RowTemplate.Height + this.textBox.Height + 2 * this.spacing;
                this.DataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

                this.DataGridView.ResumeLayout();

                // Tracks visibility changes so the box hides and shows with its column.
                this.DataGridView.ColumnStateChanged += new DataGridViewColumnStateChangedEventHandler(this.DataGridView_ColumnStateChanged);
            }
            else if (this.owner != null)
            {
                // Detached from its grid: removes the box and the handler added on attach, then
                // forgets the owner.
                this.owner.SuspendLayout();

                this.owner.Controls.Remove(this.textBox);

                this.owner.ResumeLayout();

                this.owner.ColumnStateChanged -= new DataGridViewColumnStateChangedEventHandler(this.DataGridView_ColumnStateChanged);
                this.owner = null;
            }
        }

        /// <summary>
        /// Paints the header.
        /// </summary>
        protected override void Paint(System.Drawing.Graphics inGraphics,
                                      System.Drawing.Rectangle inClipBounds,
                                      System.Drawing.Rectangle inCellBounds,
                                      int inRowIndex,
                                      DataGridViewElementStates inDataGridViewElementState,
                                      object inValue,
                                      object inFormattedValue,
                                      string inErrorText,
                                      System.Windows.Forms.DataGridViewCellStyle inCellStyle,
                                      DataGridViewAdvancedBorderStyle inAdvancedBorderStyle,
                                      DataGridViewPaintParts inPaintParts)
        {
            // Fills the dialog background itself and removes Background from the parts passed on,
            // so base does not paint over it; base gets an empty formatted value so it draws no
            // caption, which is drawn with ellipsis at the end.
            inGraphics.FillRectangle(Renderer.DialogBackBrush, inCellBounds);

            inPaintParts &= ~DataGridViewPaintParts.Background;
            base.Paint(inGraphics, inClipBounds, inCellBounds, inRowIndex, inDataGridViewElementState,
                inValue, string.Empty, inErrorText, inCellStyle, inAdvancedBorderStyle, inPaintParts);

            // right border line
            inGraphics.DrawLine(Renderer.DialogBorderPen, inClipBounds.Right - 1, inClipBounds.Top, inClipBounds.Right - 1, inClipBounds.Bottom);

            // sort glyph
            int graphSize = this.SortGlyphDirection == System.Windows.Forms.SortOrder.None ? 0 : 16;
            // The descending arrow is rendered from the visual style into a bitmap, color-inverted
            // and drawn in the top right corner. If the style does not define the element, no
            // arrow is drawn, but 16 px are still reserved beside the caption.
            if (this.SortGlyphDirection == SortOrder.Descending && VisualStyleRenderer.IsElementDefined(VisualStyleElement.Header.SortArrow.SortedDown))
            {
                VisualStyleRenderer renderer = new(VisualStyleElement.Header.SortArrow.SortedDown);
                using System.Drawing.Bitmap upBmp = new(graphSize, graphSize);
                using (Graphics g = Graphics.FromImage(upBmp))
                {
                    renderer.DrawBackground(g, new Rectangle(0, 0, upBmp.Width, upBmp.Height));
                }

                SX.Drawing.Bitmap.InvertColors(upBmp);
                inGraphics.DrawImageUnscaled(upBmp, new Point(inCellBounds.Right - this.spacing - graphSize, this.spacing));
            }
            else if (this.SortGlyphDirection == SortOrder.Ascending && VisualStyleRenderer.IsElementDefined(VisualStyleElement.Header.SortArrow.SortedUp))
            {
                // Same drawing for the ascending arrow.
                VisualStyleRenderer renderer = new(VisualStyleElement.Header.SortArrow.SortedUp);
                using System.Drawing.Bitmap downBmp = new(graphSize, graphSize);
                using (Graphics g = Graphics.FromImage(downBmp))
                {
                    renderer.DrawBackground(g, new Rectangle(0, 0, downBmp.Width, downBmp.Height));
                }

                SX.Drawing.Bitmap.InvertColors(downBmp);
                inGraphics.DrawImageUnscaled(downBmp, new Point(inCellBounds.Right - this.spacing - graphSize, this.spacing));
            }

            // draw the textbox
            this.textBox.Width = inCellBounds.Width - this.filterBmp.Width - 3 * this.spacing;
            // The real box is positioned at the bottom left of the header. Its width is the cell
            // width minus the funnel and three spacings; example: 100 - 16 - 9 = 75 px.
            this.textBox.Location = new Point(inCellBounds.Left + this.spacing, inCellBounds.Bottom - this.textBox.Height - this.spacing);

            // While the box lacks focus, its text is drawn onto the header with
            // TextBox.DrawTextBox at the box's bounds.
            if (!this.textBox.Focused)
            {
                TextBox.DrawTextBox(inGraphics, this.textBox.Bounds, this.textBox.Text, this.textBox.Font, System.Windows.Forms.VisualStyles.TextBoxState.Normal);
            }

            // draw the filter bitmap
            this.filterBitmapBounds = new Rectangle(
               inCellBounds.Right - this.filterBmp.Width - this.spacing,
               this.textBox.Top + (this.textBox.Height - this.filterBmp.Height) / 2,
               this.filterBmp.Width,
               this.filterBmp.Height
            );
            // The funnel sits at the right edge, vertically centred on the box; its bounds are
            // kept for the hit tests in OnMouseDown and OnMouseUp.
            inGraphics.DrawImage(this.filterBmp, this.filterBitmapBounds.Location);

            // draw the column name
            Rectangle textBounds = new(inCellBounds.Location, new Size(inCellBounds.Width - graphSize, inCellBounds.Height / 2));
            // The caption takes the top half of the cell, narrowed by the glyph width, and is cut
            // with an ellipsis when too long.
            TextRenderer.DrawText(
                inGraphics,
                (string)inFormattedValue,
                this.InheritedStyle.Font,
                textBounds,
                Colors.DialogTextColor,
                TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.LeftAndRightPadding
            );
        }

        // Methods

        internal void ResetValueCache()
        {
            // Clears the distinct-value set so the next click on the box or funnel rebuilds it
            // from the current rows.
            this.valuesCache = null;
        }

        /// <summary>
        /// Built only once until reset; it collects each distinct cell text of this column, with a
        /// null cell counted as an empty string. Example: rows "a", null, "a" give {"a", ""}.
        /// </summary>
        private void FillsValueCache()
        {
            if (this.valuesCache != null)
            {
                return;
            }

            this.valuesCache = new Set<string>();

            // try to generate completion from the cells
            foreach (DataGridViewRow row in this.DataGridView.Rows)
            {
                string value = row.Cells[this.ColumnIndex].Value == null ? string.Empty : row.Cells[this.ColumnIndex].Value.ToString();
                if (!this.valuesCache.Contains(value))
                {
                    this.valuesCache.Add(value);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="DataGridViewCell.MouseUp"/> event.
        /// </summary>
        /// <param name="e">empty eventArgs.</param>
        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            if (this.DataGridView == null || e.Button != MouseButtons.Left)
            {
                return;
            }

            if (this.DataGridView is not DataGridView dataGridView)
            {
                return;
            }

            // Restores column sorting, which OnMouseDown turned off when the press landed on the
            // box or funnel.
            dataGridView.AllowsUserToSortColumns = true;

            // Get the rectangle of the header
            Rectangle rect = this.DataGridView.GetCellDisplayRectangle(e.ColumnIndex, -1, false);
            // e.X and e.Y are relative to the cell; adding the header rectangle's origin gives
            // grid coordinates, the same space as filterBitmapBounds and the box bounds.
            Point p = new(rect.Left + e.X, rect.Top + e.Y);

            if (this.filterBitmapBounds.Contains(p))
            {
                this.FillsValueCache();

                // The dialog gets the column title, the current filter state, the distinct values
                // and the allowed conditions.
                EditDataGridViewFilterCommand command = new(
                    this.OwningColumn.HeaderText,
                    this.filteringStrings,
                    this.valuesCache,
                    this.conditions,
                    this.currentCondition,
                    this.conditionValues
                );
                if (!command.CanInvoke)
                {
                    return;
                }

                command.DoInvoke();
                if (command.Result == CommandResult.Canceled)
                {
                    return;
                }

                // Fields are set directly rather than through the property setters, so only the
                // single FilterChanged below is raised. ConditionValues must be a List<object> for
                // this cast.
                this.filteringStrings = command.FilteringValues;
                this.currentCondition = command.CurrentCondition;
                this.conditionValues = (List<object>)command.ConditionValues;

                // Update the text field value without triggering the event TextChanged
                this.textBox.TextChanged -= new EventHandler(this.TextBox_TextChanged);
                // The box shows the first condition value, or nothing when there is none;
                // TextChanged is detached around this so it does not overwrite the condition
                // chosen in the dialog.
                if (this.conditionValues.Count > 0)
                {
                    this.textBox.Text = this.conditionValues[0].ToString();
                }
                else
                {
                    this.textBox.Text = string.Empty;
                }

                this.textBox.TextChanged += new EventHandler(this.TextBox_TextChanged);

                DataGridViewFilterChangedEventArgs eventArg = new(this.ColumnIndex, this.filteringStrings, this.currentCondition, this.conditionValues);
                this.OnFilterChanged(eventArg);
            }
            else if (this.textBox.Bounds.Contains(p))
            {
                this.FillsValueCache();
                // Shows and focuses the real box so typing goes to it; the value cache is filled
                // first.
                this.textBox.IsShown = true;
                this.textBox.Select();
            }
            else
            {
                // Clicks elsewhere on the header fall through to the base handling.
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Raises the <see cref="DataGridViewCell.MouseDown"/> event.
        /// </summary>
        /// <param name="e">empty eventArgs.</param>
        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            if (this.DataGridView == null || e.Button != MouseButtons.Left)
            {
                return;
            }

            if (this.DataGridView is not DataGridView dataGridView)
            {
                return;
            }

            Rectangle rect = dataGridView.GetCellDisplayRectangle(e.ColumnIndex, -1, false);
            Point p = new(rect.Left + e.X, rect.Top + e.Y);

            // A press on the box or funnel turns sorting off so the click is not taken as a sort
            // request.
            if (this.filterBitmapBounds.Contains(p) || this.textBox.Bounds.Contains(p))
            {
                dataGridView.AllowsUserToSortColumns = false;
            }
            else
            {
                base.OnMouseDown(e);
            }
        }

        /// <summary>OnFilterChanged event</summary>
        /// <param name="inE">DataGridViewFilterChangedEventArgs eventArg</param>
        private void OnFilterChanged(DataGridViewFilterChangedEventArgs inE)
        {
            if (this.FilterChanged != null)
            {
                this.FilterChanged(this, inE);
            }
        }

        /// <summary>
        /// Rebuilds the condition from the box: empty text gives None with no values; otherwise one
        /// value is kept. After the empty check it reads the box's text, not inText.
        /// </summary>
        private void UpdateConditions(string inText)
        {
            this.conditionValues.Clear();

            // condition : none
            if (string.IsNullOrEmpty(inText))
            {
                this.currentCondition = DataGridViewFilterCondition.None;
            }
            // condition : numeric, condition = DataGridViewFilterCondition.Equals and conditions value contains only value of text field
            else if (this.conditions == DataGridViewFilterType.Number)
            {
                // Parsed with the current culture. On failure the box is cleared and the condition
                // becomes None; clearing the text re-enters TextBox_TextChanged, which runs this
                // method again with empty text. Example: "12" gives Equals with [12.0].
                if (!double.TryParse(this.textBox.Text, out double value))
                {
                    this.textBox.Text = string.Empty;
                    this.currentCondition = DataGridViewFilterCondition.None;
                    return;
                }

                this.conditionValues.Add(value);
                this.currentCondition = DataGridViewFilterCondition.Equals;
            }
            // condition : text, condition = DataGridViewFilterCondition.Contains and conditions value contains only value of text field
            else
            {
                // Text filters compare by Contains. Example: "ab" gives Contains with ["ab"].
                this.conditionValues.Add(this.textBox.Text);
                this.currentCondition = DataGridViewFilterCondition.Contains;
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            DataGridView dataGridViewOwner = this.owner as DataGridView;
            // The filter is applied on every key unless the owner is the namespace's grid with
            // ApplyFilterWhenEnterKeyDown set; then it waits for Enter.
            if (dataGridViewOwner == null || !dataGridViewOwner.ApplyFilterWhenEnterKeyDown || e.KeyValue == (int)Keys.Enter)
            {
                this.UpdateConditions(this.textBox.Text);

                DataGridViewFilterChangedEventArgs eventArg = new(this.ColumnIndex, this.filteringStrings, this.currentCondition, this.conditionValues);
                this.OnFilterChanged(eventArg);
            }

            // Enter or Tab returns focus to the grid and marks the key handled.
            if (e.KeyValue == (int)Keys.Enter || e.KeyValue == (int)Keys.Tab)
            {
                this.DataGridView.Focus();
                e.Handled = true;
            }
        }

        private void TextBox_TextChanged(object sender, System.EventArgs e)
        {
            // With apply-on-Enter set, typed text waits for Enter; emptying the box still applies
            // at once and raises the event with None.
            if (!string.IsNullOrEmpty(this.textBox.Text) && this.owner is DataGridView dataGridViewOwner && dataGridViewOwner.ApplyFilterWhenEnterKeyDown)
            {
                return;
            }

            this.UpdateConditions(this.textBox.Text);
            DataGridViewFilterChangedEventArgs eventArg = new(this.ColumnIndex, this.filteringStrings, this.currentCondition, this.conditionValues);
            this.OnFilterChanged(eventArg);
        }

        private void TextBox_Validated(object sender, System.EventArgs e)
        {
            // Hides the box once it loses focus and validates; Paint then draws its text onto the
            // header instead.
            this.textBox.IsShown = false;
        }

        private void DataGridView_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
            // Reacts only to visibility changes of this cell's own column.
            if ((e.StateChanged & DataGridViewElementStates.Visible) != 0 && this.OwningColumn != null && e.Column == this.OwningColumn)
            {
                this.textBox.IsShown = this.OwningColumn.Visible;
            }
        }

        #region Fields
        private readonly DataGridViewFilterTextBox textBox;     // Textbox of the header
        /// <summary>
        /// DPI-scaled funnel icon loaded in the constructor.
        /// </summary>
        private Image filterBmp;                                // Funnel
        /// <summary>
        /// Set in every Paint, in grid coordinates; the mouse handlers test clicks against it.
        /// </summary>
        private Rectangle filterBitmapBounds;                   // Funnel bitmap rectangle
        /// <summary>
        /// Null until FillsValueCache runs and after ResetValueCache.
        /// </summary>
        private Set<string> valuesCache;

        /// <summary>
        /// Grid the box was added to; null while detached.
        /// </summary>
        private System.Windows.Forms.DataGridView owner;
        #endregion Fields
    }

    /// <summary>
    ///DataGridViewFilterType class
    /// </summary>
    public static class DataGridViewFilterType
    {
        // list of conditions for Text type
        public static DataGridViewFilterCondition Text = DataGridViewFilterCondition.Contains | DataGridViewFilterCondition.DoesNotContain | DataGridViewFilterCondition.BeginsWith | DataGridViewFilterCondition.EndsWith | DataGridViewFilterCondition.Equals | DataGridViewFilterCondition.Different | DataGridViewFilterCondition.IsBlank | DataGridViewFilterCondition.IsNotBlank;

        // list of conditions for Number type
        public static DataGridViewFilterCondition Number = DataGridViewFilterCondition.Equals | DataGridViewFilterCondition.Different | DataGridViewFilterCondition.IsLessThan | DataGridViewFilterCondition.IsLessThanOrEqualTo | DataGridViewFilterCondition.IsGreaterThan | DataGridViewFilterCondition.IsGreaterThanOrEqualTo | DataGridViewFilterCondition.IsBlank | DataGridViewFilterCondition.IsNotBlank;

        // list of conditions for Boolean type
        public static DataGridViewFilterCondition Boolean = DataGridViewFilterCondition.Equals | DataGridViewFilterCondition.Different;

        // list of conditions for DateTime type
        public static DataGridViewFilterCondition DateTime = DataGridViewFilterCondition.Equals | DataGridViewFilterCondition.IsLessThan | DataGridViewFilterCondition.IsGreaterThan | DataGridViewFilterCondition.IsBlank | DataGridViewFilterCondition.IsNotBlank;
    }
}
