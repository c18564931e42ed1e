/*
 * Base class for a manager of one kind of PDM resource, identified by the Gun given at
 * construction. It stores no projects itself. Each project query, creation or search passes
 * resourceId to whatever client PdmClientStore.CurrentPdmClient returns at that moment, so results
 * follow the current client. Subclasses must supply LocalizedName and may override the display
 * names, the setup directories and the OnCurrentPdmChanged hook.
 */
using System.Collections.Generic;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Globalization;
namespace ZalsaNia.Kernel.TX.Pdm
{
public abstract class PdmResourceManager : IPdmResourceManager
{
private readonly ZalsaNia.Kernel.SX.Gun resourceId;
public PdmResourceManager(ZalsaNia.Kernel.SX.Gun inResourceId)
{
resourceId = inResourceId;
}
public ZalsaNia.Kernel.SX.Gun ResourceId {
get {
return resourceId;
}
}
public abstract string LocalizedName {
get;
}
/// <summary>
/// Each read returns a new LocalizableString built from a resource key; the other two name
/// properties below work the same way.
/// </summary>
public virtual ZalsaNia.Kernel.SX.Globalization.LocalizableString UserProjectName {
get {
return new ZalsaNia.Kernel.SX.Globalization.LocalizableString("$ZalsaNia.Kernel.TX.Pdm.MyTemplates");
}
}
public virtual ZalsaNia.Kernel.SX.Globalization.LocalizableString CompanyProjectName {
get {
return new ZalsaNia.Kernel.SX.Globalization.LocalizableString("$ZalsaNia.Kernel.TX.Pdm.CompanyTemplates");
}
}
public virtual ZalsaNia.Kernel.SX.Globalization.LocalizableString StandardProjectName {
get {
return new ZalsaNia.Kernel.SX.Globalization.LocalizableString("$ZalsaNia.Kernel.TX.Pdm.StandardTemplates");
}
}
/// <summary>
/// Returns null unless a subclass overrides it.
/// </summary>
public virtual string[] ResourceProjectSetupDirectories {
get {
return null;
}
}
public IEnumerable<IProject> Projects {
get {
// The client is queried again on every read; nothing is cached between calls.
ZalsaNia.Kernel.SX.Collections.Generic.List<IProject> ret = PdmClientStore.CurrentPdmClient.FindResourceProjects(resourceId);
return ret;
}
}
/// <summary>Adds a new resource project.</summary>
/// <param name="inProjectName">The project name.</param>
public IProject AddProject(ZalsaNia.Kernel.SX.Globalization.LocalizableString inProjectName)
{
IProject project = PdmClientStore.CurrentPdmClient.AddResourceProject(resourceId, inProjectName);
return project;
}
public IProject SearchCompanyProject()
{
return PdmClientStore.CurrentPdmClient.SearchCompanyDefaultProject(ResourceId);
}
public IProject SearchUserProject()
{
return PdmClientStore.CurrentPdmClient.SearchUserDefaultProject(ResourceId);
}
/// <summary>
/// Does nothing here; subclasses may override it.
/// </summary>
public virtual void OnCurrentPdmChanged()
{
}
public IDocumentItem SearchDocumentItem(IProject inProject, ZalsaNia.Kernel.SX.Gun inUniversalIdentifier)
{
return PdmClientStore.CurrentPdmClient.SearchDocumentItem(inProject, inUniversalIdentifier);
}
}
}
