using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// Loads bitmaps embedded in the assemblies or read from files, and works out their sizes,
	/// regions and colors.
	/// </summary>
	public static class Bitmap
	{
		/// <summary>
		/// How the transparent pixels of a loaded bitmap are chosen.
		/// </summary>
		public enum Transparency
		{
			/// <summary>
			/// The bitmap is kept as it is.
			/// </summary>
			None,
			/// <summary>
			/// The color of the top-left pixel becomes transparent.
			/// </summary>
			MakePixel0Transparent,
			/// <summary>
			/// Light grey (192,192,192), the background of the classic tool bitmaps, becomes transparent.
			/// </summary>
			LightGrey,
			/// <summary>
			/// As <see cref="MakePixel0Transparent"/> for a bitmap without alpha channel; a bitmap with
			/// an alpha channel is kept.
			/// </summary>
			Dynamic
		}

		#region Loading

		/// <summary>
		/// Gets the stream of an image embedded in the assembly of <paramref name="inType"/>, or
		/// null. <paramref name="inName"/> is a file name ("Arrow.bmp"), looked up next to the type's
		/// namespace first and then under any folder, or a bare extension ("ico"), which names the
		/// image after the type ("MyCommand.ico").
		/// </summary>
		internal static Stream GetResourceStream(Type inType, string inName)
		{
			System.Reflection.Assembly lAssembly = inType.Assembly;
			foreach (string lName in new[] { inName, inType.Name + "." + inName })
			{
				Stream lStream = lAssembly.GetManifestResourceStream(inType, lName);
				if (lStream != null)
				{
					return lStream;
				}
				string lResource = lAssembly.GetManifestResourceNames().FirstOrDefault(lCandidate => lCandidate.EndsWith("." + lName, StringComparison.OrdinalIgnoreCase));
				if (lResource != null)
				{
					return lAssembly.GetManifestResourceStream(lResource);
				}
			}
			return null;
		}

		/// <summary>
		/// Gets a copy of an image embedded in the assembly of <paramref name="inType"/> (see
		/// <see cref="GetResourceStream"/>), or null when there is none.
		/// </summary>
		public static System.Drawing.Bitmap GetBitmap(Type inType, string inName)
		{
			return GetBitmap(inType, inName, Transparency.None);
		}

		public static System.Drawing.Bitmap GetBitmap(Type inType, string inName, Transparency inTransparency)
		{
			using (Stream lStream = GetResourceStream(inType, inName))
			{
				if (lStream == null)
				{
					return null;
				}
				System.Drawing.Bitmap lBitmap;
				using (Image lImage = Image.FromStream(lStream))
				{
					lBitmap = new System.Drawing.Bitmap(lImage);
				}
				bool lHasAlpha = (Image.GetPixelFormatSize(lBitmap.PixelFormat) == 32 && lBitmap.GetPixel(0, 0).A < 255) || inName.EndsWith(".png", StringComparison.OrdinalIgnoreCase);
				switch (inTransparency)
				{
					case Transparency.MakePixel0Transparent:
						lBitmap.MakeTransparent(lBitmap.GetPixel(0, 0));
						break;
					case Transparency.LightGrey:
						lBitmap.MakeTransparent(System.Drawing.Color.FromArgb(192, 192, 192));
						break;
					case Transparency.Dynamic:
						if (!lHasAlpha)
						{
							lBitmap.MakeTransparent(lBitmap.GetPixel(0, 0));
						}
						break;
				}
				return lBitmap;
			}
		}

		/// <summary>
		/// Gets an embedded image at <paramref name="inSize"/>, resized when it has another size.
		/// </summary>
		public static System.Drawing.Bitmap GetBitmap(Type inType, string inName, Size inSize, Transparency inTransparency)
		{
			System.Drawing.Bitmap lBitmap = GetBitmap(inType, inName, inTransparency);
			if (lBitmap == null || lBitmap.Size == inSize)
			{
				return lBitmap;
			}
			using (lBitmap)
			{
				return new System.Drawing.Bitmap(lBitmap, inSize);
			}
		}

		/// <summary>
		/// Reads an image file into a bitmap that does not keep the file open.
		/// </summary>
		public static System.Drawing.Bitmap LoadFromFile(string inPath)
		{
			using (FileStream lStream = File.OpenRead(inPath))
			using (Image lImage = Image.FromStream(lStream))
			{
				return new System.Drawing.Bitmap(lImage);
			}
		}

		/// <summary>
		/// True when the file can be read as an image.
		/// </summary>
		public static bool CanReadBitmapFile(string inPath)
		{
			try
			{
				using (LoadFromFile(inPath))
				{
					return true;
				}
			}
			catch (Exception lException) when (lException is ArgumentException || lException is IOException || lException is UnauthorizedAccessException || lException is OutOfMemoryException)
			{
				return false;
			}
		}

		/// <summary>
		/// The filter of an open-file dialog for the image files <see cref="LoadFromFile"/> reads.
		/// </summary>
		public static string GetImportFileFilter()
		{
			return "Images (*.bmp;*.png;*.jpg;*.jpeg;*.gif;*.ico;*.tif;*.tiff)|*.bmp;*.png;*.jpg;*.jpeg;*.gif;*.ico;*.tif;*.tiff";
		}

		#endregion

		#region Sizes

		/// <summary>
		/// Gets the pixel size of a standard size, scaled to the screen unless <paramref name="inIsScaled"/> is false.
		/// </summary>
		public static Size GetSize(BitmapSize inBitmapSize, bool inIsScaled)
		{
			Size lSize = new Size((int)inBitmapSize, (int)inBitmapSize);
			return inIsScaled ? DpiHelper.GetScaledBitmapSize(lSize) : lSize;
		}

		public static Size GetSize(BitmapSize inBitmapSize)
		{
			return GetSize(inBitmapSize, true);
		}

		/// <summary>
		/// Gets the standard size nearest to the width of <paramref name="inSize"/>.
		/// </summary>
		public static BitmapSize GetBitmapSize(this Size inSize)
		{
			return StandardSizes.OrderBy(lSize => System.Math.Abs((int)lSize - inSize.Width)).First();
		}

		/// <summary>
		/// Gets the largest standard size whose scaled pixels fit in <paramref name="inSize"/>, else the smallest.
		/// </summary>
		public static BitmapSize GetBestBitmapSize(Size inSize)
		{
			return StandardSizes.Where(lSize => GetSize(lSize).Width <= inSize.Width && GetSize(lSize).Height <= inSize.Height).DefaultIfEmpty(BitmapSize.Icon16x16).Max();
		}

		private static IEnumerable<BitmapSize> StandardSizes => Enum.GetValues(typeof(BitmapSize)).Cast<BitmapSize>().Distinct();

		#endregion

		#region Regions and colors

		/// <summary>
		/// Gets the region of the pixels whose alpha is at least <paramref name="inMinimumAlpha"/>.
		/// </summary>
		public static Region GetBitmapRegion(this System.Drawing.Bitmap inBitmap, byte inMinimumAlpha)
		{
			return GetRegion(inBitmap, lPixel => lPixel.A >= inMinimumAlpha);
		}

		/// <summary>
		/// Gets the region of the visible pixels and its outline.
		/// </summary>
		public static Region GetBitmapRegion(System.Drawing.Bitmap inBitmap, out GraphicsPath outPath)
		{
			return GetRegion(inBitmap, lPixel => lPixel.A > 0, out outPath);
		}

		/// <summary>
		/// Gets the region of the pixels of another color than <paramref name="inTransparentColor"/> and its outline.
		/// </summary>
		public static Region GetBitmapRegion(System.Drawing.Bitmap inBitmap, System.Drawing.Color inTransparentColor, out GraphicsPath outPath)
		{
			return GetRegion(inBitmap, lPixel => lPixel.ToArgb() != inTransparentColor.ToArgb(), out outPath);
		}

		/// <summary>
		/// Gets the region of the pixels of another color than <paramref name="inTransparentColor"/>.
		/// </summary>
		public static Region GetFilledBitmapRegion(System.Drawing.Bitmap inBitmap, System.Drawing.Color inTransparentColor)
		{
			return GetRegion(inBitmap, lPixel => lPixel.ToArgb() != inTransparentColor.ToArgb());
		}

		/// <summary>
		/// The union of the runs of kept pixels of each row.
		/// </summary>
		private static Region GetRegion(System.Drawing.Bitmap inBitmap, Func<System.Drawing.Color, bool> inKeeps)
		{
			Region lRegion = new Region(Rectangle.Empty);
			for (int lY = 0; lY < inBitmap.Height; lY++)
			{
				int lStart = -1;
				for (int lX = 0; lX <= inBitmap.Width; lX++)
				{
					bool lKeeps = lX < inBitmap.Width && inKeeps(inBitmap.GetPixel(lX, lY));
					if (lKeeps && lStart < 0)
					{
						lStart = lX;
					}
					else if (!lKeeps && lStart >= 0)
					{
						lRegion.Union(new Rectangle(lStart, lY, lX - lStart, 1));
						lStart = -1;
					}
				}
			}
			return lRegion;
		}

		/// <summary>
		/// The region of the kept pixels, with the outline joining the first and last kept pixel of
		/// each row (down the left side, up the right side).
		/// </summary>
		private static Region GetRegion(System.Drawing.Bitmap inBitmap, Func<System.Drawing.Color, bool> inKeeps, out GraphicsPath outPath)
		{
			List<Point> lLeft = new List<Point>();
			List<Point> lRight = new List<Point>();
			for (int lY = 0; lY < inBitmap.Height; lY++)
			{
				int lFirst = -1;
				int lLast = -1;
				for (int lX = 0; lX < inBitmap.Width; lX++)
				{
					if (inKeeps(inBitmap.GetPixel(lX, lY)))
					{
						if (lFirst < 0) lFirst = lX;
						lLast = lX;
					}
				}
				if (lFirst >= 0)
				{
					lLeft.Add(new Point(lFirst, lY));
					lRight.Add(new Point(lLast, lY));
				}
			}
			lRight.Reverse();
			outPath = new GraphicsPath();
			if (lLeft.Count > 0)
			{
				outPath.AddPolygon(lLeft.Concat(lRight).ToArray());
			}
			return GetRegion(inBitmap, inKeeps);
		}

		/// <summary>
		/// Replaces each pixel by its opposite color, keeping its alpha.
		/// </summary>
		public static void InvertColors(this System.Drawing.Bitmap inBitmap)
		{
			for (int lY = 0; lY < inBitmap.Height; lY++)
			{
				for (int lX = 0; lX < inBitmap.Width; lX++)
				{
					System.Drawing.Color lPixel = inBitmap.GetPixel(lX, lY);
					inBitmap.SetPixel(lX, lY, System.Drawing.Color.FromArgb(lPixel.A, 255 - lPixel.R, 255 - lPixel.G, 255 - lPixel.B));
				}
			}
		}

		#endregion
	}
}
