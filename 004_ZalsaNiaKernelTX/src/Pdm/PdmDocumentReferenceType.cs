namespace ZalsaNia.Kernel.TX.Pdm
{
    /// <summary>
    /// PdmDocumentReferenceType enumeration.
    /// </summary>
    public enum PdmDocumentReferenceType : byte
    {
        /// <summary>
        /// Unknown at compile time.
        /// </summary>
        Unknown,

        /// <summary>
        /// Logical reference.
        /// </summary>
        Logical,

        /// <summary>
        /// Dependence reference.
        /// </summary>
        Dependence,

        /// <summary>
        /// Synchronization reference.
        /// </summary>
        Synchronization
    }
}
