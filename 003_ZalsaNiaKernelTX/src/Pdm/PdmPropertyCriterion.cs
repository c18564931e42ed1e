/*
 * Pairs a PDM property definition with an operator and a comparison value to form one search
 * criterion, and supplies a serializable list type to hold several criteria. A criterion is fixed
 * at construction and is exposed only through read-only properties.
 */
using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Properties.Conditions;
namespace ZalsaNia.Kernel.TX.Pdm
{
public sealed class PdmPropertyCriterion
{
private IPdmPropertyDefinition propertyDefinition;
private ZalsaNia.Kernel.TX.Properties.PropertyOperator oper;
private ZalsaNia.Kernel.TX.Properties.Property val;
/// <summary>
/// The arguments are stored as given, with no null checks.
/// </summary>
public PdmPropertyCriterion(IPdmPropertyDefinition inPropertyDefinition, ZalsaNia.Kernel.TX.Properties.PropertyOperator inOperator, ZalsaNia.Kernel.TX.Properties.Property inValue)
{
propertyDefinition = inPropertyDefinition;
oper = inOperator;
val = inValue;
}
public IPdmPropertyDefinition PropertyDefinition {
get {
return propertyDefinition;
}
}
public ZalsaNia.Kernel.TX.Properties.PropertyOperator Operator {
get {
return oper;
}
}
public ZalsaNia.Kernel.TX.Properties.Property Value {
get {
return val;
}
}
}
[System.Serializable]
public sealed class PdmPropertyCriterionList : ZalsaNia.Kernel.SX.Collections.Generic.List<PdmPropertyCriterion>
{
public PdmPropertyCriterionList()
{
}
public PdmPropertyCriterionList(int inCapacity) : base(inCapacity)
{
}
/// <summary>
/// The cast selects the base constructor that takes a collection; inClones is passed through
/// unchanged.
/// </summary>
public PdmPropertyCriterionList(PdmPropertyCriterionList inOriginal, bool inClones) : base((System.Collections.Generic.ICollection<PdmPropertyCriterion>) inOriginal, inClones)
{
}
}
}
