/*
 * Lays four doubles in 32 bytes; x..w, s0..s3 and the two Double2 halves all name the same
 * storage, and Components spans every byte.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = Size)]
    [System.Diagnostics.DebuggerDisplay("({x},{y},{z},{w})")]
    public struct Double4 // stride 32 bytes
    {
        [FieldOffset(0)] public DoubleBlock32 Components;

        [FieldOffset(0)] public double x;
        [FieldOffset(1 * sizeof(double))] public double y;
        [FieldOffset(2 * sizeof(double))] public double z;
        [FieldOffset(3 * sizeof(double))] public double w;

        [FieldOffset(0)] public double s0;
        [FieldOffset(1 * sizeof(double))] public double s1;
        [FieldOffset(2 * sizeof(double))] public double s2;
        [FieldOffset(3 * sizeof(double))] public double s3;

        // subblocks
        [FieldOffset(0)] public Double2 lo;
        /// <summary>
        /// hi starts at 2 × 8 = 16 bytes, so hi.x is z (s2) and hi.y is w (s3).
        /// </summary>
        [FieldOffset(2 * sizeof(double))] public Double2 hi;

        public const int Size = 32;

        /// <summary>
        /// this() zeroes all fields before the four lane writes, because the aliases are never
        /// assigned directly.
        /// </summary>
        public Double4(double inS0, double inS1, double inS2, double inS3)
            : this()
        {
            this.s0 = inS0;
            this.s1 = inS1;
            this.s2 = inS2;
            this.s3 = inS3;
        }
    }
}
