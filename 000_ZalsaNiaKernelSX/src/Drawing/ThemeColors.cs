using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// The colors a part contributes to every theme, as an ordered list of versioned actions. The
	/// <see cref="ThemeManager"/> finds each derived class in the loaded assemblies and builds the
	/// standard themes from it, and brings saved themes up to date with the actions newer than them.
	/// </summary>
	public abstract class ThemeColors
	{
		/// <summary>
		/// The actions in order: each may refer to a key added or renamed by an earlier one.
		/// </summary>
		public abstract IEnumerable<ColorAction> ColorActions { get; }

		/// <summary>
		/// Copies colors kept by older versions in the settings into <paramref name="inMigrationTheme"/>;
		/// returns true when at least one differed from its default.
		/// </summary>
		public virtual bool MigrateColors(Theme inMigrationTheme)
		{
			return false;
		}

		/// <summary>
		/// Adds a key with its display name, light value and dark value.
		/// </summary>
		protected ColorAction AddColor(Version inVersion, string inKey, string inName, Color inLightColor, Color inDarkColor)
		{
			return ColorAction.Add(inVersion, inKey, inName, inLightColor, inDarkColor);
		}

		protected ColorAction ModifyColor(Version inVersion, string inKey, Color inLightColor, Color inDarkColor)
		{
			return ColorAction.Modify(inVersion, inKey, inLightColor, inDarkColor);
		}

		protected ColorAction RemoveColor(Version inVersion, string inKey)
		{
			return ColorAction.Remove(inVersion, inKey);
		}

		/// <summary>
		/// Moves a key, and the value saved under it, to a new key with a new display name.
		/// </summary>
		protected ColorAction RenameColor(Version inVersion, string inKey, string inNewKey, string inName)
		{
			return ColorAction.Rename(inVersion, inKey, inNewKey, inName);
		}

		/// <summary>
		/// Gets the display name stored under <paramref name="inKey"/>, or the key itself when the
		/// resources have none.
		/// </summary>
		protected string TranslateColor(System.Resources.ResourceManager inResourceManager, string inKey)
		{
			string lName = null;
			try
			{
				lName = inResourceManager.GetString(inKey);
			}
			catch (System.Resources.MissingManifestResourceException)
			{
			}
			return string.IsNullOrEmpty(lName) ? inKey : lName;
		}
	}
}
