// Stand-in for Microsoft.WindowsAPICodePack.Taskbar.TabbedThumbnailScreenCapture (Windows API Code
// Pack): draws the control of the handle into a bitmap of the size asked for.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
	/// <summary>Images of windows for tab previews.</summary>
	public static class TabbedThumbnailScreenCapture
	{
		public static Bitmap GrabWindowBitmap(IntPtr windowHandle, Size bitmapSize)
		{
			if (bitmapSize.Width <= 0 || bitmapSize.Height <= 0)
				throw new ArgumentException("The size must not be empty.", "bitmapSize");
			Control control = Control.FromHandle(windowHandle);
			if (control == null)
				throw new ArgumentException("The handle is not a window of this application.", "windowHandle");
			Bitmap bitmap = new Bitmap(bitmapSize.Width, bitmapSize.Height);
			control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmapSize));
			return bitmap;
		}
	}
}
