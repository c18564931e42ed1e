/*
 * Target processor architectures as [Flags] bits in a byte, with x86 as 1, x64 as 2, and several
 * alias names.
 */
using System;

namespace ZalsaNia.Deployment.TX
{
    [Flags]
    public enum Platform : byte
    {
        None = 0x0,
        x86 = 0x1,
        x64 = 0x2,

        // The names callers use.
        X86 = x86,
        W32 = x86,
        Win32 = x86,
        X64 = x64,
        W64 = x64,
        Win64 = x64,
        /// <summary>
        /// x86x64 is 3, so both bits are set; All, Both and AnyCpu are aliases for it, and
        /// HasFlag(x86) is true for each of them.
        /// </summary>
        x86x64 = x86 | x64,
        All = x86x64,
        Both = x86x64,
        AnyCpu = x86x64
    }
}
