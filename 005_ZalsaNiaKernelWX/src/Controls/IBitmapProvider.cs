using ZalsaNia.Kernel.SX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control providing a bitmap.</summary>
	public interface IBitmapProvider : IControl
	{
		/// <summary>Gets a bitmap whose maximum size is the specified one.</summary>
		/// <param name="inSize">The desired maximum size of the bitmap.</param>
		/// <returns>A <c>Bitmap</c> containing the requested bitmap, or <c>null</c> otherwise.</returns>
		System.Drawing.Bitmap GetBitmap(BitmapSize inSize);
	}
}
