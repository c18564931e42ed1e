using System.Collections.Generic;

using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Document exporter kernel interface.
  /// </summary>
  public interface IDocumentExporter 
  {
    /// <summary>
    /// File type name.
    /// </summary>
    string FileTypeName { get; }

    /// <summary>
    /// All file extensions.
    /// </summary>
    string[] FileExtensions { get; }

    /// <summary>
    /// Returns a value indicating if a document can be exported to a file extension.
    /// </summary>
    /// <param name="inExtension">File extension.</param>
    bool CanExportExtension(string inExtension);

    /// <summary>
    /// Returns a value indicating if a document can be exported.
    /// </summary>
    /// <param name="inDocument">Document to export.</param>
    bool CanExportDocument(IDocument inDocument);

    /// <summary>
    /// Checks validity of exporter when concurrent exporting threads are possible.
    /// It is necessary because a document's dependencies could be written simultaneously while exporting the document's data
    /// (e.g. because of the flattening of generic instances of explicit families).
    /// </summary>
    bool IsValid();

    /// <summary>
    /// Gets exporter options.
    /// </summary>
    /// <param name="outOptions">Exporter options</param>
    void GetOptions(Dictionary<string, string> outOptions);

    /// <summary>
    /// Sets exporter options.
    /// </summary>
    /// <param name="inOptions">Exporter options</param>
    void SetOptions(Dictionary<string, string> inOptions);

    /// <summary>
    /// Exports document to a given file.
    /// </summary>
    /// <param name="inDocument">Document to export.</param>
    /// <param name="inFullName">Export file name.</param>
    /// <param name="inDocOptions">Export document options.</param>
    void Export(IDocument inDocument, string inFullName, IDocumentExportOptions inDocOptions);

    /// <summary>
    /// Writes a document to a file with export options.
    /// </summary>
    /// <param name="inDocument">Document to export.</param>
    /// <param name="inFullName">Save file name.</param>
    /// <param name="inOptions">User export options.</param>
    void ExportWithOptions(IDocument inDocument, string inFullName, Dictionary<string, string> inOptions);
  }
}
