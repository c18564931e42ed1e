namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a method used to handle the <see cref="OrderedListBox.IconClick"/> event.</summary>
	/// <param name="sender">The source of the event.</param>
	///<param name="e">A <c>OrderedListBoxIconClickEventArgs</c> containing the event data.</param>
	public delegate void OrderedListBoxIconClickEventHandler(object sender, OrderedListBoxIconClickEventArgs e);
}
