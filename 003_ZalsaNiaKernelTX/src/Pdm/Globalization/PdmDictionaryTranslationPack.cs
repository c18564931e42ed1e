namespace ZalsaNia.Kernel.TX.Pdm.Globalization
{
	/// <summary>
	/// Represents a key of a dictionary with its strings to localize (from the invariant
	/// dictionary) and its localized strings (from the translated dictionary), for a translator.
	/// </summary>
	public sealed class PdmDictionaryTranslationPack
	{
		/// <summary>
		/// Creates a new instance without strings.
		/// </summary>
		/// <param name="inId"> key</param>
		public PdmDictionaryTranslationPack(PdmDictionaryId inId)
		{
			Id = inId;
		}

		/// <summary>
		/// Gets the key.
		/// </summary>
		public PdmDictionaryId Id { get; }
		/// <summary>
		/// Gets or sets the strings to localize, the oldest revision first.
		/// </summary>
		public PdmDictionaryRevisionStringList StringsToLocalize { get; set; } = new PdmDictionaryRevisionStringList();
		/// <summary>
		/// Gets or sets the localized strings, the oldest revision first.
		/// </summary>
		public PdmDictionaryRevisionStringList LocalizedStrings { get; set; } = new PdmDictionaryRevisionStringList();

		/// <summary>
		/// Gets the state: New without translation, Obsolete without string to localize,
		/// MinorChange when the string to localize is of a later revision than the translation,
		/// else Translated.
		/// </summary>
		public PdmDictionaryTranslationPackState State
		{
			get
			{
				if (LocalizedStrings.IsEmpty)
				{
					return PdmDictionaryTranslationPackState.New;
				}
				if (StringsToLocalize.IsEmpty)
				{
					return PdmDictionaryTranslationPackState.Obsolete;
				}
				return StringsToLocalize.GetLast().MinorRevisionIndex > LocalizedStrings.GetLast().MinorRevisionIndex ? PdmDictionaryTranslationPackState.MinorChange : PdmDictionaryTranslationPackState.Translated;
			}
		}

		public bool IsInDynamicDictionary => LastString.IsInDynamicDictionary;
		public bool IsInPropertyTable => LastString.IsInPropertyTable;
		public bool IsParametrized => LastString.IsParametrized;
		public string ContextString => LastString.ContextString;
		public bool IsObsolete => LastString.IsObsolete;
		public MinorRevisionId TemplateMinorRevisionId => LastString.TemplateMinorRevisionId;

		/// <summary>
		/// Gets the revision a translation is recorded at: the one of the last string to localize.
		/// </summary>
		/// <returns>revision</returns>
		public MinorRevisionId GetTranslationMinorRevisionId()
		{
			return Id.GetMinorRevisionId(LastString.MinorRevisionIndex);
		}

		#region Private

		/// <summary>
		/// The last string to localize, or the last localized one when there is none.
		/// </summary>
		private PdmDictionaryRevisionString LastString => StringsToLocalize.IsEmpty ? LocalizedStrings.GetLast() : StringsToLocalize.GetLast();

		#endregion
	}
}
