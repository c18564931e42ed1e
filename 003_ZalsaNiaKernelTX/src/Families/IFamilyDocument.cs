using System;

using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Undo;

namespace ZalsaNia.Kernel.TX.Families
{
  /// <summary>
  /// Interface of a family document.
  /// </summary>
  public interface IFamilyDocument : IDocument 
  {
    /// <summary>
    /// Indicates if this document has a class table document attached.
    /// </summary>
    bool HasCatalog { get; }

    /// <summary>
    /// Indicates if this document has a driver document attached.
    /// </summary>
    bool HasDriver { get; }

    /// <summary>
    /// Instance file extension corresponding to the family.
    /// </summary>
    string InstanceFileExtension { get; }

    /// <summary>
    /// Gets or sets generic document.
    /// </summary>
    IDocument GenericDocument { get; set; }

    /// <summary>
    /// PDM document id of generic document at time of family creation. This property is only for family document item. Do not use for instance.
    /// </summary>
    string GenericPdmDocumentId { get; }

    /// <summary>
    /// Gets the number of sub-instance documents.
    /// </summary>
    int SubInstanceCount { get; }

    /// <summary>
    /// Gets or sets a value indicating if family explicit mode is activated.
    /// </summary>
    bool IsExplicit { get; set; }

    /// <summary>
    /// Gets all instance codes.
    /// </summary>
    /// <param name="outCodes">Instance codes.</param>
    void GetCodes(StringList outCodes);

    /// <summary>
    /// Gets all instance codes.
    /// </summary>
    /// <param name="outCodes">Instance codes.</param>
    /// <param name="outModificationIds">Modification identifiers for each code.</param>
    void GetCodes(StringList outCodes, IntList outModificationIds);

    /// <summary>
    /// Gets modification identifier for an instance code.
    /// </summary>
    /// <param name="inCode">Instance code.</param>
    int GetInstanceCodeModificationId(string inCode);

    /// <summary>
    /// Creates default family instances.
    /// </summary>
    InstanceDocumentsDictionary MakeDefaultInstances();

    /// <summary>
    /// Creates  family instances.
    /// </summary>
    /// <param name="inInstanceDocumentIds">Instance document identifiers.</param>
    /// <param name="inUndoManager">Undo manager.</param>
    /// <param name="ioSignature">Instance signature.</param>
    InstanceDocumentsDictionary CreateInstances(InstanceIdsDictionary inInstanceDocumentIds,
        UndoManager inUndoManager,
        DocumentInstanceSignature ioSignature);

    /// <summary>
    /// Updates family instances.
    /// </summary>
    /// <param name="inSignature">Instances signature</param>
    /// <param name="ioInstanceDocuments">Instance documents.</param>
    /// <param name="outErrorMessage">Error message.</param>
    bool UpdateInstances(DocumentInstanceSignature inSignature,
      InstanceDocumentsDictionary ioInstanceDocuments,
      out string outErrorMessage);

    /// <summary>
    /// Gets generic documents.
    /// </summary>
    GenericDocumentsDictionary GetGenericDocuments();

    /// <summary>
    /// Gets instance documents.
    /// </summary>
    /// <param name="inMainInstanceDocument">Main instance document.</param>
    InstanceDocumentsDictionary GetInstanceDocuments(IDocument inMainInstanceDocument);

    /// <summary>
    /// Declare a new explicit instance.
    /// </summary>
    /// <param name="inInstanceSignature">New explicit instance signature.</param>
    void DeclareExplicitInstancesSignature(DocumentInstanceSignature inInstanceSignature);

    /// <summary>
    /// Inserts an explicit instances signature at a given position.
    /// </summary>
    /// <param name="inInstanceSignature">Explicit instances signature.</param>
    /// <param name="inIx">Index.</param>
    void InsertExplicitInstanceSignature(DocumentInstanceSignature inInstanceSignature, int inIx);

    /// <summary>
    /// Clones documents.
    /// </summary>
    DocumentList CloneDocuments(DocumentList inDocuments);

    /// <summary>
    /// Validates an instance signature.
    /// </summary>
    bool IsValidInstanceSignature(
        DocumentInstanceSignature inInstanceSignature,
        bool inIsStrict,
        out string outErrorMessage);
  }
}
