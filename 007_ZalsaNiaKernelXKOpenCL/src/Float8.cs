/*
 * Lays out eight floats in 32 bytes at explicit offsets, matching the native eight-float vector. x
 * to w overlay s0 to s3, and Components starts at offset 0, so a write through one view changes
 * the others.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    /// <summary>
    /// Eight floats fill 32 bytes; x, y, z, w alias s0 to s3. Float16 holds two of them as lo and hi.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = Size)]
    [System.Diagnostics.DebuggerDisplay("({s0},{s1},{s2},{s3},{s4},{s5},{s6},{s7})")]
    public struct Float8 // stride 32 bytes
    {
        [FieldOffset(0)] public FloatBlock32 Components;

        [FieldOffset(0)] public float x;
        [FieldOffset(4)] public float y;
        [FieldOffset(8)] public float z;
        [FieldOffset(12)] public float w;

        [FieldOffset(0)] public float s0;
        [FieldOffset(4)] public float s1;
        [FieldOffset(8)] public float s2;
        [FieldOffset(12)] public float s3;
        [FieldOffset(16)] public float s4;
        [FieldOffset(20)] public float s5;
        [FieldOffset(24)] public float s6;
        [FieldOffset(28)] public float s7;

        /// <summary>
        /// Fixes the struct at 32 bytes for StructLayout, which is also the stride between Float8
        /// elements in an array.
        /// </summary>
        public const int Size = 32;

        /// <summary>
        /// this() zeroes every field first, so all the overlapping fields are assigned before s0 to
        /// s7 fill the 32 bytes.
        /// </summary>
        public Float8(float inS0, float inS1, float inS2, float inS3, float inS4, float inS5, float inS6, float inS7)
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
