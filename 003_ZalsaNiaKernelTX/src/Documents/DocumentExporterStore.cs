using System.Collections.Generic;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Stores all document exporters.
  /// </summary>
  /// <remarks>
  /// This class is declared static so that it is the same for all zalsania threads.
  /// </remarks>
  public static class DocumentExporterStore
  {
    #region Queries

    /// <summary>
    /// Gets the document exporters in the store.
    /// </summary>
    public static IEnumerable<IDocumentExporter> Exporters
    {
      get
      {
        foreach (IDocumentExporter exporter in storeExporters)
        {
          yield return exporter;
        }
      }
    }

    /// <summary>
    /// Gets or sets how the name of an exported file is made from its document.
    /// </summary>
    public static NamingConventionTypes NamingConvention { get; set; }

    #endregion Queries

    #region Commands

    /// <summary>
    /// Adds a document exporter to the store.
    /// </summary>
    public static void AddExporter(IDocumentExporter inExporter)
    {
      storeExporters.Add(inExporter);
    }

    #endregion Commands

    #region Fields

    static ZalsaNia.Kernel.SX.Collections.Generic.List<IDocumentExporter> storeExporters = new ZalsaNia.Kernel.SX.Collections.Generic.List<IDocumentExporter>();

    #endregion Fields
  }
}
