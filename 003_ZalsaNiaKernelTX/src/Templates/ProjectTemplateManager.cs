/*
 * Works like DocumentTemplateManager, but for project templates: a PDM resource manager keyed by
 * ProjectTemplateId, with one shared instance in Current. Its display name is read lazily from
 * this type's resources, cached, and falls back to the id text when the lookup fails or is empty.
 * Its setup directories are the culture-matching folders under the install directory's Templates
 * folder, offered only in client mode.
 */
using System.Text;
using System.Resources;
using System.Threading;
using System.IO;

using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Collections.Generic;
using Directory = System.IO.Directory;

namespace ZalsaNia.Kernel.TX.Templates
{
    /// <summary>
    /// Manage project templates
    /// </summary>
    public class ProjectTemplateManager : PdmResourceManager
    {
        /// <summary>The class Id.</summary>
        public static readonly Gun ProjectTemplateId = new Gun("$ZalsaNia.Kernel.TX.Templates","ProjectTemplates");
        /// <summary>
        /// Null until the first LocalizedName read; empty after a failed lookup, so later reads
        /// skip the resource query.
        /// </summary>
        private string localizedName = null;
        /// <summary>
        /// Created during type initialization and returned by Current.
        /// </summary>
        private static ProjectTemplateManager current = new ProjectTemplateManager();

        public static string ProjectTemplates
        {
            get
            {
                return ProjectTemplateId.ToString();
            }
        }

        /// <summary>
        /// current
        /// </summary>
        public static ProjectTemplateManager Current
        {
            get { return ProjectTemplateManager.current; }
        }

        /// <summary>
        /// ProjectTemplateManager
        /// </summary>
        public ProjectTemplateManager()
            : base(ProjectTemplateId)
        {
        }

        #region PdmResourceManager members
        /// <summary>
        /// LocalizedName in the current culture
        /// </summary>
        public override string LocalizedName
        {
            get {
                if (localizedName == null)
                {
                    ResourceManager rm = new ResourceManager(typeof(ProjectTemplateManager));
                    try
                    {
                        localizedName = rm.GetString("$Name");
                    }
                    catch
                    {
                        localizedName = string.Empty;
                    }
                }
                // Null and empty both fall back to the text of ProjectTemplateId.
                if (string.IsNullOrEmpty(localizedName))
                    return ProjectTemplates;
                return localizedName;
            }
        }

        /// <summary>
        /// ResourceProjectSetupDirectories
        /// </summary>
        public override string[] ResourceProjectSetupDirectories
        {
            get
            {
                // The filter and root folder are the same as in DocumentTemplateManager, so both
                // managers return the same directories.
                if (PdmClientStore.ClientMode != PdmClientMode.Client)
                    return null;
                string cultureFilter = "*" + Thread.CurrentThread.CurrentUICulture.Name + "*";
                try
                {
                    return Directory.GetDirectories(ZalsaNia.Kernel.SX.IO.Path.InstallDirectory + "\\Templates", cultureFilter, System.IO.SearchOption.AllDirectories);
                }
                catch
                {
                    // Any exception while listing directories gives null.
                    return null;
                }
            }
        }
        #endregion PdmResourceManager members
    }
}
