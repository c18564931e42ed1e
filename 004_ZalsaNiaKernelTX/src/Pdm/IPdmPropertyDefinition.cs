/*
 * Extends a property definition with a PDM identifier, a category, visibility flags for search,
 * search conditions and BOM, and a dynamic flag. Definitions can be compared with each other and
 * sorted.
 */
namespace ZalsaNia.Kernel.TX.Pdm
{
    using Kernel.SX;
    using Properties;
    using Properties.Conditions;

    public interface IPdmPropertyDefinition : IPropertyDefinition, System.IEquatable<IPdmPropertyDefinition>, System.IComparable<IPdmPropertyDefinition>
    {
        PdmObjectId PropertyId { get; }
        PdmPropertyCategory Category { get; }
        bool IsVisibleInSearch { get; }
        bool IsVisibleInSearchCondition { get; }
        bool IsVisibleInBom { get; }
        bool IsPdmDynamicProperty { get; }
    }
}
