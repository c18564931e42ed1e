/*
 * Defines a contract for a list of elements at a raw address, plus fixed-size placeholder structs
 * whose byte sizes match vectors of 2, 3, 4, 8 and 16 lanes for several element types. Each block
 * declares only one private field at offset 0. The Size in its StructLayout reserves the rest of
 * the bytes, so the runtime treats the block as an opaque chunk of exactly that size. Vector
 * structs such as Double16 place one of these blocks at offset 0 as Components, overlapping their
 * named lanes, so the whole vector can be read or assigned as one unit.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    /// <summary>
    /// Exposes a run of equally sized elements through a raw address, together with the numbers a
    /// caller needs to walk it: element size, count, total size and alignment.
    /// </summary>
    public interface IAlignedList
    {
        int ElementSize { get; }
        /// <summary>
        /// Count has a setter, so the element count can change after creation, while ElementSize
        /// and Alignment are read-only.
        /// </summary>
        int Count { get; set; }

        /// <summary>
        /// Size is a long, so it can report values beyond the int range that ElementSize and Count
        /// are limited to.
        /// </summary>
        long Size { get; }

        int Alignment { get; }
        /// <summary>
        /// Ptr is a System.IntPtr, a bare address with no lifetime tied to it; AddReference and
        /// Release are the only lifetime calls this contract offers.
        /// </summary>
        System.IntPtr Ptr { get; }

        /// <summary>
        /// AddReference and Release come as a pair in the contract; how a count relates to freeing
        /// Ptr is left to each implementer.
        /// </summary>
        void AddReference();
        void Release();
    }

    #region AutoLayoutTypes

    #region Long

    /// <summary>
    /// Reserves 16 bytes, the width of two 8-byte longs; only the first long is declared, and the
    /// second exists only as space set by Size.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 16)]
    public unsafe struct LongBlock16   // long2
    {
        /// <summary>
        /// The lone private field gives explicit layout something to place at offset 0; because it
        /// is private, lanes are reached through the wrapping vector's own overlapping fields, not
        /// through the block.
        /// </summary>
        [FieldOffset(0 * sizeof(long))]
        long dummy_item;
    }

    /// <summary>
    /// 24 bytes is 3 × 8, three longs with no tail padding; a three-lane vector that wants a
    /// 32-byte stride must add the last 8 bytes itself, as Double3 does around DoubleBlock24.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 24)]
    public unsafe struct LongBlock24   // long3
    {
        [FieldOffset(0 * sizeof(long))]
        long dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 32)]
    public unsafe struct LongBlock32   // long4
    {
        [FieldOffset(0 * sizeof(long))]
        long dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 64)]
    public unsafe struct LongBlock64   // long8
    {
        [FieldOffset(0 * sizeof(long))]
        long dummy_item;
    }

    /// <summary>
    /// 128 bytes is 16 × 8, the largest block here; Double16 uses the double block of the same
    /// size.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 128)]
    public unsafe struct LongBlock128   // long16
    {
        [FieldOffset(0 * sizeof(long))]
        long dummy_item;
    }

    #endregion

    #region Double

    /// <summary>
    /// The double blocks match the long blocks byte for byte; only the placeholder field is a
    /// double instead of a long.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 16)]
    public unsafe struct DoubleBlock16   // double2
    {
        [FieldOffset(0 * sizeof(double))]
        double dummy_item;
    }

    /// <summary>
    /// Double3 puts this 24-byte block at offset 0 but declares its own Size as 32, so the block
    /// covers x, y and z and leaves the last 8 bytes outside Components.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 24)]
    public unsafe struct DoubleBlock24   // double3
    {
        [FieldOffset(0 * sizeof(double))]
        double dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 32)]
    public unsafe struct DoubleBlock32   // double4
    {
        [FieldOffset(0 * sizeof(double))]
        double dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 64)]
    public unsafe struct DoubleBlock64   // double8
    {
        [FieldOffset(0 * sizeof(double))]
        double dummy_item;
    }

    /// <summary>
    /// Double16 overlays this 128-byte block on all sixteen of its lanes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 128)]
    public unsafe struct DoubleBlock128   // double16
    {
        [FieldOffset(0 * sizeof(double))]
        double dummy_item;
    }

    #endregion

    #region Float

    /// <summary>
    /// Float blocks use 4-byte lanes, so two lanes fill 8 bytes and sixteen fill 64.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 8)]
    public unsafe struct FloatBlock8   // float2
    {
        [FieldOffset(0 * sizeof(float))]
        float dummy_item;
    }


    /// <summary>
    /// 12 bytes is 3 × 4: three floats with no rounding up to 16.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 12)]
    public unsafe struct FloatBlock12   // float3
    {
        [FieldOffset(0 * sizeof(float))]
        float dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 16)]
    public unsafe struct FloatBlock16   // float4
    {
        [FieldOffset(0 * sizeof(float))]
        float dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 32)]
    public unsafe struct FloatBlock32   // float8
    {
        [FieldOffset(0 * sizeof(float))]
        float dummy_item;
    }

    /// <summary>
    /// Float16 overlays this 64-byte block on its sixteen lanes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 64)]
    public unsafe struct FloatBlock64   // float16
    {
        [FieldOffset(0 * sizeof(float))]
        float dummy_item;
    }

    #endregion


    #region Int

    /// <summary>
    /// Int blocks have the same byte sizes as the float blocks because int and float are both 4
    /// bytes wide.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 8)]
    public unsafe struct IntBlock8   // int2
    {
        [FieldOffset(0 * sizeof(int))]
        int dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 12)]
    public unsafe struct IntBlock12   // int3
    {
        [FieldOffset(0 * sizeof(int))]
        int dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 16)]
    public unsafe struct IntBlock16   // int4
    {
        [FieldOffset(0 * sizeof(int))]
        int dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 32)]
    public unsafe struct IntBlock32   // int8
    {
        [FieldOffset(0 * sizeof(int))]
        int dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 64)]
    public unsafe struct IntBlock64   // int16
    {
        [FieldOffset(0 * sizeof(int))]
        int dummy_item;
    }

    #endregion



    #region ULong

    /// <summary>
    /// Unsigned long blocks repeat the long sizes; only the placeholder field type differs.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 16)]
    public unsafe struct ULongBlock16   // ulong2
    {
        [FieldOffset(0 * sizeof(ulong))]
        ulong dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 24)]
    public unsafe struct ULongBlock24   // ulong3
    {
        [FieldOffset(0 * sizeof(ulong))]
        ulong dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 32)]
    public unsafe struct ULongBlock32   // ulong4
    {
        [FieldOffset(0 * sizeof(ulong))]
        ulong dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 64)]
    public unsafe struct ULongBlock64   // ulong8
    {
        [FieldOffset(0 * sizeof(ulong))]
        ulong dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 128)]
    public unsafe struct ULongBlock128   // ulong16
    {
        [FieldOffset(0 * sizeof(ulong))]
        ulong dummy_item;
    }

    #endregion


    #region Char

    /// <summary>
    /// sbyte lanes are one byte each, so the block size equals the lane count: 2, 3, 4, 8 and 16.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 2)]
    public unsafe struct SByteBlock2   // char2
    {
        [FieldOffset(0 * sizeof(sbyte))]
        sbyte dummy_item;
    }

    /// <summary>
    /// Together with ByteBlock3 this is one of the only two odd sizes in the file; a single field
    /// at offset 0 still satisfies explicit layout.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 3)]
    public unsafe struct SByteBlock3   // char3
    {
        [FieldOffset(0 * sizeof(sbyte))]
        sbyte dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 4)]
    public unsafe struct SByteBlock4   // char4
    {
        [FieldOffset(0 * sizeof(sbyte))]
        sbyte dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 8)]
    public unsafe struct SByteBlock8   // char8
    {
        [FieldOffset(0 * sizeof(sbyte))]
        sbyte dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 16)]
    public unsafe struct SByteBlock16   // char16
    {
        [FieldOffset(0 * sizeof(sbyte))]
        sbyte dummy_item;
    }

    #endregion


    #region UChar

    /// <summary>
    /// Byte blocks match the sbyte sizes exactly; only the signedness of the placeholder differs.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 2)]
    public unsafe struct ByteBlock2   // uchar2
    {
        [FieldOffset(0 * sizeof(byte))]
        byte dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 3)]
    public unsafe struct ByteBlock3   // uchar3
    {
        [FieldOffset(0 * sizeof(byte))]
        byte dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 4)]
    public unsafe struct ByteBlock4   // uchar4
    {
        [FieldOffset(0 * sizeof(byte))]
        byte dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 8)]
    public unsafe struct ByteBlock8   // uchar8
    {
        [FieldOffset(0 * sizeof(byte))]
        byte dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 16)]
    public unsafe struct ByteBlock16   // uchar16
    {
        [FieldOffset(0 * sizeof(byte))]
        byte dummy_item;
    }

    #endregion


    #region Short

    /// <summary>
    /// Short lanes are 2 bytes, so sizes run 4, 6, 8, 16 and 32 for 2, 3, 4, 8 and 16 lanes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 4)]
    public unsafe struct ShortBlock4   // short2
    {
        [FieldOffset(0 * sizeof(short))]
        short dummy_item;
    }

    /// <summary>
    /// 6 bytes is 3 × 2, again with no rounding up to 8.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 6)]
    public unsafe struct ShortBlock6   // short3
    {
        [FieldOffset(0 * sizeof(short))]
        short dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 8)]
    public unsafe struct ShortBlock8   // short4
    {
        [FieldOffset(0 * sizeof(short))]
        short dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 16)]
    public unsafe struct ShortBlock16   // short8
    {
        [FieldOffset(0 * sizeof(short))]
        short dummy_item;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 32)]
    public unsafe struct ShortBlock32   // short16
    {
        [FieldOffset(0 * sizeof(short))]
        short dummy_item;
    }

    #endregion

    #endregion
}
