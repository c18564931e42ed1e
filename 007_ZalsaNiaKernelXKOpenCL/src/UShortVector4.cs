/*
 * Fixed 8-byte value type, room for four ushorts, with only the first declared.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 8)]
    public unsafe struct UShortVector4
    {
        [FieldOffset(0)]
        private ushort dummy_item;
    }
}
