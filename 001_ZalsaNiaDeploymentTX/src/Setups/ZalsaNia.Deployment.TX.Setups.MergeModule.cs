/*
 * Lists runtime merge modules for each toolset version as [Flags] bits, so one value can hold any
 * set of them joined with |.
 */
using System;

namespace ZalsaNia.Deployment.TX.Setups
{
    [Flags]
    public enum MergeModule : ulong
    {
        None = 0,
        /// <summary>
        /// No is an alias for None; both are 0, so HasFlag(None) is true for every value.
        /// </summary>
        No = None,
        VC80_CRT = 0x1,
        VC80_MFC = 0x2,
        VC80_MFCLOC = 0x4,
        VC80_OpenMP = 0x8,
        VC80_ATL = 0x10,
        VC90_CRT = 0x20,
        VC90_MFC = 0x40,
        VC90_ATL = 0x80,
        VC90_MFCLOC = 0x100,
        VC90_OpenMP = 0x200,
        VC100_CRT = 0x400,
        VC100_MFC = 0x800,
        VC100_ATL = 0x1000,
        VC100_MFCLOC = 0x2000,
        VC100_OpenMP = 0x4000,
        VC110_CRT = 0x8000,
        VC110_MFC = 0x10000,
        VC110_ATL = 0x20000,
        VC110_MFCLOC = 0x40000,
        VC110_OpenMP = 0x80000,
        VC120_CRT = 0x100000,
        VC120_MFC = 0x200000,
        /// <summary>
        /// From VC120 on there is no ATL member, so each version takes four bits instead of five.
        /// </summary>
        VC120_MFCLOC = 0x400000,
        VC120_OpenMP = 0x800000,
        VC140_CRT = 0x1000000,
        VC140_MFC = 0x2000000,
        VC140_MFCLOC = 0x4000000,
        VC140_OpenMP = 0x8000000,
        VC141_CRT = 0x10000000,
        VC141_MFC = 0x20000000,
        VC141_MFCLOC = 0x40000000,
        VC141_OpenMP = 0x80000000,
        VC142_CRT = 0x100000000,
        VC142_MFC = 0x200000000,
        VC142_MFCLOC = 0x400000000,
        VC142_OpenMP = 0x800000000,
        VC143_CRT = 0x1000000000,
        VC143_MFC = 0x2000000000,
        VC143_MFCLOC = 0x4000000000,
        VC143_OpenMP = 0x8000000000,
    }
}
