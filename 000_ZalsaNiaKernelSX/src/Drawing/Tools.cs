using System.Drawing;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// Size helpers for drawing.
	/// </summary>
	public static class Tools
	{
		/// <summary>
		/// Gets the largest size of the same width/height ratio as <paramref name="inSize"/> that fits
		/// in <paramref name="inMaxWidth"/> x <paramref name="inMaxHeight"/> (at least 1x1).
		/// </summary>
		public static Size ResizeKeepRatio(Size inSize, int inMaxWidth, int inMaxHeight)
		{
			double lScale = System.Math.Min((double)inMaxWidth / inSize.Width, (double)inMaxHeight / inSize.Height);
			return new Size(System.Math.Max(1, (int)(inSize.Width * lScale)), System.Math.Max(1, (int)(inSize.Height * lScale)));
		}
	}
}
