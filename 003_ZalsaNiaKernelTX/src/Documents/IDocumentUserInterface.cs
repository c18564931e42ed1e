using System;

using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Document root representation kernel interface.
  /// </summary>
  public interface IDocumentUserInterface : IWritable
  {
    /// <summary>
    /// Document.
    /// </summary>
    IDocument Document { get; }

    /// <summary>
    /// Gets a value indicating if a document is visible or not.
    /// </summary>
    bool IsVisible { get; }

    /// <summary>
    /// Gets a type of command use to position document from an other one.
    /// </summary>
    System.Type PositionFromFrameCommandType { get; }

    /// <summary>
    /// Clones document user interface.
    /// </summary>
    IDocumentUserInterface Clone(IDocument inDocument);

    /// <summary>
    /// Sets the document's graphic data as not up to date.
    /// </summary>
    void InvalidateGraphics();

    /// <summary>
    /// Sets the document's graphic data as not up to date.
    /// </summary>
    /// <param name="inEarlyRefresh">Very early refresh required.</param>
    void InvalidateGraphics(bool inEarlyRefresh);

    /// <summary>
    /// Ensures the document's graphic data is up to date.
    /// </summary>
    void RefreshGraphics();

    /// <summary>
    /// Suspends the drawing of the graphic data.
    /// </summary>
    void SuspendGraphics();

    /// <summary>
    /// Restarts the drawing of the graphic data.
    /// </summary>
    void RestartGraphics();

    /// <summary>
    /// Sets the document's data as not up to date.
    /// </summary>
    void InvalidateData();

    /// <summary>
    /// Clears the other selections.
    /// </summary>
    void ClearAllSelections();
  }
}
