namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a method used to handle the <c>DataGridViewFilterChanged</c> event.</summary>
	public delegate void DataGridViewFilterChangedEventHandler(object sender, DataGridViewFilterChangedEventArgs e);
}
