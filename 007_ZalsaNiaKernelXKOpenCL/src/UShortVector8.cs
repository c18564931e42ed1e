/*
 * Fixed 16-byte value type, room for eight ushorts, with only the first declared.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 16)]
    public unsafe struct UShortVector8
    {
        [FieldOffset(0)]
        private ushort dummy_item;
    }
}
