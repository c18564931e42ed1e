/*
 * Base class for documents that hold a PDM resource. It stores a localizable name, major and minor
 * revision strings, and optional culture settings. The reading constructor and Write use the same
 * field order, and the reader adds version checks for older layouts. Name changes raise change
 * notifications, while the revision and culture setters store values without notifying. The link,
 * classification and property methods expose only a small, fixed set of data.
 */
using System;
using System.Globalization;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Properties;
namespace ZalsaNia.Kernel.TX.Pdm
{
public abstract class ResourceDocument : ZalsaNia.Kernel.TX.Documents.DocumentBase
{
private ZalsaNia.Kernel.SX.Globalization.LocalizableString name;
private string majorRevision;
private string minorRevision;
private ZalsaNia.Kernel.SX.Globalization.CultureInfoList cultures;
private System.Globalization.CultureInfo defaultCulture;
private System.Globalization.CultureInfo currentCulture;
private ZalsaNia.Kernel.TX.Documents.IDocumentUserInterface userInterface;
public ResourceDocument()
{
// Starts with an empty name; the revisions, cultures and user interface stay null until set.
name = ZalsaNia.Kernel.SX.Globalization.LocalizableString.Empty;
}
protected ResourceDocument(ZalsaNia.Kernel.SX.IO.IReader inReader, System.Object inPdmClient) : base(inReader, inPdmClient)
{
// Fields are read in the order Write emits them after base.Write; changing one side without the
// other breaks reading of stored files.
name = new ZalsaNia.Kernel.SX.Globalization.LocalizableString(inReader);
if (inReader.FileVersion.IsBefore(7, 17, 194)) {
// Files older than 7.17.194 carry one extra byte here, which is read and discarded.
inReader.ReadByte();
}
ZalsaNia.Kernel.SX.IO.Persistence.ReadStringNull(inReader, ref majorRevision);
ZalsaNia.Kernel.SX.IO.Persistence.ReadStringNull(inReader, ref minorRevision);
// Each optional value is preceded by a boolean presence flag; when the flag is false, the field
// stays null.
if (inReader.ReadBoolean()) {
cultures = new ZalsaNia.Kernel.SX.Globalization.CultureInfoList(inReader);
}
if (inReader.ReadBoolean()) {
// Older files store the culture as an integer culture id; newer ones store its name string, which
// is what Write produces.
if (inReader.FileVersion.IsBefore(7, 11, 246) || inReader.FileVersion.IsBuildBefore(7, 12, 18)) {
defaultCulture = new System.Globalization.CultureInfo(inReader.ReadInt32());
}else {
defaultCulture = new System.Globalization.CultureInfo(inReader.ReadString());
}
}
if (inReader.ReadBoolean()) {
if (inReader.FileVersion.IsBefore(7, 11, 246) || inReader.FileVersion.IsBuildBefore(7, 12, 18)) {
currentCulture = new System.Globalization.CultureInfo(inReader.ReadInt32());
}else {
currentCulture = new System.Globalization.CultureInfo(inReader.ReadString());
}
}
}
public override ZalsaNia.Kernel.SX.Globalization.LocalizableString Name {
get {
return name;
}
set {
// If the name is unchanged, the setter returns early and raises no notifications.
if (name == value) {
return;
}
OnNameChanging();
name = value;
OnNameChanged();
// MakeNameProperty reads the field, so this call must come after the assignment to report the new
// name.
OnPropertyChanged(MakeNameProperty());
}
}
public override string LocalizedName {
get {
// Uses the current PDM client's culture, not this document's CurrentCulture field.
return name.GetString(PdmClientStore.CurrentPdmClient.CurrentCulture);
}
}
public override string MajorRevision {
get {
return majorRevision;
}
set {
majorRevision = value;
}
}
public override string MinorRevision {
get {
return minorRevision;
}
set {
minorRevision = value;
}
}
public override string Author {
get {
return string.Empty;
}
set {
}
}
public override System.DateTime CreationDate {
get {
return System.DateTime.UtcNow;
}
set {
}
}
public override System.DateTime ModificationDate {
get {
return System.DateTime.UtcNow;
}
set {
}
}
public override ZalsaNia.Kernel.SX.Globalization.CultureInfoList Cultures {
get {
return cultures;
}
}
public override System.Globalization.CultureInfo DefaultCulture {
get {
return defaultCulture;
}
set {
defaultCulture = value;
}
}
public override System.Globalization.CultureInfo CurrentCulture {
get {
return currentCulture;
}
set {
currentCulture = value;
}
}
public override ZalsaNia.Kernel.TX.Documents.IDocumentUserInterface UserInterface {
get {
return userInterface;
}
set {
userInterface = value;
}
}
public override void CleanReferences()
{
}
public override void SetCultures(ZalsaNia.Kernel.SX.Globalization.CultureInfoList inCultures, System.Globalization.CultureInfo inDefaultCulture)
{
// Both references are stored as given; currentCulture is left untouched.
cultures = inCultures;
defaultCulture = inDefaultCulture;
}
public override void GetLinks(DocumentLinkList outLinks)
{
// Resource documents report no links: the output list is only cleared.
outLinks.Clear();
}
public override void GetClassifyings(DocumentClassifyingList outClassifyings)
{
outClassifyings.Clear();
}
public override void SetClassifyings(DocumentClassifyingList inClassifyings, bool inReplaceExistingClassification)
{
}
public override void GetProperties(ZalsaNia.Kernel.TX.Properties.UniversalPropertyList outProperties)
{
// Replaces the output contents with four properties: name, author, minor revision and major
// revision.
outProperties.Clear();
outProperties.Add(MakeNameProperty());
outProperties.Add(MakeAuthorProperty());
outProperties.Add(MakeMinorRevisionProperty());
outProperties.Add(MakeMajorRevisionProperty());
}
public override void SetProperties(ZalsaNia.Kernel.TX.Properties.UniversalPropertyList inProperties)
{
// Only the name is taken from the input; if the input has no name entry, nothing changes. Unlike
// the Name setter, this path raises no change notifications.
System.Int32 index = inProperties.IndexOf(ZalsaNia.Kernel.TX.Properties.UniversalPropertyDefinitions.Name.Id);
if (index == -1) {
return;
}
ZalsaNia.Kernel.TX.Properties.LocalizableTextProperty localizableText = inProperties[index].Value as ZalsaNia.Kernel.TX.Properties.LocalizableTextProperty;
name = localizableText.Value;
}
private ZalsaNia.Kernel.TX.Properties.UniversalProperty MakeNameProperty()
{
ZalsaNia.Kernel.SX.Gun propertyDefinitionId = ZalsaNia.Kernel.TX.Properties.UniversalPropertyDefinitions.Name.Id;
ZalsaNia.Kernel.TX.Properties.Property value = new ZalsaNia.Kernel.TX.Properties.LocalizableTextProperty(name);
return new ZalsaNia.Kernel.TX.Properties.UniversalProperty(propertyDefinitionId, value);
}
private ZalsaNia.Kernel.TX.Properties.UniversalProperty MakeAuthorProperty()
{
System.String authorInitials;
// The author falls back from the client's initials to the client's user name. If there is no
// client or both are empty, it uses the operating system user name.
if (PdmClientStore.CurrentPdmClient != null && PdmClientStore.CurrentPdmClient.UserInitials != string.Empty) {
authorInitials = PdmClientStore.CurrentPdmClient.UserInitials;
}else if (PdmClientStore.CurrentPdmClient != null && PdmClientStore.CurrentPdmClient.UserName != string.Empty) {
authorInitials = PdmClientStore.CurrentPdmClient.UserName;
}else {
authorInitials = System.Environment.UserName;
}
ZalsaNia.Kernel.SX.Gun propertyDefinitionId = ZalsaNia.Kernel.TX.Properties.UniversalPropertyDefinitions.Author.Id;
ZalsaNia.Kernel.TX.Properties.Property value = new ZalsaNia.Kernel.TX.Properties.TextProperty(authorInitials);
return new ZalsaNia.Kernel.TX.Properties.UniversalProperty(propertyDefinitionId, value);
}
private ZalsaNia.Kernel.TX.Properties.UniversalProperty MakeMinorRevisionProperty()
{
ZalsaNia.Kernel.SX.Gun propertyDefinitionId = ZalsaNia.Kernel.TX.Properties.UniversalPropertyDefinitions.MinorRevision.Id;
ZalsaNia.Kernel.TX.Properties.Property value = new ZalsaNia.Kernel.TX.Properties.TextProperty("0");
return new ZalsaNia.Kernel.TX.Properties.UniversalProperty(propertyDefinitionId, value);
}
private ZalsaNia.Kernel.TX.Properties.UniversalProperty MakeMajorRevisionProperty()
{
ZalsaNia.Kernel.SX.Gun propertyDefinitionId = ZalsaNia.Kernel.TX.Properties.UniversalPropertyDefinitions.MajorRevision.Id;
ZalsaNia.Kernel.TX.Properties.Property value = new ZalsaNia.Kernel.TX.Properties.TextProperty("A");
return new ZalsaNia.Kernel.TX.Properties.UniversalProperty(propertyDefinitionId, value);
}
public override void Write(ZalsaNia.Kernel.SX.IO.IWriter inWriter)
{
// Writes the base data first, then the name and revisions, then each optional culture value behind
// a presence flag; the default and current cultures are written by name.
base.Write(inWriter);
name.Write(inWriter);
ZalsaNia.Kernel.SX.IO.Persistence.WriteStringNull(majorRevision, inWriter);
ZalsaNia.Kernel.SX.IO.Persistence.WriteStringNull(minorRevision, inWriter);
inWriter.Write(cultures != null);
if (cultures != null) {
cultures.Write(inWriter);
}
inWriter.Write(defaultCulture != null);
if (defaultCulture != null) {
inWriter.Write(defaultCulture.Name);
}
inWriter.Write(currentCulture != null);
if (currentCulture != null) {
inWriter.Write(currentCulture.Name);
}
}
}
}
