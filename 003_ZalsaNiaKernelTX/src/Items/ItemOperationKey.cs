/*
 * ItemOperationKey is an ordered list of integers that identifies a sub-result. It can be built
 * from an id array, another IntList, a dotted string such as "1.20.3", or a reader. ToString
 * produces the same dotted form that the string constructor parses, so a key written as text can
 * be parsed back into the same integers. StartWithSameContent checks whether one key is a prefix
 * of another.
 */
using System;
using System.Text;

using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Items
{
  /// <summary>
  /// Key of a sub-result (ItemDelta).
  /// </summary>
  public sealed class ItemOperationKey : IntList
  {
    /// <summary>
    /// Preview key (not stored in a CommittedResult graph).
    /// </summary>
    public static readonly ItemOperationKey PreviewKey = new ItemOperationKey(new int[] { 0 });
    public static readonly ItemOperationKey BasicKey = new ItemOperationKey(new int[] { 1 });

    public ItemOperationKey(params int[] inIds)
      : base(inIds.Length)
    {
      AddRange(inIds);
    }

    public ItemOperationKey(IntList inIds)
      : base(inIds.Count)
    {
      AddRange(inIds);
    }

    public ItemOperationKey(string inKey)
    {
      int length = inKey.Length;
      int nb = 0;
      // The loop runs one step past the end and treats that position as a '.', so the last number
      // is added without a trailing dot.
      for (int i = 0; i <= length; ++i)
      {
        var c = i == length ? '.' : inKey[i];
        if (c == '.')
        {
          Add(nb);
          nb = 0;
        }
        else
        {
          // Each digit shifts the running value left by one decimal place. For "20", nb goes 0, 2,
          // 20.
          nb = nb * 10 + (c - '0');
        }
      }
    }

    public ItemOperationKey(ItemOperationKey inOriginal) : base(inOriginal) { }

    public ItemOperationKey(IReader inReader) : base(inReader) { }

    #region Operation manipulation
    /// <summary>
    /// Test if this delta key is part of a given delta key.
    /// </summary>
    public bool StartWithSameContent(ItemOperationKey inOpKey)
    {
      // A key can only start with a longer key if it is at least as long. Keys of equal length
      // must match in full.
      if (Count < inOpKey.Count)
        return false;
      if (Count == inOpKey.Count)
        return HasSameContent(inOpKey);

      // Only the first inOpKey.Count entries are compared. For example, 1.2.3 starts with 1.2, but
      // 1.2.3 does not start with 1.3.
      for (int i = 0; i < inOpKey.Count; i++)
      {
        if (this[i] != inOpKey[i])
          return false;
      }

      return true;
    }
    #endregion

    #region Print operations

    /// <summary>
    /// Displayed string value.
    /// </summary>
    public override string ToString()
    {
      var str = new StringBuilder();

      for (int i = 0; i < Count; i++)
      {
        // A dot goes between entries only, so {1, 20, 3} prints as "1.20.3".
        if (i != 0)
          str.Append('.');

        str.Append(this[i]);
      }

      return str.ToString();
    }
    #endregion

    public override void Write(IWriter inWriter)
    {
      base.Write(inWriter);
    }
  }
}
