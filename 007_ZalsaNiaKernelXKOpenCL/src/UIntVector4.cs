/*
 * Fixed 16-byte value type, room for four uints, with only the first declared.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 16)]
    public unsafe struct UIntVector4
    {
        [FieldOffset(0)]
        private uint dummy_item;
    }
}
