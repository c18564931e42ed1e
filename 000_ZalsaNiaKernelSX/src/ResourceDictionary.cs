using System;
using System.Drawing;
using System.IO;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// The resources of a type: the strings and images of its resources file ("[type full name].resources"), and the
	/// files embedded in its assembly, found as <see cref="Drawing.Bitmap"/> finds them.
	/// </summary>
	public static class ResourceDictionary
	{
		private static readonly System.Collections.Concurrent.ConcurrentDictionary<Type, Resources.ResourceManager> managers = new System.Collections.Concurrent.ConcurrentDictionary<Type, Resources.ResourceManager>();

		/// <summary>
		/// The string of the key in the type's resources; the key itself when there is none.
		/// </summary>
		public static string GetString(Type inType, string inKey)
		{
			return GetString(inType, inKey, false) ?? inKey;
		}

		/// <summary>
		/// The string of the key in the type's resources, or in those of its base types when <paramref name="inSearchesBaseTypes"/>;
		/// null when there is none.
		/// </summary>
		public static string GetString(Type inType, string inKey, bool inSearchesBaseTypes)
		{
			for (Type lType = inType; lType != null; lType = inSearchesBaseTypes ? lType.BaseType : null)
			{
				if (GetObject(lType, inKey) is string lString)
					return lString;
			}
			return null;
		}

		public static Bitmap GetResourceBitmap(Type inType, Size inSize)
		{
			return GetResourceBitmap(inType, string.Empty, inSize);
		}

		public static Bitmap GetResourceBitmap(Type inType, string inName)
		{
			return GetResourceBitmap(inType, inName, Size.Empty);
		}

		/// <summary>
		/// The image of that name in the type's resources (an empty name: the type's own image, named after the type), else the
		/// embedded "[name]" when it names its extension, "[name].png" or "[name].ico", at <paramref name="inSize"/> (empty: its own size); null when there is none.
		/// </summary>
		public static Bitmap GetResourceBitmap(Type inType, string inName, Size inSize)
		{
			string lName = string.IsNullOrEmpty(inName) ? inType.Name : inName;
			Image lImage = GetObject(inType, lName) as Image ?? (GetObject(inType, lName) as Icon)?.ToBitmap();
			if (lImage == null)
			{
				using (Stream lStream = (System.IO.Path.HasExtension(lName) ? Drawing.Bitmap.GetResourceStream(inType, lName) : null) ?? Drawing.Bitmap.GetResourceStream(inType, lName + ".png") ?? Drawing.Bitmap.GetResourceStream(inType, lName + ".ico"))
				{
					if (lStream == null)
						return null;
					lImage = Image.FromStream(lStream);
				}
			}
			return inSize.IsEmpty || lImage.Size == inSize ? new Bitmap(lImage) : new Bitmap(lImage, inSize);
		}

		/// <summary>
		/// The image of that name at the standard size, scaled as <see cref="Drawing.Bitmap.GetSize(Drawing.BitmapSize)"/> gives it.
		/// </summary>
		public static Bitmap GetResourceBitmap(Type inType, string inName, Drawing.BitmapSize inBitmapSize)
		{
			return GetResourceBitmap(inType, inName, Drawing.Bitmap.GetSize(inBitmapSize));
		}

		/// <summary>
		/// The icon embedded under that file name (see <see cref="Drawing.Icon.GetIcon(Type, string, Size)"/>), at the size nearest
		/// <paramref name="inSize"/>.
		/// </summary>
		public static Icon GetIconWithExtension(Type inType, string inFileName, Size inSize)
		{
			return Drawing.Icon.GetIcon(inType, inFileName, inSize) ?? throw new FileNotFoundException("No embedded icon " + inFileName + " for " + inType.FullName);
		}

		private static object GetObject(Type inType, string inKey)
		{
			return managers.GetOrAdd(inType, inNewType => new Resources.ResourceManager(inNewType)).GetObject(inKey);
		}
	}
}
