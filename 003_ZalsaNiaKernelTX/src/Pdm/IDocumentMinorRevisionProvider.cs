namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Interface for PDM objects that are associated with a specific minor revision.
  /// </summary>
  public interface IDocumentMinorRevisionProvider 
  {
    /// <summary>
    /// Minor revision identifier.
    /// </summary>
    MinorRevisionId MinorRevisionId { get; }
  }
}
