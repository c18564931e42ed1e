namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// One step of the history of the theme colors (add, modify, remove or rename a key), stamped
	/// with the version that introduced it. <see cref="ThemeColors"/> lists them in order.
	/// </summary>
	public sealed class ColorAction
	{
		private enum Kind
		{
			Add,
			Modify,
			Remove,
			Rename
		}

		private readonly Kind kind;
		private readonly string key;
		private readonly string newKey;
		private readonly string name;
		private readonly Color lightColor;
		private readonly Color darkColor;

		private ColorAction(Kind inKind, Version inVersion, string inKey, string inNewKey, string inName, Color inLightColor, Color inDarkColor)
		{
			kind = inKind;
			Version = inVersion;
			key = inKey;
			newKey = inNewKey;
			name = inName;
			lightColor = inLightColor;
			darkColor = inDarkColor;
		}

		internal static ColorAction Add(Version inVersion, string inKey, string inName, Color inLightColor, Color inDarkColor) => new ColorAction(Kind.Add, inVersion, inKey, null, inName, inLightColor, inDarkColor);

		internal static ColorAction Modify(Version inVersion, string inKey, Color inLightColor, Color inDarkColor) => new ColorAction(Kind.Modify, inVersion, inKey, null, null, inLightColor, inDarkColor);

		internal static ColorAction Remove(Version inVersion, string inKey) => new ColorAction(Kind.Remove, inVersion, inKey, null, null, Color.Empty, Color.Empty);

		internal static ColorAction Rename(Version inVersion, string inKey, string inNewKey, string inName) => new ColorAction(Kind.Rename, inVersion, inKey, inNewKey, inName, Color.Empty, Color.Empty);

		/// <summary>
		/// Version that introduced this step; a theme saved at this version or later already has it.
		/// </summary>
		public Version Version { get; }

		/// <summary>
		/// Applies the step to a theme, using the dark value for a dark theme. An add meets no
		/// existing key and a modify, remove or rename its key only in themes that have it, so a
		/// step that does not fit the theme is skipped.
		/// </summary>
		internal void Apply(Theme inTheme)
		{
			Color lColor = inTheme.IsDark ? darkColor : lightColor;
			ThemeColor lThemeColor;
			switch (kind)
			{
				case Kind.Add:
					if (!inTheme.Colors.ContainsKey(key))
					{
						inTheme.Colors.Add(key, new ThemeColor(key, name, lColor));
					}
					break;
				case Kind.Modify:
					if (inTheme.Colors.TryGetValue(key, out lThemeColor))
					{
						lThemeColor.SetColor(lColor, Version);
					}
					break;
				case Kind.Remove:
					inTheme.Colors.Remove(key);
					break;
				case Kind.Rename:
					// A rename onto a key that already exists keeps the saved value under the new key.
					if (inTheme.Colors.TryGetValue(key, out lThemeColor))
					{
						inTheme.Colors.Remove(key);
						inTheme.Colors[newKey] = new ThemeColor(newKey, name, lThemeColor.Color);
					}
					break;
			}
		}
	}
}
