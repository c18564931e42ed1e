namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a common abstraction for columns that can be edited in a ZalsaNia <c>DataGridView</c> control.</summary>
	public interface IDataGridViewEditingColumn : IDataGridViewColumn
	{
		/// <summary>Gets or sets the control used to edit the column's content.</summary>
		/// <value>A <c>IDataGridViewEditingControl</c> containing the control used to edit the content of the column.</value>
		IDataGridViewGenericEditingControl EditingControlTemplate { get; set; }

		/// <summary>Gets or sets a <c>bool</c> value indicating if the edition of any cell copies the value of the previous cell into itself.</summary>
		/// <value>A <c>bool</c> value indicating if the edition of any cell copies the value of the previous cell into itself.</value>
		bool CopyPreviousValue { get; set; }
	}
}
