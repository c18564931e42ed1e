namespace ZalsaNia.Kernel.TX.Pdm
{
    using ZalsaNia.Kernel.SX;
    using System;

    /// <summary>
    /// None is 0, so the default value means that no state has been set.
    /// </summary>
    public enum MajorRevisionLifeCycleMainState : byte
    {
        None,
        Design,
        Validated,
        Obsolete,
        Deleted,

        /// <summary>
        /// Names other code uses for the same states.
        /// </summary>
        InDesign = Design,
        Frozen = Validated,
        Archived = Obsolete
    }
}
