/*
 * A list of IDocument that can be created empty, with a given capacity, or holding a single
 * document.
 */
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Provides a list of documents.
  /// </summary>
  public sealed class DocumentList : List<IDocument>
  {
    #region Constructors

    public DocumentList()
    {
    }

    public DocumentList(int inCapacity)
      : base(inCapacity)
    {
    }

    public DocumentList(IDocument inDocument)
      : base(1, inDocument)
    {
    }

    #endregion Constructors
  }
}
