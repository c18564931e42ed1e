/*
 * Lays eight doubles in 64 bytes: x..w names only the first four lanes, s0..s7 names all eight,
 * and two Double4 halves split them, all over the one storage that Components spans.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = Size)]
    [System.Diagnostics.DebuggerDisplay("({s0},{s1},{s2},{s3},{s4},{s5},{s6},{s7})")]
    public struct Double8 // stride 64 bytes
    {
        [FieldOffset(0)] public DoubleBlock64 Components;

        [FieldOffset(0)] public double x;
        [FieldOffset(1 * sizeof(double))]
        public double y;
        [FieldOffset(2 * sizeof(double))]
        public double z;
        /// <summary>
        /// The xyzw set stops at w, so lanes s4 to s7 are reachable only through s names, hi or
        /// Components.
        /// </summary>
        [FieldOffset(3 * sizeof(double))] public double w;

        [FieldOffset(0)]
        public double s0;
        [FieldOffset(1 * sizeof(double))]
        public double s1;
        [FieldOffset(2 * sizeof(double))]
        public double s2;
        [FieldOffset(3 * sizeof(double))] public double s3;
        [FieldOffset(4 * sizeof(double))] public double s4;
        [FieldOffset(5 * sizeof(double))] public double s5;
        [FieldOffset(6 * sizeof(double))] public double s6;
        [FieldOffset(7 * sizeof(double))] public double s7;

        // subblocks
        [FieldOffset(0)] public Double4 lo;
        /// <summary>
        /// hi begins at 4 × 8 = 32 bytes, and nested halves add up: hi.hi.y lands on 32 + 16 + 8 =
        /// 56, which is s7.
        /// </summary>
        [FieldOffset(4 * sizeof(double))] public Double4 hi;

        public const int Size = 64;

        public Double8(double inS0, double inS1, double inS2, double inS3, double inS4, double inS5, double inS6, double inS7)
            : this()
        {
            this.s0 = inS0;
            this.s1 = inS1;
            this.s2 = inS2;
            this.s3 = inS3;
            this.s4 = inS4;
            this.s5 = inS5;
            this.s6 = inS6;
            this.s7 = inS7;
        }
    }
}
