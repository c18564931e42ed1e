using System;
using System.Drawing;
using System.IO;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// Loads icons embedded in the assemblies or associated with file types.
	/// </summary>
	public static class Icon
	{
		/// <summary>
		/// Gets the icon named after <paramref name="inType"/> ("MyCommand.ico") at the size nearest
		/// to <paramref name="inSize"/>, or null.
		/// </summary>
		public static System.Drawing.Icon GetIcon(Type inType, Size inSize)
		{
			return GetIcon(inType, "ico", inSize);
		}

		/// <summary>
		/// Gets an icon embedded in the assembly of <paramref name="inType"/> at the size nearest to
		/// <paramref name="inSize"/>, or null. <paramref name="inName"/> may leave out ".ico".
		/// </summary>
		public static System.Drawing.Icon GetIcon(Type inType, string inName, Size inSize)
		{
			using (Stream lStream = GetStream(inType, inName))
			{
				return lStream == null ? null : new System.Drawing.Icon(lStream, inSize);
			}
		}

		/// <summary>
		/// True when the assembly of <paramref name="inType"/> embeds that icon.
		/// </summary>
		public static bool Exists(Type inType, string inName)
		{
			using (Stream lStream = GetStream(inType, inName))
			{
				return lStream != null;
			}
		}

		private static Stream GetStream(Type inType, string inName)
		{
			return Bitmap.GetResourceStream(inType, inName) ?? Bitmap.GetResourceStream(inType, inName + ".ico");
		}

		/// <summary>
		/// Gets the icon the system shows for that file, small (16x16) or large (32x32); null when
		/// the file does not exist.
		/// </summary>
		public static System.Drawing.Icon GetIconFromFile(string inPath, bool inIsSmall)
		{
			if (!File.Exists(inPath))
			{
				return null;
			}
			using (System.Drawing.Icon lIcon = System.Drawing.Icon.ExtractAssociatedIcon(inPath))
			{
				return new System.Drawing.Icon(lIcon, inIsSmall ? new Size(16, 16) : new Size(32, 32));
			}
		}

		/// <summary>
		/// Gets the icon the system shows for files of that extension, small (16x16) or large (32x32).
		/// </summary>
		public static System.Drawing.Icon GetIconFromFileExtension(string inExtension, bool inIsSmall)
		{
			string lPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "icon." + inExtension.TrimStart('.'));
			if (!File.Exists(lPath))
			{
				File.WriteAllBytes(lPath, new byte[0]);
			}
			return GetIconFromFile(lPath, inIsSmall);
		}
	}
}
