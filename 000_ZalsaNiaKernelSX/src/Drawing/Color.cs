using System;
using System.Globalization;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// An opaque RGB color, or the undefined <see cref="Empty"/> color. It converts implicitly to and
	/// from <see cref="System.Drawing.Color"/> (the alpha channel is dropped on the way in).
	/// </summary>
	[Serializable]
	public struct Color : IEquatable<Color>, IWritable
	{
		#region Named colors

		/// <summary>
		/// The undefined color.
		/// </summary>
		public static readonly Color Empty = new Color();

		/// <summary>
		/// The color drawn as transparent in the product's bitmaps.
		/// </summary>
		public static readonly Color ImageTransparentColor = new Color(255, 0, 255);

		public static readonly Color Black = System.Drawing.Color.Black;
		public static readonly Color White = System.Drawing.Color.White;
		public static readonly Color Gray = System.Drawing.Color.Gray;
		public static readonly Color LightGray = System.Drawing.Color.LightGray;
		public static readonly Color DarkGray = System.Drawing.Color.DarkGray;
		public static readonly Color Red = System.Drawing.Color.Red;
		public static readonly Color Pink = System.Drawing.Color.Pink;
		public static readonly Color Orange = System.Drawing.Color.Orange;
		public static readonly Color Yellow = System.Drawing.Color.Yellow;
		public static readonly Color LightYellow = System.Drawing.Color.LightYellow;
		public static readonly Color Green = System.Drawing.Color.Green;
		public static readonly Color LightGreen = System.Drawing.Color.LightGreen;
		public static readonly Color DarkGreen = System.Drawing.Color.DarkGreen;
		public static readonly Color Cyan = System.Drawing.Color.Cyan;
		public static readonly Color DarkCyan = System.Drawing.Color.DarkCyan;
		public static readonly Color Blue = System.Drawing.Color.Blue;
		public static readonly Color LightBlue = System.Drawing.Color.LightBlue;
		public static readonly Color DarkBlue = System.Drawing.Color.DarkBlue;
		public static readonly Color Violet = System.Drawing.Color.Violet;
		public static readonly Color Magenta = System.Drawing.Color.Magenta;

		#endregion

		private readonly byte mR;
		private readonly byte mG;
		private readonly byte mB;
		private readonly bool mIsDefined;

		/// <summary>
		/// Creates a color from its channels; each value is taken modulo 256, as a byte cast does.
		/// </summary>
		public Color(int inR, int inG, int inB)
			: this((byte)inR, (byte)inG, (byte)inB)
		{
		}

		public Color(byte inR, byte inG, byte inB)
		{
			mR = inR;
			mG = inG;
			mB = inB;
			mIsDefined = true;
		}

		/// <summary>
		/// Reads a color written by <see cref="Write"/>.
		/// </summary>
		public Color(IReader inReader)
		{
			mIsDefined = inReader.ReadBoolean();
			mR = inReader.ReadByte();
			mG = inReader.ReadByte();
			mB = inReader.ReadByte();
		}

		public byte R => mR;

		public byte G => mG;

		public byte B => mB;

		public bool IsEmpty => !mIsDefined;

		/// <summary>
		/// Writes the defined flag then the three channels.
		/// </summary>
		public void Write(IWriter inWriter)
		{
			inWriter.Write(mIsDefined);
			inWriter.Write(mR);
			inWriter.Write(mG);
			inWriter.Write(mB);
		}

		/// <summary>
		/// Gets "R,G,B" (invariant digits), or an empty string for <see cref="Empty"/>.
		/// </summary>
		public string Format()
		{
			return IsEmpty ? "" : string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", mR, mG, mB);
		}

		/// <summary>
		/// Same text as <see cref="Format"/>, read back by <see cref="Parse"/>.
		/// </summary>
		public override string ToString()
		{
			return Format();
		}

		/// <summary>
		/// Reads "R,G,B" (spaces allowed) or a known color name; an empty text gives <see cref="Empty"/>.
		/// </summary>
		public static Color Parse(string inText)
		{
			if (string.IsNullOrWhiteSpace(inText))
			{
				return Empty;
			}
			string[] lParts = inText.Split(',');
			if (lParts.Length == 3)
			{
				return new Color(byte.Parse(lParts[0].Trim(), CultureInfo.InvariantCulture), byte.Parse(lParts[1].Trim(), CultureInfo.InvariantCulture), byte.Parse(lParts[2].Trim(), CultureInfo.InvariantCulture));
			}
			System.Drawing.Color lNamed = System.Drawing.Color.FromName(inText.Trim());
			if (!lNamed.IsKnownColor)
			{
				throw new FormatException("Not a color: " + inText);
			}
			return lNamed;
		}

		/// <summary>
		/// Gets the color kept as <see cref="Format"/> writes it in the <see cref="Config"/> value
		/// <paramref name="inName"/> of <paramref name="inType"/>, or <paramref name="inDefault"/> when there is none.
		/// </summary>
		public static Color GetConfig(Type inType, string inName, Color inDefault)
		{
			string lText = Config.GetStringValue(inType, inName, null);
			return lText == null ? inDefault : Parse(lText);
		}

		/// <summary>
		/// Darkens by removing <paramref name="inAmount"/> from each channel (floored at 0).
		/// </summary>
		public static Color Darken(Color inColor, int inAmount)
		{
			return new Color(System.Math.Max(0, inColor.R - inAmount), System.Math.Max(0, inColor.G - inAmount), System.Math.Max(0, inColor.B - inAmount));
		}

		/// <summary>
		/// Darkens by a fraction: 0 keeps the color, 1 gives black.
		/// </summary>
		public static Color Darken(Color inColor, double inFactor)
		{
			double lKeep = 1.0 - System.Math.Min(1.0, System.Math.Max(0.0, inFactor));
			return new Color((int)System.Math.Round(inColor.R * lKeep), (int)System.Math.Round(inColor.G * lKeep), (int)System.Math.Round(inColor.B * lKeep));
		}

		/// <summary>
		/// Lightens by adding <paramref name="inAmount"/> to each channel (capped at 255).
		/// </summary>
		public static Color Lighten(Color inColor, int inAmount)
		{
			return new Color(System.Math.Min(255, inColor.R + inAmount), System.Math.Min(255, inColor.G + inAmount), System.Math.Min(255, inColor.B + inAmount));
		}

		/// <summary>
		/// Lightens by a fraction of the way to white: 0 keeps the color, 1 gives white.
		/// </summary>
		public static Color Lighten(Color inColor, double inFactor)
		{
			double lFactor = System.Math.Min(1.0, System.Math.Max(0.0, inFactor));
			return new Color((int)System.Math.Round(inColor.R + (255 - inColor.R) * lFactor), (int)System.Math.Round(inColor.G + (255 - inColor.G) * lFactor), (int)System.Math.Round(inColor.B + (255 - inColor.B) * lFactor));
		}

		#region Equality and conversions

		public bool Equals(Color inOther)
		{
			return mIsDefined == inOther.mIsDefined && mR == inOther.mR && mG == inOther.mG && mB == inOther.mB;
		}

		public override bool Equals(object inObject)
		{
			return inObject is Color lColor && Equals(lColor);
		}

		public override int GetHashCode()
		{
			return (mIsDefined ? 1 << 24 : 0) | (mR << 16) | (mG << 8) | mB;
		}

		public static bool operator ==(Color inLeft, Color inRight) => inLeft.Equals(inRight);

		public static bool operator !=(Color inLeft, Color inRight) => !inLeft.Equals(inRight);

		public static implicit operator System.Drawing.Color(Color inColor)
		{
			return inColor.IsEmpty ? System.Drawing.Color.Empty : System.Drawing.Color.FromArgb(inColor.mR, inColor.mG, inColor.mB);
		}

		public static implicit operator Color(System.Drawing.Color inColor)
		{
			return inColor.IsEmpty ? Empty : new Color(inColor.R, inColor.G, inColor.B);
		}

		#endregion
	}
}
