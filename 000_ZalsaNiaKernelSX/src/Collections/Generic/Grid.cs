using System;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// Two-dimensional table stored row-major in one array: cell (i, j) is Array[i * ColumnCapacity + j]. Each row
	/// has ColumnCapacity slots of which the first ColumnCount are live; RowCapacity rows fit in the array.
	/// </summary>
	[Serializable]
	public class Grid<T>
	{
		#region Fields

		private T[] mItems;
		private int mRowCount;
		private int mColumnCount;
		private int mRowCapacity;
		private int mColumnCapacity;

		#endregion

		#region Constructors

		public Grid(int inRowCount, int inColumnCount) : this(inRowCount, inColumnCount, inRowCount, inColumnCount)
		{
		}

		public Grid(int inRowCount, int inColumnCount, int inRowCapacity, int inColumnCapacity)
		{
			if (inRowCount < 0 || inColumnCount < 0 || inRowCapacity < inRowCount || inColumnCapacity < inColumnCount)
				throw new ArgumentOutOfRangeException(nameof(inRowCapacity));
			mItems = new T[inRowCapacity * inColumnCapacity];
			mRowCount = inRowCount;
			mColumnCount = inColumnCount;
			mRowCapacity = inRowCapacity;
			mColumnCapacity = inColumnCapacity;
		}

		/// <summary>
		/// Copies inOriginal with its capacities; with copyMode the cells that are <see cref="ICloneable"/> are cloned too.
		/// </summary>
		public Grid(Grid<T> inOriginal, bool copyMode)
		{
			mItems = (T[])inOriginal.mItems.Clone();
			mRowCount = inOriginal.mRowCount;
			mColumnCount = inOriginal.mColumnCount;
			mRowCapacity = inOriginal.mRowCapacity;
			mColumnCapacity = inOriginal.mColumnCapacity;
			if (copyMode)
				for (int i = 0; i < mItems.Length; i++)
					if (mItems[i] is ICloneable lCloneable)
						mItems[i] = (T)lCloneable.Clone();
		}

		#endregion

		#region Properties

		/// <summary>
		/// The backing array itself, RowCapacity * ColumnCapacity long.
		/// </summary>
		public T[] Array => mItems;

		public int RowCapacity => mRowCapacity;

		public int ColumnCapacity => mColumnCapacity;

		/// <summary>
		/// Number of live rows; rows added read as default values. Grows the capacity when needed.
		/// </summary>
		public int RowCount
		{
			get { return mRowCount; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException(nameof(value));
				if (value > mRowCapacity)
				{
					int lRowCapacity = System.Math.Max(value, mRowCapacity * 2);
					T[] lItems = new T[lRowCapacity * mColumnCapacity];
					System.Array.Copy(mItems, lItems, mRowCount * mColumnCapacity);
					mItems = lItems;
					mRowCapacity = lRowCapacity;
				}
				for (int i = mRowCount; i < value; i++)
					System.Array.Clear(mItems, i * mColumnCapacity, mColumnCount);
				mRowCount = value;
			}
		}

		/// <summary>
		/// Number of live columns; columns added read as default values. A larger capacity moves the rows.
		/// </summary>
		public int ColumnCount
		{
			get { return mColumnCount; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException(nameof(value));
				if (value > mColumnCapacity)
				{
					int lColumnCapacity = System.Math.Max(value, mColumnCapacity * 2);
					T[] lItems = new T[mRowCapacity * lColumnCapacity];
					for (int i = 0; i < mRowCount; i++)
						System.Array.Copy(mItems, i * mColumnCapacity, lItems, i * lColumnCapacity, mColumnCount);
					mItems = lItems;
					mColumnCapacity = lColumnCapacity;
				}
				else if (value > mColumnCount)
				{
					for (int i = 0; i < mRowCount; i++)
						System.Array.Clear(mItems, i * mColumnCapacity + mColumnCount, value - mColumnCount);
				}
				mColumnCount = value;
			}
		}

		public T this[int inRow, int inColumn]
		{
			get
			{
				CheckCell(inRow, inColumn);
				return mItems[inRow * mColumnCapacity + inColumn];
			}
			set
			{
				CheckCell(inRow, inColumn);
				mItems[inRow * mColumnCapacity + inColumn] = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gives ioDestination the dimensions of this grid and copies the live cells into it.
		/// </summary>
		public void CopyTo(Grid<T> ioDestination)
		{
			ioDestination.RowCount = mRowCount;
			ioDestination.ColumnCount = mColumnCount;
			for (int i = 0; i < mRowCount; i++)
				System.Array.Copy(mItems, i * mColumnCapacity, ioDestination.mItems, i * ioDestination.mColumnCapacity, mColumnCount);
		}

		/// <summary>
		/// Swaps the row and column counts and capacities, for cells that were transposed in place in the array.
		/// </summary>
		public void TransposeDimensions()
		{
			int lCount = mRowCount;
			mRowCount = mColumnCount;
			mColumnCount = lCount;
			int lCapacity = mRowCapacity;
			mRowCapacity = mColumnCapacity;
			mColumnCapacity = lCapacity;
		}

		private void CheckCell(int inRow, int inColumn)
		{
			if ((uint)inRow >= (uint)mRowCount || (uint)inColumn >= (uint)mColumnCount)
				throw new ArgumentOutOfRangeException(nameof(inRow));
		}

		#endregion
	}
}
