using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Identifiers for explicit properties.
  /// </summary>
  public enum ExplicitPropertyId
  {
    /// <summary>
    /// Id for document type property definition.
    /// </summary>
    DocumentType = 0,

    /// <summary>
    /// Id for generic property definition.
    /// </summary>
    FamilyItemKey = 1
  }
}
