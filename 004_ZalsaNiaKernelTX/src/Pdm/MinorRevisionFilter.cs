/*
 * Minor revision filter choices, numbered 1 to 4; zero matches no member.
 */
namespace ZalsaNia.Kernel.TX.Pdm
{
    using ZalsaNia.Kernel.SX;
    using System;

    [Serializable]
    public enum MinorRevisionFilter : byte
    {
        All = 1,
        LastCheckedIn = 2,
        Last = 3,
        LastOrNew = 4
    }
}
