/*
 * Draws a strip above a grid that shows the container's grouping columns as labelled tabs, and
 * lets the user reorder or remove them with the mouse and the Delete key. OnPaint records each
 * tab's rectangle in groupingColumnsBounds. The mouse handlers hit-test against those rectangles
 * by index, so the rectangles match GroupingColumns only as of the last paint. Mouse down picks
 * the selected and dragged column. Mouse up either removes that column when released over the
 * grid's client area, or swaps it with the tab under the pointer. Each change to the column list
 * is followed by the container's UpdateContent.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CC = ZalsaNia.Kernel.WX.Cursors.Cursor;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Drawing;
using System.ComponentModel;
using Cursor = System.Windows.Forms.Cursor;
using Brushes = ZalsaNia.Kernel.WX.Drawing.Brushes;
using Pens = ZalsaNia.Kernel.WX.Drawing.Pens;

namespace ZalsaNia.Kernel.WX.Controls
{
	internal sealed class HierarchicalGroupZone : UserControl
	{
		private IGroupZoneContainer groupZoneContainer;
		/// <summary>
		/// Tab rectangles from the last paint, in the same order as GroupingColumns, so index i
		/// here is used as index i into that list.
		/// </summary>
		private List<Rectangle> groupingColumnsBounds;
		private System.Windows.Forms.DataGridViewColumn selectedColumn;
		private System.Windows.Forms.DataGridViewColumn draggedColumn;
		/// <summary>
		/// Loaded once and shared by all instances of the zone.
		/// </summary>
		private static Cursor dragColumnCursor = CC.GetCursor(typeof(HierarchicalGroupZone), "DragColumn.cur");

		public static Cursor DragColumnCursor
		{
			get { return dragColumnCursor; }
		}

		public HierarchicalGroupZone()
			: base()
		{
			this.groupingColumnsBounds = new List<Rectangle>();
			// Tab positions depend on the height, so a resize repaints the zone and its children.
			this.SizeChanged += SortZone_SizeChanged;
			this.AllowDrop = true;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal IGroupZoneContainer GroupZoneContainer
		{
			get { return this.groupZoneContainer; }
			set { this.groupZoneContainer = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private List<System.Windows.Forms.DataGridViewColumn> GroupingColumns
		{
			// Returns the container's own list rather than a copy, so Remove and Swap calls below
			// change the container's grouping directly.
			get
			{
				if (this.GroupZoneContainer != null)
				{
					return this.GroupZoneContainer.GroupingColumns;
				}
				return null;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.GroupZoneContainer == null)
			{
				return;
			}
			e.Graphics.DrawRectangle(Pens.DarkGray, 0, 0, this.Width - 1, this.Height - 1);
			// Rebuilt on every paint so hit-testing never uses tabs that are no longer drawn.
			this.groupingColumnsBounds.Clear();
			// Draw the help label of zone
			string labelText = Resources.Manager.GetString("Grouping:");
			var labelSize = e.Graphics.MeasureString(labelText, this.GroupZoneContainer.DataGridView.Font);
			// The label sits 5 px from the left and is centred vertically; with Height 30 and a
			// text height of 14, its top is (30 - 14) / 2 = 8.
			Rectangle labelBounds = new Rectangle(5, (this.Height - (int)labelSize.Height) / 2, (int)labelSize.Width, (int)labelSize.Height);
			// The label is greyed out while no column is grouped.
			e.Graphics.DrawString(labelText, this.GroupZoneContainer.DataGridView.Font, (this.GroupingColumns == null || this.GroupingColumns.Count == 0) ? Brushes.DarkGray : Drawing.Renderer.DialogTextBrush, labelBounds.Left, labelBounds.Top);
			int x = labelBounds.Right;
			// Draw columns
			if (this.GroupingColumns != null && this.GroupingColumns.Count > 0)
			{
				int marginBetween = 8;
				foreach (var groupingColumn in this.GroupingColumns)
				{
					string columnText = groupingColumn.HeaderText;
					labelSize = e.Graphics.MeasureString(columnText, this.GroupZoneContainer.DataGridView.Font);
					int columnMargin = 2;
					// The tab pads the text by columnMargin on every side; text measuring 40x14
					// gives a 44x18 tab, and with Height 30 its top is (30 - 14 - 4) / 2 = 6.
					Rectangle columnBounds = new Rectangle(x, (this.Height - (int)labelSize.Height - 2 * columnMargin) / 2, (int)labelSize.Width + columnMargin * 2, (int)labelSize.Height + columnMargin * 2);
					this.groupingColumnsBounds.Add(columnBounds);
					// Draw like in RibbonControl
					Point[] pPolygon = new Point[] { new Point(columnBounds.Left + 1, columnBounds.Bottom - 1), new Point(columnBounds.Right - 2, columnBounds.Bottom - 1), new Point(columnBounds.Right - 1, columnBounds.Bottom - 2), new Point(columnBounds.Right - 1, columnBounds.Top + 1), new Point(columnBounds.Right - 2, columnBounds.Top), new Point(columnBounds.Left + 1, columnBounds.Top), new Point(columnBounds.Left, columnBounds.Top + 1), new Point(columnBounds.Left, columnBounds.Bottom - 2), new Point(columnBounds.Left + 1, columnBounds.Bottom - 1) };

					// Fills the rounded tab with a vertical gradient between the dialog's top and
					// bottom colours.
					using (LinearGradientBrush gradientBrush = new LinearGradientBrush(columnBounds, Drawing.Colors.GraphicDialogTopColor, Drawing.Colors.GraphicDialogBottomColor, LinearGradientMode.Vertical))
					{
						e.Graphics.FillPolygon(gradientBrush, pPolygon);
					}
					// The selected tab gets a red outline, so clicks must repaint for the
					// highlight to follow the selection.
					e.Graphics.DrawPolygon(this.selectedColumn == groupingColumn ? Pens.Red : Pens.DarkGray, pPolygon);
					e.Graphics.DrawString(columnText, this.GroupZoneContainer.DataGridView.Font, Drawing.Renderer.DialogTextBrush, columnBounds.Left + columnMargin, columnBounds.Top + columnMargin);
					// Moves past the tab and a 16 px gap; the separator slash is drawn in the
					// middle of that gap.
					x += columnBounds.Width + marginBetween * 2;
					// Draw separator if not last column
					if (this.GroupingColumns.GetLast() != groupingColumn)
					{
						// A slash 12 px tall, centred on the tab's midline, running from lower
						// left to upper right.
						e.Graphics.DrawLine(Pens.Black, columnBounds.Right + marginBetween - 2, columnBounds.Top + columnBounds.Height / 2 + 6, columnBounds.Right + marginBetween + 1, columnBounds.Top + columnBounds.Height / 2 - 6);
					}
				}
				// Removes half of the last gap, so the trailing hint starts 8 px after the final
				// tab.
				x -= marginBetween;
			}
			// Draw the help label of zone
			labelText = Resources.Manager.GetString("Drag the columns onto this zone");
			labelSize = e.Graphics.MeasureString(labelText, this.GroupZoneContainer.DataGridView.Font);
			labelBounds = new Rectangle(x, (this.Height - (int)labelSize.Height) / 2, (int)labelSize.Width, (int)labelSize.Height);
			e.Graphics.DrawString(labelText, this.GroupZoneContainer.DataGridView.Font, Brushes.DarkGray, labelBounds.Left, labelBounds.Top);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Both fields are reset first, so a click outside every tab clears the selection and
			// starts no drag.
			this.selectedColumn = null;
			this.draggedColumn = null;
			for (int i = 0; i < this.groupingColumnsBounds.Count; ++i)
			{
				if (this.groupingColumnsBounds[i].Contains(e.Location))
				{
					this.selectedColumn = this.GroupingColumns[i];
					break;
				}
			}
			this.Invalidate();
			// A drag begins only when the press lands on a tab.
			this.draggedColumn = this.selectedColumn;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// The drag cursor is shown only while a column from this zone is being dragged.
			if (this.draggedColumn != null && this.Cursor != HierarchicalGroupZone.DragColumnCursor)
			{
				Cursor.Current = HierarchicalGroupZone.DragColumnCursor;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (this.draggedColumn == null)
			{
				return;
			}
			// Remove column if he's out of zone
			var pt = this.GroupZoneContainer.DataGridView.PointToClient(Cursor.Position);
			var bounds = this.GroupZoneContainer.DataGridView.ClientRectangle;
			if (bounds.Contains(pt))
			{
				this.GroupingColumns.Remove(this.draggedColumn);
				this.GroupZoneContainer.UpdateContent();
			}
			// Change order of column if dropped on a column
			else
			{
				// Otherwise the drop is hit-tested against the tabs. The two columns trade places
				// rather than being inserted: dragging A onto C in [A, B, C] gives [C, B, A]. A
				// drop on its own tab changes nothing and skips UpdateContent.
				for (int i = 0; i < this.groupingColumnsBounds.Count; ++i)
				{
					if (this.groupingColumnsBounds[i].Contains(e.Location))
					{
						int draggedIndex = this.GroupingColumns.IndexOf(this.draggedColumn);
						if (draggedIndex == i)
						{
							break;
						}
						this.GroupingColumns.Swap(draggedIndex, i);
						this.GroupZoneContainer.UpdateContent();
						break;
					}
				}
			}
			// Whatever the drop outcome, the drag ends here, the cursor is restored and the
			// highlight is repainted.
			this.draggedColumn = null;
			Cursor.Current = System.Windows.Forms.Cursors.Default;
			this.Invalidate();
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			for (int i = 0; i < this.groupingColumnsBounds.Count; ++i)
			{
				if (this.groupingColumnsBounds[i].Contains(e.Location))
				{
					// Double-clicking a tab removes that column from the grouping by its index.
					this.GroupingColumns.Remove(this.GroupingColumns[i]);
					this.GroupZoneContainer.UpdateContent();
					this.draggedColumn = null;
					return;
				}
			}
		}

		/// <summary>
		/// Losing focus drops the selection, so a later Delete cannot remove a column the user no
		/// longer sees highlighted.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			this.selectedColumn = null;
			this.draggedColumn = null;
			this.Invalidate();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Only works while this zone has keyboard focus and a tab was selected by a click.
			if (e.KeyCode == Keys.Delete && this.selectedColumn != null)
			{
				this.GroupingColumns.Remove(this.selectedColumn);
				this.GroupZoneContainer.UpdateContent();
				this.selectedColumn = null;
			}
		}

		private void SortZone_SizeChanged(object sender, EventArgs e)
		{
			this.Invalidate(true);
		}

		/// <summary>
		/// Supplies the grid used for the font and the drop-off area, the grouping list edited in
		/// place, and UpdateContent, which is called after each change to that list.
		/// </summary>
		internal interface IGroupZoneContainer
		{
			DataGridView DataGridView { get; }

			List<System.Windows.Forms.DataGridViewColumn> GroupingColumns { get; }

			void UpdateContent();
		}
	}
}
