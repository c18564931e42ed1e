/*
 * Fixed 64-byte value type, room for sixteen uints, with only the first declared.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 64)]
    public unsafe struct UIntVector16
    {
        [FieldOffset(0)]
        private uint dummy_item;
    }
}
