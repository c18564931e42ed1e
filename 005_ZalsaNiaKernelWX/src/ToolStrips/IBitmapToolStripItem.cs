using System.Drawing;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	/// <summary>
	/// A tool strip item that gives its image at any size.
	/// </summary>
	public interface IBitmapToolStripItem
	{
		Bitmap GetBitmap(Size inDesiredSize);
	}
}
