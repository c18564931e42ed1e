using System;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Unfolding
{
    /// <summary>
    /// Store for registered document types for multiple unfolding.
    /// </summary>
    public static class MultiUnfoldingsProviderDocumentTypeStore
    {
        /// <summary>
        /// Declares provider document type.
        /// </summary>
        /// <param name="inFileExtension"></param>
        public static void DeclareMultiUnfoldingsProviderDocumentType(string inFileExtension)
        {
            // Registration is idempotent, so declaring the same extension twice leaves a single
            // entry.
            providerFileExtensions.AddIfNew(inFileExtension);
        }

        /// <summary>
        /// Declares provider document type.
        /// </summary>
        /// <param name="inDocumentFactory"></param>
        public static void DeclareMultiUnfoldingsProviderDocumentType(IDocumentFactory inDocumentFactory)
        {
            // Keyed by the factory's FileExtension, so a factory and a plain string with the same
            // extension register the same type.
            providerFileExtensions.AddIfNew(inDocumentFactory.FileExtension);
        }

        /// <summary>
        /// Checks whether document type is registered.
        /// </summary>
        /// <param name="inFileExtension"></param>
        /// <returns></returns>
        public static bool IsMultiUnfoldingsProviderDocumentType(string inFileExtension)
        {
            // Membership is decided by the string list's own comparison, with no normalisation of
            // case or of a leading dot.
            return providerFileExtensions.Contains(inFileExtension);
        }

        /// <summary>
        /// Checks whether document type is registered.
        /// </summary>
        /// <param name="inDocumentFactory"></param>
        /// <returns></returns>
        public static bool IsMultiUnfoldingsProviderDocumentType(IDocumentFactory inDocumentFactory)
        {
            return providerFileExtensions.Contains(inDocumentFactory.FileExtension);
        }

        // provider document types list (declared)
        private static StringList providerFileExtensions = new StringList();
    }
}
