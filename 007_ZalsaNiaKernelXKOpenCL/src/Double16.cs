/*
 * Overlays sixteen doubles in 128 bytes, so the same bytes can be read as one block, as x..w, as
 * s0..sf with upper-case aliases, or as two Double8 halves. Every name is an explicit offset into
 * one storage, so a write through any name is seen by every other name at that offset.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = Size)]
    [System.Diagnostics.DebuggerDisplay("({s0},{s1},{s2},{s3},{s4},{s5},{s6},{s7},{s8},{s9},{sa},{sb},{sc},{sd},{se},{sf})")]
    public struct Double16  // stride 128 bytes
    {
        /// <summary>
        /// Components spans all 128 bytes, so assigning it copies the whole vector at once.
        /// </summary>
        [FieldOffset(0)] public DoubleBlock128 Components;

        [FieldOffset(0)] public double x;
        [FieldOffset(1 * sizeof(double))]
        public double y;
        [FieldOffset(2 * sizeof(double))]
        public double z;
        [FieldOffset(3 * sizeof(double))] public double w;

        [FieldOffset(0)] public double s0;
        [FieldOffset(1 * sizeof(double))]
        public double s1;
        [FieldOffset(2 * sizeof(double))]
        public double s2;
        [FieldOffset(3 * sizeof(double))] public double s3;
        [FieldOffset(4 * sizeof(double))] public double s4;
        [FieldOffset(5 * sizeof(double))] public double s5;
        [FieldOffset(6 * sizeof(double))] public double s6;
        [FieldOffset(7 * sizeof(double))] public double s7;
        [FieldOffset(8 * sizeof(double))] public double s8;
        [FieldOffset(9 * sizeof(double))] public double s9;
        [FieldOffset(10 * sizeof(double))] public double sa;
        /// <summary>
        /// sa and sA share offset 80 (10 × 8); they are two names for one lane, not two lanes.
        /// </summary>
        [FieldOffset(10 * sizeof(double))] public double sA;
        [FieldOffset(11 * sizeof(double))] public double sb;
        [FieldOffset(11 * sizeof(double))] public double sB;
        [FieldOffset(12 * sizeof(double))] public double sc;
        [FieldOffset(12 * sizeof(double))] public double sC;
        [FieldOffset(13 * sizeof(double))] public double sd;
        [FieldOffset(13 * sizeof(double))] public double sD;
        [FieldOffset(14 * sizeof(double))] public double se;
        [FieldOffset(14 * sizeof(double))] public double sE;
        [FieldOffset(15 * sizeof(double))] public double sf;
        [FieldOffset(15 * sizeof(double))] public double sF;

        // subblocks
        [FieldOffset(0)] public Double8 lo;
        /// <summary>
        /// hi starts at 8 × 8 = 64 bytes, so hi.s0 is s8 and hi.s7 is sf.
        /// </summary>
        [FieldOffset(8 * sizeof(double))] public Double8 hi;

        public const int Size = 128;

        /// <summary>
        /// Chaining to this() zeroes every field first, which the compiler requires because many
        /// overlapping fields are never assigned here; the sixteen writes then fill each lane once
        /// through its s name.
        /// </summary>
        public Double16(double inS0, double inS1, double inS2, double inS3, double inS4, double inS5, double inS6, double inS7, double inS8, double inS9, double inSA, double inSB, double inSC, double inSD, double inSE, double inSF)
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
            this.s8 = inS8;
            this.s9 = inS9;
            this.sa = inSA;
            this.sb = inSB;
            this.sc = inSC;
            this.sd = inSD;
            this.se = inSE;
            this.sf = inSF;
        }
    }
}
