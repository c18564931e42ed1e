namespace ZalsaNia.Kernel.WX.Controls
{
	partial class DataGridViewPresettableEditingControl<ColumnTypeT, CellTypeT, EditingValueTypeT>
	{
		/// <summary>
		/// Formats a value for the cell: its text, empty for none.
		/// </summary>
		public virtual object FormatValue(object inValue)
		{
			return inValue == null ? string.Empty : inValue.ToString();
		}

		/// <summary>
		/// Parses the formatted value of a cell back into a value: the value itself by default.
		/// </summary>
		public virtual object ParseValue(object inValue)
		{
			return inValue;
		}
	}
}
