namespace ZalsaNia.Kernel.TX.Pdm
{
    using Kernel.SX;
    using System;

    /// <summary>
    /// The members are numbered implicitly from 0. Insert new ones only at the end.
    /// </summary>
    [Serializable]
    public enum DocumentLinkSearch : byte
    {
        Ascending,
        Descending,
        BiDirectional,

        /// <summary>
        /// No direction: the link type alone tells what is searched.
        /// </summary>
        None
    }
}
