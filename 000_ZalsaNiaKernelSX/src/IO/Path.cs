using System;
using System.Globalization;
using System.Text;

namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// Folders of the installation and the process, and path helpers.
	/// </summary>
	public static class Path
	{
		#region Fields

		/// <summary>
		/// Characters no file name may hold on Windows, where documents are also shared, besides those of the running system.
		/// </summary>
		private const string WindowsInvalidFileNameCharacters = "\\/:*?\"<>|";

		#endregion

		#region Directories

		/// <summary>
		/// The folder the kernel is installed in, holding Templates, Libraries, Documentation...
		/// </summary>
		public static string InstallDirectory => System.IO.Path.GetDirectoryName(typeof(Path).Assembly.Location);

		/// <summary>
		/// The folder of the program started.
		/// </summary>
		public static string ExeDirectory => System.Windows.Forms.Application.StartupPath;

		/// <summary>
		/// The base folder of the running process, where its add-in libraries are looked for.
		/// </summary>
		public static string ProcessDirectory => AppDomain.CurrentDomain.BaseDirectory;

		/// <summary>
		/// The user's folder of this application and version, where <see cref="Config"/> keeps the user configuration.
		/// </summary>
		public static string ApplicationDataDirectoryWithVersion => GetDirectoryWithVersion(System.Environment.SpecialFolder.ApplicationData);

		#endregion

		#region Methods

		/// <summary>
		/// The folder of this application and version in <paramref name="inFolder"/>: [company]\[application]\[major.minor],
		/// named after <see cref="UI.Application"/> and <see cref="Version.Current"/>.
		/// </summary>
		internal static string GetDirectoryWithVersion(System.Environment.SpecialFolder inFolder)
		{
			return System.IO.Path.Combine(System.Environment.GetFolderPath(inFolder), UI.Application.CompanyName ?? "", UI.Application.Name ?? "", Version.Current.GetMajorMinorString());
		}

		/// <summary>
		/// The path of documentation file <paramref name="inFileName"/> in the language of the user interface, looked for
		/// in Documentation\&lt;culture&gt; of <see cref="InstallDirectory"/>, then in its parent cultures, then in Documentation.
		/// </summary>
		/// <returns>The path, or null when the file is not installed.</returns>
		public static string GetLocalizedDocumentationPath(string inFileName)
		{
			string lDocumentationDirectory = System.IO.Path.Combine(InstallDirectory, "Documentation");
			for (CultureInfo lCulture = CultureInfo.CurrentUICulture; !lCulture.Equals(CultureInfo.InvariantCulture); lCulture = lCulture.Parent)
			{
				string lPath = System.IO.Path.Combine(lDocumentationDirectory, lCulture.Name, inFileName);
				if (System.IO.File.Exists(lPath))
					return lPath;
			}
			string lNeutralPath = System.IO.Path.Combine(lDocumentationDirectory, inFileName);
			return System.IO.File.Exists(lNeutralPath) ? lNeutralPath : null;
		}

		/// <summary>
		/// <paramref name="inName"/> without the characters a file name can not hold.
		/// </summary>
		public static string GetFileNameWithoutInvalidCharacter(string inName)
		{
			char[] lInvalidCharacters = System.IO.Path.GetInvalidFileNameChars();
			StringBuilder lName = new StringBuilder(inName.Length);
			foreach (char lCharacter in inName)
			{
				if (WindowsInvalidFileNameCharacters.IndexOf(lCharacter) < 0 && Array.IndexOf(lInvalidCharacters, lCharacter) < 0)
					lName.Append(lCharacter);
			}
			return lName.ToString();
		}

		/// <summary>
		/// <paramref name="inPath"/> cut to <paramref name="inMaximumLength"/> characters, for display: the folders after
		/// the root are replaced by "..." up to the end of the path that fits, from a separator when one is in it.
		/// </summary>
		public static string MakeShortFilePath(string inPath, int inMaximumLength)
		{
			if (inPath.Length <= inMaximumLength)
				return inPath;
			const string lEllipsis = "...";
			string lRoot = System.IO.Path.GetPathRoot(inPath) ?? string.Empty;
			int lStart = inPath.Length - System.Math.Max(inMaximumLength - lRoot.Length - lEllipsis.Length, 0);
			int lSeparator = inPath.IndexOfAny(new char[] { '\\', '/' }, System.Math.Max(lStart, lRoot.Length));
			return lRoot + lEllipsis + inPath.Substring(lSeparator >= 0 ? lSeparator : lStart);
		}

		/// <summary>
		/// The path, starting with a separator, of file <paramref name="inFileName"/> in the folder kept for
		/// <paramref name="inType"/>, to be appended to a base folder.
		/// </summary>
		public static string MakeRelativeFilePath(Type inType, string inFileName)
		{
			return System.IO.Path.DirectorySeparatorChar + inType.FullName + System.IO.Path.DirectorySeparatorChar + inFileName;
		}

		#endregion
	}
}
