using System.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
  /// <summary>
  /// Provides data for the <see cref="HierarchicalList.DrawItem"/> event.
  /// </summary>
  public sealed class ItemTextStyleEventArgs : ItemEventArgs
  {
    #region Attributes

    /// <summary>
    /// Text color of the item.
    /// </summary>
    public Color Color;

    /// <summary>
    /// Text font style of the item.
    /// </summary>
    public FontStyle FontStyle;

    #endregion
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ItemTextStyleEventArgs"/> class.
    /// </summary>
    /// <param name="inIndex">Item's index</param>
    /// <param name="inItem">Item's reference</param>
    public ItemTextStyleEventArgs(int inIndex, object inItem) : base(inIndex, inItem) { }

    #endregion
  }
}
