using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A column header showing a check box that tells whether every cell of the column is checked; clicking
	/// it checks or unchecks them all (<see cref="OnCheckBoxClicked"/>).
	/// </summary>
	public sealed class DataGridViewCheckableHeaderCell : DataGridViewColumnHeaderCell
	{
		#region Fields

		private bool isChecked;
		private Rectangle checkBoxBounds;

		#endregion Fields

		#region Events

		/// <summary>
		/// Raised with the new state when the user clicks the check box.
		/// </summary>
		public event Action<bool> OnCheckBoxClicked;

		#endregion Events

		#region Methods

		/// <summary>
		/// Checks the box when every cell of the column is checked.
		/// </summary>
		public void Update()
		{
			if (DataGridView == null || ColumnIndex < 0)
			{
				return;
			}
			bool lAllChecked = DataGridView.Rows.Count > 0;
			foreach (System.Windows.Forms.DataGridViewRow lRow in DataGridView.Rows)
			{
				if (!lRow.IsNewRow && !(lRow.Cells[ColumnIndex].Value is bool && (bool)lRow.Cells[ColumnIndex].Value))
				{
					lAllChecked = false;
					break;
				}
			}
			if (lAllChecked != isChecked)
			{
				isChecked = lAllChecked;
				DataGridView.InvalidateCell(this);
			}
		}

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText, System.Windows.Forms.DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);
			Size lSize = CheckBoxRenderer.GetGlyphSize(graphics, CheckBoxState.UncheckedNormal);
			Point lLocation = new Point(cellBounds.Left + (cellBounds.Width - lSize.Width) / 2, cellBounds.Top + (cellBounds.Height - lSize.Height) / 2);
			checkBoxBounds = new Rectangle(new Point(lLocation.X - cellBounds.Left, lLocation.Y - cellBounds.Top), lSize);
			CheckBoxRenderer.DrawCheckBox(graphics, lLocation, isChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal);
		}

		protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Button == MouseButtons.Left && checkBoxBounds.Contains(e.Location))
			{
				isChecked = !isChecked;
				OnCheckBoxClicked?.Invoke(isChecked);
				DataGridView.InvalidateCell(this);
			}
		}

		#endregion Methods
	}
}
