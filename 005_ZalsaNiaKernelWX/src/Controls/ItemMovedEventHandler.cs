namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a method used to handle the <see cref="OrderedListBox.ItemMoved"/>, <see cref="IconsBar.ItemMoved"/>, <see cref="IconsGroupBox.ItemMoved"/>, and <see cref="IconsPageBar.ItemMoved"/> events.</summary>
	public delegate void ItemMovedEventHandler(object sender, ItemMovedEventArgs e);
}
