namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Internal library in PDM.
  /// </summary>
  public interface IInternalLibrary : IProject, IDocumentItem 
  {
    /// <summary>
    /// Forced read-only flag.
    /// </summary>
    bool? ForcedReadOnly { get; set; }
    
    /// <summary>
    /// Update read only flag.
    /// </summary>
    void UpdateIsReadOnly(bool inReadOnly);
  }
}
