using System;

using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Types that viewer can show.
  /// </summary>
  public enum ViewerDocumentType : short
  {
    /// <summary>
    /// Unknown document type.
    /// </summary>
    Unknown = -1,

    /// <summary>
    /// No document, nothing to show.
    /// </summary>
    None = 0,

    /// <summary>
    /// Part.
    /// </summary>
    Part = 1,

    /// <summary>
    /// Assembly.
    /// </summary>
    Assembly = 2,

    /// <summary>
    /// Drawing layout.
    /// </summary>
    BOM = 3,

    /// <summary>
    /// Draft.
    /// </summary>
    Draft = 4,

    /// <summary>
    /// Set of drafts with their own axonometric view.
    /// </summary>
    DraftBundle = 5,

    /// <summary>
    /// Mold.
    /// </summary>
    Mold = 6,

    /// <summary>
    /// Mold split blocks.
    /// </summary>
    SplitBlocks = 7,

    /// <summary>
    /// Mold electrodes.
    /// </summary>
    Electrodes = 8,

    /// <summary>
    /// Machining.
    /// </summary>
    Progress = 9,

    /// <summary>
    /// End rolling.
    /// </summary>
    Strip = 10,

    /// <summary>
    /// Mill turn.
    /// </summary>
    MillTurn = 11,

    /// <summary>
    /// A document of the CAD the viewer shows, of no type above.
    /// </summary>
    CadDocument = 12,
    
    /// <summary>
    /// Names other code uses for the same values.
    /// </summary>
    Undefined = Unknown,
    NotAViewerDocument = None
  }
}
