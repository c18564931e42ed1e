using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Provides a list of document references.
  /// </summary>
  public sealed class DocumentReferenceList : List<IDocumentReference>
  {
    #region Constructors

    public DocumentReferenceList()
    {
    }

    public DocumentReferenceList(int inCapacity)
      : base(inCapacity)
    {
    }

    public DocumentReferenceList(IReader inReader, IDocument inDocument)
      : base(inReader, inDocument)
    {
    }

    /// <summary>
    /// Each reference is cloned against the new owner document, so the copy shares no reference
    /// object with the original.
    /// </summary>
    public DocumentReferenceList(DocumentReferenceList inOriginal, IDocument inDocument)
      : base(inOriginal.Count)
    {
      foreach (IDocumentReference reference in inOriginal)
      {
        Add(reference.Clone(inDocument));
      }
    }

    #endregion Constructors

    #region Queries

    /// <summary>
    /// Returns the index of the last reference targeting the given document, or -1 if there is none.
    /// </summary>
    public int IndexOf(IDocument inDocument)
    {
      // Scans from the end, so the last matching index is returned when several references target
      // the same document.
      for (int ix = Count - 1; ix >= 0; ix--)
      {
        // Compares by identity, not by equality, so an equal but distinct document does not match.
        if (ReferenceEquals(this[ix].Target, inDocument))
          return ix;
      }

      return -1;
    }

    #endregion Queries
  }
}
