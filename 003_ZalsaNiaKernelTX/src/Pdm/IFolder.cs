namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Folder in PDM.
  /// </summary>
  public interface IFolder : IItem 
  {
    /// <summary>
    /// Indicates if the folder is the favorites folder.
    /// </summary>
    bool IsFavoritesFolder { get; }

    /// <summary>
    /// Indicates if the folder is the suggested favorites folder.
    /// </summary>
    bool IsDefaultFavoritesFolder { get; }

    /// <summary>
    /// Indicates if the folder is the templates folder.
    /// </summary>
    bool IsTemplatesFolder { get; }

    /// <summary>
    /// Indicates if the folder is the suggested templates folder.
    /// </summary>
    bool IsDefaultTemplatesFolder { get; }

    /// <summary>
    /// Indicates if the folder is the recycle bin.
    /// </summary>
    bool IsRecycleBinFolder { get; }
  }
}
