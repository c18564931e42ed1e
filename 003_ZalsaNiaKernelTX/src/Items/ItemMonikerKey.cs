/*
 * Holds a moniker as an ordered list of integer ids plus an optional level key, built from an
 * operation key, copied, read from a stream or parsed from byte text. Each parse method reads a
 * level key through ItemLevelKey.ParseLevelKey, then decimal ids separated by '.', and returns the
 * index of the byte that ends the moniker so the caller can keep scanning. ToCString builds the
 * text form. Write emits the ids before the level key, the same order the IReader constructor
 * reads them back.
 */
using System;
using System.Collections.Generic;

using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX;
namespace ZalsaNia.Kernel.TX.Items
{
    /// <summary>
    /// A moniker.
    /// </summary>
    public sealed class ItemMonikerKey : IntList
    {
        #region Fields
        /// <summary>
        /// Set in every constructor and overwritten by the instance Parse through its out argument.
        /// </summary>
        private ItemLevelKey levelKey;
        #endregion Fields
        #region  Constructors
        /// <summary>
        /// Initializes a new instance of the ItemMonikerKey class.
        /// </summary>
        public ItemMonikerKey(ItemLevelKey inLevelKey, ItemOperationKey inOpKey) : base(inOpKey.Count)
        {
            this.levelKey = inLevelKey;
            // The base list is pre-sized to inOpKey.Count, so copying the operation ids fills it
            // without growing.
            base.AddRange(inOpKey);
        }
        /// <summary>
        /// Initializes a new instance of the ItemMonikerKey class.
        /// </summary>
        public ItemMonikerKey(ItemOperationKey inOpKey) : base(inOpKey.Count)
        {
            // With an empty level key the text form has no brace prefix; see ToCString.
            this.levelKey = ItemLevelKey.Empty;
            base.AddRange(inOpKey);
        }
        /// <summary>
        /// Initializes a new instance of the ItemMonikerKey class.
        /// </summary>
        public ItemMonikerKey(ItemMonikerKey inOriginal) : base(inOriginal)
        {
            this.levelKey = inOriginal.levelKey;
        }
        /// <summary>
        /// Initializes a new instance of the ItemMonikerKey class.
        /// </summary>
        public ItemMonikerKey(IReader inReader) : base(inReader)
        {
            // The base constructor has already read the id list, so the level key must follow it
            // in the stream, matching the order in Write.
            this.levelKey = new ItemLevelKey(inReader);
        }
        #endregion  Constructors
        #region Properties
        /// <summary>
        /// Gets the level key part.
        /// </summary>
        public ItemLevelKey LevelKey
        {
            get { return this.levelKey; }
        }
        #endregion Properties
        #region Methods
        /// <summary>
        /// Parses the specified string.
        /// </summary>
        public int Parse(CString inString, int inStart)
        {
            // Old ids are dropped but the list itself is reused.
            base.Clear();
            int index = inStart;
            index = ItemLevelKey.ParseLevelKey(inString, index, out levelKey);
            int currentValue = 0;
            while (true)
            {
                byte b = inString[index];
                if (b >= '0' && b <= '9')
                {
                    currentValue = currentValue * 10 + b - '0';
                }
                else
                {
                    // Any non-digit closes the current id, so an empty segment yields 0. For
                    // "1..2;" the ids are 1, 0, 2. For "3.14;" the 3 is added at the '.', the 14
                    // at the ';', and the loop stops there.
                    base.Add(currentValue);
                    currentValue = 0;
                    if (b != '.')
                    {
                        break;
                    }
                }
                ++index;
            }
            // Index of the terminating byte, which is neither a digit nor a dot; it is not
            // consumed.
            return index;
        }
        /// <summary>
        /// Parses the specified string.
        /// </summary>
        public static int ParseOnlyFirst(CString inString, int inStart, out ItemLevelKey outLevelKey, out int outFirstId)
        {
            // Both outputs are set before the empty check, so the caller always gets defined
            // values, and an empty string returns inStart unchanged.
            outLevelKey = ItemLevelKey.Empty;
            outFirstId = 0;
            if (inString.IsEmpty)
            {
                return inStart;
            }
            int index = inStart;
            index = ItemLevelKey.ParseLevelKey(inString, index, out outLevelKey);
            int currentValue = 0;
            while (true)
            {
                byte b = inString[index];
                if (b >= '0' && b <= '9')
                {
                    currentValue = currentValue * 10 + b - '0';
                }
                else
                {
                    // Only the first id is read. With "7.9" outFirstId is 7, and the returned
                    // index points at the '.'.
                    outFirstId = currentValue;
                    break;
                }
                ++index;
            }
            return index;
        }
        /// <summary>
        /// Parses the specified string.
        /// </summary>
        public static int Parse(CString inString, int inStart, out ItemLevelKey outLevelKey, out int outFirstId)
        {
            outLevelKey = ItemLevelKey.Empty;
            outFirstId = 0;
            if (inString.IsEmpty)
            {
                return inStart;
            }
            int index = inStart;
            index = ItemLevelKey.ParseLevelKey(inString, index, out outLevelKey);
            int currentValue = 0;
            while (true)
            {
                byte b = inString[index];
                if (b >= '0' && b <= '9')
                {
                    currentValue = currentValue * 10 + b - '0';
                }
                else
                {
                    outFirstId = currentValue;
                    break;
                }
                ++index;
            }
            // Steps over the remaining digits and dots without storing them. The returned index
            // therefore lands after the whole moniker, unlike ParseOnlyFirst, which stops after
            // the first id.
            while (true)
            {
                byte b = inString[index];
                if ((b < '0' || b > '9') && b != '.')
                {
                    break;
                }
                ++index;
            }
            return index;
        }
        /// <summary>
        /// Parses the specified string.
        /// </summary>
        public static int Parse(CString inString, int inStart, out ItemLevelKey outLevelKey, IntList outIds)
        {
            // The caller's list is cleared and filled; the level key comes back through the out
            // argument.
            outIds.Clear();
            int index = inStart;
            index = ItemLevelKey.ParseLevelKey(inString, index, out outLevelKey);
            int currentValue = 0;
            while (true)
            {
                byte b = inString[index];
                if (b >= '0' && b <= '9')
                {
                    currentValue = currentValue * 10 + b - '0';
                }
                else
                {
                    // The first id is added whenever it ends, even if it had no digits, in which
                    // case it is 0.
                    outIds.Add(currentValue);
                    break;
                }
                ++index;
            }
            // The second loop starts on the byte that ended the first id, so it begins by checking
            // whether a '.' follows.
            CStringBuilder id = new CStringBuilder();
            while (true)
            {
                byte b = inString[index];
                if (b >= '0' && b <= '9')
                {
                    id.Add(b);
                }
                else
                {
                    if (id.Count > 0)
                    {
                        // Empty segments are skipped rather than producing 0, so "1..2;" yields 1
                        // and 2, while "12.3.4;" yields 12, 3, 4.
                        int value = int.Parse(id.ToString());
                        outIds.Add(value);
                    }
                    id.Clear();
                    if (b != '.')
                    {
                        break;
                    }
                }
                ++index;
            }
            return index;
        }
        /// <summary>
        /// Gets the string representation.
        /// </summary>
        public CString ToCString()
        {
            CStringBuilder ret = new CStringBuilder();
            // For level text "A" with ids 3 and 14 the result is "{A}3.14"; with an empty level
            // key it is "3.14".
            if (!this.levelKey.IsEmpty)
            {
                ret.Add((byte)'{');
                ret.Add(this.levelKey.Text);
                ret.Add((byte)'}');
            }
            for (int i = 0; i < Count; i++)
            {
                if (i != 0)
                {
                    ret.Add((byte)'.');
                }
                ret.Add(this[i].ToString());
            }
            return ret.ToCString();
        }
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            return ToCString().ToString();
        }
        /// <summary>
        /// Serializes an object.
        /// </summary>
        public override void Write(IWriter inWriter)
        {
            base.Write(inWriter);
            // Must stay after base.Write, because the IReader constructor reads the ids first.
            this.levelKey.Write(inWriter);
        }
        #endregion Methods
    }
}
