/*
 * Lays three doubles in a 32-byte stride, with x..z and s0..s2 naming the same lanes and
 * Components covering only the first 24 bytes.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = Size)]
    [System.Diagnostics.DebuggerDisplay("({x},{y},{z})")]
    public struct Double3 // stride 32 bytes
    {
        [FieldOffset(0)] public DoubleBlock24 Components;

        [FieldOffset(0)] public double x;
        [FieldOffset(1 * sizeof(double))]
        public double y;
        [FieldOffset(2 * sizeof(double))]
        public double z;

        [FieldOffset(0)] public double s0;
        [FieldOffset(1 * sizeof(double))]
        public double s1;
        [FieldOffset(2 * sizeof(double))]
        public double s2;
        

        // subblocks
        [FieldOffset(0)] public Double2 lo;
        /// <summary>
        /// hi is a Double2 at byte 16, so hi.x is z and hi.y reads bytes 24 to 31, which the
        /// constructor leaves at zero through this().
        /// </summary>
        [FieldOffset(2 * sizeof(double))]
        public Double2 hi;

        public const int Size = 32;

        public Double3(double inS0, double inS1, double inS2)
            : this()
        {
            this.s0 = inS0;
            this.s1 = inS1;
            this.s2 = inS2;
        }
    }
}
