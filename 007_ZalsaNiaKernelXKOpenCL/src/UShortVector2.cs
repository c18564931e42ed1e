/*
 * Fixed 4-byte value type, room for two ushorts, with only the first declared.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 4)]
    public unsafe struct UShortVector2
    {
        [FieldOffset(0)]
        private ushort dummy_item;
    }
}
