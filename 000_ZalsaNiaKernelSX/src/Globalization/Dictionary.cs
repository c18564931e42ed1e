using System.Collections.Concurrent;

namespace ZalsaNia.Kernel.SX.Globalization
{
	/// <summary>
	/// Translations in the current language of the application, keyed by invariant names starting with '$'
	/// (e.g. "$ZalsaNia.Kernel.TX.Pdm.MyTemplates"); see <see cref="LocalizableString"/>.
	/// </summary>
	public static class Dictionary
	{
		private static readonly ConcurrentDictionary<string, string> translations = new ConcurrentDictionary<string, string>();

		/// <summary>
		/// Adds or replaces the translation of the key.
		/// </summary>
		public static void Add(string inKey, string inTranslation)
		{
			translations[inKey] = inTranslation;
		}

		/// <summary>
		/// The translation of the key, null when there is none.
		/// </summary>
		public static string GetString(string inKey)
		{
			return inKey != null && translations.TryGetValue(inKey, out string lTranslation) ? lTranslation : null;
		}
	}
}
