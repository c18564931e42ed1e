namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a method used to handle events related to the text style of an item.</summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">An <c>ItemTextStyleEventArgs</c> containing the event data.</param>
	public delegate void ItemTextStyleEventHandler(object sender, ItemTextStyleEventArgs e);
}
