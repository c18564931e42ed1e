using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// A theme the user made, saved as an XML file in the theme folder.
	/// </summary>
	public sealed class UserTheme : Theme
	{
		/// <summary>
		/// Raised before a user theme is written, with the theme as sender.
		/// </summary>
		public static event EventHandler UserThemeWriting;

		internal UserTheme(string inName, bool inIsDark, string inFilepath)
			: base(inName, inIsDark)
		{
			Filepath = inFilepath;
		}

		public override bool IsUserTheme => true;

		public string Filepath { get; internal set; }

		/// <summary>
		/// Reads a theme file.
		/// </summary>
		internal static UserTheme Read(string inFilepath)
		{
			XElement lRoot = XDocument.Load(inFilepath).Root;
			UserTheme lTheme = new UserTheme((string)lRoot.Attribute("Name"), (bool)lRoot.Attribute("IsDark"), inFilepath);
			lTheme.Load(lRoot);
			return lTheme;
		}

		/// <summary>
		/// Reads the file again, dropping the changes not written.
		/// </summary>
		internal void Reload()
		{
			Colors.Clear();
			Load(XDocument.Load(Filepath).Root);
		}

		private void Load(XElement inRoot)
		{
			Version = new Version((string)inRoot.Attribute("Version"));
			EnableLowBrightness = (bool?)inRoot.Attribute("EnableLowBrightness") ?? false;
			foreach (XElement lElement in inRoot.Elements("Color"))
			{
				string lKey = (string)lElement.Attribute("Key");
				ThemeColor lColor = new ThemeColor(lKey, (string)lElement.Attribute("Name") ?? lKey, Color.Parse((string)lElement.Attribute("Value")));
				lColor.SetColor(lColor.Color, new Version((string)lElement.Attribute("Version") ?? "0.0.0.0"));
				Colors[lKey] = lColor;
			}
		}

		/// <summary>
		/// Writes the theme to its file.
		/// </summary>
		public void Write()
		{
			UserThemeWriting?.Invoke(this, EventArgs.Empty);
			new XDocument(new XElement("Theme",
				new XAttribute("Name", Name),
				new XAttribute("IsDark", IsDark),
				new XAttribute("Version", Version.ToString()),
				new XAttribute("EnableLowBrightness", EnableLowBrightness),
				Colors.Values.Select(lColor => new XElement("Color",
					new XAttribute("Key", lColor.Key),
					new XAttribute("Name", lColor.Name),
					new XAttribute("Value", lColor.Color.Format()),
					new XAttribute("Version", lColor.Version.ToString()))))).Save(Filepath);
		}

		/// <summary>
		/// Takes the display names of the current language from the standard theme of the same kind.
		/// </summary>
		public void SynchronizeTranslatedNames()
		{
			Theme lStandard = ThemeManager.GetStandardTheme(IsDark);
			foreach (ThemeColor lColor in Colors.Values)
			{
				ThemeColor lStandardColor;
				if (lStandard.Colors.TryGetValue(lColor.Key, out lStandardColor))
				{
					lColor.Name = lStandardColor.Name;
				}
			}
		}
	}
}
