using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// A named set of colors, light or dark. The standard themes are built from the
	/// <see cref="ThemeColors"/> actions; a <see cref="UserTheme"/> is saved in a file.
	/// </summary>
	public class Theme
	{
		internal Theme(string inName, bool inIsDark)
		{
			Name = inName;
			IsDark = inIsDark;
		}

		/// <summary>
		/// The name; for a standard theme it is a key of the translated resources.
		/// </summary>
		public string Name { get; internal set; }

		/// <summary>
		/// True when the theme takes the dark values of the color actions.
		/// </summary>
		public bool IsDark { get; }

		public virtual bool IsUserTheme => false;

		/// <summary>
		/// When set, every color read through <see cref="GetColor"/> is darkened by a fifth.
		/// </summary>
		public bool EnableLowBrightness { get; set; }

		/// <summary>
		/// The colors by key.
		/// </summary>
		public Dictionary<string, ThemeColor> Colors { get; } = new Dictionary<string, ThemeColor>();

		/// <summary>
		/// Version of the last color action applied.
		/// </summary>
		internal Version Version { get; set; }

		/// <summary>
		/// Gets the color stored under <paramref name="inKey"/>, or <paramref name="inDefault"/> when
		/// the theme has no such key.
		/// </summary>
		public Color GetColor(string inKey, Color inDefault)
		{
			ThemeColor lThemeColor;
			Color lColor = Colors.TryGetValue(inKey, out lThemeColor) ? lThemeColor.Color : inDefault;
			return EnableLowBrightness && !lColor.IsEmpty ? Color.Darken(lColor, 0.2) : lColor;
		}

		/// <summary>
		/// Applies, in order, the actions newer than the theme's version.
		/// </summary>
		internal void Apply(IEnumerable<ColorAction> inActions)
		{
			foreach (ColorAction lAction in inActions)
			{
				if (lAction.Version > Version)
				{
					lAction.Apply(this);
					Version = lAction.Version;
				}
			}
		}

		/// <summary>
		/// The combo boxes of the options list themes by this text.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
