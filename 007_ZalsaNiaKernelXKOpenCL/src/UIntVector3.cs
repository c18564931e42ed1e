/*
 * Fixed 12-byte value type, room for three uints, with only the first declared.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 12)]
    public unsafe struct UIntVector3
    {
        [FieldOffset(0)]
        private uint dummy_item;
    }
}
