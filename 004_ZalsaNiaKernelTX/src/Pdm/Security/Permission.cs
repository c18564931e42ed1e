namespace ZalsaNia.Kernel.TX.Pdm.Security
{
    using Kernel.SX;
    using System;

    /// <summary>
    /// Permission state.
    /// </summary>
    [Serializable]
    public enum Permission : byte
    {
        /// <summary>
        /// Inherited permission.
        /// </summary>
        Inherited = 0,

        /// <summary>
        /// Granted permission.
        /// </summary>
        Granted,

        /// <summary>
        /// Denied permission.
        /// </summary>
        Denied
    }
}
