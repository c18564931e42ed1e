/*
 * Keeps a list of enumeration values along with a note of how it was last sorted. When the list is
 * sorted by value, a lookup by underlying value uses a search with the value comparer; otherwise
 * it scans the list in order. Insert and ReplaceAt reset the note because either can break the
 * order.
 */
using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// A basic class that holds a list of EnumerationValues.
	/// This class ease the sorting of values.
	/// </summary>
	[Serializable()]
	public class EnumerationValueList : ListBase<EnumerationValue>
	{
		public EnumerationValueList()
		{
			this.sortType = SortType.NotSorted;
		}

		public EnumerationValueList(Int32 inCapacity)
			: base(inCapacity)
		{
		}

		/// <summary>
		/// The copied list is not marked as sorted, so lookups scan until SortByValues is called
		/// again.
		/// </summary>
		public EnumerationValueList(EnumerationValueList inOriginal)
			: base(inOriginal, false)
		{
		}

		public override void Insert(Int32 inIx, EnumerationValue inObject)
		{
			base.Insert(inIx, inObject);
			this.sortType = SortType.NotSorted;
		}

		public override void ReplaceAt(Int32 inIx, EnumerationValue inObject)
		{
			base.ReplaceAt(inIx, inObject);
			this.sortType = SortType.NotSorted;
		}

		public void SortAlphabetically()
		{
			this.Sort(AlphabeticSorter);
			this.sortType = SortType.Alphabetically;
		}

		public void SortByValues()
		{
			this.Sort(ValueSorter);
			this.sortType = SortType.ByValues;
		}

		/// <summary>
		/// Gets the index of the EnumerationValue on the given underlying value
		/// </summary>
		/// <param name="inUnderlyingValue"></param>
		/// <returns></returns>
		public Int32 IndexOf(Int32 inUnderlyingValue)
		{
			if (this.sortType == SortType.ByValues)
			{
				// The probe's text is empty because ValueSorter compares only UnderlyingValue.
				return this.IndexOf(new EnumerationValue(inUnderlyingValue, String.Empty), ValueSorter);
			}

			// For example, with values 3, 1, 2 in that order, a search for 1 returns 1. A value
			// not in the list returns -1.
			for(Int32 i=0; i<this.Count; ++i)
			{
				if (this[i].UnderlyingValue == inUnderlyingValue)
				{
					return i;
				}
			}
			return -1;
		}

		class AlphabeticComparer : IComparer<EnumerationValue>
		{
			public Int32 Compare(EnumerationValue x, EnumerationValue y)
			{
				return x.ValueText.CompareTo(y.ValueText);
			}
		}

		class ValueComparer : IComparer<EnumerationValue>
		{
			public Int32 Compare(EnumerationValue x, EnumerationValue y)
			{
				return x.UnderlyingValue.CompareTo(y.UnderlyingValue);
			}
		}

		static IComparer<EnumerationValue> AlphabeticSorter = new AlphabeticComparer();
		static IComparer<EnumerationValue> ValueSorter = new ValueComparer();

		private enum SortType
		{
			NotSorted,
			Alphabetically,
			ByValues
		}

		SortType sortType;
	}
}
