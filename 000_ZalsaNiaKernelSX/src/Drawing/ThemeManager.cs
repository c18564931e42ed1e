using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// Knows the themes (the standard light and dark ones and the user themes of the theme folder)
	/// and the current one, which every themed color is read from.
	/// </summary>
	public static class ThemeManager
	{
		/// <summary>
		/// Name of the standard light theme.
		/// </summary>
		public const string DefaultClassicTheme = "Classic";

		/// <summary>
		/// Name of the standard dark theme.
		/// </summary>
		public const string DarkTheme = "Dark";

		private const string themeFileExtension = ".theme";

		private static List<Theme> themes;
		private static Theme currentTheme;
		private static string themeFolder;

		/// <summary>
		/// The theme used when none is chosen: the dark one when the command line forces it.
		/// </summary>
		public static string DefaultThemeName => CommandLineOptions.ForceDarkTheme ? DarkTheme : DefaultClassicTheme;

		/// <summary>
		/// All the themes, standard ones first.
		/// </summary>
		public static IEnumerable<Theme> Themes
		{
			get
			{
				if (themes == null)
				{
					GetThemes();
				}
				return themes;
			}
		}

		/// <summary>
		/// The current theme: the one named by <see cref="UI.Application.CurrentTheme"/>, else the default one.
		/// </summary>
		public static Theme CurrentTheme
		{
			get
			{
				if (currentTheme == null)
				{
					currentTheme = SearchTheme(UI.Application.CurrentTheme) ?? SearchTheme(DefaultThemeName);
				}
				return currentTheme;
			}
		}

		/// <summary>
		/// True when the current theme is the standard light one.
		/// </summary>
		public static bool IsStandardTheme => !CurrentTheme.IsUserTheme && CurrentTheme.Name == DefaultClassicTheme;

		/// <summary>
		/// The folder of the user theme files, under the roaming application data of the application.
		/// </summary>
		private static string ThemeFolder
		{
			get
			{
				if (themeFolder == null)
				{
					themeFolder = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), UI.Application.CompanyName ?? "", UI.Application.Name ?? "", "Themes");
				}
				return themeFolder;
			}
		}

		/// <summary>
		/// Sets the theme folder again from the application names and creates it; the themes are
		/// read again on next use.
		/// </summary>
		public static void ResetThemeFolder()
		{
			themeFolder = null;
			Directory.CreateDirectory(ThemeFolder);
			themes = null;
			currentTheme = null;
		}

		/// <summary>
		/// Reads the themes again: the standard ones from the color actions and the user ones from
		/// the theme folder, bringing each up to date with the actions newer than it.
		/// </summary>
		public static void GetThemes()
		{
			List<Theme> lThemes = new List<Theme> { GetStandardTheme(false), GetStandardTheme(true) };
			if (Directory.Exists(ThemeFolder))
			{
				foreach (string lPath in Directory.GetFiles(ThemeFolder, "*" + themeFileExtension).OrderBy(lPath => lPath, StringComparer.OrdinalIgnoreCase))
				{
					UserTheme lTheme = UserTheme.Read(lPath);
					Version lVersion = lTheme.Version;
					lTheme.Apply(GetColorActions());
					if (lTheme.Version != lVersion)
					{
						lTheme.Write();
					}
					lThemes.Add(lTheme);
				}
			}
			themes = lThemes;
			string lCurrentName = currentTheme?.Name;
			currentTheme = lCurrentName == null ? null : SearchTheme(lCurrentName);
		}

		/// <summary>
		/// Makes <paramref name="inTheme"/> current, or the default theme for null.
		/// </summary>
		public static void SetCurrentTheme(Theme inTheme)
		{
			currentTheme = inTheme ?? SearchTheme(DefaultThemeName);
			UI.Application.CurrentTheme = currentTheme.Name;
		}

		/// <summary>
		/// Gets the theme of that name (case ignored), or null.
		/// </summary>
		public static Theme SearchTheme(string inName)
		{
			return Themes.FirstOrDefault(lTheme => string.Equals(lTheme.Name, inName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Saves a copy of <paramref name="inTheme"/> as a new user theme.
		/// </summary>
		public static Theme CopyTheme(Theme inTheme, string inNewName)
		{
			List<Theme> lThemes = (List<Theme>)Themes;
			UserTheme lCopy = new UserTheme(inNewName, inTheme.IsDark, GetThemePath(inNewName));
			lCopy.Version = inTheme.Version;
			lCopy.EnableLowBrightness = inTheme.EnableLowBrightness;
			foreach (ThemeColor lColor in inTheme.Colors.Values)
			{
				ThemeColor lCopyColor = new ThemeColor(lColor.Key, lColor.Name, lColor.Color);
				lCopyColor.SetColor(lColor.Color, lColor.Version);
				lCopy.Colors.Add(lColor.Key, lCopyColor);
			}
			lCopy.Write();
			lThemes.Add(lCopy);
			return lCopy;
		}

		/// <summary>
		/// Saves the theme under a new name and deletes its old file; returns the renamed theme, or
		/// null when a theme of that name exists.
		/// </summary>
		public static UserTheme RenameTheme(UserTheme inTheme, string inNewName)
		{
			if (SearchTheme(inNewName) != null)
			{
				return null;
			}
			bool lWasCurrent = currentTheme == inTheme;
			UserTheme lRenamed = (UserTheme)CopyTheme(inTheme, inNewName);
			DeleteTheme(inTheme);
			if (lWasCurrent)
			{
				SetCurrentTheme(lRenamed);
			}
			return lRenamed;
		}

		/// <summary>
		/// Deletes the file of a user theme; the current theme falls back to the default one.
		/// Returns false when the file cannot be deleted.
		/// </summary>
		public static bool DeleteTheme(UserTheme inTheme)
		{
			try
			{
				File.Delete(inTheme.Filepath);
			}
			catch (IOException)
			{
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
			((List<Theme>)Themes).Remove(inTheme);
			if (currentTheme == inTheme)
			{
				SetCurrentTheme(null);
			}
			return true;
		}

		/// <summary>
		/// Reads a user theme again from its file.
		/// </summary>
		public static void Reload(UserTheme inTheme)
		{
			inTheme.Reload();
		}

		/// <summary>
		/// Copies a theme file from the workspace into the theme folder, over any file of that name.
		/// </summary>
		public static void CopyThemeFromWorkspace(string inPath)
		{
			File.Copy(inPath, System.IO.Path.Combine(ThemeFolder, System.IO.Path.GetFileName(inPath)), true);
		}

		/// <summary>
		/// Builds a user theme from the colors older versions kept in the settings. Returns it when
		/// one differed from its default, else null.
		/// </summary>
		public static Theme Migrate()
		{
			List<Theme> lThemes = (List<Theme>)Themes;
			UserTheme lTheme = new UserTheme("Migrated", false, GetThemePath("Migrated"));
			lTheme.Apply(GetColorActions());
			bool lIsChanged = false;
			foreach (ThemeColors lColors in GetThemeColors())
			{
				lIsChanged = lColors.MigrateColors(lTheme) || lIsChanged;
			}
			if (!lIsChanged)
			{
				return null;
			}
			Directory.CreateDirectory(ThemeFolder);
			lTheme.Write();
			lThemes.Add(lTheme);
			return lTheme;
		}

		/// <summary>
		/// Builds the standard light or dark theme from all the color actions.
		/// </summary>
		internal static Theme GetStandardTheme(bool inIsDark)
		{
			Theme lTheme = new Theme(inIsDark ? DarkTheme : DefaultClassicTheme, inIsDark);
			lTheme.Apply(GetColorActions());
			return lTheme;
		}

		private static string GetThemePath(string inName)
		{
			return System.IO.Path.Combine(ThemeFolder, string.Concat(inName.Split(System.IO.Path.GetInvalidFileNameChars())) + themeFileExtension);
		}

		/// <summary>
		/// The actions of every <see cref="ThemeColors"/>, each list in its own order.
		/// </summary>
		private static IEnumerable<ColorAction> GetColorActions()
		{
			return GetThemeColors().SelectMany(lColors => lColors.ColorActions);
		}

		/// <summary>
		/// One instance of each class derived from <see cref="ThemeColors"/> in the assemblies loaded
		/// that refer to this one.
		/// </summary>
		private static IEnumerable<ThemeColors> GetThemeColors()
		{
			System.Reflection.Assembly lThis = typeof(ThemeColors).Assembly;
			foreach (System.Reflection.Assembly lAssembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (lAssembly != lThis && !lAssembly.GetReferencedAssemblies().Any(lName => lName.Name == lThis.GetName().Name))
				{
					continue;
				}
				Type[] lTypes;
				try
				{
					lTypes = lAssembly.GetTypes();
				}
				catch (System.Reflection.ReflectionTypeLoadException lException)
				{
					lTypes = lException.Types.Where(lType => lType != null).ToArray();
				}
				foreach (Type lType in lTypes.Where(lType => !lType.IsAbstract && typeof(ThemeColors).IsAssignableFrom(lType)))
				{
					yield return (ThemeColors)Activator.CreateInstance(lType, true);
				}
			}
		}
	}
}
