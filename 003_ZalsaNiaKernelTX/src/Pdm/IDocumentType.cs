using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Document type in PDM.
  /// </summary>
  public interface IDocumentType : IPdmObject
  {
    /// <summary>
    /// File extension.
    /// </summary>
    string FileExtension { get; }

    /// <summary>
    /// Local name.
    /// </summary>
    string LocalizedName { get; }

    /// <summary>
    /// Indicates if document is from ZalsaNia.
    /// </summary>
    bool IsZalsaNia { get; }
  }
}
