namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Node item in the PDM.
  /// </summary>
  public interface IItem : INodeObject 
  {
    /// <summary>
    /// Gets last minor revision identifier.
    /// </summary>
    MinorRevisionId GetLastMinorRevisionId();
    
    /// <summary>
    /// Checks a user license for this item is valid.
    /// </summary>
    /// <param name="outLicenseProvider">Provider name.</param>
    /// <param name="outModuleName">Module name.</param>
    bool IsUserLicenseValid(out string outLicenseProvider, out string outModuleName);
    
    /// <summary>
    /// Checks a contributor license for this item is valid.
    /// </summary>
    /// <param name="outLicenseProvider">Provider name.</param>
    /// <param name="outModuleName">Module name.</param>
    bool IsContributorLicenseValid(out string outLicenseProvider, out string outModuleName);
  }
}
