using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Are the available options in the project explorer.</summary>
	[Serializable]
	[Flags]
	public enum ProjectExplorerOption
	{
		/// <summary>No option in the dialog box.</summary>
		None = 0,

		/// <summary>Show only folder in the tree.</summary>
		ShowsOnlyFolders = 0x1,

		/// <summary>Show templates in browser.</summary>
		ShowsTemplatesFolder = 0x2,

		/// <summary>Show favorites in browser.</summary>
		ShowsFavoritesFolder = 0x4,

		/// <summary>Can select multiple objects.</summary>
		AllowsMultipleSelections = 0x8,

		/// <summary>Show recycle bin in browser.</summary>
		ShowsRecycleBinFolder = 0x10,

		/// <summary>Show only document in browser.</summary>
		SelectOnlyDocuments = 0x20,

		/// <summary>Shows documents and folders, only a document can be chosen.</summary>
		DocumentsAndFolders = 0x40,

		/// <summary>The explorer is opened to edit a choice.</summary>
		EditMode = 0x80,

		/// <summary>All documents are shown expanded when the explorer opens.</summary>
		AllDocumentsInitiallyExpanded = 0x100,

		/// <summary>Names other code uses for the same options.</summary>
		SingleFolderSelection = ShowsOnlyFolders,
		MultipleNodeObjectSelection = AllowsMultipleSelections,
		DocumentItem = SelectOnlyDocuments
	}
}
