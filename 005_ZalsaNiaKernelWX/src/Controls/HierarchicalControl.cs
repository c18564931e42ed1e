/*
 * Builds a WinForms user control that shows a list of HierarchicalNode items in one of six views:
 * a tree grid, a flat grid with an extra parent-path column, or thumbnail panels at four sizes.
 * The private UpdateContent overload is the central path. It separates grouping columns from
 * displayed columns, rebuilds grid columns, and calls the recursive MakeNodes to make rows or
 * collect thumbnails for the nested panel classes. It then restores sort, filters and column
 * widths saved per parent control type. Header drags either reorder column definitions or add a
 * grouping column, and both end in another rebuild. Host code supplies data and reacts through
 * events such as PreviewNeeded, ChildrenNodesNeeded and ColumnValuesNeeded.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.Resources;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Csv;
using ZalsaNia.Kernel.WX.Cursors;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Pdm.Controls;
using ZalsaNia.Kernel.WX.ToolStrips;
using Object = System.Object;
using String = System.String;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Represents a control that displays hierarchical datas.
    /// </summary>
    public class HierarchicalControl: UserControl, HierarchicalGroupZone.IGroupZoneContainer
    {
        #region Type definitions
        /// <summary>
        /// Signature used to bubble a thumbnail click upward. ThumbnailPanel raises it,
        /// ThumbnailGroupPanel relays it unchanged, and
        /// HierarchicalThumbnailsVerticalTableLayoutPanel applies its selection rules before
        /// raising it again to the control.
        /// </summary>
        internal delegate void ThumbnailEventHandler(object sender, ThumbnailEventArgs e);

        /// <summary>
        /// Tree-grid node used as a grouping header in tree and flat views. MakeNodes finds
        /// existing headers by this type and by the string form of their Tag, which holds the group
        /// value. The click and lazy-expansion handlers test for this type so no HierarchicalNode
        /// logic runs for a header.
        /// </summary>
        internal class GroupDataGridTreeNode : DataGridTreeNode
        {
            public GroupDataGridTreeNode(string inText, DataGridTreeView inDataGridTreeView, DataGridTreeRow inDataGridTreeRow)
                :base(inDataGridTreeView, inDataGridTreeRow)
            {
                this.Text = inText;
                this.BackColor = Colors.DialogBackColor;
                this.ForeColor = Colors.DialogTextColor;

                // The row's default cell style gets the same colors, so the whole grid row reads
                // as a header and not just its tree cell.
                inDataGridTreeRow.DefaultCellStyle.BackColor = this.BackColor;
                inDataGridTreeRow.DefaultCellStyle.ForeColor = this.ForeColor;

                // Double-clicking a grouping header does not toggle its expansion.
                this.DoesDoubleClickExpand = false;
            }
        }

        /// <summary>
        /// Data for one item in thumbnail view: its image, caption, group path and the
        /// HierarchicalNode it stands for. Selection is held here rather than in the panels. Each
        /// ThumbnailPanel listens to SelectedChanged to recolor itself, so setting IsSelected from
        /// any code path updates the display.
        /// </summary>
        internal class Thumbnail
        {
            System.Drawing.Size size;
            MinorRevisionId minorRevisionId;
            System.Drawing.Bitmap bitmap;
            string text;
            /// <summary>
            /// Group path built by MakeNodes from the grouping column values joined with " / ", for
            /// example "pdf / 10"; an empty string means the thumbnail is not grouped.
            /// </summary>
            string group;
            bool isSelected;
            object sourceObject;
            HierarchicalNode node;

            public event EventHandler SelectedChanged;

            public Thumbnail(MinorRevisionId inMinorRevisionId, string inText, string inGroup, object inObject, HierarchicalNode inNode)
            {
                minorRevisionId = inMinorRevisionId;
                text = inText;
                group = inGroup;
                // The bitmap is looked up once, here. There is no setter, so a later change to the
                // document shows only after the thumbnails are rebuilt.
                bitmap = GetItemBitmap(minorRevisionId);
                isSelected = false;
                sourceObject = inObject;
                node = inNode;
            }

            public System.Drawing.Size Size
            {
                get { return size; }
                set { size = value; }
            }

            public MinorRevisionId MinorRevisionId
            {
                get { return minorRevisionId; }
            }

            public System.Drawing.Bitmap Bitmap
            {
                get { return bitmap; }
            }

            public string Text
            {
                get { return text; }
            }

            public string Group
            {
                get { return group; }
            }

            public object SourceObject
            {
                get { return sourceObject; }
            }

            public HierarchicalNode Node
            {
                get { return node; }
            }

            public bool IsSelected
            {
                get { return isSelected; }
                // SelectedChanged is raised on every assignment, even when the value stays the
                // same, so a reset also makes the panel repaint.
                set
                {
                    isSelected = value;

                    if (SelectedChanged != null)
                    {
                        SelectedChanged(this, EventArgs.Empty);
                    }
                }
            }

            /// <summary>
            /// Picks the image in this order. Null when the PDM client is not started. The embedded
            /// default icon when there is no revision id. The document item's own preview bitmap
            /// when it has one. Otherwise, a 48x48 icon, scaled for display DPI, from the document
            /// factory registered for the item's file extension. Returns null when the item or the
            /// factory cannot be found; ThumbnailPanel then draws a crossed frame.
            /// </summary>
            private System.Drawing.Bitmap GetItemBitmap(MinorRevisionId inMinorRevisionId)
            {
                if (!PdmClientStore.CurrentPdmClient.IsStarted)
                {
                    return null;
                }

                if (inMinorRevisionId == null)
                {
                    // MakeTransparent with no argument makes the color of the bitmap's lower-left
                    // pixel transparent.
                    System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(typeof(HierarchicalControl), "HierarchicalControl.DefaultLargeIcon.bmp");
                    bitmap.MakeTransparent();
                    return bitmap;
                }

                IDocumentItem documentItem = PdmClientStore.CurrentPdmClient.SearchDocumentItem(inMinorRevisionId);
                if (documentItem != null && documentItem.PreviewBitmap != null)
                {
                    return documentItem.PreviewBitmap;
                }
                else
                {
                    if (documentItem == null)
                    {
                        return null;
                    }

                    WX.Documents.DocumentWindowFactory documentWindowFactory = WX.Documents.DocumentWindowFactoryStore.SearchFactory(documentItem.FileExtension);
                    if (documentWindowFactory == null)
                    {
                        return null;
                    }
                    else
                    {
                        // The requested size passes through DpiHelper so the icon follows the
                        // display scale.
                        return documentWindowFactory.DocumentFactory.GetIcon(DpiHelper.MultiplyByScaleFactor(new Size(48, 48))).ToBitmap();
                    }
                }
            }
        }

        /// <summary>
        /// Thumbnails in the order MakeNodes added them. This order drives shift-range selection in
        /// the ungrouped case and the end-first scan in SelectedThumbnailNode.
        /// </summary>
        internal class ThumbnailList : List<Thumbnail>
        {
            /// <summary>
            /// Lazily filters by IsSelected each time it is enumerated. The click handlers copy it
            /// into a list before they change selection, so the set they work on does not shift
            /// while they change it.
            /// </summary>
            public System.Collections.Generic.IEnumerable<Thumbnail> SelectedThumbnails
            {
                get
                {
                    foreach (Thumbnail thumbnail in this)
                    {
                        if (thumbnail.IsSelected)
                        {
                            yield return thumbnail;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Vertical panel that shows the thumbnails. Depending on the grouping, it contains:
        /// - no thumbnail panel group (represents root level),
        /// - only one thumbnails panel group (represents root level, with thumbnails)
        /// - a combination of thumbnails and thumbnails group panel
        /// </summary>
        internal class HierarchicalThumbnailsVerticalTableLayoutPanel : TableLayoutPanel
        {
            /// <summary>
            /// Built by UpdateContent only in the ungrouped case and reset to null at the start of
            /// each UpdateContent. ResizePanels uses it to tell which layout is present.
            /// </summary>
            ThumbnailsFlowLayoutPanel singlePanel;
            /// <summary>
            /// Thumbnail cell size. The control's View setter and UpdateContent set it to 64, 96,
            /// 128 or 256 square.
            /// </summary>
            Size bitmapSize = new Size(64, 64);
            private ThumbnailList thumbnails = new ThumbnailList();
            /// <summary>
            /// Keyed by full group path, for example "pdf / 10". AddThumbnail inserts keys with a
            /// null value. UpdateContent replaces the nulls with panels, and
            /// MakeThumbnailGroupPanel also adds an entry for each ancestor path such as "pdf".
            /// </summary>
            private SortedDictionary<string, ThumbnailGroupPanel> groups = new SortedDictionary<string, ThumbnailGroupPanel>();
            bool allowsMultipleSelections;

            public event ThumbnailEventHandler ThumbnailClick;

            public HierarchicalThumbnailsVerticalTableLayoutPanel()
            {
                // One column, so each top-level child is stacked vertically in its own row.
                this.AutoScroll = true;
                this.LayoutSettings.ColumnCount = 1;
                this.BackColor = Colors.DialogBackColor;
            }

            public bool AllowsMultipleSelections
            {
                get { return allowsMultipleSelections; }
                set { allowsMultipleSelections = value; }
            }

            public Size BitmapSize
            {
                get { return bitmapSize; }
                set
                {
                    bitmapSize = value;
                    ResizePanels();
                }
            }

            internal ThumbnailList Thumbnails
            {
                get { return thumbnails; }
            }

            /// <summary>
            /// Reports a scrollable area that ends at the bottom of the last child when that child
            /// is a group panel, narrowed by the vertical scrollbar width, so AutoScroll sizes its
            /// range to the grouped content. With no children, or with the single flow panel, it
            /// returns the client area.
            /// </summary>
            public override Rectangle DisplayRectangle
            {
                get
                {
                    if (this.Controls.Count == 0)
                    {
                        return this.ClientRectangle;
                    }

                    ThumbnailGroupPanel lastControl = this.Controls[this.Controls.Count - 1] as ThumbnailGroupPanel;
                    if (lastControl == null)
                    {
                        return this.ClientRectangle;
                    }
                    else
                    {
                        return new Rectangle(base.DisplayRectangle.X, base.DisplayRectangle.Y, base.DisplayRectangle.Width - SystemInformation.VerticalScrollBarWidth, lastControl.ClientRectangle.Bottom);
                    }
                }
            }

            #region METHODS

            /// <summary>
            /// Clears the data only. The panels already in Controls are removed separately; the
            /// control's UpdateContent clears this panel's Controls right after calling this.
            /// </summary>
            public void ClearThumbnails()
            {
                thumbnails.Clear();
                groups.Clear();
            }

            /// <summary>
            /// Registers the group path with a null placeholder so UpdateContent can later build
            /// the panel chain. The empty path is registered too, and UpdateContent treats a lone
            /// empty path as no grouping. A null group is not registered.
            /// </summary>
            public void AddThumbnail(MinorRevisionId inMinorRevisionId, string inText, string inGroup, object inObject, HierarchicalNode inNode)
            {
                if (inGroup != null)
                {
                    if (!groups.ContainsKey(inGroup))
                    {
                        groups.Add(inGroup, null);
                    }
                }

                Thumbnail thumbnail = new Thumbnail(inMinorRevisionId, inText, inGroup, inObject, inNode);
                thumbnails.Add(thumbnail);
            }

            /// <summary>
            /// Builds child controls from the thumbnails gathered since the last ClearThumbnails.
            /// With no group, or with only the empty group, each thumbnail goes into one flow panel
            /// that fills the area. Otherwise a chain of group panels is made for each path, each
            /// thumbnail is added to the panel of its own path, and only root panels (those without
            /// a parent) are added directly here, since nested ones were added to their parents by
            /// MakeThumbnailGroupPanel.
            /// </summary>
            public void UpdateContent()
            {
                singlePanel = null;
                this.SuspendLayout();

                // If there is only one thumbnails group.
                if (groups.Count == 0 || (groups.Count == 1 && groups.ContainsKey(String.Empty)))
                {
                    // The lone empty-path entry is removed, so the click handler's groups.IsEmpty
                    // test takes the single-list branch.
                    groups.Clear();

                    // Initialize all.
                    singlePanel = new ThumbnailsFlowLayoutPanel();
                    singlePanel.SuspendLayout();
                    singlePanel.Dock = DockStyle.Fill;
                    singlePanel.AllowsMultipleSelections = allowsMultipleSelections;
                    singlePanel.ControlsFitToContainer = false;

                    foreach (Thumbnail thumbnail in thumbnails)
                    {
                        ThumbnailPanel panel = new ThumbnailPanel(thumbnail);
                        panel.ThumbnailClick += new ThumbnailEventHandler(ThumbnailPanel_ThumbnailClick);
                        singlePanel.Controls.Add(panel);
                    }

                    // Enregistre le panel dans le conteneur.
                    this.Controls.Add(singlePanel);
                    singlePanel.ResumeLayout();
                }
                else
                {
                    // Iterates over a copy because MakeThumbnailGroupPanel writes entries for
                    // ancestor paths into groups, which would break enumeration of the dictionary
                    // itself.
                    System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, ThumbnailGroupPanel>> localList = groups.ToList();
                    foreach(System.Collections.Generic.KeyValuePair<string, ThumbnailGroupPanel> kvp in localList)
                    {
                        // The copy holds the values from before the loop, so an entry that was
                        // filled meanwhile as an ancestor still enters here.
                        // MakeThumbnailGroupPanel then finds that panel and returns it instead of
                        // making a new one.
                        if(kvp.Value == null)
                        {
                            ThumbnailGroupPanel groupPanel = MakeThumbnailGroupPanel(kvp.Key);
                            groupPanel.SuspendLayout();
                            groups[kvp.Key] = groupPanel;
                            groupPanel.Dock = DockStyle.Fill;  
                            groupPanel.ResumeLayout();
                        }
                    }

                    foreach (Thumbnail thumbnail in thumbnails)
                    {
                        // Ajoute le thumbnail au panel approprié à son groupe.
                        groups[thumbnail.Group].AddThumbnail(thumbnail);
                    }

                    // Nested panels already sit inside their parents, so only panels with no
                    // parent become direct children of this vertical table.
                    foreach (ThumbnailGroupPanel groupPanel in groups.Values)
                    {
                        if (groupPanel.ParentGroupPanel == null)
                        {
                            this.Controls.Add(groupPanel);
                        }
                    }

                    // After all panels are in place, Fill docking is replaced by anchoring on all
                    // four sides.
                    foreach (ThumbnailGroupPanel groupPanel in groups.Values)
                    {
                        groupPanel.SuspendLayout();
                        groupPanel.Dock = DockStyle.None;
                        groupPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                        groupPanel.ResumeLayout();
                    }
                }

                this.ResumeLayout(true);
            }

            /// <summary>
            /// Walks the path one segment at a time. For example, "A / B / C" gives keys "A", "A /
            /// B" and "A / B / C" at levels 0, 1 and 2. Existing panels are reused. Missing ones
            /// are created, wired to the click handler, nested in the previous level and stored
            /// under their key. Returns the panel for the full path. The split is on " / " exactly,
            /// so a group value that itself contains " / " becomes extra levels.
            /// </summary>
            private ThumbnailGroupPanel MakeThumbnailGroupPanel(string inTitle)
            {
                string[] groupNames = inTitle.Split(new string[] { " / " }, StringSplitOptions.None);
                string groupKey = null;
                int groupLevel = -1;
                ThumbnailGroupPanel lastPanelGroup = null;

                foreach (string groupName in groupNames)
                {
                    if (groupKey == null)
                    {
                        groupKey = groupName;
                    }
                    else
                    {
                        groupKey = groupKey + " / " + groupName;
                    }

                    groupLevel++;

                    if (groups.ContainsKey(groupKey) && groups[groupKey] != null)
                    {
                        lastPanelGroup = groups[groupKey];
                    }
                    else
                    {
                        // The level becomes the left padding in the ThumbnailGroupPanel
                        // constructor, 10 pixels per level, so nested groups are indented.
                        ThumbnailGroupPanel panelGroup = new ThumbnailGroupPanel(groupName, groupLevel, lastPanelGroup);
                        panelGroup.Dock = DockStyle.Fill;
                        panelGroup.ThumbnailClick += new ThumbnailEventHandler(ThumbnailPanel_ThumbnailClick);

                        if (lastPanelGroup != null)
                        {
                            lastPanelGroup.AddGroupPanel(panelGroup);
                        }

                        groups[groupKey] = panelGroup;
                        lastPanelGroup = panelGroup;
                    }
                }

                return lastPanelGroup;
            }

            /// <summary>
            /// Applies the selection rules for the clicked thumbnail, then raises the click again.
            /// Without multi-select, or unless exactly Ctrl or exactly Shift is held, the click
            /// replaces the selection, so Ctrl+Shift acts like a plain click. Shift selects an
            /// index range inside one list. Ctrl toggles the clicked item.
            /// </summary>
            private void ThumbnailPanel_ThumbnailClick(object sender, ThumbnailEventArgs e)
            {
                // Unselect previous selected thumbnails.
                if (!allowsMultipleSelections || (Control.ModifierKeys != Keys.Control && Control.ModifierKeys != Keys.Shift))
                {
                    // Without groups, all thumbnails are in one list and are reset through the
                    // data model. With groups, each group panel resets its own thumbnails and
                    // those of its sub-groups, skipping the clicked one. The clicked thumbnail is
                    // then set just below.
                    if (groups.IsEmpty)
                    {
                        foreach (Thumbnail thumbnail in thumbnails.SelectedThumbnails)
                        {
                            thumbnail.IsSelected = false;
                        }
                    }
                    else
                    {
                        foreach (ThumbnailGroupPanel groupPanel in groups.Values)
                        {
                            groupPanel.UnselectPreviousThumbnails(e.Thumbnail);
                        }
                    }

                    // Selects current thumbnail.
                    e.Thumbnail.IsSelected = true;
                }
                else if (allowsMultipleSelections && Control.ModifierKeys == Keys.Shift)
                {
                    // Snapshot of the current selection, taken before any change, so the loops
                    // below work on a fixed set.
                    List<Thumbnail> selectedThumbnails = new List<Thumbnail>(thumbnails.SelectedThumbnails, false);

                    // With nothing selected, Shift+click behaves like a plain selection of the
                    // clicked item.
                    if (selectedThumbnails.Count == 0)
                    {
                        e.Thumbnail.IsSelected = true;
                    }
                    else
                    {
                        // Range over the whole list. Example: with indexes 2 and 5 selected,
                        // clicking 8 gives bounds 2 and 8, so 2 through 8 become selected.
                        // Clicking 4 moves neither bound, so 2 through 5 stay selected. The old
                        // selection is cleared first and the whole range is then selected again.
                        if (groups.IsEmpty)
                        {   // One group.
                            int clickedThumbnailIndex = thumbnails.IndexOf(e.Thumbnail);
                            int firstSelectedThumbnailIndex = int.MaxValue;
                            int lastSelectedThumbnailIndex = -1;

                            // Unselect previous selected thumbnails and track first/last selected indexes.
                            foreach (Thumbnail thumbnail in selectedThumbnails)
                            {
                                if (!thumbnails.Contains(thumbnail))
                                {   // Thumbnail selected in another group.
                                    thumbnail.IsSelected = false;
                                    continue;
                                }

                                int selectedThumbnailIndex = thumbnails.IndexOf(thumbnail);
                                if (selectedThumbnailIndex < firstSelectedThumbnailIndex)
                                {
                                    firstSelectedThumbnailIndex = selectedThumbnailIndex;
                                }

                                if (selectedThumbnailIndex > lastSelectedThumbnailIndex)
                                {
                                    lastSelectedThumbnailIndex = selectedThumbnailIndex;
                                }

                                thumbnail.IsSelected = false;
                            }

                            // Select clicked thumbnail.
                            if (clickedThumbnailIndex < firstSelectedThumbnailIndex)
                            {
                                firstSelectedThumbnailIndex = clickedThumbnailIndex;
                            }
                            else if (clickedThumbnailIndex > lastSelectedThumbnailIndex)
                            {
                                lastSelectedThumbnailIndex = clickedThumbnailIndex;
                            }

                            for (int i = firstSelectedThumbnailIndex; i <= lastSelectedThumbnailIndex; i++)
                            {
                                thumbnails[i].IsSelected = true;
                            }

                            // Repaints the whole panel so every changed thumbnail redraws at once.
                            this.Refresh();
                        }
                        else
                        {
                            // Grouped case. The range is worked out inside the clicked thumbnail's
                            // own group panel, with indexes taken from that panel's control order.
                            // Thumbnails selected in other groups are unselected and do not count
                            // toward the bounds.
                            ThumbnailGroupPanel parentPanel = groups[e.Thumbnail.Group];
                            List<Thumbnail> currentGroupThumbnails = new List<Thumbnail>(parentPanel.Thumbnails, false); 
                            int clickedThumbnailIndex = currentGroupThumbnails.IndexOf(e.Thumbnail);
                            int firstSelectedThumbnailIndex = int.MaxValue;
                            int lastSelectedThumbnailIndex = -1;

                            // Unselect previous selected thumbnails and track first/last selected indexes.
                            foreach (Thumbnail thumbnail in selectedThumbnails)
                            {
                                if (!currentGroupThumbnails.Contains(thumbnail))
                                {   // Thumbnail selected in another group.
                                    thumbnail.IsSelected = false;
                                    continue;
                                }

                                int selectedThumbnailIndex = currentGroupThumbnails.IndexOf(thumbnail);
                                if (selectedThumbnailIndex < firstSelectedThumbnailIndex)
                                {
                                    firstSelectedThumbnailIndex = selectedThumbnailIndex;
                                }

                                if (selectedThumbnailIndex > lastSelectedThumbnailIndex)
                                {
                                    lastSelectedThumbnailIndex = selectedThumbnailIndex;
                                }

                                thumbnail.IsSelected = false;
                            }

                            // Select clicked thumbnail.
                            if (clickedThumbnailIndex < firstSelectedThumbnailIndex)
                            {
                                firstSelectedThumbnailIndex = clickedThumbnailIndex;
                            }
                            else if (clickedThumbnailIndex > lastSelectedThumbnailIndex)
                            {
                                lastSelectedThumbnailIndex = clickedThumbnailIndex;
                            }

                            for (int i = firstSelectedThumbnailIndex; i <= lastSelectedThumbnailIndex; i++)
                            {
                                currentGroupThumbnails[i].IsSelected = true;
                            }

                            // Only the clicked group panel is repainted here. Thumbnails in other
                            // groups recolor through their own SelectedChanged handlers.
                            parentPanel.Refresh();
                        }
                    }
                }
                else if (allowsMultipleSelections && Control.ModifierKeys == Keys.Control)
                {   // Selects current thumbnail.
                    // A Ctrl-click on an already selected thumbnail removes it from the selection.
                    e.Thumbnail.IsSelected = !e.Thumbnail.IsSelected;
                }

                // The control's constructor subscribes to this event, so a handler is attached
                // when the event is raised here.
                ThumbnailClick(this, e);
            }

            /// <summary>
            /// Passes the current bitmap size down to whichever layout UpdateContent built. Before
            /// the first UpdateContent, with neither layout present, it does nothing.
            /// </summary>
            public void ResizePanels()
            {
                if (singlePanel != null)
                {
                    singlePanel.BitmapSize = bitmapSize;
                    singlePanel.ResizePanels();
                }
                else if (groups.Count > 0)
                {
                    foreach (ThumbnailGroupPanel groupPanel in groups.Values)
                    {
                        groupPanel.BitmapSize = bitmapSize;
                        groupPanel.ResizePanels();
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Header strip of a group panel: a small box holding a minus sign, which gains a vertical
        /// stroke when collapsed, followed by the title. Its height is the measured text height
        /// plus a margin above and below.
        /// </summary>
        internal class ThumbnailGroupTitle : UserControl
        {
            string title;
            SizeF titleSize;
            bool isExpanded = true;
            int margin = DpiHelper.MultiplyByScaleFactor(2);

            public ThumbnailGroupTitle(string inTitle)
            {
                title = inTitle;

                // Reading Handle creates the window handle in the constructor so the text can be
                // measured right away. An empty title is measured as one space, so the strip still
                // has the height of one line.
                using(Graphics gr = Graphics.FromHwnd(Handle))
                {
                    titleSize = gr.MeasureString(String.IsNullOrEmpty(title) ? " " : title, Application.Font);
                }

                this.Height = (int)titleSize.Height + 2 * margin;
            }

            public bool IsExpanded
            {
                get { return isExpanded; }
                set
                {
                    // Repaints so the box switches between minus and plus.
                    isExpanded = value;
                    this.Invalidate();
                }
            }

            protected override void OnPaintBackground(PaintEventArgs e)
            {
                using (Brush backBrush = new SolidBrush(Colors.DialogBackColor))
                {
                    e.Graphics.FillRectangle(backBrush, 0, 0, this.Width, this.Height);
                }
            }

            /// <summary>
            /// The box side is two thirds of the strip height. Example: a 24-pixel strip gives a
            /// 16-pixel box at (3,3). The horizontal stroke sits at y = 6 + (int)(16 / 3.3) = 10
            /// and runs from x 6 to 1 + 6 + 8 = 15. The vertical stroke, drawn only when collapsed,
            /// mirrors it at x 10, so the box shows minus when expanded and plus when collapsed.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);

                // Draw square.
                int bmpWidth = (int)(this.Height / 1.5);
                int sourceMargin = 6;
                using (Pen arrowPen = new Pen(Colors.DialogBorderColor, 1))
                {
                    int top = sourceMargin / 2;
                    int left = sourceMargin / 2;
                    e.Graphics.DrawRectangle(arrowPen, left, top, bmpWidth, bmpWidth);

                    // Draw arrows.
                    int x1 = sourceMargin;
                    int y1 = sourceMargin + (int)((bmpWidth) / (3.3));
                    int x2 = 1 + x1 + bmpWidth / 2;
                    int y2 = y1;
                    e.Graphics.DrawLine(arrowPen, x1, y1, x2, y2);

                    if (!isExpanded)
                    {
                        x1 = sourceMargin + (int)((bmpWidth) / (3.3));
                        y1 = sourceMargin;
                        x2 = x1;
                        y2 = 1 + y1 + bmpWidth / 2;
                        e.Graphics.DrawLine(arrowPen, x1, y1, x2, y2);
                    }
                }

                // Draw title.
                TextRenderer.DrawText(e.Graphics, title, Application.Font, new Point((bmpWidth + 2 * sourceMargin), sourceMargin / 2), Colors.DialogTextColor);
            }
        }

        /// <summary>
        /// One group level: a two-row, one-column table holding the clickable title and a flow
        /// panel of thumbnails, with any nested group panels added after them. Clicking the title
        /// toggles IsExpanded and hides or shows the flow panel and the direct sub-group panels.
        /// Thumbnail clicks are relayed upward unchanged.
        /// </summary>
        internal class ThumbnailGroupPanel : TableLayoutPanel
        {
            ThumbnailsFlowLayoutPanel thumbnailsPanel;
            ThumbnailGroupTitle thumbnailGroupTitle;
            ThumbnailGroupPanel parentGroupPanel;
            /// <summary>
            /// Direct children only. UnselectPreviousThumbnails recurses through them, and the
            /// title click hides or shows them.
            /// </summary>
            Set<ThumbnailGroupPanel> subGroupPanels;
            Size bitmapSize = new Size(64, 64);
            private bool isExpanded = true;
            private bool allowsMultipleSelections;
            public event ThumbnailEventHandler ThumbnailClick;

            public ThumbnailGroupPanel(string inName, int inGroupLevel, ThumbnailGroupPanel inParentGroupPanel)
            {
                this.SuspendLayout();

                parentGroupPanel = inParentGroupPanel;
                subGroupPanels = new Set<ThumbnailGroupPanel>();

                this.ColumnCount = 1;
                this.RowCount = 2;

                // Make title.
                thumbnailGroupTitle = new ThumbnailGroupTitle(inName);
                thumbnailGroupTitle.Location = new Point(0, 0);
                thumbnailGroupTitle.Width = this.Width;
                thumbnailGroupTitle.Dock = DockStyle.Fill;
                thumbnailGroupTitle.MouseClick += new MouseEventHandler(ThumbnailGroupTitle_MouseClick);
                this.Controls.Add(thumbnailGroupTitle);

                thumbnailsPanel = new ThumbnailsFlowLayoutPanel();
                thumbnailsPanel.AutoScroll = false;
                thumbnailsPanel.Dock = DockStyle.Fill;
                thumbnailsPanel.AutoSize = true;
                thumbnailsPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                thumbnailsPanel.ControlsFitToContainer = false;
                this.Controls.Add(thumbnailsPanel);

                this.Dock = DockStyle.Fill;
                this.AutoSize = true;
                this.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                // The left padding grows by 10 pixels per nesting level: level 0 has none, level 2
                // has 20. The other sides keep their current values.
                this.Padding = new Padding(inGroupLevel * 10, Padding.Top, Padding.Right, Padding.Bottom);

                this.BackColor = Colors.DialogBackColor;

                // Layout resumes without an immediate pass; the owner lays the panel out when it
                // is added.
                this.ResumeLayout(false);
            }

            public bool AllowsMultipleSelections
            {
                get { return allowsMultipleSelections; }
                set { allowsMultipleSelections = value; }
            }

            public Size BitmapSize
            {
                get { return bitmapSize; }
                set
                {
                    bitmapSize = value;
                    ResizePanels();
                }
            }

            public bool IsExpanded
            {
                get { return isExpanded; }
                set
                {
                    isExpanded = value;
                    // The title repaints to match the new state.
                    thumbnailGroupTitle.IsExpanded = value;
                }
            }

            public ThumbnailGroupPanel ParentGroupPanel
            {
                get { return parentGroupPanel; }
            }

            /// <summary>
            /// Yields thumbnails in the flow panel's control order, which is the order they were
            /// added. Shift-range selection in the grouped case indexes into this order.
            /// </summary>
            public System.Collections.Generic.IEnumerable<Thumbnail> Thumbnails
            {
                get
                {
                    foreach (ThumbnailPanel thumbnailPanel in thumbnailsPanel.Controls)
                    {
                        yield return thumbnailPanel.Thumbnail;
                    }
                }
            }

            /// <summary>
            /// Kept in subGroupPanels for recursion and toggling, and added to Controls so it is
            /// laid out below this group's own thumbnails.
            /// </summary>
            public void AddGroupPanel(ThumbnailGroupPanel inGroupPanel)
            {
                subGroupPanels.Add(inGroupPanel);
                this.Controls.Add(inGroupPanel);
            }

            public void AddThumbnail(Thumbnail inThumbnail)
            {
                ThumbnailPanel thumbnailPanel = new ThumbnailPanel(inThumbnail);
                thumbnailPanel.ThumbnailClick += new ThumbnailEventHandler(ThumbnailPanel_ThumbnailClick);
                thumbnailsPanel.Controls.Add(thumbnailPanel);
            }

            private void ThumbnailPanel_ThumbnailClick(object sender, ThumbnailEventArgs e)
            {
                if (ThumbnailClick != null)
                {
                    ThumbnailClick(this, e);
                }
            }

            /// <summary>
            /// Only direct sub-group panels are hidden or shown. Deeper levels stay inside them, so
            /// each keeps its own expanded state.
            /// </summary>
            private void ThumbnailGroupTitle_MouseClick(object sender, MouseEventArgs e)
            {
                this.SuspendLayout();
                this.IsExpanded = !this.isExpanded;
                thumbnailsPanel.IsShown = this.isExpanded;

                foreach (ThumbnailGroupPanel groupPanel in subGroupPanels)
                {
                    groupPanel.SuspendLayout();
                    groupPanel.IsShown = this.isExpanded;
                    groupPanel.ResumeLayout(false);
                }

                this.ResumeLayout();
            }

            /// <summary>
            /// Clears the selection of each thumbnail in this group and its descendants except
            /// inThumbnail, and recolors each one that changed.
            /// </summary>
            internal void UnselectPreviousThumbnails(Thumbnail inThumbnail)
            {
                foreach (ThumbnailPanel panel in thumbnailsPanel.Controls)
                {
                    if (panel.Thumbnail != inThumbnail)
                    {
                        if (panel.Thumbnail.IsSelected)
                        {
                            panel.Thumbnail.IsSelected = false;
                            panel.SetBackColor();
                        }
                    }
                }

                foreach (ThumbnailGroupPanel subGroupPanel in subGroupPanels)
                {
                    subGroupPanel.UnselectPreviousThumbnails(inThumbnail);
                }
            }

            public void ResizePanels()
            {
                this.SuspendLayout();
                thumbnailsPanel.BitmapSize = bitmapSize;
                this.ResumeLayout(true);
            }

            /// <summary>
            /// With thumbnails, the height reaches the bottom of the lowest thumbnail. Without any,
            /// it reaches the bottom of the last control when that control is a nested group panel.
            /// Since the title and flow panel are added first in the constructor, the last control
            /// is a group panel only when sub-groups were added.
            /// </summary>
            public override Rectangle DisplayRectangle
            {
                get
                {
                    if (thumbnailsPanel.Controls.Count > 0)
                    {
                        return new Rectangle(base.DisplayRectangle.X, base.DisplayRectangle.Y, base.DisplayRectangle.Width, thumbnailsPanel.MostBottomThumbnailBottom);
                    }
                    else
                    {
                        ThumbnailGroupPanel groupPanel = this.Controls[this.Controls.Count - 1] as ThumbnailGroupPanel;
                        if (groupPanel == null)
                        {
                            return this.ClientRectangle;
                        }
                        else
                        {
                            return new Rectangle(base.DisplayRectangle.X, base.DisplayRectangle.Y, base.DisplayRectangle.Width, groupPanel.ClientRectangle.Bottom);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Left-to-right wrapping container for ThumbnailPanel controls, used as the single
        /// ungrouped list and as each group panel's content.
        /// </summary>
        internal class ThumbnailsFlowLayoutPanel : FlowLayoutPanel
        {
            bool allowsMultipleSelections;
            Size bitmapSize = new Size(64, 64);

            public ThumbnailsFlowLayoutPanel()
            {
                this.AutoScroll = true;
                this.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
                this.AutoSize = true;
                this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                this.BackColor = Colors.DialogBackColor;
            }

            public bool AllowsMultipleSelections
            {
                get { return allowsMultipleSelections; }
                set { allowsMultipleSelections = value; }
            }

            public Size BitmapSize
            {
                get { return bitmapSize; }
                set
                {
                    bitmapSize = value;
                    ResizePanels();
                }
            }

            /// <summary>
            /// Largest Bottom among the child panels, or 0 when there are none. The cast in the
            /// loop expects every child to be a ThumbnailPanel.
            /// </summary>
            public int MostBottomThumbnailBottom
            {
                get
                {
                    int mostBottom = 0;

                    foreach (ThumbnailPanel panel in this.Controls)
                    {
                        if (panel.Bottom > mostBottom)
                        {
                            mostBottom = panel.Bottom;
                        }
                    }

                    return mostBottom;
                }
            }

            /// <summary>
            /// Sets a border once the panel has children; nothing here removes it. Each child is
            /// resized and repainted inside one suspended layout pass.
            /// </summary>
            public void ResizePanels()
            {
                this.SuspendLayout();

                if (this.Controls.Count > 0)
                {
                    this.BorderStyle = BorderStyle.FixedSingle;
                }

                foreach (ThumbnailPanel panel in this.Controls)
                {
                    panel.BitmapSize = bitmapSize;
                    panel.Invalidate();
                }

                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Draws one thumbnail: a scaled image centered above a caption trimmed to the width. The
        /// background shows selection, and hovering an unselected thumbnail shows the selected
        /// color until the mouse leaves.
        /// </summary>
        internal class ThumbnailPanel : Panel
        {
            private Thumbnail thumbnail;
            private System.Drawing.Color unselectedColor
            {
                get { return Colors.DialogBackColor; }
            }
            private System.Drawing.Color selectedColor
            {
                get { return Colors.ActiveTopColor; }
            }

            System.Drawing.Bitmap currentBitmap;
            string currentText = String.Empty;
            Size currentTextSize;
            int margin = DpiHelper.MultiplyByScaleFactor(2);
            Size bitmapSize;

            public event ThumbnailEventHandler ThumbnailClick;

            public ThumbnailPanel(Thumbnail inThumbnail)
            {
                thumbnail = inThumbnail;
                this.DoubleBuffered = true;
                // Goes through the property setter so the caption and scaled bitmap are prepared
                // before the first paint.
                BitmapSize = new Size(64, 64);
                this.Size = bitmapSize;
                ToolTipText = inThumbnail.Text;
                this.MouseClick += new MouseEventHandler(ThumbnailPanel_MouseClick);
                this.MouseEnter += new EventHandler(ThumbnailPanel_MouseEnter);
                this.MouseLeave += new EventHandler(ThumbnailPanel_MouseLeave);
                // Subscribes to the shared Thumbnail, so selection set by any code path recolors
                // this panel.
                thumbnail.SelectedChanged += new EventHandler(Thumbnail_SelectedChanged);
            }

            private void Thumbnail_SelectedChanged(object sender, EventArgs e)
            {
                SetBackColor();
            }

            /// <summary>
            /// Sizes the panel to the square, trims the caption to the width less the margin, and
            /// rescales the bitmap to fit the space left above the caption while keeping its aspect
            /// ratio. Example: at 96x96, with a 15-pixel caption and a margin of 2, the image must
            /// fit 96 wide by 79 high.
            /// </summary>
            public Size BitmapSize
            {
                get { return bitmapSize; }
                set
                {
                    bitmapSize = value;
                    this.Size = bitmapSize;

                    // Reading Handle creates the window handle so text can be measured before the
                    // panel is shown.
                    using (Graphics graphics = Graphics.FromHwnd(this.Handle))
                    {
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.SmoothingMode = SmoothingMode.HighQuality;
                        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        graphics.CompositingMode = CompositingMode.SourceCopy;
                        graphics.CompositingQuality = CompositingQuality.HighQuality;

                        currentText = Tools.TrimText(graphics, Application.Font, (String.IsNullOrEmpty(thumbnail.Text)) ? " " : thumbnail.Text, this.Width - margin, out currentTextSize);
                    }

                    if (thumbnail.Bitmap != null)
                    {
                        // A new scaled copy of the source bitmap is made on each size change; the
                        // Thumbnail keeps the original.
                        currentBitmap = new System.Drawing.Bitmap(thumbnail.Bitmap, ZalsaNia.Kernel.SX.Drawing.Tools.ResizeKeepRatio(thumbnail.Bitmap.Size, this.Width, this.Height - currentTextSize.Height - margin));
                    }
                }
            }

            public Thumbnail Thumbnail
            {
                get { return thumbnail; }
            }

            public void SetBackColor()
            {
                // Called by the selection handlers so the color follows IsSelected, overriding any
                // hover color.
                this.BackColor = (thumbnail.IsSelected) ? selectedColor : unselectedColor;
            }

            private void ThumbnailPanel_MouseLeave(object sender, EventArgs e)
            {
                if (!thumbnail.IsSelected)
                {
                    this.BackColor = unselectedColor;
                }
            }

            private void ThumbnailPanel_MouseEnter(object sender, EventArgs e)
            {
                // Hover uses the selected color; MouseLeave puts back the normal color unless the
                // thumbnail became selected meanwhile.
                if (!thumbnail.IsSelected)
                {
                    this.BackColor = selectedColor;
                }
            }

            private void ThumbnailPanel_MouseClick(object sender, MouseEventArgs e)
            {
                if (ThumbnailClick != null)
                {
                    // Carries the Thumbnail, its node and the click position to the group or
                    // vertical panel that handles selection.
                    ThumbnailClick(this, new ThumbnailEventArgs(thumbnail, e.Button, e.Location, thumbnail.Node));
                }
            }

            /// <summary>
            /// A selected thumbnail always paints the selected color. Otherwise, the current
            /// BackColor is used, which the hover handlers switch.
            /// </summary>
            protected override void OnPaintBackground(PaintEventArgs e)
            {
                if (thumbnail.IsSelected)
                {
                    using (Brush backBrush = new SolidBrush(selectedColor))
                    {
                        e.Graphics.FillRectangle(backBrush, 0, 0, this.Width, this.Height);
                    }
                }
                else
                {
                    using (Brush backBrush = new SolidBrush(BackColor))
                    {
                        e.Graphics.FillRectangle(backBrush, 0, 0, this.Width, this.Height);
                    }
                }
            }

            /// <summary>
            /// The image is centered horizontally and in the area above the caption. Example: for a
            /// 96x96 panel with a 79-high image, a 15-high caption and a margin of 2, top = (96 -
            /// 79 - 15 - 2) / 2 = 0. Without a bitmap, a crossed frame fills that area. The caption
            /// is centered along the bottom edge.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);

                // Bitmap can be null.
                if (currentBitmap != null)
                {
                    e.Graphics.DrawImage
                        (currentBitmap,
                        (this.Width - currentBitmap.Width) / 2,
                        (this.Height - currentBitmap.Height - currentTextSize.Height - margin) / 2,
                        currentBitmap.Width,
                        currentBitmap.Height);
                }
                else
                {
                    // Show NULL symbol.
                    System.Drawing.Bitmap nullBitmap = new System.Drawing.Bitmap(this.Width, this.Height);
                    using (Graphics canvas = Graphics.FromImage(nullBitmap))
                    {
                        canvas.DrawRectangle(ZalsaNia.Kernel.WX.Drawing.Pens.Black, 0, 0, this.Width - 1, this.Height - 1);
                        canvas.DrawLine(ZalsaNia.Kernel.WX.Drawing.Pens.Black, 0, 0, this.Width - 1, this.Height - 1);
                        canvas.DrawLine(ZalsaNia.Kernel.WX.Drawing.Pens.Black, this.Width - 1, 0, 0, this.Height - 1);
                    }
                    e.Graphics.DrawImage(nullBitmap, 0, 0, this.Width, this.Height - currentTextSize.Height - margin);
                }

                TextRenderer.DrawText(e.Graphics, currentText, Application.Font, new Point((this.Width - currentTextSize.Width) / 2, this.Height - currentTextSize.Height), Colors.DialogTextColor);
            }
        }

        /// <summary>
        /// Carries the clicked Thumbnail, mouse button, click position and HierarchicalNode from
        /// ThumbnailPanel up to the control, which turns it into a NodeClick.
        /// </summary>
        internal class ThumbnailEventArgs: EventArgs
        {
            public Thumbnail Thumbnail;
            public MouseButtons MouseButtons;
            public Point Location;
            public HierarchicalNode Node;

            public ThumbnailEventArgs(Thumbnail inThumbnail, MouseButtons inMouseButtons, Point inLocation, HierarchicalNode inNode)
            {
                this.Thumbnail = inThumbnail;
                this.MouseButtons = inMouseButtons;
                this.Location = inLocation;
                this.Node = inNode;
            }
        }
        #endregion

        #region Private members
        /// <summary>
        /// All column definitions, visible or hidden. Each definition's Index is its display
        /// position, used by SortByIndex, header dragging and the column menu. DeclareColumns
        /// replaces the whole list.
        /// </summary>
        HierarchicalColumnDefinitionList columns = new HierarchicalColumnDefinitionList();
        /// <summary>
        /// Root data nodes. A rebuild from the root reads these, and each node's Values are indexed
        /// by position in columns.
        /// </summary>
        HierarchicalNodeList nodes = new HierarchicalNodeList();
        HierarchicalView view = HierarchicalView.TreeView;
        DataGridTreeView dataGridTreeView = new DataGridTreeView();
        /// <summary>
        /// Hosts all thumbnail views. It shares a panel with the grid, and UpdateContent brings the
        /// one for the current view to the front.
        /// </summary>
        HierarchicalThumbnailsVerticalTableLayoutPanel hierarchicalThumbnailsVerticalTableLayoutPanel = new HierarchicalThumbnailsVerticalTableLayoutPanel();
        /// <summary>
        /// Fetched on the first right-click on a header through ColumnCategoriesNeeded, then kept
        /// for later menus.
        /// </summary>
        HierarchicalColumnCategoryList columnCategories;
        /// <summary>
        /// Header being dragged. It is set by a left press on a header, and cleared on mouse up, on
        /// a drop on the group zone, on Escape and when the mouse leaves.
        /// </summary>
        System.Windows.Forms.DataGridViewColumn draggedColumn;
        /// <summary>
        /// Where the press started; MouseMove ignores moves smaller than 4 pixels from here.
        /// </summary>
        Point columnMouseDownPos = Point.Empty;
        /// <summary>
        /// Header text of the extra parent-path column that flat view adds.
        /// </summary>
        string hierarchyColumnName;
        /// <summary>
        /// Sits in a panel that each rebuild collapses. Its selected path is still read before a
        /// rebuild, and its AfterSelect triggers a full rebuild.
        /// </summary>
        TreeView treeViewGroupingColumns = new TreeView();
        SplitContainer splitContainer = new SplitContainer();
        SplitContainer splitContainerDataGrid = new SplitContainer();
        HierarchicalGroupZone groupZone = new HierarchicalGroupZone();
        /// <summary>
        /// Grid columns chosen for grouping, in order; the first gives the outermost group level.
        /// </summary>
        List<System.Windows.Forms.DataGridViewColumn> groupingColumns = new List<System.Windows.Forms.DataGridViewColumn>();
        /// <summary>
        /// Grouping columns as of the last rebuild. They are compared with the current ones to
        /// decide whether the grouping tree's selected path is kept.
        /// </summary>
        List<System.Windows.Forms.DataGridViewColumn> previousGroupingColumns = new List<System.Windows.Forms.DataGridViewColumn>();
        TextBox textBoxSearch = new TextBox();
        /// <summary>
        /// Together with FilterDefinitionChecked, decides whether MakeNodes drops rows that fail
        /// the search text or the column filters.
        /// </summary>
        bool checkFilters = true;
        ComboBoxImage comboBoxImageViewType = new ComboBoxImage();
        IconsBar iconsBarRight = new IconsBar();
        IconsBarItem iconsBarItemPreview;
        IconsBarItem iconsBarItemProperties;
        IconsBarItem iconsBarItemHelp;
        IconsBarItem iconsBarItemExport;
        SelectedHierarchicalNodeCollection selectedNodes;
        ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip contextMenuStripColumns;
        SplitContainer splitContainerTop = new SplitContainer();
        Control topControl = null;
        BitmapSize iconsBitmapSize = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBitmapSize(ZalsaNia.Kernel.SX.Drawing.Bitmap.GetSize(BitmapSize.Small));
        PreviewWindow previewWindow = new PreviewWindow();
        PropertyGrid propertyGrid = new PropertyGrid();
        /// <summary>
        /// When set, children are fetched on first expansion through ChildrenNodesNeeded instead of
        /// being present from the start.
        /// </summary>
        bool hasPartialContent;
        bool useControlNameForColumnsSavingInConfig;
        bool disableAutomaticColumnsConfigSaving;
        /// <summary>
        /// True during a rebuild, so expansions made by the rebuild itself do not trigger lazy
        /// loading in TreeView_BeforeExpand.
        /// </summary>
        bool updatingContent;
        /// <summary>
        /// Grouping read from configuration by DeclareColumns and applied on the next idle after a
        /// rebuild. It starts as an empty list, so the first rebuild always schedules the idle
        /// handler, which sets it to null and so stops further scheduling.
        /// </summary>
        HierarchicalColumnDefinitionList defaultGroupingColumns = new HierarchicalColumnDefinitionList();
        /// <summary>
        /// Names under which settings are stored per parent control type. When
        /// UseControlNameForColumnsSavingInConfig is set, many accesses append the parent's Name so
        /// that several controls on one parent type keep separate settings.
        /// </summary>
        const string ColumnsToDisplayConfigFolder = "HierarchicalColumnsToDisplay";
        const string GroupingColumnsConfigFolder = "HierarchicalGroupingColumns";
        const string ColumnsWidthConfigFolder = "HierarchicalColumnsWidth";
        const string SortedColumnConfigValue = "HierarchicalSortedColumn";
        const string SortOrderConfigValue = "HierarchicalSortOrder";
        #endregion

        #region Public events
        public event EventHandler SelectedNodeChanged;
        public event EventHandler ColumnDisplayIndexChanged;
        public event HierarchicalNodeEventHandler NodeCheckChanged;
        public event HierarchicalNodeEventHandler NodeClick;
        public event HierarchicalNodeEventHandler NodeDoubleClick;
        public event HierarchicalColumnCategoriesNeededEventHandler ColumnCategoriesNeeded;
        public event HierarchicalColumnValuesNeededEventHandler ColumnValuesNeeded;
        public event HierarchicalNodePreviewEventHandler PreviewNeeded;
        public event HierarchicalNodePreviewEventHandler PropertiesNeeded;
        public event HierarchicalNodeListEventHandler ChildrenNodesNeeded;
        public event HierarchicalFilterEventHandler FilterChanged;
        public event CancelEventHandler ViewChanging;
        public event EventHandler ViewChanged;
        public event EventHandler SelectedNodesChanged;

        /// <summary>
        /// This event is raised when the context menu is about to be shown.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("This event is raised when the context menu is about to be shown.")]
        public event ContextMenuStripShowingEventHandler PropertyGridContextMenuStripShowing;

        /// <summary>
        /// This event is raised when all nodes have been unselected.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("This event is raised when all nodes have been unselected.")]
        public event EventHandler AllNodesUnselected;
        #endregion

        #region Public properties

        /// <summary>
        /// Overridden.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        /// <summary>
        /// Tells or sets whether multiple selections are allowed.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether multiple selections are allowed.")]
        [DefaultValue(true)]
        public bool AllowsMultipleSelections
        {
            // Read from the grid; the setter keeps the thumbnail panel's own flag in step.
            get { return dataGridTreeView.AllowsMultipleSelections; }
            set
            {
                dataGridTreeView.AllowsMultipleSelections = value;
                hierarchicalThumbnailsVerticalTableLayoutPanel.AllowsMultipleSelections = value;
            }
        }

        /// <summary>
        /// Gets the column collection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.Generic.IEnumerable<HierarchicalColumnDefinition> Columns
        {
            get { return columns; }
        }

        /// <summary>
        /// Gets the node list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HierarchicalNodeList Nodes
        {
            get { return nodes; }
        }

        /// <summary>
        /// Gets or sets the currently selected node.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HierarchicalNode SelectedNode
        {
            // Maps the grid's selected tree node back to the HierarchicalNode held in its Tag.
            // Returns null when nothing is selected or when the selection is a grouping header,
            // whose Tag is the group value.
            get
            {
                DataGridTreeNode dataGridSelectedNode = dataGridTreeView.SelectedNode;
                if (dataGridSelectedNode == null)
                    return null;
                return dataGridSelectedNode.Tag as HierarchicalNode;
            }
            set
            {
                // value.TreeNode is the grid node that MakeNodes last linked to this
                // HierarchicalNode.
                dataGridTreeView.SelectedNode = (value != null) ? value.TreeNode : null;
            }
        }

        /// <summary>
        /// Gets the selected nodes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectedHierarchicalNodeCollection SelectedNodes
        {
            get { return selectedNodes; }
        }

        /// <summary>
        /// Gets or sets the type of view.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Gets or sets the type of view.")]
        [DefaultValue(HierarchicalView.TreeView)]
        public HierarchicalView View
        {
            get { return view; }
            // ViewChanging is asked first. When it is cancelled, the combo box is set back to the
            // current view with its handler detached, so the reset does not enter this setter
            // again. Otherwise the view is stored, ViewChanged is raised, and the content is
            // rebuilt before the thumbnail cell size is applied. Example: Small to Large
            // thumbnails skips the rebuild and sets 128x128; Tree to Small rebuilds and ends at
            // 64x64.
            set
            {
                if (view != value)
                {
                    HierarchicalView old = view;
                    CancelEventArgs e = new CancelEventArgs();
                    OnViewChanging(e);

                    if (e.Cancel)
                    {
                        // Reset to old value.
                        foreach (ComboBoxImageItem item in comboBoxImageViewType.Items)
                        {
                            if ((HierarchicalView)item.Tag == view)
                            {
                                comboBoxImageViewType.SelectedIndexChanged -= ComboBoxImageViewType_SelectedIndexChanged;
                                comboBoxImageViewType.SelectedItem = item;
                                comboBoxImageViewType.SelectedIndexChanged += ComboBoxImageViewType_SelectedIndexChanged;
                                break;
                            }
                        }
                    }
                    else
                    {
                        this.view = value;
                        using (new WaitCursor())
                        {
                            OnViewChanged(EventArgs.Empty);

                            // The rebuild is skipped only when both the old and the new view are
                            // thumbnail views, since the same thumbnails are kept and only their
                            // cell size changes.
                            if ((old != HierarchicalView.SmallThumbnailView && old != HierarchicalView.MediumThumbnailView && old != HierarchicalView.LargeThumbnailView && old != HierarchicalView.VeryLargeThumbnailView)
                                || (view != HierarchicalView.SmallThumbnailView && view != HierarchicalView.MediumThumbnailView && view != HierarchicalView.LargeThumbnailView && view != HierarchicalView.VeryLargeThumbnailView))
                            {
                                UpdateContent();
                            }

                            // The size is set here as well as in UpdateContent because a change
                            // between two thumbnail sizes skips UpdateContent.
                            if (view == HierarchicalView.SmallThumbnailView || view == HierarchicalView.MediumThumbnailView || view == HierarchicalView.LargeThumbnailView || view == HierarchicalView.VeryLargeThumbnailView)
                            {
                                hierarchicalThumbnailsVerticalTableLayoutPanel.SuspendLayout();
                                switch (view)
                                {
                                    case HierarchicalView.SmallThumbnailView:
                                        hierarchicalThumbnailsVerticalTableLayoutPanel.BitmapSize = new Size(64, 64);
                                        break;
                                    case HierarchicalView.MediumThumbnailView:
                                        hierarchicalThumbnailsVerticalTableLayoutPanel.BitmapSize = new Size(96, 96);
                                        break;
                                    case HierarchicalView.LargeThumbnailView:
                                        hierarchicalThumbnailsVerticalTableLayoutPanel.BitmapSize = new Size(128, 128);
                                        break;
                                    case HierarchicalView.VeryLargeThumbnailView:
                                        hierarchicalThumbnailsVerticalTableLayoutPanel.BitmapSize = new Size(256, 256);
                                        break;
                                    default:
                                        break;
                                }

                                hierarchicalThumbnailsVerticalTableLayoutPanel.ResumeLayout(true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tells or sets whether check boxes are displayed next to the tree nodes
        /// in the tree view control.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether check boxes are displayed next to the tree nodes in the tree view control.")]
        [DefaultValue(false)]
        public bool CheckBoxes
        {
            get { return DataGridTreeView.CheckBoxes; }
            set { DataGridTreeView.CheckBoxes = value; }
        }

        /// <summary>
        /// Tells or sets whether check boxes allow three check states rather than two.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether check boxes allow three check states rather than two.")]
        [DefaultValue(false)]
        public bool ThreeStateCheckBoxes
        {
            get { return DataGridTreeView.ThreeStateCheckBoxes; }
            set { DataGridTreeView.ThreeStateCheckBoxes = value; }
        }

        /// <summary>
        /// Tells or sets whether three check states is automatically managed.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether three check states is automatically managed.")]
        [DefaultValue(false)]
        public bool AutoThreeStateCheckBoxes
        {
            get { return DataGridTreeView.AutoThreeStateCheckBoxes; }
            set { DataGridTreeView.AutoThreeStateCheckBoxes = value; }
        }

        /// <summary>
        /// Gets the control DataGridTreeView.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal DataGridTreeView DataGridTreeView
        {
            get { return dataGridTreeView; }
        }

        /// <summary>
        /// Gets or sets the column name that is used to display the hierarchy.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string HierarchyColumnName
        {
            get { return hierarchyColumnName; }
            set { hierarchyColumnName = value; }
        }

        /// <summary>
        /// Gets or sets the control displayed at the top.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control TopControl
        {
            get { return topControl; }
            set
            {
                // Panel 1 is collapsed or shown on every assignment, even when the same control is
                // passed again.
                splitContainerTop.Panel1Collapsed = (value == null);

                if (this.topControl != value)
                {
                    splitContainerTop.SuspendLayout();

                    if (topControl != null)
                    {
                        splitContainerTop.Panel1.Controls.Remove(topControl);
                    }

                    topControl = value;

                    if (topControl != null)
                    {
                        // Undocked and anchored top-left so UpdateControls can set its bounds to
                        // the strip height while keeping its own width.
                        topControl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        topControl.Dock = DockStyle.None;
                        splitContainerTop.Panel1.Controls.Add(topControl);
                    }

                    splitContainerTop.ResumeLayout();
                    UpdateControls();
                }
            }
        }

        /// <summary>
        /// Gets or sets the control ImageList.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ImageList ImageList
        {
            get { return dataGridTreeView.ImageList; }
            set { dataGridTreeView.ImageList = value; }
        }

        /// <summary>
        /// Tells or sets whether the ShowsPreviewWindow is shown.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether the ShowsPreviewWindow is shown.")]
        [DefaultValue(true)]
        public bool ShowsPreviewWindow
        {
            get { return this.previewWindow.IsShown; }
            // The preview and the property grid share the right-hand panel and exclude each other:
            // showing one hides the other. Hiding the preview shows the property grid if it was
            // on, otherwise the panel is collapsed. The icon's Checked state is updated with its
            // click handler detached, so the assignment cannot run iconsBarItemPreview_Click.
            set
            {
                this.SuspendLayout();

                if (value)
                {
                    this.previewWindow.IsShown = true;
                    this.propertyGrid.IsShown = false;
                    this.UpdatePreviewWindow();
                    this.splitContainer.Panel2Collapsed = false;
                }
                else
                {
                    this.previewWindow.IsShown = false;
                    if (this.ShowsPropertiesWindow)
                    {
                        this.propertyGrid.IsShown = true;
                    }
                    else
                    {
                        this.splitContainer.Panel2Collapsed = true;
                    }
                }
                iconsBarItemPreview.Click -= this.iconsBarItemPreview_Click;
                iconsBarItemPreview.Checked = value;
                iconsBarItemPreview.Click += this.iconsBarItemPreview_Click;

                this.UpdateControls();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Tells or sets whether the PropertiesWindow is shown.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether the PropertiesWindow is shown.")]
        [DefaultValue(true)]
        public bool ShowsPropertiesWindow
        {
            get { return propertyGrid.IsShown; }
            // Mirror of ShowsPreviewWindow. Showing the property grid hides the preview and fills
            // the grid from the current selection; hiding it falls back to the preview or
            // collapses the panel.
            set
            {
                this.SuspendLayout();

                if (value)
                {
                    propertyGrid.IsShown = true;
                    previewWindow.IsShown = false;
                    UpdatePropertiesWindow();
                    splitContainer.Panel2Collapsed = false;
                }
                else
                {
                    propertyGrid.IsShown = false;
                    if (ShowsPreviewWindow)
                    {
                        previewWindow.IsShown = true;
                    }
                    else
                    {
                        splitContainer.Panel2Collapsed = true;
                    }
                }
                iconsBarItemProperties.Click -= this.iconsBarItemProperties_Click;
                iconsBarItemProperties.Checked = value;
                iconsBarItemProperties.Click += this.iconsBarItemProperties_Click;

                this.UpdateControls();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Tells or sets whether the Preview icon is shown.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether the Preview icon is shown.")]
        [DefaultValue(true)]
        public bool ShowsPreviewIcon
        {
            get { return iconsBarItemPreview.IsShown; }
            set { iconsBarItemPreview.IsShown = value; }
        }

        /// <summary>
        /// Tells or sets whether the Properties icon is shown.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether the Properties icon is shown.")]
        [DefaultValue(false)]
        public bool ShowsPropertiesIcon
        {
            get { return iconsBarItemProperties.IsShown; }
            set { iconsBarItemProperties.IsShown = value; }
        }

        /// <summary>
        /// Tells or sets whether the views icon is shown.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether the views icon is shown.")]
        [DefaultValue(true)]
        public bool ShowsViews
        {
            get { return comboBoxImageViewType.IsShown; }
            set { comboBoxImageViewType.IsShown = value; }
        }

        /// <summary>
        /// Tells or sets whether the help icon is shown.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether the help icon is shown.")]
        [DefaultValue(true)]
        public bool ShowsHelpIcon
        {
            get { return iconsBarItemHelp.IsShown; }
            set { iconsBarItemHelp.IsShown = value; }
        }

        /// <summary>
        /// Tells or sets whether the export icon is shown.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether the export icon is shown.")]
        [DefaultValue(false)]
        public bool ShowsExportIcon
        {
            get { return iconsBarItemExport.IsShown; }
            set { iconsBarItemExport.IsShown = value; }
        }

        /// <summary>
        /// Tells or sets whether group zone is shown.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether group zone is shown.")]
        [DefaultValue(true)]
        public bool ShowsGroupZone
        {
            get { return groupZone.IsShown; }
            set { groupZone.IsShown = value; }
        }

        /// <summary>
        /// Gets or sets whether node list is partial.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasPartialContent
        {
            get { return hasPartialContent; }
            set { hasPartialContent = value; }
        }

        /// <summary>
        /// Gets or sets whether columns name updated with the control parent name 
        /// is used to write/read columns config in csts file.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseControlNameForColumnsSavingInConfig
        {
            get { return useControlNameForColumnsSavingInConfig; }
            set { useControlNameForColumnsSavingInConfig = value; }
        }

        /// <summary>
        /// Gets or sets whether the columns config reading and writing 
        /// is disable automatically in UpdateContent() function.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisableAutomaticColumnsConfigSaving
        {
            get { return disableAutomaticColumnsConfigSaving; }
            set { disableAutomaticColumnsConfigSaving = value; }
        }

        /// <summary>
        /// Tells or sets whether node tool tips are shown.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowNodeToolTips
        {
            get { return dataGridTreeView.ShowNodeToolTips; }
            set { dataGridTreeView.ShowNodeToolTips = value; }
        }

        /// <summary>
        /// Gets whether the view shows thumbnails.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisplayThumbnails
        {
            // True for the four thumbnail views; in these views the thumbnail panel is in front
            // instead of the grid.
            get
            {
                return (this.view == HierarchicalView.SmallThumbnailView
                    || this.view == HierarchicalView.MediumThumbnailView
                    || this.view == HierarchicalView.LargeThumbnailView
                    || this.view == HierarchicalView.VeryLargeThumbnailView);
            }
        }

        /// <summary>
        /// Gets selected thumbnail hierarchical nodes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.Generic.IEnumerable<HierarchicalNode> SelectedThumbnailNodes
        {
            // Reads the thumbnail selection, which is kept apart from the grid selection.
            get
            {
                foreach (Thumbnail thumbnail in this.hierarchicalThumbnailsVerticalTableLayoutPanel.Thumbnails.SelectedThumbnails)
                {
                    yield return thumbnail.Node;
                }
            }
        }

        /// <summary>
        /// Gets the latest selected thumbnail hierarchical node.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HierarchicalNode SelectedThumbnailNode
        {
            // Scans from the end, so when several are selected it returns the one latest in
            // display order, not the one clicked last. Returns null when none is selected.
            get
            {
                var thumbnails = this.hierarchicalThumbnailsVerticalTableLayoutPanel.Thumbnails;
                for (int i = thumbnails.Count - 1; i >= 0; i--)
                {
                    if (thumbnails[i].IsSelected)
                    {
                        return thumbnails[i].Node;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Tells or sets whether to unselect nodes when clicking on empty area at the end of the hierarchical control.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether to unselect nodes when clicking on empty area at the end of the hierarchical control.")]
        [DefaultValue(false)]
        public bool UnselectNodesOnEmptyAreaClick
        {
            get { return dataGridTreeView.UnselectNodesOnEmptyAreaClick; }
            set { dataGridTreeView.UnselectNodesOnEmptyAreaClick = value; }
        }

        /// <summary>
        /// Gets or sets the node positionned at the top of the hierarchical control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HierarchicalNode TopMostNode
        {
            get { return this.DataGridTreeView.TreeView.TopNode == null ? null : this.DataGridTreeView.TreeView.TopNode.Tag as HierarchicalNode; }
            // Scrolls the grid so the given node's row is the first one shown. A null node, or a
            // node with no row, leaves scrolling unchanged.
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (DataGridViewRow row in this.dataGridTreeView.DataGridView.Rows)
                {
                    DataGridTreeRow dataGridTreeRow = row as DataGridTreeRow;
                    if (dataGridTreeRow != null)
                    {
                        HierarchicalNode node = dataGridTreeRow.DataGridTreeNode.Tag as HierarchicalNode;
                        if (node != null && node == value)
                        {
                            this.dataGridTreeView.DataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets whether textbox search has focus.
        /// </summary>
        public bool TextBoxSearchFocused
        {
            get { return textBoxSearch.Focused; }
        }

        /// <summary>
        /// Tells or sets whether filters are checked while updating content.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether filters are checked while updating content.")]
        [DefaultValue(true)]
        public bool CheckFilters
        {
            get { return checkFilters; }
            set { checkFilters = value; }
        }

        /// <summary>
        /// Tells or sets whether filter is applied when 'Enter' key is pressed.
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Tells or sets whether filter is applied when 'Enter' key is pressed.")]
        [DefaultValue(false)]
        public bool ApplyFilterWhenEnterKeyDown
        {
            get { return this.dataGridTreeView.DataGridView.ApplyFilterWhenEnterKeyDown; }
            set { this.dataGridTreeView.DataGridView.ApplyFilterWhenEnterKeyDown = value; }
        }

        public bool FilterDefinitionChecked
        {
            get { return dataGridTreeView.FilterDefinitionChecked; }
            set { dataGridTreeView.FilterDefinitionChecked = value; }
        }

        /// <summary>
        /// Gets or sets the display text if there is no image to display in preview window 
        /// (when a document type is not recognized).
        /// </summary>
        [Category("ZalsaNia")]
        [System.ComponentModel.Description("Gets or sets the display text if there is no image to display in preview window.")]
        [DefaultValue("")]
        public string NoPreviewText
        {
            get { return previewWindow.NoPreviewText; }
            set { previewWindow.NoPreviewText = value; }
        }

        /// <summary>
        /// Strip height in pixels for each icon size: Small 26, Medium 32, Large 48, VeryLarge 64.
        /// Any other size throws.
        /// </summary>
        private int TopHeight
        {
            get
            {
                if (this.iconsBitmapSize == BitmapSize.Small)
                {
                    return 26;
                }
                else if (this.iconsBitmapSize == BitmapSize.Medium)
                {
                    return 32;
                }
                else if (this.iconsBitmapSize == BitmapSize.Large)
                {
                    return 48;
                }
                else if (this.iconsBitmapSize == BitmapSize.VeryLarge)
                {
                    return 64;
                }
                else
                {
                    throw new NotImplementedException("Not supported bitmap size.");
                }
            }
        }

        /// <summary>
        /// When false, a right-click on a header shows no column chooser.
        /// </summary>
        bool areColumnCategoriesMandatory = true;

        /// <summary>
        /// Gets or sets whether the column categories are mandatory. They are mandatory by default.
        /// </summary>
        public bool AreColumnCategoriesMandatory
        {
            get { return this.areColumnCategoriesMandatory; }
            set { this.areColumnCategoriesMandatory = value; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <b>HierarchicalControl</b> class.
        /// </summary>
        public HierarchicalControl() : this(ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBitmapSize(ZalsaNia.Kernel.SX.Drawing.Bitmap.GetSize(BitmapSize.Small)))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <b>HierarchicalControl</b> class.
        /// </summary>
        public HierarchicalControl(BitmapSize inIconsBitmapSize)
        {
            // The size goes to pixels and back through GetSize and GetBitmapSize; TopHeight and
            // UpdateControls read the result.
            this.iconsBitmapSize = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBitmapSize(ZalsaNia.Kernel.SX.Drawing.Bitmap.GetSize(inIconsBitmapSize));

            this.Font = Application.Font;
            selectedNodes = new SelectedHierarchicalNodeCollection(this);
            // The parent-path column in flat view defaults to the localized "Folder" text.
            hierarchyColumnName = Resources.Manager.GetString("Folder");

            this.SuspendLayout();

            // SplitContainer
            this.splitContainer.Orientation = Orientation.Vertical;
            this.splitContainer.Panel1.Controls.Add(this.splitContainerDataGrid);
            this.splitContainer.Panel2.Controls.Add(previewWindow);
            this.splitContainer.Panel2.Controls.Add(propertyGrid);
            this.splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Placed below the top strip. These bounds come from the control's size at
            // construction and are recomputed in UpdateControls on each resize.
            this.splitContainer.Bounds = new Rectangle(0, TopHeight, this.Width, this.Height - TopHeight);

            // splitContainerDataGrid
            this.splitContainerDataGrid.Orientation = Orientation.Vertical;
            this.splitContainerDataGrid.Panel1.Controls.Add(treeViewGroupingColumns);
            // The thumbnail panel and the grid share this panel; UpdateContent brings the one for
            // the current view to the front.
            this.splitContainerDataGrid.Panel2.Controls.Add(this.hierarchicalThumbnailsVerticalTableLayoutPanel);
            this.splitContainerDataGrid.Panel2.Controls.Add(this.dataGridTreeView);
            // The grouping tree panel starts collapsed.
            this.splitContainerDataGrid.Panel1Collapsed = true;
            this.splitContainerDataGrid.Dock = DockStyle.Fill;

            // DataGridView
            this.treeViewGroupingColumns.Dock = DockStyle.Fill;
            this.treeViewGroupingColumns.Sorted = true;
            this.treeViewGroupingColumns.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            this.treeViewGroupingColumns.AfterSelect += new TreeViewEventHandler(treeViewGroupingColumns_AfterSelect);
            this.dataGridTreeView.AllowsMultipleSelections = true;
            this.dataGridTreeView.AllowsUserToSortColumns = true;
            // Owner-drawn so TreeView_DrawNode can paint search highlights over node labels.
            this.dataGridTreeView.TreeView.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            this.dataGridTreeView.Dock = DockStyle.Fill;
            // Header mouse down, move and up together implement column reordering and dropping a
            // column onto the group zone.
            this.DataGridView.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(dataGridTreeView_ColumnHeaderMouseClick);
            this.DataGridView.CellMouseDown += new DataGridViewCellMouseEventHandler(DataGridView_CellMouseDown);
            this.DataGridView.MouseMove += new MouseEventHandler(DataGridView_MouseMove);
            this.DataGridView.MouseUp += new MouseEventHandler(DataGridView_MouseUp);
            this.dataGridTreeView.SelectedNodeChanged += new EventHandler(dataGridTreeView_SelectedNodeChanged);
            this.dataGridTreeView.DataGridView.ColumnDisplayIndexChanged += new DataGridViewColumnEventHandler(DataGridView_ColumnDisplayIndexChanged);
            this.dataGridTreeView.TreeView.MouseClick += new MouseEventHandler(TreeView_MouseClick);
            this.dataGridTreeView.AfterNodeCheck += new TreeViewEventHandler(DataGridTreeView_AfterNodeCheck);
            this.dataGridTreeView.TreeView.MouseDoubleClick += new MouseEventHandler(TreeView_MouseDoubleClick);
            this.dataGridTreeView.TreeView.BeforeExpand += new TreeViewCancelEventHandler(TreeView_BeforeExpand);
            this.dataGridTreeView.TreeView.AfterExpand += new TreeViewEventHandler(TreeView_AfterExpand);
            this.DataGridView.CellMouseClick += new DataGridViewCellMouseEventHandler(DataGridView_CellMouseClick);
            this.DataGridView.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(DataGridView_CellMouseDoubleClick);
            this.DataGridView.ColumnWidthChanged += new DataGridViewColumnEventHandler(DataGridView_ColumnWidthChanged);
            this.dataGridTreeView.Sorted += new EventHandler(dataGridTreeView_Sorted);
            this.dataGridTreeView.FilterChanged += new DataGridViewFilterChangedEventHandler(DataGridTreeView_FilterChanged);
            this.DataGridView.CellPainting += new DataGridViewCellPaintingEventHandler(DataGridView_CellPainting);
            this.dataGridTreeView.TreeView.DrawNode += new DrawTreeNodeEventHandler(TreeView_DrawNode);
            this.dataGridTreeView.FilterDefinitionCheckedChanged += DataGridTreeView_FilterDefinitionCheckedChanged;
            this.dataGridTreeView.SelectedNodesChanges += DataGridTreeView_SelectedNodesChanges;
            this.dataGridTreeView.AllNodesUnselected += DataGridTreeView_AllNodesUnselected;

            // hierarchicalThumbnailsVerticalTableLayoutPanel
            this.hierarchicalThumbnailsVerticalTableLayoutPanel.Dock = DockStyle.Fill;
            this.hierarchicalThumbnailsVerticalTableLayoutPanel.Name = "hierarchicalThumbnailsVerticalTableLayoutPanel";
            // Copies the grid's multi-select flag, set to true just above, to the thumbnail panel.
            this.hierarchicalThumbnailsVerticalTableLayoutPanel.AllowsMultipleSelections = this.AllowsMultipleSelections;
            this.hierarchicalThumbnailsVerticalTableLayoutPanel.MouseClick += HierarchicalThumbnailsVerticalTableLayoutPanel_MouseClick;
            this.hierarchicalThumbnailsVerticalTableLayoutPanel.ThumbnailClick += HierarchicalThumbnailsVerticalTableLayoutPanel_ThumbnailClick;

            // SplitContainer
            this.splitContainerTop.Orientation = Orientation.Vertical;
            this.splitContainerTop.Panel2.Controls.Add(groupZone);
            this.splitContainerTop.Panel2.Controls.Add(textBoxSearch);
            this.splitContainerTop.Panel2.Controls.Add(comboBoxImageViewType);
            this.splitContainerTop.Panel2.Controls.Add(iconsBarRight);
            this.splitContainerTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.splitContainerTop.Bounds = new Rectangle(0, 0, this.Width, TopHeight);

            // IconsBar
            Size iconsBitmapSize = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetSize(this.iconsBitmapSize);
            // Icons are added in this order: preview, properties, export, help. Preview and
            // properties start checked but hidden, and export starts hidden.
            iconsBarItemPreview = iconsBarRight.AddIcon(ResourceDictionary.GetIconWithExtension(typeof(PreviewWindow), "ico", iconsBitmapSize), new ZalsaNia.Kernel.SX.Resources.ResourceManager(typeof(Commands.PreviewOnCommand)).GetString("$Name"));
            iconsBarItemPreview.Checked = true;
            iconsBarItemPreview.IsShown = false;
            iconsBarItemPreview.Click += iconsBarItemPreview_Click;
            iconsBarItemProperties = iconsBarRight.AddIcon(ResourceDictionary.GetResourceBitmap(typeof(HierarchicalControl), "Properties", iconsBitmapSize), Resources.Manager.GetString("Properties"));
            iconsBarItemProperties.Checked = true;
            iconsBarItemProperties.IsShown = false;
            iconsBarItemProperties.Click += iconsBarItemProperties_Click;
            iconsBarItemExport = iconsBarRight.AddIcon(ResourceDictionary.GetIconWithExtension(typeof(ZalsaNia.Kernel.WX.Csv.ExportCsvDocumentCommand), "ico", iconsBitmapSize), new ZalsaNia.Kernel.SX.Resources.ResourceManager(typeof(Csv.ExportCsvDocumentCommand)).GetString("$Name"));
            iconsBarItemExport.IsShown = false;
            iconsBarItemExport.Click += iconsBarItemExport_Click;
            iconsBarItemHelp = iconsBarRight.AddIcon(ResourceDictionary.GetIconWithExtension(typeof(ZalsaNia.Kernel.WX.Commands.HelpCommand), "ico", iconsBitmapSize), new ZalsaNia.Kernel.SX.Resources.ResourceManager(typeof(ZalsaNia.Kernel.WX.Commands.HelpCommand)).GetString("$Name"));
            iconsBarItemHelp.Click += iconsBarItemHelp_Click;
            iconsBarRight.SelectionMode = SelectionMode.None;
            iconsBarRight.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            iconsBarRight.PresetsValue = false;
            iconsBarRight.BitmapSize = this.iconsBitmapSize;

            // TextBox Search
            this.textBoxSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.textBoxSearch.Width = DpiHelper.MultiplyByScaleFactor(350);
            this.textBoxSearch.WaterMarkText = Resources.Manager.GetString("Search text");
            this.textBoxSearch.WaterMarkTextAlign = HorizontalAlignment.Left;
            this.textBoxSearch.ShowClearTextButton = true;
            this.textBoxSearch.RequiresValue = false;
            // Enter validates the control, which raises Validated and reapplies the search.
            // Handled keeps the key from reaching the text box.
            this.textBoxSearch.KeyDown += (s, e) => { if (e.KeyData == Keys.Return) { e.Handled = true; this.Validate(); } };
            // Each validation rebuilds rows with the current text as the global search.
            this.textBoxSearch.Validated += (s, e) => { this.UpdateFilteredContent(); };

            // ImageViewType
            int itemHeight = iconsBitmapSize.Height;
            this.comboBoxImageViewType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.comboBoxImageViewType.Size = new Size(DpiHelper.MultiplyByScaleFactor(150), itemHeight);
            this.comboBoxImageViewType.ItemHeight = itemHeight;
            ComboBoxImageItem itemTree = new ComboBoxImageItem(Resources.Manager.GetString("Tree"), Resources.GetHierarchicalViewIcon(new Size(itemHeight, itemHeight)).ToBitmap());
            // Each item's Tag holds its HierarchicalView, which
            // ComboBoxImageViewType_SelectedIndexChanged and the cancel path of the View setter
            // read.
            itemTree.Tag = HierarchicalView.TreeView;
            this.comboBoxImageViewType.Items.Add(itemTree);
            ComboBoxImageItem itemFlat = new ComboBoxImageItem(Resources.Manager.GetString("Flat"), Resources.GetFlatViewIcon(new Size(itemHeight, itemHeight)).ToBitmap());
            itemFlat.Tag = HierarchicalView.FlatView;
            this.comboBoxImageViewType.Items.Add(itemFlat);
            ComboBoxImageItem itemThumbnailsSmall = new ComboBoxImageItem(Resources.Manager.GetString("Small thumbnails"), ResourceDictionary.GetResourceBitmap(typeof(HierarchicalControl), "Thumbnail", new Size(itemHeight, itemHeight)));
            itemThumbnailsSmall.Tag = HierarchicalView.SmallThumbnailView;
            this.comboBoxImageViewType.Items.Add(itemThumbnailsSmall);
            ComboBoxImageItem itemThumbnailsMedium = new ComboBoxImageItem(Resources.Manager.GetString("Medium thumbnails"), ResourceDictionary.GetResourceBitmap(typeof(HierarchicalControl), "Thumbnail", new Size(itemHeight, itemHeight)));
            itemThumbnailsMedium.Tag = HierarchicalView.MediumThumbnailView;
            this.comboBoxImageViewType.Items.Add(itemThumbnailsMedium);
            ComboBoxImageItem itemThumbnailsLarge = new ComboBoxImageItem(Resources.Manager.GetString("Large thumbnails"), ResourceDictionary.GetResourceBitmap(typeof(HierarchicalControl), "Thumbnail", new Size(itemHeight, itemHeight)));
            itemThumbnailsLarge.Tag = HierarchicalView.LargeThumbnailView;
            this.comboBoxImageViewType.Items.Add(itemThumbnailsLarge);
            ComboBoxImageItem itemThumbnailsVeryLarge = new ComboBoxImageItem(Resources.Manager.GetString("Very large thumbnails"), ResourceDictionary.GetResourceBitmap(typeof(HierarchicalControl), "Thumbnail", new Size(itemHeight, itemHeight)));
            itemThumbnailsVeryLarge.Tag = HierarchicalView.VeryLargeThumbnailView;
            this.comboBoxImageViewType.Items.Add(itemThumbnailsVeryLarge);

            this.comboBoxImageViewType.SelectedItem = itemTree;
            // The handler is attached after the first item is selected, so construction does not
            // run the View setter.
            this.comboBoxImageViewType.SelectedIndexChanged += ComboBoxImageViewType_SelectedIndexChanged;

            // GroupZone
            this.groupZone.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // The group zone gets this control as its container through the IGroupZoneContainer
            // interface this class implements.
            this.groupZone.GroupZoneContainer = this;
            this.groupZone.Height = itemHeight;
            this.groupZone.DragOver += groupZone_DragOver;
            this.groupZone.DragDrop += groupZone_DragDrop;

            // HierarchicalControl
            this.Controls.Add(splitContainer);
            this.Controls.Add(splitContainerTop);

            // PreviewWindow
            this.previewWindow.Dock = DockStyle.Fill;

            // PropertiesWindow
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.IsShown = false;
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.ToolbarVisible = true;
            this.propertyGrid.PropertySort = PropertySort.Categorized;
            // Forwards the property grid's context menu event so hosts can subscribe on this
            // control.
            this.propertyGrid.ContextMenuStripShowing += (s, e) => { if (this.PropertyGridContextMenuStripShowing != null) this.PropertyGridContextMenuStripShowing(s, e); };

            this.ResumeLayout();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Add iconsBarItem to existing list in priority.
        /// </summary>
        /// <param name="inIconsBarItems">List of item that need to be added to existing one.</param>
        public void AddIconsBarItem(List<IconsBarItem> inIconsBarItems)
        {
            // Inserts at positions 0, 1, 2 and so on, so the given items come before the built-in
            // icons, in their given order. The strip width is recomputed only when UpdateControls
            // next runs.
            for (int i = 0; i < inIconsBarItems.Count; i++)
            {
                this.iconsBarRight.Items.Insert(i, inIconsBarItems[i]);
            }
        }

        /// <summary>
        /// Suspends repainting of the dataGridTreeView until EndUpdate method is called.
        /// </summary>
        public void BeginUpdate()
        {
            this.DataGridTreeView.BeginUpdate();
        }

        /// <summary>
        /// Resumes painting of the dataGridTreeView control after painting is suspended with BeginUpdate method.
        /// </summary>
        public void EndUpdate()
        {
            this.DataGridTreeView.EndUpdate();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the HierarchicalControl and its managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the column menu, which is created on first use and is not a child control.
            // The child controls are in Controls and go through the base Dispose.
            if (disposing && contextMenuStripColumns != null)
            {
                contextMenuStripColumns.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Declares columns definition.
        /// </summary>
        /// <param name="inDefaultColumns">Column definitions.</param>
        public void DeclareColumns(HierarchicalColumnDefinitionList inDefaultColumns, bool inColumnCategoriesNeeded)
        {
            // Replaces the column set, numbers the definitions 0, 1, 2 and so on in list order,
            // and makes them all visible, discarding earlier visibility. When a parent exists,
            // grouping columns saved for the parent's type are collected for the next rebuild;
            // before that, only the columns are set. With inColumnCategoriesNeeded, a default
            // category provider is attached when no handler is present.
            if (inDefaultColumns.Count == 0)
            {
                throw new ArgumentException("At least one default column must be declared.");
            }

            this.columns = inDefaultColumns;
            int i = 0;
            foreach (HierarchicalColumnDefinition columnDefinition in this.columns)
            {
                columnDefinition.Index = i++;
                columnDefinition.Visible = true;
            }

            if (this.Parent == null)
            {
                return;
            }

            Type parentType = this.Parent.GetType();
            // Each folder name is the Id of a grouping column written earlier by UpdateContent or
            // SaveColumnsConfig.
            List<string> groupingColumnsFromConfig = Config.GetFolderNames(parentType, (this.useControlNameForColumnsSavingInConfig) ? GroupingColumnsConfigFolder + this.Parent.Name : GroupingColumnsConfigFolder);
            if (this.defaultGroupingColumns == null)
            {
                this.defaultGroupingColumns = new HierarchicalColumnDefinitionList();
            }

            foreach (HierarchicalColumnDefinition columnDefinition in columns)
            {
                // Matched by Id; the definition's list position does not matter.
                if (groupingColumnsFromConfig.Contains(columnDefinition.Id))
                {
                    this.defaultGroupingColumns.Add(columnDefinition);
                }
            }

            if (inColumnCategoriesNeeded && ColumnCategoriesNeeded == null)
            {
                // The default handler supplies the library's built-in categories the first time a
                // header is right-clicked.
                ColumnCategoriesNeeded += (HierarchicalColumnCategoriesNeededEventHandler)((object s, HierarchicalColumnCategoriesNeededEventArgs e) =>
                {
                    e.ColumnCategories = HierarchicalColumnCategory.GetHierarchicalCategories();
                });
            }
        }

        /// <summary>
        /// Updates content (nodes) from node list.
        /// </summary>
        public void UpdateContent(HierarchicalNodeList inParentNodes, bool inFullRowUpdate, bool inFullColumnUpdate)
        {
            // A null entry in inParentNodes means the root: rows are rebuilt from Nodes at the
            // grid's top level. Other entries rebuild only below that node's own grid node. After
            // all rebuilds, the grid or the thumbnail panel is brought to the front and, for
            // thumbnails, the cell size is set to 64, 96, 128 or 256 square.
            foreach (HierarchicalNode parentNode in inParentNodes)
            {
                if (parentNode == null)
                {
                    this.UpdateContent(dataGridTreeView.Nodes, this.Nodes, inFullRowUpdate, inFullColumnUpdate);
                }
                else
                {
                    // parentNode.TreeNode must have been set by an earlier rebuild that placed
                    // this node in the grid.
                    this.UpdateContent(parentNode.TreeNode.Nodes, parentNode.Nodes, inFullRowUpdate, inFullColumnUpdate);
                }
            }

            switch (view)
            {
                case HierarchicalView.TreeView:
                case HierarchicalView.FlatView:
                    dataGridTreeView.BringToFront();
                    break;

                case HierarchicalView.SmallThumbnailView:
                case HierarchicalView.MediumThumbnailView:
                case HierarchicalView.LargeThumbnailView:
                case HierarchicalView.VeryLargeThumbnailView:
                    hierarchicalThumbnailsVerticalTableLayoutPanel.SuspendLayout();
                    switch (view)
                    {
                        case HierarchicalView.SmallThumbnailView:
                            hierarchicalThumbnailsVerticalTableLayoutPanel.BitmapSize = new Size(64, 64);
                            break;
                        case HierarchicalView.MediumThumbnailView:
                            hierarchicalThumbnailsVerticalTableLayoutPanel.BitmapSize = new Size(96, 96);
                            break;
                        case HierarchicalView.LargeThumbnailView:
                            hierarchicalThumbnailsVerticalTableLayoutPanel.BitmapSize = new Size(128, 128);
                            break;
                        case HierarchicalView.VeryLargeThumbnailView:
                            hierarchicalThumbnailsVerticalTableLayoutPanel.BitmapSize = new Size(256, 256);
                            break;
                        default:
                            break;
                    }
                    hierarchicalThumbnailsVerticalTableLayoutPanel.ResumeLayout(true);
                    hierarchicalThumbnailsVerticalTableLayoutPanel.BringToFront();
                    break;
            }
        }

        /// <summary>
        /// Updates content from root nodes.
        /// </summary>
        public void UpdateContent(bool inFullRowUpdate, bool inFullColumnUpdate)
        {
            // A one-item list holding null selects the root rebuild path of the overload above.
            UpdateContent(new HierarchicalNodeList { null }, inFullRowUpdate, inFullColumnUpdate);
        }

        /// <summary>
        /// Updates content (nodes) from node list, the columns staying as they are.
        /// </summary>
        public void UpdateContent(HierarchicalNodeList inParentNodes, bool inFullRowUpdate)
        {
            UpdateContent(inParentNodes, inFullRowUpdate, false);
        }

        /// <summary>
        /// Updates content from root nodes, the columns staying as they are.
        /// </summary>
        public void UpdateContent(bool inFullRowUpdate)
        {
            UpdateContent(inFullRowUpdate, false);
        }

        /// <summary>
        /// Updates content from root nodes, with update of all rows and columns.
        /// </summary>
        public void UpdateContent()
        {
            UpdateContent(true, true);
        }

        /// <summary>
        /// Core rebuild, done in a fixed order. Grouping columns are split off first. Filters are
        /// saved before the columns are cleared and restored once they are recreated. MakeNodes
        /// makes rows only after the grid columns exist. Sorting follows the rows, and saved widths
        /// come last. The updatingContent flag blocks lazy loading during the rebuild.
        /// </summary>
        private void UpdateContent(DataGridTreeNodeCollection inTreeNodes, HierarchicalNodeList inDataNodes, bool inFullRowUpdate, bool inFullColumnUpdate)
        {
            this.updatingContent = true;

            // Duplicate columns list.
            HierarchicalColumnDefinitionList columns = new HierarchicalColumnDefinitionList(this.columns);
            HierarchicalColumnDefinitionList groupingColumnDefinitions = new HierarchicalColumnDefinitionList();

            // Separates grouping columns from displayed columns.
            if (GroupingColumns.IsEmpty == false)
            {
                // Example: columns [Name, Type, Size] with grouping [Size, Type]. Type matches
                // grouping position 1 and is appended. Size matches position 0 and is inserted
                // before it, giving [Size, Type], and only [Name] is left to display. gi is
                // stepped back after each removal so the column that moves into that slot is still
                // checked.
                for (int gi = 0; gi < columns.Count; gi++)
                {
                    var column = columns[gi];
                    bool found = false;
                    for (int gidx = 0; gidx < GroupingColumns.Count; gidx++)
                    {
                        DataGridViewColumn gc = GroupingColumns[gidx] as DataGridViewColumn;
                        // Grid columns hold their definition in Tag, set when the columns are
                        // built below.
                        if (gc.Tag == column)
                        {
                            if (gidx < groupingColumnDefinitions.Count)
                                groupingColumnDefinitions.Insert(gidx, column);
                            else
                                groupingColumnDefinitions.Add(column);
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        columns.RemoveAt(gi);
                        gi--;
                    }                    
                }
            }

            // Sort columns.
            columns.SortByIndex();

            this.hierarchicalThumbnailsVerticalTableLayoutPanel.ClearThumbnails();

            string sortedColumnId = String.Empty;
            System.Windows.Forms.DataGridViewColumn sortedColumn = null;
            System.Windows.Forms.SortOrder sortedOrder = System.Windows.Forms.SortOrder.None;
            // The saved sort column Id and order are read for the parent's type. Without a parent,
            // no saved sort is restored.
            if (this.Parent != null)
            {
                Type type = this.Parent.GetType();
                sortedColumnId = Config.GetStringValue(type, (this.useControlNameForColumnsSavingInConfig) ? SortedColumnConfigValue + this.Parent.Name : SortedColumnConfigValue, String.Empty);
                sortedOrder = (System.Windows.Forms.SortOrder)Config.GetByteValue(type, (this.useControlNameForColumnsSavingInConfig) ? SortOrderConfigValue + this.Parent.Name : SortOrderConfigValue, (byte)System.Windows.Forms.SortOrder.None);
            }

            List<object> groupingSelectedPath = new List<object>();
            // The grouping tree's AfterSelect calls UpdateContent, so it is detached while the
            // tree changes and attached again at the end.
            treeViewGroupingColumns.AfterSelect -= new TreeViewEventHandler(treeViewGroupingColumns_AfterSelect);
            this.hierarchicalThumbnailsVerticalTableLayoutPanel.Controls.Clear();

            treeViewGroupingColumns.BeginUpdate();
            dataGridTreeView.BeginUpdate();
            this.hierarchicalThumbnailsVerticalTableLayoutPanel.SuspendLayout();

            // When the grouping columns match those of the last rebuild, the selected grouping
            // path is kept, root value first. Otherwise the grouping tree is emptied.
            if (previousGroupingColumns.HasSameContent(groupingColumns))
            {
                GetGroupingValues(treeViewGroupingColumns.SelectedNode, groupingSelectedPath);
            }
            else
            {
                treeViewGroupingColumns.Nodes.Clear();
            }

            previousGroupingColumns.Clear();
            previousGroupingColumns.AddRange(this.GroupingColumns);

            System.Collections.Generic.Dictionary<string, DataGridViewFilter> currentFilters = null;
            // A full row update clears either the whole grid, for a root rebuild, or just the
            // given child collection.
            if (inFullRowUpdate)
            {
                if (inTreeNodes == dataGridTreeView.Nodes)
                {
                    dataGridTreeView.Clear();
                }
                else
                {
                    inTreeNodes.Clear();
                }
            }

            // A full column update saves the current filters by column name, since grid columns
            // and their indexes are about to be recreated. A filter is tied to a definition
            // through matching ColumnIndex and definition Index.
            if (inFullColumnUpdate)
            {
                // Backup filters
                List<DataGridViewFilter> currentDataGridFilters = dataGridTreeView.GetCurrentFilters();
                foreach (DataGridViewFilter filter in currentDataGridFilters)
                {
                    foreach (HierarchicalColumnDefinition column in this.Columns)
                    {
                        if (filter.ColumnIndex == column.Index)
                        {
                            if (currentFilters == null)
                            {
                                currentFilters = new System.Collections.Generic.Dictionary<string, DataGridViewFilter>();
                            }

                            // Keyed by name and matched again below by header text; two columns
                            // with the same name would make Add throw.
                            currentFilters.Add(column.Name, filter);
                            break;
                        }
                    }
                }

                // Don't keep filter text (avoids filter conflict when loading another document).
                this.DataGridTreeView.ClearAll(true, false);
            }

            // Deletes the saved visible-column and grouping folders for this parent type. Unless
            // automatic saving is disabled, the grouping folder is written again from the current
            // grouping, one Id entry per column.
            if (this.Parent != null)
            {
                Type type = this.Parent.GetType();
                Config.DeleteFolder(type, ColumnsToDisplayConfigFolder);
                Config.DeleteFolder(type, GroupingColumnsConfigFolder);

                if (!this.disableAutomaticColumnsConfigSaving)
                {
                    foreach (HierarchicalColumnDefinition column in groupingColumnDefinitions)
                    {
                        Config.SetFolderStringValue(type, GroupingColumnsConfigFolder, column.Id, string.Empty);
                    }
                }
            }

            // Records visible columns with display index values.
            int idxVis = 0;
            foreach (HierarchicalColumnDefinition column in columns)
            {
                if (!column.Visible)
                {
                    idxVis++;
                    continue;
                }

                DataGridViewColumn dataGridViewColumn = null;
                if (inFullColumnUpdate)
                {
                    // Definition Index 0 is the tree column: it gets the header text and filtering
                    // instead of a new grid column.
                    if (column.Index == 0)
                    {
                        dataGridTreeView.TreeViewColumnHeaderText = column.Name;
                        dataGridTreeView.EnableFiltering(0, column.FilteringConditions, new Set<string>());
                    }
                    else
                    {
                        idxVis = dataGridTreeView.AddColumn(column.Name, column.FilteringConditions);
                    }

                    dataGridViewColumn = dataGridTreeView.GetColumn(idxVis);
                    // Tag links the grid column to its definition. Grouping, sorting, width
                    // saving, dragging and the column menu rely on it.
                    dataGridViewColumn.Tag = column;

                    // Restore filters
                    if (currentFilters != null && currentFilters.ContainsKey(dataGridViewColumn.HeaderText))
                    {
                        dataGridTreeView.ReplaceFiltering(idxVis, currentFilters[dataGridViewColumn.HeaderText]);
                    }
                }
                else
                {
                    dataGridViewColumn = dataGridTreeView.GetColumn(idxVis);
                    idxVis++;
                }

                // The saved sort column is matched by Id.
                if (sortedColumnId == column.Id)
                {
                    sortedColumn = dataGridViewColumn;
                }

                if (!this.disableAutomaticColumnsConfigSaving)
                {
                    if (this.Parent != null)
                    {
                        // Each visible column Id is recorded with an empty value; only the names
                        // are read back later.
                        Config.SetFolderStringValue(this.Parent.GetType(), ColumnsToDisplayConfigFolder, column.Id, String.Empty);
                    }
                }
            }

            if (this.View == HierarchicalView.TreeView)
            {
                this.DataGridTreeView.TreeViewShowRootLines = true;
            }
            else if (this.View == HierarchicalView.FlatView)
            {
                // Flat view gets one extra trailing column holding each node's parent path. That
                // is why dragging from or onto the last column is refused in flat view. It is added
                // with the other columns only: a rebuild that keeps the columns keeps it too.
                this.DataGridTreeView.TreeViewShowRootLines = false;
                if (inFullColumnUpdate)
                    this.DataGridTreeView.AddColumn(this.HierarchyColumnName);
            }
             
            // The path starts empty at the root, and MakeNodes extends it with each level's first
            // value.
            string hierarchy = string.Empty;
            TreeNode groupingSelectedNode = null;
            MakeNodes(inTreeNodes, inDataNodes, hierarchy, columns, groupingColumnDefinitions, groupingSelectedPath, ref groupingSelectedNode, inFullRowUpdate);

            // Builds thumbnail controls from what MakeNodes collected. In grid views nothing was
            // collected, so an empty single panel is built behind the grid.
            this.hierarchicalThumbnailsVerticalTableLayoutPanel.UpdateContent();

            // The Sorted handler is detached while sorting, so restoring the saved order is not
            // written back to configuration. With no saved sort, the grid's default Sort runs.
            if ((sortedColumn != null) && (sortedOrder != System.Windows.Forms.SortOrder.None))
            {
                dataGridTreeView.Sorted -= new EventHandler(dataGridTreeView_Sorted);
                this.DataGridTreeView.Sort(sortedColumn, sortedOrder);
                dataGridTreeView.Sorted += new EventHandler(dataGridTreeView_Sorted);
            }
            else
            {
                dataGridTreeView.Sorted -= new EventHandler(dataGridTreeView_Sorted);
                this.DataGridTreeView.Sort();
                dataGridTreeView.Sorted += new EventHandler(dataGridTreeView_Sorted);
            }

            splitContainerDataGrid.Panel1Collapsed = true;
            treeViewGroupingColumns.EndUpdate();
            dataGridTreeView.EndUpdate();
            this.hierarchicalThumbnailsVerticalTableLayoutPanel.ResumeLayout();
            treeViewGroupingColumns.AfterSelect += new TreeViewEventHandler(treeViewGroupingColumns_AfterSelect);
            groupZone.Invalidate();
            UpdatePreviewWindow();
            UpdatePropertiesWindow();

            // Saved widths are restored by column Id. The tree column defaults to 500 pixels when
            // no width is saved; other columns keep their current width. The width handler is
            // detached so restoring does not write the same values back.
            if (this.Parent != null)
            {
                Type type = this.Parent.GetType();

                foreach (DataGridViewColumn dataGridViewColumn in this.DataGridView.Columns)
                {
                    HierarchicalColumnDefinition column = dataGridViewColumn.Tag as HierarchicalColumnDefinition;
                    if (column != null)
                    {
                        int defaultWidth = (dataGridViewColumn.Index == 0) ? 500 : dataGridViewColumn.Width;
                        int width = Config.GetFolderIntValue(type, ColumnsWidthConfigFolder, column.Id, defaultWidth);

                        this.DataGridView.ColumnWidthChanged -= DataGridView_ColumnWidthChanged;
                        dataGridViewColumn.Width = width;
                        this.DataGridView.ColumnWidthChanged += DataGridView_ColumnWidthChanged;
                    }
                }
            }

            if (this.defaultGroupingColumns != null)
            {
                // Default grouping needs the grid columns this rebuild created, so it is applied
                // on the next idle. That idle handler rebuilds once more when it changes the
                // grouping.
                System.Windows.Forms.Application.Idle += Application_IdleForDefaultGrouping;
            }

            this.updatingContent = false;
        }

        /// <summary>
        /// Saves the visible and grouping columns explicitly, under folder names that include the
        /// parent's Name when UseControlNameForColumnsSavingInConfig is set. Grouping columns are
        /// split from the displayed ones as in UpdateContent. Visible displayed columns are written
        /// in display order, then grouping columns in grouping order, each as an Id entry with an
        /// empty value. Does nothing without a parent.
        /// </summary>
        public void SaveColumnsConfig()
        {
            if (this.Parent != null)
            {
                Type parentType = this.Parent.GetType();

                Config.DeleteFolder(parentType, (this.useControlNameForColumnsSavingInConfig) ? ColumnsToDisplayConfigFolder + this.Parent.Name : ColumnsToDisplayConfigFolder);

                HierarchicalColumnDefinitionList columns = new HierarchicalColumnDefinitionList(this.columns);

                HierarchicalColumnDefinitionList groupingColumns = new HierarchicalColumnDefinitionList();
                for (int gi = 0; gi < columns.Count; gi++)
                {
                    var column = columns[gi];
                    bool found = false;
                    for (int gidx = 0; gidx < this.GroupingColumns.Count; gidx++)
                    {
                        DataGridViewColumn gc = this.GroupingColumns[gidx] as DataGridViewColumn;
                        if (gc.Tag == column)
                        {
                            if (gidx < groupingColumns.Count)
                                groupingColumns.Insert(gidx, column);
                            else
                                groupingColumns.Add(column);
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        columns.RemoveAt(gi);
                        gi--;
                    }
                }

                columns.SortByIndex();
                foreach (HierarchicalColumnDefinition column in columns)
                {
                    if (column.Visible)
                    {
                        Config.SetFolderStringValue(this.Parent.GetType(), (this.useControlNameForColumnsSavingInConfig) ? ColumnsToDisplayConfigFolder + this.Parent.Name : ColumnsToDisplayConfigFolder, column.Id, String.Empty);
                    }
                }

                Config.DeleteFolder(parentType, (this.useControlNameForColumnsSavingInConfig) ? GroupingColumnsConfigFolder + this.Parent.Name : GroupingColumnsConfigFolder);
                foreach (HierarchicalColumnDefinition column in groupingColumns)
                {
                    Config.SetFolderStringValue(parentType, (this.useControlNameForColumnsSavingInConfig) ? GroupingColumnsConfigFolder + this.Parent.Name : GroupingColumnsConfigFolder, column.Id, string.Empty);
                }
            }
        }

        /// <summary>
        /// Detaches itself first, so it runs once per scheduling. Replaces the grouping with the
        /// configured default columns, each looked up among grid columns by definition Index; those
        /// without a grid column are skipped. Setting defaultGroupingColumns to null stops
        /// UpdateContent from scheduling it again, so the rebuild it starts does not loop.
        /// </summary>
        private void Application_IdleForDefaultGrouping(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Idle -= Application_IdleForDefaultGrouping;
            if (this.defaultGroupingColumns == null)
            {
                return;
            }

            bool groupingChanged = false;
            // The current grouping is cleared even when none of the defaults is found; no rebuild
            // follows in that case.
            this.GroupingColumns.Clear();
            foreach (HierarchicalColumnDefinition column in this.defaultGroupingColumns)
            {
                DataGridViewColumn dataGridViewColumn = this.DataGridTreeView.GetColumn(column.Index);
                if (dataGridViewColumn != null)
                {
                    this.GroupingColumns.Add(dataGridViewColumn);
                    groupingChanged = true;
                }
            }

            this.defaultGroupingColumns = null;
            if (groupingChanged)
            {
                this.groupZone.Invalidate();
                this.UpdateContent();
            }
        }

        /// <summary>
        /// Saves a resized column's width under its definition Id. For the last grid column, the
        /// saved width is deleted instead. Columns without a definition, such as the flat-view path
        /// column, are ignored.
        /// </summary>
        private void DataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (this.disableAutomaticColumnsConfigSaving)
            {
                return;
            }

            if (this.Parent == null)
            {
                return;
            }

            Type type = this.Parent.GetType();

            System.Windows.Forms.DataGridViewColumn dataGridViewColumn = e.Column;
            if (dataGridViewColumn == null)
            {
                return;
            }

            HierarchicalColumnDefinition column = dataGridViewColumn.Tag as HierarchicalColumnDefinition;
            if (column == null)
            {
                return;
            }

            if (dataGridViewColumn.Index < this.DataGridView.ColumnCount - 1)
            {
                if (!this.disableAutomaticColumnsConfigSaving)
                {
                    Config.SetFolderIntValue(type, (this.useControlNameForColumnsSavingInConfig) ? ColumnsWidthConfigFolder + this.Parent.Name : ColumnsWidthConfigFolder, column.Id, dataGridViewColumn.Width);
                }
            }
            else
            {
                Config.DeleteFolderValue(type, (this.useControlNameForColumnsSavingInConfig) ? ColumnsWidthConfigFolder + this.Parent.Name : ColumnsWidthConfigFolder, column.Id);
            }
        }

        /// <summary>
        /// Saves the sort column Id and the sort order after the user sorts. UpdateContent reads
        /// them back and detaches this handler while it sorts again.
        /// </summary>
        private void dataGridTreeView_Sorted(Object sender, EventArgs e)
        {
            if (this.disableAutomaticColumnsConfigSaving)
            {
                return;
            }

            if (this.Parent == null)
            {
                return;
            }

            Type type = this.Parent.GetType();

            if (dataGridTreeView.SortedColumn == null)
            {
                return;
            }

            HierarchicalColumnDefinition column = dataGridTreeView.SortedColumn.Tag as HierarchicalColumnDefinition;
            if (column == null)
            {
                return;
            }

            Config.SetStringValue(type, (this.useControlNameForColumnsSavingInConfig) ? SortedColumnConfigValue + this.Parent.Name : SortedColumnConfigValue, column.Id);
            Config.SetByteValue(type, (this.useControlNameForColumnsSavingInConfig) ? SortOrderConfigValue + this.Parent.Name : SortOrderConfigValue, (byte)dataGridTreeView.SortOrder);
        }

        private void DataGridTreeView_FilterChanged(object sender, DataGridViewFilterChangedEventArgs e)
        {
            this.UpdateFilteredContent();
        }

        /// <summary>
        /// Sets the filter label; for example, search text abc gives Global contains "abc";. Then
        /// raises FilterChanged with the grid filters and the search text, clears the grid, and
        /// rebuilds all rows while keeping the columns. MakeNodes applies the search text and the
        /// column filters row by row.
        /// </summary>
        private void UpdateFilteredContent()
        {
            StringBuilder sbContentMessage = new StringBuilder();
            if (!String.IsNullOrEmpty(textBoxSearch.Text))
            {
                sbContentMessage.Append("Global contains ").Append("\"").Append(textBoxSearch.Text).Append("\"").Append(";");
            }
            this.dataGridTreeView.UpdateFilterContentLabel(sbContentMessage.ToString());
            OnFilterChanged(new HierarchicalFilterEventArgs(dataGridTreeView.GetCurrentFilters(), textBoxSearch.Text));
            dataGridTreeView.Clear();
            this.UpdateContent(this.DataGridTreeView.Nodes, this.Nodes, true, false);
        }

        private void ComboBoxImageViewType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBoxImageItem item = comboBoxImageViewType.SelectedItem as ComboBoxImageItem;
            // The item's Tag holds the view. If ViewChanging cancels, the setter puts the combo
            // box back on the current view.
            this.View = (HierarchicalView)item.Tag;
        }

        /// <summary>
        /// Returns default columns as string from Config file.
        /// </summary>
        /// <returns>List of default columns</returns>
        public List<string> GetDefaultColumnsAsStringFromConfig()
        {
            // Returns the saved visible column Ids followed by the saved grouping Ids; the list is
            // empty when the control has no parent.
            List<string> CCCComputerDefaultColumns = new List<string>();

            if (this.Parent != null)
            {
                Type type = this.Parent.GetType();
                CCCComputerDefaultColumns = Config.GetFolderNames(type, (this.useControlNameForColumnsSavingInConfig) ? ColumnsToDisplayConfigFolder + this.Parent.Name : ColumnsToDisplayConfigFolder);
                CCCComputerDefaultColumns.AddRange(Config.GetFolderNames(type, (this.useControlNameForColumnsSavingInConfig) ? GroupingColumnsConfigFolder + this.Parent.Name : GroupingColumnsConfigFolder));
            }
            return CCCComputerDefaultColumns;
        }

        /// <summary>
        /// Returns column definitions from config file (.csts).
        /// </summary>
        /// <returns>List of PdmHierarchicalColumnDefinition.</returns>
        public List<PdmHierarchicalColumnDefinition> GetColumnDefinitionsFromConfig()
        {
            // Turns each saved Id into a PDM column definition. The DefaultColumn entry, entries
            // that do not parse as a Gun, empty Guns and Ids unknown to the PDM client are all
            // skipped.
            List<PdmHierarchicalColumnDefinition> columnDefinitionList = new List<PdmHierarchicalColumnDefinition>();
            List<string> columnConfigs = new List<string>();
            if (this.Parent != null)
            {
                Type type = this.Parent.GetType();
                columnConfigs = Config.GetFolderNames(type, (this.useControlNameForColumnsSavingInConfig) ? ColumnsToDisplayConfigFolder + this.Parent.Name : ColumnsToDisplayConfigFolder);
                columnConfigs.AddRange(Config.GetFolderNames(type, (this.useControlNameForColumnsSavingInConfig) ? GroupingColumnsConfigFolder + this.Parent.Name : GroupingColumnsConfigFolder));
            }

            if (columnConfigs != null && !columnConfigs.IsEmpty)
            {
                foreach (string columnConfig in columnConfigs)
                {
                    if (columnConfig == "DefaultColumn")
                    {
                        continue;
                    }

                    ZalsaNia.Kernel.SX.Gun gun;
                    try
                    {
                        gun = ZalsaNia.Kernel.SX.Gun.Parse(columnConfig);
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    if (!gun.IsEmpty)
                    {
                        IPdmPropertyDefinition pdmPropertyDefinition = PdmClientStore.CurrentPdmClient.SearchPropertyDefinition(gun);
                        if (pdmPropertyDefinition != null)
                        {
                            columnDefinitionList.Add(new PdmHierarchicalColumnDefinition(pdmPropertyDefinition));
                        }
                    }
                }
            }
            return columnDefinitionList;
        }

        /// <summary>
        /// Recursive worker that turns inDataNodes into grid rows or thumbnails. For each node it
        /// checks the value count, places the node under grouping headers, tests the search text
        /// and column filters, then acts by view. Tree view adds a row under inTreeNodes and
        /// recurses into that row's children. Flat and thumbnail views recurse with the same
        /// collection, so every level ends up in one list. inHierarchy carries the backslash-joined
        /// first values of the ancestors.
        /// </summary>
        private void MakeNodes(DataGridTreeNodeCollection inTreeNodes, HierarchicalNodeList inDataNodes, string inHierarchy, HierarchicalColumnDefinitionList inSortedColumns, HierarchicalColumnDefinitionList inGroupingColumns, List<object> inGroupingValues, ref TreeNode ioGroupingSelectedNode, bool inFullRowUpdate)
        {
            List<DataGridViewFilter> filters = dataGridTreeView.GetCurrentFilters();
            DataGridTreeNodeCollection treeNodes = inTreeNodes;

            for (int i = 0; i < inDataNodes.Count; i++)
            {
                if (inDataNodes[i] != null)
                {
                    HierarchicalNode node = inDataNodes[i];
                    // node.Values is indexed by position in the control's full column list, so
                    // each node needs one value per declared column. On a mismatch, the columns
                    // and values are traced and an exception ends the rebuild.
                    if (node.Values.Count != columns.Count)
                    {
                        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine("Hierarchical columns - " + columns.Count.ToString() + " columns.");
                        foreach(HierarchicalColumnDefinition columnDefinition in columns)
                        {
                            ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine("Name: " + columnDefinition.Name + " Visible: " + columnDefinition.Visible.ToString());
                        }

                        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine();
                        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine("Node cells - " + node.Values.Count.ToString() + " cells.");

                        foreach (object cellValue in node.Values)
                        {
                            ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine(cellValue != null ? string.IsNullOrEmpty(cellValue.ToString()) ? "EMPTY" : cellValue.ToString() : "null");
                        }

                        ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteLine();

                        throw new Exception("Row value count doesn't match column count.");
                    }
                    bool addNode = true;
                    string thumbnailSubTitle = string.Empty;

                    if (inGroupingColumns != null && inGroupingColumns.Count > 0)
                    {
                        // Each node, at any depth, is placed under a chain of headers that starts
                        // at the grid's top level. Example: grouping [Type, Size] with values pdf
                        // and 10 puts the row under the header pdf, then under 10.
                        if (view == HierarchicalView.TreeView || view == HierarchicalView.FlatView)
                        {
                            // Chained grouping nodes.
                            DataGridTreeNodeCollection nodesCol = dataGridTreeView.Nodes;
                            for (int gi = 0; gi < inGroupingColumns.Count; gi++)    // grouping column
                            {
                                int nodeColumnIndex = columns.IndexOf(inGroupingColumns[gi]);
                                object gvalue = node.Values[nodeColumnIndex];

                                // Ensures value non null.
                                if (gvalue != null)
                                {
                                    string gsvalue = gvalue.ToString();
                                    GroupDataGridTreeNode groupingNode = null;
                                    for (int k = 0; k < nodesCol.Count; k++)
                                    {
                                        GroupDataGridTreeNode dgg = nodesCol[k] as GroupDataGridTreeNode;
                                        if (dgg != null)
                                        {
                                            // Headers are matched by the string form of their Tag,
                                            // which is the group value.
                                            if (dgg.Tag.ToString() == gsvalue)
                                            {
                                                groupingNode = dgg;
                                                break;
                                            }
                                        }
                                    }

                                    if (groupingNode == null)
                                    {
                                        DataGridTreeRow dataGridTreeRow = new DataGridTreeRow();
                                        groupingNode = new GroupDataGridTreeNode(gsvalue, this.dataGridTreeView, dataGridTreeRow);

                                        // The header row gets the group value in its first cell
                                        // and empty text in the others.
                                        List<string> groupingTreeNodeValues = new List<string>(this.DataGridTreeView.DataGridView.ColumnCount, String.Empty);
                                        groupingTreeNodeValues[0] = gsvalue.ToString();
                                        groupingNode.SetValues(groupingTreeNodeValues);
                                        groupingNode.Tag = gvalue;
                                        nodesCol.Add(groupingNode);
                                    }

                                    nodesCol = groupingNode.Nodes;
                                }
                            }

                            // The node's row is then added under the innermost header rather than
                            // under inTreeNodes.
                            treeNodes = nodesCol;
                        }
                        else if (this.view == HierarchicalView.SmallThumbnailView || this.view == HierarchicalView.MediumThumbnailView || this.view == HierarchicalView.LargeThumbnailView || this.view == HierarchicalView.VeryLargeThumbnailView)
                        {
                            // grouping node as a string subtitle.
                            for (int gi = 0; gi < inGroupingColumns.Count; gi++)    // grouping column
                            {
                                int nodeColumnIndex = columns.IndexOf(inGroupingColumns[gi]);
                                object gvalue = node.Values[nodeColumnIndex];

                                // Ensures value non null.
                                if (gvalue != null)
                                {
                                    // Example: values pdf and 10 build "pdf / 10 / ", which is
                                    // trimmed to "pdf / 10". The thumbnail panel later splits this
                                    // back into nested groups. With no non-null values, the
                                    // subtitle stays empty and the thumbnail is not grouped.
                                    thumbnailSubTitle += gvalue.ToString() + " / ";
                                }
                            }

                            if (thumbnailSubTitle.Length >= 3)
                            {
                                thumbnailSubTitle = thumbnailSubTitle.Remove(thumbnailSubTitle.Length - 3, 3);
                            }
                        }
                    }

                    // The first value becomes the row text and the path segment. ToString is
                    // called on it below, so it must not be null.
                    object firstValue = node.Values.GetFirst();
                    List<object> subValues = new List<object>();

                    if (inSortedColumns != null)
                    {
                        // Filtering applies only when CheckFilters and FilterDefinitionChecked are
                        // both set. addMainSearch is true when there is no search text or when the
                        // definition is not checked; in that case the search lets every row
                        // through.
                        bool checkFiter = this.checkFilters && this.FilterDefinitionChecked;
                        bool addMainSearch = String.IsNullOrEmpty(textBoxSearch.Text) || !this.FilterDefinitionChecked;
                        bool addSearch = addMainSearch;

                        // Sets values for future tests on secondary columns and prepares sub columns data.
                        for (int c = 0; c < inSortedColumns.Count; c++)
                        {
                            HierarchicalColumnDefinition column = inSortedColumns[c];
                            if (column.Visible)
                            {
                                int nodeColumnIndex = columns.IndexOf(column);

                                // The search text matches when any visible column's text contains
                                // it, ignoring case: a row whose name is report.pdf passes the
                                // search PDF.
                                if (checkFiter && !addMainSearch)
                                {
                                    string valueInCurrentColumn = node.Values[nodeColumnIndex] == null ? string.Empty : node.Values[nodeColumnIndex].ToString();
                                    bool found = valueInCurrentColumn.IndexOf(textBoxSearch.Text, StringComparison.InvariantCultureIgnoreCase) > -1;
                                    addSearch = addSearch || found;
                                }

                                // Visible columns after the first, in display order, become the
                                // row's sub-cells; the row text itself is firstValue.
                                if (c > 0)
                                {
                                    subValues.Add(node.Values[nodeColumnIndex]);
                                }
                            }
                        }

                        // Every column filter must pass. Each visible column that has a filter on
                        // its definition Index tests the node's value, and the first failure ends
                        // the testing.
                        if (checkFiter && this.FilterDefinitionChecked)
                        {
                            // Test filters.
                            for (int c = 0; c < inSortedColumns.Count; c++)
                            {
                                HierarchicalColumnDefinition column = inSortedColumns[c];
                                if (column.Visible)
                                {
                                    DataGridViewFilter filter = null;
                                    foreach (DataGridViewFilter currentFilter in filters)
                                    {
                                        if (currentFilter.ColumnIndex == column.Index)
                                        {
                                            filter = currentFilter;
                                            break;
                                        }
                                    }

                                    if (filter != null)
                                    {
                                        addMainSearch = false;
                                        int nodeColumnIndex = columns.IndexOf(column);
                                        addSearch = addSearch && filter.MeetFilterCriteria(node.Values[nodeColumnIndex]);
                                        if (addSearch == false)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // A failing node is not added, but its children are still visited. In tree
                        // view the row is added first and removed after recursion only if it ended
                        // with no children, so a failing parent stays in place to hold children
                        // that passed.
                        if ((checkFiter && addSearch == false))
                        {
                            addNode = false;
                        }

                        // Nodes whose children are already loaded are marked expanded, so tree
                        // view expands them again below.
                        if (node.AreNodesUpToDate)
                        {
                            node.IsExpanded = true;
                        }
                    }

                    // Path for the children. Example: a Docs node under Root gets "Root\Docs", and
                    // Docs's children receive it as inHierarchy; Docs itself received "Root".
                    string fimRes = string.IsNullOrEmpty(inHierarchy) ? firstValue.ToString() : string.Format("{0}\\{1}", inHierarchy, firstValue);

                    if (this.View == HierarchicalView.TreeView)
                    {
                        // Read before the row may be recreated, so the expansion can be applied
                        // again after the children are built.
                        bool wasExpanded = node.IsExpanded;
                        DataGridTreeNode nodeThatNeedsUpdate = node.TreeNode;
                        // A new row is made on a full update or when the node has no grid row yet;
                        // otherwise the existing row is kept and only its children are rebuilt. A
                        // full update appends with AddAtEnd, while a partial one uses Add.
                        if ((inFullRowUpdate) || (nodeThatNeedsUpdate == null))
                        {
                            nodeThatNeedsUpdate = inFullRowUpdate ? treeNodes.AddAtEnd(firstValue.ToString(), subValues) : treeNodes.Add(firstValue.ToString(), subValues);
                            nodeThatNeedsUpdate.SetAllImageIndex(node.ImageIndex);
                            nodeThatNeedsUpdate.Checked = node.Checked;
                            nodeThatNeedsUpdate.Tag = node;
                            nodeThatNeedsUpdate.StateImageIndex = node.StateImageIndex;
                            nodeThatNeedsUpdate.ForeColor = node.ForeColor;
                            nodeThatNeedsUpdate.DoesDoubleClickExpand = node.DoesDoubleClickExpand;
                            // Links the data node to its grid row. SelectedNode, TopMostNode,
                            // AddSelectedNode and child rebuilds read this link.
                            node.TreeNode = nodeThatNeedsUpdate;
                        }
                        MakeNodes(nodeThatNeedsUpdate.Nodes, node.Nodes, fimRes, inSortedColumns, inGroupingColumns, inGroupingValues, ref ioGroupingSelectedNode, inFullRowUpdate);
                        if (addNode == false && nodeThatNeedsUpdate.Nodes.Count == 0)
                        {
                            treeNodes.Remove(nodeThatNeedsUpdate);
                        }
                        if (wasExpanded)
                        {
                            nodeThatNeedsUpdate.Expand();
                        }
                    }
                    else if (this.View == HierarchicalView.FlatView)
                    {
                        // Nodes not marked visible in flat view get no row, but their children are
                        // still visited.
                        if (node.IsVisibleInFlatView)
                        {
                            // The last cell is the parent path, which fills the extra column that
                            // flat view adds.
                            subValues.Add(inHierarchy);
                            if (addNode)
                            {
                                DataGridTreeNode actualNode;
                                if (inFullRowUpdate)
                                {
                                    actualNode = treeNodes.AddAtEnd(firstValue.ToString(), subValues);
                                }
                                else
                                {
                                    actualNode = treeNodes.Add(firstValue.ToString(), subValues);
                                }
                                actualNode.SetAllImageIndex(node.ImageIndex);
                                actualNode.Checked = node.Checked;
                                actualNode.Tag = node;
                                node.TreeNode = actualNode;
                            }
                        }

                        MakeNodes(treeNodes, node.Nodes, fimRes, inSortedColumns, inGroupingColumns, inGroupingValues, ref ioGroupingSelectedNode, inFullRowUpdate);
                    }
                    else if (this.view == HierarchicalView.SmallThumbnailView 
                        || this.view == HierarchicalView.MediumThumbnailView
                        || this.view == HierarchicalView.LargeThumbnailView
                        || this.view == HierarchicalView.VeryLargeThumbnailView)
                    {
                        if (node.IsVisibleInFlatView)
                        {
                            subValues.Add(inHierarchy);
                            if (addNode)
                            {
                                // A node whose Tag is a document supplies its own revision. Any
                                // other node asks PreviewNeeded. With no revision either way, the
                                // thumbnail shows the default icon when the PDM client is started.
                                IDocument document = node.Tag as IDocument;
                                MinorRevisionId minorRevisionId = (document != null) ? document.MinorRevisionId : null;

                                // Asks for the thumbnail revision when the node is not a document.
                                if (minorRevisionId == null)
                                {
                                    HierarchicalNodePreviewEventArgs e = new HierarchicalNodePreviewEventArgs(node);
                                    OnPreviewNeeded(e);
                                    minorRevisionId = e.MinorRevisionId;
                                }
                                this.hierarchicalThumbnailsVerticalTableLayoutPanel.AddThumbnail(minorRevisionId, firstValue.ToString(), thumbnailSubTitle, document, node);
                            }
                        }

                        MakeNodes(treeNodes, node.Nodes, fimRes, inSortedColumns, inGroupingColumns, inGroupingValues, ref ioGroupingSelectedNode, inFullRowUpdate);
                    }
                }
            }
        }

        public void AutoResizeColumns(System.Windows.Forms.DataGridViewAutoSizeColumnMode inMode)
        {
            this.DataGridTreeView.AutoResizeColumns(inMode);
        }

        public void AutoResizeColumn(int inColumnIndex, System.Windows.Forms.DataGridViewAutoSizeColumnMode inMode)
        {
            this.DataGridTreeView.AutoResizeColumn(inColumnIndex, inMode);
        }

        public void Sort()
        {
            this.DataGridTreeView.Sort();
        }

        public void Sort(System.Windows.Forms.DataGridViewColumn inColumn)
        {
            this.DataGridTreeView.Sort(inColumn);
        }

        public void Sort(System.Windows.Forms.DataGridViewColumn inColumn, System.Windows.Forms.SortOrder inSortOrder)
        {
            this.DataGridTreeView.Sort(inColumn, inSortOrder);
        }
        #endregion

        #region Protected methods
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateControls();
        }

        /// <summary>
        /// Lays out the top strip from the right: icon bar, then view combo box, then search box,
        /// with the group zone taking what is left on the left of panel 2. Panel 1, which holds the
        /// top control, aims for 40% of the width when the group zone is shown, or 80% otherwise,
        /// capped by the top control's own width. When a side panel is shown, the main splitter is
        /// moved too. Returns right after placing the main area when the strip is narrower than its
        /// two minimum sizes.
        /// </summary>
        void UpdateControls()
        {
            splitContainer.Bounds = new Rectangle(0, TopHeight, Width, Height - TopHeight);

            if (splitContainerTop.Width - splitContainerTop.Panel2MinSize < splitContainerTop.Panel1MinSize)
            {
                return;
            }

            int spacing = DpiHelper.MultiplyByScaleFactor(2);
            int rightIconCount = iconsBarRight.Items.FindAll(i => i.IsShown).Count;
            int bitmapHeightSize = DpiHelper.MultiplyByScaleFactor(ZalsaNia.Kernel.SX.Drawing.Bitmap.GetSize(this.iconsBitmapSize).Width);
            // Example: three shown icons, each 26 pixels wide, give 3 * 26 + 6 = 84 pixels.
            int rightIconsBarWidth = (rightIconCount * iconsBarRight.GetItemSize().Width) + 6;
            int searchWidth = this.textBoxSearch.Width;
            // With a top control and no group zone, the search box stretches across the space left
            // by the top control, the view combo box (when shown), the icons and the gaps.
            if (TopControl != null && !this.ShowsGroupZone)
            {
                searchWidth = (this.Width - this.TopControl.Width - (this.comboBoxImageViewType.IsShown?this.comboBoxImageViewType.Width:0 )) - rightIconsBarWidth - (4 * spacing);
            }

            splitContainerTop.Bounds = new Rectangle(0, 0, Width, TopHeight);

            // Example: a 1000-pixel strip with the group zone gives 400; a 250-pixel top control
            // then lowers panel 1's minimum to 250.
            int panel1OptimalWidth = (ShowsGroupZone ? (int)(splitContainerTop.Width * 0.4) : (int)(splitContainerTop.Width * 0.8));
            int panel1MinSize = 0;
            if (topControl != null)
            {
                topControl.Bounds = new Rectangle(0, 0, topControl.Width, TopHeight);
                panel1MinSize = System.Math.Min(topControl.Width, panel1OptimalWidth);
            }
            else
            {
                panel1MinSize = panel1OptimalWidth;
            }

            splitContainerTop.Panel1MinSize = panel1MinSize;
            // The splitter distance is passed to Fit with these two limits and then floored at
            // zero.
            int minPanel2Size = System.Math.Min(splitContainerTop.Panel1MinSize, splitContainerTop.Width - splitContainerTop.Panel2MinSize);
            int maxPanel2Size = System.Math.Max(splitContainerTop.Panel1MinSize, splitContainerTop.Width - splitContainerTop.Panel2MinSize);
            panel1MinSize = ZalsaNia.Kernel.SX.Math.Fit(minPanel2Size, maxPanel2Size, panel1MinSize);

            if (panel1MinSize < 0)
            {
                panel1MinSize = 0;
            }

            splitContainerTop.SplitterDistance = panel1MinSize;
            iconsBarRight.Bounds = new Rectangle(System.Math.Max(0, splitContainerTop.Panel2.Width - rightIconsBarWidth - spacing), spacing, rightIconsBarWidth, TopHeight);
            comboBoxImageViewType.Bounds = new Rectangle(System.Math.Max(0, splitContainerTop.Panel2.Width - rightIconsBarWidth - comboBoxImageViewType.Width - 2 * spacing), spacing, comboBoxImageViewType.Width, TopHeight);
            textBoxSearch.Bounds = new Rectangle(System.Math.Max(0, splitContainerTop.Panel2.Width - rightIconsBarWidth - searchWidth - ( this.comboBoxImageViewType.IsShown? this.comboBoxImageViewType.Width :0) - 4 * spacing), spacing, searchWidth, TopHeight);
            textBoxSearch.Top = spacing + (TopHeight - textBoxSearch.Height) / 2;
            if (ShowsGroupZone)
            {
                groupZone.Bounds = new Rectangle(0, spacing, System.Math.Max(0, splitContainerTop.Panel2.Width - iconsBarRight.Width - textBoxSearch.Width - (this.comboBoxImageViewType.IsShown ? this.comboBoxImageViewType.Width : 0) - 4 * spacing), TopHeight);
            }
            if (ShowsPreviewWindow || ShowsPropertiesWindow)
            {
                // Example: 1200 by 500 gives max(700, 300) = 700 pixels for the grid side.
                splitContainer.SplitterDistance = System.Math.Max(splitContainer.Width - splitContainer.Height, splitContainer.Width / 4);
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Live list. The drop handlers add to it directly, and the next rebuild reads it.
        /// </summary>
        public List<System.Windows.Forms.DataGridViewColumn> GroupingColumns
        {
            get { return this.groupingColumns; }
        }

        /// <summary>
        /// Right-click builds the column chooser menu. Categories are requested once through
        /// ColumnCategoriesNeeded. An UndoableException from the handler is reported and no menu is
        /// shown, while a null result throws. The declared columns are then passed to
        /// ReplaceColumnsIfExist before the menu is filled.
        /// </summary>
        private void dataGridTreeView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (!this.areColumnCategoriesMandatory)
                {
                    return;
                }

                if (this.contextMenuStripColumns == null)
                {
                    this.contextMenuStripColumns = new ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip();
                }
                else
                {
                    this.contextMenuStripColumns.Clear();
                }

                if (this.columnCategories == null)
                {
                    using (new WaitCursor())
                    {
                        HierarchicalColumnCategoriesNeededEventArgs decorator = new HierarchicalColumnCategoriesNeededEventArgs();
                        try
                        {
                            this.OnColumnCategoriesNeeded(decorator);
                        }
                        catch (ZalsaNia.Kernel.TX.Undo.UndoableException ex)
                        {
                            ZalsaNia.Kernel.SX.UI.Reporting.ReportError(ex.Message);
                            return;
                        }
                        this.columnCategories = decorator.ColumnCategories;

                        if (this.columnCategories == null)
                        {
                            throw new Exception("Column categories must be declared in DeclareColumns method or with ColumnCategoriesNeeded event.");
                        }

                        HierarchicalColumnDefinitionList allColumns = new HierarchicalColumnDefinitionList(this.columns);
                        this.columnCategories.ReplaceColumnsIfExist(allColumns);
                    }
                }

                this.columnCategories.FillContextMenuStrip(this.contextMenuStripColumns.Items, contextMenuStripColumns_ItemClicked);
                this.contextMenuStripColumns.Show(System.Windows.Forms.Cursor.Position);
            }
        }

        /// <summary>
        /// Toggles a column picked in the menu; Index 0 is the tree column and stays shown. A
        /// definition not yet in the list is appended with the next index and gets a value for each
        /// node through ColumnValuesNeeded. For a known column, the other visible columns at or
        /// after its index shift by one, up when it is shown and down when it is hidden. The
        /// selection is captured before the rebuild and applied to the new rows after it.
        /// </summary>
        private void contextMenuStripColumns_ItemClicked(object sender, EventArgs e)
        {
            ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem item = sender as ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;
            if (item == null)
            {
                return;
            }

            HierarchicalColumnDefinition columnDefinition = item.Tag as HierarchicalColumnDefinition;
            if (columnDefinition == null)
            {
                return;
            }

            if (columnDefinition.Index == 0)
            {   // Keep first column.
                return;
            }

            item.Checked = !item.Checked;
            columnDefinition.Visible = item.Checked;
            // Appending keeps values in step: UpdateColumnValues adds the new value at the end of
            // each node's Values, matching the definition's new last position in columns.
            if (!columns.Contains(columnDefinition))
            {
                columns.Add(columnDefinition);
                columnDefinition.Index = columns.Count - 1;
                UpdateColumnValues(columnDefinition);
            }
            else
            {
                // Updates displayed index for other columns.
                foreach (HierarchicalColumnDefinition columnDef in columns)
                {
                    if (columnDef.Visible)
                    {
                        // Example: visible A, B, C, D at 0 to 3; hiding B (1) moves C to 1 and D
                        // to 2.
                        if ((columnDef != columnDefinition) && (columnDef.Index >= columnDefinition.Index))
                        {
                            if (columnDefinition.Visible)
                            {
                                columnDef.Index = columnDef.Index + 1;
                            }
                            else
                            {
                                columnDef.Index = columnDef.Index - 1;
                            }
                        }
                    }
                }

                // Clears width in config file if hidding column.
                if (!columnDefinition.Visible)
                {
                    // Hiding a column also deletes its saved width.
                    if (this.Parent != null)
                    {
                        Type type = this.Parent.GetType();
                        Config.DeleteFolderValue(type, (this.useControlNameForColumnsSavingInConfig) ? ColumnsWidthConfigFolder + this.Parent.Name : ColumnsWidthConfigFolder, columnDefinition.Id);
                    }
                }
            }

            if (AllowsMultipleSelections)
            {
                HierarchicalNodeList selectedNodes = new HierarchicalNodeList();

                foreach (HierarchicalNode node in SelectedNodes)
                {
                    selectedNodes.Add(node);
                }

                UpdateContent();

                foreach (HierarchicalNode node in selectedNodes)
                {
                    if(node.TreeNode != null && node.TreeNode.Row != null)
                    {
                        node.TreeNode.Row.Selected = true;
                    }
                }
            }
            else
            {
                HierarchicalNode selectedNode = SelectedNode;

                UpdateContent();

                if(selectedNode != null && selectedNode.TreeNode != null && selectedNode.TreeNode.Row != null)
                {
                    selectedNode.TreeNode.Row.Selected = true;
                }
            }
        }

        /// <summary>
        /// Fills values of a new column based on ColumnValuesNeeded event.
        /// </summary>
        /// <param name="inColumn">New column definition.</param>
        public void UpdateColumnValues(HierarchicalColumnDefinition inColumn)
        {
            // Collects every node and asks ColumnValuesNeeded for one value each; e.Values[i] must
            // belong to allNodes[i]. Throws when no handler is attached, because MakeNodes needs
            // each node's value count to match the column count.
            HierarchicalNodeList allNodes = new HierarchicalNodeList();
            GetAllNodes(Nodes, allNodes);

            if (ColumnValuesNeeded != null)
            {
                HierarchicalColumnValuesNeededEventArgs e = new HierarchicalColumnValuesNeededEventArgs(inColumn, allNodes);
                OnColumnValuesNeeded(e);

                for (int i = 0; i < allNodes.Count; i++)
                {
                    HierarchicalNode node = allNodes[i];
                    // Adds value to node.
                    node.Values.Add(e.Values[i]);
                }
            }
            else
            {
                throw new Exception("ColumnValuesNeeded must be handled in order to provide values for new columns added by user.");
            }
        }

        /// <summary>
        /// Collects the given nodes and all their descendants.
        /// </summary>
        private static void GetAllNodes(HierarchicalNodeList inNodes, HierarchicalNodeList outNodes)
        {
            // Each list is added before any of its children are visited: roots A and B, where A
            // has a child A1, give A, B, A1.
            outNodes.AddRange(inNodes);
            foreach (HierarchicalNode node in inNodes)
            {
                if (node.Nodes.Count != 0)
                {
                    GetAllNodes(node.Nodes, outNodes);
                }
            }
        }

        /// <summary>
        /// Collects the tags of the given grouping tree node and of its parents, from the root.
        /// </summary>
        private static void GetGroupingValues(TreeNode inTreeNode, List<object> ioGroupingValues)
        {
            if (inTreeNode == null)
            {
                return;
            }

            // Inserting at 0 while walking up puts the root first: a selected node C under B under
            // A gives the tags of A, B, C in that order.
            ioGroupingValues.Insert(0, inTreeNode.Tag);
            GetGroupingValues((TreeNode)inTreeNode.Parent, ioGroupingValues);
        }

        /// <summary>
        /// Raises the columnCategoriesNeeded.
        /// </summary>
        /// <param name="e">A HierarchicalColumnCategoriesNeededEventArgs that contains the event data.</param>
        protected virtual void OnColumnCategoriesNeeded(HierarchicalColumnCategoriesNeededEventArgs e)
        {
            if (ColumnCategoriesNeeded != null)
            {
                ColumnCategoriesNeeded(this, e);
            }
        }

        /// <summary>
        /// Raises the columnValuesNeeded.
        /// </summary>
        /// <param name="e">A HierarchicalColumnValuesNeededEventArgs that contains the event data.</param>
        protected virtual void OnColumnValuesNeeded(HierarchicalColumnValuesNeededEventArgs e)
        {
            if (ColumnValuesNeeded != null)
            {
                ColumnValuesNeeded(this, e);
            }
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Lazy loading for partial content. On the first expansion of a data node whose children
        /// are not up to date, ChildrenNodesNeeded fills them, and a handler that sets Cancel
        /// cancels the expansion. The children's rows are built under the node's grid node without
        /// clearing it, and the node is marked loaded so later expansions skip this step.
        /// </summary>
        private void TreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (!this.HasPartialContent)
            {
                return;
            }

            if (this.updatingContent)
            {
                return;
            }

            using (new WaitCursor())
            {
                DataGridTreeNode dataGridNode = e.Node as DataGridTreeNode;
                if (dataGridNode == null)
                {
                    return;
                }

                if (dataGridNode is GroupDataGridTreeNode)
                {
                    return;
                }

                HierarchicalNode node = dataGridNode.Tag as HierarchicalNode;
                if (node == null)
                {
                    return;
                }

                if (node.AreNodesUpToDate)
                {
                    return;
                }

                HierarchicalNodeListEventArgs boundedEventObject = new HierarchicalNodeListEventArgs(new HierarchicalNodeList { node });
                OnChildrenNodesNeeded(boundedEventObject);

                if (boundedEventObject.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                DataGridTreeNode currentTreeNode = e.Node as DataGridTreeNode;
                // Partial rebuild that keeps the columns; with inFullRowUpdate false, children
                // that already have rows keep them.
                this.UpdateContent(currentTreeNode.Nodes, node.Nodes, false, false);

                node.AreNodesUpToDate = true;
                node.IsExpanded = true;
            }
        }

        /// <summary>
        /// Copies the check state into the data node with this handler detached, then raises
        /// NodeCheckChanged with a left-button argument.
        /// </summary>
        private void DataGridTreeView_AfterNodeCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Tag == null)
            {
                return;
            }

            this.dataGridTreeView.AfterNodeCheck -= this.DataGridTreeView_AfterNodeCheck;
            HierarchicalNode currentNode = e.Node.Tag as HierarchicalNode;
            currentNode.Checked = e.Node.Checked;
            this.dataGridTreeView.AfterNodeCheck += this.DataGridTreeView_AfterNodeCheck;

            HierarchicalNodeEventArgs boundedEventObject = new HierarchicalNodeEventArgs(System.Windows.Forms.MouseButtons.Left, e.Node.Tag as HierarchicalNode);
            OnNodeCheckChanged(boundedEventObject);
        }

        /// <summary>
        /// Clicks on empty space or on grouping headers raise nothing.
        /// </summary>
        private void TreeView_MouseClick(object sender, MouseEventArgs e)
        {
            DataGridTreeNode capturedNode = this.DataGridTreeView.TreeView.GetNodeAt(e.Location) as DataGridTreeNode;

            if (capturedNode == null)
            {
                return;
            }

            if (capturedNode is GroupDataGridTreeNode)
            {
                return;
            }

            HierarchicalNodeEventArgs boundedEventObject = new HierarchicalNodeEventArgs(e.Button, capturedNode.Tag as HierarchicalNode);
            OnNodeClick(boundedEventObject);
        }

        /// <summary>
        /// Header-row clicks (row -1) are ignored. A grouping header row passes its Tag through as
        /// HierarchicalNode, so its event carries a null node.
        /// </summary>
        private void DataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex == -1) return;

            DataGridTreeRow rowClicked = this.DataGridTreeView.DataGridView.Rows[e.RowIndex] as DataGridTreeRow;
            if (rowClicked == null) return;

            DataGridTreeNode nodeClicked = rowClicked.DataGridTreeNode;
            if (nodeClicked == null) return;

            HierarchicalNodeEventArgs boundedEventObject = new HierarchicalNodeEventArgs(e.Button, nodeClicked.Tag as HierarchicalNode);
            OnNodeClick(boundedEventObject);
        }

        private void dataGridTreeView_SelectedNodeChanged(object sender, EventArgs e)
        {
            this.OnSelectedNodeChanged(e);
        }

        /// <summary>
        /// Raises the event, then refreshes one side panel: the preview when it is shown, otherwise
        /// the property grid.
        /// </summary>
        protected virtual void OnSelectedNodeChanged(EventArgs e)
        {
            if(SelectedNodeChanged != null)
            {
                SelectedNodeChanged(this, e);
            }

            if(ShowsPreviewWindow)
            {
                UpdatePreviewWindow();
            }
            else if(ShowsPropertiesWindow)
            {
                UpdatePropertiesWindow();
            }
        }

        protected virtual void OnColumnDisplayIndexChanged(EventArgs e)
        {
            if( ColumnDisplayIndexChanged != null)
            {
            	ColumnDisplayIndexChanged(this, e);
            }
        }

        protected virtual void OnNodeCheckChanged(HierarchicalNodeEventArgs e)
        {
            if(NodeCheckChanged != null)
            {
                NodeCheckChanged(this, e);
            }
        }

        protected virtual void OnNodeClick(HierarchicalNodeEventArgs e)
        {
            if (NodeClick != null)
            {
                NodeClick(this, e);
            }
        }

        /// <summary>
        /// Asks PreviewNeeded about the selected node. A revision id takes precedence; otherwise
        /// the image from the handler is shown. With no selection, the preview is cleared.
        /// </summary>
        private void UpdatePreviewWindow()
        {
            if (ShowsPreviewWindow)
            {
                if (SelectedNode != null)
                {
                    HierarchicalNodePreviewEventArgs e = new HierarchicalNodePreviewEventArgs(SelectedNode);
                    OnPreviewNeeded(e);
                    if (e.MinorRevisionId != null)
                    {
                        previewWindow.MinorRevisionId = e.MinorRevisionId;
                    }
                    else
                    {
                        previewWindow.Image = e.Image;
                    }
                }
                else
                {
                    previewWindow.MinorRevisionId = null;
                }
            }
        }

        /// <summary>
        /// PropertiesNeeded runs first so the host can prepare the node, and the grid then shows
        /// the node itself. In thumbnail views the selected object is left to the thumbnail click
        /// handler, and only a refresh happens.
        /// </summary>
        private void UpdatePropertiesWindow()
        {
            if (ShowsPropertiesWindow)
            {
                if ((this.view != HierarchicalView.SmallThumbnailView)
                 && (this.view != HierarchicalView.MediumThumbnailView)
                 && (this.view != HierarchicalView.LargeThumbnailView)
                 && (this.view != HierarchicalView.VeryLargeThumbnailView))
                {
                    if (SelectedNode != null)
                    {
                        HierarchicalNodePreviewEventArgs args = new HierarchicalNodePreviewEventArgs(SelectedNode);
                        OnPropertiesNeeded(args);

                        propertyGrid.SelectedObject = SelectedNode;
                    }
                    else
                    {
                        propertyGrid.SelectedObject = null;
                    }
                }
                propertyGrid.Refresh();
            }
        }

        public void RefreshPropertyGrid()
        {
            if(propertyGrid.IsShown)
            {
                propertyGrid.Refresh();
            }
        }

        private void DataGridView_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            this.OnColumnDisplayIndexChanged(e);
        }

        /// <summary>
        /// Rebuilds the rows when filtering is switched on or off. The selection is saved first and
        /// restored afterwards, since the rebuild clears the grid.
        /// </summary>
        private void DataGridTreeView_FilterDefinitionCheckedChanged(object sender, EventArgs e)
        {
            HierarchicalNode selectedNode = this.SelectedNode;
            this.OnFilterChanged(new HierarchicalFilterEventArgs(dataGridTreeView.GetCurrentFilters(), this.textBoxSearch.Text));
            dataGridTreeView.Clear();
            this.UpdateContent(this.DataGridTreeView.Nodes, this.Nodes, true, false);
            this.SelectedNode = selectedNode;
        }

        private void DataGridTreeView_SelectedNodesChanges(object sender, EventArgs e)
        {
            if (this.SelectedNodesChanged != null)
            {
                this.SelectedNodesChanged(sender, e);
            }
        }

        private void DataGridTreeView_AllNodesUnselected(object sender, EventArgs e)
        {
            if (this.AllNodesUnselected != null)
            {
                this.AllNodesUnselected(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// Grouping headers are not skipped here; their event carries a null node.
        /// </summary>
        private void TreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            DataGridTreeNode capturedNode = this.DataGridTreeView.TreeView.GetNodeAt(e.Location) as DataGridTreeNode;

            if (capturedNode == null)
            {
                return;
            }

            HierarchicalNodeEventArgs boundedEventObject = new HierarchicalNodeEventArgs(e.Button, capturedNode.Tag as HierarchicalNode);
            OnNodeDoubleClick(boundedEventObject);
        }

        private void DataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Rejects header clicks and indexes outside the rows.
            if ((e.RowIndex < 0) || (e.RowIndex >= this.DataGridView.RowCount))
            {
                return;
            }

            DataGridTreeRow rowClicked = this.DataGridTreeView.DataGridView.Rows[e.RowIndex] as DataGridTreeRow;
            if (rowClicked == null)
            {
                return;
            }

            DataGridTreeNode nodeClicked = rowClicked.DataGridTreeNode;
            if (nodeClicked == null)
            {
                return;
            }

            HierarchicalNodeEventArgs boundedEventObject = new HierarchicalNodeEventArgs(e.Button, nodeClicked.Tag as HierarchicalNode);
            OnNodeDoubleClick(boundedEventObject);
        }

        protected virtual void OnNodeDoubleClick(HierarchicalNodeEventArgs e)
        {
            if (NodeDoubleClick != null)
            {
                NodeDoubleClick(this, e);
            }
        }

        protected virtual void OnPreviewNeeded(HierarchicalNodePreviewEventArgs e)
        {
            if (PreviewNeeded != null)
            {
                PreviewNeeded(this, e);
            }
        }

        protected virtual void OnPropertiesNeeded(HierarchicalNodePreviewEventArgs e)
        {
            if (PropertiesNeeded != null)
            {
                PropertiesNeeded(this, e);
            }
        }

        protected virtual void OnChildrenNodesNeeded(HierarchicalNodeListEventArgs e)
        {
            if (ChildrenNodesNeeded != null)
            {
                ChildrenNodesNeeded(this, e);
            }
        }

        protected virtual void OnFilterChanged(HierarchicalFilterEventArgs e)
        {
            if (FilterChanged != null)
            {
                FilterChanged(this, e);
            }
        }

        protected virtual void OnViewChanging(CancelEventArgs e)
        {
            if (ViewChanging != null)
            {
                ViewChanging(this, e);               
            }
        }

        protected virtual void OnViewChanged(EventArgs e)
        {
            if (ViewChanged != null)
            {
                ViewChanged(this, e);
            }
        }

        /// <summary>
        /// Restores the preview visibility saved for the new parent's type, hidden by default.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (this.Parent != null)
            {
                this.ShowsPreviewWindow = ZalsaNia.Kernel.SX.Config.GetBoolValue(this.Parent.GetType(), "ShowPreview", false);
            }
        }

        /// <summary>
        /// The setter syncs the icon again with the handler detached. The choice is saved under the
        /// parent's type, so a parent is required.
        /// </summary>
        private void iconsBarItemPreview_Click(object sender, EventArgs e)
        {
            this.iconsBarItemPreview.Checked = !this.iconsBarItemPreview.Checked;
            this.ShowsPreviewWindow = this.iconsBarItemPreview.Checked;
            ZalsaNia.Kernel.SX.Config.SetBoolValue(this.Parent.GetType(), "ShowPreview", this.iconsBarItemPreview.Checked);
        }

        private void iconsBarItemProperties_Click(object sender, EventArgs e)
        {
            this.iconsBarItemProperties.Checked = !this.iconsBarItemProperties.Checked;
            this.ShowsPropertiesWindow = this.iconsBarItemProperties.Checked;
        }

        private void iconsBarItemHelp_Click(object sender, EventArgs e)
        {
            HelpCommand helpCommand = new HelpCommand(this.ControlKeyForHelp);
            helpCommand.DoInvoke();
        }

        /// <summary>
        /// Tree view exports through the tree-grid wrapper; other views export the plain grid.
        /// </summary>
        private void iconsBarItemExport_Click(object sender, EventArgs e)
        {
            string resourceCommandGroupName = Resources.Manager.GetString("Export");
            ExportCsvDocumentCommand command;
            if (view == HierarchicalView.TreeView)
            {
                command = new ExportCsvDocumentCommand(resourceCommandGroupName, this.DataGridTreeView);
            }
            else
            {
                command = new ExportCsvDocumentCommand(resourceCommandGroupName, this.DataGridView);
            }

            command.DoInvoke();
        }

        private void treeViewGroupingColumns_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selecting a node in the grouping tree rebuilds everything; UpdateContent detaches
            // this handler while it changes the tree.
            UpdateContent();
        }

        private void groupZone_DragOver(object sender, DragEventArgs e)
        {
            // Shows the link effect over a visible group zone so a dragged header can be dropped
            // there.
            if (this.groupZone.IsShown)
            {
                e.Effect = DragDropEffects.Link;
            }
        }

        /// <summary>
        /// Adds the header that the header mouse-down stored in draggedColumn. A drop with no
        /// header being dragged only resets the cursor.
        /// </summary>
        private void groupZone_DragDrop(object sender, DragEventArgs e)
        {
            if (this.groupZone.IsShown)
            {
                if (this.groupingColumns == null)
                {
                    this.groupingColumns = new List<System.Windows.Forms.DataGridViewColumn>();
                }

                if (this.draggedColumn != null)
                {
                    this.GroupingColumns.Add(draggedColumn);
                    UpdateContent();
                }
            }

            this.draggedColumn = null;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Starts a header drag only for a left press inside the header band on a column other than
        /// the tree column. The column must not be the flat-view path column or already a grouping
        /// column, and at least one non-tree column must still be free of grouping. A resize cursor
        /// means the press is on a column border, which is left for resizing.
        /// </summary>
        private void DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (e.Location.Y >= this.DataGridView.ColumnHeadersHeight)
            {
                return;
            }

            if (e.RowIndex > -1)
            {
                return;
            }

            if (e.ColumnIndex == 0)
            {
                return;
            }

            if (view == HierarchicalView.FlatView && e.ColumnIndex == this.DataGridView.Columns.Count - 1)
            {
                return;
            }

            // Get column clicked.
            System.Windows.Forms.DataGridViewColumn dataGridDraggedColumn = this.DataGridView.Columns[e.ColumnIndex];
            if (this.GroupingColumns != null)
            {
                if (GroupingColumns.Contains(dataGridDraggedColumn) || GroupingColumns.Count == this.DataGridView.Columns.Count - 1)
                {
                    return;
                }
            }

            if (System.Windows.Forms.Cursor.Current == System.Windows.Forms.Cursors.SizeWE)
            {   // Column resize don't do grouping.
                return;
            }

            this.draggedColumn = dataGridDraggedColumn;
            this.columnMouseDownPos = e.Location;
        }

        /// <summary>
        /// Moves under 4 pixels in both directions are ignored, so a plain click does not start a
        /// drag. The drag cursor shows over a valid target header, over the dragged column's own
        /// header, and anywhere off the headers, where both indexes are -1. A header that cannot
        /// take the column shows the No cursor.
        /// </summary>
        private void DataGridView_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.draggedColumn == null)
            {
                return;
            }

            if ((System.Math.Abs(this.columnMouseDownPos.X - e.X) < 4) && (System.Math.Abs(this.columnMouseDownPos.Y - e.Y) < 4))
            {
                return;
            }

            int columnIndexMoveFrom;
            int columnIndexMoveTo;
            if (this.CanMoveDraggedColumn(e.Location, out columnIndexMoveFrom, out columnIndexMoveTo))
            {
                if (System.Windows.Forms.Cursor.Current != HierarchicalGroupZone.DragColumnCursor)
                {
                    System.Windows.Forms.Cursor.Current = HierarchicalGroupZone.DragColumnCursor;
                }
            }
            else if (columnIndexMoveTo == columnIndexMoveFrom)
            {
                if (System.Windows.Forms.Cursor.Current != HierarchicalGroupZone.DragColumnCursor)
                {
                    System.Windows.Forms.Cursor.Current = HierarchicalGroupZone.DragColumnCursor;
                }
            }
            else if (System.Windows.Forms.Cursor.Current != System.Windows.Forms.Cursors.No)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.No;
            }
        }

        /// <summary>
        /// True when the pointer is over another header that is not the tree column and, in flat
        /// view, not the last (path) column. Indexes are grid positions and both stay -1 when the
        /// pointer is off the headers.
        /// </summary>
        private bool CanMoveDraggedColumn(Point inLocation, out int outOldIdx, out int outNewIdx)
        {
            outOldIdx = outNewIdx = -1;

            // Locates header under pointer.
            System.Windows.Forms.DataGridView.HitTestInfo hitTest = this.DataGridView.HitTest(inLocation.X, inLocation.Y);
            if (hitTest.Type == DataGridViewHitTestType.ColumnHeader)
            {
                outOldIdx = draggedColumn.Index;
                outNewIdx = hitTest.ColumnIndex;

                if ((outNewIdx != outOldIdx) && (outNewIdx != 0))
                {
                    if (this.View == HierarchicalView.TreeView || outNewIdx != this.DataGridView.Columns.Count - 1)
                    {
                        return true;
                    }

                }
            }

            return false;
        }

        /// <summary>
        /// Dropping on a header moves the column. Example: moving from 2 to 4 shifts visible
        /// columns at 3 and 4 down to 2 and 3; moving from 4 to 1 shifts 1 to 3 up to 2 to 4.
        /// Dropping on the group zone appends the column to GroupingColumns. Either way the content
        /// is rebuilt, which recreates the grid columns in the new order.
        /// </summary>
        private void DataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.draggedColumn == null)
            {
                return;
            }

            bool reorderColumns = false;

            // Test if MOVE inside headers.
            int columnIndexMoveFrom;
            int columnIndexMoveTo;
            if (this.CanMoveDraggedColumn(e.Location, out columnIndexMoveFrom, out columnIndexMoveTo))
            {
                HierarchicalColumnDefinition newDefinitionColumn = draggedColumn.Tag as HierarchicalColumnDefinition;
                // Grid positions are written directly into definition Index values.
                newDefinitionColumn.Index = columnIndexMoveTo;

                // Updates displayed index for other columns.
                foreach (HierarchicalColumnDefinition column in this.columns)
                {
                    if (!column.Visible)
                    {
                        continue;
                    }

                    if (column == newDefinitionColumn)
                    {
                        continue;
                    }

                    if ((columnIndexMoveTo > columnIndexMoveFrom) && (column.Index > columnIndexMoveFrom) && (column.Index <= columnIndexMoveTo))
                    {
                        column.Index -= 1;
                    }
                    else if ((columnIndexMoveTo < columnIndexMoveFrom) && (column.Index >= columnIndexMoveTo) && (column.Index < columnIndexMoveFrom))
                    {
                        column.Index += 1;
                    }
                }
                reorderColumns = true;
            }
            else if (this.groupZone.IsShown)
            {
                // Locates header under pointer.
                Point screenPosition = this.DataGridView.PointToScreen(e.Location);
                Point groupLocalPos = groupZone.PointToClient(screenPosition);
                if (groupZone.ClientRectangle.Contains(groupLocalPos))
                {
                    if (this.groupingColumns == null)
                    {
                        this.groupingColumns = new List<System.Windows.Forms.DataGridViewColumn>();
                    }
                    this.GroupingColumns.Add(draggedColumn);
                    reorderColumns = true;

                    this.groupZone.Invalidate();
                }
            }

            if (reorderColumns)
            {
                this.UpdateContent();
            }

            this.draggedColumn = null;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the control cancels a pending header drag and resets the cursor.
            this.draggedColumn = null;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Escape cancels a pending header drag and resets the cursor.
            if (e.KeyCode == Keys.Escape)
            {
                this.draggedColumn = null;
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void TreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }

            HierarchicalNode node = e.Node.Tag as HierarchicalNode;
            if (node != null)
            {
                node.UpdateStates();
            }
        }

        private void CheckBoxFilterDefinition_CheckedChanged(object sender, EventArgs e)
        {
            this.dataGridTreeView.Clear();
            this.UpdateContent(this.DataGridTreeView.Nodes, this.Nodes, false, false);
        }

        /// <summary>
        /// Paints highlights for the search text over node labels when filtering is on. For each
        /// occurrence, the width of the text before it sets where the box starts, 2 pixels right of
        /// the node's left edge plus that width. The box is filled with the theme's search
        /// background and the search text is drawn on top of it.
        /// </summary>
        private void TreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (String.IsNullOrEmpty(e.Node.Text))
            {
                return;
            }

            if (String.IsNullOrEmpty(this.textBoxSearch.Text))
            {
                return;
            }

            if (!this.FilterDefinitionChecked)
            {
                return;
            }

            string search = this.textBoxSearch.Text;
            string value = e.Node.Text;
            if (value.Contains(search))
            {
                System.Drawing.StringFormat drawFormat = new System.Drawing.StringFormat();
                drawFormat = System.Drawing.StringFormat.GenericTypographic;
                drawFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.DisplayFormatControl;

                int beginAt = value.IndexOf(search, StringComparison.OrdinalIgnoreCase);

                while (beginAt >= 0)
                {
                    SizeF size = new Size(0, 0);
                    if (beginAt >= 1)
                    {
                        string subString = value.Substring(0, beginAt);
                        size = e.Graphics.MeasureString(subString, this.Font, e.Node.Bounds.Width, drawFormat);
                    }

                    var temp = e.Graphics.MeasureString(value.Substring(beginAt, search.Length), this.Font, e.Node.Bounds.Width, drawFormat);

                    float imsize = e.Node.Bounds.Left + ((beginAt <= 0) ? 0 : size.Width) + 2;
                    var rect = new RectangleF(imsize, e.Node.Bounds.Top + 1, temp.Width + 1, e.Node.Bounds.Height - 2);
                    using (System.Drawing.SolidBrush highlightBrush = new System.Drawing.SolidBrush(ThemeManager.CurrentTheme.GetColor("global_searchtextbackground", ZalsaNia.Kernel.SX.Drawing.Color.Yellow)))
                    {
                        e.Graphics.FillRectangle(highlightBrush, rect);
                    }

                    Point point = new Point((int)rect.Location.X, (int)rect.Location.Y);
                    e.Graphics.DrawString(search, this.Font, Renderer.DialogTextBrush, point);

                    beginAt = value.IndexOf(search, beginAt + 1, StringComparison.OrdinalIgnoreCase);
                }
            }
        }

        /// <summary>
        /// Passes a thumbnail click on to the side panels, the grid selection and NodeClick. While
        /// the property grid is shown, it displays the single selected node, or the last one in
        /// display order when several are selected. SelectedNodesChanged is raised when the shown
        /// node changes and on every click with several selected. The preview shows the first
        /// selected thumbnail's revision. With multi-select, the grid's selected nodes are replaced
        /// by the thumbnails' tree nodes; otherwise SelectedNode is set.
        /// </summary>
        private void HierarchicalThumbnailsVerticalTableLayoutPanel_ThumbnailClick(object sender, ThumbnailEventArgs inEventArgs)
        {
            List<Thumbnail> selectedThumbnails = new List<Thumbnail>(this.hierarchicalThumbnailsVerticalTableLayoutPanel.Thumbnails.SelectedThumbnails, false);

            if (ShowsPropertiesWindow)
            {
                if (selectedThumbnails.Count == 0)
                {
                    propertyGrid.SelectedObject = null;
                }
                else if (selectedThumbnails.Count == 1)
                {
                    bool change = (propertyGrid.SelectedObject != selectedThumbnails[0].Node);
                    propertyGrid.SelectedObject = selectedThumbnails[0].Node;
                    if (change)
                    {
                        SelectedNodesChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
                else
                {
                    propertyGrid.SelectedObject = selectedThumbnails[selectedThumbnails.Count - 1].Node;
                    SelectedNodesChanged?.Invoke(this, EventArgs.Empty);
                }
            }

            if (ShowsPreviewWindow)
            {
                if (selectedThumbnails.Count == 0)
                {
                    previewWindow.MinorRevisionId = null;
                }
                else if (selectedThumbnails.Count >= 1)
                {
                    previewWindow.MinorRevisionId = selectedThumbnails[0].MinorRevisionId;
                }
            }

            if (AllowsMultipleSelections)
            {
                this.dataGridTreeView.SelectedNodes.Clear();

                foreach (Thumbnail thumbnail in selectedThumbnails)
                {
                    this.dataGridTreeView.SelectedNodes.Add(thumbnail.Node.TreeNode);
                }
            }
            else
            {
                SelectedNode = inEventArgs.Node;
            }

            if (NodeClick != null)
            {
                NodeClick(this, new HierarchicalNodeEventArgs(inEventArgs.MouseButtons, inEventArgs.Node));
            }
        }

        /// <summary>
        /// Raises the selected node changed notifications when the thumbnails panel is clicked.
        /// </summary>
        private void HierarchicalThumbnailsVerticalTableLayoutPanel_MouseClick(object sender, MouseEventArgs e)
        {
            // Goes through OnSelectedNodeChanged, which also refreshes the preview or the property
            // grid.
            this.OnSelectedNodeChanged(e);

            if(this.SelectedNodeChanged != null)
            {
                this.SelectedNodeChanged(this, e);
            }
        }

        /// <summary>
        /// Paints non-header cells that have a value while search text is set. It draws the
        /// background, then a highlight box behind each case-insensitive match, then the full value
        /// 2 pixels in from the left, vertically centered but at least 2 pixels down. Example: for
        /// report.pdf with search PDF, the match starts at 7, and the box starts just after the
        /// measured width of report. Setting Handled stops the grid's own painting of the cell.
        /// </summary>
        private void DataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                return;
            }

            if (e.Value == null)
            {
                return;
            }

            if (String.IsNullOrEmpty(this.textBoxSearch.Text))
            {
                return;
            }

            string search = this.textBoxSearch.Text;
            System.Drawing.StringFormat drawFormat = new System.Drawing.StringFormat();
            drawFormat = System.Drawing.StringFormat.GenericTypographic;
            drawFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.DisplayFormatControl | StringFormatFlags.NoWrap;
            // Paints the background with the selection state, so selected rows keep their color
            // under the highlight.
            e.PaintBackground(e.CellBounds, true);
            string value = e.Value.ToString();

            SizeF sizeValue = e.Graphics.MeasureString(value, this.Font, e.CellBounds.Width, drawFormat);
            int beginAt = value.IndexOf(search, StringComparison.OrdinalIgnoreCase);
            if (beginAt > -1)
            {
                while (beginAt >= 0)
                {
                    SizeF size = new Size(0, 0);
                    if (beginAt >= 1)
                    {
                        string subString = value.Substring(0, beginAt);
                        size = e.Graphics.MeasureString(subString, Font, e.CellBounds.Width, drawFormat);
                    }

                    var widthTemp = e.Graphics.MeasureString(value.Substring(beginAt, search.Length), this.Font, e.CellBounds.Width, drawFormat);
                    float xpos = e.CellBounds.Left + ((beginAt <= 0) ? 0 : size.Width) + 2;
                    var rect = new RectangleF(xpos - 1, e.CellBounds.Top + 1, widthTemp.Width + 1, e.CellBounds.Height - 2);
                    using (System.Drawing.SolidBrush highlightBrush = new System.Drawing.SolidBrush(ThemeManager.CurrentTheme.GetColor("global_searchtextbackground", ZalsaNia.Kernel.SX.Drawing.Color.Yellow)))
                    {
                        e.Graphics.FillRectangle(highlightBrush, rect);
                    }

                    PointF pointText = new PointF(e.CellBounds.Left + 2, e.CellBounds.Top + System.Math.Max(2, (e.CellBounds.Height - sizeValue.Height) / 2));
                    e.Graphics.DrawString(value, Font, Renderer.DialogTextBrush, new RectangleF(pointText, new Size(e.CellBounds.Width, e.CellBounds.Height)), drawFormat);

                    beginAt = value.IndexOf(search, beginAt + 1, StringComparison.OrdinalIgnoreCase);
                }
            }
            else
            {
                PointF pointText = new PointF(e.CellBounds.Left + 2, e.CellBounds.Top + System.Math.Max(2, (e.CellBounds.Height - sizeValue.Height) / 2));
                e.Graphics.DrawString(value, Font, Renderer.DialogTextBrush, new RectangleF(pointText, new Size(e.CellBounds.Width, e.CellBounds.Height)), drawFormat);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Keeps the current selection and adds the node's grid node; the node must already have a
        /// row (TreeNode set). UpdateSelectedRows then brings the grid rows in line with the new
        /// list.
        /// </summary>
        public void AddSelectedNode(HierarchicalNode inNode)
        {
            TreeNodeList nodes = new TreeNodeList();
            nodes.AddRange(dataGridTreeView.SelectedNodes);
            nodes.Add(inNode.TreeNode);

            dataGridTreeView.SelectedNodes = nodes;
            ((DataGridTreeView.DataGridTreeViewTreeView)(dataGridTreeView.TreeView)).UpdateSelectedRows();
        }

        /// <summary>
        /// Adds the collapsed tree nodes to the given list.
        /// </summary>
        /// <param name="ioNodes">List that receives the collapsed nodes.</param>
        public void GetAllCollapsedNodes(List<TreeNode> ioNodes)
        {
            if (ioNodes == null)
            {
                throw new ArgumentNullException("ioNodes");
            }

            // Appends to ioNodes and keeps what the list already holds.
            TreeNodeList nodes = dataGridTreeView.GetAllNodes();
            foreach (TreeNode node in nodes)
            {
                if (node.IsExpanded == false)
                {
                    ioNodes.Add(node);
                }
            }
        }

        /// <summary>
        /// Expands all tree nodes, then collapses the nodes whose key is in the given list.
        /// </summary>
        /// <param name="ioKeys">Keys of the nodes to collapse.</param>
        public void SetAllCollapsedKeyNodes(List<object> ioKeys)
        {
            // Works with keys: every node is expanded, then a node is collapsed when its
            // HierarchicalNode Key is in the list, or, for grouping headers, when its Tag is. An
            // empty list leaves the tree unchanged.
            if (ioKeys == null)
            {
                throw new ArgumentNullException("ioKeys");
            }

            if (ioKeys.IsEmpty)
            {
                return;
            }

            this.dataGridTreeView.TreeView.ExpandAll();
            TreeNodeList nodes = dataGridTreeView.GetAllNodes();
            foreach (TreeNode node in nodes)
            {
                HierarchicalNode hn = node.Tag as HierarchicalNode;
                if (hn == null)
                {
                    if (ioKeys.Contains(node.Tag))
                    {
                        node.Collapse();
                    }

                    continue;
                }

                if (ioKeys.Contains(hn.Key))
                {
                    node.Collapse();
                }
            }
        }

        /// <summary>
        /// Gets hierarchical nodes.
        /// </summary>
        /// <returns>Hierarchical nodes.</returns>
        public List<HierarchicalNode> GetAllNodes()
        {
            // Grouping headers are left out, since their Tag is not a HierarchicalNode.
            List<HierarchicalNode> hierarchicalNodes = new List<HierarchicalNode>();
            TreeNodeList nodes = dataGridTreeView.GetAllNodes();
            foreach (TreeNode node in nodes)
            {
                HierarchicalNode hierarchicalNode = node.Tag as HierarchicalNode;
                if (hierarchicalNode != null)
                {
                    hierarchicalNodes.Add(hierarchicalNode);
                }
            }

            return hierarchicalNodes;
        }

        /// <summary>
        /// Gets a DataGridView. For more information, see .Net documentation.
        /// </summary>
        public DataGridView DataGridView
        {
            get { return dataGridTreeView.DataGridView; }
        }
    }
}
