using System;
using System.IO;

using Bitmap = System.Drawing.Bitmap;
using Icon = System.Drawing.Icon;
using Size = System.Drawing.Size;

using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;
using FileStream = System.IO.FileStream;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Document factory kernel interface.
  /// </summary>
  public interface IDocumentFactory 
  {
    /// <summary>
    /// Gets a type of Document that the factory can create.
    /// </summary>
    Type DocumentType { get; }

    /// <summary>
    /// Gets a default displayed type of Document in resources' language.
    /// </summary>
    string FriendlyClassName { get; }

    /// <summary>
    /// Gets auto class name.
    /// </summary>
    string AutoClassName { get; }

    /// <summary>
    /// Gets a default file extension for the document if exists.
    /// </summary>
    string FileExtension { get; }

    /// <summary>
    /// Document needs to be managed by PDM.
    /// </summary>
    bool NeedsPdmManagement { get; }

    /// <summary>
    /// Document is editable (dll has been found and correctly initialized.
    /// </summary>
    bool IsEditable { get; }

    /// <summary>
    /// Returns an icon valid for this document.
    /// </summary>
    /// <param name="inDesiredSize">Desired size for the icon, or Size.Empty for default (16x16) size.</param>
    Icon GetIcon(Size inDesiredSize);

    /// <summary>
    /// Reads document preview bitmap encapsulated in saved file.
    /// </summary>
    /// <param name="inFullName">Document file to read from.</param>
    Bitmap ReadDocumentPreviewBitmap(string inFullName);

    /// <summary>
    /// Creates a new document.
    /// </summary>
    IDocument NewDocument();

    /// <summary>
    /// Loads a document.
    /// </summary>
    /// <param name="inFullName">Document file to read from.</param>
    /// <param name="inReadOnly">Indicates if the document must be opened as read only.</param>
    /// <param name="inPdmClient">PDM client used to open document.</param>
    IDocument LoadDocument(string inFullName, bool inReadOnly, object inPdmClient);

    /// <summary>
    /// Makes a reader to read specified file.
    /// </summary>
    IReader MakeReader(FileStream inFile);

    /// <summary>
    /// Makes a writer to write specified file.
    /// </summary>
    IWriter MakeWriter(FileStream inFile);

    /// <summary>
    /// Reads document references.
    /// </summary>
    DocumentReferenceList ReadDocumentReferences(string inFullName);

    /// <summary>
    /// Copies document with new references.
    /// </summary>
    void CopyDocumentWithNewReferences(string inOriginalFullName, DocumentReferenceList inReferences, string inCopyFullName);

    /// <summary>
    /// Makes a copy of a document.
    /// </summary>
    void MakeViewerDocument(string inOriginalFullName, string inCopyFullName);

    /// <summary>
    /// Gets last used PDM template identifiers.
    /// </summary>
    PdmObjectIdList GetLastUsedTemplateIds();

    /// <summary>
    /// Sets last used PDM template identifiers.
    /// </summary>
    void SetLastUsedTemplateIds(PdmObjectIdList inObjectIds);
  }
}
