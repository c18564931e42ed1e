/*
 * Assembly kinds for a BOM as byte values 1 to 4; zero matches no member.
 */
namespace ZalsaNia.Kernel.TX.Bom
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("108412ce-d36f-46a5-9ab5-3f5caf5f420a")]
    public enum AssemblyTypeForBom : byte
    {
        Composite = 1,
        Simple = 2,
        Transparent = 3,
        Absent = 4
    }
}
