/*
 * PLM system flags; each member is a distinct bit, so values combine, e.g. Erp | Teamcenter = 3.
 */
namespace ZalsaNia.Kernel.TX.Plm
{
    using System;

    [Flags]
    public enum PlmName : short
    {
        None = 0,
        Erp = 1,
        Teamcenter = 2,
        Audros = 4,
        ErpV7 = 8,
        GenericPlm = 16,
    }
}
