using System;
using System.Globalization;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Drafting
{
	/// <summary>
	/// Represents the scale of a drawing, written "2:1" for an absolute value of 2 and "1:5" for 0.2.
	/// </summary>
	[Serializable]
	public struct ScaleFactor : IEquatable<ScaleFactor>
	{
		/// <summary>
		/// Reads a new instance.
		/// </summary>
		/// <param name="inReader"> reader</param>
		public ScaleFactor(IReader inReader)
		{
			absoluteValue = inReader.ReadDouble();
		}

		/// <summary>
		/// Gets or sets the ratio of a length on the drawing to the length of the model.
		/// </summary>
		public double AbsoluteValue
		{
			get { return absoluteValue; }
			set { absoluteValue = value; }
		}

		/// <summary>
		/// Parses "a:b" or "a" from an index of a string.
		/// </summary>
		/// <param name="inString"> string</param>
		/// <param name="ioIx"> index to start at; at the end, index of the first character not understood, or the length</param>
		public void Parse(string inString, ref int ioIx)
		{
			string[] lParts = inString.Substring(ioIx).Split(':');
			double lNumerator, lDenominator = 1;
			if (lParts.Length > 2 || !double.TryParse(lParts[0].Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out lNumerator) || lNumerator <= 0)
			{
				return;
			}
			if (lParts.Length == 2 && (!double.TryParse(lParts[1].Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out lDenominator) || lDenominator <= 0))
			{
				ioIx += lParts[0].Length + 1;
				return;
			}
			absoluteValue = lNumerator / lDenominator;
			ioIx = inString.Length;
		}
		/// <summary>
		/// Writes the instance.
		/// </summary>
		/// <param name="inWriter"> writer</param>
		public void Write(IWriter inWriter)
		{
			inWriter.Write(absoluteValue);
		}

		public static bool operator ==(ScaleFactor inScale1, ScaleFactor inScale2) => inScale1.absoluteValue == inScale2.absoluteValue;
		public static bool operator !=(ScaleFactor inScale1, ScaleFactor inScale2) => inScale1.absoluteValue != inScale2.absoluteValue;
		public bool Equals(ScaleFactor inOther) => this == inOther;
		public override bool Equals(object inObject) => inObject is ScaleFactor && this == (ScaleFactor)inObject;
		public override int GetHashCode() => absoluteValue.GetHashCode();
		public override string ToString()
		{
			return absoluteValue >= 1 || absoluteValue <= 0 ? absoluteValue.ToString("G6") + ":1" : "1:" + (1 / absoluteValue).ToString("G6");
		}

		#region Private

		private double absoluteValue;

		#endregion
	}
}
