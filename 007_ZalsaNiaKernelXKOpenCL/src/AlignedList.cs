/*
 * Keeps elements of an unmanaged type in one native block whose start is rounded up to the
 * alignment, so Ptr and Size can go straight to native calls. Reserve is the only method that
 * allocates. It over-allocates by alignment - 1 bytes, rounds the start up, moves the live
 * elements and frees the old block, so a Ptr read earlier is invalid once the list grows. The
 * reference count guards freeing and growth: after Release brings it to zero, Free has emptied the
 * list and Reserve refuses to allocate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    /// <summary>
    /// A list of fixed-size elements kept in one block of native memory whose start is a multiple
    /// of Alignment bytes, so the block can be handed to native code as is. The list starts with
    /// one reference; the memory is freed when Release drops the last one (Dispose releases one).
    /// </summary>
    public unsafe class AlignedList<T> : IList<T>, IAlignedList, IDisposable where T : unmanaged
    {
        /// <summary>
        /// Alignment in bytes used when none is given: a cache line, which also satisfies the
        /// 16 byte alignment of the vector types.
        /// </summary>
        public const int DefaultAlignment = 64;

        /// <summary>
        /// memory is the address AllocHGlobal returned and the one that must be freed. items is the
        /// aligned start inside that block, where the elements live.
        /// </summary>
        private IntPtr memory;
        private T* items;
        private int count;
        private int capacity;
        private int alignment;
        private int references;

        public AlignedList()
            : this(0, DefaultAlignment)
        {
        }

        public AlignedList(int inCapacity)
            : this(inCapacity, DefaultAlignment)
        {
        }

        /// <summary>
        /// The copy gets its own block with the same alignment, a capacity equal to the original's
        /// count, and a reference count of 1. With an empty original nothing is allocated and zero
        /// bytes are copied.
        /// </summary>
        public AlignedList(AlignedList<T> inOriginal)
            : this(inOriginal.count, inOriginal.alignment)
        {
            System.Buffer.MemoryCopy(inOriginal.items, items, (long)capacity * sizeof(T), (long)inOriginal.count * sizeof(T));
            count = inOriginal.count;
        }

        /// <summary>
        /// inAlignment must be a power of two.
        /// </summary>
        public AlignedList(int inCapacity, int inAlignment)
        {
            if (inCapacity < 0)
                throw new ArgumentOutOfRangeException(nameof(inCapacity));
            // x & (x - 1) clears the lowest set bit, so it is zero only for a power of two: 64 &
            // 63 is 0, but 48 & 47 is 32.
            if (inAlignment <= 0 || (inAlignment & (inAlignment - 1)) != 0)
                throw new ArgumentException("The alignment must be a power of two.", nameof(inAlignment));
            alignment = inAlignment;
            // references must be set before Reserve runs, because Reserve throws when the count is
            // zero or less.
            references = 1;
            Reserve(inCapacity);
        }

        /// <summary>
        /// This runs only when Release never reached zero, since reaching zero suppresses
        /// finalization.
        /// </summary>
        ~AlignedList()
        {
            Free();
        }

        public int ElementSize => sizeof(T);

        /// <summary>
        /// Growing the count makes room as needed and zeroes the new elements.
        /// </summary>
        public int Count
        {
            get { return count; }
            // Shrinking only lowers count; the capacity and the old values stay in the block.
            // Example: with count 2 and capacity 2, setting 5 grows the capacity to max(5, 4) = 5
            // and zeroes elements 2 to 4.
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException(nameof(value));
                Reserve(value);
                for (int lIndex = count; lIndex < value; lIndex++)
                    items[lIndex] = default(T);
                count = value;
            }
        }

        /// <summary>
        /// Counts the bytes in use, not the capacity. The count is widened to long first, so the
        /// product cannot overflow int.
        /// </summary>
        public long Size => (long)count * sizeof(T);

        public int Alignment => alignment;

        /// <summary>
        /// The address changes when Reserve moves the block, so read it again after any add or
        /// insert.
        /// </summary>
        public IntPtr Ptr => new IntPtr(items);

        public bool IsReadOnly => false;

        public T this[int inIndex]
        {
            get
            {
                CheckIndex(inIndex);
                return items[inIndex];
            }
            set
            {
                CheckIndex(inIndex);
                items[inIndex] = value;
            }
        }

        public void AddReference()
        {
            Interlocked.Increment(ref references);
        }

        public void Release()
        {
            // Only the call that brings the count to exactly zero frees the block. Further calls
            // drive the count negative and do nothing more.
            if (Interlocked.Decrement(ref references) == 0)
            {
                Free();
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Release();
        }

        public void Add(T inItem)
        {
            Reserve(count + 1);
            items[count++] = inItem;
        }

        public void AddRange(IEnumerable<T> inItems)
        {
            foreach (T lItem in inItems)
                Add(lItem);
        }

        /// <summary>
        /// Reserves once for the whole range, instead of once per element as the enumerable
        /// overload does through Add.
        /// </summary>
        public void AddRange(IList<T> inItems, int inStart, int inCount)
        {
            Reserve(count + inCount);
            for (int lIndex = 0; lIndex < inCount; lIndex++)
                items[count++] = inItems[inStart + lIndex];
        }

        public void Insert(int inIndex, T inItem)
        {
            if (inIndex < 0 || inIndex > count)
                throw new ArgumentOutOfRangeException(nameof(inIndex));
            Reserve(count + 1);
            // Shifts from the end toward inIndex, so each element moves before its slot is
            // overwritten. inIndex equal to count appends.
            for (int lIndex = count; lIndex > inIndex; lIndex--)
                items[lIndex] = items[lIndex - 1];
            items[inIndex] = inItem;
            count++;
        }

        public void RemoveAt(int inIndex)
        {
            CheckIndex(inIndex);
            // Decrementing first makes the loop copy each later element down by one. The last old
            // slot keeps a stale value outside count.
            count--;
            for (int lIndex = inIndex; lIndex < count; lIndex++)
                items[lIndex] = items[lIndex + 1];
        }

        public bool Remove(T inItem)
        {
            int lIndex = IndexOf(inItem);
            if (lIndex < 0)
                return false;
            RemoveAt(lIndex);
            return true;
        }

        public int IndexOf(T inItem)
        {
            // Uses the default equality of T, so a struct that does not override Equals is
            // compared field by field.
            EqualityComparer<T> lComparer = EqualityComparer<T>.Default;
            for (int lIndex = 0; lIndex < count; lIndex++)
            {
                if (lComparer.Equals(items[lIndex], inItem))
                    return lIndex;
            }
            return -1;
        }

        public bool Contains(T inItem)
        {
            return IndexOf(inItem) >= 0;
        }

        public void Clear()
        {
            // Only count is reset; the block and capacity stay for reuse.
            count = 0;
        }

        public void CopyTo(T[] outArray, int inArrayIndex)
        {
            for (int lIndex = 0; lIndex < count; lIndex++)
                outArray[inArrayIndex + lIndex] = items[lIndex];
        }

        public IEnumerator<T> GetEnumerator()
        {
            // count is read on each step, so a shrink during enumeration ends the loop early.
            for (int lIndex = 0; lIndex < count; lIndex++)
                yield return this[lIndex];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void CheckIndex(int inIndex)
        {
            // Casting to uint turns a negative index into a large value, so one comparison rejects
            // both below zero and at or past count.
            if ((uint)inIndex >= (uint)count)
                throw new ArgumentOutOfRangeException(nameof(inIndex));
        }

        /// <summary>
        /// Makes room for inCapacity elements, at least doubling the block so repeated adds stay
        /// cheap; the elements move to the new aligned block.
        /// </summary>
        private void Reserve(int inCapacity)
        {
            if (inCapacity <= capacity)
                return;
            if (references <= 0)
                throw new ObjectDisposedException(GetType().Name);
            // Example: with capacity 4, a request for 5 allocates 8 elements; from empty, a
            // request for 1 allocates 1.
            int lCapacity = Math.Max(inCapacity, 2 * capacity);
            IntPtr lMemory = System.Runtime.InteropServices.Marshal.AllocHGlobal(new IntPtr((long)lCapacity * sizeof(T) + alignment - 1));
            // Adding alignment - 1 and clearing the low bits rounds up to the next multiple. With
            // alignment 64, 0x1008 becomes 0x1040, and 0x1040 stays unchanged.
            T* lItems = (T*)(((long)lMemory + alignment - 1) & ~(long)(alignment - 1));
            // The live elements are copied before the old block is freed. The limit passed is the
            // new capacity in bytes.
            if (count > 0)
                System.Buffer.MemoryCopy(items, lItems, (long)lCapacity * sizeof(T), (long)count * sizeof(T));
            if (memory != IntPtr.Zero)
                System.Runtime.InteropServices.Marshal.FreeHGlobal(memory);
            memory = lMemory;
            items = lItems;
            capacity = lCapacity;
        }

        private void Free()
        {
            if (memory != IntPtr.Zero)
                System.Runtime.InteropServices.Marshal.FreeHGlobal(memory);
            memory = IntPtr.Zero;
            items = null;
            // Zeroing count and capacity makes a later Reserve see an empty list, though after the
            // last Release it throws instead.
            count = 0;
            capacity = 0;
        }
    }
}
