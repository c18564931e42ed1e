using System;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Controls
{
  /// <summary>
  /// Provides data for events that refer to multiple items.
  /// </summary>
  public sealed class ItemsEventArgs: EventArgs
  {
    #region Attributes

    /// <summary>
    /// List of indices.
    /// </summary>
    public List<int> Indices;

    /// <summary>
    /// List of Items.
    /// </summary>
    public List<object> Items;

    #endregion
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ItemsEventArgs"/> class.
    /// </summary>
    public ItemsEventArgs(int inIndex, object inItem)
    {
      Indices = new List<int>();
      // The single-item form always yields one-element lists, so Indices[0] pairs with Items[0].
      Indices.Add(inIndex);
      Items = new List<object>();
      Items.Add(inItem);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ItemsEventArgs"/> class.
    /// </summary>
    public ItemsEventArgs(List<int> inIndices, List<object> inItems)
    {
      // Both lists are kept as given, not copied, so later changes by the caller show through;
      // their lengths are not checked to match.
      Indices = inIndices;
      Items = inItems;
    }

    #endregion
  }
}
