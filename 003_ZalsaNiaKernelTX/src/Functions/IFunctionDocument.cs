using System.Collections.Generic;

using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Elements;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Functions
{
  /// <summary>
  /// Function document interface.
  /// </summary>
  public interface IFunctionDocument : IDocument 
  {
    /// <summary>
    /// Get function parameter entity list.
    /// </summary>
    IEnumerable<IElement> GetFunctionParameterEntities();

    /// <summary>
    /// Get function parameters.
    /// </summary>
    ZalsaNia.Kernel.SX.Collections.Generic.List<FunctionParameterDescriptor> GetFunctionParameters();

    /// <summary>
    /// Gets function parameter property definition list.
    /// </summary>
    PdmPropertyDefinitionList GetFunctionParametersPropertyDefinitions();

    /// <summary>
    /// Gets pdm function use property definition.
    /// </summary>
    IPdmPropertyDefinition GetFunctionUsePropertyDefinition();
  }
}
