using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Supported naming convention types.
  /// </summary>
  public enum NamingConventionTypes
  {
    /// <summary>
    /// File name without extension.
    /// </summary>
    Name = 0,

    /// <summary>
    /// File name without extension plus major revision.
    /// </summary>
    NameMajor = 1,

    /// <summary>
    /// File name without extension plus major and minor revision.
    /// </summary>
    NameMajorMinor = 2,

    /// <summary>
    /// Description.
    /// </summary>
    Description = 3,

    /// <summary>
    /// Description plus major revision.
    /// </summary>
    DescriptionMajor = 4,

    /// <summary>
    /// Description plus major and minor revision.
    /// </summary>
    DescriptionMajorMinor = 5,

    /// <summary>
    /// Part number.
    /// </summary>
    PartNumber = 6,

    /// <summary>
    /// Part number plus major revision.
    /// </summary>
    PartNumberMajor = 7,

    /// <summary>
    /// Part number plus major and minor revision.
    /// </summary>
    PartNumberMajorMinor = 8,

    /// <summary>
    /// Comment.
    /// </summary>
    Comment = 9,

    /// <summary>
    /// Comment plus major revision.
    /// </summary>
    CommentMajor = 10,

    /// <summary>
    /// Comment plus major and minor revision.
    /// </summary>
    CommentMajorMinor = 11,

    /// <summary>
    /// Names other code uses for the name alone, with the major revision, with both revisions.
    /// </summary>
    None = Name,
    WithMajorRevision = NameMajor,
    WithMajorAndMinorRevision = NameMajorMinor
  }
}
