using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Document item in the PDM.
  /// </summary>
  public interface IDocumentItem : IItem
  {
    /// <summary>
    /// File extension.
    /// </summary>
    string FileExtension { get; }

    /// <summary>
    /// Indicates if document is external.
    /// </summary>
    bool IsExternal { get; }

    /// <summary>
    /// Indicates if document is temporary.
    /// </summary>
    bool IsTemporary { get; }

    /// <summary>
    /// Indicates if document is a template.
    /// </summary>
    bool IsTemplate { get; }

    /// <summary>
    /// Indicates if document is analyzed only.
    /// </summary>
    bool IsAnalyzedOnly { get; }

    /// <summary>
    /// Gets/Sets a value indicating if the document is editable by a slave copy.
    /// </summary>
    bool IsSlaveEditable { get; set; }

    /// <summary>
    /// Indicates if document is editable.
    /// </summary>
    /// <param name="outMotive">Motive why document is not editable.</param>
    bool IsEditable(out string outMotive);

    /// <summary>
    /// Opens document at its last valid minor revision.
    /// </summary>
    IDocument OpenLastValidMinorRevisionDocument();

    /// <summary>
    /// Saves modification in PDM db.
    /// </summary>
    void Save();

    /// <summary>
    /// Checks in a document item.
    /// </summary>
    void CheckIn();

    /// <summary>
    /// Deletes document.
    /// </summary>
    void Delete();

    /// <summary>
    /// Purge document item.
    /// </summary>
    void Purge();

    /// <summary>
    /// Validates last minor revision.
    /// </summary>
    void Validate();

    /// <summary>
    /// Notifies document modification and raises document modifying event.
    /// </summary>
    void NotifyModification();

    /// <summary>
    /// Rename a document item.
    /// </summary>
    /// <param name="inNewName">New name.</param>
    void Rename(LocalizableString inNewName);

    /// <summary>
    /// Undo check out.
    /// </summary>
    void UndoCheckOut();

    /// <summary>
    /// Gets last validated minor revision.
    /// </summary>
    IDocumentMinorRevision GetLastValidatedMinorRevision();

    /// <summary>
    /// Gets last validated major revision.
    /// </summary>
    IDocumentMajorRevision GetLastValidatedMajorRevision();

    /// <summary>
    /// Gets last valid minor revision.
    /// </summary>
    IDocumentMinorRevision GetLastValidMinorRevision();

    /// <summary>
    /// Gets last valid major revision.
    /// </summary>
    IDocumentMajorRevision GetLastValidMajorRevision();

    /// <summary>
    /// Gets all major revisions.
    /// </summary>
    List<MajorRevisionId> GetAllMajorRevisionIds();

    /// <summary>
    /// Gets all major revisions.
    /// </summary>
    List<IDocumentMajorRevision> GetMajorRevisions();

    /// <summary>
    /// Creates a minor revision from a document.
    /// </summary>
    /// <param name="inDocument">Document to create the minor revision from.</param>
    void CreateMinorRevisionFromDocument(IDocument inDocument);
  }
}
