using System;
using System.Collections;
using System.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// List kept in a plain array: <see cref="Array"/> is the live storage (callers take fixed pointers into it),
	/// <see cref="Count"/> tells how many of its slots are used. Every insertion and removal goes through the
	/// virtual <see cref="Insert"/>, <see cref="RemoveAt"/>, <see cref="ReplaceAt"/> and <see cref="Clear"/>.
	/// </summary>
	[Serializable]
	public class ListBase<T> : IList<T>, IWritable, ICloneable, IMemoryUsage
	{
		#region Fields

		private T[] mItems;
		private int mCount;

		#endregion

		#region Constructors

		public ListBase()
		{
			mItems = System.Array.Empty<T>();
		}

		public ListBase(int inCapacity)
		{
			mItems = inCapacity == 0 ? System.Array.Empty<T>() : new T[inCapacity];
		}

		public ListBase(IEnumerable<T> inItems) : this()
		{
			AddRange(inItems);
		}

		/// <summary>
		/// Copies inOriginal; with copyMode the elements that are <see cref="ICloneable"/> are cloned too, else they are shared.
		/// </summary>
		public ListBase(IEnumerable<T> inOriginal, bool copyMode) : this()
		{
			Set(inOriginal, copyMode);
		}

		/// <summary>
		/// inCount times inObject.
		/// </summary>
		public ListBase(int inCount, T inObject) : this(inCount)
		{
			for (int i = 0; i < inCount; i++)
				Add(inObject);
		}

		/// <summary>
		/// Reads the list <see cref="Write"/> wrote: the count, then each element through <see cref="ReadNewObject"/>.
		/// </summary>
		public ListBase(IReader inReader, object inParent) : this()
		{
			int lCount = inReader.ReadInt32();
			EnsureRoomFor(lCount);
			for (int i = 0; i < lCount; i++)
				Add(ReadNewObject(inReader, inParent));
		}

		#endregion

		#region Properties

		/// <summary>
		/// The backing array itself (its length is the capacity); only the first <see cref="Count"/> slots are used.
		/// </summary>
		public T[] Array => mItems;

		/// <summary>
		/// Number of elements; setting it drops the last ones or appends default values.
		/// </summary>
		public int Count
		{
			get { return mCount; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException(nameof(value));
				if (value > mItems.Length)
					Capacity = System.Math.Max(value, mItems.Length * 2);
				if (value < mCount)
					System.Array.Clear(mItems, value, mCount - value);
				else
					System.Array.Clear(mItems, mCount, value - mCount);
				mCount = value;
			}
		}

		public int Capacity
		{
			get { return mItems.Length; }
			set
			{
				if (value < mCount)
					throw new ArgumentOutOfRangeException(nameof(value));
				if (value != mItems.Length)
				{
					T[] lItems = new T[value];
					System.Array.Copy(mItems, lItems, mCount);
					mItems = lItems;
				}
			}
		}

		public bool IsEmpty => mCount == 0;

		public bool IsReadOnly => false;

		public T this[int inIx]
		{
			get
			{
				if ((uint)inIx >= (uint)mCount)
					throw new ArgumentOutOfRangeException(nameof(inIx));
				return mItems[inIx];
			}
			set { ReplaceAt(inIx, value); }
		}

		/// <summary>
		/// The elements from the last to the first.
		/// </summary>
		public IEnumerable<T> ReversedItems
		{
			get
			{
				for (int i = mCount - 1; i >= 0; i--)
					yield return mItems[i];
			}
		}

		#endregion

		#region Changes

		/// <summary>
		/// Makes room for inCount more elements than <see cref="Count"/> without growing again.
		/// </summary>
		public void EnsureRoomFor(int inCount)
		{
			if (mCount + inCount > mItems.Length)
				Capacity = System.Math.Max(mCount + inCount, mItems.Length * 2);
		}

		public virtual void Insert(int inIx, T inObject)
		{
			if ((uint)inIx > (uint)mCount)
				throw new ArgumentOutOfRangeException(nameof(inIx));
			EnsureRoomFor(1);
			if (inIx < mCount)
				System.Array.Copy(mItems, inIx, mItems, inIx + 1, mCount - inIx);
			mItems[inIx] = inObject;
			mCount++;
		}

		public virtual void RemoveAt(int inIx)
		{
			if ((uint)inIx >= (uint)mCount)
				throw new ArgumentOutOfRangeException(nameof(inIx));
			mCount--;
			if (inIx < mCount)
				System.Array.Copy(mItems, inIx + 1, mItems, inIx, mCount - inIx);
			mItems[mCount] = default(T);
		}

		public virtual void ReplaceAt(int inIx, T inObject)
		{
			if ((uint)inIx >= (uint)mCount)
				throw new ArgumentOutOfRangeException(nameof(inIx));
			mItems[inIx] = inObject;
		}

		public virtual void Clear()
		{
			System.Array.Clear(mItems, 0, mCount);
			mCount = 0;
		}

		/// <summary>
		/// Replaces the content by the elements of inItems.
		/// </summary>
		public void Set(IEnumerable<T> inItems)
		{
			Set(inItems, false);
		}

		/// <summary>
		/// Replaces the content by the elements of inOriginal, cloned when copyMode is set and they are <see cref="ICloneable"/>.
		/// </summary>
		public void Set(IEnumerable<T> inOriginal, bool copyMode)
		{
			Clear();
			foreach (T lItem in inOriginal)
				Add(copyMode && lItem is ICloneable lCloneable ? (T)lCloneable.Clone() : lItem);
		}

		public void Add(T inObject)
		{
			Insert(mCount, inObject);
		}

		public void AddRange(IEnumerable<T> inItems)
		{
			if (inItems is ICollection<T> lCollection)
				EnsureRoomFor(lCollection.Count);
			foreach (T lItem in inItems)
				Add(lItem);
		}

		/// <summary>
		/// Moves the element at inIx by inOffset places (towards the start when negative).
		/// </summary>
		public void Move(int inIx, int inOffset)
		{
			T lItem = mItems[inIx];
			RemoveAt(inIx);
			Insert(inIx + inOffset, lItem);
		}

		/// <summary>
		/// Adds inObject inCount times.
		/// </summary>
		public void AddRange(T inObject, int inCount)
		{
			EnsureRoomFor(inCount);
			for (int i = 0; i < inCount; i++)
				Add(inObject);
		}

		/// <summary>
		/// Adds the inCount elements of inItems that start at inIx.
		/// </summary>
		public void AddRange(IList<T> inItems, int inIx, int inCount)
		{
			EnsureRoomFor(inCount);
			for (int i = inIx; i < inIx + inCount; i++)
				Add(inItems[i]);
		}

		/// <summary>
		/// Adds inObject unless the list already holds it; tells whether it was added.
		/// </summary>
		public bool AddIfNew(T inObject)
		{
			if (Contains(inObject))
				return false;
			Add(inObject);
			return true;
		}

		public void AddIfNewRange(IEnumerable<T> inItems)
		{
			foreach (T lItem in inItems)
				AddIfNew(lItem);
		}

		/// <summary>
		/// Adds the elements of inList1 that inList2 also holds.
		/// </summary>
		public void AddIntersection(ListBase<T> inList1, ListBase<T> inList2)
		{
			foreach (T lItem in inList1)
				if (inList2.Contains(lItem))
					Add(lItem);
		}

		/// <summary>
		/// Inserts inObject just before inBefore, or at the end when inBefore is not in the list.
		/// </summary>
		public void InsertBefore(T inObject, T inBefore)
		{
			int lIx = IndexOf(inBefore);
			Insert(lIx < 0 ? mCount : lIx, inObject);
		}

		/// <summary>
		/// Inserts inObject in a list sorted by inComparer, after the elements equal to it; returns its index.
		/// </summary>
		public int InsertSorted(T inObject, IComparer<T> inComparer)
		{
			int lLow = 0;
			int lHigh = mCount;
			while (lLow < lHigh)
			{
				int lMiddle = lLow + (lHigh - lLow) / 2;
				if (inComparer.Compare(mItems[lMiddle], inObject) <= 0)
					lLow = lMiddle + 1;
				else
					lHigh = lMiddle;
			}
			Insert(lLow, inObject);
			return lLow;
		}

		public int InsertSorted(T inObject)
		{
			return InsertSorted(inObject, Comparer<T>.Default);
		}

		/// <summary>
		/// Inserts inObject in the sorted list unless an equal element is there; returns the index of the element.
		/// </summary>
		public int InsertSortedIfNew(T inObject, IComparer<T> inComparer)
		{
			int lIx = BinarySearch(inObject, inComparer);
			if (lIx >= 0)
				return lIx;
			Insert(~lIx, inObject);
			return ~lIx;
		}

		public int InsertSortedIfNew(T inObject)
		{
			return InsertSortedIfNew(inObject, Comparer<T>.Default);
		}

		public bool Remove(T inObject)
		{
			int lIx = IndexOf(inObject);
			if (lIx < 0)
				return false;
			RemoveAt(lIx);
			return true;
		}

		public void RemoveRange(int inIx, int inCount)
		{
			if (inIx < 0 || inCount < 0 || inIx + inCount > mCount)
				throw new ArgumentOutOfRangeException(nameof(inCount));
			for (int i = inIx + inCount - 1; i >= inIx; i--)
				RemoveAt(i);
		}

		/// <summary>
		/// Removes the elements inMatch accepts; returns how many.
		/// </summary>
		public int RemoveAll(Predicate<T> inMatch)
		{
			int lRemoved = 0;
			for (int i = mCount - 1; i >= 0; i--)
			{
				if (inMatch(mItems[i]))
				{
					RemoveAt(i);
					lRemoved++;
				}
			}
			return lRemoved;
		}

		public void RemoveLast()
		{
			RemoveAt(mCount - 1);
		}

		/// <summary>
		/// Removes the last element and returns it.
		/// </summary>
		public T ExtractLast()
		{
			T lLast = GetLast();
			RemoveAt(mCount - 1);
			return lLast;
		}

		public void Swap(int inIx1, int inIx2)
		{
			T lItem = this[inIx1];
			mItems[inIx1] = this[inIx2];
			mItems[inIx2] = lItem;
		}

		public void Reverse()
		{
			System.Array.Reverse(mItems, 0, mCount);
		}

		public void Sort()
		{
			System.Array.Sort(mItems, 0, mCount);
		}

		public void Sort(IComparer<T> inComparer)
		{
			System.Array.Sort(mItems, 0, mCount, inComparer);
		}

		public void Sort(Comparison<T> inComparison)
		{
			System.Array.Sort(mItems, 0, mCount, Comparer<T>.Create(inComparison));
		}

		/// <summary>
		/// Sorts the elements in the order of the keys inKeys holds for them, index by index; the keys are sorted along.
		/// </summary>
		public void Sort<TKey>(ListBase<TKey> inKeys)
		{
			Sort(inKeys, null);
		}

		/// <summary>
		/// Same as <see cref="Sort{TKey}(ListBase{TKey})"/>, the keys compared by inComparer (null: their default order).
		/// </summary>
		public void Sort<TKey>(ListBase<TKey> inKeys, IComparer<TKey> inComparer)
		{
			if (inKeys.Count != mCount)
				throw new ArgumentException("One key is needed per element.", nameof(inKeys));
			System.Array.Sort(inKeys.Array, mItems, 0, mCount, inComparer);
		}

		#endregion

		#region Queries

		public T GetFirst()
		{
			return this[0];
		}

		public T GetLast()
		{
			return this[mCount - 1];
		}

		public int IndexOf(T inObject)
		{
			return System.Array.IndexOf(mItems, inObject, 0, mCount);
		}

		/// <summary>
		/// Index of inObject in a list sorted by inComparer, or -1.
		/// </summary>
		public int IndexOf(T inObject, IComparer<T> inComparer)
		{
			int lIx = BinarySearch(inObject, inComparer);
			return lIx < 0 ? -1 : lIx;
		}

		/// <summary>
		/// Searches a list sorted by inComparer: the index of an equal element, else the bitwise complement of the index to insert at.
		/// </summary>
		public int BinarySearch(T inObject, IComparer<T> inComparer)
		{
			return System.Array.BinarySearch(mItems, 0, mCount, inObject, inComparer);
		}

		public bool Contains(T inObject)
		{
			return IndexOf(inObject) >= 0;
		}

		public int FindIndex(Predicate<T> inMatch)
		{
			for (int i = 0; i < mCount; i++)
				if (inMatch(mItems[i]))
					return i;
			return -1;
		}

		public List<T> FindAll(Predicate<T> inMatch)
		{
			List<T> lFound = new List<T>();
			for (int i = 0; i < mCount; i++)
				if (inMatch(mItems[i]))
					lFound.Add(mItems[i]);
			return lFound;
		}

		/// <summary>
		/// Whether inOther holds equal elements in the same order.
		/// </summary>
		public bool HasSameContent(IList<T> inOther)
		{
			return inOther != null && ListEditor.HaveSameContent(this, inOther);
		}

		/// <summary>
		/// Whether both lists hold equal elements in the same order (two null lists count as equal).
		/// </summary>
		public static bool HaveSameContent(IList<T> inList1, IList<T> inList2)
		{
			if (inList1 == null || inList2 == null)
				return inList1 == inList2;
			return ListEditor.HaveSameContent(inList1, inList2);
		}

		/// <summary>
		/// Hash code made of the elements' hash codes, equal for lists of <see cref="HasSameContent"/>.
		/// </summary>
		public int GetContentHashCode()
		{
			int lHash = mCount;
			for (int i = 0; i < mCount; i++)
				lHash = lHash * 31 + (mItems[i] == null ? 0 : mItems[i].GetHashCode());
			return lHash;
		}

		public T[] ToArray()
		{
			T[] lArray = new T[mCount];
			System.Array.Copy(mItems, lArray, mCount);
			return lArray;
		}

		public void CopyTo(T[] outArray, int inIx)
		{
			System.Array.Copy(mItems, 0, outArray, inIx, mCount);
		}

		/// <summary>
		/// Rough bytes held by the list and its array, plus what elements that are <see cref="IMemoryUsage"/> hold.
		/// </summary>
		public long FindMemoryUsage()
		{
			long lUsage = 3 * IntPtr.Size + (long)mItems.Length * (typeof(T).IsValueType ? sizeof(long) : IntPtr.Size);
			for (int i = 0; i < mCount; i++)
				if (mItems[i] is IMemoryUsage lItem)
					lUsage += lItem.FindMemoryUsage();
			return lUsage;
		}

		public IEnumerator<T> GetEnumerator()
		{
			for (int i = 0; i < mCount; i++)
				yield return mItems[i];
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// A list of the same type holding the same elements (a new array).
		/// </summary>
		public virtual object Clone()
		{
			ListBase<T> lClone = (ListBase<T>)MemberwiseClone();
			lClone.mItems = (T[])mItems.Clone();
			return lClone;
		}

		#endregion

		#region Persistence

		/// <summary>
		/// Writes the count, then each element through <see cref="WriteObject"/>.
		/// </summary>
		public virtual void Write(IWriter inWriter)
		{
			inWriter.Write(mCount);
			for (int i = 0; i < mCount; i++)
				WriteObject(mItems[i], inWriter);
		}

		/// <summary>
		/// Reads one element: a value of a simple type, else an object of the type recorded by <see cref="Persistence"/>.
		/// To be overriden where the element type needs another way.
		/// </summary>
		protected virtual T ReadNewObject(IReader inReader, object inParent)
		{
			switch (Type.GetTypeCode(typeof(T)))
			{
				case TypeCode.Boolean: return (T)(object)inReader.ReadBoolean();
				case TypeCode.Byte: return (T)(object)inReader.ReadByte();
				case TypeCode.Int16: return (T)(object)inReader.ReadInt16();
				case TypeCode.Int32: return (T)(object)inReader.ReadInt32();
				case TypeCode.Int64: return (T)(object)inReader.ReadInt64();
				case TypeCode.Single: return (T)(object)inReader.ReadSingle();
				case TypeCode.Double: return (T)(object)inReader.ReadDouble();
				case TypeCode.String: return (T)(object)inReader.ReadString();
			}
			if (typeof(T) == typeof(System.Guid))
				return (T)(object)new System.Guid(inReader.ReadBytes(16));
			return (T)Persistence.ReadNew(inReader, inParent);
		}

		/// <summary>
		/// Writes one element the way <see cref="ReadNewObject"/> reads it back.
		/// </summary>
		protected virtual void WriteObject(T inObject, IWriter inWriter)
		{
			if (typeof(T) == typeof(string))
			{
				inWriter.Write((string)(object)inObject);
				return;
			}
			switch (inObject)
			{
				case bool lValue: inWriter.Write(lValue); break;
				case byte lValue: inWriter.Write(lValue); break;
				case short lValue: inWriter.Write(lValue); break;
				case int lValue: inWriter.Write(lValue); break;
				case long lValue: inWriter.Write(lValue); break;
				case float lValue: inWriter.Write(lValue); break;
				case double lValue: inWriter.Write(lValue); break;
				case System.Guid lValue: inWriter.Write(lValue.ToByteArray()); break;
				default: Persistence.Write((IWritable)inObject, inWriter); break;
			}
		}

		#endregion
	}
}
