using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ZalsaNia.Kernel.XK.BitmapStreams
{
	/// <summary>
	/// Writes bitmaps in the PNG format.
	/// </summary>
	public static class PNGBitmapStream
	{
		/// <summary>
		/// Writes a bitmap in PNG at the position of a stream.
		/// </summary>
		/// <param name="inBitmap"> bitmap</param>
		/// <param name="ioStream"> stream</param>
		public static void WriteBitmap(Bitmap inBitmap, Stream ioStream)
		{
			inBitmap.Save(ioStream, ImageFormat.Png);
		}
	}
}
