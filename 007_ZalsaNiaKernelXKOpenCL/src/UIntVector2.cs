/*
 * Fixed 8-byte value type, room for two uints, with only the first declared.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 8)]
    public unsafe struct UIntVector2
    {
        [FieldOffset(0)]
        private uint dummy_item;
    }
}
