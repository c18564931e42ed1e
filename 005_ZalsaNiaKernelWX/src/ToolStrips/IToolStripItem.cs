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

		/// <summary>
		/// The area of the item a regioned tool strip keeps (in the strip's coordinates), or null for none.
		/// </summary>
		System.Drawing.Region GetRegion(byte inMimimumTransparency);
	}
}
