namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a method used to handle the <see cref="ChoiceListBoxes.Changed"/>, <see cref="MembersControl.Changed"/>, <see cref="OrderedListBox.ItemsChanged"/> and  <see cref="ByPassButtonsControl.Changed"/> events.</summary>
	public delegate void ItemsEventHandler(object sender, ItemsEventArgs e);
}
