/*
 * Holds a size of up to three dimensions, storing each extent as a pointer-sized IntPtr alongside
 * a dimension count from 0 to 3. The constructors fix the count. IsNull, IsZero and the indexer
 * look only at the first DimensionCount extents. A count of 0 marks the empty range held by Null.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The debugger shows all three extents even when DimensionCount is lower.
    /// </summary>
    [DebuggerDisplay("({Sizes},{size1},{size2})")]
    public struct NDRange
    {
        /// <summary>
        /// This is the first extent. It and the two fields after it are declared in a row, and
        /// structs use sequential layout by default, so they lie in memory in x, y, z order.
        /// </summary>
        internal IntPtr Sizes;
        private IntPtr size1;
        private IntPtr size2;
        /// <summary>
        /// The number of extents in use. It is 0 only for a default-constructed value.
        /// </summary>
        private uint dimensions;

        public bool IsNull
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.dimensions == 0; }
        }

        public bool IsZero
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // A range with no dimensions counts as zero. Otherwise each used extent is checked
                // in order. For example, NDRange(0, 0) gives true, NDRange(0, 5) gives false at
                // size1, and NDRange(0) gives true after one check.
                if (this.dimensions == 0)
                {
                    return true;
                }

                if (this.Sizes != IntPtr.Zero)
                {
                    return false;
                }

                if (this.dimensions == 1)
                {
                    return true;
                }

                if (this.size1 != IntPtr.Zero)
                {
                    return false;
                }

                if (this.dimensions == 2)
                {
                    return true;
                }

                return this.size2 == IntPtr.Zero;
            }
        }

        public IntPtr this[int inIndex]
        {
            get
            {
                // Any index at or above DimensionCount throws, so every index from 0 upward throws
                // on Null.
                if (inIndex >= this.dimensions)
                {
                    throw new IndexOutOfRangeException();
                }

                switch (inIndex)
                {
                    case (0):
                        return this.Sizes;
                    case (1):
                        return this.size1;
                    case (2):
                        return this.size2;
                    default:
                        return this.Sizes;
                }
            }
            set
            {
                if (inIndex >= this.dimensions)
                {
                    throw new IndexOutOfRangeException();
                }

                switch (inIndex)
                {
                    case (1):
                        this.size1 = value;
                        break;
                    case (2):
                        this.size2 = value;
                        break;
                    default:
                        this.Sizes = value;
                        break;
                }
            }
        }

        public uint DimensionCount
        {
            get { return this.dimensions; }
        }

        /// <summary>
        /// This overload assigns all four fields itself, so it needs no call to this().
        /// </summary>
        public NDRange(int inSize0, int inSize1, int inSize2)
        {
            this.dimensions = 3;
            IntPtr size = new IntPtr(inSize0);
            this.Sizes = size;
            IntPtr size1 = new IntPtr(inSize1);
            this.size1 = size1;
            IntPtr size2 = new IntPtr(inSize2);
            this.size2 = size2;
        }

        /// <summary>
        /// The call to this() zeroes every field first, so the unused size2 is IntPtr.Zero.
        /// </summary>
        public NDRange(int inSize0, int inSize1) : this()
        {
            this.dimensions = 2;
            IntPtr size = new IntPtr(inSize0);
            this.Sizes = size;
            IntPtr size1 = new IntPtr(inSize1);
            this.size1 = size1;
        }

        /// <summary>
        /// The call to this() leaves size1 and size2 as IntPtr.Zero.
        /// </summary>
        public NDRange(int inSize0) : this()
        {
            this.dimensions = 1;
            IntPtr size = new IntPtr(inSize0);
            this.Sizes = size;
        }

        public NDRange(IntPtr inSize0, IntPtr inSize1, IntPtr inSize2)
        {
            this.dimensions = 3;
            this.Sizes = inSize0;
            this.size1 = inSize1;
            this.size2 = inSize2;
        }

        public NDRange(IntPtr inSize0, IntPtr inSize1) : this()
        {
            this.dimensions = 2;
            this.Sizes = inSize0;
            this.size1 = inSize1;
        }

        public NDRange(IntPtr inSize0) : this()
        {
            this.dimensions = 1;
            this.Sizes = inSize0;
        }

        /// <summary>
        /// This is the default value: dimensions is 0, so IsNull and IsZero are true and the
        /// indexer rejects every index.
        /// </summary>
        public static NDRange Null = new NDRange();
    }
}
