using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Documents
{
	/// <summary>
	/// Starts the documents and holds the user's options on them (kept in the configuration).
	/// </summary>
	public static class Session
	{
		/// <summary>
		/// Gets or sets whether a saved file is read again to compare its checksum.
		/// </summary>
		public static bool ChecksSavedFileIntegrity { get; set; }
		/// <summary>
		/// Gets or sets whether a document opened for the store is read completely at once.
		/// </summary>
		public static bool CompletesReadingOpenedDocuments { get; set; }
		/// <summary>
		/// Gets or sets whether new elements are named automatically in English rather than in the user's language.
		/// </summary>
		public static bool UsesEnglishForNewElementsAutoNames { get; set; }
		/// <summary>
		/// Gets or sets whether updates may not heal a model.
		/// </summary>
		public static bool IsUpdateHealingForbidden { get; set; }
		/// <summary>
		/// Gets or sets whether updates may not be tolerant.
		/// </summary>
		public static bool IsUpdateTolerantForbidden { get; set; }
		/// <summary>
		/// Gets or sets whether the edits of a document may be undone once its editing has ended.
		/// </summary>
		public static bool AcceptsUndoWhenEditingEnded { get; set; }

		/// <summary>
		/// Starts the documents: reads the options, starts the store, declares the enumeration of
		/// the standards and makes the universal property definitions.
		/// </summary>
		internal static void Start()
		{
			ChecksSavedFileIntegrity = Config.GetBoolValue(typeof(Session), "ChecksSavedFileIntegrity", false);
			CompletesReadingOpenedDocuments = Config.GetBoolValue(typeof(Session), "CompletesReadingOpenedDocuments", true);
			UsesEnglishForNewElementsAutoNames = Config.GetBoolValue(typeof(Session), "UsesEnglishForNewElementsAutoNames", false);
			IsUpdateHealingForbidden = Config.GetBoolValue(typeof(Session), "IsUpdateHealingForbidden", false);
			IsUpdateTolerantForbidden = Config.GetBoolValue(typeof(Session), "IsUpdateTolerantForbidden", false);
			AcceptsUndoWhenEditingEnded = Config.GetBoolValue(typeof(Session), "AcceptsUndoWhenEditingEnded", false);
			DocumentStore.StartSession();
			// UniversalPropertyDefinitions looks the standards up without declaring them.
			if (EnumerationPropertyType.SearchEnumerationType(typeof(StandardType).GUID) == null)
			{
				EnumerationPropertyType.DeclareEnumerationType(typeof(StandardType), false);
			}
			UniversalPropertyDefinitions.StartSession();
		}
	}
}
