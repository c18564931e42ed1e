/*
 * A serializable list of PDM property definitions with empty, capacity and copy constructors.
 */
using System;
using ZalsaNia.Kernel.SX.Collections.Generic;
namespace ZalsaNia.Kernel.TX.Pdm
{
[System.Serializable]
public sealed class PdmPropertyDefinitionList : ZalsaNia.Kernel.SX.Collections.Generic.List<IPdmPropertyDefinition>
{
public PdmPropertyDefinitionList()
{
}
public PdmPropertyDefinitionList(int inCapacity) : base(inCapacity)
{
}
/// <summary>
/// Copies through the base collection constructor and passes inClones on unchanged.
/// </summary>
public PdmPropertyDefinitionList(PdmPropertyDefinitionList inOriginal, bool inClones) : base((System.Collections.Generic.ICollection<IPdmPropertyDefinition>) inOriginal, inClones)
{
}
}
}
