namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// A control that shows its own context menu, from the keyboard as well as from the mouse.
	/// </summary>
	public interface IContextMenuDisplayer
	{
		/// <summary>
		/// Shows the context menu of the control.
		/// </summary>
		void ShowContextMenu();
	}
}
