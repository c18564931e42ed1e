using System.Linq;
using System.Text;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// Turns a text into the characters a bar code font draws as its bar code.
	/// </summary>
	public static class BarCodeEncoder
	{
		/// <summary>
		/// Code 39: the text between the start and stop character "*".
		/// </summary>
		public static string Encode39(string inText)
		{
			return "*" + inText + "*";
		}

		/// <summary>
		/// Code 128 in code set B: start B, the characters of the set (ASCII 32 to 127, others are left out), the
		/// check character (start plus each value times its position, modulo 103) and stop; values below 95 are
		/// written as value + 32, the others as value + 100 ("Ì" start B, "Î" stop).
		/// </summary>
		public static string Encode128(string inText)
		{
			int[] lValues = inText.Where(inChar => inChar >= ' ' && inChar <= 127).Select(inChar => inChar - ' ').ToArray();
			int lCheck = 104;
			StringBuilder lCode = new StringBuilder("\u00CC");
			for (int lIndex = 0; lIndex < lValues.Length; lIndex++)
			{
				lCheck += (lIndex + 1) * lValues[lIndex];
				lCode.Append(ToChar(lValues[lIndex]));
			}
			return lCode.Append(ToChar(lCheck % 103)).Append('\u00CE').ToString();
		}

		private static char ToChar(int inValue)
		{
			return (char)(inValue < 95 ? inValue + 32 : inValue + 100);
		}
	}
}
