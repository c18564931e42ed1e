/*
 * Project working states as UInt16 values 0 to 2, with InVault as the default.
 */
namespace ZalsaNia.Kernel.TX.Pdm
{
    using Kernel.SX;
    using System;

    [Serializable]
    public enum ProjectWorkingState : UInt16
    {
        InVault = 0,
        EntirelyNew = 1,
        UnderModification = 2,
    }
}
