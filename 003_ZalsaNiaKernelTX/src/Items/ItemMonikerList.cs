using System;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.TX.Items
{
	/// <summary>
	/// Defines a collection of ItemMoniker.
	/// </summary>
	public class ItemMonikerList : List<ItemMoniker>
	{
		/// <summary>
		/// Initializes a new instance of the ItemMonikerList class
		/// </summary>
		public ItemMonikerList()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ItemMonikerList class
		/// </summary>
		public ItemMonikerList(int inCapacity)
			: base(inCapacity)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ItemMonikerList class
		/// </summary>
		public ItemMonikerList(ItemMonikerList inOriginal)
			: base(inOriginal, copyMode: false)
		{
		}

		/// <summary>
		/// Check ItemMonikerList uniqueness.
		/// </summary>
		public bool CheckUnicity(out int outEqualNumber, List<IntList> outEqualIdxs, ItemMonikerList outEqualMonikers)
		{
			// The three outputs are reset on every call, so results from an earlier call never
			// leak in; an empty list returns true with all outputs empty.
			outEqualNumber = 0;
			outEqualMonikers.Clear();
			outEqualIdxs.Clear();

			// Trivial cases
			if (IsEmpty)
				return true;

			// Determine uniqueness by mean of Dictionary
			System.Collections.Generic.Dictionary<ItemMoniker, int> dict = new System.Collections.Generic.Dictionary<ItemMoniker, int>(Count);
			System.Collections.Generic.Dictionary<int, IntList> groups = new System.Collections.Generic.Dictionary<int, IntList>();
			List<int> groupMins = new List<int>();

			for (int i = 0; i < Count; i++)
			{
				int firstInd;
				// dict keeps only the first index of each moniker, so every later duplicate joins
				// the group keyed by that first index.
				if (dict.TryGetValue(this[i], out firstInd))
				{
					// If we already encountered this moniker, store it in a capacious IntList that will contain all indices of identitical monikers
					IntList idxs;
					if (!groups.TryGetValue(firstInd, out idxs))
					{
						idxs = new IntList(2);
						idxs.Add(firstInd);
						groups.Add(firstInd, idxs);
						// A group's first member is counted once on creation, so outEqualNumber
						// counts every index that has a duplicate: three equal monikers give 3.
						outEqualNumber++;
						outEqualMonikers.Add(this[firstInd]);
						groupMins.Add(firstInd);
					}
					idxs.Add(i);
					outEqualNumber++;
				}
				else
				{
					dict.Add(this[i], i);
				}
			}

			// Sort idxs alongside monikers
			outEqualIdxs.EnsureRoomFor(outEqualMonikers.Count);
			// groupMins follows the order groups were created, so outEqualIdxs[i] lists the
			// indices of outEqualMonikers[i], in ascending order.
			for (int i = 0; i < outEqualMonikers.Count; i++)
			{
				int min = groupMins[i];
				outEqualIdxs.Add(groups[min]);
			}

			return outEqualNumber == 0;
		}

		/// <summary>
		/// Replace the last generation identifier of the moniker at inIx with inNewAuxId
		/// </summary>
		public void ReplaceLastAuxIdentifierAt(int inIx, int inNewAuxId)
		{
			// The moniker is altered on a local copy and written back with ReplaceAt, so the
			// stored element is updated even when ItemMoniker is a value type.
			ItemMoniker lMoniker = this[inIx];
			lMoniker.ReplaceLastAuxIdentifier(inNewAuxId);
			ReplaceAt(inIx, lMoniker);
		}

		/// <summary>
		/// Search for an item moniker equivalent to inMoniker modulo rehooking.
		/// Returns -1 if the item moniker is not found, the item moniker index otherwise
		/// </summary>
		public int Search(ItemMoniker inMoniker, RehookMode inRehookMode)
		{
			if (inMoniker.IsEmpty)
				return -1;

			int lFoundIx = IndexOf(inMoniker);
			if (lFoundIx != -1)
				return lFoundIx;

			// Exact and rehook-free equivalence win at once; a merge match counts only if exactly
			// one element gives it.
			bool lAmbiguousMergedFound = false;
			int lAmbiguousMergedIx = -1;
			for (int i = 0; i < Count; i++)
				if (!this[i].IsEmpty)
				{
					if (this[i].IsEquivalent(inMoniker, RehookMode.None))
						return i;
					if (this[i].IsEquivalentMerge(inMoniker))
					{
						//It can happen that the same merged moniker
						//is re-hooked twice to 2 different entities. In that case,
						//we invalidate both re-hooked monikers, and hope we find the solution elsewhere.
						if (!lAmbiguousMergedFound)
						{
							lAmbiguousMergedIx = i;
							lAmbiguousMergedFound = true;
						}
						else
							lAmbiguousMergedIx = -1;
					}
				}

			if (lAmbiguousMergedIx != -1 && lAmbiguousMergedFound)
				return lAmbiguousMergedIx;

			if (inRehookMode == RehookMode.None)
				return -1;

			IntList lPossibleIndices = new IntList();
			for (int i = 0; i < Count; i++)
				if (!this[i].IsEmpty)
					if (this[i].IsEquivalent(inMoniker, inRehookMode))
						lPossibleIndices.Add(i);

			if (lPossibleIndices.Count == 1)
				return lPossibleIndices[0];

			// Several rehook matches are accepted only in Split mode, where the lowest index is
			// returned.
			if (lPossibleIndices.Count > 1 && (inRehookMode & RehookMode.Split) != RehookMode.None)
				return lPossibleIndices[0];

			return -1;
		}

		/// <summary>
		/// Detects monikers which appear several times in the list, and make them unique by adding a least significant associative identifier.
		/// Can be useful on generation 0 in order to ensure generation uniqueness for a given feature.
		/// </summary>
		public void DifferentiateNonUniqueMonikers()
		{
			IntList lIdentical = new IntList();
			BoolList lUsedMonikers = new BoolList(Count, false);

			for (int i = 0; i < Count; i++)
			{
				if (!lUsedMonikers[i])
				{
					lIdentical.Clear();
					lIdentical.Add(i);
					lUsedMonikers.ReplaceAt(i, true);
					// Starting at 1 rather than i + 1 is harmless, since every index at or below i
					// is already marked used.
					for (int j = 1; j < Count; j++)
					{
						if (!lUsedMonikers[j] && this[i] == this[j])
						{
							lIdentical.Add(j);
							lUsedMonikers.ReplaceAt(j, true);
						}
					}
					// The first occurrence stays unchanged; the copies get 1, 2, ... as an extra
					// last identifier, so [a, a, a] becomes a, a+1, a+2.
					if (lIdentical.Count != 1)
						for (int j = 1; j < lIdentical.Count; j++)
						{
							ItemMoniker lMoniker = this[lIdentical[j]];
							lMoniker.AddLastAuxIdentifier(j);
							this[lIdentical[j]] = lMoniker;
						}
				}
			}
		}
	}
}
