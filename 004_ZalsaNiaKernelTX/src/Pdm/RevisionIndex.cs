namespace ZalsaNia.Kernel.TX.Pdm
{
    /// <summary>
    /// Special revision indexes.
    /// </summary>
    internal static class RevisionIndex
    {
        /// <summary>
        /// No revision.
        /// </summary>
        public const short Null = -1;

        /// <summary>
        /// Last revision.
        /// </summary>
        public const short Last = -1;

        /// <summary>
        /// In work (new) revision.
        /// </summary>
        public const short New = -2;

        /// <summary>
        /// Last backup revision.
        /// </summary>
        public const short Backup = -3;
    }
}
