/*
 * Lays sixteen floats in 64 bytes, with offsets written as byte counts in steps of 4. The names
 * x..w, s0..sf with upper-case aliases, the two Float8 halves and the 64-byte Components block all
 * overlay the same storage.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = Size)]
    [DebuggerDisplay("({s0},{s1},{s2},{s3},{s4},{s5},{s6},{s7},{s8},{s9},{sa},{sb},{sc},{sd},{se},{sf})")]
    public struct Float16
    {
        [FieldOffset(0)] public FloatBlock64 Components;

        [FieldOffset(0)] public float x;
        [FieldOffset(4)] public float y;
        [FieldOffset(8)] public float z;
        /// <summary>
        /// w sits at byte 12 = 3 × 4, the same slot as s3.
        /// </summary>
        [FieldOffset(12)] public float w;

        [FieldOffset(0)] public float s0;
        [FieldOffset(4)] public float s1;
        [FieldOffset(8)] public float s2;
        [FieldOffset(12)] public float s3;
        [FieldOffset(16)] public float s4;
        [FieldOffset(20)] public float s5;
        [FieldOffset(24)] public float s6;
        [FieldOffset(28)] public float s7;
        [FieldOffset(32)] public float s8;
        [FieldOffset(36)] public float s9;
        [FieldOffset(40)] public float sa;
        /// <summary>
        /// sA repeats offset 40 (10 × 4) of sa; each upper-case name is a second name for the
        /// lower-case lane before it.
        /// </summary>
        [FieldOffset(40)] public float sA;
        [FieldOffset(44)] public float sb;
        [FieldOffset(44)] public float sB;
        [FieldOffset(48)] public float sc;
        [FieldOffset(48)] public float sC;
        [FieldOffset(52)] public float sd;
        [FieldOffset(52)] public float sD;
        [FieldOffset(56)] public float se;
        [FieldOffset(56)] public float sE;
        [FieldOffset(60)] public float sf;
        [FieldOffset(60)] public float sF;

        // subblocks
        [FieldOffset(0)] public Float8 lo;
        /// <summary>
        /// hi starts at byte 32, which is lane s8 given 4-byte floats.
        /// </summary>
        [FieldOffset(32)] public Float8 hi;

        public const int Size = 64;

        /// <summary>
        /// this() clears every field first so that the overlapping names count as assigned; each of
        /// the sixteen lanes is then written once.
        /// </summary>
        public Float16(float inS0, float inS1, float inS2, float inS3, float inS4, float inS5, float inS6, float inS7, float inS8, float inS9, float inSA, float inSB, float inSC, float inSD, float inSE, float inSF)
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
