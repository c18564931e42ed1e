/*
 * Registers the shared document template manager with PdmResourceManagerStore on start; ending the
 * session does nothing.
 */
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Templates
{
    internal static class Session
    {
        public static void Start()
        {
            PdmResourceManagerStore.AddResourceManager(DocumentTemplateManager.Current);
        }

        public static void End()
        {
        }
    }
}
