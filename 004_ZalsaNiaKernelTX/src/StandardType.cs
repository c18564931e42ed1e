/*
 * Standards as byte values: None = 0, then ISO through GOST (1 to 7).
 */
namespace ZalsaNia.Kernel.TX
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("03436AA4-0F09-428a-8477-03E7DEB9A580")]
    public enum StandardType : byte
    {
        None,
        ISO,
        AFNOR,
        ANSI,
        DIN,
        JIS,
        GB,
        GOST,
    }
}
