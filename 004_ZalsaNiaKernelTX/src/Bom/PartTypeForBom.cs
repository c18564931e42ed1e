/*
 * Part presence for a BOM: Present = 1, Absent = 2; zero matches no member.
 */
namespace ZalsaNia.Kernel.TX.Bom
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("5e409528-a3cd-401f-aa18-c8bc3f87bfc1")]
    public enum PartTypeForBom : byte
    {
        Present = 1,
        Absent = 2
    }
}
