/*
 * Converts Size and Point values to and from text with the System.Drawing type converters, always
 * in the invariant culture, so a saved string parses back the same way whatever culture is
 * current.
 */
using System.Drawing;

namespace ZalsaNia.Kernel.WX.Docking
{
  internal static class ConversionTools
  {
    private static SizeConverter sizeConverter = new SizeConverter();
    private static PointConverter pointConverter = new PointConverter();

    public static string SizeToString(Size size) => ConversionTools.sizeConverter.ConvertToInvariantString((object) size);

    public static Size StringToSize(string str) => (Size) ConversionTools.sizeConverter.ConvertFromInvariantString(str);

    public static string PointToString(Point point) => ConversionTools.pointConverter.ConvertToInvariantString((object) point);

    public static Point StringToPoint(string str) => (Point) ConversionTools.pointConverter.ConvertFromInvariantString(str);
  }
}
