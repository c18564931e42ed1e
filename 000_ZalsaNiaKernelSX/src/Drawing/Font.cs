using System.Drawing;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// Font metrics read with managed means.
	/// </summary>
	public static class Font
	{
		/// <summary>
		/// Gets, in pixels, where a strikeout line of the font lies above the baseline, its
		/// thickness and the height of the font's cell. The line lies at about a quarter of the em
		/// above the baseline and is one fifteenth of the em thick. False when the font family has
		/// no metrics.
		/// </summary>
		public static bool GetFontStrikeoutParameters(System.Drawing.Font inFont, out int outStrikePosition, out int outBreadth, out int outHeight)
		{
			FontFamily lFamily = inFont.FontFamily;
			int lEmHeight = lFamily.GetEmHeight(inFont.Style);
			if (lEmHeight == 0)
			{
				outStrikePosition = outBreadth = outHeight = 0;
				return false;
			}
			float lPixelsPerUnit = inFont.SizeInPoints * DpiHelper.DeviceDpiY / 72f / lEmHeight;
			float lEm = lEmHeight * lPixelsPerUnit;
			outHeight = (int)System.Math.Round((lFamily.GetCellAscent(inFont.Style) + lFamily.GetCellDescent(inFont.Style)) * lPixelsPerUnit);
			outStrikePosition = (int)System.Math.Round(lEm * 0.26f) + (int)System.Math.Round(lFamily.GetCellDescent(inFont.Style) * lPixelsPerUnit);
			outBreadth = (int)System.Math.Round(lEm / 15f);
			return true;
		}
	}
}
