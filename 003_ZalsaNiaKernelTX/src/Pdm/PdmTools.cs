/*
 * Static helpers that build PDM search conditions, document type lists and property lists against
 * the current client, read through the Pdm property on each call. Two FunctionUseType enumeration
 * values, 1 and 2, are created lazily and kept in static fields, so the function-use conditions
 * reuse the same instances. IntersectMinorRevisionIds does not use the client; it merges two
 * sorted id lists.
 */
using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Functions;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Properties.Conditions;
namespace ZalsaNia.Kernel.TX.Pdm
{
public static class PdmTools
{
private static ZalsaNia.Kernel.TX.Properties.EnumerationProperty functionUseTypeProvidedValue;
private static ZalsaNia.Kernel.TX.Properties.EnumerationProperty functionUseTypeUsedValue;
/// <summary>
/// The client is fetched on every use, so each helper sees the client that is current at call time.
/// </summary>
private static IPdmClient Pdm {
get {
return PdmClientStore.CurrentPdmClient;
}
}
public static ZalsaNia.Kernel.TX.Properties.EnumerationProperty FunctionUseTypeProvidedValue {
get {
// The value is created on first read and reused afterwards; both sides are cast to Property so the
// null check is done as a Property comparison.
if ((ZalsaNia.Kernel.TX.Properties.Property)functionUseTypeProvidedValue == (ZalsaNia.Kernel.TX.Properties.Property)null) {
functionUseTypeProvidedValue = new ZalsaNia.Kernel.TX.Properties.EnumerationProperty(typeof(ZalsaNia.Kernel.TX.Functions.FunctionUseType).GUID, 1);
}
return functionUseTypeProvidedValue;
}
}
public static ZalsaNia.Kernel.TX.Properties.EnumerationProperty FunctionUseTypeUsedValue {
get {
if ((ZalsaNia.Kernel.TX.Properties.Property)functionUseTypeUsedValue == (ZalsaNia.Kernel.TX.Properties.Property)null) {
functionUseTypeUsedValue = new ZalsaNia.Kernel.TX.Properties.EnumerationProperty(typeof(ZalsaNia.Kernel.TX.Functions.FunctionUseType).GUID, 2);
}
return functionUseTypeUsedValue;
}
}
public static ZalsaNia.Kernel.TX.Properties.Conditions.PropertyFieldCondition MakeConditionOnUniversalId(ZalsaNia.Kernel.SX.Gun inUniversalId)
{
ZalsaNia.Kernel.TX.Properties.GunProperty universalIdProperty = new ZalsaNia.Kernel.TX.Properties.GunProperty(inUniversalId);
// The universal identifier's definition is looked up by id in the current client and paired with
// an Equals test on the given id.
IPdmPropertyDefinition propertyDefinition = Pdm.FindPropertyDefinition(ZalsaNia.Kernel.TX.Properties.UniversalPropertyDefinitions.UniversalIdentifier.Id);
ZalsaNia.Kernel.TX.Properties.Conditions.PropertyFieldCondition condition = new ZalsaNia.Kernel.TX.Properties.Conditions.PropertyFieldCondition(propertyDefinition, ZalsaNia.Kernel.TX.Properties.PropertyOperator.Equals, universalIdProperty);
return condition;
}
public static ZalsaNia.Kernel.TX.Properties.Conditions.PropertyFieldCondition MakeFunctionIsProvidedCondition(IPdmPropertyDefinition inFunctionUsePropertyDefinition)
{
// Matches items whose function-use property equals the cached value 1; MakeFunctionIsUsedCondition
// does the same with value 2.
ZalsaNia.Kernel.TX.Properties.Conditions.PropertyFieldCondition condition = new ZalsaNia.Kernel.TX.Properties.Conditions.PropertyFieldCondition(inFunctionUsePropertyDefinition, ZalsaNia.Kernel.TX.Properties.PropertyOperator.Equals, FunctionUseTypeProvidedValue);
return condition;
}
public static ZalsaNia.Kernel.TX.Properties.Conditions.PropertyFieldCondition MakeFunctionIsUsedCondition(IPdmPropertyDefinition inFunctionUsePropertyDefinition)
{
ZalsaNia.Kernel.TX.Properties.Conditions.PropertyFieldCondition condition = new ZalsaNia.Kernel.TX.Properties.Conditions.PropertyFieldCondition(inFunctionUsePropertyDefinition, ZalsaNia.Kernel.TX.Properties.PropertyOperator.Equals, FunctionUseTypeUsedValue);
return condition;
}
public static ZalsaNia.Kernel.TX.Properties.PropertyList MakeDocumentTypeProperties(params System.Type[] inDocumentTypes)
{
// Capacity matches the input count, and one property is added per type, in input order.
ZalsaNia.Kernel.TX.Properties.PropertyList properties = new ZalsaNia.Kernel.TX.Properties.PropertyList(inDocumentTypes.Length);
foreach (System.Type documentType in inDocumentTypes) {
ZalsaNia.Kernel.TX.Properties.Property property = Pdm.GetDocumentTypeProperty(documentType);
// Any type the client cannot map aborts the whole call, so no partial list is returned.
if (property == (ZalsaNia.Kernel.TX.Properties.Property)null) {
throw new System.Exception("Invalid document type.");
}
properties.Add(property);
}
return properties;
}
public static DocumentTypeList MakeDocumentTypes(params System.Type[] inDocumentTypes)
{
// The cast makes the call resolve to the IEnumerable overload instead of calling this params
// overload again.
return MakeDocumentTypes((System.Collections.Generic.IEnumerable<System.Type>) inDocumentTypes);
}
public static DocumentTypeList MakeDocumentTypes(System.Collections.Generic.IEnumerable<System.Type> inDocumentTypes)
{
// The current client is read once for the whole loop; this local hides the static Pdm property.
IPdmClient Pdm = PdmClientStore.CurrentPdmClient;
DocumentTypeList documentTypes = new DocumentTypeList();
foreach (System.Type documentType in inDocumentTypes) {
documentTypes.Add(Pdm.GetDocumentType(documentType));
}
return documentTypes;
}
/// <summary>
/// Both inputs must be sorted in ascending order by CompareTo. The loop walks the two lists
/// together in one pass, advances whichever side holds the smaller id, and keeps ids found in both.
/// For example, [1,3,5,7] and [3,4,5]: 1&lt;3 moves i, 3=3 is kept, 5&gt;4 moves j, 5=5 is kept,
/// and then the second list ends, giving [3,5].
/// </summary>
public static MinorRevisionIdList IntersectMinorRevisionIds(MinorRevisionIdList inFirstList, MinorRevisionIdList inSecondList)
{
MinorRevisionIdList ret = new MinorRevisionIdList();
if (((ZalsaNia.Kernel.SX.Collections.Generic.List<MinorRevisionId>)inFirstList).Count == 0 || ((ZalsaNia.Kernel.SX.Collections.Generic.List<MinorRevisionId>)inSecondList).Count == 0) {
return ret;
}
int i = 0;
int j = 0;
while (i < ((ZalsaNia.Kernel.SX.Collections.Generic.List<MinorRevisionId>)inFirstList).Count && j < ((ZalsaNia.Kernel.SX.Collections.Generic.List<MinorRevisionId>)inSecondList).Count) {
int cmp = ((ZalsaNia.Kernel.SX.Collections.Generic.List<MinorRevisionId>)inFirstList)[i].CompareTo(((ZalsaNia.Kernel.SX.Collections.Generic.List<MinorRevisionId>)inSecondList)[j]);
if (cmp < 0) {
i++;
}else if (cmp > 0) {
j++;
}else {
((ZalsaNia.Kernel.SX.Collections.Generic.List<MinorRevisionId>)ret).Add(((ZalsaNia.Kernel.SX.Collections.Generic.List<MinorRevisionId>)inFirstList)[i]);
i++;
j++;
}
}
return ret;
}
}
}
