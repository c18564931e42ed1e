/*
 * Fixed 6-byte value type, room for three ushorts, with only the first declared.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 6)]
    public unsafe struct UShortVector3
    {
        [FieldOffset(0)]
        private ushort dummy_item;
    }
}
