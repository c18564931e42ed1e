using System;
using ZalsaNia.Kernel.SX.IO;
using SystemCultureInfo = System.Globalization.CultureInfo;

namespace ZalsaNia.Kernel.SX.Globalization
{
	/// <summary>
	/// A string shown in the language of the application: a localized string is an invariant key starting with '$' that the
	/// <see cref="Dictionary"/> translates; any other string is shown as it is.
	/// </summary>
	[Serializable]
	public sealed class LocalizableString : IWritable
	{
		private const string KeyPrefix = "$";

		public static readonly LocalizableString Empty = new LocalizableString(string.Empty);

		private readonly string text;

		public LocalizableString(string inText)
		{
			text = inText ?? string.Empty;
		}

		public LocalizableString(LocalizableString inOriginal)
			: this(inOriginal.text)
		{
		}

		public LocalizableString(IReader inReader)
			: this(inReader.ReadString())
		{
		}

		/// <summary>
		/// A plain string as a localizable string, as the grid filter passes its typed text to a localizable text property.
		/// </summary>
		public static implicit operator LocalizableString(string inText) => new LocalizableString(inText);

		public bool IsEmpty => text.Length == 0;

		/// <summary>
		/// Whether the string is an invariant key the dictionary translates.
		/// </summary>
		public bool IsLocalized => text.StartsWith(KeyPrefix, StringComparison.Ordinal);

		/// <summary>
		/// The string as given: the key of a localized string.
		/// </summary>
		public string NotLocalizedString => text;

		/// <summary>
		/// The string in that culture: the invariant culture gets the key; another the translation, or the key when the
		/// dictionary has none.
		/// </summary>
		public string GetString(SystemCultureInfo inCulture)
		{
			if (!IsLocalized || inCulture.Equals(SystemCultureInfo.InvariantCulture))
				return text;
			return Dictionary.GetString(text) ?? text;
		}

		/// <summary>
		/// The string in the invariant culture: the key of a localized string.
		/// </summary>
		public string GetInvariantString()
		{
			return GetString(SystemCultureInfo.InvariantCulture);
		}

		public bool IsEquivalentTo(LocalizableString inOther)
		{
			return inOther != null && inOther.text == text;
		}

		public long FindMemoryUsage()
		{
			return 8 + String.FindMemoryUsage(text);
		}

		public void Write(IWriter inWriter)
		{
			inWriter.Write(text);
		}

		/// <summary>
		/// The string in the current language.
		/// </summary>
		public override string ToString()
		{
			return GetString(SystemCultureInfo.CurrentUICulture);
		}
	}
}
