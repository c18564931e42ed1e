using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Elements
{
  /// <summary>
  /// Element kernel interface.
  /// </summary>
  public interface IElement
  {
    /// <summary>
    /// Document containing the element.
    /// </summary>
    IDocument Document { get; }

    /// <summary>
    /// Identifier of the element in the document.
    /// </summary>
    int Id { get; }
  }
}
