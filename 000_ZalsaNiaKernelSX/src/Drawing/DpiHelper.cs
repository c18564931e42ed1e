using System.Drawing;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// Scales pixel sizes from the 96 dpi they are designed at to the resolution of the screen.
	/// </summary>
	public static class DpiHelper
	{
		private static bool isInitialized;
		private static int deviceDpiX = 96;
		private static int deviceDpiY = 96;

		/// <summary>
		/// Reads the resolution of the screen; 96 dpi when no screen can be read.
		/// </summary>
		internal static void Initialize()
		{
			isInitialized = true;
			try
			{
				using (Graphics lGraphics = Graphics.FromHwnd(System.IntPtr.Zero))
				{
					deviceDpiX = (int)lGraphics.DpiX;
					deviceDpiY = (int)lGraphics.DpiY;
				}
			}
			catch (System.Exception)
			{
			}
		}

		public static int DeviceDpiX
		{
			get
			{
				if (!isInitialized) Initialize();
				return deviceDpiX;
			}
		}

		public static int DeviceDpiY
		{
			get
			{
				if (!isInitialized) Initialize();
				return deviceDpiY;
			}
		}

		/// <summary>
		/// The screen scale: 1 at 96 dpi, 1.5 at 144 dpi.
		/// </summary>
		public static double WindowsScaleFactor => DeviceDpiX / 96.0;

		public static int MultiplyByScaleFactor(this int inValue)
		{
			return (int)System.Math.Round(inValue * WindowsScaleFactor);
		}

		public static Size MultiplyByScaleFactor(Size inSize)
		{
			return new Size(MultiplyByScaleFactor(inSize.Width), MultiplyByScaleFactor(inSize.Height));
		}

		public static Point MultiplyByScaleFactor(Point inPoint)
		{
			return new Point(MultiplyByScaleFactor(inPoint.X), MultiplyByScaleFactor(inPoint.Y));
		}

		public static Rectangle MultiplyByScaleFactor(Rectangle inRectangle)
		{
			return new Rectangle(MultiplyByScaleFactor(inRectangle.Location), MultiplyByScaleFactor(inRectangle.Size));
		}

		/// <summary>
		/// Gets the bitmap size to use on this screen for a bitmap designed at <paramref name="inSize"/>.
		/// </summary>
		public static Size GetScaledBitmapSize(Size inSize)
		{
			return MultiplyByScaleFactor(inSize);
		}
	}
}
