using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Families;

namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Interface of an instance document item.
  /// </summary>
  public interface IInstanceDocumentItem : IDocumentItem 
  {
    /// <summary>
    /// Indicates if instance is automatically referenced by a family.
    /// </summary>
    bool IsInstanceAutomatic { get; }

    /// <summary>
    /// Indicates if instance is private.
    /// </summary>
    bool IsInstancePrivate { get; }

    /// <summary>
    /// Indicates if instance is explicit.
    /// </summary>
    bool IsInstanceExplicit { get; }

    /// <summary>
    /// Indicates if instance does not match a code but a family generic code.
    /// </summary>
    bool IsSubInstance { get; }

    /// <summary>
    /// Indicates if instance does not match a code but a family generic code and
    /// instance is not automatically referenced by a family.
    /// </summary>
    bool IsInstanceGenericAndNotAutomatic { get; }

    /// <summary>
    /// Indicates if instance is instance that belongs to a non family document item.
    /// </summary>
    bool IsWithoutFamilyInstance { get; }

    /// <summary>
    /// Gets instance document signature.
    /// </summary>
    DocumentInstanceSignature GetDocumentInstanceSignature();

    /// <summary>
    /// Sets explicit signature raw, i.e. without any check.
    /// </summary>
    /// <param name="inGenericObjectId">Generic object identifier.</param>
    /// <param name="inItemSignature">Item signature.</param>
    void SetExplicitSignature(PdmObjectId inGenericObjectId, DocumentInstanceSignature inItemSignature);

    /// <summary>
    /// Gets explicit signature generic object identifier.
    /// </summary>
    PdmObjectId GetExplicitSignatureGenericObjectId();

    /// <summary>
    /// Indicates if a new minor revision needs to be created for this instance.
    /// </summary>
    bool NeedsLastMinorRevisionCreation(short inMajorRevisionIndex);

    /// <summary>
    /// Creates last minor revision of instance.
    /// </summary>
    IDocument CreateLastMinorRevision(short inMajorRevisionIndex);
  }
}
