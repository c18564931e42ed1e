/*
 * Encodes an item's lineage as one byte string and parses it back. The layout is an optional
 * Unsafe marker, a type byte, an operation key read by ItemMonikerKey, an optional merge block in
 * merge brackets, and a parenthesised list of auxiliary monikers and integer ids; further
 * key-and-parentheses segments follow, each joined by a modification or split separator. The
 * constructors and Set build that layout, while AddModification, AddSplit and InsertMerge append
 * or splice operations into it. The Find, Search and Replace methods walk segments with
 * ItemMonikerKey.Parse and FindNestedEnd and rely on well-formed text. IsEquivalent combines these
 * walkers recursively to decide whether two monikers name the same item across split, merge and
 * modification steps.
 */
using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.IO;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.TX.Items
{
  /// <summary>
  /// Value type whose only state is the text field; every mutating member builds a new CString
  /// through a CStringBuilder and assigns it, so other copies of the struct keep the text they held
  /// when copied.
  /// </summary>
  [Serializable]
  public struct ItemMoniker: IComparable<ItemMoniker>, IEquatable<ItemMoniker>, IWritable, IMemoryUsage
  {
    #region Fields

    /// <summary>
    /// The whole encoded moniker; emptiness, equality, ordering, hashing, serialisation and memory
    /// usage are all taken from this single value.
    /// </summary>
    private CString text;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Wraps already encoded bytes without checking them; the parsing methods use it to turn
    /// extracted substrings back into monikers.
    /// </summary>
    public ItemMoniker(CString inText)
    {
      this.text = inText;
    }

    /// <summary>
    /// Builds a moniker with no auxiliary monikers, only ids; for example ids 3 and 7 give the type
    /// byte, the key text, then 3 and 7 inside parentheses separated by
    /// AdditionalIdentifiersSeparator.
    /// </summary>
    public ItemMoniker(bool inIsUnsafe, byte inType, ItemMonikerKey inKey, params int[] inAuxIds)
      : this(CString.Empty)
    {
      Set(inIsUnsafe, inType, inKey, 0, null, inAuxIds.Length, inAuxIds);
    }

    public ItemMoniker(bool inIsUnsafe, byte inType, ItemMonikerKey inKey, string inAuxStr)
      : this(CString.Empty)
    {
      // Same prefix as Set, but the parentheses hold the raw inAuxStr wrapped in
      // AdditionalIdentifiersOpening and AdditionalIdentifiersClosing instead of monikers and ids;
      // a null inAuxStr leaves the parentheses empty.
      CStringBuilder lCs = new CStringBuilder();
      if(inIsUnsafe)
      {
        lCs.Add((byte) ItemMonikerChar.Unsafe);
      }

      // The type byte is checked before anything is written, so a rejected type leaves text as the
      // empty value set by the chained constructor.
      ItemLabel.CheckIsValidType(inType);
      lCs.Add(inType);
      lCs.Add(inKey.ToCString());
      lCs.Add((byte) ItemMonikerChar.OpeningParentheses);

      if(inAuxStr != null)
      {
        lCs.Add((byte) ItemMonikerChar.AdditionalIdentifiersOpening);
        lCs.Add(inAuxStr);
        lCs.Add((byte) ItemMonikerChar.AdditionalIdentifiersClosing);
      }

      lCs.Add((byte) ItemMonikerChar.ClosingParentheses);

      text = lCs.ToCString();
    }

    public ItemMoniker(bool inIsUnsafe, byte inType, ItemMonikerKey inKey, ItemMoniker inAuxMoniker, params int[] inAuxIds)
      : this(CString.Empty)
    {
      // A one-element array lets the single-moniker case share Set with the two-moniker and list
      // overloads.
      ItemMoniker[] lThis = {inAuxMoniker};
      Set(inIsUnsafe, inType, inKey, 1, lThis, inAuxIds.Length, inAuxIds);
    }

    public ItemMoniker(bool inIsUnsafe, byte inType, ItemMonikerKey inKey, ItemMoniker inAuxMoniker1, ItemMoniker inAuxMoniker2, params int[] inAuxIds)
      : this(CString.Empty)
    {
      // The two monikers are written in argument order; unlike InsertMerge, nothing is sorted
      // here.
      ItemMoniker[] lThis = {inAuxMoniker1,inAuxMoniker2};
      Set(inIsUnsafe, inType, inKey, 2, lThis, inAuxIds.Length, inAuxIds);
    }

    public ItemMoniker(bool inIsUnsafe, byte inType, ItemMonikerKey inKey, ItemMonikerList inAuxMonikers, params int[] inAuxIds)
      : this(CString.Empty)
    {
      // Passes Count together with the backing Array, so Set writes only the first Count entries
      // even when the array has spare capacity.
      Set(inIsUnsafe, inType, inKey, inAuxMonikers.Count, inAuxMonikers.Array, inAuxIds.Length, inAuxIds);
    }

    public ItemMoniker(ItemMoniker inOriginal)
    {
      // Copies the field, which has the same effect as plain struct assignment.
      this.text = inOriginal.text;
    }

    public ItemMoniker(IReader inReader)
    {
      // Reads the text with CString's reader constructor; Write emits the same field, so this is
      // its reading counterpart.
      text = new CString(inReader);
    }

    public static void Swap(ref ItemMoniker inMk1, ref ItemMoniker inMk2)
    {
      // Swaps the two values through a temporary; only the field moves, no text is rebuilt.
      ItemMoniker lMk = inMk1;
      inMk1 = inMk2;
      inMk2 = lMk;
    }

    #endregion Constructors

    #region Operators

    /// <summary>
    /// .Net default Equals for structure uses reflection and is really slow,
    /// so we deacte the operator for speed.
    /// </summary>
    public static bool operator ==(ItemMoniker inMk1, ItemMoniker inMk2)
    {
      // Fast path when the two texts are identical; otherwise the loop below compares both texts
      // byte by byte from their last byte backwards.
      if(inMk1.text == inMk2.text)
        return true;

      ItemMoniker lMk1 = inMk1;
      ItemMoniker lMk2 = inMk2;

      // On a mismatch, one case is tolerated: one side has AuxiliaryIdentifiersSeparator directly
      // after OpeningParentheses where the other has OpeningParentheses. That side alone steps
      // past the extra separator. So texts ending in an opening parenthesis, separator, 5 and
      // closing parenthesis match texts ending in opening parenthesis, 5, closing parenthesis. Any
      // other mismatch gives false.
      for(int lIx1 = lMk1.text.Length - 1, lIx2 = lMk2.text.Length - 1; lIx1 >= 0 || lIx2 >= 0; lIx1--, lIx2--)
      {
        // One text has run out while the other still has bytes, so the lengths differ beyond what
        // the tolerated separator explains.
        if(lIx1 == -1 || lIx2 == -1)
          return false;

        if(lMk1.text.Array[lIx1] != lMk2.text.Array[lIx2])
        {
          if(lMk1.text.Array[lIx1] == (byte) ItemMonikerChar.AuxiliaryIdentifiersSeparator &&
              lIx1 > 0 && lMk1.text.Array[lIx1 - 1] == (byte) ItemMonikerChar.OpeningParentheses &&
              lMk2.text.Array[lIx2] == (byte) ItemMonikerChar.OpeningParentheses)
            lIx1--;
          else if(lMk2.text.Array[lIx2] == (byte) ItemMonikerChar.AuxiliaryIdentifiersSeparator &&
              lIx2 > 0 && lMk2.text.Array[lIx2 - 1] == (byte) ItemMonikerChar.OpeningParentheses &&
              lMk1.text.Array[lIx1] == (byte) ItemMonikerChar.OpeningParentheses)
            lIx2--;
          
          else
            return false;

        }
      }

      return true;
    }
    
    /// <summary>
    /// Not equal operator function
    /// </summary>
    public static bool operator !=(ItemMoniker inMk1, ItemMoniker inMk2)
    {
      // Decided by CString inequality on the raw texts; the separator tolerance applied by == is
      // not used here.
      return inMk1.text != inMk2.text;
    }

    /// <summary>
    /// Less than operator function
    /// </summary>
    public static bool operator <(ItemMoniker inMk1, ItemMoniker inMk2)
    {
      // The ordering operators delegate to CString's operators on the raw texts, with no knowledge
      // of the moniker layout.
      return inMk1.text < inMk2.text;
    }

    /// <summary>
    /// Greater than operator function
    /// </summary>
    public static bool operator >(ItemMoniker inMk1, ItemMoniker inMk2)
    {
      return inMk1.text > inMk2.text;
    }

    /// <summary>
    /// Less than or equal operator function
    /// </summary>
    public static bool operator <=(ItemMoniker inMk1, ItemMoniker inMk2)
    {
      return inMk1.text <= inMk2.text;
    }

    /// <summary>
    /// Greater than or equal operator function
    /// </summary>
    public static bool operator >=(ItemMoniker inMk1, ItemMoniker inMk2)
    {
      return inMk1.text >= inMk2.text;
    }

    #endregion Operators

    #region Attributes

    public CString Text
    {
      // Raw encoded bytes; Set copies auxiliary monikers into a new moniker through this property.
      get { return text; }
    }

    /// <summary>
    /// IsEmpty
    /// </summary>
    public bool IsEmpty
    {
      get { return text.IsEmpty; }
    }

    /// <summary>
    /// IsUnsafe
    /// </summary>
    public bool IsUnsafe
    {
      get
      {
        // Unsafe is signalled only by the first byte being the Unsafe marker, and an empty text is
        // never unsafe.
        return !text.IsEmpty && text[0] == (byte) ItemMonikerChar.Unsafe;
      }
      set
      {
        // Empty text is left unchanged, so the marker is never added to an empty moniker.
        if(IsEmpty)
          return;

        // Setting the current state is a no-op, which keeps the marker from being doubled or a
        // real first byte from being stripped.
        if(value == IsUnsafe)
          return;

        CStringBuilder lCsb = new CStringBuilder();
        if(value)
        {
          lCsb.Add((byte) ItemMonikerChar.Unsafe);
          lCsb.Add(text);
        }
        else
        {
          // Removal goes through string: Substring(1) drops the leading marker character and the
          // rest is added back as the new bytes.
          lCsb.Add(text.ToString().Substring(1));
        }

        text = lCsb.ToCString();
      }
    }

    /// <summary>
    /// Type
    /// </summary>
    public byte Type
    {
      get
      {
        // The type byte sits right after the optional Unsafe marker, at index 1 for an unsafe
        // moniker and index 0 otherwise.
        if(IsUnsafe)
          return text[1];

        return text[0];
      }
    }

    #endregion Attributes

    #region Methods

    public void AddModification(ItemMoniker inMoniker)
    {
      // Appends inMoniker as a modification step: this text, ModificationSeparator, then
      // inMoniker's text without its type byte. The result is unsafe when either side is. An
      // Unsafe marker on inMoniker moves to the front of the whole text instead of being copied in
      // the middle. The capacity is only the combined length as a hint.
      CStringBuilder lText = new CStringBuilder(text.Length + inMoniker.text.Length);
      if(inMoniker.IsUnsafe && !IsUnsafe)
        lText.Add((byte) ItemMonikerChar.Unsafe);

      lText.Add(text);
      lText.Add((byte) ItemMonikerChar.ModificationSeparator);

      // Skipping two bytes drops inMoniker's marker and type, while skipping one drops only the
      // type; either way the appended step begins directly with its key.
      if(inMoniker.IsUnsafe)
        lText.AddRange(inMoniker.text, 2, inMoniker.text.Length - 2);
      else
        lText.AddRange(inMoniker.text, 1, inMoniker.text.Length - 1);

      text = lText.ToCString();
    }

    public void AddSplit(ItemMoniker inMoniker)
    {
      // Same construction as AddModification except the joining byte is SplitSeparator; the
      // parsers tell the two steps apart only by that byte, so the two methods must stay in step.
      CStringBuilder lText = new CStringBuilder(text.Length + inMoniker.text.Length);
      if(inMoniker.IsUnsafe && !IsUnsafe)
        lText.Add((byte) ItemMonikerChar.Unsafe);

      lText.Add(text);
      lText.Add((byte) ItemMonikerChar.SplitSeparator);

      if(inMoniker.IsUnsafe)
        lText.AddRange(inMoniker.text, 2, inMoniker.text.Length - 2);
      else
        lText.AddRange(inMoniker.text, 1, inMoniker.text.Length - 1);

      text = lText.ToCString();
    }

    public void InsertMerge(bool inIsUnsafe, params ItemMoniker[] ioMonikers)
    {
      // Sorts the caller's array in place through CompareTo, so the merge block always lists
      // monikers in raw-text order and the caller sees its array reordered.
      Array.Sort(ioMonikers);

      // Three extra bytes cover a possible Unsafe marker and the two merge brackets, and one extra
      // per moniker covers its separator; this is a capacity hint only.
      int lCapacity = text.Length + 3;
      foreach(ItemMoniker lMk in ioMonikers)
        lCapacity += lMk.text.Length + 1;

      CStringBuilder lText = new CStringBuilder(lCapacity);
      // Unsafe state here comes from inIsUnsafe, not from the merged monikers; their own markers
      // stay inside their copied texts. An existing marker on this moniker is kept by the prefix
      // copy below.
      if(inIsUnsafe && !IsUnsafe)
        lText.Add((byte) ItemMonikerChar.Unsafe);

      // The merge block is spliced in just before the first OpeningParentheses, between the first
      // key and its auxiliary list. The result reads as type, key, merge opening bracket, the
      // monikers joined by MergeSeparator, merge closing bracket, then the original parentheses
      // and any later segments.
      int lIx = text.IndexOf((byte) ItemMonikerChar.OpeningParentheses);
      lText.AddRange(text, 0, lIx);

      lText.Add((byte) ItemMonikerChar.MergeOpeningBracket);
      for(int lIx1 = 0; lIx1 < ioMonikers.Length; lIx1++)
      {
        if(lIx1 != 0)
          lText.Add((byte) ItemMonikerChar.MergeSeparator);

        lText.Add(ioMonikers[lIx1].text);
      }

      lText.Add((byte) ItemMonikerChar.MergeClosingBracket);

      lText.AddRange(text, lIx, text.Length - lIx);

      text = lText.ToCString();
    }

    /// <summary>
    /// Set
    /// </summary>
    private void Set(bool inIsUnsafe, byte inType, ItemMonikerKey inKey, int inAuxMonikerCount, ItemMoniker[] inAuxMonikers, int inAuxIdCount, int[] inAuxIds)
    {
      // Writes an optional Unsafe marker, the type, the key, then opening parenthesis, the
      // auxiliary monikers, the ids and closing parenthesis, with AdditionalIdentifiersSeparator
      // between all entries. One moniker M with ids 4 and 9 gives M, separator, 4, separator, 9
      // inside the parentheses. With neither monikers nor ids, the parentheses are empty.
      CStringBuilder lCs = new CStringBuilder();
      if(inIsUnsafe)
      {
        lCs.Add((byte) ItemMonikerChar.Unsafe);
      }

      ItemLabel.CheckIsValidType(inType);
      lCs.Add(inType);
      lCs.Add(inKey.ToCString());
      lCs.Add((byte) ItemMonikerChar.OpeningParentheses);

      // A null array writes no monikers even when inAuxMonikerCount is non-zero.
      if(inAuxMonikers != null)
      {
        for(int lIx = 0; lIx < inAuxMonikerCount; lIx++)
        {
          if(lIx != 0)
            lCs.Add((byte) ItemMonikerChar.AdditionalIdentifiersSeparator);

          lCs.Add(inAuxMonikers[lIx].Text);
        }
      }

      // The separator between the moniker part and the id part is written only when both parts are
      // non-empty, so neither part gets a leading or trailing separator.
      if(inAuxMonikers != null && inAuxMonikerCount != 0 && inAuxIdCount != 0)
        lCs.Add((byte) ItemMonikerChar.AdditionalIdentifiersSeparator);

      for(int lIx = 0; lIx < inAuxIdCount; lIx++)
      {
        if(lIx != 0)
          lCs.Add((byte) ItemMonikerChar.AdditionalIdentifiersSeparator);

        // Ids are written in decimal through int.ToString; FindLastOperationAuxIdentifiers and the
        // Replace methods later read them back as digit runs.
        lCs.Add(inAuxIds[lIx].ToString());
      }

      lCs.Add((byte) ItemMonikerChar.ClosingParentheses);
      text = lCs.ToCString();
    }

    /// <summary>
    /// Permet d'obtenir l'opération à l'origine d'un composant
    /// </summary>
    public void FindFirstOperation(out ItemLevelKey outLevelKey, out int outId)
    {
      // The first operation key starts right after the type byte, at index 1, or 2 behind the
      // Unsafe marker; ItemMonikerKey.Parse reads its level key and id from there.
      int lIx = 1;
      if(IsUnsafe) lIx++;

      ItemMonikerKey.Parse(text, lIx, out outLevelKey, out outId);
    }
    
    /// <summary>
    /// Permet d'obtenir l'opération à l'origine d'un composant
    /// </summary>
    public void FindFirstOperation(out ItemLevelKey outLevelKey, IntList outIds)
    {
      // Same start position; this overload hands outIds to the list form of ItemMonikerKey.Parse
      // for keys that carry several ids.
      int lIx = 1;
      if(IsUnsafe) lIx++;
      
      ItemMonikerKey.Parse(text, lIx, out outLevelKey, outIds);
    }
    
    /// <summary>
    /// Permet d'obtenir le ou les monikers des opérations précédentes
    /// </summary>
    public void FindFirstOperationMonikers(ItemMonikerList outMonikers, out ItemMonikerOperationType outOperationType)
    {
      // Returns the moniker for the first segment and the kind of step that follows it, returning
      // at the second segment. Empty text leaves the list empty and the type Unknown.
      outMonikers.Clear();

      outOperationType = ItemMonikerOperationType.Unknown;

      int lStart = 1;
      if(IsUnsafe) lStart++;

      for(int lIx = lStart; lIx < text.Length; lIx++)
      {
        // The first pass only records Creation and falls through to parse the first key; later
        // passes reach the else branch.
        if(lIx == lStart)
          outOperationType = ItemMonikerOperationType.Creation;
        else
        {
          if(text[lIx] == (byte) ItemMonikerChar.SplitSeparator)
            outOperationType = ItemMonikerOperationType.Split;
          else if(text[lIx] == (byte) ItemMonikerChar.ModificationSeparator)
            outOperationType = ItemMonikerOperationType.Modification;

          // The substring runs from index 0, or 1 behind the marker, up to just before the byte
          // after the first closing parenthesis, so the returned moniker is the type byte, the
          // first key and its parentheses, without the Unsafe marker.
          int lIx1 = IsUnsafe ? lIx - 1 : lIx;
          string lStr1 = text.ToString().Substring(lStart - 1, lIx1);
          CString lCs = new CString(lStr1);
          outMonikers.Add(new ItemMoniker(lCs));
          return;
        }

        lIx = ItemMonikerKey.Parse(text, lIx, out ItemLevelKey lLevelKey, out int lId);
        // A merge block on the first key makes this a merge. Each merged item is cut out of the
        // block and added, and the method returns without looking at later segments.
        if(text[lIx] == (byte) ItemMonikerChar.MergeOpeningBracket)
        {
          outOperationType = ItemMonikerOperationType.Merge;

          int lIx2 = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.MergeClosingBracket);
          // Walks item by item: parse the key, skip any nested merge block and the parentheses. An
          // item ends where the byte after its closing parenthesis is neither a split nor a
          // modification separator. The bytes since the previous boundary then become one output
          // moniker, so an item that continues with further steps is kept whole.
          for(int lIx3 = lIx + 1; lIx3 < lIx2; lIx3++)
          {
            int lIx4 = lIx3;
            if(lIx3 == lIx + 1)
              lIx4++;

            if(text[lIx4 - 1] == (byte) ItemMonikerChar.Unsafe)
              lIx4++;

            lIx3 = ItemMonikerKey.Parse(text, lIx4, out lLevelKey, out lId);

            if(text[lIx3] == (byte) ItemMonikerChar.MergeOpeningBracket)
              lIx3 = FindNestedEnd(text, lIx3, (byte) ItemMonikerChar.MergeClosingBracket) + 1;

            lIx3 = FindNestedEnd(text, lIx3, (byte) ItemMonikerChar.ClosingParentheses) + 1;
            if(text[lIx3] != (byte) ItemMonikerChar.SplitSeparator &&
                text[lIx3] != (byte) ItemMonikerChar.ModificationSeparator)
            {
              string lStr2 = text.ToString().Substring(lIx + 1, lIx3 - lIx - 1);
              CString lCs = new CString(lStr2);
              outMonikers.Add(new ItemMoniker(lCs));
              lIx = lIx3;
            }
          }

          return;
        }

        // Jumps to the first segment's closing parenthesis; the loop increment then lands on the
        // byte after it, which the next pass treats as the following step.
        lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.ClosingParentheses);
      }

      // Reached when the text holds a single segment and no merge, so the moniker is its own first
      // operation.
      if(outOperationType == ItemMonikerOperationType.Creation)
        outMonikers.Add(this);
    }

    /// <summary>
    /// Permet d'obtenir le ou les monikers des opérations suivantes
    /// </summary>
    public void FindPreviousOperationMonikers(ItemMonikerList outMonikers, out ItemMonikerOperationType outOperationType)
    {
      // Finds what this moniker was made from by its last step. Modification or split returns the
      // text before the last separator. Merge returns the items of the last merge block. A single
      // segment returns this moniker. Empty text leaves the list empty and the type Unknown.
      outMonikers.Clear();

      outOperationType = ItemMonikerOperationType.Unknown;

      int lStart = 1;
      if(IsUnsafe) lStart++;

      // lIx1 ends up at the byte before the last separator seen, while lIx2 and lIx3 hold the
      // opening and closing merge brackets of the last merge block met.
      int lIx1 = text.Length - 1;
      int lIx2 = lStart;
      int lIx3 = text.Length - 1;

      for(int lIx = lStart; lIx < text.Length; lIx++)
      {
        if(lIx == lStart)
          outOperationType = ItemMonikerOperationType.Creation;
        else if(text[lIx] == (byte) ItemMonikerChar.SplitSeparator)
        {
          outOperationType = ItemMonikerOperationType.Split;
          lIx1 = lIx - 1;
          // Steps over the separator so the key parse below starts on the key of the new segment.
          lIx++;
        }
        else if(text[lIx] == (byte) ItemMonikerChar.ModificationSeparator)
        {
          outOperationType = ItemMonikerOperationType.Modification;
          lIx1 = lIx - 1;
          lIx++;
        }

        lIx = ItemMonikerKey.Parse(text, lIx, out ItemLevelKey lLevelKey, out int lId);

        if(text[lIx] == (byte) ItemMonikerChar.MergeOpeningBracket)
        {
          outOperationType = ItemMonikerOperationType.Merge;
          lIx2 = lIx;
          lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.MergeClosingBracket);
          lIx3 = lIx;
        }
        else
          lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.ClosingParentheses);

        // lIx now sits on the segment's closing parenthesis or merge bracket; the last segment is
        // recognised when that position is the final byte or beyond.
        if(lIx >= text.Length - 1)
        {
          if(outOperationType == ItemMonikerOperationType.Modification)
          {
            // Length lIx1 - lStart + 2 with start lStart - 1 keeps everything up to the last
            // separator and drops the Unsafe marker. With lStart 1 and lIx1 9, the substring
            // covers indexes 0 to 9.
            int lLen = lIx1 - lStart + 2;
            string lStr = text.ToString().Substring(lStart - 1, lLen);
            ItemMoniker lMoniker = new ItemMoniker(new CString(lStr));

            // For a modification the prefix gets the Unsafe marker back through the setter; the
            // split branch below returns the prefix without it.
            if(IsUnsafe)
              lMoniker.IsUnsafe = true;

            outMonikers.Add(lMoniker);
            return;
          }

          if(outOperationType == ItemMonikerOperationType.Split)
          {
            int lLen = lIx1 - lStart + 2;
            string lStr = text.ToString().Substring(lStart - 1, lLen);
            ItemMoniker lMoniker = new ItemMoniker(new CString(lStr));

            outMonikers.Add(lMoniker);
            return;
          }

          if(outOperationType == ItemMonikerOperationType.Merge)
          {
            // Same item-cutting walk as in FindFirstOperationMonikers, bounded by the last merge
            // block's brackets held in lIx2 and lIx3.
            for(int lIx4 = lIx2 + 1; lIx4 < lIx3; lIx4++)
            {
              int lIx5 = lIx4;
              if(lIx4 == lIx2 + 1)
                lIx5++;

              if(text[lIx5 - 1] == (byte) ItemMonikerChar.Unsafe)
                lIx5++;

              lIx4 = ItemMonikerKey.Parse(text, lIx5, out lLevelKey, out lId);

              if(text[lIx4] == (byte) ItemMonikerChar.MergeOpeningBracket)
                lIx4 = FindNestedEnd(text, lIx4, (byte) ItemMonikerChar.MergeClosingBracket) + 1;

              lIx4 = FindNestedEnd(text, lIx4, (byte) ItemMonikerChar.ClosingParentheses) + 1;
              if(text[lIx4] != (byte) ItemMonikerChar.SplitSeparator &&
                  text[lIx4] != (byte) ItemMonikerChar.ModificationSeparator)
              {
                string lStr1 = text.ToString().Substring(lIx2 + 1, lIx4 - lIx2 - 1);
                CString lCs = new CString(lStr1);
                outMonikers.Add(new ItemMoniker(lCs));
                lIx2 = lIx4;
              }
            }

            return;
          }
        }
      }

      // A single segment with no merge is treated as its own origin.
      if(outOperationType == ItemMonikerOperationType.Creation)
        outMonikers.Add(this);
    }

    /// <summary>
    /// Permet d'obtenir la dernière opération significative à l'origine d'un composant
    /// Dans le cas d'un moniker avec modification, on enlève certaines informations
    /// </summary>
    public void FindLastSignificantOperation(out ItemLevelKey outLevelKey, out int outId)
    {
      // Resolves which operation an item really comes from by looking through modification steps.
      // A single segment whose first and last keys match gives the first key, and a trailing
      // modification gives its key. Otherwise the original pieces of the last step are searched
      // and the method recurses into the first piece.
      IntList lLastIds = new IntList();
      IntList lPrevIds = new IntList();
      FindFirstOperation(out ItemLevelKey lFirstLevelKey, out int lFirstId);
      // lDummy receives the kind of the last step, which drives the branches below.
      FindLastOperation(out ItemLevelKey lLevelKey, lLastIds, out ItemMonikerOperationType lDummy, lPrevIds);

      if(lDummy == ItemMonikerOperationType.Creation && lFirstLevelKey == lLevelKey && lFirstId == lLastIds[0])
      {
        outLevelKey = lFirstLevelKey;
        outId = lFirstId;
        return;
      }
      if(lDummy == ItemMonikerOperationType.Modification)
      {
        outLevelKey = lLevelKey;
        outId = lLastIds[0];
        return;
      }

      string lStr = text.ToString();
      // Falls back to the first operation when the text does not contain the string produced by
      // ItemMonikerChar.ModificationSeparator.ToString().
      if(!lStr.Contains(ItemMonikerChar.ModificationSeparator.ToString()))
      {
        outLevelKey = lFirstLevelKey;
        outId = lFirstId;
        return;
      }

      ItemMonikerList lOriginalMonikers = new ItemMonikerList();
      SearchLastOperationOriginalMonikers(lOriginalMonikers, out lDummy);

      // No original piece could be cut out, so the first operation of this moniker is the answer.
      if(lOriginalMonikers.IsEmpty)
      {
        outLevelKey = lFirstLevelKey;
        outId = lFirstId;
        return;
      }

      // When the last step is a modification, the piece returned is the key that follows the last
      // separator, and its first operation is taken directly.
      if(lDummy == ItemMonikerOperationType.Modification)
      {
        lOriginalMonikers[0].FindFirstOperation(out outLevelKey, out outId);
        return;
      }

      ItemMoniker lMoniker = lOriginalMonikers[0];

      // When the first byte of the extracted piece is 45, 123 or a digit byte (48 to 57), this
      // moniker's Type is inserted after the piece's Unsafe marker, if any. The recursive call can
      // then parse the piece with a type byte in place.
      if(lMoniker.text[0] == 45 || lMoniker.text[0] == 123 ||
         (lMoniker.text[0] >= 48 && lMoniker.text[0] <= 57))
      {
        int lShift = 0;
        if(lMoniker.IsUnsafe)
          lShift++;

        CStringBuilder lText = new CStringBuilder(lMoniker.text.Length);
        lText.Add(lMoniker.text);
        lText.Insert(lShift, Type);
        lMoniker.text = lText.ToCString();
      }

      // Recursion continues on the extracted piece until one of the earlier returns applies.
      lMoniker.FindLastSignificantOperation(out outLevelKey, out outId);
    }

    /// <summary>
    /// Permet d'obtenir la dernière opération significative à l'origine d'un composant
    /// Dans le cas d'un moniker avec modification, on enlève certaines informations
    /// </summary>
    public void FindLastSignificantOperation(out ItemLevelKey outLevelKey, IntList outIds)
    {
      // List form of the overload above: outIds is cleared first, the Creation shortcut compares
      // whole id lists with HasSameContent, and results are appended to outIds.
      outLevelKey = ItemLevelKey.Empty;
      outIds.Clear();

      IntList lFirstIds = new IntList();
      IntList lLastIds = new IntList();
      IntList lPrevIds = new IntList();
      FindFirstOperation(out ItemLevelKey lFirstLevelKey, lFirstIds);
      FindLastOperation(out ItemLevelKey lLevelKey, lLastIds, out ItemMonikerOperationType lDummy, lPrevIds);

      if(lDummy == ItemMonikerOperationType.Creation && lFirstLevelKey == lLevelKey && lFirstIds.HasSameContent(lLastIds))
      {
        outLevelKey = lFirstLevelKey;
        outIds.AddRange(lFirstIds);
        return;
      }
      if(lDummy == ItemMonikerOperationType.Modification)
      {
        outLevelKey = lLevelKey;
        outIds.AddRange(lLastIds);
        return;
      }

      string lStr = text.ToString();
      if(!lStr.Contains(ItemMonikerChar.ModificationSeparator.ToString()))
      {
        outLevelKey = lFirstLevelKey;
        outIds.AddRange(lFirstIds);
        return;
      }

      ItemMonikerList lOriginalMonikers = new ItemMonikerList();
      SearchLastOperationOriginalMonikers(lOriginalMonikers, out lDummy);

      if(lOriginalMonikers.IsEmpty)
      {
        outLevelKey = lFirstLevelKey;
        outIds.AddRange(lFirstIds);
        return;
      }

      if(lDummy == ItemMonikerOperationType.Modification)
      {
        lOriginalMonikers[0].FindFirstOperation(out outLevelKey, outIds);
        return;
      }

      ItemMoniker lMoniker = lOriginalMonikers[0];

      if(lMoniker.text[0] == 45 || lMoniker.text[0] == 123 ||
         (lMoniker.text[0] >= 48 && lMoniker.text[0] <= 57))
      {
        int lShift = 0;
        if(lMoniker.IsUnsafe)
          lShift++;

        CStringBuilder lText = new CStringBuilder(lMoniker.text.Length);
        lText.Add(lMoniker.text);
        lText.Insert(lShift, Type);
        lMoniker.text = lText.ToCString();
      }

      lMoniker.FindLastSignificantOperation(out outLevelKey, outIds);
    }

    /// <summary>
    /// recuperieration de monikers
    /// </summary>
    private void SearchLastOperationOriginalMonikers(ItemMonikerList outMonikers, out ItemMonikerOperationType outType)
    {
      // Cuts the original pieces of the last step out of the text. For a modification, the range
      // is the key after the last separator. For a split, it is everything before the separator,
      // without the marker. For a merge, it is the contents of the merge brackets. The walk runs
      // segment by segment until the last one is reached.
      outMonikers.Clear();

      outType = ItemMonikerOperationType.Unknown;

      int lDummy = 1;
      if(IsUnsafe)
        lDummy++;

      int lIx = -1;
      int lIx1 = -1;
      int lEnd;
      // After each pass the increment starts from lEnd, the segment's closing parenthesis, so the
      // next pass begins on the following separator or the end.
      for(int lIx2 = lDummy; lIx2 < text.Length; lIx2 = lEnd, lIx2++)
      {
        if(text[lIx2] == (byte) (int) ItemMonikerChar.ModificationSeparator)
        {
          outType = ItemMonikerOperationType.Modification;

          lIx = lIx2 + 1;
          // The modification range ends at the position ItemMonikerKey.Parse returns after the
          // key, and that position is included in the substring taken below.
          lIx1 = ItemMonikerKey.Parse(text, lIx, out _, out _);
          lEnd = FindNestedEnd(text, lIx1, (byte) ItemMonikerChar.ClosingParentheses);
        }
        else if(text[lIx2] == (byte) (int) ItemMonikerChar.SplitSeparator)
        {
          outType = ItemMonikerOperationType.Split;

          // A split keeps the text from index 0, or 1 behind the marker, up to the byte before the
          // separator.
          lIx = lDummy - 1;
          lIx1 = lIx2 - 1;
          lIx2 = ItemMonikerKey.Parse(text, lIx2 + 1, out _, out _);
          lEnd = FindNestedEnd(text, lIx2, (byte) ItemMonikerChar.ClosingParentheses);
        }
        else
        {
          lEnd = ItemMonikerKey.Parse(text, lIx2, out _, out _);

          if(text[lEnd] == (byte) (int) ItemMonikerChar.MergeOpeningBracket)
          {
            outType = ItemMonikerOperationType.Merge;

            lIx = lEnd + 1;
            // For a merge, the range spans the bytes strictly between the merge brackets: lIx sits
            // just after the opening bracket and lIx1 just before the closing one.
            lEnd = FindNestedEnd(text, lEnd, (byte) ItemMonikerChar.MergeClosingBracket) + 1;
            lIx1 = lEnd - 2;
          }

          lEnd = FindNestedEnd(text, lEnd, (byte) ItemMonikerChar.ClosingParentheses);
        }

        if(lEnd + 1 == text.Length)
        {
          // Nothing was recorded for the final segment, for example a plain single segment, so the
          // list stays empty.
          if(lIx == -1 || lIx1 == -1)
            return;

          if((byte) outType == 0 || outType == ItemMonikerOperationType.Creation)
            return;

          string lStr = text.ToString().Substring(lIx, lIx1 - lIx + 1);
          CString lCs = new CString(lStr);

          // Split and modification give exactly one original piece, the recorded range.
          if(outType == ItemMonikerOperationType.Split || outType == ItemMonikerOperationType.Modification)
          {
            outMonikers.Add(new ItemMoniker(lCs));
            return;
          }

          // The merge contents are split into items. A leading Unsafe marker is remembered, and
          // the type byte plus key are skipped. A nested merge block opening with the character
          // '[' is jumped over, and so are the parentheses. At most one chained split or
          // modification step per pass is followed. An item is emitted only at a MergeSeparator or
          // the end of the contents.
          bool lIsUnsafe = false;
          int lFirstIx = 0;
          int lFoundSlashOrPlusIx;
          for(int lIx3 = 0; lIx3 < lCs.Length; lIx3++)
          {
            if(lIx3 == lFirstIx && lCs[lIx3] == (byte) ItemMonikerChar.Unsafe)
            {
              lFirstIx++;
              lIsUnsafe = true;
            }
            else
            {
              lFoundSlashOrPlusIx = lIx3;
              if(lIx3 == lFirstIx)
              {
                lFoundSlashOrPlusIx = ItemMonikerKey.Parse(lCs, lIx3 + 1, out _, out _);
                if (lStr[lFoundSlashOrPlusIx] == '[') 
                {
                  lFoundSlashOrPlusIx = FindNestedEnd(lCs, lFoundSlashOrPlusIx, (byte) ItemMonikerChar.MergeClosingBracket) + 1;
                }
                lFoundSlashOrPlusIx = FindNestedEnd(lCs, lFoundSlashOrPlusIx, (byte) ItemMonikerChar.ClosingParentheses) + 1;
              }

              if(lCs[lFoundSlashOrPlusIx] == (byte) ItemMonikerChar.SplitSeparator ||
                lCs[lFoundSlashOrPlusIx] == (byte) ItemMonikerChar.ModificationSeparator)
              {
                lFoundSlashOrPlusIx = ItemMonikerKey.Parse(lCs, lFoundSlashOrPlusIx + 1, out _, out _);
                lFoundSlashOrPlusIx = FindNestedEnd(lCs, lFoundSlashOrPlusIx, (byte) ItemMonikerChar.ClosingParentheses) + 1;
              }

              if(outType == ItemMonikerOperationType.Merge &&
                 lCs[lFoundSlashOrPlusIx] != (byte) ItemMonikerChar.MergeSeparator &&
                 lFoundSlashOrPlusIx != lCs.Length)
              {
                // The item has more chained steps, so scanning resumes at the current byte without
                // emitting.
                lIx3 = lFoundSlashOrPlusIx - 1;
              }
              else
              {
                // An unsafe item is rebuilt with a literal "?" prefix in front of the bytes after
                // its marker; the next item starts one byte past the separator.
                string lStr1 = "";
                if(lIsUnsafe)
                  lStr1 = "?";

                lStr1 += lCs.ToString().Substring(lFirstIx, lFoundSlashOrPlusIx - lFirstIx);
                outMonikers.Add(new ItemMoniker(new CString(lStr1)));
                lIx3 = lFoundSlashOrPlusIx;
                lFirstIx = lFoundSlashOrPlusIx + 1;
                lIsUnsafe = false;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// recuperieration de monikers
    /// </summary>
    public void SearchLastOperationAuxiliaryMonikers(ItemMonikerList outMonikers, IntList outAuxIds, out ItemMonikerOperationType outType)
    {
      // Like SearchLastOperationOriginalMonikers, but for a split or modification it takes the
      // contents of the last segment's parentheses. Digit runs there become ids and the rest
      // become monikers. outAuxIds is appended to and never cleared, so callers pass an empty
      // list, as IsEquivalentSplit does.
      outMonikers.Clear();

      outType = ItemMonikerOperationType.Unknown;

      int lDummy = 1;
      if(IsUnsafe)
        lDummy++;

      int lIx = -1;
      int lIx1 = -1;
      int lEnd;
      for(int lIx2 = lDummy; lIx2 < text.Length; lIx2 = lEnd, lIx2++)
      {
        if(text[lIx2] == (byte) (int) ItemMonikerChar.ModificationSeparator ||
            text[lIx2] == (byte) (int) ItemMonikerChar.SplitSeparator)
        {
          if(text[lIx2] == (byte) (int) ItemMonikerChar.ModificationSeparator)
            outType = ItemMonikerOperationType.Modification;
          else if(text[lIx2] == (byte) (int) ItemMonikerChar.SplitSeparator)
            outType = ItemMonikerOperationType.Split;


          lIx = lIx2 + 1;
          // lIx moves to the OpeningParentheses after the key, then one past it, while lIx1 stops
          // one before the ClosingParentheses, bounding just the contents.
          lIx = ItemMonikerKey.Parse(text, lIx, out _, out _);
          lEnd = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.ClosingParentheses);
          lIx++;
          lIx1 = lEnd - 1;
        }
        else
        {
          lEnd = ItemMonikerKey.Parse(text, lIx2, out _, out _);

          if(text[lEnd] == (byte) (int) ItemMonikerChar.MergeOpeningBracket)
          {
            outType = ItemMonikerOperationType.Merge;

            lIx = lEnd + 1;
            lEnd = FindNestedEnd(text, lEnd, (byte) ItemMonikerChar.MergeClosingBracket) + 1;
            lIx1 = lEnd - 2;
          }

          lEnd = FindNestedEnd(text, lEnd, (byte) ItemMonikerChar.ClosingParentheses);
        }

        if(lEnd + 1 == text.Length)
        {
          if(lIx == -1 || lIx1 == -1)
            return;

          // Returns with nothing when the type's byte value is 0 or Creation.
          if((byte) outType == 0 || outType == ItemMonikerOperationType.Creation)
            return;

          string lStr = text.ToString().Substring(lIx, lIx1 - lIx + 1);
          CString lCs = new CString(lStr);

          bool lIsUnsafe = false;
          int lFirstIx = 0;
          int lIx3;
          for(int lIx4 = 0; lIx4 < lCs.Length; lIx4++)
          {
            if(lIx4 == lFirstIx && lCs[lIx4] == (byte) ItemMonikerChar.Unsafe)
            {
              lFirstIx++;
              lIsUnsafe = true;
            }
            else if(lCs[lIx4] != (byte) ItemMonikerChar.AdditionalIdentifiersSeparator)
            {
              // A decimal digit run is read as one id; the bytes 1 then 2 give 12. The final
              // decrement undoes the overshoot so the for-loop increment lands on the byte after
              // the number.
              if(lCs[lIx4] >= 48 && lCs[lIx4] <= 57)
              {
                int lId = 0;
                while(lCs[lIx4] >= 48 && lCs[lIx4] <= 57)
                {
                  lId = lId * 10 + (lCs[lIx4] - 48);
                  lIx4++;
                }

                outAuxIds.Add(lId);
                lIx4--;
              }
              else
              {
                lIx3 = lIx4;
                if(lIx4 == lFirstIx)
                {
                  lIx3 = ItemMonikerKey.Parse(lCs, lIx4 + 1, out _, out _);
                  if (lStr[lIx3] == '[') 
                  {
                    lIx3 = FindNestedEnd(lCs, lIx3, (byte) ItemMonikerChar.MergeClosingBracket) + 1;
                  }
                  lIx3 = FindNestedEnd(lCs, lIx3, (byte) ItemMonikerChar.ClosingParentheses) + 1;
                }

                bool lFoundSlashOrPlus = lCs[lIx3] == (byte) ItemMonikerChar.SplitSeparator
                                      || lCs[lIx3] == (byte) ItemMonikerChar.ModificationSeparator;
                // Unlike the original-piece search, chained split or modification steps are all
                // followed here in one go, until the byte after a closing parenthesis is neither
                // separator.
                if(lFoundSlashOrPlus)
                {
                  bool lContinue;
                  do
                  {
                    lIx3 = ItemMonikerKey.Parse(lCs, lIx3 + 1, out _, out _);
                    lIx3 = FindNestedEnd(lCs, lIx3, (byte) ItemMonikerChar.ClosingParentheses) + 1;
                    lContinue = lCs[lIx3] == (byte) ItemMonikerChar.SplitSeparator
                        || lCs[lIx3] == (byte) ItemMonikerChar.ModificationSeparator;
                  }
                  while(lContinue);
                }

                // Inside a merge block an item ends only at a MergeSeparator or the end of the
                // contents; otherwise scanning resumes from the current position.
                if(outType == ItemMonikerOperationType.Merge &&
                    lCs[lIx3] != (byte) ItemMonikerChar.MergeSeparator &&
                    lIx3 != lCs.Length)
                {
                  lIx4 = lIx3 - 1;
                }
                else
                {
                  // An unsafe piece is rebuilt with a literal "?" prefix; the rest of the piece is
                  // copied from after its marker.
                  string lDummy1 = "";
                  if(lIsUnsafe)
                    lDummy1 = "?";

                  lDummy1 += lCs.ToString().Substring(lFirstIx, lIx3 - lFirstIx);
                  outMonikers.Add(new ItemMoniker(new CString(lDummy1)));
                  lIx4 = lIx3;
                  lFirstIx = lIx3 + 1;
                  lIsUnsafe = false;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// recuperieration de monikers
    /// </summary>
    public void SearchAuxiliaryMonikers(ItemMonikerList outMonikers)
    {
      // Collects auxiliary monikers segment by segment from inside each segment's parentheses. The
      // markers before each collected moniker are stripped. The whole method returns at empty
      // parentheses, a raw auxiliary string, a byte equal to '-', or a key ending at the last
      // byte.
      outMonikers.Clear();

      int lDummy = 1;
      if(IsUnsafe)
        lDummy++;

      int lIx2;
      for(int lIx3 = lDummy; lIx3 < text.Length; lIx3++)
      {
        if(text[lIx3] == (byte) (int) ItemMonikerChar.ModificationSeparator)
        {
          lIx3 = ItemMonikerKey.Parse(text, lIx3 + 1, out _, out _);
          lIx2 = FindNestedEnd(text, lIx3, (byte) ItemMonikerChar.ClosingParentheses);
        }
        else if(text[lIx3] == (byte) (int) ItemMonikerChar.SplitSeparator)
        {
          lIx3 = ItemMonikerKey.Parse(text, lIx3 + 1, out _, out _);
          lIx2 = FindNestedEnd(text, lIx3, (byte) ItemMonikerChar.ClosingParentheses);
        }
        else
        {
          lIx3 = ItemMonikerKey.Parse(text, lIx3, out _, out _);

          if(text[lIx3] == (byte) (int) ItemMonikerChar.MergeOpeningBracket)
            lIx3 = FindNestedEnd(text, lIx3, (byte) ItemMonikerChar.MergeClosingBracket) + 1;

          lIx2 = FindNestedEnd(text, lIx3, (byte) ItemMonikerChar.ClosingParentheses);
        }

        // The scan range is narrowed to the inside of the parentheses: lIx3 moves past the opening
        // one and lIx2 before the closing one.
        if(text[lIx3] == (byte) ItemMonikerChar.OpeningParentheses)
          lIx3++;

        if(text[lIx2] == (byte) ItemMonikerChar.ClosingParentheses)
          lIx2--;

        while(true)
        {
          if(lIx3 > lIx2)
            return;

          if(text[lIx3] == (byte) (int) ItemMonikerChar.AdditionalIdentifiersOpening)
            return;

          // A digit or separator means the monikers of this segment are done; lIx3 jumps to the
          // closing parenthesis so the outer loop continues with the next segment.
          if(char.IsDigit((char) text[lIx3]) || text[lIx3] == (byte) (int) ItemMonikerChar.AdditionalIdentifiersSeparator)
          {
            lIx3 = lIx2 + 1;
            break;
          }

          if(text[lIx3] == (byte) '-')
            return;

          // The Unsafe marker is skipped, so the collected substring starts at the type byte and
          // carries no marker.
          if(text[lIx3] == (byte) ItemMonikerChar.Unsafe)
            lIx3++;

          int lIx = lIx3 + 1;
          lIx = ItemMonikerKey.Parse(text, lIx, out _, out _);

          // A key followed directly by a separator has no parentheses, so the scan of this segment
          // stops without adding it.
          if(text[lIx] == (byte) ItemMonikerChar.AdditionalIdentifiersSeparator)
            break;

          if(lIx == text.Length - 1)
            return;

          if(text[lIx] == (byte) ItemMonikerChar.MergeOpeningBracket)
          {
            lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.MergeClosingBracket) + 1;
            lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.ClosingParentheses);
          }
          else
          {
            lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.ClosingParentheses);
            // Chained modification or split steps belong to the same auxiliary moniker, so their
            // keys and parentheses are swallowed before the substring is cut.
            while(text[lIx + 1] == (byte) ItemMonikerChar.ModificationSeparator ||
                   text[lIx + 1] == (byte) ItemMonikerChar.SplitSeparator)
            {
              lIx = ItemMonikerKey.Parse(text, lIx + 2, out _, out _);
              lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.ClosingParentheses);
            }
          }

          string lStr = text.ToString().Substring(lIx3, lIx - lIx3 + 1);
          CString lCs = new CString(lStr);
          outMonikers.Add(new ItemMoniker(lCs));
          // Skips the closing byte and the separator after it, landing on the next auxiliary
          // entry.
          lIx3 = lIx + 2;
        }
      }
    }

    /// <summary>
    /// Permet d'obtenir la dernière opération d'un composant
    /// </summary>
    public void FindLastOperation(out ItemLevelKey outLevelKey, out int outId)
    {
      // Empty text leaves these defaults: an empty level key and id 0.
      outLevelKey = ItemLevelKey.Empty;
      outId = 0;

      int lIx = 1;
      if(IsUnsafe) lIx++;

      // Each pass parses a key, skips an optional merge block and the parentheses, then lands on
      // the separator; the loop increment steps onto the next key, so the outputs end holding the
      // last key parsed.
      for(; lIx < text.Length; lIx++)
      {
        lIx = ItemMonikerKey.Parse(text, lIx, out outLevelKey, out outId);

        if(text[lIx] == (byte) ItemMonikerChar.MergeOpeningBracket)
          lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.MergeClosingBracket) + 1;

        lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.ClosingParentheses) + 1;
      }
    }

    /// <summary>
    /// Permet d'obtenir la dernière opération d'un composant
    /// </summary>
    public void FindLastOperation(out ItemLevelKey outLevelKey, IntList outIds)
    {
      // Same walk as the overload above, with each key's ids passed to the list form of
      // ItemMonikerKey.Parse.
      outIds.Clear();
      outLevelKey = ItemLevelKey.Empty;

      int lIx = 1;
      if(IsUnsafe) lIx++;

      for(; lIx < text.Length; lIx++)
      {
        lIx = ItemMonikerKey.Parse(text, lIx, out outLevelKey, outIds);

        if(text[lIx] == (byte) ItemMonikerChar.MergeOpeningBracket)
          lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.MergeClosingBracket) + 1;

        lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.ClosingParentheses) + 1;
      }
    }

    /// <summary>
    /// Permet d'obtenir la dernière opération d'un composant
    /// </summary>
    public void FindLastOperation(out ItemLevelKey outLevelKey, IntList outIds, out ItemMonikerOperationType outMonType, IntList outPrevIds)
    {
      // Besides the last key, reports the kind of step that produced it and appends, before each
      // later key, the ids held by outIds to outPrevIds.
      outLevelKey = ItemLevelKey.Empty;
      outMonType = ItemMonikerOperationType.Unknown;

      outIds.Clear();
      outPrevIds.Clear();

      int lStart = 1;
      if(IsUnsafe)
        lStart++;

      for(int lIx = lStart; lIx < text.Length; lIx++)
      {
        if(lIx == lStart)
          outMonType = ItemMonikerOperationType.Creation;
        else
        {
          // The byte just before a later key is the separator that introduced it, which decides
          // between split and modification.
          if(text[lIx - 1] == (byte) ItemMonikerChar.SplitSeparator)
            outMonType = ItemMonikerOperationType.Split;
          else if(text[lIx - 1] == (byte) ItemMonikerChar.ModificationSeparator)
            outMonType = ItemMonikerOperationType.Modification;

          outPrevIds.AddRange(outIds);
        }

        int lNewIx = ItemMonikerKey.Parse(text, lIx, out outLevelKey, outIds);
        if(text[lNewIx] == (byte) ItemMonikerChar.MergeOpeningBracket)
        {
          // Merge is reported only when the merge bracket follows the key starting at index 1, the
          // first key of a moniker without the Unsafe marker; otherwise the kind set above stands.
          if(lIx == 1)
            outMonType = ItemMonikerOperationType.Merge;

          lNewIx = FindNestedEnd(text, lNewIx, (byte) ItemMonikerChar.MergeClosingBracket) + 1;
        }

        lIx = lNewIx;

        lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.ClosingParentheses) + 1;
      }
    }

    /// <summary>
    /// Permet d'obtenir les monikers auxiliares dans la dernière opération
    /// </summary>
    public void FindLastOperationAuxMonikers(ItemMonikerList outMonikers)
    {
      // Finds the last segment and parses its parenthesised contents. Bytes that are digits, '-'
      // or AdditionalIdentifiersSeparator are skipped as id material. Anything else starts an
      // auxiliary moniker read by Parse. Pieces equal to Empty are dropped.
      outMonikers.Clear();

      int lId = 0;
      int lIx = 1;
      if(IsUnsafe) lIx++;

      int lIx1;
      for(; lIx < text.Length; lIx = lIx1, lIx++)
      {
        lIx = ItemMonikerKey.Parse(text, lIx, out _, out lId);

        if(text[lIx] == (byte) ItemMonikerChar.MergeOpeningBracket)
          lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.MergeClosingBracket) + 1;

        lIx1 = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.ClosingParentheses) + 1;
        if(lIx1 == text.Length)
        {
          // The substring takes the bytes strictly between the last segment's parentheses: lIx is
          // on the opening one and lIx1 is one past the closing one.
          string lStr = text.ToString().Substring(lIx + 1, lIx1 - lIx - 2);
          CString lCs = new CString(lStr);
          for(int lIx2 = 0; lIx2 < lCs.Length; lIx2++)
          {
            if(lCs[lIx2] != (byte) '-' &&
                (lCs[lIx2] < 48 || lCs[lIx2] > 57) &&
                lCs[lIx2] != (byte) ItemMonikerChar.AdditionalIdentifiersSeparator)
            {
              ItemMoniker lMoniker;
              // Parse returns where the moniker ended; the for-loop increment then moves past that
              // separator.
              lIx2 = Parse(lCs, lIx2, out lMoniker);
              if(!(lMoniker == Empty))
                outMonikers.Add(lMoniker);
            }
          }
        }
      }
    }

    /// <summary>
    /// Permet de remplacer les monikers auxiliares de la dernière opération
    /// </summary>
    public void ReplaceLastOperationAuxMonikers(ItemMonikerList inMonikers)
    {
      // Replaces, in order, each auxiliary moniker in the last segment's parentheses with the text
      // of the next entry of inMonikers. When inMonikers runs out, each further moniker is removed
      // together with the byte after it. Ids are left in place.
      int lId = 0;
      int lIx = 1;
      if(IsUnsafe) lIx++;

      CStringBuilder lText = new CStringBuilder(text.Length);
      lText.Add(text);
      int lCount = 0;
      int lIx1;
      for(; lIx < text.Length; lIx = lIx1, lIx++)
      {
        lIx = ItemMonikerKey.Parse(text, lIx, out _, out lId);

        if(text[lIx] == (byte) ItemMonikerChar.MergeOpeningBracket)
          lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.MergeClosingBracket) + 1;

        lIx1 = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.ClosingParentheses) + 1;
        if(lIx1 == text.Length)
        {
          string lStr = text.ToString().Substring(lIx + 1, lIx1 - lIx - 2);
          CString lCs = new CString(lStr);
          int lIx2 = 0;
          // lTextIx starts at the opening parenthesis and advances by each inserted moniker plus
          // one separator byte, so replacements are laid down one after another from the start of
          // the parentheses.
          int lTextIx = lIx;
          for(; lIx2 < lCs.Length; lIx2++)
          {
            if(lCs[lIx2] != (byte) '-' &&
                (lCs[lIx2] < 48 || lCs[lIx2] > 57) &&
                lCs[lIx2] != (byte) ItemMonikerChar.AdditionalIdentifiersSeparator)
            {
              ItemMoniker lMoniker;
              int lIx3 = Parse(lCs, lIx2, out lMoniker);
              if(!(lMoniker == Empty))
              {
                int lIndex = lTextIx + 1;
                int lCount1 = lIx3 - lIx2;
                // The old moniker's byte count is taken from the parse of the original contents,
                // not from the builder, whose length changes as replacements go in.
                lText.RemoveRange(lIndex, lCount1);

                if(lCount < inMonikers.Count)
                {
                  string lStr1 = inMonikers[lCount].ToString();
                  // Characters are inserted back to front at the same index so they end up in
                  // reading order; each character is cast to a byte.
                  for(int lIx4 = lStr1.Length - 1; lIx4 >= 0; lIx4--)
                  {
                    byte lValue = (byte) lStr1[lIx4];
                    lText.Insert(lIndex, lValue);
                  }

                  lCount++;
                  lTextIx += lStr1.Length + 1;
                }
                else
                {
                  // With no replacement left, the byte after the removed moniker, its separator,
                  // is removed too, so no doubled separator remains.
                  lText.RemoveRange(lIndex, 1);
                }

                lIx2 = lIx3;
              }
            }
          }
        }
      }

      text = lText.ToCString();
    }

    private static int Parse(CString inString, int inStart, out ItemMoniker outMoniker)
    {
      // Reads one auxiliary moniker starting at inStart and returns the index where it stopped,
      // normally its trailing separator. It returns Length - 1 early, with the output still Empty,
      // when a block opened by byte 60 runs to the end.
      outMoniker = Empty;

      bool lHasUnsafeStr = false;
      int lStart = inStart;
      int lIx;
      for(lIx = inStart; lIx < inString.Length; lIx++)
      {
        if(inString[lIx] == 60)
        {
          lIx = inString.FindNestedEnd(lIx, 62);
          if(lIx == inString.Length - 1)
            return inString.Length - 1;
        }
        else
        {
          // An Unsafe marker shifts the expected start of the type byte by one and is reproduced
          // as a "?" prefix in the result.
          if(inString[lIx] == (byte) ItemMonikerChar.Unsafe)
          {
            lHasUnsafeStr = true;
            lStart++;
          }
          else
          {
            // An ASCII letter at the moniker's start is its type byte; the key after it is parsed,
            // minus one so the loop increment lands on the byte that follows.
            if(lIx == lStart && ((inString[lIx] >= 97 && inString[lIx] <= 122) ||
                                   (inString[lIx] >= 65 && inString[lIx] <= 90)))
            {
              lIx = ItemMonikerKey.Parse(inString, lIx + 1, out _, out _) - 1;
            }
            else
            {
              // A separator, or reaching the last byte by plain stepping, ends the moniker; that
              // stopping byte is not part of the substring.
              if(inString[lIx] == (byte) ItemMonikerChar.AdditionalIdentifiersSeparator ||
                 lIx == inString.Length - 1)
                break;

              // Nested merge blocks, parentheses and chained split or modification steps are
              // jumped over whole, so separators inside them never end the moniker.
              if(inString[lIx] == (byte) ItemMonikerChar.MergeOpeningBracket)
                lIx = FindNestedEnd(inString, lIx, (byte) ItemMonikerChar.MergeClosingBracket);
              else if(inString[lIx] == (byte) ItemMonikerChar.OpeningParentheses)
                lIx = FindNestedEnd(inString, lIx, (byte) ItemMonikerChar.ClosingParentheses);
              else if(inString[lIx] == (byte) ItemMonikerChar.SplitSeparator ||
                      inString[lIx] == (byte) ItemMonikerChar.ModificationSeparator)
              {
                lIx = ItemMonikerKey.Parse(inString, lIx + 1, out _, out int _);
                lIx = FindNestedEnd(inString, lIx, (byte) ItemMonikerChar.ClosingParentheses);
              }
            }
          }
        }
      }

      string lStr = lHasUnsafeStr ? "?" : "";
      lStr += inString.ToString().Substring(lStart, lIx - lStart);

      outMoniker = new ItemMoniker(new CString(lStr));
      return lIx;
    }

    /// <summary>
    /// Array form of the list overload below, copying the ids in the same order.
    /// </summary>
    public int[] FindLastOperationAuxIdentifiers()
    {
      IntList lIds = new IntList();
      FindLastOperationAuxIdentifiers(lIds);

      int[] lThis = new int[lIds.Count];
      for(int lIx = 0; lIx < lIds.Count; lIx++)
        lThis[lIx] = lIds[lIx];

      return lThis;
    }

    /// <summary>
    /// Reads the ids at the end of the text, scanning backwards from just before the final closing
    /// parenthesis. For text ending in opening parenthesis, 4, separator, 12, closing parenthesis,
    /// the result is 4 then 12. A nested closing parenthesis, such as the end of an auxiliary
    /// moniker, stops the scan with the ids found so far.
    /// </summary>
    public void FindLastOperationAuxIdentifiers(IntList outAuxIds)
    {
      outAuxIds.Clear();
      if(IsEmpty)
        return;

      CStringBuilder lText = new CStringBuilder(text.Length);
      lText.Add(text);
      // Text that does not end in ClosingParentheses has no trailing id list, so the result stays
      // empty.
      if(lText[lText.Count - 1] != (byte) ItemMonikerChar.ClosingParentheses)
        return;

      CStringBuilder lAuxId = new CStringBuilder();
      for(int lIx = lText.Count - 2; lIx >= 0; lIx--)
      {
        if(lText[lIx] == (byte) ItemMonikerChar.AdditionalIdentifiersSeparator ||
           lText[lIx] == (byte) ItemMonikerChar.OpeningParentheses ||
           lText[lIx] == (byte) ItemMonikerChar.ClosingParentheses)
        {
          if(lAuxId.Count != 0)
          {
            string lStr = lAuxId.ToString();
            bool lParsed = int.TryParse(lStr, out int lResult);
            if(lParsed)
            {
              // Ids are found right to left, so each is inserted at the front to keep text order.
              outAuxIds.Insert(0, lResult);
              lAuxId.Clear();
            }
          }

          if(lText[lIx] == (byte) ItemMonikerChar.OpeningParentheses)
            break;

          if(lText[lIx] == (byte) ItemMonikerChar.ClosingParentheses)
            return;
        }
        else
        {
          // Bytes are prepended, rebuilding the digit run in reading order while the scan walks
          // backwards.
          lAuxId.Insert(0, lText[lIx]);
        }
      }
    }

    /// <summary>
    /// Permet de remplacer le dernier identifiant auxiliaire du moniker
    /// </summary>
    public void ReplaceLastAuxIdentifier(int inNewAuxId)
    {
      // Overwrites the last id in the final parentheses with inNewAuxId. The text is left
      // unchanged when the last entry ends in a nested closing parenthesis, is a raw auxiliary
      // string, or no separator or opening parenthesis precedes it.
      CStringBuilder lTmpText = new CStringBuilder(text.Length);
      lTmpText.Add(text);

      int lCount = 0;
      int lIx;
      bool lClosingParentheses = false;
      for(lIx = lTmpText.Count - 1; lIx >= 0; lIx--)
      {
        byte lChr = lTmpText[lIx];
        if(lChr == (byte) ItemMonikerChar.ClosingParentheses)
        {
          if(!lClosingParentheses)
          {
            lClosingParentheses = true;
          }
          else
          {
            return;
          }
        }
        else if(lChr == (byte) ItemMonikerChar.AdditionalIdentifiersClosing)
        {
          return;
        }
        else if(lChr == (byte) ItemMonikerChar.AdditionalIdentifiersSeparator ||
                lChr == (byte) ItemMonikerChar.OpeningParentheses)
        {
          break;
        }
        else
        {
          lCount++;
        }
      }

      // lIx now points at the first byte of the last entry; it is 0 when the scan ran off the
      // start, and the method then returns.
      lIx++;
      if(lIx <= 0)
        return;

      string lStr = inNewAuxId.ToString();
      int lStrLen = lStr.Length;
      // The old id's span is resized to the new digit count, padding with placeholder bytes (48)
      // or removing bytes. Replacing 7 with 123 inserts two bytes, then all three are overwritten
      // below.
      if(lStrLen > lCount)
        lTmpText.InsertMulti(lIx, lStrLen - lCount, 48);
      else if(lStrLen < lCount)
        lTmpText.RemoveRange(lIx, lCount - lStrLen);

      for(int lIx1 = 0; lIx1 < lStrLen; lIx1++)
      {
        byte lValue = (byte) lStr[lIx1];
        lTmpText.ReplaceAt(lIx + lIx1, lValue);
      }

      text = lTmpText.ToCString();
    }

    /// <summary>
    /// Permet de remplacer n'importe quel identifiant auxiliaire du moniker
    /// </summary>
    public void ReplaceAuxIdentifier(int inIx, int inNewAuxId)
    {
      CStringBuilder lTmpText = new CStringBuilder(text.Length);
      lTmpText.Add(text);

      int lIx;
      // Scanning starts before the final byte and stops at the previous ClosingParentheses, or
      // ends at -1 when there is none; the id list is taken to begin two bytes after that
      // position.
      for(lIx = lTmpText.Count - 2; lIx >= 0; lIx--)
      {
        if(lTmpText[lIx] == (byte) ItemMonikerChar.ClosingParentheses)
        {
          break;
        }
      }

      int lCount = 0;
      // The inIx-th id is reached by counting AdditionalIdentifiersSeparator bytes from that
      // start; index 0 needs no separator.
      for(lIx += 2; lIx < lTmpText.Count && lCount < inIx; lIx++)
      {
        if(lTmpText[lIx] == (byte) ItemMonikerChar.AdditionalIdentifiersSeparator)
        {
          lCount++;
        }
      }

      if(lCount != inIx)
      {
        // Fewer separators than inIx were found before the end of the text.
        throw new Exception("At least " + (inIx + 1) +
          " auxiliary identifiers were expected, only " + (lCount + 1) + " have been found.");
      }

      int lIndex = lIx;
      int lOldIdLength = 0;
      for(; lIx < lTmpText.Count; lIx++)
      {
        byte lChr = lTmpText[lIx];
        if(lChr == (byte) ItemMonikerChar.ClosingParentheses ||
           lChr == (byte) ItemMonikerChar.AdditionalIdentifiersSeparator)
          break;

        lOldIdLength++;
      }

      // No closing parenthesis or separator ended the id, so the text is left unchanged.
      if(lIx >= lTmpText.Count)
        return;

      string lStr = inNewAuxId.ToString();
      int lNewIdLength = lStr.Length;
      // Same resize-then-overwrite technique as ReplaceLastAuxIdentifier, applied at the start of
      // the chosen id.
      if(lNewIdLength > lOldIdLength)
        lTmpText.InsertMulti(lIndex, lNewIdLength - lOldIdLength, 48);
      else if(lNewIdLength < lOldIdLength)
        lTmpText.RemoveRange(lIndex, lOldIdLength - lNewIdLength);

      for(int lIx1 = 0; lIx1 < lNewIdLength; lIx1++)
      {
        byte lValue = (byte) lStr[lIx1];
        lTmpText.ReplaceAt(lIndex + lIx1, lValue);
      }

      text = lTmpText.ToCString();
    }

    public int GetAuxIdentifiersCount()
    {
      // Counts the entries after the last nested closing parenthesis or merge bracket by counting
      // separators and the opening parenthesis. The text opening parenthesis, 1, separator, 2,
      // separator, 3, closing parenthesis gives 3. A raw auxiliary string closing before that
      // point gives 0.
      CStringBuilder lTmpText = new CStringBuilder(text.Length);
      lTmpText.Add(text);

      int lCount = 0;
      int lIx;
      for(lIx = lTmpText.Count - 2; lIx >= 0; lIx--)
      {
        if(lTmpText[lIx] == (byte) ItemMonikerChar.AdditionalIdentifiersClosing)
        {
          return 0;
        }
        else if(lTmpText[lIx] == (byte) ItemMonikerChar.AdditionalIdentifiersSeparator ||
                lTmpText[lIx] == (byte) ItemMonikerChar.OpeningParentheses)
        {
          lCount++;
        }

        if(lTmpText[lIx] == (byte) ItemMonikerChar.ClosingParentheses ||
          lTmpText[lIx] == (byte) ItemMonikerChar.MergeClosingBracket)
          break;
      }

      return lCount;
    }

    /// <summary>
    /// Permet de supprimer le dernier identifiant auxiliaire du moniker
    /// </summary>
    public void RemoveLastAuxIdentifier(Version inVersion)
    {
      // Monikers from versions before the one in this check use the older removal rule, which
      // removes a different range of bytes.
      if(inVersion.IsBefore(7, 13, 242))
      {
        RemoveLastAuxIdentifier_v1();
      }
      else
      {
        RemoveLastAuxIdentifier_v2(inVersion);
      }
    }

    /// <summary>
    /// Permet de supprimer le dernier identifiant auxiliaire du moniker
    /// </summary>
    private void RemoveLastAuxIdentifier_v2(Version inVersion)
    {
      // Removes the last id of the final parentheses. The text is left unchanged when a second
      // closing parenthesis or an AdditionalIdentifiersClosing comes first while scanning
      // backwards.
      CStringBuilder lTmpText = new CStringBuilder(text.Length);
      lTmpText.Add(text);

      int lCount = 0;
      int lStart = 0;
      bool lClosingParentheses = false;
      for(int lIx = lTmpText.Count - 1; lIx >= 0; lIx--)
      {
        byte lChr = lTmpText[lIx];
        if(lChr == (byte) ItemMonikerChar.ClosingParentheses)
        {
          if(!lClosingParentheses)
          {
            lClosingParentheses = true;
          }
          else
          {
            return;
          }
        }
        else if(lChr == (byte) ItemMonikerChar.AdditionalIdentifiersClosing)
        {
          return;
        }
        else if(lChr == (byte) ItemMonikerChar.AdditionalIdentifiersSeparator)
        {
          // The separator is removed together with the id, so opening parenthesis, 4, separator,
          // 12, closing parenthesis becomes opening parenthesis, 4, closing parenthesis.
          lStart = lIx;
          lCount++;
          break;
        }
        else if(lChr == (byte) ItemMonikerChar.OpeningParentheses)
        {
          // A lone id is removed without touching the opening parenthesis, leaving empty
          // parentheses.
          lStart = lIx + 1;
          break;
        }
        else
        {
          lCount++;
        }
      }

      lTmpText.RemoveRange(lStart, lCount);
      text = lTmpText.ToCString();
    }

    /// <summary>
    /// Permet de supprimer le dernier identifiant auxiliaire du moniker
    /// </summary>
    private void RemoveLastAuxIdentifier_v1()
    {
      CStringBuilder lTmpText = new CStringBuilder(text.Length);
      lTmpText.Add(text);

      int lCount = 0;
      int lIx;
      bool lFound = false;
      // Every ClosingParentheses byte is passed over rather than stopping at a second one, and the
      // removed range starts at the separator or OpeningParentheses found, so that byte goes
      // together with the id bytes.
      for(lIx = lTmpText.Count - 1; lIx >= 0; lIx--)
      {
        byte lChr = lTmpText[lIx];
        if(lChr != (byte) ItemMonikerChar.ClosingParentheses)
        {
          if(lChr == (byte) ItemMonikerChar.AdditionalIdentifiersClosing)
          {
            lFound = false;
            break;
          }
          else if(lChr == (byte) ItemMonikerChar.AdditionalIdentifiersSeparator)
          {
            lFound = true;
            break;
          }
          else if(lChr == (byte) ItemMonikerChar.OpeningParentheses)
          {
            lFound = true;
            break;
          }
          else
          {
            lCount++;
          }
        }
      }

      if(!lFound)
        return;

      lTmpText.RemoveRange(lIx, lCount + 1);
      text = lTmpText.ToCString();
    }

    /// <summary>
    /// Permet de remplacer le dernier level key et l'id associé dans le moniker
    /// </summary>
    public void ReplaceLastOperationObsolete(ItemLevelKey inLevelKey, ItemOperationKey inOpKey)
    {
      // Only the first element of inOpKey, read through its indexer, is used.
      ReplaceLastOperation(inLevelKey, inOpKey[0]);
    }

    public void ReplaceLastOperation(ItemLevelKey inLevelKey, ItemOperationKey inOpKey)
    {
      // Replaces the key that starts right after the type byte, the first key in the text. The
      // rebuilt key is the level key between level brackets when it is non-empty, followed by the
      // operation key's text.
      int lIx = 1;
      if(IsUnsafe)
        lIx++;

      // The fresh list only satisfies the Parse overload; only the end index is used, to size the
      // range removed.
      int lIx1 = ItemMonikerKey.Parse(text, lIx, out _, new IntList());

      CStringBuilder lText = new CStringBuilder(text.Length);
      lText.Add(text);
      lText.RemoveRange(lIx, lIx1 - lIx);

      string lStr = inOpKey.ToString();
      // Every insertion goes to the same index. The op text goes in back to front, then the
      // closing level bracket, the level key and the opening level bracket each land before it, so
      // the result reads opening bracket, level key, closing bracket, op key.
      for(int lIx2 = lStr.Length - 1; lIx2 >= 0; lIx2--)
      {
        byte lValue = (byte) lStr[lIx2];
        lText.Insert(lIx, lValue);
      }

      if(!inLevelKey.IsEmpty)
      {
        lText.Insert(lIx, (byte) ItemMonikerChar.LevelClosingBracket);
        lStr = inLevelKey.ToString();
        for(int lIx3 = lStr.Length - 1; lIx3 >= 0; lIx3--)
        {
          byte lValue = (byte) lStr[lIx3];
          lText.Insert(lIx, lValue);
        }

        lText.Insert(lIx, (byte) ItemMonikerChar.LevelOpeningBracket);
      }

      text = lText.ToCString();
    }

    public void ReplaceLastOperation(ItemLevelKey inLevelKey, int inId)
    {
      int lIx = 1;
      if(IsUnsafe)
        lIx++;

      // Same replacement as the overload above, with inId written in decimal as the new operation
      // id.
      int lLastIx = ItemMonikerKey.Parse(text, lIx, out _, out _);

      CStringBuilder lText = new CStringBuilder(text.Length);
      lText.Add(text);
      lText.RemoveRange(lIx, lLastIx - lIx);

      string lStr = inId.ToString();
      for(int lIx1 = lStr.Length - 1; lIx1 >= 0; lIx1--)
      {
        byte lValue = (byte) lStr[lIx1];
        lText.Insert(lIx, lValue);
      }

      if(!inLevelKey.IsEmpty)
      {
        lText.Insert(lIx, (byte) ItemMonikerChar.LevelClosingBracket);
        lStr = inLevelKey.ToString();
        for(int lIx2 = lStr.Length - 1; lIx2 >= 0; lIx2--)
        {
          byte lValue = (byte) lStr[lIx2];
          lText.Insert(lIx, lValue);
        }

        lText.Insert(lIx, (byte) ItemMonikerChar.LevelOpeningBracket);
      }

      text = lText.ToCString();
    }

    public void ReplaceLastOperation(ItemLevelKey inLevelKey, int inId, bool inOnlyFirst)
    {
      int lIx = 1;
      if(IsUnsafe)
        lIx++;

      int lLastIx;
      // With inOnlyFirst, the removed range ends where ItemMonikerKey.ParseOnlyFirst stops instead
      // of Parse; the inserted text is built the same way.
      if(inOnlyFirst)
        lLastIx = ItemMonikerKey.ParseOnlyFirst(text, lIx, out _, out _);
      else
        lLastIx = ItemMonikerKey.Parse(text, lIx, out _, out _);

      var lText = new CStringBuilder(text.Length);
      lText.Add(text);
      lText.RemoveRange(lIx, lLastIx - lIx);

      string lStr = inId.ToString();
      for(int lIx1 = lStr.Length - 1; lIx1 >= 0; lIx1--)
      {
        byte lValue = (byte) lStr[lIx1];
        lText.Insert(lIx, lValue);
      }

      if(!inLevelKey.IsEmpty)
      {
        lText.Insert(lIx, (byte) ItemMonikerChar.LevelClosingBracket);
        lStr = inLevelKey.ToString();
        for(int lIx2 = lStr.Length - 1; lIx2 >= 0; lIx2--)
        {
          byte lValue = (byte) lStr[lIx2];
          lText.Insert(lIx, lValue);
        }

        lText.Insert(lIx, (byte) ItemMonikerChar.LevelOpeningBracket);
      }

      text = lText.ToCString();
    }

    /// <summary>
    /// Permet d'ajouter l'identifiant auxiliaire du moniker
    /// </summary>
    public void AddLastAuxIdentifier(int inAuxId)
    {
      // Appends inAuxId to the parentheses of the first segment not followed by a modification or
      // split step, normally the last one. Opening parenthesis, 4, closing parenthesis becomes
      // opening parenthesis, 4, separator, 9, closing parenthesis, while empty parentheses receive
      // just the id.
      int lIx = 1;
      if(IsUnsafe)
        lIx++;

      IntList lIds = new IntList();
      // Two increments step past the closing parenthesis and the following separator onto the next
      // key.
      for(; lIx < text.Length; lIx++, lIx++)
      {
        lIx = ItemMonikerKey.Parse(text, lIx, out _, lIds);

        if(text[lIx] == (byte) ItemMonikerChar.MergeOpeningBracket)
          lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.MergeClosingBracket);

        // The text is returned unchanged when the byte after the key is already
        // ClosingParentheses.
        if(text[lIx] == (byte) ItemMonikerChar.ClosingParentheses)
          return;

        lIx = FindNestedEnd(text, lIx, (byte) ItemMonikerChar.ClosingParentheses);
        if(lIx == text.Length - 1)
        {
          // A final segment whose parentheses end in a raw auxiliary string is left unchanged;
          // otherwise lIx stays on its closing parenthesis, where the id is inserted.
          if(text[lIx - 1] != (byte) ItemMonikerChar.AdditionalIdentifiersClosing)
            break;
          return;
        }

        if(text[lIx + 1] != (byte) ItemMonikerChar.ModificationSeparator &&
            text[lIx + 1] != (byte) ItemMonikerChar.SplitSeparator)
          break;
      }

      CStringBuilder lText = new CStringBuilder(text.Length);
      lText.Add(text);

      string lStr = inAuxId.ToString();
      for(int lIx2 = lStr.Length - 1; lIx2 >= 0; lIx2--)
      {
        byte lValue = (byte) lStr[lIx2];
        lText.Insert(lIx, lValue);
      }

      // A separator is inserted before the new id unless it directly follows OpeningParentheses,
      // where it becomes the only entry.
      if(lText[lIx - 1] != (byte) ItemMonikerChar.OpeningParentheses)
        lText.Insert(lIx, (byte) ItemMonikerChar.AdditionalIdentifiersSeparator);

      text = lText.ToCString();
    }

    /// <summary>
    /// Permet de rehooker tous les monikers.
    /// Rehook les monikers avec les mappings
    /// sauf si le moniker est non visible au monde calcul.
    /// </summary>
    public bool Rehook(OperationMappingList inKeyMap)
    {
      bool lRet = false;
      // Mappings are tried in ReversedItems order and the first one that changes the text ends the
      // loop, so a call applies at most one mapping.
      foreach(OperationMapping lKeyMap in inKeyMap.ReversedItems)
      {
        if(Rehook(lKeyMap))
        {
          lRet = true;
          break;
        }
      }

      return lRet;
    }

    /// <summary>
    /// Rebuilds the text byte by byte and replaces each operation id found in inKeyMap with its
    /// mapped value. Type bytes, level keys, id suffixes of digits and '.', structural bytes and
    /// raw auxiliary blocks are copied unchanged. The text is replaced only when an id was mapped,
    /// and the return value says whether it was.
    /// </summary>
    public bool Rehook(OperationMapping inKeyMap)
    {
      CStringBuilder lNewMoniker = new CStringBuilder();
      bool lRet = false;
      int lTotalMonikerCount = text.Length;
      int lMonikerIx = 0;

      if(IsUnsafe)
      {
        lMonikerIx++;
        lNewMoniker.Add((byte) ItemMonikerChar.Unsafe);
      }

      bool lMergeFlag = false;
      while(lMonikerIx < lTotalMonikerCount)
      {
        byte lChr = text[lMonikerIx];
        // Outside the state set by a SplitSeparator, a digit or '-' starts an auxiliary id run,
        // copied verbatim with any AuxiliaryIdentifiersSeparator bytes and never mapped.
        if((!lMergeFlag && lChr >= 48 && lChr <= 57) || lChr == (byte) '-')
        {
          lNewMoniker.Add(lChr);
          lMonikerIx++;

          while(true)
          {
            lChr = text[lMonikerIx];
            if((lChr < 48 || lChr > 57) && lChr != (byte) '-' && lChr != (byte) ItemMonikerChar.AuxiliaryIdentifiersSeparator)
              break;

            lNewMoniker.Add(lChr);
            lMonikerIx++;
          }
        }
        else
        {
          // A key start: while lMergeFlag is clear, the byte here is copied first; after a
          // SplitSeparator the key begins immediately and nothing extra is copied.
          if(!lMergeFlag)
          {
            lNewMoniker.Add(lChr);
            lMonikerIx++;
          }

          lMergeFlag = false;

          lMonikerIx = ItemLevelKey.ParseLevelKey(text, lMonikerIx, out ItemLevelKey lLevelKey);

          if(!lLevelKey.IsEmpty)
          {
            lNewMoniker.Add((byte) ItemMonikerChar.LevelOpeningBracket);
            lNewMoniker.Add(lLevelKey.Text);
            lNewMoniker.Add((byte) ItemMonikerChar.LevelClosingBracket);
          }

          // The id is read as a decimal run; 12 is looked up as 12, and a mapping 12 to 30 writes
          // 30 in its place.
          int lId = 0;
          while(true)
          {
            lChr = text[lMonikerIx];
            if(lChr < 48 || lChr > 57)
              break;

            lMonikerIx++;
            lId = lId * 10 + (lChr - 48);
          }

          if(inKeyMap.ContainsKey(lId))
          {
            lRet = true;
            lNewMoniker.Add(inKeyMap[lId].ToString());
          }
          else
          {
            lNewMoniker.Add(lId.ToString());
          }

          // Digits and '.' after the id are copied as they are, so only the leading number is ever
          // remapped.
          while(true)
          {
            lChr = text[lMonikerIx];
            if((lChr < 48 || lChr > 57) && lChr != (byte) '.')
              break;

            lNewMoniker.Add(lChr);
            lMonikerIx++;
          }
        }

        // Structural bytes are copied until the next key or id starts or the text ends; a raw
        // auxiliary block is copied whole, so its contents are never mistaken for ids.
        while(true)
        {
          lChr = text[lMonikerIx];
          if(lChr == (byte) ItemMonikerChar.SplitSeparator)
            lMergeFlag = true;

          if(lChr == (byte) ItemMonikerChar.AdditionalIdentifiersOpening)
          {
            int lEndAuxIx = text.FindNestedEnd(lMonikerIx, (byte) ItemMonikerChar.AdditionalIdentifiersClosing);
            for(int lAuxIx = lMonikerIx; lAuxIx <= lEndAuxIx; lAuxIx++)
            {
              byte lAuxChr = text[lAuxIx];
              lNewMoniker.Add(lAuxChr);
            }

            lMonikerIx = lEndAuxIx + 1;
          }
          else
          {
            if(lChr != (byte) ItemMonikerChar.OpeningParentheses &&
                lChr != (byte) ItemMonikerChar.ClosingParentheses &&
                lChr != (byte) ItemMonikerChar.AdditionalIdentifiersSeparator &&
                lChr != (byte) ItemMonikerChar.ModificationSeparator &&
                lChr != (byte) ItemMonikerChar.SplitSeparator &&
                lChr != (byte) ItemMonikerChar.MergeOpeningBracket &&
                lChr != (byte) ItemMonikerChar.MergeClosingBracket &&
                lChr != (byte) ItemMonikerChar.MergeSeparator &&
                lChr != (byte) ItemMonikerChar.Unsafe)
              break;

            lNewMoniker.Add(lChr);
            lMonikerIx++;

            if(lMonikerIx == lTotalMonikerCount)
              break;
          }
        }
      }

      if(lRet)
        text = lNewMoniker.ToCString();

      return lRet;
    }

    /// <summary>
    /// Same walk as Rehook, but the level key of each key is looked up in inLevelKeyMap and swapped
    /// when found, while ids are copied as read. The return value is true when a level key was
    /// mapped, and only then is text replaced.
    /// </summary>
    public bool RehookLevelKey(Version inVersion, System.Collections.Generic.IDictionary<ItemLevelKey, ItemLevelKey> inLevelKeyMap)
    {
      CStringBuilder lNewMoniker = new CStringBuilder();
      bool lRet = false;
      int lTotalMonikerCount = text.Length;
      int lMonikerIx = 0;

      if(IsUnsafe)
      {
        lMonikerIx++;
        lNewMoniker.Add((byte) ItemMonikerChar.Unsafe);
      }

      bool lMergeFlag = false;
      while(lMonikerIx < lTotalMonikerCount)
      {
        byte lChr = text[lMonikerIx];
        if((!lMergeFlag && lChr >= 48 && lChr <= 57) || lChr == (byte) '-')
        {
          lNewMoniker.Add(lChr);
          lMonikerIx++;

          while(true)
          {
            lChr = text[lMonikerIx];
            if((lChr < 48 || lChr > 57) && lChr != (byte) '-' && lChr != (byte) ItemMonikerChar.AuxiliaryIdentifiersSeparator)
              break;

            lNewMoniker.Add(lChr);
            lMonikerIx++;
          }
        }
        else
        {
          if(!lMergeFlag)
          {
            lNewMoniker.Add(lChr);
            lMonikerIx++;
          }

          lMergeFlag = false;

          lMonikerIx = ItemLevelKey.ParseLevelKey(text, lMonikerIx, out ItemLevelKey lLevelKey);

          if(inLevelKeyMap.TryGetValue(lLevelKey, out var lNewLevelKey))
          {
            lLevelKey = lNewLevelKey;
            lRet = true;
          }

          if(!lLevelKey.IsEmpty)
          {
            lNewMoniker.Add((byte) ItemMonikerChar.LevelOpeningBracket);
            lNewMoniker.Add(lLevelKey.Text);
            lNewMoniker.Add((byte) ItemMonikerChar.LevelClosingBracket);
          }

          int lOldKey = 0;
          while(true)
          {
            lChr = text[lMonikerIx];
            if(lChr < 48 || lChr > 57)
              break;

            lMonikerIx++;
            lOldKey = lOldKey * 10 + (lChr - 48);
          }

          // The id is rewritten from its parsed value, so any leading zeros in the original digits
          // are not kept.
          lNewMoniker.Add(lOldKey.ToString());

          while(true)
          {
            lChr = text[lMonikerIx];
            if((lChr < 48 || lChr > 57) && lChr != (byte) '.')
              break;

            lNewMoniker.Add(lChr);
            lMonikerIx++;
          }
        }

        while(true)
        {
          lChr = text[lMonikerIx];
          if(lChr == (byte) ItemMonikerChar.SplitSeparator)
            lMergeFlag = true;

          if(lChr == (byte) ItemMonikerChar.AdditionalIdentifiersOpening)
          {
            int lEndAuxIx = text.FindNestedEnd(lMonikerIx, (byte) ItemMonikerChar.AdditionalIdentifiersClosing);
            for(int lAuxIx = lMonikerIx; lAuxIx <= lEndAuxIx; lAuxIx++)
            {
              byte lAuxChr = text[lAuxIx];
              lNewMoniker.Add(lAuxChr);
            }

            lMonikerIx = lEndAuxIx + 1;
          }
          else
          {
            if(lChr != (byte) ItemMonikerChar.OpeningParentheses &&
                lChr != (byte) ItemMonikerChar.ClosingParentheses &&
                lChr != (byte) ItemMonikerChar.AdditionalIdentifiersSeparator &&
                lChr != (byte) ItemMonikerChar.ModificationSeparator &&
                lChr != (byte) ItemMonikerChar.SplitSeparator &&
                lChr != (byte) ItemMonikerChar.MergeOpeningBracket &&
                lChr != (byte) ItemMonikerChar.MergeClosingBracket &&
                lChr != (byte) ItemMonikerChar.MergeSeparator &&
                lChr != (byte) ItemMonikerChar.Unsafe)
              break;

            lNewMoniker.Add(lChr);
            lMonikerIx++;

            if(lMonikerIx == lTotalMonikerCount)
              break;
          }
        }
      }

      if(lRet)
        text = lNewMoniker.ToCString();

      return lRet;
    }

    #region Méthodes IsEquivalent et fonctions associées

    /// <summary>
    /// Vérifie que le moniker passé en paramètre est:
    ///   - le même,
    ///   - ou en différence par des opérations spéciales: split et sweptFace pour le cas ou on lit
    ///     un evolution
    /// </summary>
    public bool IsEquivalent(ItemMoniker inMoniker, RehookMode inRehookMode)
    {
      // Checks run from cheapest to broadest: raw equality, then a split-sibling check with no
      // rehook mode, then the checks each flag of inRehookMode enables. A mode of 0 stops after
      // the first two.
      if(this == inMoniker)
        return true;

      if(IsEquivalentSplit(inMoniker, RehookMode.None))
        return true;

      if((byte) inRehookMode == 0)
        return false;

      if((inRehookMode & RehookMode.Default) != 0 || (inRehookMode & RehookMode.Modify) != 0)
      {
        // Either moniker may be the modified one, so the containment test is made in both
        // directions.
        if(IsModification(inMoniker))
          return true;

        if(inMoniker.IsModification(this))
          return true;
      }

      if(inRehookMode == RehookMode.All)
      {
        bool lThisHasOnlySplit = HasOnlySplit();
        bool lOtherHasOnlySplit = inMoniker.HasOnlySplit();

        // When both lineages consist only of split steps, equivalence is decided only by their
        // first segments, each of which must resolve to exactly one moniker.
        if(lThisHasOnlySplit && lOtherHasOnlySplit)
        {
          ItemMonikerList lPreviousMonikers = new ItemMonikerList();
          FindFirstOperationMonikers(lPreviousMonikers, out var lDummy1);

          ItemMonikerList lOtherPreviousMonikers = new ItemMonikerList();
          inMoniker.FindFirstOperationMonikers(lOtherPreviousMonikers, out var lDummy2);

          if(lPreviousMonikers.Count != 1 || lOtherPreviousMonikers.Count != 1)
            return false;

          return lPreviousMonikers[0] == lOtherPreviousMonikers[0];
        }

        if(IsSplitOrMerged(inMoniker))
          return true;

        if(inMoniker.IsSplitOrMerged(this))
          return true;

        if(IsEquivalentSplit(inMoniker, inRehookMode))
          return true;

        return false;
      }

      if(inRehookMode == RehookMode.Default)
      {
        if(IsEquivalentSplit(inMoniker, inRehookMode))
          return true;
      }
      else
      {
        // Split mode first requires identical first operations, the same level key and the same
        // ids, before any split relationship is considered.
        if((inRehookMode & RehookMode.Split) != 0)
        {
          IntList lIds = new IntList();
          FindFirstOperation(out ItemLevelKey lLevelKey1, lIds);
          IntList lOtherIds = new IntList();
          inMoniker.FindFirstOperation(out ItemLevelKey lLevelKey2, lOtherIds);
          if(lLevelKey2 != lLevelKey1 || !lIds.HasSameContent(lOtherIds))
            return false;

          if(IsSplit(inMoniker))
            return true;

          if(inMoniker.IsSplit(this))
            return true;

          if(IsEquivalentSplit(inMoniker, inRehookMode))
            return true;
        }

        if((inRehookMode & RehookMode.Merge) != 0)
        {
          if(IsMerged(inMoniker))
            return true;

          if(inMoniker.IsMerged(this))
            return true;
        }
      }

      return false;
    }

    private bool HasOnlySplit()
    {
      bool lHasSplit = false;
      bool lHasOtherOps = false;

      // True when at least one SplitSeparator byte appears and neither a MergeOpeningBracket nor a
      // ModificationSeparator does, scanning text.Array.
      foreach(byte lChr in text.Array)
      {
        if(lChr == (byte) ItemMonikerChar.MergeOpeningBracket || lChr == (byte) ItemMonikerChar.ModificationSeparator)
        {
          lHasOtherOps = true;
          break;
        }

        if(lChr == (byte) ItemMonikerChar.SplitSeparator)
        {
          lHasSplit = true;
        }
      }

      return lHasSplit && !lHasOtherOps;
    }

    /// <summary>
    /// Vérifie si le moniker this se trouve à un niveau split ou merge au dessus du moniker
    /// passé en argument
    /// </summary>
    private bool IsSplitOrMerged(ItemMoniker inMoniker)
    {
      // Acts as a quick filter: this text must be strictly longer than inMoniker's, since a
      // moniker above it carries extra steps.
      if(text.Length <= inMoniker.text.Length)
        return false;

      ItemMonikerList lPreviousMonikers = new ItemMonikerList();
      FindPreviousOperationMonikers(lPreviousMonikers, out ItemMonikerOperationType lOpType1);
      if(lPreviousMonikers.IsEmpty)
        return false;

      ItemMonikerList lOtherPreviousMonikers = new ItemMonikerList();
      inMoniker.FindPreviousOperationMonikers(lOtherPreviousMonikers, out ItemMonikerOperationType lOpType2);

      // For a split, the parent is compared with inMoniker directly and then recursively upwards.
      // When inMoniker is also a split result, the two parents are compared the same way.
      if(lOpType1 == ItemMonikerOperationType.Split)
      {
        ItemMoniker lPreviousMoniker = lPreviousMonikers.GetFirst();
        if(lPreviousMoniker == inMoniker)
          return true;

        if(lPreviousMoniker.IsSplitOrMerged(inMoniker))
          return true;

        if(lOpType2 == ItemMonikerOperationType.Split)
        {
          ItemMoniker lOtherPreviousMoniker = lOtherPreviousMonikers.GetFirst();
          if(lPreviousMoniker == lOtherPreviousMoniker)
            return true;

          return lPreviousMoniker.IsSplitOrMerged(lOtherPreviousMoniker);
        }
      }
      else if(lOpType1 == ItemMonikerOperationType.Merge)
      {
        // For a merge, a match anywhere among the merged parents, or a parent shared with the
        // other merge, counts. Otherwise each parent is searched recursively.
        if(lPreviousMonikers.Contains(inMoniker))
          return true;

        if(lOpType2 == ItemMonikerOperationType.Merge)
        {
          for(int lIx = 0; lIx < lOtherPreviousMonikers.Count; lIx++)
          {
            if(lPreviousMonikers.Contains(lOtherPreviousMonikers[lIx]))
              return true;
          }
        }

        foreach(ItemMoniker lMoniker in lPreviousMonikers)
        {
          if(lMoniker.IsSplitOrMerged(inMoniker))
            return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Vérifie si le moniker this se trouve à un niveau merge au dessus du moniker
    /// passé en argument
    /// </summary>
    private bool IsMerged(ItemMoniker inMoniker)
    {
      if(text.Length <= inMoniker.text.Length)
        return false;

      ItemMonikerList lPreviousMonikers = new ItemMonikerList();
      FindPreviousOperationMonikers(lPreviousMonikers, out ItemMonikerOperationType lOpType1);
      if(lPreviousMonikers.IsEmpty)
        return false;

      // Only merge steps are followed; recursion climbs through each merged parent until inMoniker
      // is found or the text becomes too short.
      if(lOpType1 == ItemMonikerOperationType.Merge)
      {
        if(lPreviousMonikers.Contains(inMoniker))
          return true;

        // réapeller la methode pour chaque moniker dans la liste
        foreach(var lMoniker in lPreviousMonikers)
        {
          if(lMoniker.IsMerged(inMoniker))
            return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Vérifie si le moniker this se trouve à un niveau split au dessus du moniker
    /// passé en argument
    /// </summary>
    private bool IsSplit(ItemMoniker inMoniker)
    {
      if(text.Length <= inMoniker.text.Length)
        return false;

      ItemMonikerList lPreviousMonikers = new ItemMonikerList();
      FindPreviousOperationMonikers(lPreviousMonikers, out ItemMonikerOperationType lOpType1);
      if(lPreviousMonikers.IsEmpty)
        return false;

      ItemMonikerList lOtherPreviousMonikers = new ItemMonikerList();
      inMoniker.FindPreviousOperationMonikers(lOtherPreviousMonikers, out ItemMonikerOperationType lOpType2);

      // Follows split steps only, comparing the parent with inMoniker, then recursively, and with
      // inMoniker's own split parent when it has one.
      if(lOpType1 == ItemMonikerOperationType.Split)
      {
        ItemMoniker lPreviousMoniker = lPreviousMonikers.GetFirst();
        if(lPreviousMoniker == inMoniker)
          return true;

        if(lPreviousMoniker.IsSplit(inMoniker))
          return true;

        if(lOpType2 == ItemMonikerOperationType.Split)
        {
          ItemMoniker lOtherPreviousMoniker = lOtherPreviousMonikers.GetFirst();
          if(lPreviousMoniker == lOtherPreviousMoniker)
            return true;

          return lPreviousMoniker.IsSplit(lOtherPreviousMoniker);
        }
      }

      return false;
    }

    /// <summary>
    /// Vérifie que les deux monikers partagent le même split niveau au dessus
    /// </summary>
    internal bool IsEquivalentSplit(ItemMoniker inMoniker, RehookMode inRehookMode)
    {
      ItemMonikerList lPreviousMonikers = new ItemMonikerList();
      FindPreviousOperationMonikers(lPreviousMonikers, out var lPreviousOpType);
      if(lPreviousMonikers.IsEmpty)
        return false;

      ItemMonikerList lPreviousMonikers2 = new ItemMonikerList();
      inMoniker.FindPreviousOperationMonikers(lPreviousMonikers2, out var lPreviousOpType2);
      if(lPreviousMonikers2.IsEmpty)
        return false;

      // Both must be split results of the same parent with identical last keys, the same level key
      // and the same id list, before their auxiliary parts are compared.
      if(lPreviousOpType == ItemMonikerOperationType.Split &&
          lPreviousOpType2 == ItemMonikerOperationType.Split)
      {
        // on passe ici dans le cas du split
        var lPreviousMoniker1 = lPreviousMonikers.GetFirst();
        var lPreviousMoniker2 = lPreviousMonikers2.GetFirst();
        if(lPreviousMoniker1 != lPreviousMoniker2)
          return false;

        IntList lLastIds = new IntList();
        FindLastOperation(out ItemLevelKey lLevelKey1, lLastIds);
        IntList lOtherLastIds = new IntList();
        inMoniker.FindLastOperation(out ItemLevelKey lLevelKey2, lOtherLastIds);
        if(lLevelKey1 != lLevelKey2)
          return false;

        if(!lLastIds.HasSameContent(lOtherLastIds))
          return false;

        IntList lSweptSubFacesIds = new IntList();
        // The parent lists are reused: SearchLastOperationAuxiliaryMonikers clears them and
        // refills them with the last step's auxiliary monikers, while ids go to the fresh lists.
        SearchLastOperationAuxiliaryMonikers(lPreviousMonikers, lSweptSubFacesIds, out var _);

        IntList lPreviousSweptSubFacesIds = new IntList();
        inMoniker.SearchLastOperationAuxiliaryMonikers(lPreviousMonikers2, lPreviousSweptSubFacesIds, out var _);

        if(lPreviousMonikers.Count > 0 && lPreviousMonikers2.Count > 0)
        {
          // With no rehook mode the auxiliary monikers must match exactly; otherwise one shared
          // moniker, counted over the smaller list, is enough.
          if((byte) inRehookMode == 0)
            return lPreviousMonikers.HasSameContent(lPreviousMonikers2);

          int lStrIx = 0;
          if(lPreviousMonikers.Count < lPreviousMonikers2.Count)
          {
            for(int lIx = 0; lIx < lPreviousMonikers.Count; lIx++)
            {
              if(lPreviousMonikers2.Contains(lPreviousMonikers[lIx]))
                lStrIx++;
            }
          }
          else
          {
            for(int lIx = 0; lIx < lPreviousMonikers2.Count; lIx++)
            {
              if(lPreviousMonikers.Contains(lPreviousMonikers2[lIx]))
                lStrIx++;
            }
          }

          if(lStrIx == 0)
            return false;

          return true;
        }
        else
        {
          // When either side has no auxiliary monikers, Split mode accepts the pair outright;
          // otherwise the auxiliary id lists must match.
          if((inRehookMode & RehookMode.Split) != 0)
            return true;
          return lSweptSubFacesIds.HasSameContent(lPreviousSweptSubFacesIds);
        }
      }

      return false;
    }

    /// <summary>
    /// Vérifie que les deux monikers partagent le même merge niveau au dessus
    /// </summary>
    internal bool IsEquivalentMerge(ItemMoniker inMoniker)
    {
      ItemMonikerList lPreviousMonikers = new ItemMonikerList();
      FindPreviousOperationMonikers(lPreviousMonikers, out var lPreviousOpType);
      if(lPreviousMonikers.IsEmpty)
        return false;

      ItemMonikerList lPreviousMonikers2 = new ItemMonikerList();
      inMoniker.FindPreviousOperationMonikers(lPreviousMonikers2, out var lPreviousOpType2);
      if(lPreviousMonikers2.IsEmpty)
        return false;

      if(lPreviousOpType == ItemMonikerOperationType.Merge &&
          lPreviousOpType2 == ItemMonikerOperationType.Merge)
      {
        // on passe ici dans le cas du merge
        if(lPreviousMonikers.Count != lPreviousMonikers2.Count)
          return false;

        for(int lIx = 0; lIx < lPreviousMonikers.Count; lIx++)
          if(!lPreviousMonikers2.Contains(lPreviousMonikers[lIx]))
            return false;

        return true;
      }

      return false;
    }

    /// <summary>
    /// Vérifie si le moniker this se trouve à un niveau modification au
    /// dessus du moniker passé en paramètre
    /// </summary>
    private bool IsModification(ItemMoniker inMoniker)
    {
      if(text.Length <= inMoniker.text.Length)
        return false;

      ItemMonikerList lPreviousMonikers = new ItemMonikerList();
      FindPreviousOperationMonikers(lPreviousMonikers, out ItemMonikerOperationType lOpType);
      if(lPreviousMonikers.IsEmpty)
        return false;

      // For a modification, the text before the last separator is compared with inMoniker, then
      // recursively upwards.
      if(lOpType == ItemMonikerOperationType.Modification)
      {
        ItemMoniker lPreviousMoniker = lPreviousMonikers.GetFirst();
        if(lPreviousMoniker == inMoniker)
          return true;

        return lPreviousMoniker.IsModification(inMoniker);
      }

      if(lOpType == ItemMonikerOperationType.Creation)
      {
        // on modifie le moniker aussi comparer avec le moniker d'origine
        // ... sauf si on est un moniker completement different :)
        FindLastOperationAuxMonikers(lPreviousMonikers);
        // A single-segment moniker also counts as a modification of inMoniker when its last
        // segment holds exactly one auxiliary moniker equal to it.
        if(lPreviousMonikers.Count == 1 && lPreviousMonikers.GetFirst() == inMoniker)
          return true;
      }

      return false;
    }

    #endregion Méthodes IsEquivalent et fonctions associées

    public override bool Equals(object o)
    {
      // Uses the == operator, so the separator tolerance of == also applies to Equals.
      return o is ItemMoniker && this == (ItemMoniker) o;
    }

    public override int GetHashCode()
    {
      // Hashes the raw text through CString.
      return text.GetHashCode();
    }

    public override string ToString()
    {
      // Returns the text through CString.ToString; ReplaceLastOperationAuxMonikers inserts this
      // string byte by byte.
      return text.ToString();
    }

    private static int FindNestedEnd(CString inText, int inStart, byte inEndChar)
    {
      // The byte at inStart is the opener: each repeat of it raises the depth and each inEndChar
      // lowers it, and the index of the matching end is returned. From index 0 of the text opening
      // parenthesis, a, opening parenthesis, b, closing parenthesis, c, closing parenthesis, the
      // result is 6. A block opened by byte 60 is skipped to its matching 62, so bytes inside it
      // never count.
      byte lChr = inText.Array[inStart];
      byte lEndChr = inEndChar;

      int lCount = 1;
      int lIx = inStart + 1;
      while(lCount > 0)
      {
        byte lC = inText.Array[lIx++];
        if(lC == 60) // AdditionalIdentifiersOpening
        {
          lIx = inText.FindNestedEnd(lIx - 1, 62) + 1;
        }
        else if(lC == lChr)
        {
          lCount++;
        }
        else if(lC == lEndChr)
        {
          lCount--;
        }
      }

      return lIx - 1;
    }

    #endregion Methods

    #region IEquatable<ItemMoniker> Members

    public bool Equals(ItemMoniker other)
    {
      // Delegates to ==, keeping IEquatable in line with the operator.
      return this == other;
    }

    #endregion IEquatable<ItemMoniker> Members

    #region IComparable<ItemMoniker> Members

    public int CompareTo(ItemMoniker other)
    {
      // Raw-text ordering through CString; Array.Sort in InsertMerge relies on it to order merge
      // blocks.
      return text.CompareTo(other.text);
    }

    #endregion IComparable<ItemMoniker> Members

    #region IMemoryUsage Members

    public long FindMemoryUsage()
    {
      // Memory used is whatever the text reports.
      return text.FindMemoryUsage();
    }

    #endregion IMemoryUsage Members

    #region IWritable Members

    public void Write(IWriter inWriter)
    {
      // Writes the text only, which is what the IReader constructor reads back.
      text.Write(inWriter);
    }

    #endregion IWritable Members

    #region Empty ItemMoniker

    /// <summary>
    /// Shared empty value; Parse starts from it and returns it unchanged on its early exit, and
    /// callers drop such results by comparing with ==.
    /// </summary>
    public static readonly ItemMoniker Empty = new ItemMoniker(CString.Empty);

    #endregion Empty ItemMoniker
  }
}
