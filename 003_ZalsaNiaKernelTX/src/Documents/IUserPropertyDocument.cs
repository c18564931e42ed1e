using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// User property document kernel interface.
  /// </summary>
  public interface IUserPropertyDocument : IDocument
  {
    /// <summary>
    /// Gets the localized property domain name of current document.
    /// </summary>
    string LocalizedDomainName { get; }

    /// <summary>
    /// Gets the property type of current document.
    /// </summary>
    PropertyType PropertyType { get; }
  }
}
