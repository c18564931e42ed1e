/*
 * Major revision filter choices as byte values, from All = 0 to LastNotDeleted = 6.
 */
namespace ZalsaNia.Kernel.TX.Pdm
{
    using ZalsaNia.Kernel.SX;
    using System;

    [Serializable]
    public enum MajorRevisionFilter : byte
    {
        All,
        NotObsolete,
        LastNotObsolete,
        Validated,
        LastValidated,
        ValidatedAndObsolete,
        LastNotDeleted
    }
}
