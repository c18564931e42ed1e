using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// State of document in its editing context.
  /// </summary>
  public enum EditingContextDocumentState : byte
  {
    /// <summary>
    /// None state. Means no editing context info for this document.
    /// </summary>
    None = 0,

    /// <summary>
    /// Document is opened but does not appear in any viewer.
    /// </summary>
    NotVisible = 1,

    /// <summary>
    /// Document is opened and appears in at least one viewer.
    /// </summary>
    Visible = 2,

    /// <summary>
    /// Document is the active one.
    /// </summary>
    Active = 3
  }
}
