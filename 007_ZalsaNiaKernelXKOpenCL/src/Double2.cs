/*
 * Lays two doubles in 16 bytes, naming them as x/y, s0/s1 and lo/hi over the same two slots, with
 * Components covering both.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = Size)]
    [System.Diagnostics.DebuggerDisplay("({x},{y})")]
    public struct Double2 // stride 16 bytes
    {
        [FieldOffset(0)] public DoubleBlock16 Components;

        [FieldOffset(0)] public double x;
        [FieldOffset(sizeof(double))]
        public double y;

        [FieldOffset(0)] public double s0;
        [FieldOffset(sizeof(double))]
        public double s1;

        // subblocks
        [FieldOffset(0)] public double lo;
        /// <summary>
        /// Unlike the wider vectors, lo and hi here are single doubles, each naming one lane.
        /// </summary>
        [FieldOffset(sizeof(double))]
        public double hi;

        public const int Size = 16;

        public Double2(double inS0, double inS1)
            : this()
        {
            this.s0 = inS0;
            this.s1 = inS1;
        }
    }
}
