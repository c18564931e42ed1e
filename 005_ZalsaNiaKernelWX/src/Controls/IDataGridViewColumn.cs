namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a common abstraction for columns in a ZalsaNia <c>DataGridView</c>.</summary>
	public interface IDataGridViewColumn
	{
		/// <summary>Gets or sets the key of the column.</summary>
		/// <value>An <c>object</c> containing the key of the column.</value>
		object Key { get; set; }
	}
}
