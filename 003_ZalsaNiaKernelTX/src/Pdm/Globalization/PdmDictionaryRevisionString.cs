namespace ZalsaNia.Kernel.TX.Pdm.Globalization
{
	/// <summary>
	/// Represents the string of a key of a dictionary at a minor revision, with what the record tells of it.
	/// </summary>
	public sealed class PdmDictionaryRevisionString
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public PdmDictionaryRevisionString(short inMinorRevisionIndex, bool inIsInDynamicDictionary, bool inIsInPropertyTable, bool inIsParametrized, string inContextString, bool inIsObsolete, MinorRevisionId inTemplateMinorRevisionId, string inString)
		{
			MinorRevisionIndex = inMinorRevisionIndex;
			IsInDynamicDictionary = inIsInDynamicDictionary;
			IsInPropertyTable = inIsInPropertyTable;
			IsParametrized = inIsParametrized;
			ContextString = inContextString;
			IsObsolete = inIsObsolete;
			TemplateMinorRevisionId = inTemplateMinorRevisionId;
			String = inString;
		}

		public short MinorRevisionIndex { get; }
		public bool IsInDynamicDictionary { get; }
		public bool IsInPropertyTable { get; }
		public bool IsParametrized { get; }
		public string ContextString { get; }
		public bool IsObsolete { get; }
		public MinorRevisionId TemplateMinorRevisionId { get; }
		public string String { get; }
	}
}
