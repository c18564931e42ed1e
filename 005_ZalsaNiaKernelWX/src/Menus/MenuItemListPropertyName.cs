namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// Which list of its menu a menu item list is; a list with a shortcut copies the same list of the menu it names.
	/// </summary>
	internal enum MenuItemListPropertyName : byte
	{
		None = 0,
		SystemMenuStripItems,
		SystemToolStripItems,
		HelpMenuItems,
		GraphicViewRightMenuItems,
		GraphicViewBottomMenuItems,
		GraphicViewTopMenuItems,
		GraphicViewBottomRightMenuItems,
		ContextMenuSectionItems
	}
}
