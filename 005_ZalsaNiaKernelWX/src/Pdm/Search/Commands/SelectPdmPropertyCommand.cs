using System.Reflection;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.WX.Commands;
namespace ZalsaNia.Kernel.WX.Pdm.Search.Commands
{
    /// <summary>
    /// Select a property in property definition list dialog and return property definition identifier
    /// to execute search
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true)]
    public class SelectPdmPropertyCommand:SelectPropertyCommand
    {
        /// <summary>
        /// Visibility of the listed property definitions
        /// </summary>
        private PdmPropertyDefinitionVisibility propertyDefinitionVisibility;

        /// <summary>
        /// Predicate of the property definitions removed from the list
        /// </summary>
        private System.Predicate<IPdmPropertyDefinition> propertyDefinitionMatch;

        /// <summary>
        /// Constructor that is compatible with menu xml.
        /// </summary>
        public SelectPdmPropertyCommand():this(Gun.Empty, PdmPropertyDefinitionVisibility.Searchable, null){}

        /// <summary>
        /// Constructor taking a property identifier as parameter.
        /// </summary>
        /// <param name="inPropertyDefinitionIdentifier">Property identifier</param>
        /// <param name="inPropertyDefinitionVisibility">Identifier of property definition visibility</param>
        /// <param name="inPropertyDefinitionMatch">Filter to reduce property definition list</param>
        public SelectPdmPropertyCommand(Gun inPropertyDefinitionIdentifier, PdmPropertyDefinitionVisibility inPropertyDefinitionVisibility, 
            System.Predicate<IPdmPropertyDefinition> inPropertyDefinitionMatch):base(inPropertyDefinitionIdentifier)
        {
            propertyDefinitionVisibility=inPropertyDefinitionVisibility;
            propertyDefinitionMatch=inPropertyDefinitionMatch;
            // Replaces the OnlyStackable mode set by the base constructor.
            InvokingMode=CommandInvokingMode.Stackable;
        }

        /// <summary>
        /// Calls system search
        /// </summary>
        protected override void Invoke()
        {
            PdmPropertyDefinitionList definitions;
            // The wait cursor covers only the vault request and filtering and is restored before
            // the dialog opens.
            using(WaitCursor wait=new WaitCursor())
            {
                // The list is fetched again on every invocation, so the dialog always reflects the
                // current vault state for the given visibility.
                definitions=PdmClientStore.CurrentPdmClient.GetPropertyDefinitions(propertyDefinitionVisibility);
                // The predicate selects definitions to remove, not to keep; a null predicate
                // leaves the full list.
                if(propertyDefinitionMatch!=null)
                    definitions.RemoveAll(propertyDefinitionMatch);
                // This must happen before base.Invoke, which builds the dialog from the list
                // assigned here.
                PropertyDefinitions=definitions;
            }
            base.Invoke();
        }

    }
}
