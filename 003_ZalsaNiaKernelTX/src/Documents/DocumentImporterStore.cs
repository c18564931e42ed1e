using System.Collections.Generic;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Stores all document importers.
  /// </summary>
  /// <remarks>
  /// This class is declared static so that it is the same for all zalsania threads.
  /// </remarks>
  public static class DocumentImporterStore
  {
    #region Queries

    /// <summary>
    /// Gets the number of document importers in the store.
    /// </summary>
    public static int ImporterCount { get { return storeImporters.Count; } }

    /// <summary>
    /// Gets the document importers in the store.
    /// </summary>
    public static IEnumerable<IDocumentImporter> Importers
    {
      get
      {
        // Iterates lazily over the live list, so adding an importer while a caller is still
        // enumerating affects that enumeration.
        foreach (IDocumentImporter importer in storeImporters)
        {
          yield return importer;
        }
      }
    }

    /// <summary>
    /// Returns the document importer at the given index
    /// </summary>
    public static IDocumentImporter GetImporter(int inIx)
    {
      // The index must lie between zero and ImporterCount minus one.
      return storeImporters[inIx];
    }

    #endregion Queries

    #region Commands

    /// <summary>
    /// Adds a document importer to the store.
    /// </summary>
    /// <remarks>
    /// The importer must support document files with an unique file extension.
    /// </remarks>
    public static void AddImporter(IDocumentImporter inImporter)
    {
      // Nothing is checked here: duplicate importers and shared extensions are accepted.
      storeImporters.Add(inImporter);
    }
    #endregion Commands

    #region Helpers
    /// <summary>
    /// Returns every valid importer for the extension, comparing without case; the result is empty,
    /// never null, when none match.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Collections.Generic.List<IDocumentImporter> SearchImporter(string inExtension)
    {
      ZalsaNia.Kernel.SX.Collections.Generic.List<IDocumentImporter> results = new ZalsaNia.Kernel.SX.Collections.Generic.List<IDocumentImporter>();
      foreach (var importer in storeImporters)
      {
        // An importer listing the same extension twice in different case is added twice.
        foreach (var extension in importer.FileExtensions)
        {
          if (string.Compare(extension, inExtension, true) == 0)
          {
            // Importers that report themselves invalid are skipped but stay in the store.
            if (importer.IsValid())
              results.Add(importer);
          }
        }
      }
      return results;
    }
    #endregion

    #region Fields

    static ZalsaNia.Kernel.SX.Collections.Generic.List<IDocumentImporter> storeImporters = new ZalsaNia.Kernel.SX.Collections.Generic.List<IDocumentImporter>();

    #endregion Fields
  }
}
