/*
 * A PDM property definition that also carries the name of its function parameter.
 */
namespace ZalsaNia.Kernel.TX.Pdm
{
    using Kernel.SX;
    using Properties;
    using Properties.Conditions;

    public interface IPdmFunctionParameterPropertyDefinition : IPdmPropertyDefinition
    {
        string ParameterName { get; }
    }
}
