using System;

using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Families;

namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Interface of a PDM family document.
  /// </summary>
  public interface IFamilyDocumentItem : IDocumentItem 
  {
    /// <summary>
    /// Indicates if this family document is explicit.
    /// </summary>
    bool IsExplicit { get; }

    /// <summary>
    /// Search explicit instance document item.
    /// </summary>
    /// <param name="inInstanceSignature">Instance signature.</param>
    IInstanceDocumentItem SearchExplicitInstance(DocumentInstanceSignature inInstanceSignature);

    /// <summary>
    /// Add explicit instance documents item.
    /// </summary>
    /// <param name="inInstanceSignature">Document instance signature.</param>
    /// <param name="inInstanceDocuments">Instance documents.</param>
    IInstanceDocumentItem AddExplicitInstances(DocumentInstanceSignature inInstanceSignature,
                                               DocumentList inInstanceDocuments);

    /// <summary>
    /// Insert explicit instances item.
    /// </summary>
    /// <param name="inInstanceSignature">Instance signature.</param>
    /// <param name="inInstanceDocuments">Instance documents.</param>
    /// <param name="inIx">Index.</param>
    IInstanceDocumentItem InsertExplicitInstances(DocumentInstanceSignature inInstanceSignature,
                                                  DocumentList inInstanceDocuments,
                                                  int inIx);
  }
}
