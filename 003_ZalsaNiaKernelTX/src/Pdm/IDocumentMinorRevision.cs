using System;
using System.Collections.Generic;

using Icon = System.Drawing.Icon;
using Size = System.Drawing.Size;
using Version = ZalsaNia.Kernel.SX.Version;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Plm;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Document minor revision in PDM.
  /// </summary>
  public interface IDocumentMinorRevision : IPdmAbstractObject 
  {
    /// <summary>
    /// Document identifier.
    /// </summary>
    string DocumentId { get; }

    /// <summary>
    /// Minor revision identifier.
    /// </summary>
    MinorRevisionId MinorRevisionId { get; }

    /// <summary>
    /// Document item the document minor revision belongs to.
    /// </summary>
    IDocumentItem DocumentItem { get; }

    /// <summary>
    /// Indicates if document minor revision is the last one for its item.
    /// </summary>
    bool IsLastInItem { get; }

    /// <summary>
    /// Document major revision.
    /// </summary>
    IDocumentMajorRevision DocumentMajorRevision { get; }

    /// <summary>
    /// Indicates if document is read only.
    /// </summary>
    bool IsReadOnly { get; }

    /// <summary>
    /// Indicates if document is delivered.
    /// </summary>
    bool IsDelivered { get; }

    /// <summary>
    /// Document.
    /// </summary>
    /// <remarks>
    /// This was previously called 'Document' but it could interfere with the Document property on references.
    /// </remarks>
    IDocument AttachedDocument { get; }

    /// <summary>
    /// Minor revision of analyzed document (used with analyzed only documents, null otherwise).
    /// </summary>
    MinorRevisionId AnalyzedMinorRevisionId { get; }

    /// <summary>
    /// Indicates if minor revision is being imported.
    /// </summary>
    bool IsBeingImported { get; }

    /// <summary>
    /// Indicates if this minor revision has external document references.
    /// </summary>
    bool HasExternalDocumentReferences { get; }

    /// <summary>
    /// Gets external document references.
    /// </summary>
    IEnumerable<IDocumentMinorRevision> ExternalDocumentReferences { get; }

    /// <summary>
    /// Text of major revision.
    /// </summary>
    string MajorRevisionText { get; }

    /// <summary>
    /// Text of minor revision.
    /// </summary>
    string MinorRevisionText { get; }

    /// <summary>
    /// Indicates if document is a member of a synchronization group.
    /// </summary>
    bool IsInSynchronizationGroup { get; }

    /// <summary>
    /// Indicates if document is the parent of synchronization group.
    /// </summary>
    bool IsSynchronizationGroupParent { get; }

    /// <summary>
    /// Opens document.
    /// </summary>
    IDocument OpenDocument();

    /// <summary>
    /// Opens document.
    /// </summary>
    /// <param name="inReadOnly">Open as read only.</param>
    IDocument OpenDocument(bool inReadOnly);

    /// <summary>
    /// Saves modification in PDM db.
    /// </summary>
    /// <param name="inUseProgressBar">Use progress bar.</param>
    /// <param name="inIgnoreAskConfirmationOption">Ignore the /AskConfirmation command line option.</param>
    void Save(bool inUseProgressBar, bool inIgnoreAskConfirmationOption);

    /// <summary>
    /// Read document version.
    /// </summary>
    Version ReadDocumentVersion();

    /// <summary>
    /// Gets file size.
    /// </summary>
    long GetFileSize();

    /// <summary>
    /// Gets file version.
    /// </summary>
    Version GetFileVersion();

    /// <summary>
    /// Gets file full name.
    /// </summary>
    string GetFileFullName();

    /// <summary>
    /// Ensures the document file is available.
    /// </summary>
    string EnsureFileIsAvailable();

    /// <summary>
    /// Indicates if this minor revision references a target document item.
    /// </summary>
    /// <param name="inTargetItem">Target document item.</param>
    /// <param name="outReferenceType">Reference type.</param>
    /// <param name="outUser">Indicates if reference is a user one.</param>
    bool HasDocumentReference(IDocumentItem inTargetItem, out PdmDocumentReferenceType outReferenceType, out bool outUser);

    /// <summary>
    /// Sets minor revision texts.
    /// </summary>
    /// <param name="inMajorRevisionText">Major revision text.</param>
    /// <param name="inMinorRevisionText">Minor revision text.</param>
    void SetMinorRevisionTexts(string inMajorRevisionText, string inMinorRevisionText);

    /// <summary>
    /// Gets a dynamically localized string for a property definition.
    /// </summary>
    /// <param name="inPropertyDefinition">Property definition.</param>
    string GetDynamicallyLocalizedString(IPdmPropertyDefinition inPropertyDefinition);

    /// <summary>
    /// Checks if this minor revision has been published to PLM.
    /// </summary>
    /// <param name="inPlmName">Plm system name.</param>
    bool IsPublishedToPlm(PlmName inPlmName);

    /// <summary>
    /// Gets classifyings.
    /// </summary>
    DocumentClassifyingList GetClassifyings();

    /// <summary>
    /// Gets document properties.
    /// </summary>
    void GetDocumentProperties(UniversalPropertyList outProperties);

    /// <summary>
    /// Sets document properties.
    /// </summary>
    void SetDocumentProperties(UniversalPropertyList inProperties);

    /// <summary>
    /// Adds an external document reference.
    /// </summary>
    /// <param name="inTargetRevision">Target minor revision.</param>
    /// <param name="inReferenceType">Reference type.</param>
    /// <param name="inUser">Indicates if reference is a user one.</param>
    void AddExternalDocumentReference(IDocumentMinorRevision inTargetRevision, PdmDocumentReferenceType inReferenceType, bool inUser);

    /// <summary>
    /// Removes an external document reference.
    /// </summary>
    /// <param name="inTargetRevision">Target minor revision.</param>
    void RemoveExternalDocumentReference(IDocumentMinorRevision inTargetRevision);

    /// <summary>
    /// Gets last checkin info.
    /// </summary>
    void GetLastCheckInInfo(out string outUserAccountId, out DateTimeWithFormat outDateTime, out string outComment);
  }
}
