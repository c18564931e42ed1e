/*
 * A static registry that maps each resource id to its resource manager. AddResourceManager
 * requires a unique id and a name without dots before it stores a manager, and
 * SearchResourceManager looks a manager up by id.
 */
using System.Collections.Generic;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Globalization;
namespace ZalsaNia.Kernel.TX.Pdm
{
public static class PdmResourceManagerStore
{
private static ZalsaNia.Kernel.SX.Collections.Generic.SortedDictionary<ZalsaNia.Kernel.SX.Gun, IPdmResourceManager> resourceManagers;
static PdmResourceManagerStore()
{
resourceManagers = new ZalsaNia.Kernel.SX.Collections.Generic.SortedDictionary<ZalsaNia.Kernel.SX.Gun, IPdmResourceManager>();
}
public static IEnumerable<IPdmResourceManager> ResourceManagers {
get {
return resourceManagers.Values;
}
}
public static void AddResourceManager(IPdmResourceManager inResourceManager)
{
// The duplicate check runs first, so a repeated id fails with this message even if its name also
// contains a dot.
if (resourceManagers.ContainsKey(inResourceManager.ResourceId)) {
throw new System.Exception("Store already contains a resource manager with the same id.");
}
if (inResourceManager.ResourceId.Name.Contains(".")) {
throw new System.Exception("Invalid resource identifier: name should not contain dot.");
}
resourceManagers.Add(inResourceManager.ResourceId, inResourceManager);
}
public static IPdmResourceManager SearchResourceManager(ZalsaNia.Kernel.SX.Gun inResourceId)
{
IPdmResourceManager ret;
// An unknown id returns null rather than throwing.
if (! resourceManagers.TryGetValue(inResourceId, out ret)) {
return null;
}
return ret;
}
}
}
