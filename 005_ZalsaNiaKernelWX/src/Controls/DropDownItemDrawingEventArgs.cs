using System.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Contains drawing data for a drop-down item.
	/// </summary>
	public sealed class DropDownItemDrawingEventArgs
	{
		/// <summary>
		/// Index of the item to draw.
		/// </summary>
		public int Index;

		/// <summary>
		/// Rectangle bounds of the item to draw.
		/// </summary>
		public Rectangle Bounds;
	}
}
