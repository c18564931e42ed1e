namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a method used to handle events related to an item.</summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">An <c>ItemEventArgs</c> containing the event data.</param>
	public delegate void ItemEventHandler(object sender, ItemEventArgs e);
}
