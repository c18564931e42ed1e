/*
 * Wires kernel hooks at start-up: Property gets PropertyTools.ReadNewProperty as its reader, and
 * PropertyFieldCondition gets two lookups that resolve property definitions through the current
 * PDM client. Until Start runs, neither hook is declared.
 */
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties.Conditions;

namespace ZalsaNia.Kernel.TX.Properties
{
  static class Session
  {
    public static void Start()
    {
      // Tells Property and subclasses how to read serialized properties.
      ZalsaNia.Kernel.TX.Properties.Property.DeclarePropertyIO(PropertyTools.ReadNewProperty);

      // Give PropertyFieldCondition delegates to access PDM property definitions.
      PropertyFieldCondition.DeclareDelegates(SearchPropertyDefinition, SearchPropertyFieldDefinition);
    }

    private static IPdmPropertyDefinition SearchPropertyDefinition(Gun inIdentifier)
    {
      return PdmClientStore.CurrentPdmClient.SearchPropertyDefinition(inIdentifier);
    }

    /// <summary>
    /// Requires an owner document that is a DocumentBase. For a referenced property, it finds the
    /// reference by DocRefId and builds a Gun from the target revision's Domain and Name to look up
    /// the definition. For a function parameter, it looks up by the target revision id and the
    /// parameter id. A missing reference, or any other category, gives null.
    /// </summary>
    private static IPropertyDefinition SearchPropertyFieldDefinition(PropertyFieldCondition inCondition)
    {
      //Recuperation du minorrevisionid (soit a partir de la reference, soit a partir de la valeur de la fonction
      if (inCondition.PropertyCategory == PdmPropertyCategory.ReferencedProperty)
      {
        var propRef = ((DocumentBase)inCondition.OwnerDocument).SearchReferenceById(inCondition.DocRefId);
        if (propRef == null) return null;
        var minorRevisionId = propRef.Target.MinorRevisionId;
        var pdmPropertyDefinitionIdentifier = new Gun(minorRevisionId.Domain, minorRevisionId.Name);
        var pdmPropertyDefinition = PdmClientStore.CurrentPdmClient.SearchPropertyDefinition(pdmPropertyDefinitionIdentifier);
        return pdmPropertyDefinition;
      }
      else if (inCondition.PropertyCategory == PdmPropertyCategory.FunctionParameter)
      {
        var propRef = ((DocumentBase)inCondition.OwnerDocument).SearchReferenceById(inCondition.DocRefId);
        if (propRef == null) return null;
        var minorRevisionId = propRef.Target.MinorRevisionId;
        var functionParameterPropertyDefinition = PdmClientStore.CurrentPdmClient.SearchFunctionParameterPropertyDefinition(minorRevisionId, inCondition.FunctionParameterId);
        return functionParameterPropertyDefinition;
      }
      else
      {
        return null;
      }
    }
  }
}
