namespace ZalsaNia.Kernel.TX.Properties
{
    /// <summary>
    /// Helper class to ease access to the localization of user enumerations
    /// </summary>
    public static class UserEnumerationPropertyHelper
    {
        /// <summary>
        /// Get the localized value for a UserEnumerationProperty inProperty of type inUserEnumerationPropertyType in UI
        /// </summary>
        /// <param name="inUserEnumerationPropertyType">The type of the property as used in ZalsaNia and Data Base</param>
        /// <param name="inProperty">The dynamically typed user enumeration property</param>
        /// <returns>The localized value</returns>
        public static string GetLocalizedName(this UserEnumerationPropertyType inUserEnumerationPropertyType, UserEnumerationProperty inProperty)
        {
            // Both lookups go through the current PDM client, so this needs an active client and
            // the enumeration document's revision id.
            Pdm.MinorRevisionId userEnumerationId = Pdm.PdmClientStore.CurrentPdmClient.GetMinorRevisionId(inUserEnumerationPropertyType.DocumentId);
            return Pdm.PdmClientStore.CurrentPdmClient.GetUserEnumerationLocalizedValue(userEnumerationId, inProperty.Value);
        }
    }
}
