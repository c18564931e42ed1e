using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	/// <summary>
	/// A tool strip item made from a menu item.
	/// </summary>
	public interface IToolStripItem
	{
		/// <summary>
		/// The menu item the tool strip item was made from.
		/// </summary>
		MenuItem MenuItem { get; set; }
	}
}
