/*
 * Holds IconsBarItem objects for an IconsBar, adding the non-generic IList and ICollection members
 * on top of the generic event-raising list. When built with assignsOwner true, the insert and
 * remove hooks set each item's Owner to the bar and clear it again on removal; otherwise Owner is
 * left alone. The non-generic members cast their object arguments to IconsBarItem, so any other
 * type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;

using ZalsaNia.Kernel.SX.Collections.Generic;
using System.Collections;

namespace ZalsaNia.Kernel.WX.Controls
{
	public sealed class IconsBarItemList : ListWithEvents<IconsBarItem>, IList
	{
		IconsBar owner;
		bool assignsOwner;

		internal IconsBarItemList(IconsBar inOwner, bool inAssignsOwner)
			: base()
		{
			owner = inOwner;
			assignsOwner = inAssignsOwner;
		}

		/// <summary>
		/// The base hook runs first, then the item is linked to the owner bar.
		/// </summary>
		protected override void OnInserting(int inIx, IconsBarItem inObject)
		{
			base.OnInserting(inIx, inObject);

			if (assignsOwner)
			{
				inObject.Owner = owner;
			}
		}

		/// <summary>
		/// Owner is cleared only after the base hook has run, and only when this list assigns
		/// owners.
		/// </summary>
		protected override void OnRemoved(int inIx, IconsBarItem inObject)
		{
			base.OnRemoved(inIx, inObject);

			if (assignsOwner)
			{
				inObject.Owner = null;
			}
		}

		#region IList Members

		/// <summary>
		/// The index comes from IndexOf after adding, so if the item was already present the
		/// returned index is its first occurrence, not the new slot.
		/// </summary>
		public int Add(object value)
		{
			base.Add((IconsBarItem)value);
			return IndexOf((IconsBarItem)value);
		}

		bool IList.Contains(object value)
		{
			return Contains((IconsBarItem)value);
		}

		int IList.IndexOf(object value)
		{
			return IndexOf((IconsBarItem)value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (IconsBarItem)value);
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		void IList.Remove(object value)
		{
			Remove((IconsBarItem)value);
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (IconsBarItem)value;
			}
		}

		#endregion

		#region ICollection Members

		/// <summary>
		/// Copies Count items from the base list's storage into inArray starting at inIndex.
		/// </summary>
		void ICollection.CopyTo(Array inArray, int inIndex)
		{
			System.Array.Copy(Array, 0, inArray, inIndex, Count);
		}

		bool ICollection.IsSynchronized
		{
			get { return true; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		#endregion
	}
}
