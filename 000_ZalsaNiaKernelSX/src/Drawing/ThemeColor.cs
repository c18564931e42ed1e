namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// One named color of a <see cref="Theme"/>. The key reads "category_subcategory_name"; its
	/// first part is the category and its middle parts the sub-category.
	/// </summary>
	public sealed class ThemeColor
	{
		internal ThemeColor(string inKey, string inName, Color inColor)
		{
			Key = inKey;
			Name = inName;
			Color = inColor;
			int lFirst = inKey.IndexOf('_');
			int lLast = inKey.LastIndexOf('_');
			Categories = lFirst < 0 ? inKey : inKey.Substring(0, lFirst);
			SubCategory = lFirst < lLast ? inKey.Substring(lFirst + 1, lLast - lFirst - 1).Replace('_', ' ') : "";
		}

		public string Key { get; }

		/// <summary>
		/// The translated display name.
		/// </summary>
		public string Name { get; internal set; }

		public string Categories { get; }

		public string SubCategory { get; }

		public Color Color { get; private set; }

		/// <summary>
		/// Version of the last change, <see cref="SX.Version.Empty"/> when the user set it.
		/// </summary>
		public Version Version { get; private set; }

		public void SetColor(Color inColor)
		{
			SetColor(inColor, Version.Empty);
		}

		public void SetColor(Color inColor, Version inVersion)
		{
			Color = inColor;
			Version = inVersion;
		}
	}
}
