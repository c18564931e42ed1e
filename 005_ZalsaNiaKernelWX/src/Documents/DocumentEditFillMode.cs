namespace ZalsaNia.Kernel.WX.Documents
{
	/// <summary>
	/// Where a document edit takes the documents it offers.
	/// </summary>
	public enum DocumentEditFillMode
	{
		/// <summary>The open documents that are shown.</summary>
		VisibleDocuments,

		/// <summary>Every open document.</summary>
		StoreDocuments,

		/// <summary>The documents of the current project of the vault.</summary>
		CurrentProject,

		/// <summary>The documents of the current project and of the projects it references.</summary>
		CurrentProjectAndReferenced,

		/// <summary>The documents of every project of the vault.</summary>
		AllProjects,

		/// <summary>The documents the caller gives.</summary>
		Custom
	}
}
