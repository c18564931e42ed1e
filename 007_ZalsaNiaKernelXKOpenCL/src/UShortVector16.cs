/*
 * Fixed 32-byte value type, room for sixteen ushorts, with only the first declared.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 32)]
    public unsafe struct UShortVector16
    {
        [FieldOffset(0)]
        private ushort dummy_item;
    }
}
