using System.Collections.Generic;

using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Document importer kernel interface.
  /// </summary>
  public interface IDocumentImporter 
  {
    /// <summary>
    /// File type name.
    /// </summary>
    string FileTypeName { get; }

    /// <summary>
    /// File extensions.
    /// </summary>
    string[] FileExtensions { get; }

    /// <summary>
    /// Determines if a document can be included in the current document.
    /// </summary>
    /// <param name="inDocument">Document test.</param>
    bool CanInclude(IDocument inDocument);

    /// <summary>
    /// Determines if libraries can be imported with the specified format.
    /// </summary>
    bool CanImportLibrary();

    /// <summary>
    /// Checks validity of importer when concurrent importing threads are possible.
    /// It is necessary because a library import can require a simultaneous write of the database.
    /// </summary>
    bool IsValid();

    /// <summary>
    /// Gets importer options.
    /// </summary>
    /// <param name="outOptions">Importer options</param>
    void GetOptions(Dictionary<string, string> outOptions);

    /// <summary>
    /// Sets importer options.
    /// </summary>
    /// <param name="inOptions">Importer options</param>
    void SetOptions(Dictionary<string, string> inOptions);

    /// <summary>
    /// Imports object(s) from a specified file format to document.
    /// Document that are in the document's dependencie tree and in the directory are also imported.
    /// </summary>
    /// <param name="inFullName">Full file path.</param>
    /// <param name="inPdmContainer">PDM container to import document to.</param>
    /// <param name="inSaveDocuments">Determines if the documents should be saved.</param>
    /// <param name="inOptions">User import options.</param>
    /// <param name="outLog">A string containing information on imported documents.</param>
    /// <param name="outBadDocuments">A list of documents that were not imported.</param>
    DocumentList Import(
        string inFullName,
        INodeObject inPdmContainer,
        bool inSaveDocuments,
        Dictionary<string, string> inOptions,
        StringList outLog,
        DocumentList outBadDocuments);

    /// <summary>
    /// Includes a document from the file given in argument to the current.
    /// </summary>
    /// <param name="inFullName">Path and name of the file including extension.</param>
    /// <param name="inDocument">Document to include in.</param>
    /// <param name="inOptions">Include options.</param>
    /// <param name="outLog">A string containing information on imported documents.</param>
    /// <param name="outBadDocuments">A list of documents that were not imported.</param>
    DocumentList Include(
        string inFullName,
        IDocument inDocument,
        Dictionary<string, string> inOptions,
        StringList outLog,
        DocumentList outBadDocuments);

    /// <summary>
    /// Imports a vendor library. Requires CanImportLibrary() to return true
    /// </summary>
    /// <param name="inFolderName">Folder containing the library</param>
    void ImportLibrary(string inFolderName);
  }
}
