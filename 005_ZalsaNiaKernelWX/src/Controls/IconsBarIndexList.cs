/*
 * Presents the owner IconsBar's selected items as a list of their positions in the owner's Items
 * list. It keeps no data of its own: each call reads or changes owner.SelectedItems, turning a
 * position into an item with Items[i] and an item back into a position with Items.IndexOf.
 */
using System;
using System.Collections.Generic;



namespace ZalsaNia.Kernel.WX.Controls
{
	public sealed class IconsBarIndexList : System.Collections.Generic.IList<int>
	{
		private IconsBar owner;

		internal IconsBarIndexList(IconsBar inOwner)
		{
			owner = inOwner;
		}

		private IconsBarItemList Items
		{
			get { return owner.Items; }
		}

		private IconsBarItemList SelectedItems
		{
			get { return owner.SelectedItems; }
		}

		/// <summary>
		/// Takes a position in Items and returns where that item sits within the selection.
		/// </summary>
		public int IndexOf(int inItem)
		{
			IconsBarItem item = Items[inItem];
			return SelectedItems.IndexOf(item);
		}

		public void Insert(int index, int inItem)
		{
			SelectedItems.Insert(index, Items[inItem]);
		}

		/// <summary>
		/// Resolves the selection slot to its Items position, then back to the item, and removes
		/// that item from the selection.
		/// </summary>
		public void RemoveAt(int index)
		{
			SelectedItems.Remove(Items[this[index]]);
		}

		public int this[int index]
		{
			get
			{
				return Items.IndexOf(SelectedItems[index]);
			}
			set
			{
				SelectedItems.Insert(index, Items[value]);
			}
		}

		public void Add(int inIndex)
		{
			SelectedItems.Add(Items[inIndex]);
		}

		public void Clear()
		{
			SelectedItems.Clear();
		}

		public bool Contains(int inIndex)
		{
			IconsBarItem item = Items[inIndex];
			return SelectedItems.Contains(item);
		}

		/// <summary>
		/// Writes one Items position per selected item into consecutive array slots starting at
		/// arrayIndex, in selection order.
		/// </summary>
		public void CopyTo(int[] array, int arrayIndex)
		{
			int ix = arrayIndex;
			foreach (IconsBarItem item in SelectedItems)
			{
				array.SetValue(Items.IndexOf(item), ix++);
			}
		}

		public int Count
		{
			get { return SelectedItems.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(int inIndex)
		{
			IconsBarItem item = Items[inIndex];
			return SelectedItems.Remove(item);
		}

		/// <summary>
		/// Each selected item is translated to its Items position lazily, while enumeration
		/// proceeds.
		/// </summary>
		public IEnumerator<int> GetEnumerator()
		{
			foreach (IconsBarItem item in SelectedItems)
			{
				yield return Items.IndexOf(item);
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			foreach (IconsBarItem item in SelectedItems)
			{
				yield return Items.IndexOf(item);
			}
		}
	}
}
