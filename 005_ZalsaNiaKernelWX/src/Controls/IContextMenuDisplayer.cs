namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A control that shows its context menu on request (the context menu key, Shift+F10).
	/// </summary>
	public interface IContextMenuDisplayer
	{
		/// <summary>
		/// Shows the context menu at the cursor.
		/// </summary>
		void ShowContextMenu();
	}
}
