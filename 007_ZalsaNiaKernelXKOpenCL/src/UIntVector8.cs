/*
 * Fixed 32-byte value type, room for eight uints, with only the first declared.
 */
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    [StructLayout(LayoutKind.Explicit, Pack = 16, Size = 32)]
    public unsafe struct UIntVector8
    {
        [FieldOffset(0)]
        private uint dummy_item;
    }
}
